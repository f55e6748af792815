namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using global::Obrefen.Printers.Extensions.Common.Utility;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Condition which is based off of media weight</summary>
    public class VMMediaWeightTriggerCondition : VMConditionBase, IVMTriggerCondition
    {
        /// <summary>List of ranges to be evaluated by condition. Ranges are compared on a >= value <= basis.</summary>
        private Tuple<int, int> _range;

        /// <summary>Restriction manager used to get restrictions for feature associated with this condition</summary>
        private VMRestrictionManager _restrictionManager;

        /// <summary>initializes new instance of the <see cref="VMMediaWeightTriggerCondition"/> class.</summary>
        /// <param name="restrictionManager">Restriction manager used to determine if the feature is forced</param>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="range">Range to be evaluated by condition. Both values are inclusive</param>
        public VMMediaWeightTriggerCondition(
            VMRestrictionManager restrictionManager,
            global::Obrefen.Printers.Extensions.Common.Model.Interfaces.IFeatureManager featureManager,
            Operator op,
            Tuple<int, int> range) : base(featureManager, op)
        {
            _range = range;
            _restrictionManager = restrictionManager;
        }

        #region VMConditionBase

        /// <summary>Handles evaluation of the condition against the associated DCAFeatureManager</summary>
        /// <returns>bool indicating if the condition is true (true) or false (false)</returns>
        public override bool Evaluate()
        {
            IOptionFeatureManager DCAOptionMgr = _featureManager as IOptionFeatureManager;
            ValueEnum currentValue = default(ValueEnum);
            if (DCAOptionMgr != null)
            {
                currentValue = DCAOptionMgr.GetCurrentValue();
                VMConstraintEngine.LogConstraintMessage("Current Value for " + DCAOptionMgr.GetFeature().GetLeafFeatureEnum() + " is " + currentValue);
            }

            // Media weight is stored using 2 different methodologies.  Most presets store an explicity value such as 90gsm, 100gsm, etc.  The remainder
            // use a generic bucket such as Light, Medium, Heavy, etc.
            int numericMediaWeightValue = 0;
            String displayString = DCAOptionMgr.GetDisplayStringForValue(currentValue);
            // Takes the first run of digits in the display string. Example: "90gsm" gives 90, and
            // "120-150gsm" gives 120. With no digits, or digits too long for Int32, TryParse fails
            // and the weight stays 0.
            if (displayString != null)
            {
                string numericValue = Regex.Match(displayString, @"\d+").Value;
                Int32.TryParse(numericValue, out numericMediaWeightValue);
            }
            else
            {
                // Fallback buckets for values without a display string; any other value leaves the
                // weight at 0.
                switch (currentValue)
                {
                    case ValueEnum.VAL_MEDIA_WEIGHT_LIGHT:
                        numericMediaWeightValue = 75;
                        break;
                    case ValueEnum.VAL_MEDIA_WEIGHT_MEDIUM:
                        numericMediaWeightValue = 100;
                        break;
                    case ValueEnum.VAL_MEDIA_WEIGHT_HEAVY:
                        numericMediaWeightValue = 199;
                        break;
                }
            }

            // The MediaWeight present and Not Localized triggers are the same except for the "present" which the PresentAndNotEqualTo covers
            if (_operator == Operator.NOT_EQUAL_TO)
            {
                // An unspecified weight satisfies NOT_EQUAL_TO but fails PRESENT_AND_NOT_EQUAL_TO.
                // Otherwise both are true only outside the inclusive range. Example with range
                // (0,105): Medium (100) gives false, Heavy (199) gives true.
                if (currentValue == ValueEnum.VAL_UNSPECIFIED)
                {
                    return true;
                }

                if (numericMediaWeightValue >= _range.Item1 && numericMediaWeightValue <= _range.Item2)
                {
                    return false;
                }

                return true;
            }
            else if (_operator == Operator.PRESENT_AND_NOT_EQUAL_TO)
            {
                if (currentValue == ValueEnum.VAL_UNSPECIFIED)
                {
                    return false;
                }

                if (numericMediaWeightValue >= _range.Item1 && numericMediaWeightValue <= _range.Item2)
                {
                    return false;
                }

                return true;
            }

            // Any other operator evaluates as true.
            ObrefenDebug.ToastAssert(false, "Unhandled operator in VMMediaWeightTriggercondition for VAL_UNSPECIFIED case");
            return true;
        }

        /// <summary>Determines if the evaluation of an unsupported feature should be evaluated as true</summary>
        /// <returns>bool indicating if evaluation should be true (true) or false (false)</returns>
        public bool IsEvaluateUnsupportedFeatureAsTrue()
        {
            return false;
        }
        #endregion
    }
}

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Represents an abstract option condition which abstracts some work out that the derived classes need</summary>
    public abstract class VMOptionCondition : VMConditionBase
    {
        /// <summary>List of values to be evaluated by condition</summary>
        protected List<ValueEnum> _values;

        /// <summary>Should this condition assume a feature manager that is unsupported always evaluates as true?</summary>
        private bool _evaluateUnsupportedFeatureAsTrue;

        /// <summary>initializes new instance of the <see cref="VMOptionCondition"/> class.</summary>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="values">Values associated with this condition</param>
        /// <param name="evaluateUnsupportedFeatureAsTrue">Should an unsupported feature be evaluated as true for the condition? Default is false</param>
        public VMOptionCondition(
            IOptionFeatureManager featureManager,
            Operator op,
            List<ValueEnum> values,
            bool evaluateUnsupportedFeatureAsTrue = false) : base(featureManager, op)
        {
            // The caller's list is kept, not copied, so later changes to it change what this
            // condition tests.
            _values = values;
            _evaluateUnsupportedFeatureAsTrue = evaluateUnsupportedFeatureAsTrue;
        }

        /// <summary>Gets values</summary>
        public List<ValueEnum> Values
        {
            get { return _values; }
        }

        #region VMConditionBase

        /// <summary>Handles evaluation of the condition against the associated DCAFeatureManager</summary>
        /// <returns>bool indicating if the condition is true (true) or false (false)</returns>
        public override bool Evaluate()
        {
            IOptionFeatureManager DCAOptionMgr = _featureManager as IOptionFeatureManager;
            ValueEnum currentValue = default(ValueEnum);
            // A missing or unsupported manager returns the flag here, without consulting the
            // operator.
            if (DCAOptionMgr != null && DCAOptionMgr.IsSupported())
            {
                currentValue = DCAOptionMgr.GetCurrentValue();
                VMConstraintEngine.LogConstraintMessage("Current Value for " + DCAOptionMgr.GetFeature().GetLeafFeatureEnum() + " is " + currentValue);
            }
            else
            {
                if (_evaluateUnsupportedFeatureAsTrue)
                {
                    VMConstraintEngine.LogConstraintMessage("Feature is unsupported, but condition-evaluation-for-unsupported-attribute is set to true");
                    return true;
                }
                else
                {
                   return false;
                }                
            }

            // FORCED_TO is tested exactly like EQUAL_TO here. Whether the feature is actually
            // forced is checked in VMForcedOptionTriggerCondition. With an empty values list,
            // EQUAL_TO is false and NOT_EQUAL_TO is true.
            if (_operator == Operator.EQUAL_TO || _operator == Operator.FORCED_TO)
            {
                if (DCAOptionMgr != null)
                {
                    foreach (ValueEnum value in _values)
                    {
                        if (value == currentValue)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            else if (_operator == Operator.NOT_EQUAL_TO)
            {
                if (DCAOptionMgr != null)
                {
                    foreach (ValueEnum value in _values)
                    {
                        if (value == currentValue)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            // Any other operator evaluates as true.
            return true;
        }

        /// <summary>Determines if the evaluation of an unsupported feature should be evaluated as true</summary>
        /// <returns>bool indicating if evaluation should be true (true) or false (false)</returns>
        public bool IsEvaluateUnsupportedFeatureAsTrue()
        {
            return _evaluateUnsupportedFeatureAsTrue;
        }

        /// <summary>Receives the validity of the condition from the derived child class</summary>
        /// <returns>bool if the condition is valid (true) or not (false)</returns>
        public override bool ConditionIsValid()
        {
            // A condition flagged to treat an unsupported feature as true counts as valid even
            // when the base check fails.
            return base.ConditionIsValid() || IsEvaluateUnsupportedFeatureAsTrue();
        }
        #endregion
    }
}

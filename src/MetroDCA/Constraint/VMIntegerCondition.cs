namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using global::Obrefen.Printers.Extensions.Common.Utility;
    using System;
    using System.Collections.Generic;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Represents an abstract integer condition which abstracts some work out that the derived classes need</summary>
    public abstract class VMIntegerCondition : VMConditionBase
    {
        /// <summary>List of ranges to be evaluated by condition. Ranges are compared on a >= value <= basis.</summary>
        protected Tuple<int, int> _range;

        /// <summary>initializes new instance of the <see cref="VMIntegerCondition"/> class.</summary>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="range">Range to be evaluated by condition. Both values are inclusive</param>
        public VMIntegerCondition(
            IIntegerFeatureManager featureManager,
            Operator op,
            Tuple<int, int> range) : base(featureManager, op)
        {
            _range = range;
        }

        /// <summary>Gets range</summary>
        public Tuple<int, int> Range
        {
            get { return _range; }
        }

        #region VMConditionBase

        /// <summary>Handles evaluation of the condition against the associated DCAFeatureManager</summary>
        /// <returns>bool indicating if the condition is true (true) or false (false)</returns>
        public override bool Evaluate()
        {
            IIntegerFeatureManager DCAIntegerMgr = _featureManager as IIntegerFeatureManager;
            int currentValue = 0;
            // Unlike option conditions, IsSupported is not checked; a present manager is read even
            // if unsupported.
            if (DCAIntegerMgr != null)
            {
                currentValue = DCAIntegerMgr.GetCurrentValue();
                VMConstraintEngine.LogConstraintMessage("Current Value for " + DCAIntegerMgr.GetFeature().GetLeafFeatureEnum() + " is " + currentValue);
            }

            if (_operator == Operator.EQUAL_TO)
            {
                if (DCAIntegerMgr != null)
                {
                    // Both ends are inclusive: range (1,10) matches 1 and 10 but not 11. A
                    // reversed range never matches. A null manager also makes EQUAL_TO false and
                    // NOT_EQUAL_TO true.
                    if (currentValue >= _range.Item1 && currentValue <= _range.Item2)
                    {
                        return true;
                    }
                }

                return false;
            }
            else if (_operator == Operator.NOT_EQUAL_TO)
            {
                if (DCAIntegerMgr != null)
                {
                    if (currentValue >= _range.Item1 && currentValue <= _range.Item2)
                    {
                        return false;
                    }
                }

                return true;
            }

            // Any other operator reaches this point and evaluates as true.
            ObrefenDebug.ToastAssert(false, "Unreachable");
            return true;
        }
        #endregion
    }
}

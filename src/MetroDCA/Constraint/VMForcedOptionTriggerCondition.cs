namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using System;
    using System.Collections.Generic;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Enum feature condition</summary>
    public class VMForcedOptionTriggerCondition : VMOptionTriggerCondition
    {
        /// <summary>Restriction manager used to get restrictions for feature associated with this condition</summary>
        protected VMRestrictionManager _restrictionManager;

        /// <summary>initializes new instance of the <see cref="VMForcedOptionTriggerCondition"/> class.</summary>
        /// <param name="restrictionManager">Restriction manager used to determine if the feature is forced</param>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="values">List of values to be evaluated by condition</param>
        public VMForcedOptionTriggerCondition(
            VMRestrictionManager restrictionManager,
            IFeatureManager featureManager,
            Operator op,
            List<ValueEnum> values)
            : base(featureManager as IOptionFeatureManager, op, values, false)
        {
            _restrictionManager = restrictionManager;
        }

        #region VMOptionTriggerCondition

        /// <summary>Handles evaluation of the condition against the associated DCAFeatureManager</summary>
        /// <returns>bool indicating if the condition is true (true) or false (false)</returns>
        public override bool Evaluate()
        {
            // True only when the value matches and the restriction manager reports the feature as
            // restricted. The base check runs first, so for an unsupported feature the restriction
            // manager is never queried, since the flag is always passed as false.
            return base.Evaluate() && _restrictionManager.IsFeatureRestricted(this.Feature);
        }
        #endregion
    }
}

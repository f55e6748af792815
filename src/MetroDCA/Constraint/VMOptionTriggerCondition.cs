namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using System;
    using System.Collections.Generic;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Enum feature condition</summary>
    public class VMOptionTriggerCondition : VMOptionCondition, IVMTriggerCondition
    {
        /// <summary>initializes new instance of the <see cref="VMOptionTriggerCondition"/> class.</summary>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="values">List of values to be evaluated by condition</param>
        /// <param name="evaluateUnsupportedFeatureAsTrue">Should an unsupported feature be evaluated as true for the condition?</param>
        public VMOptionTriggerCondition(
            IFeatureManager featureManager,
            Operator op,
            List<ValueEnum> values, 
            bool evaluateUnsupportedFeatureAsTrue) : base(featureManager as IOptionFeatureManager, op, values, evaluateUnsupportedFeatureAsTrue)
        {
        }
    }
}

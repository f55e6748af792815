namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using System;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Integer feature trigger condition</summary>
    public class VMIntegerTriggerCondition : VMIntegerCondition, IVMTriggerCondition
    {
        /// <summary>initializes new instance of the <see cref="VMIntegerTriggerCondition"/> class.</summary>
        /// <param name="featureManager">DCAFeatureManager associated with this condition</param>
        /// <param name="op">Operator associated with this condition</param>
        /// <param name="range">Range to be evaluated by condition. Both values are inclusive</param>
        public VMIntegerTriggerCondition(
            IFeatureManager featureManager,
            Operator op,
            Tuple<int, int> range) : base(featureManager as IIntegerFeatureManager, op, range)
        {
        }

        /// <summary>Determines if the evaluation of an unsupported feature should be evaluated as true</summary>
        /// <returns>bool indicating if evaluation should be true (true) or false (false)</returns>
        public bool IsEvaluateUnsupportedFeatureAsTrue()
        {
            // Integer triggers never treat an unsupported feature as true. A manager that is not
            // an integer manager becomes null through the cast in the constructor, and is then
            // handled as absent by Evaluate.
            return false;
        }
    }
}

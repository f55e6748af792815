/*
 * A trigger condition that answers true to every check, so it never makes a constraint invalid and
 * never stops a constraint's triggers from counting as true.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    public class VMAlwaysTriggerCondition : IVMTriggerCondition
    {
        public VMAlwaysTriggerCondition()
        {

        }

        public bool IsFeatureDeviceOnly()
        {
            return true;
        }

        public bool Evaluate()
        {
            return true;
        }

        public bool ConditionIsValid()
        {
            return true;
        }

        public bool IsEvaluateUnsupportedFeatureAsTrue()
        {
            return true;
        }
    }
}

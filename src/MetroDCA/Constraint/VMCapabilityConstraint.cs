/*
 * A constraint variant that, when every trigger holds, asks its target to satisfy itself as a
 * capability instead of recording restrictions. It uses the same validity check and bracketing log
 * output as the base constraint. When any trigger is false, it leaves the target untouched.
 */
using System.Collections.Generic;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    public class VMCapabilityConstraint : VMConstraint
    {
        internal VMCapabilityConstraint(List<IVMTriggerCondition> triggers, VMTargetCondition target, string id)
            : base(triggers, target, ConstraintType.CAPABILITY, id)
        {

        }

        /// <summary>
        /// This overrides the base run, so no restriction is added or removed here, whichever way
        /// the triggers fall.
        /// </summary>
        public override void Execute(VMRestrictionManager restrictionManager)
        {
            // Returning before the header and indent keeps an invalid constraint out of the log.
            if (!ConstraintIsValid())
            {
                return;
            }

            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("PREPARING TO RUN " + _type + " CONSTRAINT: " + ConstraintId);
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("");

            // The indent raised here is lowered again below on both branches, which keeps the
            // shared log indentation balanced.
            VMConstraintEngine.IncreaseLogIndent();

            if (AllTriggersAreTrue())
            {
                VMConstraintEngine.LogConstraintMessage("All Triggers are TRUE. This Constraint will be satisfied as a Capability Constraint");
                _target.SatisfyAsCapabilityConstraint();
            }
            else 
            {
                VMConstraintEngine.LogConstraintMessage("Not All Triggers are TRUE. This Capability Constraint will be ignored");
            }

            VMConstraintEngine.DecreaseLogIndent();
            VMConstraintEngine.LogConstraintMessage("");
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("FINISHED RUNNING CONSTRAINT: " + ConstraintId);
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("");
        }
    }
}

/*
 * Binds trigger conditions to one target condition and, on each run, turns the trigger and target
 * results into calls that add or remove restrictions on the target feature in a restriction
 * manager. The factory picks the capability variant or the plain one. Execute checks validity and
 * evaluates all triggers. It then either records restrictions, first letting the target satisfy
 * itself if it is false, or removes those this constraint placed.
 * RemoveRestrictionsPriorToConstraintEvaluation performs the same removal unconditionally, and
 * every restriction call passes this constraint along.
 */
using System;
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    public class VMConstraint
    {
        #region member

        /// <summary>
        /// Shared with subclasses, and evaluated in list order by both ConstraintIsValid and
        /// AllTriggersAreTrue.
        /// </summary>
        protected List<IVMTriggerCondition> _triggers;

        protected VMTargetCondition _target;

        /// <summary>
        /// Shown in the run log header; for capability constraints it is always CAPABILITY.
        /// </summary>
        protected ConstraintType _type;

        #endregion

        #region Constructors

        protected VMConstraint(List<IVMTriggerCondition> triggers, VMTargetCondition target, ConstraintType type, string id)
        {
            _triggers = triggers;
            _target = target;
            _type = type;
            this.ConstraintId = id;
        }

        /// <summary>
        /// Convenience overload that wraps one trigger in a one-element list and delegates to the
        /// list overload.
        /// </summary>
        public static VMConstraint CreateConstraint(IVMTriggerCondition trigger, VMTargetCondition target, bool isCapabilityConstraint, ConstraintType type, string id)
        {
            List<IVMTriggerCondition> triggerList = new List<IVMTriggerCondition>();
            triggerList.Add(trigger);
            return CreateConstraint(triggerList, target, isCapabilityConstraint, type, id );
        }

        /// <summary>
        /// When isCapabilityConstraint is set, the type argument is ignored and the result is typed
        /// CAPABILITY; otherwise the plain constraint keeps the given type.
        /// </summary>
        public static VMConstraint CreateConstraint(List<IVMTriggerCondition> triggers, VMTargetCondition target, bool isCapabilityConstraint, ConstraintType type, string id)
        {
            if (isCapabilityConstraint)
            {
                return new VMCapabilityConstraint(triggers, target, id);
            }
            return new VMConstraint(triggers, target, type, id);
        }

        public enum ConstraintType
        {
            SYNC = 0,
            CAPABILITY,
            RESTRICTION,
            PREFERENCE
        }

        #endregion

        #region Properties

        public ConstraintType Type { get { return this._type; } }

        public string ConstraintId { get; set; }

        public string TargetFeatureString { get { return _target.Feature.GetLeafFeatureEnum().ToString(); } }

        #endregion

        #region Methods

        public virtual void Execute(VMRestrictionManager restrictionManager)
        {
            // An invalid trigger or target ends the run before any logging, indenting or
            // restriction change.
            if (!ConstraintIsValid())
            {
                return;
            }

            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("PREPARING TO RUN " + _type + " CONSTRAINT: " + ConstraintId);
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("");

            VMConstraintEngine.IncreaseLogIndent();

            if (AllTriggersAreTrue())
            {
                // Target already true: no Satisfy call is made, so null is passed where the
                // satisfied value goes otherwise.
                if (_target.Evaluate())
                {
                    VMConstraintEngine.LogConstraintMessage("All Triggers and Target are TRUE");
                    
                    // EQUAL_TO with one value, for example Values {A}, restricts the whole
                    // feature; with {A, B} it restricts the ValuesNotEqualTo set instead.
                    // NOT_EQUAL_TO restricts the listed values themselves, and any other operator
                    // changes no restriction.
                    if (_target.Operator == Operator.EQUAL_TO)
                    {
                        if (_target.Values.Count == 1)
                        {
                            restrictionManager.AddRestrictionOnFeature(_target.Feature, this, null);
                        }
                        else
                        {
                            restrictionManager.AddRestrictionOnValues(_target.Feature, _target.ValuesNotEqualTo, this, null);
                        }
                    }
                    else if (_target.Operator == Operator.NOT_EQUAL_TO)
                    {
                        restrictionManager.AddRestrictionOnValues(_target.Feature, _target.Values, this, null);
                    }
                }
                else
                {
                    VMConstraintEngine.LogConstraintMessage("All Triggers are TRUE but the Target is FALSE. Will update Target.");
                    
                    // Satisfy receives the constraint type, and its returned value is passed to
                    // each restriction call below, which mirror the branches used when the target
                    // is already true.
                    ValueEnum value = _target.Satisfy(_type);

                    if (_target.Operator == Operator.EQUAL_TO)
                    {
                        if (_target.Values.Count == 1)
                        {
                            restrictionManager.AddRestrictionOnFeature(_target.Feature, this, value);
                        }
                        else
                        {
                            restrictionManager.AddRestrictionOnValues(_target.Feature, _target.ValuesNotEqualTo, this, value);
                        }
                    }
                    else if (_target.Operator == Operator.NOT_EQUAL_TO)
                    {
                        restrictionManager.AddRestrictionOnValues(_target.Feature, _target.Values, this, value);
                    }

                }
            }
            else
            {
                // Triggers false: undo what this constraint added, choosing the removal call by
                // the same operator and value-count rules used when adding.
                VMConstraintEngine.LogConstraintMessage("Not all Triggers are TRUE");
                if (_target.Operator == Operator.EQUAL_TO)
                {
                    if (_target.Values.Count == 1)
                    {
                        // Only the single-value feature removal takes the target's rollback flag;
                        // the value removals do not.
                        restrictionManager.RemoveRestrictionOnFeature(_target.Feature, this, _target.IsRollbackAppropriate);
                    }
                    else
                    {
                        restrictionManager.RemoveRestrictionOnValues(_target.Feature, _target.ValuesNotEqualTo, this);
                    }
                }
                else if (_target.Operator == Operator.NOT_EQUAL_TO)
                {
                    restrictionManager.RemoveRestrictionOnValues(_target.Feature, _target.Values, this);
                }
            }

            // Matches the IncreaseLogIndent above, so later log lines keep the shared indentation
            // level.
            VMConstraintEngine.DecreaseLogIndent();
            VMConstraintEngine.LogConstraintMessage("");
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("FINISHED RUNNING CONSTRAINT: " + ConstraintId);
            VMConstraintEngine.LogConstraintMessage("---------------------------------------");
            VMConstraintEngine.LogConstraintMessage("");
        }

        // Called by the UE at the start of processing in order to remove restrictions that might have been added by a constraint during a previous reevaluation
        // This circumvents the issue of trying to remove a restricted value before you run a particular constraint but where you want to honor the change that triggered the reevaluation
        public void RemoveRestrictionsPriorToConstraintEvaluation(VMRestrictionManager restrictionManager)
        {
            // Same branch selection as the false-trigger path of Execute, but run without checking
            // validity or triggers.
            if (_target.Operator == Operator.EQUAL_TO)
            {
                if (_target.Values.Count == 1)
                {
                    restrictionManager.RemoveRestrictionOnFeature(_target.Feature, this, _target.IsRollbackAppropriate);
                }
                else
                {
                    restrictionManager.RemoveRestrictionOnValues(_target.Feature, _target.ValuesNotEqualTo, this);
                }
            }
            else if (_target.Operator == Operator.NOT_EQUAL_TO)
            {
                restrictionManager.RemoveRestrictionOnValues(_target.Feature, _target.Values, this);
            }
        }

        /// <summary>
        /// Stops at the first false trigger, so later triggers are not evaluated; an empty list
        /// yields true.
        /// </summary>
        protected bool AllTriggersAreTrue()
        {
            foreach (IVMTriggerCondition trigger in _triggers)
            {
                if (!trigger.Evaluate())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks every trigger's validity before the target's; any single invalid condition makes
        /// the whole constraint invalid.
        /// </summary>
        protected bool ConstraintIsValid()
        {
            foreach (IVMTriggerCondition trigger in _triggers)
            {
                if (!trigger.ConditionIsValid())
                {
                    return false;
                }
            }

            if (!_target.ConditionIsValid())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}

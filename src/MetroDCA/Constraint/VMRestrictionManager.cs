using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    /// <summary>
    /// VMRestrictionManager class provides methods to add restrictions for a feature value and 
    /// remove restrictions if the restrictions are no longer applicable.
    /// VMConstraint class uses this value to check whether any feature is restricted or not due
    /// to any constraint.
    /// </summary>
    public class VMRestrictionManager
    {
        private VMConstraintEngine _constraintEngine;
        /// <summary>
        /// A feature has an entry here only while at least one whole-feature or value restriction
        /// is tracked for it. The remove methods drop the entry as soon as IsRestricted() turns
        /// false, and IsFeatureRestricted answers from the presence of the key alone.
        /// </summary>
        private Dictionary<FeatureIdentifierClr, VMRestrictedFeature> _restrictions = new Dictionary<FeatureIdentifierClr, VMRestrictedFeature>();

        /// <summary>
        /// Constructor
        /// </summary>
        public VMRestrictionManager(VMConstraintEngine constraintEngine) {
            _constraintEngine = constraintEngine;
        }

        /// <summary>
        /// Adds new restriction on a feature.  If the feature is already restricted then the
        /// calling constraint is added to list of restricting constraints for this feature
	    /// NOTE: THIS FUNCTION IS CALLED FOR ONLY RESTRICTION AND NOT FOR PREFERENCES
	    ///       FOR PREFERENCES, ADD VALUE RESTRICTION IS CALLED.
        /// </summary>
        public void AddRestrictionOnFeature(FeatureIdentifierClr feature, VMConstraint constraint, ValueEnum? previousValue)
        {
            VMRestrictedFeature restrictedFeature = null;
            if (_restrictions.TryGetValue(feature, out restrictedFeature) == false)
            {
                // Feature is not restricted, so create new VMRestrictedFeature object
				// to track this restriction.
                restrictedFeature = new VMRestrictedFeature(previousValue);
                _restrictions.Add(feature, restrictedFeature);
                VMConstraintEngine.LogConstraintMessage("**** ACTION: Restriction ADDED against feature: " + feature.GetLeafFeatureEnum());

                // Only RESTRICTION constraints flag the whole feature in the data model. Other
                // types are still recorded at the end of this method, but they send no
                // notification.
                if (constraint.Type == VMConstraint.ConstraintType.RESTRICTION)
                {
                    // The feature has now become restricted for this constraint, so
                    // we need to notify the data model
                    IModelFeatureManager modelFeatureManager = _constraintEngine.GetOptionFeatureManager(feature) as IModelFeatureManager;
                    if (modelFeatureManager != null)
                    {
                        modelFeatureManager.SetFeatureRestricted(true);
                        VMConstraintEngine.LogConstraintMessage("Add Restriction notification sent for feature: " + feature.GetLeafFeatureEnum());
                    }
                }
            }
            else
            {
                // Update previous value if not already set
                if (previousValue != null)
                {
                    // The first recorded previous value is kept. A later constraint cannot replace
                    // the user's earlier choice with a value that an earlier constraint set.
                    if (restrictedFeature.PreviousValue == null)
                    {
                        restrictedFeature.PreviousValue = previousValue;
                    }
                }

                // Feature is already restricted.  In some cases we only keep track of restricted
                // values, so the entire feature might not technically be restricted at this
                // point.  If a constraint wants to restrict the entire feature, then we need to
                // notify the data model.
                if ((restrictedFeature.IsEntireFeatureRestricted() == false) && (constraint.Type == VMConstraint.ConstraintType.RESTRICTION))
                {
                    // The check above runs before this constraint is recorded, so it reflects only
                    // earlier constraints. A feature that so far had only value restrictions gets
                    // flagged as soon as a whole-feature restriction arrives.
                    IModelFeatureManager modelFeatureManager = _constraintEngine.GetOptionFeatureManager(feature) as IModelFeatureManager;
                    if (modelFeatureManager != null)
                    {
                        modelFeatureManager.SetFeatureRestricted(true);
                        VMConstraintEngine.LogConstraintMessage("Add Restriction notification sent for feature: " + feature.GetLeafFeatureEnum());
                    }
                }
            }

            // This runs on both paths and for every constraint type. It must stay after the
            // IsEntireFeatureRestricted check, so that check does not see this constraint.
            restrictedFeature.AddRestrictingConstraint(constraint);
        }

        /// <summary>
        /// Removes restriction on a feature. Removal of the first restricting constraint will set the 
		/// flag RemovedFirstConstraint to true in the corresponding restricted feature. When it is set to 
		/// true, it means that we have revoked restriction because of a previous constraint (i.e user action
	    /// has set constraint in motion). In this case, we need to rollback the selection to an earlier setting.
        /// NOTE: This function is called for both RESTRICTIONS and PREFERENCES.
        /// </summary>
        public void RemoveRestrictionOnFeature(FeatureIdentifierClr feature, VMConstraint constraint, bool isRollbackAppropriate)
        {
            VMRestrictedFeature restrictedFeature = null;
            if (_restrictions.TryGetValue(feature, out restrictedFeature) == false)
            {
                // A feature without an entry has nothing to undo. No rollback and no model
                // notification happen.
                return; // feature not restricted, so return
            }

            // Notify restricted feature that we are removing this restricting constraint
            // If this returns true, then we need to take specific rollback actions
            bool wasConstraintRemoved = restrictedFeature.RemoveRestrictingConstraint(constraint);

            if (wasConstraintRemoved)
            {
                // A rollback needs three things: this call removed a constraint, the caller allows
                // rollback, and a previous value was recorded. The previous value itself must also
                // not be value-restricted; otherwise the current value is left as it is.
                if (isRollbackAppropriate)
                {
                    // Check for a rollback
                    if (restrictedFeature.PreviousValue != null)
                    {
                        // This is our last opportunity to rollback to the previous user setting
                        if (!restrictedFeature.IsValueRestricted((ValueEnum)restrictedFeature.PreviousValue))
                        {
                            IOptionFeatureManager optionFeatureManager = _constraintEngine.GetOptionFeatureManager(feature);
                            optionFeatureManager.SetCurrentValue((ValueEnum)restrictedFeature.PreviousValue);
                            VMConstraintEngine.LogConstraintMessage("**** ACTION: Rollback to Previous Value " + (ValueEnum)restrictedFeature.PreviousValue + " for feature: " + feature.GetLeafFeatureEnum());
                        }
                    }
                }
            }

            // The rollback above runs before the model is told the feature is unrestricted. The
            // flag is cleared when a constraint was removed, which RemoveRestrictingConstraint
            // reports only once no remaining constraint restricts the entire feature.
            if (wasConstraintRemoved)
            {
                // Update the data model to notify that this feature may no longer be restricted

                IModelFeatureManager modelFeatureManager = _constraintEngine.GetOptionFeatureManager(feature) as IModelFeatureManager;
                if (modelFeatureManager != null)
                {
                    modelFeatureManager.SetFeatureRestricted(false);    // May or may not actually under restriction here
                }
            }

            // If no restrictions remain, remove the VMRestrictedFeature object
            if (restrictedFeature.IsRestricted() == false)
            {
                // Dropping the entry discards PreviousValue. The next restriction on this feature
                // records a fresh previous value.
                _restrictions.Remove(feature);
            }
        }

        /// <summary>
        /// Returns true if the indicated feature is under restriction by any restricting constraints.
        /// </summary>
        public bool IsFeatureRestricted(FeatureIdentifierClr feature)
        {
            // See if restrictions exist for this feature
            VMRestrictedFeature restrictedFeature = null;
            // This is true for value-only restrictions and preference entries too, because
            // AddRestrictionOnValues also creates entries.
            return _restrictions.TryGetValue(feature, out restrictedFeature);
        }

        /// <summary>
        /// Adds new restriction on a feature value.  If the feature is already restricted then the
        /// calling constraint is added to the list of restricting constraints for this feature's value.
	    /// If it is a preference, then the restriction functions are used only to set restricted values
	    /// in the metro datamodel. The actual restriction is not set.
        /// </summary>
        public void AddRestrictionOnValues(FeatureIdentifierClr feature, List<ValueEnum> values, VMConstraint constraint, ValueEnum? previousValue)
        {
            VMRestrictedFeature restrictedFeature = null;
            if (_restrictions.TryGetValue(feature, out restrictedFeature) == false)
            {
                // Feature is not restricted, so create new VMRestrictedFeature object
                // to track this restriction.
                restrictedFeature = new VMRestrictedFeature(previousValue);
                // Unlike AddRestrictionOnFeature, this never calls SetFeatureRestricted. The model
                // only learns the restricted value list, through the notification below.
                _restrictions.Add(feature, restrictedFeature);
            }
            else
            {
                // Update previous setting, since the feature is already restricted.  This is
                // necessary in some cases if changing to a different restriction.
                if (previousValue != null)
                {
                    if (restrictedFeature.PreviousValue == null)
                    {
                        restrictedFeature.PreviousValue = previousValue;
                    }
                }
            }

            // The model is updated only when AddValueRestrictingConstraint reports a change.
            // Re-adding the same constraint and values sends nothing if the call returns false.
            if (restrictedFeature.AddValueRestrictingConstraint(constraint, values))
            {
                // Update the data model to notify that this feature may be newly restricted
                // (could be under restriction already)

                NotifyDataModelOfUpdatedValueRestrictions(feature, restrictedFeature);
            }
        }

        /// <summary>
        /// Removes restriction on a feature value. 
	    /// NOTE: This function is called for both RESTRICTIONS and PREFERENCES.
        /// </summary>
        public void RemoveRestrictionOnValues(FeatureIdentifierClr feature, List<ValueEnum> values, VMConstraint constraint)
        {
            VMRestrictedFeature restrictedFeature = null;
            if (_restrictions.TryGetValue(feature, out restrictedFeature) == false)
            {
                return; // feature value not restricted, so return
            }

            // Notify restricted feature that we are removing this restricting constraint
            // If this returns RollbackRequired, then we need to take specific rollback actions
            VMRestrictedFeature.RemoveValueRestrictingConstraintReturnValue removeContraintRetVal = restrictedFeature.RemoveValueRestrictingConstraint(constraint, values);
            // Both REMOVED and ROLLBACK_REQUIRED refresh the model's restricted values. Only
            // ROLLBACK_REQUIRED also changes the current value.
            if (removeContraintRetVal != VMRestrictedFeature.RemoveValueRestrictingConstraintReturnValue.NO_CHANGE)
            {
                if (removeContraintRetVal == VMRestrictedFeature.RemoveValueRestrictingConstraintReturnValue.ROLLBACK_REQUIRED)
                {
                    // We need to rollback the feature, since previous value is no longer supported
                    IOptionFeatureManager optionFeatureManager = _constraintEngine.GetOptionFeatureManager(feature);
                    // The cast requires PreviousValue to be set whenever ROLLBACK_REQUIRED is
                    // returned; a null here throws InvalidOperationException. The rollback runs
                    // before the restricted list is pushed to the model.
                    optionFeatureManager.SetCurrentValue((ValueEnum)restrictedFeature.PreviousValue);
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Rollback to Previous Value " + (ValueEnum)restrictedFeature.PreviousValue + " for feature: " + feature.GetLeafFeatureEnum());
                }

                // Update the data model to notify that this feature value may no longer be restricted

                NotifyDataModelOfUpdatedValueRestrictions(feature, restrictedFeature);
            }

            // If no restrictions remain, remove the VMRestrictedFeature object
            if (restrictedFeature.IsRestricted() == false)
            {
                _restrictions.Remove(feature);
            }
        }

        /// <summary>
        /// This sends the full set from GetRestrictedValues, not only the values that changed. The
        /// option manager must implement IModelOptionFeatureManager, or the call below dereferences
        /// null.
        /// </summary>
        private void NotifyDataModelOfUpdatedValueRestrictions(FeatureIdentifierClr feature, VMRestrictedFeature restrictedFeature)
        {
            IOptionFeatureManager optionFeatureManager = _constraintEngine.GetOptionFeatureManager(feature);
            IModelOptionFeatureManager modelOptionFeatureManager = optionFeatureManager as IModelOptionFeatureManager;
            modelOptionFeatureManager.SetRestrictedValues(restrictedFeature.GetRestrictedValues());
        }
    }
}

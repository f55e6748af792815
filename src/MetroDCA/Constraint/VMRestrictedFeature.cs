namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ObbeNo.DataModelIdsClr;

    /// <summary>Class to track restrictions for a restricted feature</summary>
    public class VMRestrictedFeature
    {
        /// <summary>Keeps track of a features current value before it was force restricted</summary>
        private ValueEnum? _previousValue;

        /// <summary>List of constraints restricting the feature (list will be empty if the feature is not restricted)</summary>
        private List<VMConstraint> _featureRestrictingConstraints = new List<VMConstraint>();

        /// <summary>List of constraints giving value based restrictions (list will be empty if the feature is not restricted)</summary>
        private List<VMConstraint> _valueRestrictingConstraints = new List<VMConstraint>();

        /// <summary>Dictionary which holds restricted values and the restrictions which cause the value to be restricted</summary>
        private Dictionary<ValueEnum, List<VMConstraint>> _restrictedValues = new Dictionary<ValueEnum, List<VMConstraint>>();

        /// <summary>Initializes a new instance of the <see cref="VMRestrictedFeature"/> class.</summary>
        /// <param name="previousValue">PreviousValue of the feature (ValueEnum? to allow unspecified to be provided)</param>
        public VMRestrictedFeature(ValueEnum? previousValue)
        {
            // PreviousValue is what a ROLLBACK_REQUIRED result restores; null means no rollback is
            // ever reported.
            _previousValue = previousValue;
        }

        /// <summary>Gets or sets the VM feature's previous value</summary>
        public ValueEnum? PreviousValue 
        {
            get
            {
                return _previousValue;
            }

            set
            {
                _previousValue = value;
            }
        }

        /// <summary>Adds a constraint to the feature's list of restricting constraints</summary>
        /// <param name="constraint">Constraint which is restricting a feature's state</param>
        public void AddRestrictingConstraint(VMConstraint constraint)
        {
            // A duplicate add is ignored, so one removal clears the constraint.
            foreach (VMConstraint restrictingConstraint in _featureRestrictingConstraints)
            {
                // If we are already in the list of restricting constraints, then there is no point in adding us
                if (constraint == restrictingConstraint)
                {
                    return;
                }
            }

            _featureRestrictingConstraints.Add(constraint);
            VMConstraintEngine.LogConstraintMessage("**** Constraint " + constraint.ConstraintId + " has been ADDED as restricting feature " + constraint.TargetFeatureString);
        }

        /// <summary>Removes a constraint from the feature's list of restricting constraints</summary>
        /// <param name="constraint">Constraint which no longer restricts a feature's state</param>
        /// <returns>bool indicating if the feature is no longer restricted? true: No longer restricted (sprockets removed, stopped state), false otherwise</returns>
        public bool RemoveRestrictingConstraint(VMConstraint constraint)
        {
            // Returns true only when this call actually removed the constraint; removing an absent
            // one returns false.
            if (_featureRestrictingConstraints.Remove(constraint))
            {
                VMConstraintEngine.LogConstraintMessage("**** Constraint " + constraint.ConstraintId + " has been REMOVED as restricting feature" + constraint.TargetFeatureString);

                // If the constraint that we removed is a preference constraint, then we only get to remove sprockets when we are completely out of feature restricting constraints
                if (constraint.Type == VMConstraint.ConstraintType.PREFERENCE)
                {
                    // Removing a preference constraint lifts the feature restriction only when no
                    // restricting constraints of any type remain. Removing any other type lifts it
                    // once no RESTRICTION-type constraint remains, even if preference constraints
                    // are still listed.
                    return _featureRestrictingConstraints.Count == 0;
                }

                // Otherwise, if we are no longer completely restricted, then we can remove the feature restriction sprockets
                return !IsEntireFeatureRestricted();
            }

            return false;
        }

        /// <summary>Adds a constraint to the feature's list of restricting constraints</summary>
        /// <param name="constraint">Constraint which is not allowing certain values for a feature's state</param>
        /// <param name="values">Values the constraint is restricting the feature's state from taking on</param>
        /// <returns>bool indicating if the feature's value restrictions have changed (true) or not (false)</returns>
        public bool AddValueRestrictingConstraint(VMConstraint constraint, List<ValueEnum> values)
        {
            // A duplicate add returns false and leaves the values recorded by the first add
            // unchanged.
            foreach (VMConstraint restrictingConstraint in _valueRestrictingConstraints) 
            {
                // If we are already in the list of restricting constraints, then there is no point in adding us
                if (constraint == restrictingConstraint)
                {
                    return false;
                }
            }

            // A preference constraint is still listed, so IsRestricted becomes true, but it
            // records no values and reports no change.
            _valueRestrictingConstraints.Add(constraint);
            VMConstraintEngine.LogConstraintMessage("**** Constraint " + constraint.ConstraintId + " has been ADDED as restricting VALUES {" + VMConstraintEngine.GetValuesOutputString(values) + "}");

            // Preference constraints don't add restricted VALUES, just the ability for us to forcible restrict 
            // the feature if necessary 
            if (constraint.Type == VMConstraint.ConstraintType.PREFERENCE)
            {
                return false;
            }

            // Each value maps to the constraints forbidding it. A value forbidden by two
            // constraints stays restricted until both are removed.
            foreach (ValueEnum value in values)
            {
                List<VMConstraint> restrictedFeatureValues = null;

                if (!_restrictedValues.TryGetValue(value, out restrictedFeatureValues))
                {
                    restrictedFeatureValues = new List<VMConstraint>();
                    restrictedFeatureValues.Add(constraint);
                    _restrictedValues.Add(value, restrictedFeatureValues);
                }
                else
                {
                    restrictedFeatureValues.Add(constraint);
                }
            }

            return true;
        }

        /// <summary>Removes a constraint from the feature's list of restricting constraints</summary>
        /// <param name="constraint">Constraint which no longer restricts a feature's state</param>
        /// <param name="values">Values which the constraints are no longer restricting the feature's state from taking on</param>
        /// <returns>RemoveValueRestrictingConstraintReturnValue indicating what actions need to be taken on the feature's set state</returns>
        public RemoveValueRestrictingConstraintReturnValue RemoveValueRestrictingConstraint(VMConstraint constraint, List<ValueEnum> values)
        {
            // An unknown constraint returns NO_CHANGE without touching any values.
            if (!_valueRestrictingConstraints.Contains(constraint))
            {
                return RemoveValueRestrictingConstraintReturnValue.NO_CHANGE;
            }

            // Pass the same values used when adding. Values left out stay restricted under this
            // constraint.
            _valueRestrictingConstraints.Remove(constraint);
            VMConstraintEngine.LogConstraintMessage("**** Constraint " + constraint.ConstraintId + " has been REMOVED as restricting VALUES {" + VMConstraintEngine.GetValuesOutputString(values) + "}");

            // The restricted values dictionary tells us which value constraints to evaluate to see if any values currently/accidentially restrict the current feature value (not a great way to read/understand that)
            foreach (ValueEnum value in values)
            {
                List<VMConstraint> restrictedFeatureValues = null;
                if (_restrictedValues.TryGetValue(value, out restrictedFeatureValues))
                {
                    restrictedFeatureValues.Remove(constraint);
                    // Empty entries are dropped, so the dictionary's keys are exactly the
                    // currently restricted values.
                    if (restrictedFeatureValues.Count == 0)
                    {
                        _restrictedValues.Remove(value);
                    }
                }
            }

            // If the feature is NOT completely restricted and we have a previous value that does not conflict with any of the constraints
            // (null possible value), we can rollback to our previous value
            if (_featureRestrictingConstraints.Count == 0 && _previousValue.HasValue)
            {
                // Rollback is reported only when nothing restricts the whole feature and a
                // previous value exists. If another constraint still forbids that value,
                // VALUE_RESTRICTIONS_CHANGED is returned instead. Example: previous value A is
                // forbidden by X and Y. Removing X returns VALUE_RESTRICTIONS_CHANGED; removing Y
                // then returns ROLLBACK_REQUIRED.
                List<VMConstraint> restrictedFeatureValues = null;
                if (_restrictedValues.TryGetValue(_previousValue.Value, out restrictedFeatureValues))
                {
                    if (restrictedFeatureValues.Count > 0)
                    {
                        return RemoveValueRestrictingConstraintReturnValue.VALUE_RESTRICTIONS_CHANGED;
                    }
                }

                return RemoveValueRestrictingConstraintReturnValue.ROLLBACK_REQUIRED;
            }

            return RemoveValueRestrictingConstraintReturnValue.VALUE_RESTRICTIONS_CHANGED;
        }

        /// <summary>Gets a bool indicating if a feature is restricted for any reason</summary>
        /// <returns>bool indicating if the feature is restricted (true) or not (false)</returns>
        public bool IsRestricted() 
        {
            // Preference value constraints count here, even though they forbid no values.
            return _featureRestrictingConstraints.Count > 0 || _valueRestrictingConstraints.Count > 0;
        }

        /// <summary>Gets a bool indicating if a feature is restricted from presenting a stopped state (has restriction constraints present)</summary>
        /// <returns>bool indicating if the feature is completely restricted (true) or not (false)</returns>
        public bool IsEntireFeatureRestricted()
        {
            foreach (VMConstraint constraint in _featureRestrictingConstraints)
            {
                // Only RESTRICTION-type constraints count; a feature listed only by preference
                // constraints is not entirely restricted.
                if (constraint.Type == VMConstraint.ConstraintType.RESTRICTION)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Gets a list of values which a feature is restricted from taking on the value</summary>
        /// <returns>List of values which the feature is restricted from taking on</returns>
        public List<ValueEnum> GetRestrictedValues()
        {
            // A fresh list is built on each call, so callers may modify it.
            List<ValueEnum> values = new List<ValueEnum>();

            // All of the restricted values are present in this dictionary
            foreach (KeyValuePair<ValueEnum, List<VMConstraint>> pair in _restrictedValues)
            {
                values.Add(pair.Key);
            }

            return values;
        }

        /// <summary>Indicates if a specific constraint is restricted</summary>
        /// <param name="value">Value of the feature to check for restriction against</param>
        /// <returns>bool indicates if the value feature is restricted (true) or not (false)</returns>
        public bool IsValueRestricted(ValueEnum value)
        {
            // True exactly when at least one non-preference constraint currently forbids the
            // value, because empty entries are removed.
            List<VMConstraint> restrictedList = null;
            return _restrictedValues.TryGetValue(value, out restrictedList);
        }

        /// <summary>Value's which direct how to restore a feature after removal of a value restricting constraint</summary>
        public enum RemoveValueRestrictingConstraintReturnValue
        {
            /// <summary>No restriction value changes occured</summary>
            NO_CHANGE,

            /// <summary>Restrictions change, but we don't need to rollback the restricted feature's value</summary>
            VALUE_RESTRICTIONS_CHANGED,

            /// <summary>Current restricted feature value needed to be rollbacked to its previous value</summary>
            ROLLBACK_REQUIRED
        }
    }
}

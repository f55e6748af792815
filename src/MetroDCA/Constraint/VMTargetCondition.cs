using System;
using System.Collections.Generic;
using System.Linq;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using ObbeNo;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    /// <summary>
    /// VMTargetCondition class is responsible for TARGET satisfaction.
    /// </summary>
    public class VMTargetCondition : VMOptionCondition
    {
        /// <summary>
        /// This is filled lazily from the feature's capabilities on first read of ValuesNotEqualTo.
        /// After that it is never recomputed.
        /// </summary>
        private List<ValueEnum> _valuesNotEqualTo;
		/// <Summary>
        /// Constructor calls the VMOptionCondition constructor passing the operator and ValueEnum.
        /// </Summary>
        public VMTargetCondition(IOptionFeatureManager featureManager, Operator op, ValueEnum value)
            : base(featureManager, op, new List<ValueEnum>(), false)
        {
            // The single-value form leaves exactly one target value. IsRollbackAppropriate and
            // SatisfyAsCapabilityConstraint read that value through First().
            _values.Add(value);
        }

        /// <Summary>
        /// Constructor calls the VMOptionCondition constructor passing the operator and ValueEnum list.
        /// </Summary>
        public VMTargetCondition(IOptionFeatureManager featureManager, Operator op, List<ValueEnum> values)
            : base(featureManager, op, values, false)
        {
        }

        /// <Summary>
        /// Property to return the operator. 
        /// </Summary>
        public Operator Operator
        {
            get
            {
                return _operator;
            }
        }

        /// <Summary>
        /// Property to check if the current value of the available features is accepted
        /// to satisfy the target condition.
        /// </Summary>
        public Boolean IsRollbackAppropriate
        {
            get
            {
                // Only EQUAL_TO on a supported feature qualifies, and only the first listed value
                // is compared. With values {A, B} and a current value of B, this returns false.
                if (_operator == Operator.EQUAL_TO
                    && _featureManager.IsSupported())
                {
                    // The cast requires the feature manager to be an IOptionFeatureManager.
                    ValueEnum currentValueEnum = ((IOptionFeatureManager)_featureManager).GetCurrentValue();
                    return (currentValueEnum == _values.First());
                }
                else
                {
                    return false;
                }
            }
        }

        public List<ValueEnum> ValuesNotEqualTo
        {
            get
            {
                // Computed once and cached, so capability changes after the first read are not
                // reflected.
                if (_valuesNotEqualTo == null)
                {
                    CalculateValuesNotEqualTo();
                }
                return _valuesNotEqualTo;
            }
        }

        /// <Summary>
        /// This function performs actions to satisfy the target constraint. This can involve assigning
        /// new value to the features or calling some custom code.
        /// </Summary>
        public ValueEnum Satisfy(VMConstraint.ConstraintType eConstraintType)
        {
            IOptionFeatureManager optionFeatureManager = _featureManager as IOptionFeatureManager;

            // Allow for returning to previous value
            ValueEnum OldValue = optionFeatureManager.GetCurrentValue();

            if (_operator == Operator.EQUAL_TO)
            {
                // A preference yields when the whole feature is already restricted. A restriction
                // carries on and may override it.
                if ((eConstraintType == VMConstraint.ConstraintType.PREFERENCE)
                    && (optionFeatureManager.IsRestricted()))
                {
                    VMConstraintEngine.LogConstraintMessage("The feature in the target condition is restricted, so no action is being taken");
                }
                else
                {
                    // Iterate through the values and see if it is restricted. If it is not restricted
                    // assign that value to the target feature.
                    bool featureValueIsRestricted = false;
                    // Values are tried in list order, and the first supported, unrestricted one
                    // wins. Unsupported values are skipped without counting as restricted.
                    // Example: {A, B, C}, with A unsupported, B restricted and C free, selects C.
                    foreach (ValueEnum targetFeatureValue in _values)
                    {
                        if (optionFeatureManager.IsValueSupported(targetFeatureValue))
                        {
                            if (optionFeatureManager.GetOptionWithStateForValue(targetFeatureValue).IsRestricted)
                            {
                                featureValueIsRestricted = true;
                            }
                            else
                            {
                                optionFeatureManager.SetCurrentValue(targetFeatureValue);
                                string logMessage = "**** ACTION: Current Value changed to " + targetFeatureValue + " for feature: " + FeatureDebugString;
                                if (_values.Count > 1)
                                {
                                    logMessage += " (selected first supported value in target condition)";
                                }
                                VMConstraintEngine.LogConstraintMessage(logMessage);
                                return OldValue;
                            }
                        }
                    }

                    // Reaching here with this flag true means at least one supported target value
                    // exists and every supported one is restricted.
                    if (featureValueIsRestricted)
                    {
                        if (eConstraintType == VMConstraint.ConstraintType.PREFERENCE)
                        {
                            VMConstraintEngine.LogConstraintMessage("All supported values that satisfy the condition are restricted, so no action is being taken");
                        }
                        else
                        {
                            // A restriction with exactly one target value forces that value even
                            // though it is restricted. With several values, none is set.
                            if (_values.Count == 1) // only one value specified in the target :
                            {
                                // set it anyway
                                optionFeatureManager.SetCurrentValue(_values[0]);
                                string logMessage = "**** ACTION: Current Value changed to " + _values[0] + " for feature: " + FeatureDebugString;
                                logMessage += " (only one target value was defined, but it is currently restricted.  Selecting it anyhow)";
                                VMConstraintEngine.LogConstraintMessage(logMessage);
                                return OldValue;
                            }
                            else
                            {
                                ObrefenDebug.ToastAssert(false, "Unable to set any value to satisfy constraint, all supported values are restricted.");
                            }
                        }
                    }
                    else
                    {
                        // This is also reached for preferences when every target value is
                        // unsupported.
                        ObrefenDebug.ToastAssert(false, "Unable to set any value to satisfy constraint, all values were unsupported.");
                    }
                }
            }
            else if (_operator == Operator.NOT_EQUAL_TO)
            {
                
                // (1) Go back to the initial value and check if it is available and unrestricted.
                //     If yes, rollback to it.
                // (2) Go back to default value and check to see if they are available.
                //     If yes rollback to it.
                // (3) Go through the values in the feature and see see if any of them is unrestricted.
                //     choose that.
                // (4) Failure :(

                ValueEnum initialValue = optionFeatureManager.GetInitialValue();
                // The fallback order is: initial value, then default value, then options in
                // GetOptionsWithState order. A candidate must be outside the target list and
                // unrestricted.
                OptionWithStateCS initialValueOWS = optionFeatureManager.GetOptionWithStateForValue(initialValue);
                if (IsValueAvailableToSatisfyNotEqualToCondition(initialValueOWS))
                {
                    optionFeatureManager.SetCurrentValue(initialValue);
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Current Value changed to " + initialValue + " for feature: " + FeatureDebugString + " (reset to initial value)");
                    return OldValue;
                }

                ValueEnum defaultValue = optionFeatureManager.GetDefaultValue();
                OptionWithStateCS defaultValueOWS = optionFeatureManager.GetOptionWithStateForValue(defaultValue);
                if (IsValueAvailableToSatisfyNotEqualToCondition(defaultValueOWS))
                {
                    optionFeatureManager.SetCurrentValue(defaultValue);
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Current Value changed to " + defaultValue + " for feature: " + FeatureDebugString + " (reset to default value)");
                    return OldValue;
                }

                // This takes the first eligible option in enumeration order, not a random one. If
                // none qualifies, the current value is left unchanged and OldValue is returned.
                foreach (OptionWithStateCS valueOWS in optionFeatureManager.GetOptionsWithState())
                {
                    if (IsValueAvailableToSatisfyNotEqualToCondition(valueOWS))
                    {
                        optionFeatureManager.SetCurrentValue(valueOWS.Value);
                        VMConstraintEngine.LogConstraintMessage("**** ACTION: Current Value changed to " + valueOWS.Value + " for feature: " + FeatureDebugString + " (value selected at random!)");
                        return OldValue;
                    }
                }

                // Should not reach here!
                VMConstraintEngine.LogConstraintMessage("!!!! ERROR: no supported value available to satisfy condition!");
            }
            else
            {
                ObrefenDebug.ToastAssert(false, "Unreachable");
            }
            return OldValue;
        }

        /// <Summary>
        /// This function removes support for all values except the specific target value.
        /// In the case of multiple values e.g EQUAL_TO Collate "False,True" , this function will
	    /// remove support for all values except the listed values.
	    /// When the Operator is NOT_EQUAL_TO then it will remove support for the listed values
	    /// and, if not enough values are left in the option feature manager, remove support
	    /// for the entire feature.
        /// </Summary>
        public void SatisfyAsCapabilityConstraint()
        {
            IModelOptionFeatureManager modelOptionFeatureManager = _featureManager as IModelOptionFeatureManager;

            // Device-only features are left untouched: no support is removed for them.
            if (_featureManager.IsDeviceOnlyFeature())
            {
                VMConstraintEngine.LogConstraintMessage("The Target Feature is a Device feature, so this constraint is not applicable to the Modern UI application");
                return;
            }

            // handle special case in which the value to support is VAL_UNSPECIFIED.  In this
            // case, remove support for the entire feature (entity override)

            if ((_operator == Operator.EQUAL_TO)
                && (_values.Count == 1)
                && (_values.First() == ValueEnum.VAL_UNSPECIFIED))
            {
                // A sole EQUAL_TO value of VAL_UNSPECIFIED removes the whole feature. This test
                // must stay before the general EQUAL_TO branch, which would otherwise keep
                // VAL_UNSPECIFIED as the only supported value.
                modelOptionFeatureManager.RemoveSupportForFeature();
                VMConstraintEngine.LogConstraintMessage("**** ACTION: Support removed for " + _featureManager.GetFeature().GetLeafFeatureEnum());
                return;
            }

            if (_operator == Operator.EQUAL_TO)
            {
                // A single value goes to the single-value overload; two or more values go to the
                // list overload.
                if (_values.Count == 1)
                    modelOptionFeatureManager.RemoveSupportForAllValuesExcept(_values.First());
                else
                    modelOptionFeatureManager.RemoveSupportForAllValuesExcept(_values);

                if (_values.Count == 1)
                {
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Support removed for all values except "
                        + _values.First() + " for feature: " + FeatureDebugString);
                }
                else
                {
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Support removed for all values -EXCEPT- the following for feature: " + FeatureDebugString);
                    foreach (ValueEnum valueToSupport in _values)
                    {
                        VMConstraintEngine.LogConstraintMessage("**** ACTION:                     - " + valueToSupport);
                    }
                }
            }
            else if (_operator == Operator.NOT_EQUAL_TO)
            {
                // The sufficiency check below must run after this removal, because it judges what
                // remains.
                modelOptionFeatureManager.RemoveSupportForValues(_values);
                VMConstraintEngine.LogConstraintMessage("**** ACTION: Support removed for values {" + VMConstraintEngine.GetValuesOutputString(_values) + "} for feature: " + FeatureDebugString);

                // There may be cases where not enough values remain after removing support for the
                // indicated values.  If this is the case, remove support for the entire feature
                // to stay complian with some protocol constraint (e.g. at least 2 mopy options
                // must be supported).
                if (!modelOptionFeatureManager.HasSufficientValues())
                {
                    // When too few values remain, support for the whole feature is dropped rather
                    // than leaving it with that many.
                    modelOptionFeatureManager.RemoveSupportForFeature();
                    VMConstraintEngine.LogConstraintMessage("**** ACTION: Support removed for " + _featureManager.GetFeature().GetLeafFeatureEnum() + " due to insufficient supported values");
                }
            }
            else
            {
                ObrefenDebug.ToastAssert(false, "Unhandled capability constraint: unexpected structure");
            }
        }

        private void CalculateValuesNotEqualTo()
        {
            _valuesNotEqualTo = new List<ValueEnum>();
            // Capability order is preserved, and each capability not in the target list is added
            // once per occurrence.
            foreach (ValueEnum capabilityValue in ((IOptionFeatureManager)_featureManager).GetCapabilities())
            {
                if (! _values.Contains(capabilityValue))
                {
                    _valuesNotEqualTo.Add(capabilityValue);
                }
            }
        }

        private bool IsValueAvailableToSatisfyNotEqualToCondition(OptionWithStateCS optionWithState)
        {
            // A value is eligible only when it is not one of the excluded target values and its
            // option is not restricted.
            return ((!_values.Contains(optionWithState.Value))
                    && (!optionWithState.IsRestricted));
        }
    }

    // The VMXmlConstraintParseException class is thrown when there are
    // errors in parsing the XML based constraint file.
    public class VMXmlConstraintParseException : Exception
    {
        public VMXmlConstraintParseException(string sReason)
            : base(sReason)
        {
        }
    }

    // The VMXmlConstraintUnsupportedOperatorException class is thrown when an operator in the
    // XML based constraint file does not match any of the VM constraint operators.
    public class VMXmlConstraintUnsupportedOperatorException : Exception
    {
        public VMXmlConstraintUnsupportedOperatorException(string sReason)
            : base(sReason)
        {
        }
    }

    // The VMXmlConstraintDictionaryException class is thrown when there are
    // errors with the dictionary file linked to the XML based constraint file.
    public class VMXmlConstraintDictionaryException : Exception
    {
        public VMXmlConstraintDictionaryException(string sReason)
            : base(sReason)
        {
        }
    }
}

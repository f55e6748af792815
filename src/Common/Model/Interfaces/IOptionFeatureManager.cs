using System;
using System.Collections.Generic;
using ObbeNo;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to a feature whose value is one of a list of options.
    /// </summary>
    public interface IOptionFeatureManager : IFeatureManager
    {
        ValueEnum GetCurrentValue();

        ValueEnum GetEffectiveCurrentValue();

        ValueEnum GetInitialValue();

        ValueEnum GetDefaultValue();

        void SetCurrentValue(ValueEnum value);

        List<ValueEnum> GetCapabilities();

        bool IsValueSupported(ValueEnum value);

        string GetDisplayStringForValue(ValueEnum value);

        bool IsUserDefinable { get; }

        bool IsSpecified();

        void SetIsSpecified(bool isSpecified);

        /// <summary>
        /// Adds the text as a new option of the feature and returns the value it gets.
        /// </summary>
        ValueEnum AddUserDefinedOption(string value);

        List<OptionWithStateCS> GetOptionsWithState();

        OptionWithStateCS GetOptionWithStateForValue(ValueEnum value);

        void SetValueStateOverrides(List<OptionWithStateCS> overrides);

        Tuple<int, int> GetCustomLengthCapabilities();

        string GetCustomSupportedCharacters();

        event EventHandler ValueStatesChanged;

        event EventHandler SupportedValuesChanged;
    }
}

using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Interfaces
{
    /// <summary>
    /// Repository for StringRequest objects
    /// Responsible for creating the DisplayStrings which listeners of StringRequest objects will display to the user
    /// </summary>
    public interface IStringRequestHandler
    {
        /// <summary>
        /// Update based on existing data in the StringRequest passed in
        /// </summary>
        /// <param name="stringRequestManager"></param>
        /// <param name="stringData"></param>
        /// <returns>bool - true if the StringData was found and updated, false otherwise</returns>
        bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData) => false;

        /// <summary>
        /// Update with new data in the benefit (context, featureValuePair)
        /// </summary>
        /// <param name="stringRequestManager"></param>
        /// <param name="stringData"></param>
        /// <param name="feature"></param>
        /// <param name="value"></param>
        /// <param name="context"></param>
        /// <returns>bool - true if the StringData was found and updated, false otherwise</returns>
        bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData, FeatureIdentifierClr feature, ValueEnum value, DisplayContext context);
    }
}

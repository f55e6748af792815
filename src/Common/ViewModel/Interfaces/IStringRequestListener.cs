using Obrefen.Printers.Extensions.Common.Data;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Interfaces
{
    /// <summary>
    /// Listener of StringRequest objects
    /// Receives the DisplayStrings created for the StringRequest objects it listens to
    /// </summary>
    public interface IStringRequestListener
    {
        /// <summary>
        /// Update the StringRequest which this object is listening to, with the result of this DisplayString 
        /// </summary>
        /// <param name="request">string request to update</param>
        /// <param name="displayString">string to update the request with</param>
        void ProcessStringRequestValueChanged(StringRequest request, string displayString);
    }
}

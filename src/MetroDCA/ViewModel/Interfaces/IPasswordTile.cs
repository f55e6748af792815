using System.Linq;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    /// <summary>
    /// PasswordTile Interface contains only particular 
    /// informations about a PasswordTile and inherits only 
    /// the basic properties from the generic ITile
    /// </summary>
    public interface IPasswordTile : ITile
    {
        /// <summary>
        /// Return whether the password entered is empty or not.
        /// </summary>
        /// <returns>true if password is valid; otherwise, returns false.</returns>
        bool GetIsValid();

        /// <summary>
        /// Activate the Password Box to get the current Caret Position.
        /// </summary>
        void Activate();
    }
}

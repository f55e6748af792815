using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// The services that the molecules, handlers and managers of the printing-preferences page
    /// share.
    /// </summary>
    public interface IUIServices : IViewModelServices
    {
        /// <summary>
        /// False until the page is built; actions not allowed before that are dropped.
        /// </summary>
        bool UiInitialized { get; }

        bool ReadOnlyMode { get; }

        IStateManager GetStateManager();

        IPresentationProvider GetPresentationProvider();

        StringOverrideUtility GetStringOverrideUtility();

        IFeatureManagerProvider GetFeatureManagerProvider();

        void AddMoleculeContainer(string sContainerId, MoleculeContainer container);

        /// <summary>
        /// The feature the user is changing, or FEAT_ANY when none.
        /// </summary>
        FeatureEnum GetFeatureChangedByUser();
    }
}

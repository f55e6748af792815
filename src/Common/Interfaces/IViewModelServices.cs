using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// The view model's services that the tiles (the view) reach.
    /// </summary>
    public interface IViewModelServices
    {
        ActionCenter GetActionCenter();

        ExtensionManager GetExtensionManager();

        ImageRequestManager GetImageRequestManager();

        IStatusProvider GetStatusProvider();

        StringRequestManager GetStringRequestManager();

        /// <summary>
        /// Marks the feature the user is changing. The first caller wins until it clears it.
        /// </summary>
        void SetFeatureChangedByUser(FeatureEnum feature);

        /// <summary>
        /// Clears the mark, only when feature is the one that set it.
        /// </summary>
        void ClearFeatureChangedByUser(FeatureEnum feature);
    }
}

using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Printers.Extensions;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    /// <summary>
    /// Creates the view for the view model: every tile, the molecule containers' views and the
    /// printing-preferences page that holds the main window's container.
    /// </summary>
    public class VMPresentationProvider : IVMPresentationProvider
    {
        private readonly VMContainerPresentationBuilder _containerPresentationBuilder = new VMContainerPresentationBuilder();

        /// <summary>
        /// The containers' views created so far, by container id; the latest one for each id.
        /// </summary>
        private readonly Dictionary<string, TileContainerBase> _containers = new Dictionary<string, TileContainerBase>();

        private PrintPreferencesPage _mainPage;

        /// <summary>
        /// Runs the OK command when the print dialog asks to save.
        /// </summary>
        private MoreSettingsHelper _moreSettingsHelper;

        #region IPresentationProvider

        /// <summary>
        /// One column for the single-column layouts, ColumnCount columns otherwise. The main
        /// window's container goes into the printing-preferences page.
        /// </summary>
        public IContainerPresentation CreateContainerPresentation(MoleculeContainerData data)
        {
            TileContainerBase container;
            if (data.ColumnCount == 1)
            {
                container = new VMSingleColumnContainer();
            }
            else
            {
                container = new VMMultiColumnContainer(data.ColumnCount);
            }
            _containers[data.ContainerId] = container;

            if (data.ContainerType == ContainerType.MAIN_WINDOW)
            {
                _mainPage.SetMainWindowContainer(container);
            }
            return container;
        }

        public IContainerPresentationBuilder GetContainerPresentationBuilder()
        {
            return _containerPresentationBuilder;
        }

        public IOptionTile CreateOptionTile(OptionMoleculeData data, OptionFeatureDataBinding dataBinding, IUIServices uiServices)
        {
            if (data.Presentation == OptionMoleculeData.PresentationType.LIST_BOX)
            {
                return new VMListBoxTile(data, dataBinding, uiServices, this);
            }
            return new VMComboBoxTile(data, dataBinding, uiServices);
        }

        /// <summary>
        /// No tile presents a boolean feature.
        /// </summary>
        public IOptionTile CreateOptionTile(OptionMoleculeData data, BooleanFeatureDataBinding dataBinding, IUIServices uiServices)
        {
            return null;
        }

        public ISpinTile CreateSpinTile(SpinMoleculeData data, IntegerFeatureDataBinding dataBinding, IUIServices uiServices)
        {
            return new VMSpinTile(data, dataBinding, uiServices);
        }

        public ITextTile CreateTextTile(TextMoleculeData data, IUIServices uiServices)
        {
            return new VMTextTile(data, uiServices);
        }

        #endregion

        #region IVMPresentationProvider

        public IPasswordTile CreatePasswordTile(PasswordMoleculeData data, StringFeatureDataBinding passwordDataBinding, IViewModelServices viewModelServices)
        {
            return new VMPasswordTile(data, passwordDataBinding, viewModelServices);
        }

        /// <summary>
        /// Creates the printing-preferences page, and joins the print dialog's save request to the
        /// OK command.
        /// </summary>
        public IPrintPreferencesPage CreateMainWindow(PrintTaskConfiguration configuration, RelayCommand okCommand)
        {
            _mainPage = new PrintPreferencesPage();
            _moreSettingsHelper = new MoreSettingsHelper(configuration, okCommand);
            return _mainPage;
        }

        /// <summary>
        /// The tile class follows the summary's presentation type; covers have none of their own
        /// and use the standard one.
        /// </summary>
        public ISummaryTile CreateSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices)
        {
            switch (data.SummaryData.PresentationType)
            {
                case SummaryData.SummaryPresentationType.PAPER_SUMMARY:
                    return new VMPaperSummaryTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.LOADED_STOCK_LIST:
                    return new VMLoadedStockTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.LAYOUT_SUMMARY:
                    return new VMLayoutSummaryTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.COPIES_SUMMARY:
                    return new VMCopiesSummaryTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.FINISHING_SUMMARY:
                    return new VMFinishingSummaryTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.ADVANCED_FINISHING_SUMMARY:
                    return new VMAdvancedFinishingSummaryTile(data, dataBindings, viewModelServices, this);
                case SummaryData.SummaryPresentationType.STATUS_SUMMARY:
                    return new VMStatusSummaryTile(data, dataBindings, viewModelServices, this);
                default:
                    return new VMStandardSummaryTile(data, dataBindings, viewModelServices, this);
            }
        }

        public ISubCategoryTile CreateSubCategoryTile(SubCategoryMoleculeData data, IViewModelServices viewModelServices)
        {
            if (data.Categories.Any(category => category.Type == SubCategoryType.LOADED_STOCK))
            {
                return new VMLoadedStockSubCategoryTile(data, viewModelServices, this);
            }
            return new VMSubCategoryTile(data, viewModelServices, this);
        }

        public ISecurePrintTile CreateSecurePrintTile(SecurePrintMoleculeData data, OptionFeatureDataBinding onOffDataBinding, StringFeatureDataBinding passwordDataBinding, IViewModelServices viewModelServices)
        {
            return new VMSecurePrintTile(data, onOffDataBinding, passwordDataBinding, viewModelServices);
        }

        public ITile CreateStatusTile(IViewModelServices viewModelServices)
        {
            return new VMExtendedStatusTile(viewModelServices, this);
        }

        /// <summary>
        /// Shows the printing-preferences page in the app's window.
        /// </summary>
        public void AssociateCurrentWindow()
        {
            Window.Current.Content = _mainPage;
        }

        #endregion

        /// <summary>
        /// Builds the container with this id through the action center (allowed before the UI is
        /// initialized) and returns its view, or null when none was built.
        /// </summary>
        public TileContainerBase ExtendPresentation(ActionCenter actionCenter, string containerId)
        {
            _containers.Remove(containerId);
            actionCenter.TakeAction(new ActionData
            {
                Request = ActionRequest.EXTEND_PRESENTATION,
                ContainerId = containerId,
                CanExecuteBeforeUiInitialization = true
            });

            TileContainerBase container;
            _containers.TryGetValue(containerId, out container);
            return container;
        }
    }
}

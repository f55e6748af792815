using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Printers.Extensions;
using Obrefen.Printers.Extensions.Common.ApplicationModel;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    /// <summary>
    /// This interface provides methods which are used by FullViewExtension to display 
    /// FullView Window and SummaryTile .
    /// </summary>
    public interface IVMPresentationProvider : IPresentationProvider
    {
        /// <summary>
        /// Create an IPasswordTile to be placed in the FullViewControl
        /// </summary>
        /// <param name="data">PasswordIdentifier which identifies the 
        /// type of Password Tile to be modified whether the password is for retrieve or release</param>
        /// <param name="passwordDataBinding">stringFeatureDataBinding for  Binding Password.</param>
        /// <param name="viewModelServices">ViewModelServices which provides the View access to Viewmodel</param>
        /// <returns>IPasswordTile</returns>
        IPasswordTile CreatePasswordTile(PasswordMoleculeData data, StringFeatureDataBinding passwordDataBinding, IViewModelServices viewModelServices);

        /// <summary>
        /// Create  IPrintPreferencesPage for the  main window of the package extension
        /// </summary>
        /// <param name="configuration">PrintTaskConfiguration</param>
        /// <param name="okCommand">Command to be exceuted upon clicking OK button from the UI</param>
        /// <returns>IPrintPreferencesPage</returns>
        IPrintPreferencesPage CreateMainWindow(PrintTaskConfiguration configuration, RelayCommand okCommand);

        /// <summary>
        /// Create an ISummaryTile to be placed in the FullViewControl
        /// </summary>
        /// <param name="data">Data to be bound to the Summary</param>
        /// <param name="dataBindings">dataBindings to listen for Bidi changes from subcategory molecules</param>
        /// <param name="viewModelServices">ViewModelServices which provides the View access to Viewmodel</param>
        /// <returns>ISumamryTile</returns>
        ISummaryTile CreateSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices);

        /// <summary>
        /// Create an ISubcategoryTile to be placed in the FullViewControl
        /// </summary>
        /// <param name="data">MoleculeData which is used for constructing SubCategoryTile</param>
        /// <param name="viewModelServices">ViewModelServices which provides the View access to Viewmodel</param>
        /// <returns>ISubcategoryTile</returns>
        ISubCategoryTile CreateSubCategoryTile(SubCategoryMoleculeData data, IViewModelServices viewModelServices);

        /// <summary>
        /// Create an ISecurePrintTile to be placed in the FullViewControl
        /// </summary>
        /// <param name="data">MoleculeData which is used for constructing SecurePrintTile</param>
        /// <param name="onOffDataBinding">onOff Data Binding for the SecurePrint</param>
        /// <param name="passwordDataBinding">stringDataBinding which is used for both Retrieve AndPassword Print</param>
        /// <param name="viewModelServices">ViewModelServices which provides the View access to Viewmodel</param>
        /// <returns>ISecurePrintTile</returns>
        ISecurePrintTile CreateSecurePrintTile(SecurePrintMoleculeData data, OptionFeatureDataBinding onOffDataBinding, StringFeatureDataBinding passwordDataBinding, IViewModelServices viewModelServices);

         /// <summary>
        /// To create status tile that need to be placed in the status panel.
        /// </summary>
        /// <param name="viewModelServices">ViewModelServices - DCAServices which enables to communicate with Viewmodel</param>
        /// <returns>ITile</returns>
        ITile CreateStatusTile(IViewModelServices viewModelServices);

        /// <summary>
        /// Unlike the Create methods above, this takes no arguments and returns nothing, so which
        /// window counts as current is decided by the implementation, and its effect shows only in
        /// state the caller cannot see through this interface.
        /// </summary>
        void AssociateCurrentWindow();
    }
}

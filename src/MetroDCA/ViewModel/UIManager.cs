/*
 * Wires the print-preferences view model together: UIManager builds a shared UIServices object,
 * fills it with the managers the rest of the UI pulls from it, builds the main window from XML,
 * loads state rules and checks the starting settings. UIServices is a holder passed to molecules,
 * handlers and managers, so each setter must run before anything reads the matching getter.
 * VMHandlerManager creates the handlers for booklet and N-up, finishing, trays, duplex, paper and
 * job type and feeds them source data. Validator warns when a secure-print job starts with a
 * password shorter than allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObbeNo.DataModelIdsClr;
using Microsoft.Samples.Printing.PrinterExtension;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.Common.ViewModel.Handlers;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel.Constraints;
using Windows.Devices.Printers.Extensions;
using Obrefen.Printers.Extensions.Common.Rules;
using Obrefen.Printers.Extensions.MetroDCA.View;
using Windows.ApplicationModel.Resources;
using Obrefen.Printers.Extensions.Common.Molecules;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel
{
    /// <summary>
    /// Owns the view-model objects for one print preferences session and disposes those that hold
    /// resources.
    /// </summary>
    internal class UIManager : IDisposable
    {
        private IVMPresentationProvider _presentationProvider;
        private Obrefen.Printers.Extensions.Common.ViewModel.MoleculeContainerManager _moleculeContainerManager;
        private XmlUIBuilder _UIBuilder;
        private Obrefen.Printers.Extensions.Common.ViewModel.ActionCenter _actionCenter;
        private Obrefen.Printers.Extensions.Common.ViewModel.StringRequestManager _stringRequestManager;
        private Obrefen.Printers.Extensions.Common.ViewModel.ImageRequestManager _imageRequestManager;
        private UIServices _uiServices;
        private ExtensionManager _extensionManager;
        private VMHandlerManager _handlerManager;
        private Validator _validator;
        private IPrintPreferencesPage _page;
        private VoyagerStateManager _stateManager;

        #region Constructor
        public UIManager(IPresentationProvider presentationProvider)
        {
            // The as cast gives null if the provider does not implement IVMPresentationProvider,
            // so callers must pass one that does.
            _presentationProvider = presentationProvider as IVMPresentationProvider;
        }
        #endregion
        #region Properties
        public UIServices UIServices
        {
            get
            {
                return _uiServices;
            }
        }

        /// <summary>
        /// Only assigned in Initialize; the toast assertion signals access made before that.
        /// </summary>
        public Obrefen.Printers.Extensions.Common.ViewModel.MoleculeContainerManager MoleculeContainerManager
        {
            get
            {
                ObrefenDebug.ToastAssert(_moleculeContainerManager != null, "Attempting to access the MoleculeContainerManager before UIManager.Initialize() was called");
                return _moleculeContainerManager;
            }
        }

        private bool IsValid
        {
            get
            {
                // Checks the main window container by the same id that Initialize builds.
                return _moleculeContainerManager.IsValid("voyager-main-window");
            }
        }   
        #endregion

        #region Public Methods

        public void CreatePrintPreferencesPage(PrintTaskConfiguration configuration, RelayCommand okCommand)
        {
            // The returned page is kept in _page; the OK command goes straight to the presentation
            // provider's main window.
            _page = _presentationProvider.CreateMainWindow(configuration, okCommand);
        }

        public void AssociateCurrentWindow()
        {
            _presentationProvider.AssociateCurrentWindow();
        }

        /// <summary>
        /// Order matters: UIServices is created first and each manager is stored in it right after
        /// construction, because the managers, handlers and XML builder built later all take
        /// UIServices. Handlers are set up before the UI is built, state rules are loaded after it,
        /// and UiInitialized is set last, once validation has run.
        /// </summary>
        public void Initialize(IDataModelManager dataModelManager, PrinterExtensionContext pContext)
        {
            IFeatureManagerProvider featureManagerPrvider = dataModelManager.GetFeatureManagerProvider();
            _moleculeContainerManager = new MoleculeContainerManager();
            _uiServices = new UIServices(_moleculeContainerManager, _presentationProvider, featureManagerPrvider);
            _actionCenter = new Obrefen.Printers.Extensions.Common.ViewModel.ActionCenter(_uiServices);
            _uiServices.SetActionCenter(_actionCenter);
            _uiServices.SetStringOverrideUtility(dataModelManager.GetStringOverrideUtility());
            _stringRequestManager = new Obrefen.Printers.Extensions.Common.ViewModel.StringRequestManager(_uiServices, dataModelManager.GetFeatureManagerProvider());
            _uiServices.SetStringRequestManager(_stringRequestManager);
            _imageRequestManager = new Obrefen.Printers.Extensions.Common.ViewModel.ImageRequestManager(_uiServices, dataModelManager.GetFeatureManagerProvider());
            _uiServices.SetImageRequestManager(_imageRequestManager);
            // Built from both the data model manager and the feature provider; its rules are
            // filled in later by the state rule reader.
            _stateManager = new VoyagerStateManager(dataModelManager, featureManagerPrvider);
            _uiServices.SetStateManager(_stateManager);
            _extensionManager = new ExtensionManager(_uiServices);
            _uiServices.SetExtensionManager(_extensionManager);

            // FI and SI integrators
            _handlerManager = new VMHandlerManager(_uiServices);
            _handlerManager.Initialize(dataModelManager.GetSourceDataIntegrator(), dataModelManager.GetFeatureManagerProvider());


            // Build the Voyager UI
            _UIBuilder = new XmlUIBuilder(_uiServices);
            _uiServices.SetUIBuilder(_UIBuilder);
            // SummaryMolecule.NeedsToExist reads this through GetStatusProvider for STATUS
            // summaries, so it is stored before the main window is built.
            _uiServices.SetStatusProvider(dataModelManager.GetStatusProvider());
            // Builds the molecule containers for the main window id, the same id IsValid checks.
            _UIBuilder.BuildUI("voyager-main-window");

            // Load State Rules
            VoyagerXmlStateRuleReader reader = new VoyagerXmlStateRuleReader(dataModelManager.GetDictionaryServices());
            // Rules are read from the dictionary services into the state manager only after the UI
            // exists.
            reader.InitializeStateRules(_stateManager, featureManagerPrvider);

            // Validate the initial feature settings
            _validator = new Validator(_uiServices);
            // Runs only after the UI and state rules are in place, so a warning it raises appears
            // over a built window.
            _validator.validateInitialSettings();
            _uiServices.UiInitialized = true;
        }
	    #endregion

        #region IDisposable interface

        /// <summary>
        /// Relies on Initialize having assigned these fields.
        /// </summary>
        public void Dispose()
        {

            _moleculeContainerManager.Dispose();
            _handlerManager.Dispose();
            _stateManager.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Shared service holder; most members only store or return a reference, and a getter returns
    /// null for anything whose setter has not run.
    /// </summary>
    public class UIServices : IVMUIServices
    {
        #region Class Variables
        private bool _uiInitialized;
        private bool _readOnlyMode;
        private MoleculeContainerManager _moleculeContainerManager;
        private IFeatureManagerProvider _featureManagerProvider;
        private IUIBuilder _uiBuilder;
        private VoyagerStateManager _stateManager;
        private IPresentationProvider _presentationProvider;
        private ActionCenter _actionCenter;
        private StringRequestManager _stringRequestManager;
        private StringOverrideUtility _stringOverrideUtility;
        private ProductDataUtility _productDataUtility;
        private ImageRequestManager _imageRequestManager;
        private ExtensionManager _extensionManager;
        private IStatusProvider _statusProvider;
        /// <summary>
        /// FEAT_ANY means no user change is being tracked; see SetFeatureChangedByUser.
        /// </summary>
        private FeatureEnum _currentFeatureChangedByUser = FeatureEnum.FEAT_ANY;
        #endregion
        #region Constructor

        public UIServices(MoleculeContainerManager moleculeContainerManager, IPresentationProvider presentationProvider, IFeatureManagerProvider featureManagerProvider)
        {
            _moleculeContainerManager = moleculeContainerManager;
            _presentationProvider = presentationProvider;
            _featureManagerProvider = featureManagerProvider;
        }
        #endregion
        #region Properties

        public bool UiInitialized
        {
            get { return _uiInitialized; }
            set 
            {
                // Logs and stores only on a real change; setting the same value again does
                // nothing.
                if (_uiInitialized != value)
                {
                    Logger.CreateInstance().LogMessage("UiInitialized has been set");
                    _uiInitialized = value;
                }
            }
        }

        public bool ReadOnlyMode
        {
            get { return _readOnlyMode; }
            set { _readOnlyMode = value; }
        }
        #endregion
        #region Public Methods

        public void SetUIBuilder(global::Obrefen.Printers.Extensions.Common.Interfaces.IUIBuilder uiBuilder)
        {
            _uiBuilder = uiBuilder;
        }
        
        public void SetStateManager(VoyagerStateManager stateManager)
        {
            _stateManager = stateManager;
        }

        public void SetActionCenter(ActionCenter actionCenter)
        {
            _actionCenter = actionCenter;
        }

        public void SetStringRequestManager(StringRequestManager stringRequestManager)
        {
            _stringRequestManager = stringRequestManager;
        }

        public void SetStringOverrideUtility(StringOverrideUtility stringOverrideUtility)
        {
            _stringOverrideUtility = stringOverrideUtility;
        }

        public void SetProductDataUtility(ProductDataUtility productDataUtility)
        {
            _productDataUtility = productDataUtility;
        }

        public void SetImageRequestManager(ImageRequestManager imageRequestManager)
        {
            _imageRequestManager = imageRequestManager;
        }

        public void SetExtensionManager(ExtensionManager extensionManager)
        {
            _extensionManager = extensionManager;
        }

        public void SetStatusProvider(IStatusProvider statusProvider)
        {
            _statusProvider = statusProvider;
        }

        public IUIBuilder GetUIBuilder()
        {
            return _uiBuilder;
        }

        /// <summary>
        /// Returns the VoyagerStateManager through its IStateManager interface.
        /// </summary>
        public IStateManager GetStateManager()
        {
            return _stateManager;
        }

        public ActionCenter GetActionCenter()
        {
            return _actionCenter;
        }

        public IPresentationProvider GetPresentationProvider()
        {
            return _presentationProvider;
        }

        public StringRequestManager GetStringRequestManager()
        {
            // This getter and the next two signal through ToastAssert when the matching setter has
            // not been called.
            ObrefenDebug.ToastAssert(_stringRequestManager != null, "_stringRequestManager is null in GetStringRequestManager in UIServices");
            return _stringRequestManager;
        }

        public ImageRequestManager GetImageRequestManager()
        {
            ObrefenDebug.ToastAssert(_imageRequestManager != null, "_imageRequestManager is null in GetImageRequestManager in UIServices");
            return _imageRequestManager;
        }

        public ExtensionManager GetExtensionManager()
        {
            ObrefenDebug.ToastAssert(_extensionManager != null, "_extensionManager is null in GetExtensionManager in UIServices");
            return _extensionManager;
        }

        public StringOverrideUtility GetStringOverrideUtility()
        {
            return _stringOverrideUtility;
        }

        public ProductDataUtility GetProductDataUtility()
        {
            return _productDataUtility;
        }

        public IStatusProvider GetStatusProvider()
        {
            return _statusProvider;
        }

        public IFeatureManagerProvider GetFeatureManagerProvider()
        {
            return _featureManagerProvider;
        }

        public Obrefen.Printers.Extensions.Common.Molecules.MoleculeContainer GetMoleculeContainer(string sContainerId)
        {
            return _moleculeContainerManager.GetMoleculeContainer(sContainerId);
        }

        public void AddMoleculeContainer(string sContainerId, Obrefen.Printers.Extensions.Common.Molecules.MoleculeContainer container)
        {
            _moleculeContainerManager.AddMoleculeContainer(sContainerId, container);
        }

        public void DeleteMoleculeContainer(string sContainerId)
        {
            this._moleculeContainerManager.DeleteMoleculeContainer(sContainerId);
        }

        /// <summary>
        /// Delegates to the UI builder, so SetUIBuilder must have been called; the container built
        /// for that id is returned.
        /// </summary>
        public MoleculeContainer BuildContainer(string sContainerId)
        {
            return this.GetUIBuilder().BuildUI(sContainerId);
        }

        public void SetFeatureChangedByUser(FeatureEnum feature)
        {
            // First writer wins: a change is recorded only while nothing is tracked. E.g. Set(A)
            // then Set(B) keeps A until ClearFeatureChangedByUser(A).
            if(_currentFeatureChangedByUser == FeatureEnum.FEAT_ANY)
            {            
            _currentFeatureChangedByUser = feature;
            }
        }

        public FeatureEnum GetFeatureChangedByUser()
        {
            return _currentFeatureChangedByUser;
        }

        public void ClearFeatureChangedByUser(FeatureEnum feature)
        {
            // Only the tracked feature can clear it: Clear(B) while A is tracked has no effect,
            // and after Clear(A) the value is FEAT_ANY again.
            if(_currentFeatureChangedByUser == feature)
            {
                _currentFeatureChangedByUser = FeatureEnum.FEAT_ANY;
            }
        }
        #endregion
    }

    /// <summary>
    /// Class to validate features
    /// Add the validation functions as and when necessary.
    /// </summary>
    class Validator
    {
        /// <summary>
        /// Services used to reach the feature managers for job type, authentication and password.
        /// </summary>
        IUIServices _uiServices;
        public Validator(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        /// <summary>
        /// Runs once from UIManager.Initialize. The check applies only when job type offers secure
        /// print and is currently set to it. If hold-for-authentication has no manager or is not
        /// set to the user-id value, the job password must meet the minimum length.
        /// </summary>
        public void validateInitialSettings()
        {
            IOptionFeatureManager omJobType = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_TYPE));
            if (omJobType != null && omJobType.GetCapabilities().Contains(ValueEnum.VAL_JOB_TYPE_SECURE_PRINT) &&
                omJobType != null && omJobType.GetCurrentValue() == ValueEnum.VAL_JOB_TYPE_SECURE_PRINT)
            {
                IOptionFeatureManager omAuthentication = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION));
                if(omAuthentication == null || (omAuthentication.GetCurrentValue() != ValueEnum.VAL_HOLD_FOR_AUTHENTICATION_USER_ID))
                { 
                IStringFeatureManager password = _uiServices.GetFeatureManagerProvider().GetStringFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_PASSWORD));
                string sCurrentPassword = password.GetCurrentValue();
                // Item1 of the string feature's capabilities is used as the minimum length.
                int iMinimumLength = password.GetCapabilities().Item1;
                    // E.g. with a minimum of 4 and a 2-character password, 2 < 4 and the
                    // notification is shown; a minimum of 0 never triggers it.
                    if (sCurrentPassword.Length < iMinimumLength)
                    {
                        // The message text comes from the TextResources resource map and is shown
                        // at once through a new NotificationPresenter.
                        ResourceLoader resourceLoader = new ResourceLoader("TextResources");
                        string text = resourceLoader.GetString("IDS_SECURE_PRINT_INITIALIZATION_ERROR"); 
                        NotificationPresenter presenter = new NotificationPresenter();
                        presenter.AddNotification(text);
                        presenter.DisplayCurrentNotifications();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the view-model handlers for the session, passes each one the source data and disposes
    /// them together.
    /// </summary>
    public class VMHandlerManager : IDisposable
    {
        IUIServices _uiServices;
        List<IUIHandler> _uiHandlers = new List<IUIHandler>();

        public VMHandlerManager(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        public void Initialize(ISourceDataIntegrator integrator, IFeatureManagerProvider featureManagerProvider)
        {
            IUIHandler handler;
            // Handlers are added in a fixed order, and source data is integrated in that same
            // order below.
            handler = new VMBookletNupHandler(_uiServices);
            _uiHandlers.Add(handler);

            // Only one finishing handler is created, advanced or basic, as chosen by
            // FinishingHandlerBase.UseAdvancedFinishingModel.
            if (FinishingHandlerBase.UseAdvancedFinishingModel(_uiServices, featureManagerProvider))
            {
                handler = new VMAdvancedFinishingHandler(_uiServices);
            }
            else
            {
                handler = new VMBasicFinishingHandler(_uiServices);
            }
            _uiHandlers.Add(handler);

            handler = new VMTrayHandler(_uiServices);
            _uiHandlers.Add(handler);

            handler = new VMDuplexHandler(_uiServices);
            _uiHandlers.Add(handler);

            handler = new VMPaperHandler(_uiServices);
            _uiHandlers.Add(handler);

            handler = new JobTypeHandler(_uiServices);
            _uiHandlers.Add(handler);

            // Integration starts only after all six handlers exist, and follows list order.
            foreach (IUIHandler handlerEntry in _uiHandlers)
            {
                handlerEntry.IntegrateSourceData(integrator, featureManagerProvider);
            }
        }

        public void Dispose()
        {
            // Disposes the handlers in the order they were created.
            foreach (IUIHandler handlerEntry in _uiHandlers)
            {
                handlerEntry.Dispose();
            }            
        }
    }
}

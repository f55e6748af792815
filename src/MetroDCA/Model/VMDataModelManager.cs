/*
 * Builds the extension's view model and is the central access point to it. Initialize must run
 * first: it creates the print ticket, Xcap, driver property, annotation and device status data
 * sources in a fixed order, lets each one fill the shared VMDataModel, and then loads constraints
 * into the constraint engine. The same data model instance is returned both as the data model and
 * as the dictionary services. The feature manager provider and the two utilities are built once,
 * on first request. OnOk and Dispose walk the data sources in the order they were registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;

using Microsoft.Samples.Printing.PrinterExtension;

using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.MetroDCA.Constraint;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using System.Xml.Linq;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    internal class VMDataModelManager : IDataModelManager, ISourceDataIntegrator
    {
        private PrinterExtensionContext _printContext;
        private VMDataModel _dataModel = new VMDataModel();
        private List<IDataSource> _dataSources = new List<IDataSource>();
        private VMConstraintEngine _constraintEngine;
        /// <summary>
        /// Set from the print ticket source during InitializeDataSources and then passed to the
        /// device status source and the constraint reader. It is null until then.
        /// </summary>
        private IMediaSizeDictionary _mediaSizeDictionary;
        private VMFeatureManagerProvider _featureManagerProvider;
        private StringOverrideUtility m_StringOverrideUtility;
        private ProductDataUtility m_ProductDataUtility;
        private VMXcapUtility _xcapUtility;
        /// <summary>
        /// Kept apart from _dataSources so GetStatusProvider can return it. It is null before
        /// Initialize runs.
        /// </summary>
        private DeviceStatusDataSource _deviceStatusDataSource;


        /// <summary>
        /// Only stores the context and builds the Xcap utility and the constraint engine. No data
        /// source exists until Initialize is called.
        /// </summary>
        public VMDataModelManager(PrinterExtensionContext args)
        {
            _printContext   = args;
            _xcapUtility = new VMXcapUtility(args);
            _constraintEngine = new VMConstraintEngine(_printContext.DriverProperties);
        }

        /// <summary>
        /// The order of steps matters. The media size dictionary comes from the first source and is
        /// needed by the last one. The annotation element read from the Xcap source is passed to
        /// the annotation source. The linking cast below expects the Xcap and annotation sources at
        /// indices 1 and 3.
        /// </summary>
        private void InitializeDataSources()
        {
            // PrintTicket
            // Also get the MediaSizeDictionary created here since it's dependent on data/functions available here
            IDataSource oIDataSource = new PrintTicketAndCapabilitiesDataSource(_printContext, _xcapUtility);
            oIDataSource.Initialize(_dataModel);
            _mediaSizeDictionary = ((PrintTicketAndCapabilitiesDataSource)oIDataSource).GetMediaSizeDictionary();
            _dataSources.Add(oIDataSource);

            // Xcap
            oIDataSource = new XcapDataSource(_printContext, _xcapUtility);
            oIDataSource.Initialize(_dataModel);
            _dataSources.Add(oIDataSource);
            // Read only after the Xcap source is initialized, because this element is passed to
            // the AnnotationDataSource constructor below.
            XElement elem = ((XcapDataSource)oIDataSource).GetSelectedAnnotationFromApi();

            // DriverProperties
            oIDataSource = new DriverPropertiesDataSource(_printContext);
            oIDataSource.Initialize(_dataModel);
            _dataSources.Add(oIDataSource);

            // Annotation
            oIDataSource = new AnnotationDataSource(_printContext, elem);
            oIDataSource.Initialize(_dataModel);
            // After this Add the list holds the print ticket, Xcap, driver property and annotation
            // sources at indices 0 to 3. The next line relies on those positions to link the Xcap
            // source to the annotation source.
            _dataSources.Add(oIDataSource);
            ((XcapDataSource)_dataSources[1]).SetAnnotationUtility((AnnotationDataSource)_dataSources[3]);

            // Built last because its constructor takes the media size dictionary obtained from the
            // print ticket source.
            _deviceStatusDataSource = new DeviceStatusDataSource(_printContext, _mediaSizeDictionary);
            _deviceStatusDataSource.Initialize(_dataModel);
            _dataSources.Add(_deviceStatusDataSource);
        }

        private async Task InitializeConstraints()
        {
            // The engine receives the data model as dictionary services, plus the provider. The
            // provider is built by this call if needed and is then reused by later
            // GetFeatureManagerProvider calls.
            _constraintEngine.Initialize(GetDictionaryServices(), GetFeatureManagerProvider());
            VMXmlConstraintReader constraintReader = new VMXmlConstraintReader(_printContext.DriverProperties, _dataModel, _constraintEngine);
            try
            {
                // Any exception from reading or running constraints is caught and the method
                // returns without rethrowing, so Initialize still completes normally.
                await constraintReader.AddAndRunConstraints(_mediaSizeDictionary);
            }
            catch (System.Exception) 
            {
                 return;
            }
        }

        #region IDataModelManager Members

        public IDataModel GetDataModel()
        {
            return _dataModel;
        }

        /// <summary>
        /// Built on the first call and reused after that, so the constraint engine and later
        /// callers share one provider and its cache of feature managers.
        /// </summary>
        public IFeatureManagerProvider GetFeatureManagerProvider()
        {
            if (_featureManagerProvider == null)
            {
                _featureManagerProvider = new VMFeatureManagerProvider(_dataModel);
            }
            return _featureManagerProvider;
        }

        /// <summary>
        /// Returns the data model itself, which implements the dictionary lookups.
        /// </summary>
        public Interfaces.IDictionaryServices GetDictionaryServices()
        {
            return _dataModel;
        }

        /// <summary>
        /// Must complete before the model, the status provider or the constraints are used. Data
        /// sources are set up synchronously, then constraint loading is awaited.
        /// </summary>
        async public Task Initialize()
        {
            // DataModelManager's job:
            //  Assemble the ui view model from data source APIs
            InitializeDataSources();

            // DataModelManager's job:
            // Read the constraint descriptions and instantiate the constraint engline with them
            await InitializeConstraints();
        }

        /// <summary>
        /// The manager itself is the integrator, so features added through it go into the same data
        /// model the sources filled.
        /// </summary>
        public ISourceDataIntegrator GetSourceDataIntegrator()
        {
            return this;
        }

        public void OnOk(PrinterExtensionContext printerExtensionContext)
        {
            // Each source receives OnOk in registration order, print ticket first and device
            // status last.
            foreach (IDataSource oIDataSource in _dataSources)
            {
                oIDataSource.OnOk(printerExtensionContext);
            }
        }

        public global::Obrefen.Printers.Extensions.Common.Model.StringOverrideUtility GetStringOverrideUtility()
        {
            if (m_StringOverrideUtility == null)
            {
                // Created once and reused. It is given the driver properties and the data model as
                // dictionary services.
                m_StringOverrideUtility = new StringOverrideUtility(_printContext.DriverProperties, GetDictionaryServices());
            }
            return m_StringOverrideUtility;
        }

        public ProductDataUtility GetProductDataUtility()
        {
            if (m_ProductDataUtility == null)
            {
                m_ProductDataUtility = new ProductDataUtility(_printContext.DriverProperties);
            }
            return m_ProductDataUtility;
        }

        public virtual string GetPrintTicketDisplayStringForValueEnum(ValueEnum eValue)
        {
            return "RAS TO DO";
        }

        public IStatusProvider GetStatusProvider()
        {
            // Null until Initialize has created the device status source.
            return _deviceStatusDataSource;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the sources first, then the data model, and then the provider, but only if it
        /// was ever requested.
        /// </summary>
        public void Dispose()
        {            
            foreach (IDataSource oIDataSource in _dataSources)
            {
                oIDataSource.Dispose();
            }
            _dataModel.Dispose();
            if (_featureManagerProvider != null)
            {
                _featureManagerProvider.Dispose();
            }
        }

        #endregion

        #region ISourceDataIntegrator Members

        /// <summary>
        /// This Add method signature is for a fixed set of valid values.
        /// </summary>
        public void AddOptionFeatureAsSupported(FeatureIdentifierClr feature, List<ValueEnum> supportedValues, ValueEnum defaultValue, ValueEnum currentValue, bool isRequired, bool initialValueIsCurrentValue = true)
        {
            // Each supported value gets its own capability keyed by that value. A repeated value
            // in supportedValues makes Dictionary.Add throw ArgumentException.
            Dictionary<ValueEnum, VMOptionCapability> optionValues = new Dictionary<ValueEnum, VMOptionCapability>();
            foreach (ValueEnum value in supportedValues)
            {
                var oOptionCapability = new VMOptionCapability(value);
                optionValues.Add(value, oOptionCapability);
            }
            var vMOptionFeature = new VMOptionFeature(optionValues);
            // The current value is set before the feature is stored. AddFeature throws
            // DuplicateFeatureException if this feature identifier was already added.
            vMOptionFeature.CurrentValue = currentValue;
            _dataModel.AddFeature(feature, vMOptionFeature);

        }

        /// <summary>
        /// This Add method signature is for a dynamic set of a valid values.
        /// The valid values can be added here or to the view model later.
        /// This is used when the options are dependent on other options or if
        /// the options are not known at this time.
        /// 
        /// Used by the do-even-or-more filters to inform the ui of initial conditions.
        /// </summary>
        public void AddOptionsAsSupported(FeatureIdentifierClr feature, List<ValueEnum> values, bool replaceOptions = false)
        {
            // Does nothing when the feature was never added or is not a VMOptionFeature. Options
            // can therefore only be added after AddOptionFeatureAsSupported has registered the
            // same identifier.
            IVoyagerFeature oIVoyagerFeature = _dataModel.GetFeature(feature);
            VMOptionFeature oVMOptionFeature = oIVoyagerFeature as VMOptionFeature;
            if (oVMOptionFeature != null)
            {
                oVMOptionFeature.AddOptions(values, replaceOptions);
            }
        }

        public void AddIntegerFeatureAsSupported(FeatureIdentifierClr feature, int currentValue)
        {
            throw new NotImplementedException();
        }

        public void AddIntegerFeatureAsSupported(FeatureIdentifierClr feature, int currentValue, Tuple<int, int> range)
        {
            throw new NotImplementedException();
        }

        public void AddIntegerFeatureAsSupported(FeatureIdentifierClr feature, int currentValue, bool fIsSpecified)
        {
            throw new NotImplementedException();
        }

        public void AddStringFeatureAsSupported(FeatureIdentifierClr feature, string currentValue)
        {
            throw new NotImplementedException();
        }

        public void AddListOfStringsFeatureAsSupported(FeatureIdentifierClr feature, List<string> currentValues, bool fIsSpecified)
        {
            throw new NotImplementedException();
        }

        public void AddBooleanFeatureAsSupported(FeatureIdentifierClr feature, bool currentValue)
        {
            throw new NotImplementedException();
        }

        public void AddBooleanFeatureAsSupported(FeatureIdentifierClr feature, bool fDefaultValue, bool fCurrentValue, bool isRequired, bool initialValueIsCurrentValue)
        {
            throw new NotImplementedException();
        }

        public void AddFeatureAsSupported(FeatureIdentifierClr feature)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

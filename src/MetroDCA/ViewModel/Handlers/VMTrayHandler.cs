using System;
using System.Xml.Linq;

using ObbeNo.DataModelClr;
using ObbeNo.DataModelIdsClr;

using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;


namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    /// <summary>
    /// Switches the input tray to automatic when a specific paper type or color is picked.
    /// </summary>
    public class VMTrayHandler : IUIHandler, IDisposable
    {
        /// <summary>
        /// Data common
        /// </summary>
        protected IUIServices _uiServices;
        protected IOptionFeatureManager _trayFeatureManager;
        protected IOptionFeatureManager _typeFeatureManager;
        protected IOptionFeatureManager _colorFeatureManager;

        public VMTrayHandler(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        /// <summary>
        /// Handling the paper's color change. If a specific paper color is selected, the tray source should be changed to automatic
        /// </summary>
        private void PaperColor_CurrentValueChanged(object sender, EventArgs e)
        {
            ValueEnum colorValue = _colorFeatureManager.GetCurrentValue();
            // Unspecified, device default and use-ready leave the tray as it is; any other color
            // counts as specific.
            switch (colorValue)
            {
                case ValueEnum.VAL_UNSPECIFIED:
                case ValueEnum.VAL_MEDIA_COLOR_DEVICE_DEFAULT:
                case ValueEnum.VAL_MEDIA_COLOR_USE_READY:
                    // do nothing
                    break;
                default:
                    // Skipped when the input tray itself is the feature the user just changed, so
                    // an explicit tray choice is not overridden by the media change that follows
                    // it.
                    if (_trayFeatureManager != null && _uiServices.GetFeatureChangedByUser() != FeatureEnum.FEAT_INPUT_TRAY)
                    {
                        _trayFeatureManager.SetCurrentValue(ValueEnum.VAL_TRAY_SOURCE_AUTOMATIC);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handling the paper's type change. If a specific paper type is selected, the tray source should be changed to automatic
        /// </summary>
        private void PaperType_CurrentValueChanged(object sender, EventArgs e)
        {
            // Same rule as for color, using the media-type values.
            ValueEnum typeValue = _typeFeatureManager.GetCurrentValue();
            switch (typeValue)
            {
                case ValueEnum.VAL_UNSPECIFIED:
                case ValueEnum.VAL_MEDIA_TYPE_DEVICE_DEFAULT:
                case ValueEnum.VAL_MEDIA_TYPE_USE_READY:
                    // do nothing
                    break;
                default:
                    if (_trayFeatureManager != null && _uiServices.GetFeatureChangedByUser() != FeatureEnum.FEAT_INPUT_TRAY)
                    {
                        _trayFeatureManager.SetCurrentValue(ValueEnum.VAL_TRAY_SOURCE_AUTOMATIC);
                    }
                    break;
            }
        }

        /// <summary>
        /// Override to add functionality
        /// Use this method as an entry point to put your addon code in place. Add anything
        /// that needs to happen after molecules have been embedded into the UI, but before
        /// the page's data is refreshed (notified of changes and such).
        /// </summary>
        public virtual bool IntegrateSourceData(Obrefen.Printers.Extensions.Common.Model.Interfaces.ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            //Get feature manager 
            FeatureIdentifierClr input_tray = new FeatureIdentifierClr(FeatureEnum.FEAT_INPUT_TRAY);
            // The feature manager comes from _uiServices, not from the featureManagerProvider
            // argument.
            _trayFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(input_tray);
            // Type and color managers are looked up only when a tray manager exists, since without
            // one there is no tray to switch. Each handler is attached only if its manager exists.
            if (_trayFeatureManager != null)
            {
                FeatureIdentifierClr paper_type = new FeatureIdentifierClr(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);
                _typeFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(paper_type);
                FeatureIdentifierClr paper_color = new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_COLOR);
                _colorFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(paper_color);


                if (_typeFeatureManager != null)
                {
                    _typeFeatureManager.CurrentValueChanged += PaperType_CurrentValueChanged;
                }

                if (_colorFeatureManager != null)
                {
                    _colorFeatureManager.CurrentValueChanged += PaperColor_CurrentValueChanged;
                }
            }
            // Always reports success, even when no tray manager was found.
            return true;
        }

        public void Dispose()
        {

        }
    }
}

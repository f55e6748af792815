/*
 * Holds the media loaded in one input tray (size, type, optional color, paper path, tray name,
 * level and menu option) and the text shown for it. The constructor only stores the enum values.
 * The four display strings stay null until SetDisplayStrings resolves them, through the data model
 * manager or the UI string request manager, or until UpdateDisplayStrings sets them directly.
 * ToString reads those strings, so one of the two setters must run before it.
 */
using System;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class LoadedStockData
    {
        /// <summary>
        /// Source of the string request manager, used in SetDisplayStrings for data-model lookups
        /// and the IDS_UNKNOWN resource.
        /// </summary>
        private IUIServices _uiServices;
        /// <summary>
        /// Supplies print-ticket display strings for enum values when the size text is not taken
        /// from the data model.
        /// </summary>
        private IDataModelManager _dataModelManager;

        //properties
        public ValueEnum Size { get; private set; }
        public ValueEnum PaperPath { get; private set; }
        public ValueEnum Type { get; private set; }
        /// <summary>
        /// Null when no media color is given; SetDisplayStrings then makes no color lookup.
        /// </summary>
        public ValueEnum? Color { get; private set; }
        public string SizeDisplayString { get; private set; }
        public string ColorDisplayString { get; private set; }
        public string TypeDisplayString { get; private set; }
        public ValueEnum TrayName { get; private set; }
        public string TrayNameDisplayString { get; private set; }
        public int TrayLevel { get; private set; }
        public enum LoadedStockOptions { UseInLoadedStockMenu, HideFromLoadedStockMenu, Unknown }
        public LoadedStockOptions LoadedStockOption { get; private set; }

        /// <summary>
        /// Only stores the enum values, level and menu option; no display string is computed here.
        /// </summary>
        public LoadedStockData(IDataModelManager dataModelManager, IUIServices uiServices,
                               string unconfirmedAsterisk, int trayLevel, LoadedStockOptions eLoadedStockOption, ValueEnum trayName, ValueEnum size, 
                               bool isSizeDisplayStringDataInDataModel, ValueEnum type, ValueEnum paperPath, ValueEnum? color = null)
        {
            this._uiServices = uiServices;
            this._dataModelManager = dataModelManager;
            this.Size = size;
            this.Type = type;
            this.Color = color;
            this.TrayName = trayName;
            this.TrayLevel = trayLevel;
            this.PaperPath = paperPath;
            this.LoadedStockOption = eLoadedStockOption;
            
        }

        /// <summary>
        /// Builds the display strings from its arguments, not from the stored properties. When
        /// isSizeDisplayStringDataInDataModel is true, each string comes from a FROM_DATA_MODEL
        /// request to the string request manager. Otherwise print-ticket display strings are used,
        /// with unconfirmedAsterisk marking an unspecified size or type.
        /// </summary>
        public void SetDisplayStrings(ValueEnum mediaSize, ValueEnum? mediaColor, ValueEnum mediaType, ValueEnum trayName,
            bool isSizeDisplayStringDataInDataModel, string unconfirmedAsterisk)
        {
            if (isSizeDisplayStringDataInDataModel)
            {
                // A fresh StringData for each request; the manager writes its result into
                // DisplayString, which is read back below.
                StringData sizeDisplayStringData =
                    new StringData("", StringRequest.FROM_DATA_MODEL, false);
                _uiServices.GetStringRequestManager().UpdateDisplayString(sizeDisplayStringData, 
                    new FeatureIdentifierClr(FeatureEnum.FEAT_FIT_TO_NEW_SIZE_OPTION), mediaSize, DisplayContext.UNSPECIFIED);
                // A raw data model text of "unspecified" becomes the localized IDS_UNKNOWN
                // resource; color and type follow the same rule, the tray name does not.
                if (sizeDisplayStringData.DisplayString.Equals("unspecified"))
                {
                    SizeDisplayString = _uiServices.GetStringRequestManager().LoadString("IDS_UNKNOWN");
                }
                else
                {
                    SizeDisplayString = sizeDisplayStringData.DisplayString;
                }

                StringData mediaColorDisplayStringData =
                     new StringData("", StringRequest.FROM_DATA_MODEL, false);
                // Without a color value no request is made, and ColorDisplayString keeps whatever
                // it held before.
                if (mediaColor.HasValue)
                {
                    _uiServices.GetStringRequestManager().UpdateDisplayString(mediaColorDisplayStringData, 
                        new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_COL, FeatureEnum.FEAT_MEDIA_COLOR), mediaColor.Value, 
                        DisplayContext.UNSPECIFIED);
                    if (mediaColorDisplayStringData.DisplayString.Equals("unspecified"))
                    {
                        ColorDisplayString = _uiServices.GetStringRequestManager().LoadString("IDS_UNKNOWN");
                    }
                    else
                    {
                        ColorDisplayString = mediaColorDisplayStringData.DisplayString;
                    }
                }

                StringData mediaTypeDisplayStringData =
                     new StringData("", StringRequest.FROM_DATA_MODEL, false);
                _uiServices.GetStringRequestManager().UpdateDisplayString(mediaTypeDisplayStringData, 
                    new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_COL, 
                    FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE), mediaType, DisplayContext.UNSPECIFIED);
                if (mediaTypeDisplayStringData.DisplayString.Equals("unspecified"))
                {
                    TypeDisplayString = _uiServices.GetStringRequestManager().LoadString("IDS_UNKNOWN");
                }
                else
                {
                    TypeDisplayString = mediaTypeDisplayStringData.DisplayString;
                }

                StringData trayNameDisplayStringData =
                     new StringData("", StringRequest.FROM_DATA_MODEL, false);
                _uiServices.GetStringRequestManager().UpdateDisplayString(trayNameDisplayStringData, 
                    new FeatureIdentifierClr(FeatureEnum.FEAT_INPUT_TRAYS_COL, FeatureEnum.FEAT_INPUT_TRAY_NAME), trayName, 
                    DisplayContext.UNSPECIFIED);
                TrayNameDisplayString = trayNameDisplayStringData.DisplayString;
                // Returning here skips the print-ticket path below.
                return;
            }
            else if (mediaSize == ValueEnum.VAL_UNSPECIFIED)
            {
                // Unknown size: the size shows the asterisk, and the type is set only when known.
                // An unspecified type leaves TypeDisplayString unchanged, so this call yields at
                // most one asterisk.
                SizeDisplayString = unconfirmedAsterisk;
                if (mediaType != ValueEnum.VAL_UNSPECIFIED)
                {
                    TypeDisplayString = _dataModelManager.GetPrintTicketDisplayStringForValueEnum(mediaType);
                }
            }
            else
            {
                // Known size: an unspecified type gets the asterisk. For example, a known size
                // with type VAL_UNSPECIFIED shows the size text plus unconfirmedAsterisk.
                SizeDisplayString = _dataModelManager.GetPrintTicketDisplayStringForValueEnum(mediaSize);
                if (mediaType == ValueEnum.VAL_UNSPECIFIED)
                {
                    TypeDisplayString = unconfirmedAsterisk;
                }
                else
                {
                    TypeDisplayString = _dataModelManager.GetPrintTicketDisplayStringForValueEnum(mediaType);
                }
            }

            if (mediaColor != null)
            {
                ColorDisplayString = _dataModelManager.GetPrintTicketDisplayStringForValueEnum(mediaColor.Value);
            }

            TrayNameDisplayString = _dataModelManager.GetPrintTicketDisplayStringForValueEnum(trayName);
            // An empty print-ticket name falls back to the FEAT_INPUT_TRAY_NAME request that the
            // data-model path uses.
            if (TrayNameDisplayString.Length == 0)
            {
                StringData trayNameDisplayStringData =
                     new StringData("", StringRequest.FROM_DATA_MODEL, false);
                _uiServices.GetStringRequestManager().UpdateDisplayString(trayNameDisplayStringData, 
                    new FeatureIdentifierClr(FeatureEnum.FEAT_INPUT_TRAYS_COL, FeatureEnum.FEAT_INPUT_TRAY_NAME), trayName, 
                    DisplayContext.UNSPECIFIED);
                TrayNameDisplayString = trayNameDisplayStringData.DisplayString;
            }
        }

        /// <summary>
        /// Overwrites all four display strings as given, with no lookups or asterisk handling.
        /// </summary>
        public void UpdateDisplayStrings(string size, string type, string color, string tray)
        {
            SizeDisplayString = size;
            TypeDisplayString = type;
            ColorDisplayString = color;
            TrayNameDisplayString = tray;
        }

        public override string ToString()
        {
            // Prefers the tray name, then the size text, then object.ToString; both strings must
            // be non-null here.
            if (TrayNameDisplayString.Length > 0)
            {
                return TrayNameDisplayString;
            }
            if (SizeDisplayString.Length > 0)
            {
                return SizeDisplayString;
            }
            return base.ToString();
        }
    }
}

/*
 * Holds the extension's feature store and the lookup tables that translate between print ticket
 * identifiers, core identifiers and the feature and value enums. Features are added once through
 * AddFeature, keyed by FeatureIdentifierClr, and read back through GetFeature, which gives null
 * for unknown keys. The two dictionaries are built the first time their properties are read and
 * then reused, so every lookup method below reads the same instances. A failed lookup gives null,
 * except the print ticket feature lookup, which falls back to FEAT_ANY.
 */
using System.Collections.Generic;

using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Plain record that ties one value of a feature to its print ticket name, core name, enum and
    /// enum string. Create only copies its five arguments into the matching properties.
    /// </summary>
    public class ValueDictionaryEntry
    {
        public static ValueDictionaryEntry Create(FeatureEnum eFeature, string sTicketId, string sCoreId, ValueEnum eValue, string sValue)
        {
            return new ValueDictionaryEntry() { 
                Feature = eFeature, 
                PrintTicketId = sTicketId, 
                CoreId = sCoreId, 
                ValueEnum = eValue, 
                ValueEnumString = sValue
            };
        }
        public FeatureEnum Feature { get; set; }
        public string PrintTicketId { get; set; }
        public string CoreId { get; set; }
        public ValueEnum ValueEnum { get; set; }
        public string ValueEnumString { get; set; }
    }

    /// <summary>
    /// Acts both as the feature store and, through IDictionaryServices, as the identifier
    /// translator that VMDataModelManager hands out from GetDictionaryServices.
    /// </summary>
    public class VMDataModel : IDataModel, IDictionaryServices
    {
        private FeatureDictionary _featureDictionary = null;
        private ValueDictionary _valueDictionary = null;

        public VMDataModel()
        {
            // Created here in the constructor because AddFeature and GetFeature use it without a
            // null check.
            _features = new Dictionary<FeatureIdentifierClr, IVoyagerFeature>();
        }

        /// <summary>
        /// Built on the first read and returned unchanged after that. ValueDictionary below follows
        /// the same pattern.
        /// </summary>
        public FeatureDictionary FeatureDictionary
        {
            get
            {
                if (_featureDictionary == null)
                {
                    _featureDictionary = new FeatureDictionary();
                }
                return _featureDictionary;
            }
        }

        public ValueDictionary ValueDictionary
        {
            get
            {
                if (_valueDictionary == null)
                {
                    _valueDictionary = new ValueDictionary();
                }
                return _valueDictionary;
            }
        }

        public void AddFeature(FeatureIdentifierClr eFeature, IVoyagerFeature oFeature)
        {
            // A second add for the same key throws DuplicateFeatureException instead of replacing
            // the stored feature, so each key keeps the first feature given for it.
            if (!_features.ContainsKey(eFeature))
            {
                _features.Add(eFeature, oFeature);
            }
            else
            {
                throw new DuplicateFeatureException("Error adding features to data model - attempting to add " + eFeature.ToString() + " more than once.");
            }
        }

        public IVoyagerFeature GetFeature(FeatureIdentifierClr eFeature)
        {
            IVoyagerFeature oFeature = null;
            // TryGetValue leaves oFeature at null when the key is absent, so callers get null
            // rather than an exception.
            _features.TryGetValue(eFeature, out oFeature);
            return oFeature;
        }

        public void Dispose()
        {
        }

        Dictionary<FeatureIdentifierClr, IVoyagerFeature> _features;


        #region IDictionaryServices Implementation

        public FeatureEnum GetFeatureEnumFromPrintTicketIdentifier(string sPrintTicketIdentifier)
        {
            FeatureDictionaryEntry oEntry = FeatureDictionary.GetEntryByTicketId(sPrintTicketIdentifier);
            if (oEntry != null)
            {
                return oEntry.FeatureEnum;
            }
            // An unknown ticket identifier gives FEAT_ANY, not the null that the core identifier
            // lookup below gives.
            return FeatureEnum.FEAT_ANY;
        }

        public FeatureEnum? GetFeatureEnumFromCoreIdentifier(string sCoreId)
        {
            FeatureDictionaryEntry oEntry = FeatureDictionary.GetEntryByCoreId(sCoreId);
            if (oEntry != null)
            {
                return oEntry.FeatureEnum;
            }
            return null;
        }

        /// <summary>
        /// The lookup takes the feature as well as the ticket identifier, and gives null when the
        /// value dictionary has no such entry.
        /// </summary>
        public ValueEnum? GetValueEnumFromPrintTicketIdentifier(FeatureEnum eFeature, string sPrintTicketIdentifier)
        {
            ValueDictionaryEntry oEntry = ValueDictionary.GetEntryByTicketId(eFeature, sPrintTicketIdentifier);
            if (oEntry != null)
            {
                return ValueDictionary.GetEntryByTicketId(eFeature, sPrintTicketIdentifier).ValueEnum;
            }
            return null;
        }

        public ValueEnum? GetValueEnumFromCoreIdentifier(FeatureEnum eFeature, string sCoreId)
        {
            ValueDictionaryEntry oEntry = ValueDictionary.GetEntryByCoreId(eFeature, sCoreId);
            if (oEntry != null)
            {
                return oEntry.ValueEnum;
            }
            return null;
        }

        /// <summary>
        /// Both size lists are taken directly from the value dictionary, which is built on first
        /// use if needed.
        /// </summary>
        public List<ValueEnum> GetEnvelopeSizes()
        {
            return ValueDictionary.GetEnvelopeSizes();
        }

        public List<ValueEnum> GetStandardPaperSizes()
        {
            return ValueDictionary.GetStandardPaperSizes();
        }

        public string GetCoreIdentifierForFeatureEnum(FeatureEnum eFeature)
        {
            FeatureDictionaryEntry oEntry = FeatureDictionary.GetEntryByFeatureEnum(eFeature);
            if (oEntry != null)
            {
                return oEntry.CoreId;
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup from a feature and value enum pair to its core identifier. It gives null
        /// when the pair is not in the value dictionary.
        /// </summary>
        public string GetCoreIdentifierForValueEnum(FeatureEnum eFeature, ValueEnum eValue)
        {
            ValueDictionaryEntry oEntry = ValueDictionary.GetEntry(eFeature, eValue);
            if (oEntry != null)
            {
                return oEntry.CoreId;
            }
            return null;
        }

        #endregion
    }
}

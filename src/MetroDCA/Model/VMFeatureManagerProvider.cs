/*
 * Hands out feature managers for features in the data model, creating each one on first request
 * and caching it per feature identifier. Each getter first looks up the feature's leaf enum in the
 * feature dictionary and returns null for unknown features. It then builds the manager of the
 * requested kind and caches it only if the manager reports itself supported. Later calls for the
 * same identifier return the cached instance, as long as it is of the requested kind. The syntax
 * and support queries read the same feature dictionary and cache.
 */
using System;
using System.Collections.Generic;

using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    internal class VMFeatureManagerProvider : IFeatureManagerProvider
    {
        private VMDataModel            _dataModel;
        /// <summary>
        /// Holds one manager per feature identifier, whatever its kind. Unsupported managers are
        /// never stored, so they are rebuilt and checked again on each request.
        /// </summary>
        private Dictionary<FeatureIdentifierClr, IFeatureManager> _featureManagers; 
        
        public VMFeatureManagerProvider(VMDataModel dataModel)
        {
            _dataModel    = dataModel;
            _featureManagers = new Dictionary<FeatureIdentifierClr, IFeatureManager>();
        }

        /// <summary>
        /// So the importanth thing to remember here is that right now we are supposed to get the current, actual
        /// IFeatureManager instaces that have been created somewhere in the extension.  But, we haven't yet implemented
        /// the ability to add these instances to the the data model.  So, for now I am going to create the feature manager
        /// here and return it.  As we move forward the DataModel will probably hold instances of the FeatureManagers or
        /// at least have some feature existence characteristic that will help us determine if we should lazily create the
        /// feature manager or return the one created somehewhere else and stored in the DataModel.
        /// </summary>
        public IOptionFeatureManager GetOptionFeatureManager(FeatureIdentifierClr feature)
        {
            // Dictionary lookups use the leaf feature enum, while the cache below is keyed by the
            // full identifier.
            FeatureDictionaryEntry oFeatureDictionaryEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(feature.GetLeafFeatureEnum());

            //if xml and xdm are not synchronized the dictionary might not have the element at all
            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry != null, "Attempting to access unknown feature: " + feature.GetLeafFeatureEnum().ToString());
            // An unknown feature is asserted and logged, and the caller gets null instead of a
            // manager.
            if (oFeatureDictionaryEntry == null)
            {
                Logger.CreateInstance().LogMessage("Attempting to access unknown feature: " + feature.GetLeafFeatureEnum().ToString());
                return null;
            }

            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.OPTION ||
                                   oFeatureDictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.PAGES_PER_SHEET,
                                   "Attempting to get an OptionFeatureManager for non option feature.");
            // A syntax other than OPTION or PAGES_PER_SHEET is only asserted and logged. Execution
            // continues and an option manager is still built.
            if (oFeatureDictionaryEntry.SyntaxEnum != FeatureDictionary.SyntaxEnum.OPTION && 
                oFeatureDictionaryEntry.SyntaxEnum != FeatureDictionary.SyntaxEnum.PAGES_PER_SHEET)
            {
                Logger.CreateInstance().LogMessage("Attempting to get an OptionFeatureManager for non option feature " + feature.GetLeafFeatureEnum().ToString());
            }

            VMOptionFeatureManager oVMOptionFeatureManager = null;
            // A manager is built only on the first request for this identifier. It is cached only
            // when IsSupported is true; otherwise null is returned and nothing is stored.
            if (!_featureManagers.ContainsKey(feature))
            {   
                oVMOptionFeatureManager = new VMOptionFeatureManager(feature, _dataModel);
                if (oVMOptionFeatureManager.IsSupported())
                    _featureManagers.Add(feature, oVMOptionFeatureManager);
                else
                    return null;
            }

            IFeatureManager oIFeatureManager;
            _featureManagers.TryGetValue(feature, out oIFeatureManager);

            // If a different kind of manager was cached earlier for this identifier, such as a
            // string manager, this check fails and null is returned. The cached entry is left in
            // place.
            if (oIFeatureManager is IOptionFeatureManager)
            {
                return oIFeatureManager as IOptionFeatureManager;
            }
            else
            {
                return null;
            }
        }

        public IStringFeatureManager GetStringFeatureManager(FeatureIdentifierClr feature)
        {
            FeatureDictionaryEntry oFeatureDictionaryEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(feature.GetLeafFeatureEnum());
            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry != null, "Attempting to access unknown feature: " + feature.ToString());
            if (oFeatureDictionaryEntry == null)
            {
                return null;
            }

            // Unlike the option getter, a syntax mismatch here is asserted but not logged, and a
            // string manager is still built.
            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.STRING,
                                   "Attempting to get a StringFeatureManager for non string feature.");


            VMStringFeatureManager oVMStringFeatureManager = null;
            if (!_featureManagers.ContainsKey(feature))
            {
                oVMStringFeatureManager = new VMStringFeatureManager(feature, _dataModel);
                if (oVMStringFeatureManager.IsSupported())
                    _featureManagers.Add(feature, oVMStringFeatureManager);
                else
                    return null;
            }

            IFeatureManager oIFeatureManager;
            _featureManagers.TryGetValue(feature, out oIFeatureManager);

            if (oIFeatureManager is IStringFeatureManager)
                return oIFeatureManager as IStringFeatureManager;

            return null;
        }

        public IIntegerFeatureManager GetIntegerFeatureManager(FeatureIdentifierClr feature)
        {
            FeatureDictionaryEntry oFeatureDictionaryEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(feature.GetLeafFeatureEnum());
            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry != null, "Attempting to access unknown feature: " + feature.ToString());
            if (oFeatureDictionaryEntry == null)
            {
                return null;
            }
            // Same flow as the string getter: a non-integer syntax is only asserted, and an
            // unsupported manager is never cached.
            ObrefenDebug.ToastAssert(oFeatureDictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.INTEGER,
                                   "Attempting to get an IntegerFeatureManager for non integer feature.");

            VMIntegerFeatureManager oVMIntegerFeatureManager = null;
            if (!_featureManagers.ContainsKey(feature))
            {
                oVMIntegerFeatureManager = new VMIntegerFeatureManager(feature, _dataModel);
                if (oVMIntegerFeatureManager.IsSupported())
                    _featureManagers.Add(feature, oVMIntegerFeatureManager);
                else
                    return null;
            }

            IFeatureManager oIFeatureManager;
            _featureManagers.TryGetValue(feature, out oIFeatureManager);

            if (oIFeatureManager is IIntegerFeatureManager)
                return oIFeatureManager as IIntegerFeatureManager;

            return null;
        }

        public IBooleanFeatureManager GetBooleanFeatureManager(FeatureIdentifierClr feature)
        {
            throw new NotImplementedException();
        }

        public IDimensionFeatureManager GetDimensionFeatureManager(FeatureIdentifierClr feature)
        {
            throw new NotImplementedException();
        }

        public IListOfStringsFeatureManager GetListOfStringsFeatureManager(FeatureIdentifierClr feature)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A cached manager answers for itself. Otherwise the feature counts as supported when the
        /// data model holds a feature for this identifier, as registered through AddFeature.
        /// </summary>
        public bool IsFeatureSupported(FeatureIdentifierClr oFeatureIdentifierClr)
        {
            if (_featureManagers.ContainsKey(oFeatureIdentifierClr))
            {
                IFeatureManager oIFeatureManager;
                _featureManagers.TryGetValue(oFeatureIdentifierClr, out oIFeatureManager);
                return oIFeatureManager.IsSupported();
            }

            return _dataModel.GetFeature(oFeatureIdentifierClr) == null ? false : true;
        }

        public FeatureSyntax GetFeatureSyntax(FeatureIdentifierClr feature)
        {
            FeatureDictionaryEntry oFeatureDictionaryEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(feature.GetLeafFeatureEnum());
            // Expects the feature to be present in the feature dictionary. A missing entry
            // asserts and reports BOOLEAN, as an unknown syntax does.
            if (oFeatureDictionaryEntry == null)
            {
                ObrefenDebug.ToastAssert(false, "Attempting to access unknown feature: " + feature.ToString());
                return FeatureSyntax.BOOLEAN;
            }
            // PAGES_PER_SHEET is reported as OPTION, which matches GetOptionFeatureManager
            // accepting both syntaxes.
            switch(oFeatureDictionaryEntry.SyntaxEnum) {
                case FeatureDictionary.SyntaxEnum.INTEGER:
                    return FeatureSyntax.INTEGER;
                 case FeatureDictionary.SyntaxEnum.OPTION:
                 case FeatureDictionary.SyntaxEnum.PAGES_PER_SHEET:
                            return FeatureSyntax.OPTION;
                case FeatureDictionary.SyntaxEnum.STRING:
                    return FeatureSyntax.STRING;
                default:
                    ObrefenDebug.ToastAssert(false, "Unknown feature syntax!");
                    return FeatureSyntax.BOOLEAN;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion
    }
}

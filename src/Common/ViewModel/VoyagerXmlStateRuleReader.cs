/*
 * Loads StateRules.xml from the app's install folder, turns each rule element into a state rule
 * and registers it with a state manager, which is then told to initialize its state.
 * InitializeStateRules stores the state manager and feature manager provider, then starts the
 * asynchronous read, and CreateStateRules relies on both. A rule with restricted-feature children
 * becomes a VoyagerStateRule over its supported feature managers. A rule without them goes to
 * VoyagerCurrentValueStateRule.Create instead. Substrings of the state id choose whether a rule
 * goes to the insert, exception or ordinary rule list.
 */
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Obrefen.Printers.Extensions.MetroDCA.UserOption;
using Windows.Storage;
using Windows.ApplicationModel;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class VoyagerXmlStateRuleReader
    {
        /// <summary>
        /// Stays null until ReadDataFile parses the file, and CreateStateRules is called only after
        /// that.
        /// </summary>
        private XDocument _stateRuleDocument = null;
        private IStateManager _stateManager;
        private IFeatureManagerProvider _featureManagerProvider;
        /// <summary>
        /// Only passed on to VoyagerCurrentValueStateRule.Create.
        /// </summary>
        IDictionaryServices _dictionaryServices;

        public VoyagerXmlStateRuleReader(IDictionaryServices dictionaryServices)
        {
            _dictionaryServices = dictionaryServices;
        }

        /// <summary>
        /// ReadDataFile is async void, so this returns at its first await; rules are added and
        /// InitializeState runs later, and a caller has no task to wait on.
        /// </summary>
        public void InitializeStateRules(IStateManager stateManager, IFeatureManagerProvider featureManagerProvider)
        {
            _stateManager = stateManager;
            _featureManagerProvider = featureManagerProvider;
            ReadDataFile();
        }

        private void CreateStateRules()
        {
            IEnumerable<XElement> restrictedFeatureElements;
            List<string> contexts;
            foreach (XElement ruleElement in _stateRuleDocument.Root.Elements("rule"))
            {
                // A rule element without a state-id attribute makes Value throw a
                // NullReferenceException, which stops all later rules from being read.
                string stateId = ruleElement.Attribute("state-id").Value;
                restrictedFeatureElements = ruleElement.Elements("restricted-feature");
                // Whether any restricted-feature children exist decides between a fixed-state rule
                // here and a current-value rule in the else branch.
                if (restrictedFeatureElements.Count() > 0)
                {
                    contexts = ReadContextsForRule(ruleElement);
                    // ReadContextsForRule yields only the empty context, so each rule element
                    // makes at most one rule here.
                    foreach (string context in contexts)
                    {
                        List<IFeatureManager> restrictedFeatureManagers = new List<IFeatureManager>();
                        List<FeatureIdentifierClr> restrictedFeatureIdentifiers = new List<FeatureIdentifierClr>();
                        // Reset for each context. After the loop it holds the last recognized
                        // action among the elements, or UNRESTRICTED if none had one.
                        StateEnum newState = StateEnum.UNRESTRICTED;
                        foreach (XElement restrictedFeatureElement in restrictedFeatureElements)
                        {
                            string feature = restrictedFeatureElement.Value;
                            FeatureIdentifierClr featureId = FeatureIdentifierClr.ConstructFromXmlFeatureElement(feature);
                            FeatureIdentifierClr contextualizedFeature = BuildFeatureInContext(featureId, context);
                            // The syntax picks which typed manager to fetch. Any other syntax
                            // leaves fm null, and that feature is not restricted.
                            FeatureSyntax featureSyntax = _featureManagerProvider.GetFeatureSyntax(contextualizedFeature);
                            IFeatureManager fm = null;
                            if (featureSyntax == FeatureSyntax.OPTION)
                            {
                                fm = _featureManagerProvider.GetOptionFeatureManager(contextualizedFeature);
                            }
                            else if (featureSyntax == FeatureSyntax.INTEGER)
                            {
                                fm = _featureManagerProvider.GetIntegerFeatureManager(contextualizedFeature);
                            }
                            else if (featureSyntax == FeatureSyntax.DIMENSION)
                            {
                                fm = _featureManagerProvider.GetDimensionFeatureManager(contextualizedFeature);
                            }
                            else if (featureSyntax == FeatureSyntax.STRING)
                            {
                                fm = _featureManagerProvider.GetStringFeatureManager(contextualizedFeature);
                            }

                            // A feature that is unsupported or has no manager is left out of the
                            // rule. Its action attribute is still read below.
                            if (fm != null && fm.IsSupported())
                            {
                                restrictedFeatureManagers.Add(fm);
                                restrictedFeatureIdentifiers.Add(contextualizedFeature);
                            }

                            XAttribute actionAttribute = restrictedFeatureElement.Attribute("action");
                            if (actionAttribute != null)
                            {
                                // Later elements override earlier ones, so actions "hide" then
                                // "disable" give DISABLED. An unknown action value leaves newState
                                // as it was.
                                switch (actionAttribute.Value)
                                {
                                    case "disable":
                                        newState = StateEnum.DISABLED;
                                        break;
                                    case "hide":
                                        newState = StateEnum.HIDDEN;
                                        break;
                                    case "require":
                                        newState = StateEnum.REQUIRED;
                                        break;
                                    case "do-not-disable":
                                        newState = StateEnum.ENABLED;
                                        break;
                                    case "invalidate":
                                        newState = StateEnum.INVALID;
                                        break;
                                    case "sync":
                                        newState = StateEnum.SYNCED;
                                        break;
                                }
                            }

                        }
                        // If no listed feature is supported, no rule is registered for this state
                        // id.
                        if (restrictedFeatureManagers.Count > 0)
                        {
                            String dynamicStateId = string.Empty;
                            // For state-id "x", the empty context gives "x", and a context "c"
                            // would give "x-c".
                            if (context == "")
                            {
                                dynamicStateId = stateId;
                            }
                            else
                            {
                                dynamicStateId = stateId + "-" + context;
                            }
                            VoyagerStateRule rule = new VoyagerStateRule(restrictedFeatureManagers, dynamicStateId, newState);
                            // "insert-sheet" is tested first, so an id containing both substrings
                            // goes to the insert list. Only ordinary rules are registered with
                            // their feature identifiers.
                            if (rule.StateId.Contains("insert-sheet"))
                            {
                                _stateManager.AddInsertStateRule(rule);
                            }
                            else if (rule.StateId.Contains("page-overrides"))
                            {
                                _stateManager.AddExceptionStateRule(rule);
                            }
                            else
                            {
                                _stateManager.AddStateRule(rule, restrictedFeatureIdentifiers);
                            }
                        }
                    }
                }
                else
                {
                    // Create may return null, and such a rule element is skipped.
                    VoyagerCurrentValueStateRule rule = VoyagerCurrentValueStateRule.Create(ruleElement, _featureManagerProvider, _dictionaryServices);
                    if (rule != null)
                    {
                        // AlwaysExecute only changes the ordinary branch; insert-sheet and
                        // page-overrides rules are routed the same way either way.
                        if (rule.AlwaysExecute)
                        {
                            if (rule.StateId.Contains("insert-sheet"))
                            {
                                _stateManager.AddInsertStateRule(rule);
                            }
                            else if (rule.StateId.Contains("page-overrides"))
                            {
                                _stateManager.AddExceptionStateRule(rule);
                            }
                            else
                            {
                                _stateManager.AddStateRuleToAlwaysExecute(rule);
                            }
                        }
                        else
                        {
                            if (rule.StateId.Contains("insert-sheet"))
                            {
                                _stateManager.AddInsertStateRule(rule);
                            }
                            else if (rule.StateId.Contains("page-overrides"))
                            {
                                _stateManager.AddExceptionStateRule(rule);
                            }
                            else
                            {
                                // The identifiers come from the rule itself rather than from
                                // restricted-feature elements.
                                List<FeatureIdentifierClr> featureIds = rule.GetFeatureIdentifiers();
                                _stateManager.AddStateRule(rule, featureIds);
                            }
                        }
                    }
                }
            }
        }

        async private void ReadDataFile()
        {
            // The file is read from the installed package location.
            StorageFolder installFolder = Package.Current.InstalledLocation;
            StorageFile file = await installFolder.GetFileAsync(@"StateRules.xml");
            string s = await FileUtility.ReadAllText(file);

            // Parsing, building rules and then InitializeState run in this order, so the state
            // manager initializes only after every rule is registered. A parse error throws before
            // any rule is added.
            _stateRuleDocument = XDocument.Parse(s);
            CreateStateRules();
            _stateManager.InitializeState();
        }

        /// <summary>
        /// Returns the feature unchanged; the context is not used.
        /// </summary>
        private FeatureIdentifierClr BuildFeatureInContext(FeatureIdentifierClr baseFeature, string context)
        {
            return baseFeature;
        }

        /// <summary>
        /// The list holds just the empty string, so each dynamic state id equals the plain
        /// state-id.
        /// </summary>
        static private List<string> ReadContextsForRule(XElement ruleElement)
        {
            List<string> myList = new List<string>();
            myList.Add("");

            return myList;
        }
    };
}

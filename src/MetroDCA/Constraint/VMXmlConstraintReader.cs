/*
 * Loads constraint rules from two XML sources and registers them with the constraint engine. One
 * source is "ProductConstraints.xcf" from the driver property bag, read in the constructor; the
 * other is the application constraint file in the app package. Each inter-attribute-relationship
 * is parsed into trigger conditions and one target condition, checked against what the feature
 * managers support, and then added to the engine. AddAndRunConstraints is the entry point: it
 * stores the media size dictionary and feature manager provider that parsing relies on, reads the
 * application rules and then the driver rules, and finally runs every constraint once. A failure
 * in one relationship is logged and that rule is dropped, while the remaining relationships are
 * still read.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Microsoft.Samples.Printing.PrinterExtension.Types;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Obrefen.Printers.Extensions.MetroDCA.Model;
    using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
    using ObbeNo.DataModelIdsClr;
    using Microsoft.Samples.Printing.PrinterExtensionLibrary;
    using Obrefen.Printers.Extensions.Common.Utility;
    using Obrefen.Printers.Extensions.MetroDCA.Utility;
    using System.Threading.Tasks;

    public class VMXmlConstraintReader
    {
        private VMConstraintEngine _constraintEngine;
        private IFeatureManagerProvider _featureManagerProvider;
        private IMediaSizeDictionary _mediaSizeDictionary;
        private IDictionaryServices _dictionaryServices;
        /// <summary>
        /// Parsed driver rules. This stays null when the property bag is null or the read or parse
        /// fails, and AddAndRunConstraints then skips the driver rules.
        /// </summary>
        private XDocument _XDriverConstraintDocument = null;
        /// <summary>
        /// Parsed application rules. This stays null if the package file can't be read or parsed.
        /// </summary>
        private XDocument _XApplicationConstraintDocument = null;
        /// <summary>
        /// Holds the version attribute of the last document read that has one. Driver rules are
        /// read after application rules, so the driver value overwrites the application value.
        /// </summary>
        private string _version;

        /// <summary>
        /// Reads the driver document at construction time, so only the application file is read
        /// asynchronously later. Any exception, such as a missing file, is logged and not rethrown,
        /// so construction always succeeds.
        /// </summary>
        public VMXmlConstraintReader(IPrinterPropertyBag driverPropertyBag, IDictionaryServices dictionaryServices, VMConstraintEngine constraintEngine)
        {
            _dictionaryServices = dictionaryServices;
            _constraintEngine = constraintEngine;

            try
            {
                if (driverPropertyBag != null)
                {
                    // Throws FileNotFoundException if there is no driver constraint file to read
                    using (Stream stream = driverPropertyBag.GetReadStream("ProductConstraints.xcf"))
                    {
                        // The whole document is loaded before the using block disposes the stream,
                        // so nothing reads the stream later.
                        _XDriverConstraintDocument = XDocument.Load(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                VMConstraintEngine.LogConstraintMessage("Error reading constraint file from driver property bag. Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Read Constraints from Xml files into ConstraintEngine
        /// </summary>
        public async Task AddAndRunConstraints(IMediaSizeDictionary mediaSizeDictionary)
        {
            VMConstraintEngine.LogConstraintMessage("---------------- BEGIN: Initialize Constraints ----------------");
            VMConstraintEngine.LogConstraintMessage("");
            VMConstraintEngine.IncreaseLogIndent();

            // This must be set before any document is parsed, because ReadValues uses it to expand
            // media-size-range values.
            _mediaSizeDictionary = mediaSizeDictionary;
            // The provider supplies feature syntax and trigger feature managers during parsing.
            // Reading a document before this is set would fail for every relationship.
            _featureManagerProvider = _constraintEngine.GetFeatureManagerProvider();

            // Application rules are registered before driver rules, so the engine receives them in
            // that order.
            await ReadApplicationConstraints();

            //---------- DRIVER DEFINED CONSTRAINTS ----------
            if (_XDriverConstraintDocument != null)
            {
                VMConstraintEngine.LogConstraintMessage("---------------- BEGIN: Read Driver Constraints ----------------");
                VMConstraintEngine.LogConstraintMessage("");
                ReadConstraintsFromDocument(_XDriverConstraintDocument);
                VMConstraintEngine.LogConstraintMessage("---------------- END: Read Driver Constraints ----------------");
                VMConstraintEngine.LogConstraintMessage("");
            }

            VMConstraintEngine.DecreaseLogIndent();
            VMConstraintEngine.LogConstraintMessage("---------------- END: Initialize Constraints ----------------");
            VMConstraintEngine.LogConstraintMessage("");

            // This runs only after both documents are registered, so the first evaluation sees
            // every constraint. It runs after the indent is restored, so its own markers start at
            // the outer level.
            RunInitialConstraints();
        }

        /// <summary>
        /// Loads and parses the packaged application constraint file. A read or parse failure is
        /// logged and leaves the document null. ReadConstraintsFromDocument is called outside the
        /// try block, so a document without the expected root element throws to the caller.
        /// </summary>
        public async Task ReadApplicationConstraints()
        {
            try
            {
                var folder = Windows.ApplicationModel.Package.Current.InstalledLocation;
                var filePath = @"ApplicationConstraints\ApplicationConstraints.xcf";
                var storageFile = await folder.GetFileAsync(filePath);
                var contents = await FileUtility.ReadAllText(storageFile);
                // Parse takes the full text read above, in contrast to the stream load used for
                // the driver file.
                _XApplicationConstraintDocument = XDocument.Parse(contents);
            }
            catch (Exception ex)
            {
                VMConstraintEngine.LogConstraintMessage("Error reading application constraint file. Message: " + ex.Message);
            }

            if (_XApplicationConstraintDocument != null)
            {
                VMConstraintEngine.LogConstraintMessage("---------------- BEGIN: ReadApplicationConstraints() ----------------");
                VMConstraintEngine.LogConstraintMessage("");
                ReadConstraintsFromDocument(_XApplicationConstraintDocument);
                VMConstraintEngine.LogConstraintMessage("---------------- END: ReadApplicationConstraints() ----------------");
                VMConstraintEngine.LogConstraintMessage("");
            }
        }

        /// <summary>
        /// Wraps the engine's RunAllConstraints with log markers and one extra indent level, and
        /// restores the indent afterwards.
        /// </summary>
        private void RunInitialConstraints()
        {
            VMConstraintEngine.LogConstraintMessage("---------------- BEGIN: RunInitialConstraints() ----------------");
            VMConstraintEngine.LogConstraintMessage("");

            VMConstraintEngine.IncreaseLogIndent();
            _constraintEngine.RunAllConstraints();
            VMConstraintEngine.DecreaseLogIndent();

            VMConstraintEngine.LogConstraintMessage("---------------- END: RunInitialConstraints() ----------------");
            VMConstraintEngine.LogConstraintMessage("");
        }

        /// <summary>
        /// Requires the root element inter-attribute-relationships and throws a parse exception if
        /// it is missing; that exception is not caught here. Each inter-attribute-relationship
        /// child has its own try block, so a bad rule is logged and skipped while the loop
        /// continues.
        /// </summary>
        private void ReadConstraintsFromDocument(XDocument constraintDocument)
        {
            XElement interAttributeRelationshipsElement = constraintDocument.Element("inter-attribute-relationships");
            if (interAttributeRelationshipsElement == null)
            {
                throw new VMXmlConstraintParseException("Unable to find top element inter-attribute-relationships");
            }
            if (interAttributeRelationshipsElement.Attribute("version") != null)
            {
                _version = interAttributeRelationshipsElement.Attribute("version").Value;
            }

            IEnumerable<XElement> relationships = interAttributeRelationshipsElement.Elements("inter-attribute-relationship");
            foreach (XElement relationship in relationships)
            {
                // Declared outside the try block so that both catch handlers can put the rule id
                // in their log lines. It keeps its initial value when the id attribute is absent.
                string id = "";
                try
                {
                    ObrefenDebug.ToastAssert(relationship.Attribute("relationship-type") != null, "relationship-type doesn't exist in XCF Constraint");
                    // Besides the assertion, this check makes a relationship without a
                    // relationship-type attribute get skipped instead of dereferencing null.
                    if (relationship.Attribute("relationship-type") != null)
                    {
                        string relationshipType = relationship.Attribute("relationship-type").Value;

                        ObrefenDebug.ToastAssert(relationship.Attribute("id") != null, "XCF constraint missing an id");
                        if (relationship.Attribute("id") != null)
                        {
                            id = relationship.Attribute("id").Value;
                        }

                        // Restriction and preference share one path. The type string is passed
                        // through so that AddConstraintForRestrictionElement can choose the
                        // ConstraintType.
                        if (relationshipType == "restriction")
                        {
                            AddConstraintForRestrictionElement(relationship, relationshipType, id);
                        }
                        else if (relationshipType == "preference")
                        {
                            AddConstraintForRestrictionElement(relationship, relationshipType, id);
                        }
                        else if (relationshipType == "synchronization")
                        {
                            // Synchronization rules are only logged and never registered.
                            VMConstraintEngine.LogConstraintMessage("^^^ Ignoring constraint " + id + " that references a synchronization constraint");
                            VMConstraintEngine.LogConstraintMessage("");
                        }
                        else
                        {
                            // Any other type is only asserted, and no constraint is added for it.
                            ObrefenDebug.ToastAssert(false, "Unhandled relationship type: " + relationship.Attribute("relationship-type").Value);
                        }
                    }
                }
                catch (VMXmlConstraintDictionaryException ex)
                {
                    // Raised by ReadFeatureFromAttributeElement when an attribute-name has no
                    // FeatureEnum in the dictionary.
                    VMConstraintEngine.LogConstraintMessage("^^^ Ignoring constraint " + id + " that references unknown feature: " + ex.Message);
                    VMConstraintEngine.LogConstraintMessage("");
                }
                catch (Exception ex)
                {
                    // Catches every other failure, including parse and unsupported-value
                    // exceptions and bad integer text in ranges. The rule is dropped and the loop
                    // moves on to the next relationship.
                    VMConstraintEngine.LogConstraintMessage("========================================");
                    VMConstraintEngine.LogConstraintMessage("!!! Exception caught in ReadConstraintsFromDocument. Message: " + ex.Message);
                    VMConstraintEngine.LogConstraintMessage("========================================");
                    VMConstraintEngine.LogConstraintMessage("");
                }
            }
        }

        /// <summary>
        /// Builds the triggers first, then the target. A null from either reader means a context or
        /// feature syntax isn't handled, and the rule is dropped without being logged as an error.
        /// Rules that pass ConstraintIsValid are registered, either as always-execute or keyed by
        /// their trigger features.
        /// </summary>
        private void AddConstraintForRestrictionElement(XElement restriction, string relationshipType, string id)
        {
            string restrictionString = restriction.ToString();
            VMConstraintEngine.LogConstraintDefinition(restrictionString);
            VMConstraintEngine.LogConstraintMessage("");

            List<IFeatureManager> triggerFeatureManagers = null;
            // The two lists are parallel: entry i of the manager list belongs to trigger condition
            // i, and ConstraintIsValid relies on that alignment.
            List<IVMTriggerCondition> triggerConditions = ReadTriggerConditions(restriction, out triggerFeatureManagers);
            // Null when an if element named a feature whose contexts are all unsupported.
            if (triggerConditions == null)
            {
                return;
            }

            IOptionFeatureManager targetFeatureManager = null;
            VMTargetCondition targetCondition = this.ReadTargetCondition(restriction, out targetFeatureManager);
            if (targetCondition == null)
            {
                // Null when the then element's contexts are unsupported or its feature doesn't
                // have OPTION syntax.
                return;
            }

            ObrefenDebug.ToastAssert(triggerConditions.Count == triggerFeatureManagers.Count, "mismatch between trigger conditions and feature managers!");

            if (this.ConstraintIsValid(triggerConditions, triggerFeatureManagers, targetFeatureManager, targetCondition.Values) == true)
            {
                // True only when every trigger reports IsFeatureDeviceOnly. It is also true for an
                // empty trigger list.
                bool IsFeatureDeviceOnly = IsCapabilityConstraintTrigger(triggerConditions);
                VMConstraint.ConstraintType constraintType = (relationshipType == "preference") ? VMConstraint.ConstraintType.PREFERENCE : VMConstraint.ConstraintType.RESTRICTION;

                VMConstraint constraint = VMConstraint.CreateConstraint(triggerConditions, targetCondition, IsFeatureDeviceOnly, constraintType, id);

                List<FeatureIdentifierClr> triggerFeatures = new List<FeatureIdentifierClr>();

                // An always rule returns one VMAlwaysTriggerCondition and an empty manager list,
                // and a relationship with no if elements returns two empty lists. Either way there
                // is no feature to key on, so when all triggers are device-only the rule goes to
                // the always-execute set.
                if (IsFeatureDeviceOnly == true && triggerFeatureManagers.Count == 0)
                {
                    _constraintEngine.AddAlwaysExecuteConstraint(constraint);
                }
                else
                {
                    foreach (IFeatureManager featureManager in triggerFeatureManagers)
                    {
                        // Null managers can only reach this point when their condition evaluates
                        // unsupported features as true. They are skipped so they don't become
                        // keys.
                        if (featureManager != null)
                        {
                            triggerFeatures.Add(featureManager.GetFeature());
                        }
                    }

                    _constraintEngine.AddConstraint(triggerFeatures, constraint);
                }

                // Runs only for registered constraints, so a rejected rule never registers
                // state-change triggers.
                ProcessPossibleStateBasedConstraint(triggerConditions);
            }
        }

        private void ProcessPossibleStateBasedConstraint(List<IVMTriggerCondition> triggerConditions)
        {
            // When the trigger is based on the state value (specified via path), we must create an association here in the constraint engine.
            // The association created will specify that when the state value changes, the constraint engine
            // will run all constraints that are related to the CHANGED_STATE_VALUE_FEATURE_ID.
            foreach (IVMTriggerCondition triggerCondition in triggerConditions)
            {
                // ReadTriggerConditions creates this type only for the forced-to operator with
                // option values.
                VMForcedOptionTriggerCondition forcedOptionTrigger = triggerCondition as VMForcedOptionTriggerCondition;
                if (forcedOptionTrigger != null)
                {
                    _constraintEngine.RegisterFeatureAsStateChangeTrigger(forcedOptionTrigger.Feature);
                }
            }
        }

        /// <summary>
        /// Returns false at the first trigger that isn't device-only. An empty list returns true.
        /// </summary>
        private bool IsCapabilityConstraintTrigger(List<IVMTriggerCondition> triggerConditions)
        {
            foreach (IVMTriggerCondition triggerCondition in triggerConditions)
            {
                if (triggerCondition.IsFeatureDeviceOnly() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A then element is required, and a missing one throws a parse exception. In the
        /// null-returning paths the out manager is also set to null, so callers must check the
        /// returned condition.
        /// </summary>
        private VMTargetCondition ReadTargetCondition(XElement restriction, out IOptionFeatureManager targetFeatureManager)
        {
            XElement thenElement = restriction.Element("then");
            if (thenElement == null)
            {
                throw new VMXmlConstraintParseException("Unable to process constraint without a <then> element");
            }

            FeatureEnum? eTargetFeature = ReadFeatureFromAttributeElement(thenElement);
            if (eTargetFeature.HasValue == false)
            {
                targetFeatureManager = null;
                return null;
            }

            // The Constraints xcf file doesn't specify that the media weight attribute-name
            // is referring to the 2nd Option Feature, so change it this way here:
            if (eTargetFeature.Value == FeatureEnum.FEAT_MEDIA_WEIGHT)
            {
                // This remapping happens before the syntax check, so the syntax is looked up for
                // the option variant of media weight.
                eTargetFeature = FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION;
            }

            // ValueList features, such as FEAT_Output_Color, aren't support in MetroDCA
            if (_featureManagerProvider.GetFeatureSyntax(new FeatureIdentifierClr(eTargetFeature.Value)) != FeatureSyntax.OPTION)
            {
                targetFeatureManager = null;
                return null;
            }

            // The operation is read first because ReadValues may rewrite it through the ref
            // parameter. For example, "absent" becomes EQUALS with the value list
            // [VAL_UNSPECIFIED].
            Operator op = ReadOperation(thenElement);

            List<ValueEnum> eTargetValues = this.ReadValues(eTargetFeature.Value, thenElement.Element("operation"), ref op);
            ObrefenDebug.ToastAssert(eTargetValues != null && eTargetValues.Count > 0, "could not read values from XCF constraint");

            // Unlike the trigger managers, the target manager comes from the engine.
            // ConstraintIsValid rejects the rule if this lookup yields null.
            targetFeatureManager = _constraintEngine.GetOptionFeatureManager(new FeatureIdentifierClr(eTargetFeature.Value));
            VMTargetCondition targetCondition = new VMTargetCondition(targetFeatureManager, op, eTargetValues);
            return targetCondition;
        }

        /// <summary>
        /// An always element short-circuits: any if elements are ignored and the manager list stays
        /// empty. Otherwise each if element appends exactly one condition and one manager, either
        /// of which may be null. A single if element with unsupported contexts returns null and
        /// discards the conditions built so far.
        /// </summary>
        private List<IVMTriggerCondition> ReadTriggerConditions(XElement restriction, out List<IFeatureManager> featureManagers)
        {
            List<IVMTriggerCondition> triggerConditions = new List<IVMTriggerCondition>();
            featureManagers = new List<IFeatureManager>();

            XElement alwaysElement = restriction.Element("always");
            if (alwaysElement != null)
            {
                triggerConditions.Add(new VMAlwaysTriggerCondition());
                return triggerConditions;
            }

            IEnumerable<XElement> ifs = restriction.Elements("if");
            foreach (XElement ifElement in ifs)
            {
                FeatureEnum? eFeature = ReadFeatureFromAttributeElement(ifElement);
                if (eFeature.HasValue == false)
                {
                    return null;
                }

                Operator op = ReadOperation(ifElement);
                List<ValueEnum> eValues = null;
                Tuple<int, int> intValue = null;
                // The feature syntax picks the reader: OPTION gives enum values, INTEGER gives a
                // range. Any other syntax leaves both null.
                switch (_featureManagerProvider.GetFeatureSyntax(new FeatureIdentifierClr(eFeature.Value)))
                {
                    case FeatureSyntax.OPTION:
                        eValues = ReadValues(eFeature.Value, ifElement.Element("operation"), ref op);
                        break;
                    case FeatureSyntax.INTEGER:
                        intValue = ReadIntegerValues(eFeature.Value, ifElement.Element("operation"), ref op);
                        break;
                    default:
                        ObrefenDebug.ToastAssert(false, "Unhandled featuer syntax inside of ReadTriggerConditions: " + _featureManagerProvider.GetFeatureSyntax(new FeatureIdentifierClr(eFeature.Value)).ToString());
                        break;
                }

                // Only VMOptionTriggerCondition receives this flag. It lets ConstraintIsValid keep
                // a rule whose trigger feature has no manager.
                bool evalulateUnsupportedFeatureAsTrue = ReadConditionOptions(ifElement);

                ObrefenDebug.ToastAssert((eValues != null && eValues.Count > 0) || intValue != null, "could not read range or value in XCF constraint");

                IFeatureManager featureManager = null;
                IVMTriggerCondition triggerCondition = null;

                // Media weight is tested before the value checks. It always uses the manager for
                // the option variant, together with the integer range, which is set only when the
                // media weight feature reported INTEGER syntax.
                if (eFeature.Value == FeatureEnum.FEAT_MEDIA_WEIGHT)
                {
                    featureManager = _featureManagerProvider.GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION));
                    triggerCondition = new VMMediaWeightTriggerCondition(_constraintEngine.VMRestrictionManager, featureManager, op, intValue);
                }
                else if (eValues != null && eValues.Count > 0)
                {
                    featureManager = _featureManagerProvider.GetOptionFeatureManager(new FeatureIdentifierClr(eFeature.Value));

                    // Forced-to triggers get their own type, which
                    // ProcessPossibleStateBasedConstraint later registers as a state-change
                    // trigger.
                    if (op == Operator.FORCED_TO)
                    {
                        triggerCondition = new VMForcedOptionTriggerCondition(_constraintEngine.VMRestrictionManager, featureManager, op, eValues);
                    }
                    else
                    {
                        triggerCondition = new VMOptionTriggerCondition(featureManager, op, eValues, evalulateUnsupportedFeatureAsTrue);
                    }
                }
                else if (intValue != null)
                {
                    featureManager = _featureManagerProvider.GetIntegerFeatureManager(new FeatureIdentifierClr(eFeature.Value));
                    triggerCondition = new VMIntegerTriggerCondition(featureManager, op, intValue);
                }

                // If no branch above matched, nulls are still appended so that both lists keep the
                // same length.
                triggerConditions.Add(triggerCondition);
                featureManagers.Add(featureManager);
            }

            return triggerConditions;
        }

        /// <summary>
        /// Read all Enum values from Constraints ruleset XML files
        /// </summary>
        private List<ValueEnum> ReadValues(FeatureEnum eFeature, XElement operationElement, ref Operator op)
        {
            // The presence operators are rewritten into plain comparisons with VAL_UNSPECIFIED.
            // "absent" and "present" return at once without reading value elements. The "or"
            // variants also take the listed values, so "absent-or-equal-to X" becomes EQUALS
            // [VAL_UNSPECIFIED, X].
            List<ValueEnum> eValues = new List<ValueEnum>();

            switch (op)
            {
                case Operator.ABSENT:
                    eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED);
                    op = Operator.EQUALS;

                    // Special case for Finishing Booklet because Unspecified is not a valid choice for this Feature
                    if (eFeature == FeatureEnum.FEAT_FINISHING_BOOKLET)
                    {
                        // Because Unspecified is not a valid booklet choice, the booklet's none
                        // value is added too. "present" on booklet therefore becomes NOT_EQUAL_TO
                        // [VAL_UNSPECIFIED, VAL_FINISHING_BOOKLET_NONE].
                        eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_BOOKLET_NONE);
                    }
                    return eValues;

                case Operator.ABSENT_OR_EQUAL_TO:
                    eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED);
                    op = Operator.EQUALS;
                    break;

                case Operator.PRESENT:
                    eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED);
                    op = Operator.NOT_EQUAL_TO;

                    // Special case for Finishing Booklet because Unspecified is not a valid choice for this Feature
                    if (eFeature == FeatureEnum.FEAT_FINISHING_BOOKLET)
                    {
                        eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_BOOKLET_NONE);
                    }
                    return eValues;

                case Operator.PRESENT_AND_NOT_EQUAL_TO:
                    eValues.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED);
                    op = Operator.NOT_EQUAL_TO;
                    break;

                default:
                    break;
            }


            // This is never null here, because ReadOperation already required an operation element
            // under the same parent.
            IEnumerable<XElement> valueElements = operationElement.Elements("value");
            foreach (XElement valueElement in valueElements)
            {
                ObrefenDebug.ToastAssert(valueElement.Attribute("syntax") != null, "could not read syntax in XCF constraint");
                if (valueElement.Attribute("syntax") != null)
                {
                    string syntax = valueElement.Attribute("syntax").Value;

                    ObrefenDebug.ToastAssert((syntax == "keyword" || syntax == "media-size-range" || syntax == "page-size-type"), "value not one of known types in XCF constraint");

                    if (syntax == "keyword")
                    {
                        string keyword = valueElement.Value;

                        // Keywords are resolved per feature, so the same keyword can map to
                        // different values under different features.
                        ValueEnum? optionEnum = _dictionaryServices.GetValueEnumFromCoreIdentifier(eFeature, keyword);
                        if (optionEnum.HasValue)
                        {
                            eValues.Add(optionEnum.Value);
                        }
                        else
                        {
                            // This keyword skips the assertion but still throws, so the rule is
                            // dropped through the general catch in ReadConstraintsFromDocument.
                            if (keyword != "post-fuser-inserter")
                            {
                                ObrefenDebug.ToastAssert(false, "Unknown and Unhandled value in a constraint: " + keyword);
                            }

                            throw new VMXmlConstraintUnsupportedOperatorException("Unknown, unsupported value in a constraint: " + keyword);
                        }
                    }
                    else if (syntax == "media-size-range")
                    {
                        XElement xDimensionRange = valueElement.Element("x-dimension");
                        // A missing bound element or non-numeric text throws here. The caller logs
                        // it and drops the rule.
                        int lowerBoundX = int.Parse(xDimensionRange.Element("lower-bound").Value);
                        int upperBoundX = int.Parse(xDimensionRange.Element("upper-bound").Value);
                        XElement yDimensionRange = valueElement.Element("y-dimension");
                        int lowerBoundY = int.Parse(yDimensionRange.Element("lower-bound").Value);
                        int upperBoundY = int.Parse(yDimensionRange.Element("upper-bound").Value);

                        // Adds every media size in the dictionary whose dimensions fall within the
                        // given x and y bounds.
                        eValues.AddRange(_mediaSizeDictionary.GetMediaSizesWithinRange(lowerBoundX, upperBoundX, lowerBoundY, upperBoundY));
                    }
                    else if (syntax == "page-size-type")
                    {
                        string keyword = valueElement.Value;
                        if (keyword == "page-size-type-obrefen-envelope")
                        {
                            // The envelope size list from dictionary services becomes the value
                            // list.
                            eValues = _dictionaryServices.GetEnvelopeSizes();
                        }
                        else if (keyword == "page-size-type-obrefen-standard")
                        {
                            eValues = _dictionaryServices.GetStandardPaperSizes();
                        }
                        else if (keyword == "page-size-type-any-custom")
                        {
                            VMConstraintEngine.LogConstraintMessage("========================================");
                            VMConstraintEngine.LogConstraintMessage("!!! VMXmlConstraintReader.ReadValues() - We intentionally do not support page-size-type-any-custom yet.");
                            VMConstraintEngine.LogConstraintMessage("========================================");
                            VMConstraintEngine.LogConstraintMessage("");

                            // Custom page-size types throw, so any rule that uses one is dropped.
                            throw new VMXmlConstraintUnsupportedOperatorException("page-size-type of page-size-type-any-custom is not currently supported");
                        }
                        else
                        {
                            VMConstraintEngine.LogConstraintMessage("========================================");
                            VMConstraintEngine.LogConstraintMessage("!!! VMXmlConstraintReader.ReadValues() - Unhandled page-size-type syntax: " + keyword);
                            VMConstraintEngine.LogConstraintMessage("========================================");
                            VMConstraintEngine.LogConstraintMessage("");

                            // Any other page-size-type keyword is also rejected by throwing.
                            throw new VMXmlConstraintUnsupportedOperatorException("unsupported page-size-type: " + keyword);
                        }
                    }
                }
            }

            return eValues;
        }

        /// <summary>
        /// Read Integer value range Enum values from Constraints ruleset XML files
        /// </summary>
        private Tuple<int, int> ReadIntegerValues(FeatureEnum eFeature, XElement operationElement, ref Operator op)
        {
            // The operator is only asserted, never rewritten, even though it is passed by ref.
            ObrefenDebug.ToastAssert(op == Operator.EQUALS || op == Operator.NOT_EQUAL_TO || op == Operator.PRESENT_AND_NOT_EQUAL_TO, "The only valid operators for a constraint with an integer feature trigger are EQUALS, NOT_EQUAL_TO, and PRESENT_AND_NOT_EQUAL_TO");
            // Stays null if no rangeOfInteger value exists. If there are several, the last one
            // read wins.
            Tuple<int, int> integerRange = null;

            IEnumerable<XElement> valueElements = operationElement.Elements("value");
            foreach (XElement valueElement in valueElements)
            {
                ObrefenDebug.ToastAssert(valueElement.Attribute("syntax") != null, "valueElement missing syntax in XCF constraint");
                if (valueElement.Attribute("syntax") != null)
                {
                    string syntax = valueElement.Attribute("syntax").Value;

                    if (syntax == "rangeOfInteger")
                    {
                        XElement lowerBound = valueElement.Element("lower-bound");
                        int lowerBoundVal = int.Parse(lowerBound.Value);

                        XElement upperBound = valueElement.Element("upper-bound");
                        int upperBoundVal = int.Parse(upperBound.Value);

                        // Stored as (lower, upper), parsed from the lower-bound and upper-bound
                        // elements.
                        integerRange = new Tuple<int, int>(lowerBoundVal, upperBoundVal);
                    }
                }
            }
            return integerRange;
        }

        /// <summary>
        /// Read the 'test-value' attribute from the 'if' or 'then' element in the Constraints Ruleset.
        /// This will hold a value that is an EConstraintOperation.
        /// Throw an exception if the 'test-value' attribute is not found.
        /// </summary>
        private Operator ReadOperation(XElement triggerElement)
        {
            // The operator is held in the test-value attribute of the operation element. A missing
            // element or attribute throws a parse exception.
            XElement operatorElementParent = triggerElement.Element("operation");
            ObrefenDebug.ToastAssert(operatorElementParent != null, "operation element missing in constraint");
            if (operatorElementParent == null)
            {
                throw new VMXmlConstraintParseException("condition missing element: 'operation'");
            }
            XAttribute operatorElement = operatorElementParent.Attribute("test-value");
            if (operatorElement == null)
            {
                throw new VMXmlConstraintParseException("Element missing attribute: 'test-value'");
            }

            // Maps each supported test-value string to an Operator. Any other string throws, which
            // drops the rule.
            switch (operatorElement.Value)
            {
                case "equal-to":
                    return Operator.EQUALS;

                case "not-equal-to":
                    return Operator.NOT_EQUAL_TO;

                case "absent":
                    return Operator.ABSENT;

                case "present":
                    return Operator.PRESENT;

                case "absent-or-equal-to":
                    return Operator.ABSENT_OR_EQUAL_TO;

                case "present-and-not-equal-to":
                    return Operator.PRESENT_AND_NOT_EQUAL_TO;

                case "forced-to":
                    return Operator.FORCED_TO;

                default:
                    throw new VMXmlConstraintParseException("Unhandled operation: " + operatorElement.Value);
            }
        }

        /// <summary>
        /// Read the 'attribute-name' attribute from the 'if' or 'then' element in the Constraints Ruleset.
        /// This will hold a string value that will later be translated to a FeatureEnum.
        /// Throw an exception if the 'attribute-name' attribute is not found.
        /// </summary>
        private FeatureEnum? ReadFeatureFromAttributeElement(XElement attributeParentElement)
        {
            // A missing attribute element or attribute-name attribute throws a parse exception,
            // which drops the rule.
            XElement attributeElementParent = attributeParentElement.Element("attribute");
            ObrefenDebug.ToastAssert(attributeElementParent != null, "attribute element missing in constraint");
            if (attributeElementParent == null)
            {
                throw new VMXmlConstraintParseException("condition missing element: 'attribute'");
            }

            XAttribute attributeElement = attributeElementParent.Attribute("attribute-name");
            if (attributeElement == null)
            {
                throw new VMXmlConstraintParseException("Element missing attribute: 'attribute-name'");
            }

            string id = attributeElement.Value;

            // Unknown names throw the dictionary exception, which ReadConstraintsFromDocument logs
            // as an unknown feature.
            FeatureEnum? eFeature = _dictionaryServices.GetFeatureEnumFromCoreIdentifier(id);
            if (eFeature.HasValue == false)
            {
                throw new VMXmlConstraintDictionaryException("Unable to find FeatureEnum for id = " + id);
            }

            // Context filtering: with no context elements the feature is accepted. With contexts,
            // at least one must pass IsContextSupported. For example, two contexts where the
            // second is "media-col" are accepted, while a single unlisted context returns null.
            int contextCount = 0;
            bool foundSupportedContext = false;
            var contextElements = attributeElementParent.Elements("context");
            foreach (XElement contextElement in contextElements)
            {
                ++contextCount;
                string context = contextElement.Value;
                if (IsContextSupported(context))
                {
                    foundSupportedContext = true;
                    break;
                }
            }

            // If there are contexts specified and none of them are supported, then return null here
            if ((contextCount > 0) && (foundSupportedContext == false))
            {
                return null;
            }

            return eFeature.Value;
        }

        /// <summary>
        /// Read the 'condition-options' elemnt in the Constraints Ruleset.
        /// Retrieve the evaluate-unsupported attribute. Defaults to evaluate-as-false.
        /// </summary>
        private bool ReadConditionOptions(XElement triggerElement)
        {
            // Returns true only when condition-evaluation-for-unsupported-attribute is exactly
            // "evaluate-as-true". A missing element, a missing attribute or any other value gives
            // false.
            XElement conditionOptionsElement = triggerElement.Element("condition-options");
            if (conditionOptionsElement != null)
            {
                XAttribute evalAttribute = conditionOptionsElement.Attribute("condition-evaluation-for-unsupported-attribute");
                if (evalAttribute != null)
                {
                    return (evalAttribute.Value == "evaluate-as-true") ? true : false;
                }
            }

            return false;
        }

        /// <summary>
        /// Only these three context names are accepted. Any other string, including one that
        /// differs only in case, is rejected.
        /// </summary>
        private bool IsContextSupported(string context)
        {
            switch (context)
            {
                case "xdrv-job":
                    return true;

                case "media-col":
                    return true;

                case "installable-options-actual-col":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A rule is valid only if three things hold. Every null trigger manager belongs to a
        /// condition that evaluates unsupported features as true. The target manager exists. At
        /// least one target value is supported, unless all triggers are device-only.
        /// </summary>
        private bool ConstraintIsValid(List<IVMTriggerCondition> triggerConditions, List<IFeatureManager> triggerFeatureManagers, IOptionFeatureManager targetFeatureManager, List<ValueEnum> eTargetValues)
        {
            // Walks the manager list and reads the condition at the same index, relying on the two
            // lists being parallel.
            int conditionIndex = 0;
            foreach (IFeatureManager featureManager in triggerFeatureManagers)
            {
                // If featureManager is null, the feature probably isn't supported by MetroDCA
                // If triggerCondition.IsEvaluateUnsupportedFeatureAsTrue() returns true, ignore this featureManager as null.
                if ((featureManager == null) &&
                    (triggerConditions[conditionIndex].IsEvaluateUnsupportedFeatureAsTrue() == false))
                {
                    return false;
                }
                ++conditionIndex;
            }

            // The targetFeatureManager needs to be non-null
            if (targetFeatureManager == null)
            {
                return false;
            }

            // For example, with target values {A, B} where only B is supported, the loop stops at
            // B and the value check passes.
            bool isAnyValueSupported = false;
            foreach (ValueEnum val in eTargetValues)
            {
                if (targetFeatureManager.IsValueSupported(val))
                {
                    isAnyValueSupported = true;
                    break;
                }
            }

            if (isAnyValueSupported == false)
            {
                // Unless the trigger feature is just a capability feature, we should end here
                if (IsCapabilityConstraintTrigger(triggerConditions) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false at the first null manager. An empty list returns true.
        /// </summary>
        private bool AllTriggersAreSupported(List<IOptionFeatureManager> triggerFeatureManagers)
        {
            foreach (IOptionFeatureManager featureManager in triggerFeatureManagers)
            {
                // If featureManager is null, the feature probably isn't supported by MetroDCA
                if (featureManager == null)
                {
                    return false;
                }
            }

            return true;
        }
    }

}

/*
 * Builds a state rule from an XML rule element and evaluates it against current feature values.
 * Create reads each "if" condition into a typed trigger (integer range, boolean or option list).
 * It picks the type from the syntax of the condition's first value, and the feature managers come
 * from the supplied provider. It also reads the target state id and maps the restriction action to
 * a StateEnum. Evaluate yields that action state only when every trigger holds, and UNRESTRICTED
 * otherwise. GetFeatureIdentifiers exposes the features the triggers read, cached after the first
 * call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Constraint;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class VoyagerCurrentValueStateRule : IStateRule
    {
        /// <summary>
        /// Kept as the list reference passed to the constructor; Evaluate and GetFeatureIdentifiers
        /// both walk it.
        /// </summary>
        private List<VoyagerStateRuleTrigger> _triggers;
        private string _stateId;
        private StateEnum _actionState;
        /// <summary>
        /// Lazily filled by GetFeatureIdentifiers; stays null until that first call.
        /// </summary>
        private List<FeatureIdentifierClr> _featureIdentifiers;
       
        public VoyagerCurrentValueStateRule(List<VoyagerStateRuleTrigger> triggers, string stateId, StateEnum actionState, bool alwaysExecute)
        {
            _triggers = triggers;
            _stateId = stateId;
            _actionState = actionState;
            AlwaysExecute = alwaysExecute;
        
        }

     
        public string StateId
        {
            get { return _stateId; }
        }

        public StateEnum ActionState
        {
            get { return _actionState; }
        }

    

        /// <summary>
        /// Create sets this to true only when no parsed trigger has a resolved feature manager
        /// while also having evaluate-as-true handling; a rule with no "if" elements therefore
        /// keeps true.
        /// </summary>
        public bool AlwaysExecute { get; set; }

        /// <summary>
        /// Parses one rule element. Any exception while parsing, such as StateRuleParseException, a
        /// missing state-id or restriction, or a bad number, is caught, and the method returns null
        /// instead of a rule.
        /// </summary>
        public static VoyagerCurrentValueStateRule Create(XElement rule, IFeatureManagerProvider featureManagerProvider, IDictionaryServices dictionaryServices)
        {
            try
            {
                // Check Always Execute
                bool AlwaysExecute = true;

                List<VoyagerStateRuleTrigger> triggers = new List<VoyagerStateRuleTrigger>();

                // Each "if" element becomes one trigger. Conditions are combined with AND in
                // Evaluate, so their order in the XML does not change the result.
                var queryElements = rule.Elements("if");
                foreach (XElement queryElement in queryElements)
                {
                    IFeatureManager triggerFeatureManager = null;
                    VoyagerStateRuleTrigger trigger = null;

                    // The operator is read before the syntax, so a condition without an operation
                    // element throws here before any feature lookup.
                    Operator op = ReadOperation(queryElement);
                    string syntax = ReadValueSyntax(queryElement.Element("operation"));

                    bool handleNestedQuery = ReadConditionOptions(queryElement);

                    // Syntax comes only from the first value element. A null or any other syntax,
                    // such as "keyword", falls through to the option branch.
                    if (syntax == "rangeOfInteger")
                    {
                        FeatureIdentifierClr feature = ReadFeatureFromAttributeElement(dictionaryServices, queryElement);
                        Tuple<int, int> range = ReadRange(queryElement.Element("operation"), op);
                        triggerFeatureManager = featureManagerProvider.GetIntegerFeatureManager(feature);
                        // The "as" cast passes null when the provider returns a manager of another
                        // type, or none at all.
                        trigger = new VoyagerStateRuleIntegerTrigger(triggerFeatureManager as IIntegerFeatureManager, op, range, handleNestedQuery);
                    }
                    else if (syntax == "boolean")
                    {
                        FeatureIdentifierClr feature = ReadFeatureFromAttributeElement(dictionaryServices, queryElement);
                        bool flag = ReadBooleanValue(queryElement.Element("operation"), op);
                        triggerFeatureManager = featureManagerProvider.GetBooleanFeatureManager(feature);
                        trigger = new VoyagerStateRuleBooleanTrigger(triggerFeatureManager as IBooleanFeatureManager, op, flag, handleNestedQuery);
                    }
                    else
                    {
                        FeatureIdentifierClr feature = ReadFeatureFromAttributeElement(dictionaryServices, queryElement);
                        // ReadValues may rewrite op, so the option trigger is built with the
                        // rewritten operator, not the one from the XML.
                        List<ValueEnum> values = ReadValues(dictionaryServices, feature, queryElement.Element("operation"), ref op);
                        triggerFeatureManager = featureManagerProvider.GetOptionFeatureManager(feature);
                        trigger = new VoyagerStateRuleOptionTrigger(triggerFeatureManager as IOptionFeatureManager, op, values, handleNestedQuery);
                    }

                    if (trigger != null)
                    {
                        // A trigger whose manager could not be resolved but which is told to
                        // evaluate as true does not clear AlwaysExecute. Every other trigger does.
                        if (triggerFeatureManager != null || !handleNestedQuery)
                        {
                            AlwaysExecute = false;
                        }

                        triggers.Add(trigger);
                        

                    }
                }

                String stateId = rule.Attribute("state-id").Value;
                // DISABLED is the fallback, so an action string that matches no case below still
                // produces a disabling rule.
                StateEnum actionState = StateEnum.DISABLED;

                var ruleAction = rule.Element("restriction").Attribute("action").Value;
                switch (ruleAction)
                {
                    case "disable":
                        actionState = StateEnum.DISABLED;
                        break;
                    case "do-not-disable":
                        actionState = StateEnum.ENABLED;
                        break;
                    case "hide":
                        actionState = StateEnum.HIDDEN;
                        break;
                    case "require":
                        actionState = StateEnum.REQUIRED;

                        break;
                    case "invalidate":
                        actionState = StateEnum.INVALID;
                        break;
                    case "sync":
                        actionState = StateEnum.SYNCED;
                        break;
                }

                return new VoyagerCurrentValueStateRule(triggers, stateId, actionState,AlwaysExecute);

            }
            catch (Exception)
            {
                return null;
            }

        }



        /// <summary>
        /// Every trigger is evaluated, with no early exit after a false one. With an empty trigger
        /// list the rule always returns its action state.
        /// </summary>
        public StateEnum Evaluate()
        {
            bool triggred = true;

            foreach (VoyagerStateRuleTrigger stateTrigger in _triggers)
            {

                if (!stateTrigger.Evaluate())
                {
                    triggred = false;

                }
            }

            if (triggred)
            {
                return _actionState;
            }

            // UNRESTRICTED is what the rule returns when its condition does not hold.
            return StateEnum.UNRESTRICTED; // final result is not affected

        }

        // Return list of identifiers on the condition clause, useful for external component which need to run the condition
        public List<FeatureIdentifierClr> GetFeatureIdentifiers()
        {

            // The list is built once from the current triggers and the same instance is returned
            // on later calls. It holds one entry per trigger, and duplicates are kept when two
            // conditions read the same feature.
            if (_featureIdentifiers == null)
            {
                _featureIdentifiers = new List<FeatureIdentifierClr>();

                foreach (VoyagerStateRuleTrigger stateTrigger in _triggers)
                {
                    _featureIdentifiers.Add(stateTrigger.Feature);
                }

            }
            return _featureIdentifiers;
        }


        /// <summary>
        /// Resolves the "attribute-name" text to a feature through the dictionary services. An
        /// optional "context" child adds a second, enclosing feature, giving a two-part identifier
        /// built as (context, feature). An unknown name in either place throws.
        /// </summary>
        private static FeatureIdentifierClr ReadFeatureFromAttributeElement(IDictionaryServices dictionaryServices, XElement triggerElement)
        {
            XElement element = triggerElement.Element("attribute");
            if (element == null)
            {
                throw new StateRuleParseException("condition missing element: 'attribute'");
            }
            XAttribute attribute = element.Attribute("attribute-name");
            if (attribute == null)
            {
                throw new StateRuleParseException("Element missing attribute: 'attribute-name'");
            }

            FeatureEnum? feature = dictionaryServices.GetFeatureEnumFromCoreIdentifier(attribute.Value);

            if (!feature.HasValue)
            {
                throw new StateRuleParseException("Unknown feature: " + attribute.Value);
            }

            XElement contextElement = element.Element("context");
            if (contextElement != null)
            {
                FeatureEnum? context = dictionaryServices.GetFeatureEnumFromCoreIdentifier(contextElement.Value);
                if (!context.HasValue)
                {
                    throw new StateRuleParseException("Unknown context: " + contextElement.Value);
                }

                return new FeatureIdentifierClr(context.Value, feature.Value);
            }
            return new FeatureIdentifierClr(feature.Value);
        }


        /// <summary>
        /// Returns true only for the exact value "evaluate-as-true". A missing element, missing
        /// attribute or any other value gives false.
        /// </summary>
        private static bool ReadConditionOptions(XElement triggerElement)
        {
            XElement element = triggerElement.Element("condition-options");
            if (element != null)
            {
                XAttribute attribute = element.Attribute("condition-evaluation-for-unsupported-attribute");
                if (attribute != null)
                {
                    return attribute.Value == "evaluate-as-true";
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the operation's test-value text to an Operator. Any text not listed throws, which
        /// makes Create return null for the whole rule.
        /// </summary>
        private static Operator ReadOperation(XElement triggerElement)
        {
            XElement element = triggerElement.Element("operation");
            if (element == null)
            {
                throw new StateRuleParseException("condition missing element: 'operation'");
            }
            XAttribute attribute = element.Attribute("test-value");
            if (attribute == null)
            {
                throw new StateRuleParseException("Element missing attribute: 'attribute-name'");
            }
            switch (attribute.Value)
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
                default:
                {
                    throw new StateRuleParseException("Unhandled operation: " + attribute.Value);
                }
            }
        }

        private static string ReadValueSyntax(XElement operationElement)
        {
            foreach (XElement element in operationElement.Elements("value"))
            {
                // Returns on the first value element, so later value elements never affect the
                // chosen syntax.
                return (element.Attribute("syntax") != null) ? element.Attribute("syntax").Value : null;
            }
            return null;
        }

        /// <summary>
        /// Reads the last value element with rangeOfInteger syntax as an inclusive-looking pair
        /// (lower, upper), e.g. lower-bound 1 and upper-bound 5 give (1, 5). Returns null when no
        /// such element exists. A missing bound element or non-integer text throws, and Create
        /// catches it.
        /// </summary>
        private static Tuple<int, int> ReadRange(XElement operationElement, Operator op)
        {
            Tuple<int, int> tuple = null;
            var values = operationElement.Elements("value");

            foreach (XElement value in values)
            {
                if (value.Attribute("syntax") != null)
                {
                    var syntax = value.Attribute("syntax").Value;
                    if (syntax == "rangeOfInteger")
                    {
                        XElement lowerBoundElement = value.Element("lower-bound");
                        var lowerBound = int.Parse(lowerBoundElement.Value);

                        XElement upperBoundElement = value.Element("upper-bound");
                        var upperBound = int.Parse(upperBoundElement.Value);
                        tuple = new Tuple<int, int>(lowerBound, upperBound);
                    }
                }
            }

            return tuple;


        }

        /// <summary>
        /// Takes the last value element with boolean syntax, or false when there is none.
        /// bool.Parse accepts "true" or "false" in any case and throws on other text.
        /// </summary>
        private static bool ReadBooleanValue(XElement operationElement, Operator op)
        {
            bool result = false;
            
            var values = operationElement.Elements("value");

            foreach (XElement value in values)
            {
                if (value.Attribute("syntax") != null)
                {
                    var syntax = value.Attribute("syntax").Value;
                    if (syntax == "boolean")
                    {
                        result = bool.Parse(value.Value);
                    }
                }
            }

            return result;


        }


        /// <summary>
        /// Turns presence tests into comparisons against VAL_UNSPECIFIED by rewriting op through
        /// the ref parameter. For example, "absent-or-equal-to" with a keyword that resolves to
        /// value V yields [VAL_UNSPECIFIED, V] with EQUALS, and "present" yields [VAL_UNSPECIFIED]
        /// with NOT_EQUAL_TO.
        /// </summary>
        private static List<ValueEnum> ReadValues(IDictionaryServices dictionaryServices, FeatureIdentifierClr feature, XElement operationElement, ref Operator op)
        {
            List<ValueEnum> values = new List<ValueEnum>();
            switch (op)
            {
                // Pure ABSENT and PRESENT return here, so any keyword value elements under them
                // are ignored.
                case Operator.ABSENT:
                    {
                        values.Add(ValueEnum.VAL_UNSPECIFIED);
                        // Convert to equal to the unspecified corresponds to the absent.
                        op = Operator.EQUALS;
                        return values;
                    }
                // The combined forms fall through to the loop below, so the listed keywords are
                // added after VAL_UNSPECIFIED.
                case Operator.ABSENT_OR_EQUAL_TO:
                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                    // Convert to equal to the unspecified corresponds to the absent.
                    op = Operator.EQUALS;
                    break;
                case Operator.PRESENT:
                    {
                        values.Add(ValueEnum.VAL_UNSPECIFIED);
                        // Convert to not equal to the unspecified corresponds to the present.
                        op = Operator.NOT_EQUAL_TO;
                        return values;
                    }
                case Operator.PRESENT_AND_NOT_EQUAL_TO:
                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                    // Convert to not equal to the unspecified corresponds to the present.
                    op = Operator.NOT_EQUAL_TO;
                    break;
            }

            var valueElements = operationElement.Elements("value");

            foreach (XElement value in valueElements)
            {
                if (value.Attribute("syntax") != null)
                {
                    var syntax = value.Attribute("syntax").Value;
                    if (syntax == "keyword")
                    {
                        var stringValue = value.Value;

                        // Keywords are resolved against the leaf feature of the identifier, not
                        // the context.
                        var valueEnum = dictionaryServices.GetValueEnumFromCoreIdentifier( feature.GetLeafFeatureEnum(), stringValue);
                        // A keyword that does not resolve is skipped without any error, so the
                        // list can end up holding fewer values than the XML lists.
                        if (valueEnum.HasValue)
                        {
                            values.Add(valueEnum.Value);
                        }
                    }
                }
            }

            return values;
        }
    }


}

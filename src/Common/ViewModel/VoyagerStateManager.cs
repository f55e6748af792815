/*
 * Tracks a display state for each string state id by evaluating rules tied to printer features,
 * and tells registered listeners when that state changes. AddStateRule files each rule under its
 * features and, for the first rule of each feature, subscribes to that feature manager's
 * restriction and value events. When either event fires, the matching rules for that feature are
 * evaluated. A rule that returns a restricting state joins the active list for its state id, and
 * one that returns UNRESTRICTED leaves it. The id's state is then recomputed by a fixed priority,
 * and listeners are notified if it differs. The trigger classes at the end test one feature's
 * current value against a set value, an inclusive range or a list of options.
 */
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Constraint;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using System;
using System.Collections.Generic;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class VoyagerStateManager : IStateManager, IDisposable
    {
        #region Fields

        /// <summary>
        /// Rules keyed by the feature whose events should re-evaluate them; filled by AddStateRule
        /// and read by both event handlers and by InitializeState. A rule registered for several
        /// features sits in several lists, so it may be evaluated once per feature that fires.
        /// </summary>
        Dictionary<FeatureIdentifierClr, List<IStateRule>> _stateRules = new Dictionary<FeatureIdentifierClr, List<IStateRule>>();
        Dictionary<FeatureIdentifierClr, List<IStateRule>> _insertPageStateRules = new Dictionary<FeatureIdentifierClr, List<IStateRule>>();
        Dictionary<FeatureIdentifierClr, List<IStateRule>> _exceptionPageStateRules = new Dictionary<FeatureIdentifierClr, List<IStateRule>>();

        /// <summary>
        /// Rules evaluated in InitializeState without regard to any feature; no feature event
        /// re-runs them.
        /// </summary>
        List<IStateRule> _stateRulesToAlwaysExecute = new List<IStateRule>();

        List<IStateRule> _insertPageRules = new List<IStateRule>();

        List<IStateRule> _exceptionPageRules = new List<IStateRule>();


        /// <summary>
        /// State id to the rules whose last evaluation returned a restricting state; an id's entry
        /// is removed as soon as its list becomes empty.
        /// </summary>
        Dictionary<string, List<IStateRule>> _activeStateRules = null;
        /// <summary>
        /// Last computed or explicitly set state per id; an id with no entry reads as UNRESTRICTED
        /// through GetStateForId.
        /// </summary>
        Dictionary<string, StateEnum> _activeStates = null;
        /// <summary>
        /// Listeners per state id; lists are created on first AddListener and kept even when
        /// emptied.
        /// </summary>
        Dictionary<string, List<IStateChangeListener>> _stateChangeListeners = null;
        private IFeatureManagerProvider _featureManagerProvider;


        #endregion


        #region Constructors

        /// <summary>
        /// The data model manager argument is not kept; the provider is used later by AddStateRule
        /// to look up each feature's syntax and its manager.
        /// </summary>
        public VoyagerStateManager(IDataModelManager dataModelManager, IFeatureManagerProvider featureManagerProvider)
        {
            _featureManagerProvider = featureManagerProvider;
            // Lets create all the local containers
            _stateRules = new Dictionary<FeatureIdentifierClr, List<IStateRule>>();
            _activeStateRules = new Dictionary<string, List<IStateRule>>();
            _activeStates = new Dictionary<string, StateEnum>();
            _stateChangeListeners = new Dictionary<string, List<IStateChangeListener>>();

        }

        #endregion


        #region IStateManager Methods

        /// <summary>
        /// Runs both rule kinds for every feature that has rules, then the feature-independent
        /// rules; rules registered after this call are evaluated only when one of their features
        /// raises an event.
        /// </summary>
        public void InitializeState()
        {
            ApplyAllStateRules(_stateRules);

            ExecuteStateRulesThatAlwaysExecute();

        }


        /// <summary>
        /// Rules added here run only when InitializeState runs, and in the order they were added.
        /// </summary>
        public void AddStateRuleToAlwaysExecute(IStateRule rule)
        {
            _stateRulesToAlwaysExecute.Add(rule);
        }


        /// <summary>
        /// Registers the rule under each listed feature in the main rule dictionary, subscribing to
        /// feature events as needed.
        /// </summary>
        public void AddStateRule(IStateRule rule, List<FeatureIdentifierClr> features)
        {
            AddStateRule(rule, features, _stateRules);
           
        }

        public void AddInsertStateRule(IStateRule rule)
        {
            _insertPageRules.Add(rule);
        }

        public void AddExceptionStateRule(IStateRule rule)
        {
            _exceptionPageRules.Add(rule);
        }

        /// <summary>
        /// The same listener added twice is kept twice and therefore notified twice per change.
        /// </summary>
        public void AddListener(string stateId, IStateChangeListener listener)
        {
            List<IStateChangeListener> listeners = null;
            if (!_stateChangeListeners.TryGetValue(stateId, out listeners))
            {
                listeners = new List<IStateChangeListener>();
                _stateChangeListeners.Add(stateId, listeners);
            }
            listeners.Add(listener);
        }


        /// <summary>
        /// Removes only the first matching entry; an unknown id or an unregistered listener is
        /// ignored.
        /// </summary>
        public void RemoveListener(string stateId, IStateChangeListener listener)
        {
            List<IStateChangeListener> listeners = null;
            if (_stateChangeListeners.TryGetValue(stateId, out listeners))
            {
                listeners.Remove(listener);
            }
        }


        public StateEnum GetStateForId(string stateId)
        {
            // TryGetValue overwrites this with the default when the id is missing, so the explicit
            // UNRESTRICTED return below is what callers get for unknown ids.
            StateEnum state = StateEnum.UNRESTRICTED;
            if(_activeStates.TryGetValue(stateId, out state))
            {
                return state;
            }

            return StateEnum.UNRESTRICTED;
        }


        /// <summary>
        /// Stores the state directly without touching the active rule lists, so the next rule
        /// evaluation for this id can recompute and replace it; listeners are notified even if the
        /// state did not change.
        /// </summary>
        public void SetStateForId(string stateId, StateEnum eState)
        {
            ResetActiveState(stateId, eState);

            // Send notifications
            NotifyListenersOfStateChange(stateId, eState);
        }


        #endregion


        #region Helper Methods

        /// <summary>
        /// Null features are skipped. Events are subscribed only when a feature gets its first
        /// rule, so each feature manager carries one pair of handlers however many rules share it.
        /// The manager is chosen by the syntax the provider reports for the feature.
        /// </summary>
        private void AddStateRule(IStateRule rule, List<FeatureIdentifierClr> features, Dictionary<FeatureIdentifierClr, List<IStateRule>> ruleDictionary)
        {
            foreach (FeatureIdentifierClr feature in features)
            {
                if (feature != null)
                {
                    List<IStateRule> rules = null;
                    if (!ruleDictionary.TryGetValue(feature, out rules))
                    {
                        rules = new List<IStateRule>();
                        ruleDictionary.Add(feature, rules);
                        // Add Property Change notifications
                        IFeatureManager featureManager = null;

                        if(_featureManagerProvider.GetFeatureSyntax(feature) == FeatureSyntax.OPTION)
                        {
                            featureManager = _featureManagerProvider.GetOptionFeatureManager(feature);
                        }
                        else if(_featureManagerProvider.GetFeatureSyntax(feature) == FeatureSyntax.INTEGER)
                        {
                            featureManager = _featureManagerProvider.GetIntegerFeatureManager(feature);

                        }
                        else if (_featureManagerProvider.GetFeatureSyntax(feature) == FeatureSyntax.STRING)
                        {
                            featureManager = _featureManagerProvider.GetStringFeatureManager(feature);

                        }
                        else if (_featureManagerProvider.GetFeatureSyntax(feature) == FeatureSyntax.DIMENSION)
                        {
                            featureManager = _featureManagerProvider.GetDimensionFeatureManager(feature);
                        }
                        else if (_featureManagerProvider.GetFeatureSyntax(feature) == FeatureSyntax.BOOLEAN)
                        {
                            featureManager = _featureManagerProvider.GetBooleanFeatureManager(feature);
                        }

                        // Both handlers resolve the feature back from the sender, so one
                        // subscription serves every rule later filed under this feature.
                        featureManager.RestrictedStateChanged += OnRestrictedStateChangedNotification;
                        featureManager.CurrentValueChanged += OnCurrentValueChangedNotification;
                    }
                    // A rule added twice for the same feature is appended again and will be
                    // processed twice per event.
                    rules.Add(rule);
                }
            }
        }


        /// <summary>
        /// Senders that are not feature managers are ignored; the identifier returned by GetFeature
        /// must match the registration key under the dictionary's key comparison, or no rules are
        /// found.
        /// </summary>
        private void OnRestrictedStateChangedNotification(object sender, EventArgs e)
        {
            IFeatureManager featureManager = sender as IFeatureManager;
            if (featureManager != null)
            {
                FeatureIdentifierClr feature = featureManager.GetFeature();

                HandleRestrictedStateChanged(feature);
                
            }
        }


        /// <summary>
        /// Only VoyagerStateRule instances react to restriction changes. Other rule types filed
        /// under the same feature are skipped here and left to the value-change path. The three
        /// rule dictionaries are checked in turn.
        /// </summary>
        private void HandleRestrictedStateChanged(FeatureIdentifierClr feature)
        {
            List<IStateRule> rules = null;
            if (_stateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }

            rules = null;
            if (_insertPageStateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }


            rules = null;
            if (_exceptionPageStateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }
        }

        private void OnCurrentValueChangedNotification(object sender, EventArgs e)
        {
            IFeatureManager featureManager = sender as IFeatureManager;
            if (featureManager != null)
            {
                FeatureIdentifierClr feature = featureManager.GetFeature();

                HandleCurrentValueChanged(feature);
            }
        }

        /// <summary>
        /// Mirror of HandleRestrictedStateChanged for value changes: only
        /// VoyagerCurrentValueStateRule instances are processed, again across all three rule
        /// dictionaries.
        /// </summary>
        private void HandleCurrentValueChanged(FeatureIdentifierClr feature)
        {
            // For every IStateChangeTrigger with the IFeatureIdentifier make sure it is processed
            List<IStateRule> rules = null;
            if (_stateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerCurrentValueStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }

            rules = null;
            if (_insertPageStateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerCurrentValueStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }


            rules = null;
            if (_exceptionPageStateRules.TryGetValue(feature, out rules))
            {
                foreach (IStateRule rule in rules)
                {
                    if (rule is VoyagerCurrentValueStateRule)
                    {
                        ProcessStateRule(rule);
                    }
                }
            }

        }
        /// <summary>
        /// The evaluated result only selects a branch and is not stored. Recomputation uses the
        /// ActionState of active rules, so a rule that evaluates to HIDDEN but has ActionState
        /// DISABLED counts as DISABLED. Results outside the listed values are ignored.
        /// </summary>
        private void ProcessStateRule(IStateRule rule)
        {
            StateEnum result = rule.Evaluate();
            switch (result)
            {
                case StateEnum.DISABLED:
                case StateEnum.HIDDEN:
                case StateEnum.REQUIRED:
                case StateEnum.INVALID:
                case StateEnum.ENABLED:
                case StateEnum.SYNCED:
                    HandleRestrictingRule(rule);
                    break;
                case StateEnum.UNRESTRICTED: //  UnRestricting Rule
                    HandleUnrestrictingRule(rule);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A rule that was not active is a no-op, so repeated UNRESTRICTED results send nothing.
        /// When the last active rule for an id leaves, its entries are dropped and listeners get
        /// UNRESTRICTED. The recomputation below then also yields UNRESTRICTED, so no second notice
        /// is sent. If rules remain, the state is recomputed. For example, removing HIDDEN from
        /// active HIDDEN and DISABLED rules changes the state to DISABLED and notifies listeners.
        /// </summary>
        private void HandleUnrestrictingRule(IStateRule rule)
        {
            // Find all the active rules for this rule state id
            List<IStateRule> stateRules = null;

            if (!_activeStateRules.TryGetValue(rule.StateId, out stateRules))
            {
                return;
            }

            if (!stateRules.Contains(rule))
            {
                return;
            }

            stateRules.Remove(rule);
            if (stateRules.Count == 0)
            {
                _activeStateRules.Remove(rule.StateId);
                _activeStates.Remove(rule.StateId);
                NotifyListenersOfStateChange(rule.StateId, StateEnum.UNRESTRICTED);
            }


            StateEnum currentState = GetStateForId(rule.StateId);
            StateEnum newState = CalculateCurrentState(rule.StateId);
            if (newState != currentState)
            {
                ResetActiveState(rule.StateId, newState);
                NotifyListenersOfStateChange(rule.StateId, newState);
            }
        }

        /// <summary>
        /// Equivalent to assigning through the indexer: the id ends up with exactly one stored
        /// state.
        /// </summary>
        private void ResetActiveState(string stateId, StateEnum newState)
        {
            if (_activeStates.ContainsKey(stateId))
            {
                _activeStates.Remove(stateId);
            }

            _activeStates.Add(stateId, newState);
        }


        /// <summary>
        /// Counts the ActionState of each active rule for the id. Returns UNRESTRICTED if the id
        /// has no active list.
        /// </summary>
        private StateEnum CalculateCurrentState(string stateId)
        {
            int disableCount = 0;
            int enableCount = 0;
            int hideCount = 0;
            int requireCount = 0;
            int syncCount = 0;
            int invalidCount = 0;

            List<IStateRule> stateRules = null;

            if (!_activeStateRules.TryGetValue(stateId, out stateRules))
            {
                return StateEnum.UNRESTRICTED;
            }
            foreach (IStateRule r in stateRules)
            {
                switch (r.ActionState)
                {
                    case StateEnum.DISABLED:
                        disableCount++;
                        break;
                    case StateEnum.HIDDEN:
                        hideCount++;
                        break;
                    case StateEnum.REQUIRED:
                        requireCount++;
                        break;
                    case StateEnum.ENABLED:
                        enableCount++;
                        break;
                    case StateEnum.INVALID:
                        invalidCount++;
                        break;
                    case StateEnum.SYNCED:
                        syncCount++;
                        break;
                    case StateEnum.UNRESTRICTED:
                        // This should never happen
                        break;
                }
            }

            // Priority is HIDDEN, then ENABLED, DISABLED, REQUIRED, SYNCED, INVALID; only presence
            // matters, not counts. For example, one DISABLED and three REQUIRED rules give
            // DISABLED, and adding a single ENABLED rule turns the result into ENABLED.
            if (hideCount > 0)
            {
                return StateEnum.HIDDEN;
            }
            else if (enableCount > 0)
            {
                return StateEnum.ENABLED;
            }
            else if (disableCount > 0)
            {
                return StateEnum.DISABLED;
            }
            else if (requireCount > 0)
            {
                return StateEnum.REQUIRED;
            }
            else if (syncCount > 0)
            {
                return StateEnum.SYNCED;
            }
            else if (invalidCount > 0)
            {
                return StateEnum.INVALID;
            }
            else
            {
                return StateEnum.UNRESTRICTED;
            }
        }

        /// <summary>
        /// The Contains check keeps each rule at most once per id, so a rule that keeps evaluating
        /// to a restricting state neither duplicates nor re-notifies unless the computed state
        /// changes.
        /// </summary>
        private void HandleRestrictingRule(IStateRule rule)
        {
            // Lets add it to the active rules
            List<IStateRule> stateRules = null;
            if (!_activeStateRules.TryGetValue(rule.StateId, out stateRules))
            {
                stateRules = new List<IStateRule>();
                _activeStateRules.Add(rule.StateId, stateRules);
            }
            if (!stateRules.Contains(rule))
            {
                stateRules.Add(rule);
            }


            // Now resolve what priority we should honour for this rules statestatus
            // hide rules have the absolute control, if you got one of those then thats it. 

            SendStateChangeNotificationIfNecessary(rule);


        }
        /// <summary>
        /// A new active rule can add force a state change that should be notified
        ///
        /// </summary>
        /// <param name="rule"></param>
        private void SendStateChangeNotificationIfNecessary(IStateRule rule)
        {
            // Compares the stored state with a fresh priority calculation; only a difference
            // updates storage and reaches listeners.
            StateEnum currentState = GetStateForId(rule.StateId);
            StateEnum newState = CalculateCurrentState(rule.StateId);
            if (newState != currentState)
            {
                ResetActiveState(rule.StateId, newState);
                NotifyListenersOfStateChange(rule.StateId, newState);
            }
        }

        /// <summary>
        /// Listeners are called synchronously in registration order. A listener must not add or
        /// remove listeners for the same id inside OnStateChanged, because the list is being
        /// enumerated.
        /// </summary>
        private void NotifyListenersOfStateChange(string stateId, StateEnum eState)
        {
            // Send notifications
            List<IStateChangeListener> listeners;
            if (_stateChangeListeners.TryGetValue(stateId, out listeners))
            {
                foreach (IStateChangeListener l in listeners)
                {
                    l.OnStateChanged(stateId, eState);
                }
            }

        }


        /// <summary>
        /// Both handlers run for each feature so that both rule kinds get an initial evaluation. A
        /// rule filed under two features is processed twice, which leaves the result unchanged
        /// because activation is idempotent.
        /// </summary>
        private void ApplyAllStateRules(Dictionary<FeatureIdentifierClr, List<IStateRule>> ruleDictionary)
        {
            foreach (KeyValuePair<FeatureIdentifierClr, List<IStateRule>> kvp in ruleDictionary)
            {
                HandleRestrictedStateChanged(kvp.Key);
                HandleCurrentValueChanged(kvp.Key);
            }
        }

        private void ExecuteStateRulesThatAlwaysExecute()
        {
            foreach (IStateRule rule in _stateRulesToAlwaysExecute)
            {
                ProcessStateRule(rule);
            }

        }
        #endregion

        #region IDisposable

        public void Dispose()
        {

        }

        #endregion

    }

    /// <summary>
    /// Returns its action state only when every trigger feature reports itself restricted. The
    /// first unrestricted feature short-circuits to UNRESTRICTED, so with managers A restricted and
    /// B unrestricted the result is UNRESTRICTED. An empty trigger list yields the action state.
    /// </summary>
    public class VoyagerStateRule : IStateRule
    {
        #region Fields

        string _stateId;
        StateEnum _actionState;
        /// <summary>
        /// The caller's list is stored by reference, so later changes to it affect Evaluate.
        /// </summary>
        List<IFeatureManager> _triggerFeatures;
        #endregion


        #region Constructor

        public VoyagerStateRule(List<IFeatureManager> triggerFeatures, string stateId, StateEnum actionState)
        {
            _triggerFeatures = triggerFeatures;
            _stateId = stateId;
            _actionState = actionState;
        }
        #endregion

        #region IStateRule Methods
        public string StateId
        {
            get { return _stateId; }
        }

        public StateEnum ActionState
        {
            get { return _actionState; }
        }

        public StateEnum Evaluate()
        {
            foreach (IFeatureManager f in _triggerFeatures)
            {
                if (!f.IsRestricted())
                {
                    return StateEnum.UNRESTRICTED;
                }

            }
            // It is restricted so trigger needs to happen

            return _actionState;
        }
        #endregion
    }

    /// <summary>
    /// Base for single-feature value tests. A null manager marks the feature as unsupported.
    /// Feature then stays null, and each subclass's Evaluate returns the configured fallback flag
    /// instead of reading a value.
    /// </summary>
    public abstract class VoyagerStateRuleTrigger
    {
        #region Constructor

        public VoyagerStateRuleTrigger(IFeatureManager featureManager, Operator op, bool evaluateUnsupportedFeatureAsTrue)
        {
            if (featureManager != null)
            {
                _featureManager = featureManager;
                Feature = _featureManager.GetFeature();
            }
            _operator = op;
            _evaluateUnsupportedFeatureAsTrue = evaluateUnsupportedFeatureAsTrue;
        }
        #endregion Constructor

        #region Properties
        public FeatureIdentifierClr Feature { get; private set; }

        #endregion Properties

        #region Methods

        public abstract bool Evaluate();

        #endregion Methods

        #region Members

        protected IFeatureManager _featureManager = null;
        protected Operator _operator = Operator.EQUAL_TO;
        protected bool _evaluateUnsupportedFeatureAsTrue = false;
        #endregion Members
    }

    public class VoyagerStateRuleBooleanTrigger : VoyagerStateRuleTrigger

    {
        protected bool _value = false;

        #region Constructor

        public VoyagerStateRuleBooleanTrigger(IBooleanFeatureManager featureManager, Operator op, bool value, bool evaluateUnsupportedFeatureAsTrue)
            : base(featureManager, op, evaluateUnsupportedFeatureAsTrue)
        {
            _value = value;

        }
        #endregion Constructor

        #region Properties

        public bool Value { get { return _value; } }

        #endregion Properties


        #region Methods

        /// <summary>
        /// EQUAL_TO is true when the current value matches the configured one, NOT_EQUAL_TO is the
        /// inverse, and any other operator yields true. For example, configured true with current
        /// false gives false under EQUAL_TO and true under NOT_EQUAL_TO.
        /// </summary>
        public override bool Evaluate()
        {
            if (_featureManager == null)
            {
                return _evaluateUnsupportedFeatureAsTrue;
            }
            
            bool currentValue = ((IBooleanFeatureManager)_featureManager).GetCurrentValue();

            switch (_operator)
            {
                case Operator.EQUAL_TO:
                    if (currentValue == _value)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case Operator.NOT_EQUAL_TO:
                    if (currentValue == _value)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
            }
            return true;
        }
        #endregion Methods

    }


    public class VoyagerStateRuleIntegerTrigger : VoyagerStateRuleTrigger

    {
        /// <summary>
        /// Item1 is the inclusive lower bound and Item2 the inclusive upper bound.
        /// </summary>
        protected Tuple<int, int> _range;

        #region Constructor

        public VoyagerStateRuleIntegerTrigger(IIntegerFeatureManager featureManager, Operator op, Tuple<int, int> range, bool evaluateUnsupportedFeatureAsTrue)
            : base(featureManager, op, evaluateUnsupportedFeatureAsTrue)
        {
            _range = range;
        }
        #endregion Constructor

        #region Properties

        public Tuple<int, int> Range { get { return _range; } }

        #endregion Properties


        #region Methods

        /// <summary>
        /// EQUAL_TO tests membership in the inclusive range and NOT_EQUAL_TO tests the opposite;
        /// any other operator yields true. With range (1, 5), value 5 passes EQUAL_TO and 6 fails
        /// it. A range whose Item1 exceeds Item2 matches no value.
        /// </summary>
        public override bool Evaluate()
        {
            if (_featureManager == null)
            {
                return _evaluateUnsupportedFeatureAsTrue;
            }
             
           

            int currentValue = ((IIntegerFeatureManager)_featureManager).GetCurrentValue();

            switch (_operator)
            {
                case Operator.EQUAL_TO:
                    if ((currentValue >= _range.Item1) && (currentValue <= _range.Item2))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case Operator.NOT_EQUAL_TO:
                    if ((currentValue >= _range.Item1) && (currentValue <= _range.Item2))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
            }
            return true;
        }
        #endregion Methods

    }

    public class VoyagerStateRuleOptionTrigger : VoyagerStateRuleTrigger

    {
        /// <summary>
        /// The constructor replaces this empty list with the caller's list, held by reference.
        /// </summary>
        protected List<ObbeNo.DataModelIdsClr.ValueEnum> _values = new List<ObbeNo.DataModelIdsClr.ValueEnum>();

        #region Constructor

        public VoyagerStateRuleOptionTrigger(IOptionFeatureManager featureManager, Operator op, List<ObbeNo.DataModelIdsClr.ValueEnum> values, bool evaluateUnsupportedFeatureAsTrue)
            : base(featureManager, op, evaluateUnsupportedFeatureAsTrue)
        {
            _values = values;
        }
        #endregion Constructor

        #region Properties

        public List<ObbeNo.DataModelIdsClr.ValueEnum> Values { get { return _values; } }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Uses the effective current value, not the raw one. EQUAL_TO is true if any listed value
        /// equals it, and NOT_EQUAL_TO is true only if none does. With an empty list, EQUAL_TO
        /// gives false and NOT_EQUAL_TO gives true, and any other operator yields true.
        /// </summary>
        public override bool Evaluate()
        {
            if (_featureManager == null)
            {
                return _evaluateUnsupportedFeatureAsTrue;
            }
            
            ObbeNo.DataModelIdsClr.ValueEnum currentValue = ((IOptionFeatureManager)_featureManager).GetEffectiveCurrentValue();

            switch (_operator)
            {
                case Operator.EQUAL_TO:
                    foreach(ObbeNo.DataModelIdsClr.ValueEnum value in _values)
                    {
                        if(value == currentValue)
                        {
                            return true;
                        }
                    }

                    return false;
                case Operator.NOT_EQUAL_TO:
                    foreach (ObbeNo.DataModelIdsClr.ValueEnum value in _values)
                    {
                        if (value == currentValue)
                        {
                            return false;
                        }
                    }

                    return true;
            }
            return true;
        }
        #endregion Methods

    }
}

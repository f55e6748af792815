namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    using global::Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Model;
    using Model.Interfaces;
    using Microsoft.Samples.Printing.PrinterExtension.Types;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using global::Obrefen.Printers.Extensions.Common.Utility;
    using System.IO;
    using ObbeNo.DataModelIdsClr;

    /// <summary>
    /// Schedules constraint evaluation. Features whose values change are queued by priority, then
    /// each queued feature's constraints are re-run: their restrictions are removed first, then
    /// reapplied in ConstraintType order.
    /// </summary>
    public class VMConstraintEngine
    {
        private VMRestrictionManager _VMRestrictionManager;
        private IFeatureManagerProvider _VMFeatureManagerProvider;
        private IDictionaryServices _dictionaryServices;
        private bool _isExecuting;
        private XDocument _featurePriorityDocument;

        /// <summary>
        /// Dictionary to track the order that features are executed. The key is the deepest leaf feature in the feature definition's dependent chain. The value is the
        /// feature's priority. Lower values are executed first. All ties will be broken in the order the features are added to the list
        /// </summary>
        private Dictionary<FeatureIdentifierClr, uint> _featurePriorities = new Dictionary<FeatureIdentifierClr, uint>();

        /// <summary>
        /// List of features that need to be evaluated because they or a feature associated with them has changed. The deepest leaf associated with the change will be added to this list.
        /// </summary>
        private List<FeatureIdentifierClr> _changedFeatures = new List<FeatureIdentifierClr>();

        /// <summary>
        /// Dictionary mapping the deepest leaf feature of a feature constraint definition
        /// </summary>
        private Dictionary<FeatureIdentifierClr, List<VMConstraint>> _constraintLists = new Dictionary<FeatureIdentifierClr, List<VMConstraint>>();

        /// <summary>
        /// List of constraints that are always executed and only executed once (outside of being executed if a feature they are dependent upon changed). These
        /// constraints are ALWAYS ran before the changed constraints (if they ran).
        /// </summary>
        private List<VMConstraint> _constraintsToAlwaysExecuteOnce = new List<VMConstraint>();

        /// <summary>initializes new instance of the <see cref="VMConstraintEngine"/> class.</summary>
        /// <param name="driverPropertyBag">Driver property bag</param>
        public VMConstraintEngine(IPrinterPropertyBag driverPropertyBag)
        {
            try
            {
                // A null property bag or a failed read leaves the document null.
                // BuildFeaturePriorityList then adds nothing, so RunAllConstraints queues nothing
                // and changed features are queued in arrival order.
                if (driverPropertyBag != null)
                {
                    using (Stream fileStream = driverPropertyBag.GetReadStream("XmlFeaturePriority.xml"))
                    {
                        _featurePriorityDocument = XDocument.Load(fileStream);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is only logged and not rethrown, so construction still succeeds.
                VMConstraintEngine.LogConstraintMessage("========================================");
                VMConstraintEngine.LogConstraintMessage("!!! Error reading constraint file from driver property bag. Message: " + e.Message);
                VMConstraintEngine.LogConstraintMessage("========================================");
            }
        }

        /// <summary>
        /// Lazy getter based on VMConstraintEngine singleton object
        /// </summary>
        public VMRestrictionManager VMRestrictionManager
        {
            get
            {
                // Created on first access and then reused, so every constraint run shares one
                // restriction manager and its recorded restrictions.
                if (_VMRestrictionManager == null)
                {
                    _VMRestrictionManager = new VMRestrictionManager(this);
                }

                return _VMRestrictionManager;
            }
        }

        /// <summary>Initalize this instance</summary>
        /// <param name="dictionaryServices">Services interface to VM MD5 Dictionary</param>
        /// <param name="featureManagerProvider">Object to abstract away DCA manager retrieval</param>
        public void Initialize(
            IDictionaryServices dictionaryServices,
            IFeatureManagerProvider featureManagerProvider)
        {
            _VMFeatureManagerProvider = featureManagerProvider;
            _dictionaryServices = dictionaryServices;

            // Must follow the assignments above, because building the priority list resolves
            // feature names through the dictionary services. A second Initialize rebuilds the list
            // from the same loaded document.
            BuildFeaturePriorityList();
        }

        /// <summary>Clears and Runs through all defined VM Constraints</summary>
        public void RunAllConstraints()
        {
            // Features are queued with Add, not AddFeatureToChangedList, so the queue follows the
            // dictionary's enumeration order rather than a priority sort. Only supported features
            // are queued, and a feature with no registered constraints is dequeued without effect.
            foreach (KeyValuePair<FeatureIdentifierClr, uint> pair in _featurePriorities)
            {
                switch (_VMFeatureManagerProvider.GetFeatureSyntax(pair.Key))
                {
                    case FeatureSyntax.OPTION:
                        IOptionFeatureManager featureMgr = _VMFeatureManagerProvider.GetOptionFeatureManager(pair.Key);
                        if (featureMgr != null && featureMgr.IsSupported())
                        {
                            _changedFeatures.Add(pair.Key);
                        }
                        break;
                    case FeatureSyntax.INTEGER:
                        IIntegerFeatureManager integerMgr = _VMFeatureManagerProvider.GetIntegerFeatureManager(pair.Key);
                        if (integerMgr != null && integerMgr.IsSupported())
                        {
                            _changedFeatures.Add(pair.Key);
                        }
                        break;
                    default:
                        // Only OPTION and INTEGER syntaxes are queued; any other syntax is skipped
                        // after the debug assert.
                        ObrefenDebug.Assert(false, "Unhandled featuer syntax inside of RunAllConstraints: " + _VMFeatureManagerProvider.GetFeatureSyntax(pair.Key).ToString());
                        break;
                }
            }

            // Always-execute constraints run before any queued feature. The queue then runs as an
            // initial run, so no restrictions are removed and preference constraints are skipped.
            RunAlwaysExecuteConstraints();
            RunConstraints(true);
        }

        /// <summary>Add's a constraint to the "constraint engine"</summary>
        /// <param name="features">List of features that determine when the constraint should be ran. The deepest leaf feature in the definition will determine when the constraint will be ran</param>
        /// <param name="constraint">Object that represents the constraint</param>
        public void AddConstraint(List<FeatureIdentifierClr> features, VMConstraint constraint)
        {
            // A constraint given several features is added to each feature's list, so it runs
            // whenever any of those features is dequeued.
            List<VMConstraint> constraintList = null;
            foreach (FeatureIdentifierClr feature in features)
            {
                constraintList = null;
                if (!_constraintLists.TryGetValue(feature, out constraintList))
                {
                    constraintList = new List<VMConstraint>();
                    _constraintLists.Add(feature, constraintList);

                    // The change handler is subscribed only the first time a feature is seen, so a
                    // manager notifies this engine once per change however many constraints use
                    // it. The option manager is tried first. If neither manager exists, nothing
                    // subscribes and later changes to that feature never queue it.
                    IOptionFeatureManager featureManager = GetOptionFeatureManager(feature);
                    if (featureManager != null)
                    {
                        featureManager.CurrentValueChanged += OnCurrentValueChangedNotification;
                    }
                    else
                    {
                        IIntegerFeatureManager integerManager = GetIntegerFeatureManager(feature);
                        if (integerManager != null)
                        {
                            integerManager.CurrentValueChanged += OnCurrentValueChangedNotification;
                        }
                    }
                }

                constraintList.Add(constraint);
            }
        }

        /// <summary>Adds a constraint which is evaluated everytime all constraints are run. Since the evaluation isn't based off of feature priorities/must happen before other always execute ones, order is L->R/T->B</summary>
        /// <param name="constraint">Constraint that should always be run</param>
        public void AddAlwaysExecuteConstraint(VMConstraint constraint)
        {
            // Runs in insertion order, ahead of every queued feature, and only from
            // RunAllConstraints.
            _constraintsToAlwaysExecuteOnce.Add(constraint);
        }

        /// <summary>Registers the given feature as a state/value change trigger for constraint evaluation</summary>
        /// <param name="feature">State Change Trigger feature</param>
        public void RegisterFeatureAsStateChangeTrigger(FeatureIdentifierClr feature)
        {
            // If no option manager exists for the feature, nothing is subscribed.
            IOptionFeatureManager featureManager = GetOptionFeatureManager(feature);

            if (featureManager != null)
            {
                // A restricted-state change is handled exactly like a value change.
                featureManager.RestrictedStateChanged += ProcessRestrictedStateChanged;
            }
        }

        #region Helpers

        /// <summary>Helper method to get an option feature manager interface from its feature identifier</summary>
        /// <param name="feature">Deepest leaf feature of the feature definition</param>
        /// <returns>Feature Manager or null if that feature doesn't exist</returns>
        public IOptionFeatureManager GetOptionFeatureManager(FeatureIdentifierClr feature)
        {
            // Requires Initialize to have been called first.
            ObrefenDebug.ToastAssert(_VMFeatureManagerProvider != null, "Attempting to use the VMConstraintEngine before it was initialized!");
            return _VMFeatureManagerProvider.GetOptionFeatureManager(feature);
        }

        /// <summary>Helper method to get an integer feature manager interface from its feature identifier</summary>
        /// <param name="feature">Deepest leaf feature of the feature definition</param>
        /// <returns>Feature Manager or null if that feature doesn't exist</returns>
        private IIntegerFeatureManager GetIntegerFeatureManager(FeatureIdentifierClr feature)
        {
            ObrefenDebug.ToastAssert(_VMFeatureManagerProvider != null, "Attempting to use the VMConstraintEngine before it was initialized!");
            return _VMFeatureManagerProvider.GetIntegerFeatureManager(feature);
        }

        /// <summary>Retrieves the Feature Manager Provider which can be used to abstract away dca manager retrieval</summary>
        /// <returns>Feature Manager Provider</returns>
        public IFeatureManagerProvider GetFeatureManagerProvider()
        {
            ObrefenDebug.ToastAssert(_VMFeatureManagerProvider != null, "Attempting to use the VMConstraintEngine before it was initialized!");
            return _VMFeatureManagerProvider;
        }
        #endregion

        /// <summary>Indicates a feature's current value has changed and constraints need to be re-evaluated</summary>
        /// <param name="sender">DCA Feature Manager</param>
        /// <param name="e">Event Args (not used)</param>
        private void OnCurrentValueChangedNotification(object sender, EventArgs e)
        {
            // The sender may be either manager type; any other sender is ignored.
            IOptionFeatureManager dcaOptionMgr = sender as IOptionFeatureManager;
            IIntegerFeatureManager dcaIntMgr = sender as IIntegerFeatureManager;
            if (dcaOptionMgr != null || dcaIntMgr != null)
            {
                FeatureIdentifierClr feature = null;
                if (dcaOptionMgr != null)
                {
                    feature = dcaOptionMgr.GetFeature();
                }
                else if (dcaIntMgr != null)
                {
                    feature = dcaIntMgr.GetFeature();
                }

                // A feature already queued is not queued again, so repeated changes during a run
                // collapse into one evaluation. The feature being processed stays at the head of
                // the list until its constraints finish, so changes its own constraints cause to
                // it are not re-queued.
                if (!_changedFeatures.Contains(feature))
                {
                    AddFeatureToChangedList(feature);

                    // While a run is in progress the feature is only queued. The running loop
                    // picks it up in priority order instead of starting a nested run.
                    if (!_isExecuting)
                    {
                        VMConstraintEngine.LogConstraintMessage("---------------- BEGIN: RunConstraints() due to User Input ----------------");
                        VMConstraintEngine.LogConstraintMessage("");
                        VMConstraintEngine.IncreaseLogIndent();
                        RunConstraints();
                        VMConstraintEngine.DecreaseLogIndent();
                        VMConstraintEngine.LogConstraintMessage("---------------- END: RunConstraints() due to User Input ----------------");
                        VMConstraintEngine.LogConstraintMessage("");
                    }
                }
            }
        }

        /// <summary>Indicates an option features restricted state has changed </summary>
        /// <param name="sender">DCA Option Feature Manager</param>
        /// <param name="e">Event Args (not used)</param>
        private void ProcessRestrictedStateChanged(object sender, EventArgs e)
        {
            OnCurrentValueChangedNotification(sender, e);
        }

        /// <summary>Runs all constraints involving features which have changed</summary>
        /// <param name="isInitialConstraintRun">An initial constraint run has no restrictions to remove and no preference constraints are executed</param>
        private void RunConstraints(bool isInitialConstraintRun = false)
        {
            // Makes value changes raised by the constraints below only enqueue their features.
            _isExecuting = true;

            // Loops until the list is empty, including features queued during execution. The head
            // is read, not removed, until its constraints finish. It is then removed by value
            // rather than by index, because a higher-priority feature queued meanwhile may have
            // been inserted ahead of it at index 0.
            while (_changedFeatures.Count > 0)
            {
                // Pop off the first changed feature in the list
                FeatureIdentifierClr featureChange = _changedFeatures[0];

                List<VMConstraint> constraintList = null;
                if (_constraintLists.TryGetValue(featureChange, out constraintList))
                {
                    VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
                    VMConstraintEngine.LogConstraintMessage("STARTING RUN OF CONSTRAINTS INVOLVING: Feat=" + featureChange.GetLeafFeatureEnum());
                    VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
                    VMConstraintEngine.LogConstraintMessage("");
                    VMConstraintEngine.IncreaseLogIndent();

                    // All preference constraints must be executed last
                    IOrderedEnumerable<VMConstraint> constraintsToExecute = constraintList.OrderBy(element => element.Type);

                    if (!isInitialConstraintRun)
                    {
                        // All restrictions for the changed feature must be removed before we can properly reevaluate the constraint against the current feature values.
                        foreach (VMConstraint constraint in constraintsToExecute)
                        {
                            constraint.RemoveRestrictionsPriorToConstraintEvaluation(VMRestrictionManager);
                        }
                    }

                    // OrderBy is stable, so constraints of equal Type run in the order they were
                    // added. Preference constraints come last only because of where PREFERENCE
                    // sits in ConstraintType. The sorted sequence is lazy and is re-sorted from
                    // constraintList for each loop.
                    foreach (VMConstraint constraint in constraintsToExecute)
                    {
                        if (constraint.Type == VMConstraint.ConstraintType.PREFERENCE && isInitialConstraintRun == true)
                        {
                            VMConstraintEngine.LogConstraintMessage("*** Skipping preference constraint during initial constraint run: " + constraint.ConstraintId);
                        }
                        else
                        {
                            constraint.Execute(VMRestrictionManager);
                        }
                    }

                    VMConstraintEngine.DecreaseLogIndent();
                    VMConstraintEngine.LogConstraintMessage("");
                    VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
                    VMConstraintEngine.LogConstraintMessage("END CONSTRAINTS INVOLVING: Feat=" + featureChange.GetLeafFeatureEnum());
                    VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
                    VMConstraintEngine.LogConstraintMessage("");
                }

                // Consumed changed feature, move onto the next feature
                _changedFeatures.Remove(featureChange);
            }

            _isExecuting = false;
        }

        /// <summary>Executes all of the constraints which always execute</summary>
        private void RunAlwaysExecuteConstraints()
        {
            VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
            VMConstraintEngine.LogConstraintMessage("STARTING RUN OF ALWAYS EXECUTE CONSTRAINTS");
            VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
            VMConstraintEngine.LogConstraintMessage("");

            VMConstraintEngine.IncreaseLogIndent();

            foreach (VMConstraint constraint in _constraintsToAlwaysExecuteOnce)
            {
                constraint.Execute(VMRestrictionManager);
            }

            VMConstraintEngine.DecreaseLogIndent();
            VMConstraintEngine.LogConstraintMessage("");
            VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
            VMConstraintEngine.LogConstraintMessage("END RUN OF ALWAYS EXECUTE CONSTRAINTS");
            VMConstraintEngine.LogConstraintMessage("+++++++++++++++++++++++++++++++++++++");
            VMConstraintEngine.LogConstraintMessage("");
        }

        /// <summary>Properly adds a feature whose value has changed to the changed features list based on feature priority</summary>
        /// <param name="feature">User changed feature</param>
        private void AddFeatureToChangedList(FeatureIdentifierClr feature)
        {
            // A feature missing from the priority list leaves the out value at 0 after the assert,
            // so it counts as the highest priority.
            uint currentPriority = 0;
            uint priorityOfFeatureToAdd = 0;

            bool success = _featurePriorities.TryGetValue(feature, out priorityOfFeatureToAdd);
            if (success == false)
            {
                ObrefenDebug.ToastAssert(false, "Feature " + feature.ToString() + " needs to be added to the feature priority list");
            }

            // Inserts before the first queued feature with a strictly larger number, so equal
            // priorities keep arrival order. Example: queued priorities [2,5,5,9]; adding 5
            // inserts at index 3, ahead of 9.
            for (int i = 0; i < _changedFeatures.Count; i++)
            {
                success = _featurePriorities.TryGetValue(_changedFeatures[i], out currentPriority);
                if (success == false)
                {
                    ObrefenDebug.ToastAssert(false, "Feature " + feature.ToString() + " needs to be added to the feature priority list");
                }

                if (priorityOfFeatureToAdd < currentPriority)
                {
                    _changedFeatures.Insert(i, feature);
                    return;
                }
            }

            _changedFeatures.Add(feature);
        }

        /// <summary>Populates the feature priority list based on the priority xml file data</summary>
        private void BuildFeaturePriorityList()
        {
            // Without a document the existing priorities are kept, which is an empty dictionary on
            // the first call.
            if (_featurePriorityDocument == null)
            {
                return;
            }

            _featurePriorities.Clear();
            // Priority is the position among resolvable entries. Unresolved names use no number,
            // and a repeated feature keeps its first position. Example: entries "a/q", "r", "b/q"
            // give q=0, r=1.
            uint count = 0;

            // Only direct children of the root named "value" are read.
            foreach (XElement element in _featurePriorityDocument.Root.Elements("value"))
            {
                // The element path is a dependent path and the deepest feature that needs to be placed in the _featurePriorities dictionary
                // is the one on the end of this path
                string dependentFeaturePath = element.Value;
                string[] featurePathTokens = dependentFeaturePath.Split('/');
                // Only the last path segment is used; a value with no '/' is taken whole.
                string featureString = featurePathTokens[featurePathTokens.Length - 1];

                FeatureEnum? featureEnum = _dictionaryServices.GetFeatureEnumFromCoreIdentifier(featureString);
                if (featureEnum.HasValue)
                {
                    FeatureIdentifierClr feature = new FeatureIdentifierClr(featureEnum.Value);
                    if (!_featurePriorities.ContainsKey(feature))
                    {
                        _featurePriorities.Add(feature, count++);
                    }
                }
            }
        }

        /// <summary>Logs constraint related logging messages</summary>
        /// <param name="message">Message to log</param>
        public static void LogConstraintMessage(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        /// <summary>Logs constraint definition logging messages</summary>
        /// <param name="definition">definition to log</param>
        public static void LogConstraintDefinition(string definition)
        {
            System.Diagnostics.Debug.WriteLine(definition);
        }

        /// <summary>Increases the indention used in constraint logging</summary>
        public static void IncreaseLogIndent()
        {
        }

        /// <summary>Decreases the indention used in constraint logging</summary>
        public static void DecreaseLogIndent()
        {
        }

        /// <summary>Gets the stringized output used to list values used in a constriant log</summary>
        /// <param name="values">List of ValueEnum's to print</param>
        /// <returns>String for values output</returns>
        public static string GetValuesOutputString(List<ValueEnum> values)
        {
            // Joins with commas and no spaces; an empty list gives an empty string. Example: [A,B]
            // gives "A,B".
            string valuesOutput = "";

            foreach (ValueEnum value in values)
            {
                if (valuesOutput.Length > 0)
                {
                    valuesOutput += ",";
                }

                valuesOutput += value;
            }

            return valuesOutput;
        }
    }
}

/*
 * Checks which state VoyagerStateManager gives a state id when several rules for it are active.
 * The order is HIDDEN, then ENABLED, DISABLED, REQUIRED, SYNCED and INVALID, with UNRESTRICTED
 * once none applies. Each Rule reports its fixed state while Applies is true and UNRESTRICTED
 * otherwise. The test switches the winning rule off, recomputes, and records the next winner,
 * while a Listener records the notifications.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The state a state id gets when several rules for it are active at once.
    /// </summary>
    public class VoyagerStateManagerTests
    {
        private class Rule : IStateRule
        {
            public Rule(StateEnum actionState)
            {
                ActionState = actionState;
                Applies = true;
            }

            public string StateId { get { return "finishing"; } }

            public StateEnum ActionState { get; private set; }

            public bool Applies { get; set; }

            public StateEnum Evaluate()
            {
                // Turning Applies off makes the rule neutral without removing it from the manager.
                return Applies ? ActionState : StateEnum.UNRESTRICTED;
            }
        }

        private class Listener : IStateChangeListener
        {
            public List<StateEnum> States = new List<StateEnum>();

            public void OnStateChanged(string stateId, StateEnum eState)
            {
                States.Add(eState);
            }
        }

        [Fact]
        public void HiddenWinsThenEnabledDisabledRequiredSyncedInvalid()
        {
            // Null is passed for both constructor arguments; the test drives the manager only
            // through its rules and the listener.
            var manager = new VoyagerStateManager(null, null);
            var listener = new Listener();
            manager.AddListener("finishing", listener);
            // Added in another order than the priority.
            StateEnum[] added = { StateEnum.INVALID, StateEnum.DISABLED, StateEnum.SYNCED, StateEnum.HIDDEN, StateEnum.REQUIRED, StateEnum.ENABLED };
            var rules = new Dictionary<StateEnum, Rule>();
            foreach (StateEnum state in added)
            {
                rules[state] = new Rule(state);
                // Every rule has the state id "finishing", so all six compete for the same state.
                manager.AddStateRuleToAlwaysExecute(rules[state]);
            }

            manager.InitializeState();
            Assert.Equal(StateEnum.HIDDEN, manager.GetStateForId("finishing"));

            // Releasing the winner each time hands the state to the next in priority.
            var seen = new List<StateEnum>();
            foreach (StateEnum winner in new[] { StateEnum.HIDDEN, StateEnum.ENABLED, StateEnum.DISABLED, StateEnum.REQUIRED, StateEnum.SYNCED, StateEnum.INVALID })
            {
                rules[winner].Applies = false;
                manager.InitializeState();
                seen.Add(manager.GetStateForId("finishing"));
            }

            Assert.Equal(new[] { StateEnum.ENABLED, StateEnum.DISABLED, StateEnum.REQUIRED, StateEnum.SYNCED, StateEnum.INVALID, StateEnum.UNRESTRICTED }, seen);
            // Once every rule is off, the last notification the listener gets is UNRESTRICTED.
            Assert.Equal(StateEnum.UNRESTRICTED, listener.States[listener.States.Count - 1]);
        }
    }
}

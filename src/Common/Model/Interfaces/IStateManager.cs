using System;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Keeps the state that the state rules give each state id and tells its listeners.
    /// </summary>
    public interface IStateManager : IDisposable
    {
        void InitializeState();

        void AddStateRuleToAlwaysExecute(IStateRule rule);

        void AddStateRule(IStateRule rule, List<FeatureIdentifierClr> features);

        void AddInsertStateRule(IStateRule rule);

        void AddExceptionStateRule(IStateRule rule);

        void AddListener(string stateId, IStateChangeListener listener);

        StateEnum GetStateForId(string stateId);
    }
}

/*
 * Base for UI molecules, the units that supply tiles to a container. Subclasses build their UI,
 * activate, deactivate and list their tiles. This base tracks a state pushed in through
 * OnStateChanged and reports it as a notifying CurrentState property. It also supplies overridable
 * defaults for read-only mode, existence and validity.
 */
namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Obrefen.Printers.Extensions.Common.Utility;

    public abstract class MoleculeBase : IMolecule, ITileProvider, IDisposable, INotifyPropertyChanged, IStateChangeListener
    {
        public MoleculeBase(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        public abstract void BuildUI();
        public abstract void Activate();
        public abstract void Deactivate();

        public abstract List<ITile> GetTiles(); 

        public StateEnum CurrentState
        {
            get
            {
                return _currentState;
            }
            // The setter is private, so state changes arrive only through OnStateChanged, and only
            // a real change raises "CurrentState".
            private set
            {
                if (_currentState != value)
                {
                    _currentState = value;
                    OnPropertyChanged("CurrentState");
                }
            }
        }

        /// <summary>
        /// Read-only mode is read from the UI services on each call rather than cached.
        /// </summary>
        protected virtual bool IsReadOnly()
        {
            return _uiServices.ReadOnlyMode;
        }
        
        /// <summary>
        /// By default a molecule must always exist. Subclasses override this to choose another
        /// NeedsToExistEnum value.
        /// </summary>
        public virtual NeedsToExistEnum NeedsToExist()
        {
            return NeedsToExistEnum.YES;
        }

        /// <summary>
        /// Always valid unless overridden. MoleculeContainer.IsValid fails if any molecule returns
        /// false.
        /// </summary>
        public virtual bool IsValid()
        {
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, args);
            }
        }
        #endregion //INotifyPropertyChanged

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        { }
        
        StateEnum _currentState;
        protected bool _IsActivated;
        protected IUIServices _uiServices;

        public enum NeedsToExistEnum
        {
            YES, NO, CONDITIONAL, BIDI, JOB_STATUS
        }

        /// <summary>
        /// stateId is not consulted, so every state notification this listener receives overwrites
        /// CurrentState.
        /// </summary>
        public virtual void OnStateChanged(string stateId, StateEnum eState)
        {
            CurrentState = eState;
        }
    }
}

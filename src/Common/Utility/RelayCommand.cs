namespace Obrefen.Printers.Extensions.Common.Utility
{
    using System;
    using System.Linq;

    using System.Windows.Input;

    /// <summary>
    /// A basic command that runs the Action specified in the constructor.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Members

#pragma warning disable 67
        private event EventHandler _CanExecuteChanged;
#pragma warning restore 67

        private readonly Action<object> _execute;
        private Predicate<object> _canExecute;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {

        }

        /// <summary>
        /// Replacing the predicate does not raise CanExecuteChanged. Call RaiseCanExecuteChanged
        /// afterwards so bound controls re-query it. Passing null makes the command always
        /// executable.
        /// </summary>
        public void SetCanExecute(Predicate<object> canExecute)
        {
            _canExecute = canExecute;
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only the action is required. A null predicate means CanExecute always returns true.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// The default EventHandler used when an ICommand derivative is instantiated.  
        /// Each ICommand most likely will need to overrides this method with any updated logic
        /// around when the command can execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // A handler that is already subscribed is ignored, so double subscription still
                // gives one notification per raise.
                if (_CanExecuteChanged == null || !_CanExecuteChanged.GetInvocationList().Contains(value))
                {
                    _CanExecuteChanged += value;
                }
            }

            remove
            {
                _CanExecuteChanged -= value;
            }
        }

        /// <summary>
        /// Raises CanExecuteChanged so the framework knows the command has its CanExecute changed.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (_CanExecuteChanged != null)
            {
                // Passes null instead of EventArgs.Empty, so handlers must not dereference the
                // args.
                _CanExecuteChanged(this, null);
            }
        }

        public void Execute(object parameter)
        {
            // Does not consult CanExecute. Direct callers bypass the predicate.
            _execute(parameter);
        }

        #endregion
    }
}

/*
 * Integer-valued feature that keeps its current value inside an inclusive range and reports
 * changes through CurrentValueChanged. The first assignment that is not rejected also fixes the
 * initial value, and later assignments never change it.
 */
using System;
using System.Linq;

using Obrefen.Printers.Extensions.Common.Model.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    internal class VMIntegerFeature : IVoyagerFeature
    {
        /// <summary>
        /// Inclusive lower and upper bounds, in Item1 and Item2. The parameterless constructor uses
        /// the full int range, so it accepts every value.
        /// </summary>
        private Tuple<int, int> _capabilities;
        private int             _currentValue;
        private EventHandler    _CurrentValueChanged;
        private int?            _initialValue;

        public event EventHandler CurrentValueChanged
        {
            add
            {
                // A handler already in the invocation list is not added again, so it runs at most
                // once per change.
                if (_CurrentValueChanged == null || !(_CurrentValueChanged.GetInvocationList().Contains(value)))
                {
                    _CurrentValueChanged += value;
                }
            }
            remove
            {
                _CurrentValueChanged -= value;
            }
        }

        public VMIntegerFeature()
        {
            _capabilities = new Tuple<int, int>(int.MinValue, int.MaxValue);
       }

        public VMIntegerFeature(Tuple<int, int> capabilities)
        {
            _capabilities = capabilities;
       }

        public int CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // Example with range (1, 10): setting 5 stores it and raises the event, while
                // setting 20 is ignored. If 20 was the first assignment, the initial value also
                // stays unset. Setting the value it already holds raises nothing but can still
                // record the initial value, for example a first assignment of 0.
                if (_currentValue != value)
                {
                    if (!IsValid(value))
                        return;

                    _currentValue = value;
                    OnCurrentValueChanged(EventArgs.Empty);
                }

                if (!_initialValue.HasValue)
                {
                    _initialValue = value;
                }
            }
        }

        public int InitialValue
        {
            get
            {
                // Reads as 0 while no assignment has been recorded.
                return _initialValue.HasValue ? (int)_initialValue : 0;
            }
        }

        public Tuple<int, int> Capabilities
        {
            get
            {
                return _capabilities;
            }
        }

        private void OnCurrentValueChanged(EventArgs eventArgs)
        {
            if (_CurrentValueChanged != null)
            {
                _CurrentValueChanged(this, eventArgs);
            }
        }

        private bool IsValid(int value)
        {
            if (value < Capabilities.Item1 || value > Capabilities.Item2)
            {
                return false;
            }

            return true;
        }
    }
}

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Obrefen.Printers.Extensions.Common.Data;
    using Obrefen.Printers.Extensions.Common.Utility;
    using System.Collections.Generic;

    /// <summary>
    /// A plain label tile with no data binding. It only follows its state id or read-only flag.
    /// </summary>
    class TextMolecule : MoleculeBase
    {
        public TextMolecule(TextMoleculeData data, IUIServices uiServices)
            :base(uiServices)
        {
            _data = data;
        }

        /// <summary>
        /// Called by the Builder once all the molecules have been constructed 
		/// and connected to their parent and siblings. If this function is called
		/// then we want to learn about state changes for the presentations.
        /// </summary>
        public override void BuildUI()
        {
            // Registers inside the null-tile check, so repeated BuildUI calls register only once.
            if (_tile == null)
            {
                _tile = _uiServices.GetPresentationProvider().CreateTextTile(_data, _uiServices);

                 // If this molecule maintains its own state, then register for state change events for this state.
                if (_data.StateId != null)
                {
                     _uiServices.GetStateManager().AddListener(_data.StateId, this);
                }
             }
        }
		
		/// <summary>
        /// Called when this Molecule is added to a MoleculeLayout and later activated
        /// </summary>
        public override void Activate()
        {
           // Applies the current state at once. Without a state id, only read-only tiles are
           // changed.
           if (_data.StateId != null)
            {
                OnStateChanged(_data.StateId, _uiServices.GetStateManager().GetStateForId(_data.StateId));
            }
            else if (IsReadOnly())
            {
                _tile.IsEnabled = false;
                _tile.IsHidden = false;
            }
        }
		
		/// <summary>
        /// Called when this Molecule is removed from a MoleculeLayout
        /// </summary>
        public override void Deactivate()
        {
        }

        public override NeedsToExistEnum NeedsToExist()
        {
            // Always CONDITIONAL, whatever the data; this molecule never decides on its own.
            return NeedsToExistEnum.CONDITIONAL;
        }
		
		/// <summary>
        /// Called when state contorl changes
        /// </summary>
        /// <param name="stateId"></param>
        /// <param name="eState"></param>
        public override void OnStateChanged(string stateId, StateEnum eState)
        {
            base.OnStateChanged(stateId, eState);

            // DISABLED shows the tile greyed out. HIDDEN hides it but leaves it enabled. Any other
            // state falls back to the read-only flag.
            if (eState == StateEnum.DISABLED)
            {
                _tile.IsEnabled = false;
                _tile.IsHidden = false;
            }
            else if (eState == StateEnum.HIDDEN)
            {
                _tile.IsEnabled = true;
                _tile.IsHidden = true;
            }
            else
            {
                if (IsReadOnly())
                {
                    _tile.IsEnabled = false;
                    _tile.IsHidden = false;
                }
                else
                {
                    _tile.IsEnabled = true;
                    _tile.IsHidden = false;
                }
            }
        }

        /// <summary>
        /// Get the tiles of molecule
        /// </summary>
        public override List<ITile> GetTiles()
        {
            this.BuildUI();
            List<ITile> tileList = new List<ITile>();
            tileList.Add(_tile);
            return tileList;
        }

        #region MemberVariables
        /// <summary>
        /// Molecule data and viewing behaviours
        /// </summary>
        TextMoleculeData _data = null;

        /// <summary>
        /// In charge of communications with Views below this Molecular implementation
        /// </summary>
        ITextTile _tile = null;
        #endregion MemberVariables
    }
}

/*
 * Shows one string data-model feature as a password tile. The constructor creates an inactive
 * string binding for the feature named in the data, and NeedsToExist offers the molecule only when
 * that binding is supported. BuildUI asks the presentation provider for a single tile that wraps
 * the data and binding, creating it once. Activate and Deactivate switch the binding on and off,
 * and OnDispose releases it.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules
{
	internal class PasswordMolecule : MoleculeBase
	{
		#region Variables
		private PasswordMoleculeData _data;
		private IPasswordTile _tile;
		private StringFeatureDataBinding _passwordDataBinding;
		#endregion

		#region Constructor
        public PasswordMolecule(PasswordMoleculeData data, IUIServices uiServices)
            : base(uiServices)
		{
			_data = data;

			// create binding objects, not activated yet - binding objects mediate between UI and data model
			_passwordDataBinding = new StringFeatureDataBinding(data.Feature, null, _uiServices);
		}

		public override NeedsToExistEnum NeedsToExist()
		{
			if (!_passwordDataBinding.IsSupported())
				return NeedsToExistEnum.NO;

			return NeedsToExistEnum.YES;
		}

		public override void BuildUI()
		{
			// The null check means BuildUI creates the tile only once, so GetTiles can call it on
			// every request and still return the same tile.
			if (_tile == null)
			{
				// get hold of presentation provider object which creates tiles for the binding objects
				var presentationProvider = _uiServices.GetPresentationProvider() as IVMPresentationProvider;
				_tile = presentationProvider.CreatePasswordTile(_data, _passwordDataBinding, _uiServices);
			}
		}

		public override void Activate()
		{
			_passwordDataBinding.Activate();

			// The tile must exist by now, so BuildUI or GetTiles has to run before Activate.
			_tile.Activate();

		}

		public override void Deactivate()
		{
			_passwordDataBinding.Deactivate();
        }

        public override bool IsValid()
        {
            // Before the tile is built the molecule counts as valid; after that, validity is
            // whatever the tile reports.
            return _tile == null || _tile.GetIsValid();
        }

		public override List<ITile> GetTiles()
		{
            BuildUI();
            List<ITile> ret = new List<ITile>();
            ret.Add(_tile);
            return ret;
		}

		protected override void OnDispose()
		{
			_passwordDataBinding.Dispose();
		}
		#endregion
	}
}

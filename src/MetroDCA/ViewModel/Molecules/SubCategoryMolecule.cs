/*
 * Trims a list of sub-categories to those the device can offer and shows the rest as one
 * sub-category tile. The constructor removes unusable entries from the data's Categories list in
 * place. After that, NeedsToExist only checks whether any entries remain, and BuildUI builds the
 * tile from the trimmed list. Activate and Deactivate do nothing, and GetTiles builds the tile
 * when needed and returns it as the only entry.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;
using System.Linq;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules
{
	internal class SubCategoryMolecule : MoleculeBase
	{
		#region Variables
		private SubCategoryMoleculeData _data;
		private ISubCategoryTile _tile;
		#endregion

		#region Constructor
		public SubCategoryMolecule(SubCategoryMoleculeData data, IUIServices uiServices)
			: base(uiServices)
		{
			_data = data;
			AdjustDataBasedOnCapabilities(); //removing the subcategories based on capabilities
		}
		#endregion
		private void AdjustDataBasedOnCapabilities() 
		{
			//removing the subcategories based on capabilities
			List<SubCategoryData> toBeRemovedFromData = new List<SubCategoryData>();
			bool featureCheck = false;
			int usableFeatureCount = 0;
			bool isValueSupported = false;
			List<ValueEnum> optionList;

			foreach (var category in _data.Categories)
			{
				// A category with an empty NeedsToExistFeatures list skips every check below, so
				// it is never removed.
				if (category.NeedsToExistFeatures.Count > 0)
				{
					featureCheck = false;
					
					// Check to see if any of the features is supported
					foreach (var dataitem in category.NeedsToExistFeatures)
					{
						// One supported feature is enough to keep the category. The loop does not
						// stop at the first match, but the result is the same.
						if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(dataitem))
							featureCheck = true;
					}

					// None supported, so put in removal vector
					if (featureCheck == false)
						toBeRemovedFromData.Add(category);
					else
					{
					switch (category.Type)
					{
						// These five types need nothing beyond the any-feature check above. Types
						// not named in the switch are kept as well.
						case SubCategoryType.PAPER_ATTRIBUTE:
							break;
						case SubCategoryType.BOOKLET_CREATION:
							break;
						case SubCategoryType.PAGES_PER_SHEET:
							break;
						case SubCategoryType.ORIENTATION:
							break;
						case SubCategoryType.ADVANCED_FINISHING:
							break;
						case SubCategoryType.PAPER_TRAY:
							// For paper trays, at least one item must be supported
							if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(new FeatureIdentifierClr(FeatureEnum.FEAT_INPUT_TRAY)))
								break;
							
							// This runs only when the input-tray feature itself is unsupported,
							// whichever of the category's own features passed the check above.
							toBeRemovedFromData.Add(category);
							break;
						case SubCategoryType.LOADED_STOCK:
							// For Loaded Stock, need to turn off for tandem
							if (_uiServices.GetStatusProvider().GetBidiState() != DeviceStatusDataSource.BidiState.NEVER_REPORTED)
								break;

							// This runs only when the bidi state is NEVER_REPORTED.
							toBeRemovedFromData.Add(category);
							break;
						case SubCategoryType.MULTIPLE_FINISHING:
							// For Multiple Finishing, at least two finishing features must be usable
							usableFeatureCount = 0;
							foreach(var dataitem in category.NeedsToExistFeatures)
							{
								if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(dataitem) == true)
								{
									// Each supported feature counts once, except the fold feature.
									// The fold feature counts only if its capabilities include one
									// of the two half-sheet Z-fold values.
									if(dataitem.GetLeafFeatureEnum() == FeatureEnum.FEAT_FINISHING_FOLD)
									{
										// This is reset for each fold feature, so a match from an
										// earlier feature cannot carry over.
										isValueSupported = false;
										optionList = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(dataitem).GetCapabilities();
										foreach(var option in optionList)
										{
											switch(option)
											{
													case ValueEnum.VAL_FIN_ZFOLD_HALFSHEET_LB:
													case ValueEnum.VAL_FIN_ZFOLD_HALFSHEET_RB:
														isValueSupported = true;
														break;
											}
										}
										if(isValueSupported)
										{
											usableFeatureCount++;
										}
									}
									else
									{
										usableFeatureCount++;
									}
								}
							}
							// For example, with supported staple and fold features where fold
							// offers neither half-sheet value, the count is 1 and the category is
							// removed.
							if(usableFeatureCount < 2)
							{
								toBeRemovedFromData.Add(category);
							}
							break;
					}
					}
				}
			}

			foreach (var category in toBeRemovedFromData)
			{
				// Removals are collected and applied here, after the loop, because Categories was
				// being enumerated above.
				_data.Categories.Remove(category);
            }
        }

		#region Molecule state
		public override NeedsToExistEnum NeedsToExist()
		{
			// Since the trimming happened in the constructor, an empty list here means every
			// category was removed or none were given.
			if (0 < _data.Categories.Count)
				return NeedsToExistEnum.YES;

			return NeedsToExistEnum.NO;
		}

		public override void BuildUI()
		{
			if (_tile == null)
			{
				// get hold of presentation provider object which creates tiles for the binding objects
				var presentationProvider = _uiServices.GetPresentationProvider() as IVMPresentationProvider;
				_tile = presentationProvider.CreateSubCategoryTile(_data, _uiServices);
			}
		}

		public override void Activate() { }

		public override void Deactivate() { }
		#endregion

		public override List<ITile> GetTiles()
		{
			// BuildUI creates the tile only on the first call, so repeated calls return a list
			// holding the same tile.
			BuildUI();
            List<ITile> ret = new List<ITile>();
            ret.Add(_tile);
			return ret;
		}
	}
}

using System;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using ValueEnum = ObbeNo.DataModelIdsClr.ValueEnum;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
	/// <summary>
	/// Keeps page layout (N-up), booklet on/off, booklet finishing and a UI-only booklet finishing
	/// feature in step. Layout VAL_UNSPECIFIED is the marker for "booklet on". It also supplies the
	/// crease labels for StringRequest.BOOKLET_FOLD.
	/// </summary>
	public class VMBookletNupHandler : IUIHandler, IDisposable, IStringRequestHandler
	{
		#region Variables
		protected IUIServices _uiServices;
		protected IOptionFeatureManager _layoutFeatureManager;
		protected IOptionFeatureManager _bookletFeatureManager;
		protected IOptionFeatureManager _bookletFinishingFeatureManager;
		protected IOptionFeatureManager _uiBookletFinishingFeatureManager;
		protected IFeatureManagerProvider _featureManagerProvider;
				
		// This variable store a copy off the original values when UiBookletFinishing and Layout are overriden 
		// in order to rollback to previous state when there is an error.
		private ValueEnum _previousUiBookletFinishingValueForRollback = ValueEnum.VAL_UNSPECIFIED;
		
		protected List<OptionWithStateCS> _uiBookletFeatureOptionsWithState;

		protected EventHandler _layoutChangedEventHandler;
		protected EventHandler _bookletFinishingChangedEventHandler;
		protected EventHandler _dataModelFeatureStateChangedEventHandler;
		protected EventHandler _uiBookletFinishingChangedEventHandler;

		protected bool _isBookletFinishingSupported;
		#endregion

		#region Constructor
		public VMBookletNupHandler(IUIServices uiServices)
		{
			_uiServices = uiServices;
		}
		#endregion

		#region Event Handlers
		private void Layout_CurrentValueChanged(object sender, EventArgs e)
		{
			ValueEnum currentValue = _layoutFeatureManager.GetCurrentValue();
			
			// VAL_UNSPECIFIED is the value booklet writes into layout, so only a real N-up choice
			// turns booklet off. Reacting to the marker would undo the booklet that just set it.
			if (currentValue != ValueEnum.VAL_UNSPECIFIED)
			{
				// turn off booklet if on and reset booklet finishing value
				_bookletFeatureManager.SetCurrentValue(ValueEnum.VAL_BOOKLET_OFF);

				if (_isBookletFinishingSupported)
				{
					if (_bookletFinishingFeatureManager.GetCurrentValue() == ValueEnum.VAL_FINISHING_BOOKLET_NONE)
					{
						//To make sure that the N-up selection resets the booklet finishing value.
						//Implicit call to reset booklet finishing value .
						BookletFinishing_CurrentValueChanged(null, null);

					}
					else
					{
						// This will also cause booklet to turn off & booklet finishing value to be
						// set to VAL_FINISHING_BOOKLET_NONE
						_bookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
					}

					//either changes the StringRequest or force an ValueChange event(which implicitly fired the Ui Booklet Finishing value change function and changes the UI elements.)
				}
				else
				{
					//To make sure that the Booklet UI binding is reset to None.
					_uiBookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
				}
			}
		}

		private void BookletFinishing_CurrentValueChanged(object sender, EventArgs e)
		{
			ValueEnum bookletFinishingCurrentValue = _bookletFinishingFeatureManager.GetCurrentValue();

			if (bookletFinishingCurrentValue != ValueEnum.VAL_UNSPECIFIED)
			{
				// The UI mirror is updated before the booklet and layout cascade, so UI and data
				// model agree when the cascade runs.
				_uiBookletFinishingFeatureManager.SetCurrentValue(bookletFinishingCurrentValue);
				HandleBookletFinishingCurrentValueChange(bookletFinishingCurrentValue);
			}
			else
			{
				// Finishing has no value. A UI value other than VAL_UNSPECIFIED means the user had
				// a real choice, so it is reset to NONE.
				if (_uiBookletFinishingFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
			{
				//To ensure proper UI and validation message only when Layout is selected to # from initial state
					_uiBookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
					//Updating the Model for validation.
					HandleBookletFinishingCurrentValueChange(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
				}
				else
				{
					//Updating the Model for validation.
					HandleBookletFinishingCurrentValueChange(ValueEnum.VAL_UNSPECIFIED);
				}
			}
		}

		// Restores the previous UI booklet finishing value when booklet is turned back on
		private void _bookletFeatureManager_CurrentValueChanged(object sender, EventArgs e)
		{
			ValueEnum bookletCurrentValue = _bookletFeatureManager.GetCurrentValue();
			ValueEnum uiBookletFinishingCurrentValue = _uiBookletFinishingFeatureManager.GetCurrentValue();

			// Turning booklet back on while the UI shows NONE restores the last finishing choice.
			// If none was ever saved, this writes VAL_UNSPECIFIED.
			if (bookletCurrentValue == ValueEnum.VAL_BOOKLET_ON &&
				uiBookletFinishingCurrentValue == ValueEnum.VAL_FINISHING_BOOKLET_NONE)
			{
				_uiBookletFinishingFeatureManager.SetCurrentValue(_previousUiBookletFinishingValueForRollback);
			}
		}

		// Handles the Configuration value for Fold & Fold Staple when the Booklet Finishing gets restricted
		private void _bookletFeatureManager_RestrictedStateChanged(object sender, EventArgs e)
		{
			// A restriction arriving while the UI shows "booklet, no finishing" forces NONE. If
			// layout still carries the booklet marker, it returns to 1-up.
			if (_bookletFeatureManager.IsRestricted() && _uiBookletFinishingFeatureManager.GetCurrentValue() == ValueEnum.VAL_UNSPECIFIED)
			{
				_uiBookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
				HandleBookletFinishingCurrentValueChange(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
			}
			// The override list is rebuilt on every restriction change, not only in the case
			// above.
			DataModelFeature_StateChanged(sender, e);
		}

		private void UiBookletFinishing_CurrentValueChanged(object sender, EventArgs e)
		{
			ValueEnum uiBookletFinishingCurrentValue = _uiBookletFinishingFeatureManager.GetCurrentValue();
			// With a real finishing feature, the UI value is forwarded to it, and its change
			// handler drives the booklet and layout cascade. Otherwise the cascade runs here.
			if(_isBookletFinishingSupported)
			{
				// This case comes when Uibookletfinishing option is restricted due to Simple mode
				if (uiBookletFinishingCurrentValue == ValueEnum.VAL_UNSPECIFIED && _bookletFinishingFeatureManager.IsRestricted())
				{
					// VAL_UNSPECIFIED is not written into a restricted finishing feature.
					HandleBookletFinishingCurrentValueChange(ValueEnum.VAL_UNSPECIFIED);
				}
				else
				{
					//When Simple mode is active with worldwide setting, booklet finishing option is disabled
					_bookletFinishingFeatureManager.SetCurrentValue(uiBookletFinishingCurrentValue);
				}
			}
			else
			{
				HandleBookletFinishingCurrentValueChange(uiBookletFinishingCurrentValue);
			}

		}

		/// <summary>
		/// Every value except NONE means booklet on, including VAL_UNSPECIFIED ("booklet, no
		/// finishing"). NONE means booklet off.
		/// </summary>
		private void HandleBookletFinishingCurrentValueChange(ValueEnum eBookletFinishing)
		{
			if (eBookletFinishing != ValueEnum.VAL_FINISHING_BOOKLET_NONE)
			{
				_bookletFeatureManager.SetCurrentValue(ValueEnum.VAL_BOOKLET_ON);

				// Booklet enables EV_VALUE_UNSPECIFIED on Layout
				_layoutFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);

				// save value for rollback purposes eg: if change to Layout is rejected
				_previousUiBookletFinishingValueForRollback = eBookletFinishing;
			}
			else
			{
				// Layout is restored to 1-up only when booklet had cleared it. An N-up value the
				// user just picked is left alone.
				if (_layoutFeatureManager.GetCurrentValue() == ValueEnum.VAL_UNSPECIFIED)
				{ 
					_layoutFeatureManager.SetCurrentValue(ValueEnum.VAL_PAGE_LAYOUT_NUP_1);
				}
			}
		}

		#region Speical Handling for UI Booklet Finishing
		
		/**
         * Keeps track of state changes in the BookletFeature
         * Updates the UIBookletFinishing state appropriately.
         **/
		private void DataModelFeature_StateChanged(object sender, EventArgs e)
		{
			UpdateUiBookletFeatureStates();
		}

		/**
         * To manage BookletFinishing states better,
         * this will create a different set of states.
         * 
         * EV_VALUE_UNSPECIFIED     - Used for NONE states in the UI
         * EV_BOOKLET_NONE          - Used to indicate that the filter needs to be restricted
         * EV_FINISHING_BI_NONE     - Used to indicate that the filter needs to be restricted
         * EV_FINISHING_BI_FOLD     - MapsDirectlyTo EV_FINISHING_BI_FOLD
         * EV_FINISHING_BI_PUNCH    - MapsDirectlyTo EV_FINISHING_BI_PUNCH
         **/
		private void UpdateUiBookletFeatureStates()
		{
			// The list is rebuilt from scratch and handed over as the complete override set, so no
			// earlier state survives.
			_uiBookletFeatureOptionsWithState = new List<OptionWithStateCS>();

			// None always defaults to unrestriced, since we do not want to add a none once a restrict state is set.
			bool restricted = false;
			// NONE is never restricted, so the user can always leave booklet.
			_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_FINISHING_BOOKLET_NONE, restricted));

			// Booklet Off always follows the state of Booklet ON
			if (_bookletFeatureManager.IsRestricted())
			{
				restricted = true;
			}
			else
			{
				restricted = IsValueRestricted(ValueEnum.VAL_BOOKLET_ON, _bookletFeatureManager);
			}
			// In the UI, VAL_UNSPECIFIED stands for "booklet on, no finishing" and takes the
			// restriction of VAL_BOOKLET_ON.
			_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_UNSPECIFIED, restricted));

			if (_bookletFinishingFeatureManager != null && _bookletFinishingFeatureManager.IsSupported())
			// Booklet Fold - Only supports EV_FINISHING_BI_FOLD
			{
				if (_bookletFinishingFeatureManager.IsRestricted())
				{
					restricted = true;
					_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_FINISHING_BOOKLET_FOLD, restricted));
					_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_FINISHING_BOOKLET_FOLD_STAPLE, restricted));
				}
				else
				{
					restricted = IsValueRestricted(ValueEnum.VAL_FINISHING_BOOKLET_FOLD, _bookletFinishingFeatureManager);
					_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_FINISHING_BOOKLET_FOLD, restricted));

					restricted = IsValueRestricted(ValueEnum.VAL_FINISHING_BOOKLET_FOLD_STAPLE, _bookletFinishingFeatureManager);
					_uiBookletFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_FINISHING_BOOKLET_FOLD_STAPLE, restricted));

				}
			}

			_uiBookletFinishingFeatureManager.SetValueStateOverrides(_uiBookletFeatureOptionsWithState);
		}

		/**
         * Helper to see if a specific value is restricted.
         **/
		private bool IsValueRestricted(ValueEnum value, IOptionFeatureManager featureManager)
		{
			// The first matching entry wins. A value that is not listed counts as unrestricted.
			List<OptionWithStateCS> optionStates = featureManager.GetOptionsWithState();
			foreach (var state in optionStates)
			{
				if (state.Value == value)
				{
					return state.IsRestricted;
				}
			}

			// Not Found, default to false.
			return false;
		}
		#endregion

		#endregion

		#region IUIHandler interface
		/// <summary>
		/// Returns false, and registers no handlers, when booklet is unsupported or offers only one
		/// capability. In that case the other managers stay null.
		/// </summary>
		public virtual bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
		{
			_featureManagerProvider = featureManagerProvider;
			// get feature managers
			var featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_BOOKLET);
			// Feature managers come from _uiServices. The featureManagerProvider argument is only
			// used later for display strings.
			_bookletFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);

			// if booklet creation not supported then no need to add Layout or finishing
			if (_bookletFeatureManager == null || !_bookletFeatureManager.IsSupported() ||
				_bookletFeatureManager.GetCapabilities().Count == 1) return false;

			var layoutFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_PAGE_LAYOUT);
			_layoutFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(layoutFeatureIdentifier);

			var bookletFinishingFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_BOOKLET);
			_bookletFinishingFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(bookletFinishingFeatureIdentifier);

			_isBookletFinishingSupported = (_bookletFinishingFeatureManager != null && _bookletFinishingFeatureManager.IsSupported());

			List<ValueEnum> validOptions = new List<ValueEnum>();
			validOptions.Add(ValueEnum.VAL_UNSPECIFIED);

			// Filtering is off, so booklet can write the VAL_UNSPECIFIED marker into layout even
			// though it is not a printer capability.
			sourceDataIntegrator.AddOptionsAsSupported(layoutFeatureIdentifier, validOptions /*options needed here*/,
													  false /*enable filtering*/);

			var uiBookletFinishingValue = ValueEnum.VAL_FINISHING_BOOKLET_NONE;

			List<ValueEnum> optionList;

			if (_isBookletFinishingSupported)
			{
				optionList = _bookletFinishingFeatureManager.GetCapabilities();
				// This list doubles as the option list of the UI feature registered below. Here
				// that is the capabilities plus NONE.
				validOptions = new List<ValueEnum>(optionList);
				validOptions.Add(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
				sourceDataIntegrator.AddOptionsAsSupported(bookletFinishingFeatureIdentifier, validOptions, true);
			}
			else
			{
				// Without a finishing feature, the UI offers only "booklet, no finishing"
				// (VAL_UNSPECIFIED) and NONE (booklet off).
				validOptions = new List<ValueEnum>();
				validOptions.Add(ValueEnum.VAL_UNSPECIFIED);
				validOptions.Add(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
			}

			// check to see if booklet is set at start up
			if (_bookletFeatureManager.GetCurrentValue() == ValueEnum.VAL_BOOKLET_OFF)
			{
				// there is a result set where booklet is off but booklet finishing is configured
				// when bfm executes, it always sets finishing to VAL_FINISHING_BI_NONE if booklet is turned off
				// so in Data model this is ok but in VM need to make sure finishing is none if booklet is off
				if (_isBookletFinishingSupported)
				{
					_bookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_BOOKLET_NONE);
				}
			}
			else
			{
				// Booklet is already on, so layout gets the booklet marker.
				_layoutFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);

				if (_isBookletFinishingSupported)
				{
					uiBookletFinishingValue = _bookletFinishingFeatureManager.GetCurrentValue();
				}
				else
				{
					uiBookletFinishingValue = ValueEnum.VAL_UNSPECIFIED;
				}
			}

			// special handling for bookletfinishing - provide extra 'Fold' option in UI
			featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_BOOKLET_FINISHING);
			// The default and the on-disk marker are the same value, taken from the startup state
			// computed above.
			sourceDataIntegrator.AddOptionFeatureAsSupported(featureIdentifier, validOptions, /* options needed here */
															uiBookletFinishingValue /*default value*/,
															uiBookletFinishingValue /*marker on disk value*/,
															false /*enable filtering*/,
															true /*prompt for user binding*/ );

			// This manager exists only after the feature has been added above.
			_uiBookletFinishingFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);

			// event handlers
			_layoutChangedEventHandler = Layout_CurrentValueChanged;
			_layoutFeatureManager.CurrentValueChanged += _layoutChangedEventHandler;

			_dataModelFeatureStateChangedEventHandler = DataModelFeature_StateChanged;

			if (_isBookletFinishingSupported)
			{
				_bookletFinishingChangedEventHandler = BookletFinishing_CurrentValueChanged;
				_bookletFinishingFeatureManager.CurrentValueChanged += _bookletFinishingChangedEventHandler;

				_bookletFinishingFeatureManager.ValueStatesChanged += _dataModelFeatureStateChangedEventHandler;
				_bookletFinishingFeatureManager.RestrictedStateChanged += _dataModelFeatureStateChangedEventHandler;
			}


			// Register for State Overrides from BookletFeature
			_bookletFeatureManager.ValueStatesChanged += _dataModelFeatureStateChangedEventHandler;
			// A booklet restriction change has its own handler. That handler may force NONE before
			// rebuilding the overrides.
			_bookletFeatureManager.RestrictedStateChanged += _bookletFeatureManager_RestrictedStateChanged;
			_bookletFeatureManager.CurrentValueChanged += _bookletFeatureManager_CurrentValueChanged;

			// The initial overrides are built before the UI change handler is attached, so
			// building them triggers no finishing writes.
			UpdateUiBookletFeatureStates();

			_uiBookletFinishingChangedEventHandler = UiBookletFinishing_CurrentValueChanged;
			_uiBookletFinishingFeatureManager.CurrentValueChanged += _uiBookletFinishingChangedEventHandler;

			// Register our own StringRequestHandler to filter 'Fold' requests
			_uiServices.GetStringRequestManager().RegisterStringRequestHandler(StringRequest.BOOKLET_FOLD, this);

			return true;
		}
		#endregion

		#region IStringRequestHandler interface
		/// <summary>
		/// This overload has no feature or value to go on, so the request is reported as not
		/// handled.
		/// </summary>
		public bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData)
		{
			return false;
		}

		public bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData, FeatureIdentifierClr feature, ValueEnum value, DisplayContext context)
		{
			// We are really only expecting StringRequest.BOOKLET_FOLD here
			ObrefenDebug.ToastAssert((stringData.Request == StringRequest.BOOKLET_FOLD), "expecting stringData.REquest to be BOOKLET_FOLD");

			// for the fold value, there's a special string requests handler, which influences the contextual
			// string request values used when filling up the Booklet Finishing Option group
			// that's why here we have come to the special handling for UI booklet finishing

			if (stringData.Request == StringRequest.BOOKLET_FOLD)
			{
				var profileStackerManager = _featureManagerProvider.GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_DEV_INSTALLABLE_OUTPUT_DELIVERY_UNIT));

				// Crease labels are used only when the installed output delivery unit is
				// VAL_OUTPUT_DELIVERY_UNIT_TYPE_SB_BK. Otherwise the base string is used.
				if (profileStackerManager != null && profileStackerManager.IsSupported() &&
					profileStackerManager.GetCurrentValue() == ValueEnum.VAL_OUTPUT_DELIVERY_UNIT_TYPE_SB_BK)
				{
					if (value == ValueEnum.VAL_FINISHING_BOOKLET_FOLD)
					{
						stringData.SetDisplayString(stringRequestManager.LoadString("IDS_BOOKLET_CREASE", true));
						return true;
					}
					if (value == ValueEnum.VAL_FINISHING_BOOKLET_FOLD_STAPLE)
					{
						stringData.SetDisplayString(stringRequestManager.LoadString("IDS_BOOKLET_CREASE_AND_STAPLE", true));
						return true;
					}

					//Keeping the generic catch-all display string request " Crease". This will be overwritten by "Fold" wherever appropriate
					if (value == ValueEnum.VAL_UI_FINISHING_BI_FOLD || value == ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO)
					{
						stringData.SetDisplayString(stringRequestManager.LoadString("IDS_CREASE", true));
						return true;
					}
				}

				// Every BOOKLET_FOLD request is reported as handled, falling back to its base
				// string.
				stringData.SetDisplayString(stringRequestManager.LoadString(stringData.BaseString, true));
				return true;
			}
			return false;
		}
		#endregion

		public void Dispose()
		{

		}
	}
}

using System.Collections.Generic;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Application;
using Obrefen.Printers.Extensions.Common.Molecules;
using Windows.ApplicationModel.Resources;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// Note - Advanced Finishing is treated special.
    /// For normal features we only have sup/unsup option pairs - along with X/Ys. 
    /// But in case of AF we have about 12 options and they must be pretty much treated independent of any customized X/Ys text -
    /// because that will be too many combinations. Hence we special case AF
    /// </summary>
    class VMAdvancedFinishingSummaryTile : VMStandardSummaryTile
    {
        // this will track individual item support flags - which may not map directy to UI atttribute enums
        private bool _isStapleSupported = false;
        private bool _isPunchSupported = false;
        private bool _isFoldSupported = false;

        // this is used to get XYZ strings needed to do custom assembly
        private ResourceLoader _resourceLoader = new ResourceLoader("TextResources");


        #region Constructor
        /// <summary>
        /// Hands everything to the base class; the only extra state is the field initializers
        /// above.
        /// </summary>
        public VMAdvancedFinishingSummaryTile(SummaryMoleculeData data,
                                                    Dictionary<FeatureEnum, DataBindingBase> dataBindings,
                                                    IViewModelServices viewModelServices,
                                                    VMPresentationProvider presentationProvider)
            : base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }
        #endregion

        #region Initialization
        /// <summary>
        /// All special - we built label via strinng-id-template, not as summaryData in data-model
        /// </summary>
        protected override void InitializeSummary()
        {
            // The label string is resolved through the string request manager first, so
            // DisplayString is filled in before it is copied to Label.
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.SummaryData.Label);
            this.Label = _data.SummaryData.Label.DisplayString;

            Line1 = new SummaryLineItem(null);
            Line2 = new SummaryLineItem(null);
            Line3 = new SummaryLineItem(null);
            Line4 = new SummaryLineItem(null);
            Line5 = new SummaryLineItem(null);

            // note - there is no fixed pattern observed in how F=0 or F=1 is used to represent feature in UI - hence do each feature separately
            foreach (SummaryItemData item in _data.SummaryData.SummaryItems)
            {
                // The binding is looked up by the item's leaf feature, so any summary item whose
                // leaf feature has no binding on this tile is skipped entirely.
                FeatureEnum feature = item.Feature.GetLeafFeatureEnum();
                DataBindingBase binding = GetBindingForFeature(feature);

                // valid feature supported on this tile
                if (binding != null)
                {
                    // A skipped item neither triggers later updates nor sets a support flag, so a
                    // missing binding also keeps its group's "no ..." line collapsed.
                    binding.PropertyChanged += (Feature_PropertyChanged);
                    SetSupportFlagForFeature(feature);

                    if (feature == FeatureEnum.FEAT_FINISHING_FOLD)
                    {
                        // fold is treated special - always on line 3
                        Line3 = new SummaryLineItem(item);
                    }
                }
            }

            // The first render uses the same pair of calls as Feature_PropertyChanged, so the tile
            // looks the same before and after any change event.
            UpdateSummaryLines();
            UpdateSummaryImageBasedOnCurrentValues();
        }

        /// <summary>
        /// This is generally called after user finished editing on a child page in Group2 - such as finishing subpage - we get a feature-PropertyChanged
        /// for the feature changed and we then re-update the summary. any interactions do an update even if no change (e.g., edit then press cancel) just to ensure
        /// that summary is right
        /// 
        /// Note - we can get an update/change event on a feature that is represented by this tile but not one that we display in summary - used to drive selection of another feature.
        /// in that case we still want to drive UI update.
        /// 
        /// for example - fold is a setting parallel to STFN/PUNCH settings - but we at times want to use STFN.Position feature to fold. and STFN shows an *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        override protected void Feature_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This rebuilds on every property name, not only on value changes, so a change to one
            // feature can alter lines that belong to other features.
            UpdateSummaryLines();
            UpdateSummaryImageBasedOnCurrentValues();
        }

        /// <summary>
        /// Its special for AF
        /// </summary>
        protected override void UpdateSummaryImageBasedOnCurrentValues()
        {
            // Without an advanced-finishing binding the method returns before SetSummaryImage, so
            // the tile keeps whatever image it already had.
            DataBindingBase dataBinding = GetBindingForFeature(FeatureEnum.FEAT_UI_ADVANCED_FINISHING);
            if (dataBinding == null)
            {
                return;
            }

            OptionFeatureDataBinding bindingOption = dataBinding as OptionFeatureDataBinding;
            // The binding is read as an option binding; its current value alone picks the image,
            // except in the fold and multiple cases.
            ValueEnum enumValue = bindingOption.CurrentValue;

            ImageData img = null;

            // Each single staple or punch value maps to one fixed image file, and every case
            // except fold creates a new ImageData.
            switch (enumValue)
            {
                case ValueEnum.VAL_UI_FINISHING_1_STAPLE:
                    img = new ImageData();
                    img.Source = "Finishing_St1.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_2_STAPLES:
                    img = new ImageData();
                    img.Source = "Finishing_St2.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_4_STAPLES:
                    img = new ImageData();
                    img.Source = "Finishing_St4.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE:
                    img = new ImageData();
                    img.Source = "Finishing_StC.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH:
                    img = new ImageData();
                    img.Source = "Finishing_Hp2.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH:
                    img = new ImageData();
                    img.Source = "Finishing_Hp3.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH:
                    img = new ImageData();
                    img.Source = "Finishing_Hp4.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_FOLD:
                    SummaryItemWithOptionsData foldItem = this.Line3.Data as SummaryItemWithOptionsData;
                    bindingOption = GetBindingForFeature(FeatureEnum.FEAT_FINISHING_FOLD) as OptionFeatureDataBinding;
                    img = FindOptionImage(bindingOption.CurrentValue, foldItem.Options);
                    break;

                case ValueEnum.VAL_UI_FINISHING_COIL_PUNCH:
                    img = new ImageData();
                    img.Source = "Finishing_HpC.png";
                    break;

                case ValueEnum.VAL_UI_FINISHING_MULTIPLE:
                    // go through each combo to see if it is supported
                    bool staple = false;
                    bool punch = false;
                    bool fold = false;
                    // The multiple image depends on which groups have a specified value, meaning a
                    // value other than VAL_UNSPECIFIED. For example, 2 staples plus 3-hole punch
                    // with fold unspecified gives staple=true, punch=true, fold=false, which
                    // selects the staple-punch image.
                    img = new ImageData();

                    // Using |= makes any one staple variant enough; the four checks can run in any
                    // order with the same result.
                    staple |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_1_STAPLE);
                    staple |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_2_STAPLES);
                    staple |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_4_STAPLES);
                    staple |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE);

                    punch |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH);
                    punch |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH);
                    punch |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH);

                    // Fold is a single feature, so this flag is just the fold binding's specified
                    // test.
                    fold |= IsFeatureSpecified(FeatureEnum.FEAT_FINISHING_FOLD);

                    if (staple)
                    {
                        if (punch)
                        {
                            if (fold)
                            {
                                // stple/punch/fold
                                img.Source = "Finishing_MultiFin_StHpFld.png";
                            }
                            else
                            {
                                img.Source = "Finishing_MultiFin_StHp.png";
                            }
                        }
                        else
                        {
                            // Staple without punch takes this image whether or not fold is
                            // specified.
                            img.Source = "Finishing_MultiFin_StFld.png";
                        }
                    }
                    else
                    {
                        // When no staple is specified, this image is used whatever the punch and
                        // fold flags are.
                        img.Source = "Finishing_MultiFin_HpFld.png";
                    }

                    break;

                // An unspecified advanced-finishing value shows the printer-default image.
                case ValueEnum.VAL_UNSPECIFIED:
                    img = new ImageData();
                    img.Source = "2SidedPrinting_PrinterDefault.png";
                    break;

                // Every value not listed above, booklet among them, shows the no-finishing image.
                default:
                    img = new ImageData();
                    img.Source = "Finishing_NoFinishing.png";
                    break;
            }

            // The chosen image goes to the base class, with null as the second argument.
            SetSummaryImage(img, null);
        }

        /// <summary>
        /// With AF - this is a little harder to determine dis-abled - 
        /// Basically return normal summary state if any of the options has value and is not restricted
        /// </summary>
        public override void SetSummaryState()
        {
            // The tile starts out disabled. It becomes Normal only if at least one option other
            // than unspecified, multiple or booklet is unrestricted. For example, if only the
            // 2-staples option is unrestricted, the tile is Normal. If every concrete option is
            // restricted, it is Disabled even when the unspecified option is available.
            bool enabled = false;

            OptionFeatureDataBinding binding = GetBindingForFeature(FeatureEnum.FEAT_UI_ADVANCED_FINISHING) as OptionFeatureDataBinding;
            foreach (OptionWithStateCS option in binding.ValueStates)
            {
                if (option.Value != ValueEnum.VAL_UNSPECIFIED && option.Value != ValueEnum.VAL_UI_FINISHING_MULTIPLE &&
                      option.Value != ValueEnum.VAL_UI_FINISHING_BOOKLET && !option.IsRestricted)
                {
                    enabled = true;
                    break;
                }
            }

            if (!enabled)
            {
                SetSummaryState("Disabled");
            }
            else
            {
                SetSummaryState("Normal");
            }
        }
        #endregion

        #region Feature Support
        /// <summary>
        /// set a basic feature supported flag - this will determine UI switching
        /// 
        /// Note the X/Y/Z semantics for AF UI is not followed blindly
        /// </summary>
        private void SetSupportFlagForFeature(FeatureEnum eFeature)
        {
            // Each concrete finishing feature marks its group. Any other feature changes nothing,
            // and repeated calls are harmless because the flags are never cleared.
            switch (eFeature)
            {
                case FeatureEnum.FEAT_FINISHING_1_STAPLE:
                case FeatureEnum.FEAT_FINISHING_CENTER_STAPLE:
                case FeatureEnum.FEAT_FINISHING_2_STAPLES:
                case FeatureEnum.FEAT_FINISHING_4_STAPLES:
                    _isStapleSupported = true;
                    break;

                case FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH:
                case FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH:
                case FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH:
                    _isPunchSupported = true;
                    break;

                case FeatureEnum.FEAT_FINISHING_FOLD:
                    _isFoldSupported = true;
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region Update UI
        /// <summary>
        /// update each line based on assembly pattern. similar to UpdateSummaryImageBasedOnCurrentValues
        /// </summary>
        private void UpdateSummaryLines()
        {
            // redundant same for all
            UpdateSummaryLine(Line5, _standardSummaryMoleculeControl.Line5Text, "", false);

            // first switch on main value to see which template to constr
            OptionFeatureDataBinding dataBinding = GetBindingForFeature(FeatureEnum.FEAT_UI_ADVANCED_FINISHING) as OptionFeatureDataBinding;
            // Every case writes Line1 through Line4, and Line5 was already cleared above, so no
            // text from the previous value survives a switch to a new template.
            switch (dataBinding.CurrentValue)
            {
                case ValueEnum.VAL_UI_FINISHING_1_STAPLE:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_ONE", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_2_STAPLES:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_TWO", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_4_STAPLES:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_FOUR", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_CENTER_STAPLE", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_2_HOLE", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_3_HOLE", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_4_HOLE", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_FOLD:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);

                    OptionFeatureDataBinding foldBinding = (GetBindingForFeature(FeatureEnum.FEAT_FINISHING_FOLD) as OptionFeatureDataBinding);
                    string foldString = GetSummaryDisplayStringFromSummaryLineItemData(Line3, foldBinding.CurrentValue,
                                        GetBindingForFeature(FeatureEnum.FEAT_FINISHING_FOLD) as OptionFeatureDataBinding);
                    Line3.DisplayString = foldString;
                    // Both the line item and its text block are forced visible here, regardless of
                    // _isFoldSupported, because a fold value has been chosen.
                    Line3.ItemVisibility = Visibility.Visible;
                    _standardSummaryMoleculeControl.Line3Text.Visibility = Visibility.Visible;
                    break;

                case ValueEnum.VAL_UI_FINISHING_COIL_PUNCH:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "", false);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "", false);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "", false);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "IDS_COIL_PUNCH", true);
                    break;

                case ValueEnum.VAL_UNSPECIFIED:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_PRINTER_DEFAULT", true);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "", false);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "", false);
                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    break;

                case ValueEnum.VAL_UI_FINISHING_MULTIPLE:
                    // Each group (staple, punch, fold) fills its own line from its first specified
                    // feature and adds one to actualCount when it finds one.
                    int actualCount = 0;

                    bool stapleFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_1_STAPLE, Line1,
                                                     _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_ONE");
                    if (!stapleFlag)
                    {
                        stapleFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_2_STAPLES, Line1,
                                                     _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_TWO");
                    }
                    if (!stapleFlag)
                    {
                        stapleFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_4_STAPLES, Line1,
                                                     _standardSummaryMoleculeControl.Line1Text, "IDS_STAPLE_FOUR");
                    }
                    if (!stapleFlag)
                    {
                        stapleFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, Line1,
                                                     _standardSummaryMoleculeControl.Line1Text, "IDS_CENTER_STAPLE");
                    }
                    if (!stapleFlag)
                    {
                        UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    }

                    if (stapleFlag)
                    {
                        ++actualCount;
                    }

                    bool punchFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, Line2,
                                                    _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_2_HOLE");
                    if (!punchFlag)
                    {
                        punchFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, Line2,
                                                     _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_3_HOLE");
                    }
                    if (!punchFlag)
                    {
                        punchFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, Line2,
                                                     _standardSummaryMoleculeControl.Line2Text, "IDS_PUNCH_4_HOLE");
                    }
                    if (!punchFlag)
                    {
                        UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    }

                    if (punchFlag)
                    {
                        ++actualCount;
                    }

                    // Any specified fold value shows the fixed IDS_Z_FOLD_HALF string, whichever
                    // fold option is actually selected.
                    bool foldFlag = UpdateSummaryLineForFeature(FeatureEnum.FEAT_FINISHING_FOLD, Line3,
                                                                _standardSummaryMoleculeControl.Line3Text, "IDS_Z_FOLD_HALF");
                    if (!foldFlag)
                    {
                        UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);
                    }
                    if (foldFlag)
                    {
                        ++actualCount;
                    }

                    UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);

                    if (actualCount > 1)
                    {
                        UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_MULTIPLE_FINISHING", true);
                        UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "", false);
                        UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "", false);
                    }

                    break;

                // The default case covers no finishing and other values. Each "no ..." line is
                // shown only for groups that exist on the tile.
                default:
                    UpdateSummaryLine(Line1, _standardSummaryMoleculeControl.Line1Text, "IDS_NO_STAPLING", _isStapleSupported);
                    UpdateSummaryLine(Line2, _standardSummaryMoleculeControl.Line2Text, "IDS_NO_PUNCHING", _isPunchSupported);
                    UpdateSummaryLine(Line3, _standardSummaryMoleculeControl.Line3Text, "IDS_NO_FOLDING", _isFoldSupported);

                    if (_isStapleSupported || _isPunchSupported || _isFoldSupported)
                    {
                        UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "", false);
                    }
                    else
                    {
                        UpdateSummaryLine(Line4, _standardSummaryMoleculeControl.Line4Text, "IDS_NO_FINISHING", true);
                    }
                    break;
            }
        }

        /// <summary>
        /// special version of UpdateSummaryLine where we want to grey out a tile if the binding is unsupported
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="lineItem"></param>
        /// <param name="textBlock"></param>
        /// <param name="stringId"></param>
        private bool UpdateSummaryLineForFeature(FeatureEnum eFeature, SummaryLineItem lineItem, TextBlock textBlock, string stringId)
        {
            // Returns true only when the feature has a binding and its value is specified; in that
            // case the line is written and made visible. Otherwise nothing is written, so the
            // caller can try the next feature or fall back to a "no ..." line.
            DataBindingBase dataBinding = GetBindingForFeature(eFeature);
            if (dataBinding != null)
            {
                OptionFeatureDataBinding binding = dataBinding as OptionFeatureDataBinding;
                if (binding.CurrentValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    UpdateSummaryLine(lineItem, textBlock, stringId, true);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// just set the text / state of line
        /// </summary>
        /// <param name="lineItem"></param>
        /// <param name="textBlock"></param>
        /// <param name="stringId"></param>
        /// <param name="supportTest"></param>
        protected void UpdateSummaryLine(SummaryLineItem lineItem, TextBlock textBlock, string stringId, bool supportTest)
        {
            if (lineItem != null)
            {
                // An empty id gives an empty string without asking the resource loader. Visibility
                // is applied to the line item and to its text block together.
                lineItem.DisplayString = (stringId == "") ? "" : _resourceLoader.GetString(stringId);
                // When lineItem is null, nothing changes, including the text block's visibility.
                lineItem.ItemVisibility = supportTest ? Visibility.Visible : Visibility.Collapsed;
                textBlock.Visibility = supportTest ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        #region Utility
        private bool IsFeatureSpecified(FeatureEnum feature)
        {
            // Uses the same specified test as UpdateSummaryLineForFeature but writes nothing. A
            // feature with no binding on this tile counts as unspecified.
            DataBindingBase dataBinding = GetBindingForFeature(feature);
            if (dataBinding != null)
            {
                OptionFeatureDataBinding binding = dataBinding as OptionFeatureDataBinding;
                return (binding.CurrentValue != ValueEnum.VAL_UNSPECIFIED);
            }
            return false;
        }
        #endregion
    }
}

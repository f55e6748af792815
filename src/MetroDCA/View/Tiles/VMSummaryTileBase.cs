using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using ObbeNo.DataModelIdsClr;
using System.ComponentModel;
using Windows.UI.Xaml.Media;
using Obrefen.Printers.Extensions.Common.Molecules;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Input;
using Windows.Devices.Input;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml.Media.Imaging;
using System.Resources;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Core;
using Windows.Foundation;
using System.Threading.Tasks;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Windows.UI;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles.Enums;


namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// Parent object that exists on the main molecule and contains all design needed elements to create a summary tile with drop down capibilities
    /// </summary>
    public abstract class VMSummaryTileBase : VMTileBase
    {

        #region Variables

        /// <summary>
        /// Keeps track if the tile is in a closing state
        /// </summary>
        protected bool _closing = false;

        /// <summary>
        /// Keeps track if the tile is in an opening state
        /// </summary>
        protected bool _opening = false;

        /// <summary>
        /// Current drop down arrow image
        /// </summary>
        private BitmapImage _arrowImage = null;

        /// <summary>
        /// Keeps track of the height of the drop down extension
        /// </summary>
        protected double _extensionHeight = 0;

        /// <summary>
        /// Keeps track of the NEW height of the drop down extension when resized
        /// </summary>
        protected double _resizeHeight = 0;

        /// <summary>
        /// Keeps track if the tile has been clicked to eliminate the possibility for additional clicks being registered on the tile
        /// </summary>
        protected bool _clicked = false;

        /// <summary>
        /// the managing ViewModel object for the actual data
        /// </summary>
        protected SummaryMoleculeData _data = null;

        /// <summary>
        /// Data bindings available to the tile by feature
        /// </summary>
        protected Dictionary<FeatureEnum, DataBindingBase> _dataBindings;

        /// <summary>
        /// Provider used to build the drop down extension
        /// </summary>
        protected VMPresentationProvider _presentationProvider;

        /// <summary>
        /// Keeps track of the user control parent of this molecule
        /// </summary>
        public StackPanel _extensionPanelParent = null;

        /// <summary>
        /// Keeps track of the object that holds the extension for accessing purposes
        /// </summary>
        public StackPanel _extensionPanel = null;
        

        #region Storyboards
        /// <summary>
        /// Keeps track of the open extension animation
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard _showExtension = null;

        /// <summary>
        /// Keeps track of the open extension animation when animations are disabled
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard _showExtensionNoAnimation = null;

        /// <summary>
        /// Keeps track of the close extension animation
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard _hideExtension = null;

        /// <summary>
        /// Keeps track of the close extension animation when animations are disabled
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard _hideExtensionNoAnimation = null;

        /// <summary>
        /// Storyboard used to resize with animations
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard _resizeStoryboard = null;

        /// <summary>
        /// Contains the storyboard to resize the extension panel with no animations
        /// </summary>
        protected Windows.UI.Xaml.Media.Animation.Storyboard resizeStoryboardNoAnimation = null;

        #endregion Storyboards

        /// <summary>
        /// Contains a reference to the open SubCategory if there is only one to avoid any unnecessary resizing / redraw
        /// </summary>
        protected VMSubCategoryTemplate _singleOpenSubCategory = null;

        /// <summary>
        /// Contains the ammount of subCategories are in the extension panel for opening capabilities
        /// </summary>
        protected int _numberOfSubCategories = 0;

        /// <summary>
        /// Extension container that holds things such as LFRX, SplitListBox etc.
        /// </summary>
        protected TileContainerBase _extension = null;

        /// <summary>
        /// Keeps track of the molecule design control object
        /// </summary>
        protected VMSummaryTemplate _summaryMoleculeControl = null;

        /// <summary>
        /// Key that keeps track of the current state the summary molecule is in
        /// </summary>
        protected SummaryState _currentState = SummaryState.NORMAL;

        /// <summary>
        /// Keeps track of whether animations are disabled in the system settings
        /// </summary>
        protected bool _noAnimations;

        /// <summary>
        /// Keeps track of whether the tile is closed
        /// </summary>
        protected bool _isClosed = true;

        /// <summary>
        /// Keeps track of whether the tile is enabled
        /// </summary>
        protected bool _isEnabled = true;

        /// <summary>
        /// Keeps track of all the list boxes in the extension panel
        /// </summary>
        protected List<VMListBoxTemplate> _listBoxChildrenList = new List<VMListBoxTemplate>();

        /// <summary>
        /// Keeps track of all the imageRequests thta the tile is listening to
        /// </summary>
        protected List<ImageRequest> _imageRequestsListenedFor = new List<ImageRequest>();

        /// <summary>
        /// Keeps track of all the tiles in the extension that has more than one possibility to check if they're enabled or not
        /// </summary>
        protected List<object> _allTiles = new List<object>();

        /// <summary>
        /// Keeps track of all the subCategory tiles in the extension panel
        /// </summary>
        protected List<VMSubCategoryTemplate> _subCategoryChildren = new List<VMSubCategoryTemplate>();
        #endregion

        #region Contructor, destructor

        /// <summary>
        /// SumaryTile object constructor that allows CommonLayer to create a VM_Base level access for any classes that inherit from SummaryTile
        /// </summary>
        /// <param name="data">The summary molecule data that the tile presents</param>
        /// <param name="dataBindings">The data bindings available to the tile by feature</param>
        /// <param name="viewModelServices">A reference passed to the Constructor that allows Common Layer prototypes to access methods in MetroDCA to create View_Model objects</param>
        /// <param name="presentationProvider">The provider used to build the drop down extension</param>
        public VMSummaryTileBase(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(viewModelServices)
        {
            // Only stores references. Nothing is built until BuildUI runs.
            this._data = data;
            this._dataBindings = dataBindings;
            this._presentationProvider = presentationProvider;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the open closed state of the tile
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return this._isClosed;
            }

            set
            {
                this._isClosed = value;
            }
        }

        /// <summary>
        /// Gets the closing state of the tile
        /// </summary>
        public bool Closing
        {
            get
            {
                return this._closing;
            }

            set
            {
                this._closing = value;
            }
        }

        /// <summary>
        /// Gets the open state of the tile
        /// </summary>
        public bool Opening
        {
            get
            {
                return this._opening;
            }

            set
            {
                this._opening = value;
            }
        }
        /// <summary>
        /// Gets the ArrowImage State
        /// </summary>
        public BitmapImage ArrowImage
        {
            get
            {
                return _arrowImage;
            }

            protected set
            {
                if (_arrowImage != value)
                {
                    _arrowImage = value;
                    OnPropertyChanged("ArrowImage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Enable State for a Summary Tile
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the height of the drop down extension
        /// </summary>
        public double ExtensionHeight
        {
            get { return _extensionHeight; }
            protected set
            {
                if (_extensionHeight != value)
                {
                    _extensionHeight = value;
                    OnPropertyChanged("ExtensionHeight");
                }
            }
        }

        /// <summary>
        /// Gets the resized height of the drop down extension
        /// </summary>
        public double ResizeHeight
        {
            get
            {
                return _resizeHeight;
            }
            protected set
            {
                if (_resizeHeight != value)
                {
                    _resizeHeight = value;
                    OnPropertyChanged("ResizeHeight");
                }
            }
        }

        /// <summary>
        /// Gets the more clicked
        /// </summary>
        public bool Clicked
        {
            get
            {
                return _clicked;
            }
            // Clicked raises no change notification. It only guards the click handlers and
            // CloseAsync.
            set
            {
                _clicked = value;
            }
        }

        #endregion

        #region Public members

        /// <summary>
        /// Sets up the common items for a SummaryMolecule
        /// </summary>
        public virtual void BuildUI()
        {

            // DataContext must be this tile. The release handlers and
            // CloseOpenSummaryMoleculesAsync identify the owning summary through it.
            _summaryMoleculeControl = new VMSummaryTemplate();
            _summaryMoleculeControl.DataContext = this;

            CreateSummaryContents();

            //Apply data context and styles to the general summary control
            _extensionPanelParent = _summaryMoleculeControl.TemplateStackPanel2;
            _extensionPanelParent.LayoutUpdated += ExtensionPanelParentLayoutUpdated;

            _extensionPanel = _summaryMoleculeControl.TemplateStackPanel4;

            //Reference all the storyboards
            _showExtension = _extensionPanelParent.Resources["showExtensionStoryboard"] as Storyboard;
            // Animated and non-animated storyboards share the same Completed handlers, so the
            // flags clear the same way whichever runs. Each resource must exist in the panel's
            // resources, or the subscription throws.
            _showExtension.Completed += showExtension_Completed;

            _hideExtension = _extensionPanelParent.Resources["hideExtensionStoryboard"] as Storyboard;
            _hideExtension.Completed += hideExtension_Completed;

            // The resize storyboards get no Completed handler, so resizing never touches the open,
            // close or click flags.
            _resizeStoryboard = _extensionPanelParent.Resources["resizeExtensionStoryboard"] as Storyboard;

            // No animation storyboards
            _showExtensionNoAnimation = _extensionPanelParent.Resources["showExtensionNoAnimationStoryboard"] as Storyboard;
            _showExtensionNoAnimation.Completed += showExtension_Completed;

            _hideExtensionNoAnimation = _extensionPanelParent.Resources["hideExtensionNoAnimationStoryboard"] as Storyboard;
            _hideExtensionNoAnimation.Completed += hideExtension_Completed;

            resizeStoryboardNoAnimation = _extensionPanelParent.Resources["resizeExtensionNoAnimationStoryboard"] as Storyboard;

            #region Add the events to the tile

            _summaryMoleculeControl.TemplateButton.PointerPressed += TemplatePointerPressed;
            _summaryMoleculeControl.TemplateButton.Click += TemplatePointerReleased;

            _summaryMoleculeControl.TemplateGrid.PointerPressed += TemplatePointerPressed;
            _summaryMoleculeControl.TemplateGrid.PointerReleased += TemplatePointerReleased;
            _summaryMoleculeControl.TemplateGrid.PointerEntered += TemplatePointerEntered;
            _summaryMoleculeControl.TemplateGrid.PointerExited += TemplatePointerExited;
            #endregion Add the events to the tile


            // The extension is built only while the panel has no children.
            if (_extensionPanel.Children.Count == 0)
            {
                // When ExtendPresentation returns null, nothing is added and the child lists keep
                // their initial empty values.
                _extension = _presentationProvider.ExtendPresentation(_viewModelServices.GetActionCenter(), _data.SummaryData.SummaryContainer);
                if (_extension != null)
                {
                    _extensionPanel.Children.Add(_extension);
                }

                if (_extensionPanel.Children.Count != 0)
                {
                    _subCategoryChildren = AllChildren<VMSubCategoryTemplate>(_extensionPanel, null);
                    _numberOfSubCategories = _subCategoryChildren.Count;

                    // With exactly one sub-category, it is remembered so showExtension_Completed
                    // can open it automatically.
                    if (_subCategoryChildren.Count == 1)
                    {
                        _singleOpenSubCategory = _subCategoryChildren[0];
                    }

                    _listBoxChildrenList = AllChildren<VMListBoxTemplate>(_extensionPanel, null);


                    // The visual tree is walked depth first with each parent before its children,
                    // so a VMSingleColumnContainer comes before the controls inside it.
                    List<UserControl> treeChildren = AllChildren<UserControl>(_extensionPanel, null);
                    // Every control after the first gets a 10 pixel top margin. When a
                    // VMSingleColumnContainer is in the list, the first two are left alone.
                    // Example: [SubCategory, ListBox, Combo] spaces ListBox and Combo, while
                    // [SingleColumnContainer, ListBox, Combo] spaces only Combo.
                    for (int i = 0; i < treeChildren.Count; i++)
                    {
                        Thickness border = new Thickness(0, 10, 0, 0);
                        if (!treeChildren.Exists((UserControl child) => child is VMSingleColumnContainer) && i > 0)
                        {
                            if (treeChildren[i] is VMSubCategoryTemplate)
                                (treeChildren[i] as VMSubCategoryTemplate).SubCategoryMainGrid.Margin = border;
                            if (treeChildren[i] is VMListBoxTemplate)
                                (treeChildren[i] as VMListBoxTemplate).ListBoxGrid.Margin = border;
                            if (treeChildren[i] is VMComboTemplate)
                                (treeChildren[i] as VMComboTemplate).ComboGrid.Margin = border;
                            if (treeChildren[i] is VMBoxedComboTemplate)
                                (treeChildren[i] as VMBoxedComboTemplate).BoxedComboGrid.Margin = border;

                        }
                        else if (treeChildren.Exists((UserControl child) => child is VMSingleColumnContainer) && i > 1)
                        {
                            if (treeChildren[i] is VMSubCategoryTemplate)
                                (treeChildren[i] as VMSubCategoryTemplate).SubCategoryMainGrid.Margin = border;
                            if (treeChildren[i] is VMListBoxTemplate)
                                (treeChildren[i] as VMListBoxTemplate).ListBoxGrid.Margin = border;
                            if (treeChildren[i] is VMComboTemplate)
                                (treeChildren[i] as VMComboTemplate).ComboGrid.Margin = border;
                            if (treeChildren[i] is VMBoxedComboTemplate)
                                (treeChildren[i] as VMBoxedComboTemplate).BoxedComboGrid.Margin = border;

                        }
                    }

                    // Collected before InitializeSummary so subclasses can already use the child
                    // tiles.
                    _allTiles = GetAllChildTiles(treeChildren);
                }
            }

            // Runs after the extension is built, but before child events are wired and the first
            // state is computed.
            InitializeSummary();


            // VMTileBase children report IsEnabled changes to tile_PropertyChanged.
            // SubCategoryData children get a back reference to this summary instead.
            foreach (object child in _allTiles)
            {
                if (child is VMTileBase)
                {
                    (child as VMTileBase).PropertyChanged += new PropertyChangedEventHandler(tile_PropertyChanged);
                }
                else if (child is SubCategoryData)
                {
                    (child as SubCategoryData).Summary = this;
                }
            }

            // The first state is computed only after the child tiles are hooked up.
            SetSummaryState();

            // _isSummaryOpen starts true, so this call with false always loads the closed arrow
            // image.
            SetArrowImage(false);

            #region Disable Animations

            UISettings uiSettings = new UISettings();

            // Read once per BuildUI. A later change to the system animation setting takes effect
            // only when the tile is built again.
            _noAnimations = !uiSettings.AnimationsEnabled;

            
            #endregion Disable Animations

            // The control joins the shared panel last, once fully wired. Sibling summaries find it
            // through this panel.
            _panel.Children.Add(_summaryMoleculeControl);

        }

        public void tile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change in any child's enabled state refreshes every sub-category, then recomputes
            // the summary state from all children.
            if (e.PropertyName == "IsEnabled")
            {
                foreach (VMSubCategoryTemplate subCategory in _subCategoryChildren)
                {
                    subCategory.SubCategoryData.SubCategoryTile.SetSubCategoryState(subCategory.SubCategoryData);
                }
                SetSummaryState();
            }
        }

        /// <summary>
        /// Close and open tiles
        /// </summary>
        public async void CloseAsync()
        {
            // Visibility is read on the calling thread before dispatching. A tile whose extension
            // is collapsed is left untouched.
            if (_extensionPanelParent.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                // The close runs on the UI thread. Callers cannot await this async void method, so
                // CloseOpenSummaryMoleculesAsync polls IsClosed instead.
                await _summaryMoleculeControl.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal,
                new Windows.UI.Core.DispatchedHandler(() =>
                {
                    // Blocks clicks on this tile until hideExtension_Completed clears the flag.
                    Clicked = true;
                    if (_noAnimations)
                    {
                        _hideExtensionNoAnimation.Begin();
                    }
                    else
                    {
                        _hideExtension.Begin();
                    }
                    // Closing stays true until the hide storyboard completes. The pointer enter
                    // and exit handlers and sibling tiles wait on this flag.
                    Closing = true;
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Normal", false);
                    SetArrowImage(false);
                    _currentState = SummaryState.NORMAL;
                }));
            }
            
        }

        
        /// <summary>
        /// Executes the proper resize for a summary tiles inner contents
        /// </summary>
        /// <param name="resizeHeight">New Height to resize to</param>
        public void ResizeSummary(double resizeHeight, ResizeType resizeType)
        {

            // Set first, because UpdateListBoxChildrenResizeHeights copies ResizeHeight into each
            // list box tile.
            ResizeHeight = resizeHeight;

            UpdateListBoxChildrenResizeHeights();

            // With animations off, the instant storyboard runs and the animated one is skipped.
            if (_noAnimations)
            {
                resizeStoryboardNoAnimation.Begin();
                return;
            }

            _resizeStoryboard.Begin();
        }



        /// <summary>
        /// Used to Set the Summary State based on whether a tile is enabled or not
        /// </summary>
        public virtual void SetSummaryState()
        {

            // allDisabled stays true only if no tracked child is enabled. The first enabled child
            // ends the scan.
            bool allDisabled = true;
            bool noOptions = true;
            int enabledItemsCount = 0;

            // Captured before the loop because the option tile count is compared with _allTiles
            // below.
            List<object> allOptionTiles = _allTiles.Where(tile => tile is VMOptionTileBase).ToList();

            foreach (object child in _allTiles)
            {
                // Option tiles are checked before the VMTileBase branch, so an option tile that is
                // also a VMTileBase is judged by IsControlEnabled.
                if (child is VMOptionTileBase)
                {
                    VMOptionTileBase childOption = child as VMOptionTileBase;
                    if (childOption != null)
                    {
                        noOptions = false;
                        if (childOption.IsControlEnabled)
                        {
                            allDisabled = false;
                            break;
                        }
                    }
                }
                else if (child is VMTileBase)
                {
                    VMTileBase childTile = child as VMTileBase;
                    if (childTile != null)
                    {
                        noOptions = false;
                        if (childTile.IsEnabled)
                        {
                            allDisabled = false;
                            break;
                        }
                    }
                }
                else if (child is SubCategoryData)
                {
                    SubCategoryData childCategory = child as SubCategoryData;
                    if (childCategory != null)
                    {
                        noOptions = false;
                        if (childCategory.IsEnabled)
                        {
                            allDisabled = false;
                            break;
                        }
                    }
                }
            }

            // With no option tiles, tiles or sub-categories, this first check does not grey the
            // summary.
            if (noOptions)
            {
                allDisabled = false;
            }

            if (allDisabled)
            {
                SetSummaryState("Disabled");
                return;
            }

            // The summary is also greyed when every tracked child is an option tile and the
            // enabled options add up to exactly the option tile count. For example, two tiles with
            // one usable choice each give 2 == 2.
            enabledItemsCount = CountEnabledOptions(allOptionTiles);

            if (enabledItemsCount == allOptionTiles.Count && allOptionTiles.Count == _allTiles.Count)
            {
                SetSummaryState("Disabled");
                return;
            }

            SetSummaryState("Normal");
        }

        #endregion

        #region Private members

        /// <summary>
        /// Updates the extension panel height of the Summary Control,
        /// will occur everytime a layout update or rendering occurs attached to the parent (Might seem excessive but required to keep UG in sync)
        /// </summary>
        private void ExtensionPanelParentLayoutUpdated(object sender, object e)
        {
            // Zero height, as when the panel is collapsed, is ignored so ExtensionHeight keeps the
            // last measured height. LayoutUpdated fires often, and the setter raises a change only
            // when the value differs.
            if (_extensionPanelParent.ActualHeight != 0)
            {
                ExtensionHeight = _extensionPanelParent.ActualHeight;
            }
        }

        /// <summary>
        /// PointerReleased event that allows a summary tile to respond to a pressed and released event
        /// </summary>
        private void TemplatePointerReleased(object sender, RoutedEventArgs e)
        {
            // Both the button Click and the grid PointerReleased route here. This guard drops a
            // further release while an open or close is still running.
            if (Clicked)
            {
                return;
            }

            #region Certification Pass Fix
            // Allows these event to only apply to the selected tile,
            // not every instance of the molecule
            if (_currentState != SummaryState.DISABLED && _currentState != SummaryState.INACTIVE)
            {
                // Clicked is set here and cleared only when the show or hide storyboard completes.
                Clicked = true;
                // The button sits three parents below the VMSummaryTemplate. If the template's
                // nesting changes, a cast in this chain yields null and the next member access
                // throws a NullReferenceException.
                if (sender is FrameworkElement
                && ((((sender as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as VMSummaryTemplate).DataContext == this)
                {
                    
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Released", false);
                    SetArrowImage(true);
                    _currentState = SummaryState.RELEASED;
                    if (_extensionPanelParent.Visibility == Visibility.Collapsed)
                    {
                        //if other tiles are closing, wait until they closed and then open up.
                        Opening = true;
                        // Not awaited. The method returns at once and shows the extension only
                        // after open siblings have closed.
                        CloseOpenSummaryMoleculesAsync();
                    }
                    // If the tile is in an open state, close it
                    else if (_extensionPanelParent.Visibility == Visibility.Visible)
                    {
                        if (_noAnimations)
                        {
                            _hideExtensionNoAnimation.Begin();
                        }
                        else
                        {
                            _hideExtension.Begin();
                        }
                        Closing = true;
                        VisualStateManager.GoToState(_summaryMoleculeControl, "Normal", false);
                        SetArrowImage(false);
                    }
                    
                }
            }
            #endregion Certification Pass Fix
        }

        /// <summary>
        /// PointerReleased event that allows a summary tile to respond to a pressed and released event
        /// </summary>
        private void TemplatePointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (Clicked)
            {
                // The ignored release is marked handled so it does not route further up the tree.
                e.Handled = true;
                return;
            }

            #region Certification Pass Fix
            // Allows these event to only apply to the selected tile,
            // not every instance of the molecule
            if (_currentState != SummaryState.DISABLED && _currentState != SummaryState.INACTIVE)
            {
                Clicked = true;
                // The grid sits four parents below the VMSummaryTemplate, one more than the
                // button. A change to the template's nesting must be matched in both release
                // handlers.
                if (sender is FrameworkElement
                && (((((sender as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as VMSummaryTemplate).DataContext == this)
                {

                    VisualStateManager.GoToState(_summaryMoleculeControl, "Released", false);
                    SetArrowImage(true);
                    _currentState = SummaryState.RELEASED;
                    if (_extensionPanelParent.Visibility == Visibility.Collapsed)
                    {

                        //if other tiles are closing, wait until they closed and then open up.
                        Opening = true;
                        // Not awaited. The method returns at once and shows the extension only
                        // after open siblings have closed.
                        CloseOpenSummaryMoleculesAsync();
                    }
                    // If the tile is in an open state, close it
                    else if (_extensionPanelParent.Visibility == Visibility.Visible)
                    {
                        if (_noAnimations)
                        {
                            _hideExtensionNoAnimation.Begin();
                        }
                        else
                        {
                            _hideExtension.Begin();
                        }
                        Closing = true;
                        VisualStateManager.GoToState(_summaryMoleculeControl, "Normal", false);
                        SetArrowImage(false);
                    }

                }
            }
            #endregion Certification Pass Fix
        }

        /// <summary>
        /// Handler for the press behavior of the summary molecule
        /// </summary>
        private void TemplatePointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Allows these event to only apply to the selected tile,
            // not every instance of the molecule
            if (_currentState != SummaryState.DISABLED && _currentState != SummaryState.INACTIVE)
            {
                // Pressing only changes the visual state. Opening and closing happen on release.
                VisualStateManager.GoToState(_summaryMoleculeControl, "PressedOrRolloverWithoutExtension", false);
                _currentState = SummaryState.PRESSED_OR_ROLLOVER_WITHOUT_EXTENSION;
            }
        }

        /// <summary>
        /// Handler for the press behavior of the summary molecule
        /// </summary>
        private void TemplatePointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // Allows these event to only apply to the selected tile,
            // not every instance of the molecule
            if (_currentState != SummaryState.DISABLED && _currentState != SummaryState.INACTIVE)
            {
                // If the summary molecule has its content collapsed the server group should enter the PRESSED_OR_ROLLOVER State Mappings
                if (_extensionPanelParent.Visibility == Visibility.Collapsed && !Closing && !Opening)
                {
                    // Reached only when no open or close is under way, so a running animation
                    // keeps its visual state.
                    VisualStateManager.GoToState(_summaryMoleculeControl, "PressedOrRolloverWithoutExtension", false);
                    _currentState = SummaryState.PRESSED_OR_ROLLOVER_WITHOUT_EXTENSION;
                    SetArrowImage(false);
                }
                // If the summary molecule has its content expanded the server group should enter the ROLLOVER_WITH_EXTENSION State Mappings
                if (_extensionPanelParent.Visibility == Visibility.Visible && !Closing && !Opening)
                {
                    VisualStateManager.GoToState(_summaryMoleculeControl, "RolloverWithExtension", false);
                    _currentState = SummaryState.ROLLOVER_WITH_EXTENSION;
                    SetArrowImage(true);
                }
            }
        }

        /// <summary>
        /// Handler for the exit behavior of the summary molecule
        /// </summary>
        private void TemplatePointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Allows these event to only apply to the selected tile,
            // not every instance of the molecule
            if (_currentState != SummaryState.DISABLED && _currentState != SummaryState.INACTIVE)
            {
                // If the summary molecule has its content collapsed the server group should enter the NORMAL State Mappings
                if (_extensionPanelParent.Visibility == Visibility.Collapsed && !Closing && !Opening)
                {
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Normal", false);
                    SetArrowImage(false);
                    _currentState = SummaryState.NORMAL;
                }

                // If the summary molecule has its content expanded the server group should remain in the PRESSED State Mappings
                if (_extensionPanelParent.Visibility == Visibility.Visible && !Closing && !Opening)
                {
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Released", false);
                    SetArrowImage(true);
                    _currentState = SummaryState.RELEASED;
                }

                // Pointer captures on the grid are released on every exit while the tile is
                // active.
                _summaryMoleculeControl.TemplateGrid.ReleasePointerCaptures();
            }
        }

        /// <summary>
        /// When the tile closes collapse the dop down extension
        /// </summary>
        private void hideExtension_Completed(object sender, object e)
        {
            // Collapsing only on completion lets the hide animation play on the still-visible
            // panel.
            _extensionPanelParent.Visibility = Visibility.Collapsed;
            Closing = false;
            Clicked = false;
            IsClosed = true;
        }

        /// <summary>
        /// When the tile opens up the dropdown extension
        /// </summary>
        private void showExtension_Completed(object sender, object e)
        {
            // Clearing Opening releases any sibling waiting in CloseOpenSummaryMoleculesAsync, and
            // clearing Clicked accepts clicks again.
            Opening = false;
            Clicked = false;

            // Re-sends each list box's current selection to its tile once the panel is open.
            // SelectedItem must be an OptionItem or the cast throws.
            foreach (VMListBoxTemplate listBoxChild in _listBoxChildrenList)
            {
                ListBox listBox = listBoxChild.TemplateListBox;
                VMListBoxTile dataContext = listBoxChild.DataContext as VMListBoxTile;
                if (listBox.Items.Count != 0 && listBox.SelectedItem != null)
                {
                    dataContext.ListBoxSelectionChangedToSelectedItem((OptionItem)listBox.SelectedItem, null);
                }
            }

            if (_singleOpenSubCategory != null)
            {
                if (_singleOpenSubCategory.currentState != SubCategoryState.DISABLED)
                {
                    // The single sub-category is opened only if its panel still has zero height.
                    // List box heights are then updated for the new content.
                    if (_singleOpenSubCategory.ExtensionPanel.Height == 0)
                    {
                        SubCategoryData tmpData = _singleOpenSubCategory.DataContext as SubCategoryData;
                        tmpData.SubCategoryTile.OpenSubCategory(tmpData.CategoryId);
                        UpdateListBoxChildrenResizeHeights();
                    }
                }
            }
            
        }

        /// <summary>
        /// Close any summary tile that is in an open state to prepare for opening up the current selection
        /// </summary>
        private async void CloseOpenSummaryMoleculesAsync()
        {

            // Sibling summaries are found through the shared _panel and the DataContext each
            // VMSummaryTemplate was given in BuildUI.
            List<VMSummaryTileBase> summaries = new List<VMSummaryTileBase>();
            List<bool> closingStatuses = new List<bool>();

            //find all the other summary molecules in the current panel
            foreach (UIElement child in _panel.Children)
            {
                if (child is VMSummaryTemplate)
                {
                    VMSummaryTileBase temp = (child as VMSummaryTemplate).DataContext as VMSummaryTileBase;
                    if (temp != this)
                    {
                        summaries.Add(temp);
                    }
                }
            }

            //wait until they're no longer closing or opening and track their close status.
            foreach (VMSummaryTileBase summaryTile in summaries)
            {
                // This polls every 20 ms with no time limit. The loop ends only when that tile's
                // hide storyboard completes and clears Closing.
                if (summaryTile.Closing)
                {
                    while (summaryTile.Closing)
                    {
                        await Task.Delay(20);
                    }
                }

                // Opening is cleared only by that tile's showExtension_Completed.
                if (summaryTile.Opening)
                {
                    while (summaryTile.Opening)
                    {
                        await Task.Delay(20);
                    }
                }

                // This is recorded before any close is started, so false here means the sibling
                // was open.
                closingStatuses.Add(summaryTile.IsClosed);
            }

            foreach (VMSummaryTileBase tile in summaries)
            {
                // CloseAsync acts only on tiles whose extension is visible, so closed tiles are
                // left as they are.
                tile.CloseAsync();
            }

            //check if the state is closing of the summaries. if yes wait until that's over then open up current molecule.
            if (closingStatuses.Contains(false))
            {
                // Waits until every sibling's hide storyboard has completed and set IsClosed
                // before this extension is shown.
                foreach (VMSummaryTileBase summaryTile in summaries)
                {
                    while (!summaryTile.IsClosed)
                    {
                        await Task.Delay(20);
                    }
                }

                // IsClosed goes false first so other tiles scanning for open siblings see this one
                // as open. The panel is made visible before its show storyboard starts.
                IsClosed = false;
                _extensionPanelParent.Visibility = Visibility.Visible;
                if(_noAnimations)
                {
                    _showExtensionNoAnimation.Begin();
                }
                else
                {
                    _showExtension.Begin();
                }
                
            }
            else
            {
                // No sibling was open, so the extension opens without waiting.
                IsClosed = false;
                _extensionPanelParent.Visibility = Visibility.Visible;
                if (_noAnimations)
                {
                    _showExtensionNoAnimation.Begin();
                }
                else
                {
                    _showExtension.Begin();
                }
            }
        }


        /// <summary>
        /// Update the heights of all the listboxes in the extension panel to make sure when resizing they are accurate
        /// </summary>
        protected void UpdateListBoxChildrenResizeHeights()
        {

            foreach (VMListBoxTemplate listBoxChild in _listBoxChildrenList)
            {

                VMListBoxTile dataContext = listBoxChild.DataContext as VMListBoxTile;
                dataContext.SummaryHeight = ResizeHeight;
            }
        }

        /// <summary>
        /// Counts the enabled supported options across the given option tiles.
        /// It stops once the count passes the number of tiles, because SetSummaryState only tests
        /// the result for equality with that number.
        /// </summary>
        protected int CountEnabledOptions(List<object> optionTiles)
        {
            int enabledOptionsCount = 0;

            // Each object is cast to VMOptionTileBase. The caller passes a list already filtered
            // to that type.
            foreach (VMOptionTileBase tile in optionTiles)
            {
                if (tile != null)
                {
                    foreach (OptionItem item in tile.SupportedOptions)
                    {
                        if (item.IsEnabled == true)
                        {
                            enabledOptionsCount++;
                        }
                        if (enabledOptionsCount > optionTiles.Count)
                        {
                            break;
                        }
                    }

                }
                if (enabledOptionsCount > optionTiles.Count)
                {
                    break;
                }

            }

            return enabledOptionsCount;

        }

        /// <summary>
        /// Used to Set the Summary State
        /// </summary>
        protected virtual void SetSummaryState(string state)
        {
            // Before BuildUI creates the control, this does nothing.
            if(_summaryMoleculeControl != null)
            {
                // Any value other than "Disabled" puts the tile back to Normal.
                if (state == "Disabled")
                {
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Disabled", false);
                    // A disabled button raises no Click, so its release handler is not reached.
                    _summaryMoleculeControl.TemplateButton.IsEnabled = false;
                    _currentState = SummaryState.DISABLED;
                }

                else
                {
                    VisualStateManager.GoToState(_summaryMoleculeControl, "Normal", false);
                    _summaryMoleculeControl.TemplateButton.IsEnabled = true;
                    _currentState = SummaryState.NORMAL;
                }

                SetArrowImage(false);
            }
            
        }

        /// <summary>
        /// Tracks if the current summary is open or closed
        /// </summary>
        protected bool _isSummaryOpen = true;

        /// <summary>
        /// Updates the arrow image and rotates it if the summary is open or close
        /// </summary>
        /// <param name="isOpen"></param>
        protected void SetArrowImage(bool isOpen)
        {
            // The guard avoids reloading the bitmap and raising ArrowImage changes when the arrow
            // already matches.
            if (_isSummaryOpen != isOpen)
            {
                // The open state shows ReleasedArrow.png, and the closed state shows
                // PressedArrow.png.
                ArrowImage = ImageData.GetBitmapImage(isOpen ? "ReleasedArrow.png" : "PressedArrow.png", false);
                _isSummaryOpen = isOpen;
            }
        }

        /// <summary>
        /// Hides the arrow image when performing special state such as disabled or selected
        /// </summary>
        protected void HideArrowImage()
        {
            if (_summaryMoleculeControl != null)
            {
                _summaryMoleculeControl.DropDownArrow.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the arrow image again when re-enabling or deselecting
        /// </summary>
        protected void ShowArrowImage()
        {
            if (_summaryMoleculeControl != null)
            {
                _summaryMoleculeControl.DropDownArrow.Visibility = Visibility.Visible;
            }
        }



        /// <summary>
        /// A recursive implementation of parent.Children, allows any children to be found no matter how deep they reside in the tree hierarchy
        /// </summary>
        /// <typeparam name="T">Type of object to find in placement in the tree hierarchy</typeparam>
        /// <param name="parent">What the tree is rooted from</param>
        /// <param name="whereFunction">A lambda expression that allows a child to be checked for special cases</param>
        /// <returns></returns>
        private List<T> AllChildren<T>(FrameworkElement parent, Func<DependencyObject, bool> whereFunction = null)
                    where T : class
        {
            // Only the outermost call can receive null. Recursion always passes a non-null
            // element.
            if (parent == null)
            {
                return null;
            }

            List<T> returnChildren = new List<T>();
            // Only the visual tree is searched, so controls whose templates have not been applied
            // yet are not found.
            int total = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < total; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // A child rejected by whereFunction is skipped along with its whole subtree.
                if (whereFunction == null || whereFunction(child))
                {

                    if (child is T)
                        returnChildren.Add(child as T);

                    if (child is FrameworkElement)
                        returnChildren.AddRange(AllChildren<T>(child as FrameworkElement, whereFunction));
                }
            }
            return returnChildren;
        }

        /// <summary>
        /// Iterates through the list of tiles in the extension panel and adds any specific tiles we want to keep track of for the enable/disable and grayscale control
        /// </summary>
        /// <param name="summaryChildren">The child tiles that we want to search through</param>
        /// <returns></returns>
        private List<object> GetAllChildTiles(List<UserControl> summaryChildren)
        {
            List<object> returnChildren = new List<object>();

            object tile;

            foreach (UserControl child in summaryChildren)
            {
                //since the way our molecule builder works we can't directly assesss special options like a split listbox data from the molecule data.
                //so we're using the workaround of using the VMSummarytile base to access the items in the extension panel as they also already reference everything
                // = molecule data.

                tile = null;

                //checking for sub categories data context since with sub category going to option tile the option tile data on data context = optionmoleculedata
                //= not what we're looking for, we prefer subcategory data contexts.
                if (child is VMSubCategoryTemplate)
                {
                    // The sub-category's DataContext is kept as an object, so SetSummaryState can
                    // test it as SubCategoryData.
                    tile = (child as VMSubCategoryTemplate).DataContext;
                }
                //single column containers are skipped, their child panels appear separately in the list.
                else if (!(child is VMSingleColumnContainer))
                {
                    // Children whose DataContext is not a VMTileBase are dropped.
                    tile = child.DataContext as VMTileBase;
                }

                //after getting the parents lets add them to our return list if they're not null.

                if (tile != null)
                {
                    returnChildren.Add(tile);
                }

            }

           return returnChildren;
        }




        #endregion

        #region Abstract methods

        /// <summary>
        /// Allows for custom Summary Settings to be initialized
        /// </summary>
        protected abstract void InitializeSummary();


        /// <summary>
        /// Abstract method that contains all the SummaryMoleculeContents which are items such as the Label Container, Label Image Container
        /// </summary>
        protected abstract void CreateSummaryContents();

        /// <summary>
        /// In DISABLED and INACTIVE, every pointer handler ignores input.
        /// </summary>
        protected enum SummaryState
        {
            NORMAL,
            DISABLED,
            PRESSED_OR_ROLLOVER_WITHOUT_EXTENSION,
            ROLLOVER_WITH_EXTENSION,
            RELEASED,
            INACTIVE
        };


        #endregion


        /// <summary>
        /// Retrieves the DataBinding object for a given Feature needed
        /// </summary>
        /// <param name="featureEnum">The Feature Id being used</param>
        /// <returns></returns>
        protected DataBindingBase GetBindingForFeature(FeatureEnum featureEnum)
        {
            DataBindingBase result = null;
            // Returns null when no binding exists for the feature.
            _dataBindings.TryGetValue(featureEnum, out result);
            return result;
        }

        /// <summary>
        /// Returns the ImageData for the OptionData has been applied
        /// </summary>
        protected static ImageData FindOptionImage(ValueEnum currentValue, List<OptionData> options)
        {

            // The first matching option wins. The method returns null when none matches.
            foreach (OptionData optiondata in options)
            {
                if (optiondata.ValueEnum == currentValue)
                {
                    return optiondata.Image;
                }
            }
            return null;
        }
    }
}

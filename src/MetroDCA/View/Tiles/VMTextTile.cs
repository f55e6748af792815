using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;


namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
	/// <summary>
	/// Content and TextStyle are plain auto-properties that raise no change notification, so the
	/// template reads them once when built.
	/// </summary>
	class VMTextTile : VMTileBase, ITextTile
    {
        public string Content { get; set; }
        public Style TextStyle { get; set; }
        private TextMoleculeData _data = null;
		
		public VMTextTile(TextMoleculeData data, IViewModelServices viewModelServices) : base(viewModelServices)
        {
            _data = data;
        }

        public void BuildUI()
        {
            // Has to be some string
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.Text);
            Content = _data.Text.DisplayString;
            // Has to be an existing style as specified in the style and presentation provider
            TextStyle = (Style)Application.Current.Resources[_data.Style];
            
            // Use the current binding framework, its ok that we instantiated the tile, doesnt build until tile added to container
            VMTextTemplate tt = new VMTextTemplate();
            tt.DataContext = this; // needed due to child elements
            
            // _panel is set only by BuildPresentation, so BuildUI must be reached through it.
            _panel.Children.Add(tt);
        }

        public override void BuildPresentation(Panel panel)
        {
            _panel = panel;
            BuildUI();
        }
    }
}

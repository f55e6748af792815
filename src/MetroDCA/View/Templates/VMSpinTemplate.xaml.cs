using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The number tile's view: label, picture, the number box and buttons that step the number
    /// (DataContext: VMSpinTile).
    /// </summary>
    internal sealed partial class VMSpinTemplate : UserControl
    {
        public VMSpinTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The lowest number the buttons step to.
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// The highest number the buttons step to.
        /// </summary>
        public int MaxValue { get; set; }

        private void SpinDownButton_Click(object sender, RoutedEventArgs e)
        {
            Step(-1);
        }

        private void SpinUpButton_Click(object sender, RoutedEventArgs e)
        {
            Step(1);
        }

        /// <summary>
        /// Puts the next number in the box, kept within MinValue..MaxValue; text that is no
        /// number starts again at MinValue. The tile takes the number from the box.
        /// </summary>
        private void Step(int delta)
        {
            int current;
            int value = int.TryParse(TemplateSpin.Text, out current) ? current + delta : MinValue;
            TemplateSpin.Text = Math.Max(MinValue, Math.Min(MaxValue, value)).ToString();
        }
    }
}

// Stand-in for the Windows Runtime's XAML framework (no rendering): the element tree walker,
// brushes and image sources (an image keeps its address or bytes; nothing is decoded or drawn).
using System;
using System.Collections.Generic;
using System.IO;
using Windows.Storage.Streams;

namespace Windows.UI.Xaml.Media
{
    /// <summary>
    /// Walks the element tree: a panel's children, a content control's or user control's
    /// content, an items control's item containers.
    /// </summary>
    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? 0 : new List<UIElement>(element.ChildElements).Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return new List<UIElement>(((UIElement)reference).ChildElements)[childIndex];
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? null : element.ParentObject;
        }
    }

    public class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(SolidColorBrush), null);

        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }

    public class ImageSource : DependencyObject
    {
    }
}

namespace Windows.UI.Xaml.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        /// <summary>
        /// Reads the image from the stream's position to its end; the stand-in keeps its bytes
        /// and draws nothing.
        /// </summary>
        public void SetSource(IRandomAccessStream streamSource)
        {
            MemoryStream data = new MemoryStream();
            streamSource.Source.CopyTo(data);
            Data = data.ToArray();
        }

        /// <summary>
        /// The image's bytes as SetSource read them (null before).
        /// </summary>
        internal byte[] Data { get; private set; }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

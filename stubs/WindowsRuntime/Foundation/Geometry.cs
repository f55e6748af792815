// Stand-in for the Windows Runtime: Windows.Foundation's geometry structures and metadata attribute.
namespace Windows.Foundation
{
    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(Point point, Size size)
        {
            X = point.X;
            Y = point.Y;
            Width = size.Width;
            Height = size.Height;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}

namespace Windows.Foundation.Metadata
{
    [global::System.AttributeUsage(global::System.AttributeTargets.All)]
    public sealed class WebHostHiddenAttribute : global::System.Attribute
    {
    }
}

namespace Windows.Foundation.Collections
{
}

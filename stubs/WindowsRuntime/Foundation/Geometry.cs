// Stand-in for the Windows Runtime: Windows.Foundation's geometry structures and metadata attribute.
namespace Windows.Foundation
{
    /// <summary>
    /// Layout arguments the stand-in's Measure and Arrange take and do not read (nothing is drawn).
    /// </summary>
    public struct Point
    {
        public Point(double x, double y)
        {
        }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
        }
    }

    public struct Rect
    {
        public Rect(Point point, Size size)
        {
        }
    }
}

namespace Windows.Foundation.Metadata
{
    [global::System.AttributeUsage(global::System.AttributeTargets.All)]
    public sealed class WebHostHiddenAttribute : global::System.Attribute
    {
    }
}

// Stand-in for the Windows Runtime: Windows.UI.ViewManagement's user interface settings.
namespace Windows.UI.ViewManagement
{
    public sealed class UISettings
    {
        /// <summary>
        /// False: the stand-in renders nothing, so nothing is animated.
        /// </summary>
        public bool AnimationsEnabled
        {
            get { return false; }
        }
    }
}

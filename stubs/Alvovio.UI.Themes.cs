// Stand-in for the maker's Alvovio.UI.Themes library: the theme's title bar icon.
namespace Alvovio.UI.Themes
{
    using System.Drawing;

    public static class Enterprise
    {
        public static Icon TitleBarIcon { get; set; }
    }
}

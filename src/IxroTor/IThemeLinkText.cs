/*
 * Lets a control report whether its link text uses the theme's link color.
 */
namespace IxroTor
{
    public interface IThemeLinkText
    {
        bool UseThemeLinkColor { get; }
    }
}

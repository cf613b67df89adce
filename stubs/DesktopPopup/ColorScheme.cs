// Stand-in for DesktopPopup's ColorScheme (DevelopedComponents.DesktopPopup): Default paints the
// window with the system's tooltip colours, CoolBlue with light blue and a dark blue border.
namespace DevelopedComponents.DesktopPopup
{
    public enum ColorScheme { Default, CoolBlue }
}

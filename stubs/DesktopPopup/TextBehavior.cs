// Stand-in for DesktopPopup's TextBehavior (DevelopedComponents.DesktopPopup): plain text or a link.
namespace DevelopedComponents.DesktopPopup
{
    public enum TextBehavior { Normal, Hyperlink }
}

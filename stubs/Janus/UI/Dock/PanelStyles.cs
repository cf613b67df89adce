// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): how panels are docked, tiled and
// how their inner area is painted.
namespace Janus.Windows.UI.Dock
{
    public enum PanelDockStyle
    {
        Fill
    }

    /// <summary>HorizontalTiles stacks a group's panels top to bottom; VerticalTiles puts them side by side.</summary>
    public enum PanelGroupStyle
    {
        HorizontalTiles,
        VerticalTiles
    }

    /// <summary>
    /// The inner area's background: the panel's own back colour (ContainerPanel), the panel's
    /// InnerContainerFormatStyle (UseFormatStyle) or the window colour (Window).
    /// </summary>
    public enum PanelInnerAreaStyle
    {
        ContainerPanel,
        UseFormatStyle,
        Window
    }
}

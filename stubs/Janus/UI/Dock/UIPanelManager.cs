// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): the default colours of the panel
// colour schemes. (The panel manager's panels are in another part of this class.)
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
    public enum PanelColors
    {
        SystemColor,
        AppWorkspace,
        Office2003
    }

    public enum PanelVisualStyle
    {
        Office2003,
        Office2007,
        ToolBar
    }

    public partial class UIPanelManager
    {
        /// <summary>
        /// The colour of a scheme: the panels' back colour when backColor is true, their border
        /// colour otherwise. Every visual style of this stand-in paints with the same scheme colours.
        /// </summary>
        public static Color GetDefaultColor(PanelColors colors, PanelVisualStyle visualStyle, bool backColor)
        {
            switch (colors)
            {
                case PanelColors.AppWorkspace:
                    return backColor ? SystemColors.AppWorkspace : SystemColors.ControlDarkDark;
                case PanelColors.Office2003:
                    return backColor ? Color.FromArgb(227, 239, 255) : Color.FromArgb(59, 97, 156);
                default:
                    return backColor ? SystemColors.Control : SystemColors.ControlDark;
            }
        }
    }
}

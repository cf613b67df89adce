// Stand-in for Janus UI (Janus.Windows.UI): a setting that is on, off, or taken from the owner's
// default (Default).
namespace Janus.Windows.UI
{
    public enum InheritableBoolean
    {
        Default,
        True,
        False
    }
}

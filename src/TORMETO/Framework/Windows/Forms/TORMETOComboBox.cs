using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// ComboBox do framework.
    /// </summary>
    public class TORMETOComboBox : ComboBox
    {
    }
}

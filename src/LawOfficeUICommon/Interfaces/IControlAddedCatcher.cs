/*
 * Declares a callback signature that receives one Windows Forms control.
 */
using System.Windows.Forms;

namespace LawOfficeUICommon.Interfaces
{
    public delegate void ControlAddDelegate(Control ctrl);
}

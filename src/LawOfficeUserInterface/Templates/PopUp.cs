/*
 * Wraps any control in a new Form and shows it or returns it. All ShowPopUp overloads go to the
 * seven-argument one, which builds the form with CreatePopUp, optionally adds a FormClosing
 * handler, and shows the form modally or modelessly. CreatePopUp merges the command bars of a
 * control that has an interface named IView, applies a panel background color, and sizes the form
 * to the control. The form is centered and kept topmost until it is activated, and it is either
 * owned by the given parent or registered as unowned. Static handlers clear TopMost on activation
 * and dispose report viewers when the form is disposed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI;
using Janus.Windows.UI.Tab;


namespace LawOfficeUserInterface.Templates
{
    /// <summary>
    /// Template que cria e retorna uma janela (form) para exibição de um dataform
    /// </summary>
    public class PopUp
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// IsIconic reports whether a window is minimized. RestoreWindowStatePopUp uses it before
        /// restoring the window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;


        public static Form ShowPopUp(Control control, string title, bool fixedSize, bool modal)
        {
            // With no parent, CreatePopUp registers the form through Principal.AddUnownedForm
            // instead of setting an Owner.
            return PopUp.ShowPopUp(null, control, title, fixedSize, modal);
        }

        public static Form ShowPopUp(Form parent, Control control, string title, bool fixedSize, bool modal)
        {
            // Uses the default cursor and attaches no closing handler.
            return PopUp.ShowPopUp(parent, control, title, fixedSize, modal, Cursors.Default, null);
        }

        public static Form ShowPopUp(Form parent, Control control, string title, bool fixedSize, bool modal, Cursor cursor, FormClosingEventHandler close)
        {
            Form popForm;
            popForm = PopUp.CreatePopUp(parent, control, title, fixedSize, cursor);
            // The closing handler is attached before the form is shown. ShowDialog blocks until
            // the form closes, so a handler added afterwards would miss a modal close.
            if (close != null)
                popForm.FormClosing += close;

            if (modal)
            {
                // ShowDialog does not dispose the form when it closes, so the Form returned here
                // is still usable and the caller is responsible for disposing it.
                popForm.ShowDialog();
            }
            else
            {
                popForm.Show();
            }
            return popForm;
        }

        public static Form CreatePopUp(Control control, string title, bool fixedSize)
        {
            return CreatePopUp(null, control, title, fixedSize, Cursors.Default);
        }

        public static Form CreatePopUp(Form parent, Control control, string title, bool fixedSize, Cursor cursor)
        {
            Form popForm = new Form();
            popForm.Icon = LawOfficeUICommon.Interfaces.Principal.CommonUIPrincipal != null ?
                            LawOfficeUICommon.Interfaces.Principal.CommonUIPrincipal.Icon : null;

            // The interface is found by name while ignoring case, so any interface called IView
            // qualifies before the cast below.
            if (control.GetType().GetInterface("IView", true) != null)
            {
                UICommandManager cmdManager;
                // A fresh command manager is attached to the popup form with its bars locked and
                // customization turned off. The control's own manager is then merged into it.
                cmdManager = new UICommandManager();
                cmdManager.ShowQuickCustomizeMenu = false;
                cmdManager.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;

                cmdManager.ContainerControl = popForm;
                cmdManager.LockCommandBars = true;
                UICommandManager formCommand = ((IView)control).GetCommandManager();

                if (formCommand != null)
                {
                    LawOfficeUserInterface.Helpers.JanusPopUpHelper.AttachMenuPopEvent(formCommand);
                    for (int i = 0; i < formCommand.CommandBars.Count; i++)
                    {
                        // Before the merge, each menu-type bar of the control's manager is made
                        // wrappable and loses its customize button.
                        if (formCommand.CommandBars[i].CommandBarType == CommandBarType.Menu)
                        {
                            formCommand.CommandBars[i].Wrappable = Janus.Windows.UI.InheritableBoolean.True;
                            formCommand.CommandBars[i].ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
                        }
                    }
                }
                cmdManager.MergeCommandManager(formCommand);
                // After merging, the combined manager is passed to
                // Principal.AplicaRegraPermissao2.
                LawOfficeUICommon.Interfaces.Principal.AplicaRegraPermissao2(cmdManager);
            }

            // The Office2003 system panel color becomes the control's background. If the first
            // child is a UITab, its tab strip gets the same color for both background and
            // gradient.
            Color color = Janus.Windows.UI.Dock.UIPanelManager.GetDefaultColor(Janus.Windows.UI.Dock.PanelColors.SystemColor,
                Janus.Windows.UI.Dock.PanelVisualStyle.Office2003, true);
            control.BackColor = color;
            if (control.Controls.Count > 0)
            {
                UITab uitab = control.Controls[0] as Janus.Windows.UI.Tab.UITab;
                if (uitab != null)
                {
                    uitab.TabStripFormatStyle.BackColor = color;
                    uitab.TabStripFormatStyle.BackColorGradient = color;
                }
            }

            popForm.Text = title;
            // ClientSize is copied from the control before it is docked to Fill, so the form opens
            // at the control's own size.
            popForm.ClientSize = control.Size;
            popForm.Controls.Add(control);
            popForm.StartPosition = FormStartPosition.CenterScreen;
            popForm.Icon = LawOfficeUICommon.Interfaces.Principal.CommonUIPrincipal != null ?
                            LawOfficeUICommon.Interfaces.Principal.CommonUIPrincipal.Icon : null;
            control.Dock = DockStyle.Fill;
            // The form starts topmost so it appears above other windows. popForm_Activated turns
            // TopMost off as soon as the form is activated.
            popForm.TopMost = true;
            popForm.Activated += new EventHandler(popForm_Activated);
            popForm.Disposed += new EventHandler(popForm_Disposed);
            popForm.Closed += new EventHandler(popForm_Closed);
            // If the form has an Owner it follows the parent window; otherwise it is tracked
            // through AddUnownedForm.
            if (parent != null)
                popForm.Owner = parent;
            else
                LawOfficeUICommon.Interfaces.Principal.AddUnownedForm(popForm);
            popForm.Cursor = cursor;
            // A fixed-size popup uses a dialog border and has neither maximize nor minimize
            // buttons.
            if (fixedSize)
            {
                popForm.MaximizeBox = false;
                popForm.MinimizeBox = false;
                popForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            return popForm;
        }

        static private void popForm_Activated(object sender, EventArgs e)
        {
            // Each activation sets TopMost to false, so only the first appearance is forced above
            // other windows.
            Form form = (Form)sender;
            form.TopMost = false;
        }

        static private void popForm_Closed(object sender, EventArgs e)
        {
        }

        static private void popForm_Disposed(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            // Only ActiveReports Viewer controls placed directly on the form are disposed; viewers
            // nested deeper are not reached by this loop.
            foreach (Control control in form.Controls)
            {
                if (control is DataDynamics.ActiveReports.Viewer.Viewer)
                    ((DataDynamics.ActiveReports.Viewer.Viewer)control).Dispose();
            }
        }

        public static void RestoreWindowStatePopUp(IntPtr hWnd)
        {
            // Only a minimized window is restored. ShowWindowAsync queues the request and returns
            // without waiting for the window to change.
            if (IsIconic(hWnd))
            {
                ShowWindowAsync(hWnd, SW_RESTORE);
            }
        }
    }
}

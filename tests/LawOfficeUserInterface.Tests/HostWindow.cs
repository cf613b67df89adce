using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using LawOfficeUICommon.Interfaces;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// Test double of the host application's main window: registered as Principal.CommonUIPrincipal
    /// while it lives, it records the managers given to the permission rule and the unowned forms.
    /// </summary>
    public sealed class HostWindow : Form, UIPrincipal
    {
        public readonly List<UICommandManager> PermissionRules = new List<UICommandManager>();
        public readonly List<Form> UnownedForms = new List<Form>();

        public HostWindow()
        {
            Name = "UIPrincipal";
            Icon = SystemIcons.Information;
            Principal.CommonUIPrincipal = this;
        }

        public UICommandBar MainToolBar { get; set; }

        public void ForceUpdateMenus() { }

        public void AplicaRegraPermissao2(UICommandManager commandManager) { PermissionRules.Add(commandManager); }

        public void AddUnownedForm(Form form) { UnownedForms.Add(form); }

        public void ChangeCursor(Cursor cursor) { Cursor = cursor; }

        public Cursor GetCurrentCursor() { return Cursor; }

        protected override void Dispose(bool disposing)
        {
            Principal.CommonUIPrincipal = null;
            base.Dispose(disposing);
        }
    }
}

using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace LawOfficeUICommon.Interfaces
{
    /// <summary>
    /// Acesso à janela principal da aplicação hospedeira, que a aplicação registra em
    /// CommonUIPrincipal. Sem janela registrada, os métodos não fazem nada.
    /// </summary>
    public static class Principal
    {
        public static UIPrincipal CommonUIPrincipal { get; set; }

        public static void AplicaRegraPermissao2(UICommandManager commandManager)
        {
            if (CommonUIPrincipal != null)
                CommonUIPrincipal.AplicaRegraPermissao2(commandManager);
        }

        public static void AddUnownedForm(Form form)
        {
            if (CommonUIPrincipal != null)
                CommonUIPrincipal.AddUnownedForm(form);
        }
    }
}

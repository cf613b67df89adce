using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace LawOfficeUICommon.Interfaces
{
    /// <summary>
    /// Contrato da janela principal da aplicação hospedeira (o form de nome "UIPrincipal"),
    /// registrada em Principal.CommonUIPrincipal.
    /// </summary>
    public interface UIPrincipal
    {
        /// <summary>Ícone da aplicação, usado também pelos pop-ups.</summary>
        Icon Icon { get; }

        /// <summary>Barra de comandos principal, onde ficam os comandos das telas.</summary>
        UICommandBar MainToolBar { get; }

        /// <summary>Atualiza os menus depois que a tela ativa trocou de comandos.</summary>
        void ForceUpdateMenus();

        /// <summary>Aplica as regras de permissão do usuário aos comandos do gerenciador.</summary>
        void AplicaRegraPermissao2(UICommandManager commandManager);

        /// <summary>Guarda um form aberto sem dono.</summary>
        void AddUnownedForm(Form form);

        void ChangeCursor(Cursor cursor);

        Cursor GetCurrentCursor();
    }
}

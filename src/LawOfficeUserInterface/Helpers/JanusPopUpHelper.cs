using System;
using Janus.Windows.UI.CommandBars;
using System.Drawing;

using System.Runtime.InteropServices;
using LawOfficeUICommon.Common;
using static LawOfficeUICommon.Interfaces.Principal;
namespace LawOfficeUserInterface.Helpers
{
    public partial class JanusPopUpHelper
    {
        // constantes
        private const uint MouseEventLeftDown = 0x02;  // left button down 
        private const uint MouseEventLeftUp = 0x04; // left button up 

        /// <summary>
        /// API do windows
        /// </summary>
        /// <param name="dwFlags">modo de clique</param>
        /// <param name="dx">Ponto X </param>
        /// <param name="dy">Ponto Y</param>
        [DllImport("user32.dll", EntryPoint = "mouse_event")]
        private static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, IntPtr dwExtraInfo);

        /// <summary>
        /// Esse método eh usado para todas as telas que se utilizam do JanusWindowsUI Janus.Windows.UI.v4
        /// </summary>
        /// <param name="commandManager"></param>
        public static void AttachMenuPopEvent(Janus.Windows.UI.CommandBars.UICommandManager commandManager)
        {
            // Each call adds another handler, so attaching twice to the same manager opens the
            // popup twice per click.
            commandManager.CommandClick += new CommandEventHandler(CommandBar_CommandClick);
        }

        /// <summary>
        /// Efetuar o evento click no commando para que ele abra o pop-up caso tenho algum sub-commando nele
        /// </summary>
        private static void CommandBar_CommandClick(object sender, CommandEventArgs e)
        {
            // Only commands that have sub-commands open a popup. Plain commands are left to their
            // own handlers.
            if (e.Command.Commands.Count > 0)
            {
                UICommandManager commandManager = (UICommandManager)sender;
                UICommandBar commandBar = null;
                // The main window's toolbar comes from CommonUIPrincipal instead of being searched
                // for. ToUpper makes the name match case-insensitive.
                if (commandManager.ContainerControl.TopLevelControl.Name.ToUpper() == "UIPRINCIPAL")
                {
                    commandBar = CommonUIPrincipal.MainToolBar;
                }
                else
                {
                    // Throws when no toolbar holds the command.
                    commandBar = FindCommandBar(e.Command);
                }

                ShowPopup(e.Command, commandBar);
            }
        }

        /// <summary>
        /// Esse trecho de código saiu do help BaseForm.cs
        /// Procura o commandbar que o commando está, apenas nos commandbar que são toolbar e não tooltip
        /// </summary>
        static UICommandBar FindCommandBar(UICommand command)
        {
            // Only ToolBar-type bars are searched, and the first one holding the key wins.
            foreach (UICommandBar cmdBar in command.CommandManager.CommandBars)
            {
                if (cmdBar.CommandBarType == CommandBarType.ToolBar && cmdBar.Commands.Contains(command.Key))
                {
                    return cmdBar;
                }
            }
            throw new Exception("Erro na obteção do commandbar");
        }

        /// <summary>
        /// Percorre o commandbar a partir do ponto clicado enquanto estiver sobre o mesmo botão e depois volta algumas casas
        /// a ideia de voltar eh fazer com que o pop-up apareça "bem grudado", e evitar que o pop-up feche novamente pois quando se é aberto
        /// os pop-up , o comandbar principal perde o foco e o pop-up fecha em seguida
        /// </summary>
        /// <param name="commandBar">Commandbar atual</param>
        /// <param name="point">ponto que contém a localização do clique do mouse </param>
        /// <param name="currentCommandKey">Commando selecionado</param>
        private static Point FindPopUpRightPos(UICommandBar commandBar, Point point, string currentCommandKey)
        {
            // Example: a click at x=100 on a button that ends at x=139. The loop probes up to
            // x=140, stops with x=141, and the result is x=136, just inside the right edge.
            int x = point.X;
            int y = point.Y;
            UICommand command = null;

            do
            {
                command = commandBar.GetCommandAt(x++, y);
            } while (command != null && command.Key == currentCommandKey);

            x -= 5;
            return new Point(x, y);
        }

        /// <summary>
        /// Leva o ponteiro do mouse, a partir do ponto clicado, até a ponta direita do botão do commando no commandbar
        /// e envia um clique ali, para que abra o pop-up com os sub-commandos
        /// </summary>
        /// <param name="command">Commando clicado</param>
        /// <param name="commandBar">Commandbar onde está o botão do commando</param>
        private static void ShowPopup(UICommand command, UICommandBar commandBar)
        {
            Point point = FindPopUpRightPos(commandBar, commandBar.PointToClient(System.Windows.Forms.Cursor.Position), command.Key);
            System.Windows.Forms.Cursor.Position = commandBar.PointToScreen(point);
            mouse_event(MouseEventLeftDown | MouseEventLeftUp, 0, 0, 0, IntPtr.Zero);
        }
    }
}

using System;
using System.Windows.Forms;
using LawOfficeUserInterface.Templates;
using TORMETO.Framework;

namespace LawOfficeUserInterface.Helpers
{
    /// <summary>
    ///  Essa classe foi criada para atender a tela de Monitoramento. Quando o usuário estava navegando pela tela, o sistema recarregava as informações
    ///  a cada seleção. Como havia muitas informações para recarregar, a tela travava demais. Essa classe coloca um pequeno time de espera para
    ///  carregar os dados. Sendo assim, o usuário apenas navega pela tela sem que os dados sejam carregados imediatamente, quando o usuário termina de
    ///  navegar, recarregam-se os dados da última mensagem selecionada.
    /// </summary>
    public class SelectionTimer
    {
        /// <summary>
        /// One timer and one target are shared by all screens. A new DoIt replaces the earlier
        /// screen, so only the last selection gets loaded. It is a Windows Forms timer, so Tick
        /// runs on the UI thread.
        /// </summary>
        static private Timer _timer;
        static private ISelection _tela;

        static SelectionTimer()
        {
            _timer = new Timer();
            _tela = null;
            _timer.Interval = 300;
            _timer.Tick += new EventHandler(Timer_Tick);
        }

        public static void DoIt(int IntervaloMilisegundos, ISelection tela)
        {
            _timer.Interval = IntervaloMilisegundos;
            _tela = tela;

            // Stop before Start resets the countdown, so every call pushes the load back by the
            // full interval.
            _timer.Stop();
            _timer.Start();
            
        }

        /// <summary>
        /// Método para carregar os dados dos agregados.
        /// Esse método é executado quando o usuário para de navegar na tela de monitoramento.
        /// Ficará carregando os dados até que a mensagem não seja mudada, garantindo, que caso o usuário mude subitamente para outra mensagem,
        /// sejam carregadas os dados da nova mensagem e não da anterior
        /// </summary>
        static void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            // The timer was stopped first so that it fires once per DoIt.
            IMessage currentMsg = null;

            // The check is by reference, so only a different message object causes another load.
            do
            {
                currentMsg = _tela.MensagemSelecionada;
                _tela.CarregaAgregado();
            }while(_tela.MensagemSelecionada != currentMsg); 
        }
    }
}

/*
 * Tests SelectionTimer.DoIt: of two screens scheduled back to back with a 100 ms interval, only
 * the last one loads. It loads twice, because its selected message changes during the first load.
 * MessageLoop.Run keeps timers firing for 600 ms, well past the interval.
 */
using LawOfficeUserInterface.Helpers;
using LawOfficeUserInterface.Templates;
using TORMETO.Framework;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class SelectionTimerTests
    {
        private sealed class Mensagem : IMessage
        {
        }

        private sealed class Tela : ISelection
        {
            public IMessage MensagemSelecionada { get; set; } = new Mensagem();

            public int Cargas;

            public void CarregaAgregado()
            {
                // The user moves on to another message while the first load runs.
                if (++Cargas == 1)
                    MensagemSelecionada = new Mensagem();
            }
        }

        [Fact]
        public void TheLastScreenLoadsOnceAfterTheIntervalAndAgainIfItsMessageChanged()
        {
            var first = new Tela();
            var last = new Tela();

            SelectionTimer.DoIt(100, first);
            SelectionTimer.DoIt(100, last);
            // Nothing loads until the message loop runs.
            Assert.Equal(0, last.Cargas);
            MessageLoop.Run(600);

            Assert.Equal(0, first.Cargas);
            Assert.Equal(2, last.Cargas);
        }
    }
}

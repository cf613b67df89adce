/*
 * Checks the helper classes for trace logging, UTF-8 registry values, the wait-cursor counter and
 * running a call on a control's thread. Registra catches what a write sends to Trace by adding a
 * StringWriter listener for the length of the call. The cursor test leaves the shared counter back
 * at zero, and the registry test deletes the value it created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LawOfficeUserInterface.Helpers;
using Microsoft.Win32;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class LogRegistryCursorTests
    {
        /// <summary>
        /// Returns only the text the action wrote; the listener is removed in finally, so a
        /// throwing write leaves no extra listener on the shared Trace.Listeners.
        /// </summary>
        private static string Registra(Action escreve)
        {
            var texto = new StringWriter();
            var ouvinte = new TextWriterTraceListener(texto);
            Trace.Listeners.Add(ouvinte);
            try { escreve(); ouvinte.Flush(); }
            finally { Trace.Listeners.Remove(ouvinte); }
            return texto.ToString();
        }

        [Fact]
        public void LogLinesAreDatedWhenTheSwitchIsVerbose()
        {
            var linha = Registra(() => new TraceHelper().WriteLog("Salvar", "gravou 3 registros"));
            // Date and time, two spaces, the category in brackets, then the message and one line
            // break.
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d  \[Salvar\] gravou 3 registros\r?\n$", linha);
            // The first ten characters must be today's date written as dd/MM/yyyy.
            Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), linha.Substring(0, 10));
        }

        [Theory]
        [InlineData(TraceLevel.Verbose, true)]
        [InlineData(TraceLevel.Info, false)]
        [InlineData(TraceLevel.Off, false)]
        public void OnlyVerboseLets(TraceLevel nivel, bool escrito)
        {
            var chave = new TraceSwitch("OutroLog", "teste") { Level = nivel };
            // Only a Verbose switch lets the line out, and the line ends with the message and a
            // newline.
            Assert.Equal(escrito, Registra(() => TraceHelper.TraceVerboseDateFormat(chave, "mensagem")).EndsWith(" mensagem" + Environment.NewLine));
            // A null switch writes nothing, rather than throwing.
            Assert.Equal("", Registra(() => TraceHelper.TraceVerboseDateFormat(null, "mensagem")));
        }

        [Fact]
        public void RegistryValuesAreKeptAsUtf8Bytes()
        {
            var nome = "Teste" + Guid.NewGuid().ToString("N");
            try
            {
                // The text holds non-ASCII letters and a dash, so it checks that the round trip
                // keeps them.
                RegistryHelper.WriteValue(nome, "Petição – São Paulo");
                Assert.Equal("Petição – São Paulo", RegistryHelper.ReadValue(nome));
                using (var chave = Registry.CurrentUser.OpenSubKey(RegistryHelper.HKEY_MINONIX_LAWOFFICE, true))
                {
                    Assert.Equal(System.Text.Encoding.UTF8.GetBytes("Petição – São Paulo"), (byte[])chave.GetValue(nome));
                    // Overwrites the bytes with a plain string value to see how ReadValue treats a
                    // value of another kind.
                    chave.SetValue(nome, "texto simples");
                }
                // A value that is not stored as bytes reads as null, the same as a value that is
                // missing.
                Assert.Null(RegistryHelper.ReadValue(nome));
                Assert.Null(RegistryHelper.ReadValue(nome + "Ausente"));
            }
            finally
            {
                // DeleteValue is passed false, so cleanup does not throw when the value was never
                // written.
                using (var chave = Registry.CurrentUser.OpenSubKey(RegistryHelper.HKEY_MINONIX_LAWOFFICE, true))
                    chave.DeleteValue(nome, false);
            }
        }

        [Fact]
        public void WaitCursorStaysUntilEveryAddIsRemoved()
        {
            CursorHelper.AddCursorWait();
            CursorHelper.AddCursorWait();
            Assert.Equal(2, CursorHelper.CountWait);
            CursorHelper.RemoveCursorWait();
            // Each Add needs its own Remove: after two Adds and one Remove the count is 1 and the
            // wait cursor stays.
            Assert.Equal(1, CursorHelper.CountWait);
            Assert.Same(Cursors.WaitCursor, Cursor.Current);
            CursorHelper.RemoveCursorWait();
            Assert.Same(Cursors.Default, Cursor.Current);
            // A Remove with the count already at 0 leaves it at 0; the next Add gives 1, not 0.
            CursorHelper.RemoveCursorWait();
            Assert.Equal(0, CursorHelper.CountWait);
            CursorHelper.AddCursorWait();
            Assert.Equal(1, CursorHelper.CountWait);
            // Brings the static counter back to 0 so later tests start from the same state.
            CursorHelper.RemoveCursorWait();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SafeInvokeRunsOnTheControlsThread(bool sincrono)
        {
            using (var controle = new Control())
            {
                controle.CreateControl();
                // The test thread created the control, so its id is the one the call must report.
                int threadDoControle = Thread.CurrentThread.ManagedThreadId, threadUsada = 0;
                var terminou = false;
                var outra = new Thread(() =>
                {
                    controle.SafeInvoke(() => threadUsada = Thread.CurrentThread.ManagedThreadId, sincrono);
                    terminou = true;
                });
                outra.Start();
                var limite = DateTime.Now.AddSeconds(10);
                // The call is sent to the control's thread, which is this one, so this loop pumps
                // messages rather than blocking; it waits for both flags because in the
                // asynchronous case the other thread can finish before the call has run. The
                // 10-second limit stops the wait if the call never runs.
                while ((!terminou || threadUsada == 0) && DateTime.Now < limite)
                    Application.DoEvents();
                Assert.Equal(threadDoControle, threadUsada);
            }
        }

        [Fact]
        public void SafeInvokeRefusesADisposedOrMissingControl()
        {
            var controle = new Control();
            controle.Dispose();
            Assert.Throws<ObjectDisposedException>(() => controle.SafeInvoke(() => { }));
            // SafeInvoke is called on a null reference and throws ArgumentNullException, so it is
            // an extension method that checks its control.
            Assert.Throws<ArgumentNullException>(() => ((Control)null).SafeInvoke(() => { }));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// Answers the modal windows that the code under test opens (message boxes, modal pop-ups):
    /// a timer on the test's thread ticks inside their modal loop and hands each new window to
    /// <paramref name="answer"/>, which closes it. Message boxes' texts are kept in Texts.
    /// </summary>
    public sealed class ModalCloser : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly HashSet<Form> known;
        public readonly List<string> Texts = new List<string>();

        public ModalCloser(Action<Form> answer = null)
        {
            known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!known.Add(form) || !form.Visible)
                    {
                        if (!form.Visible) known.Remove(form);
                        continue;
                    }
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Texts.Add((string)text.GetValue(form));
                        form.Close();
                    }
                    else if (answer != null)
                        answer(form);
                    else
                        form.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

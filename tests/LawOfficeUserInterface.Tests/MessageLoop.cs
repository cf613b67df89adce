using System.Windows.Forms;

namespace LawOfficeUserInterface.Tests
{
    public static class MessageLoop
    {
        /// <summary>
        /// Runs the thread's message loop for <paramref name="ms"/> milliseconds: under Mono,
        /// Application.DoEvents alone does not always fire Windows Forms timers.
        /// </summary>
        public static void Run(int ms)
        {
            var context = new ApplicationContext();
            using (var stop = new Timer { Interval = ms })
            {
                stop.Tick += (s, e) => { stop.Stop(); context.ExitThread(); };
                stop.Start();
                Application.Run(context);
            }
        }
    }
}

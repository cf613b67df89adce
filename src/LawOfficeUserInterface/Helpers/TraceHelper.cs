/*
 * Writes timestamped lines to System.Diagnostics.Trace only when the given switch is at Verbose
 * level; a null switch writes nothing.
 */
using System;
using System.Diagnostics;

namespace LawOfficeUserInterface.Helpers
{
    public class TraceHelper
    {
        private static TraceSwitch _TraceLevel = new TraceSwitch("LawOfficeClientLog", "Log de saida");

        public static void TraceVerboseDateFormat(TraceSwitch ts, string methodName, string message)
        {
            // For method Save and message ok, the line reads the local time as dd/MM/yyyy
            // HH:mm:ss, two spaces, then [Save] ok.
            TraceVerboseDateFormat(ts, string.Format(" [{0}] {1}", methodName, message));
        }

        public static void TraceVerboseDateFormat(TraceSwitch ts, string message)
        {
            if (ts == null) return;
            Trace.WriteLineIf(ts.TraceVerbose, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + string.Format(" {0}", message));
        }

        public void WriteLog(string method, string message)
        {
            TraceHelper.TraceVerboseDateFormat(_TraceLevel, method, message);
        }
    }
}

using System;
using System.Windows.Forms;
using System.Threading;

namespace LawOfficeUserInterface.Helpers
{
    public class CursorHelper
    {
        /// <summary>
        /// The cursor goes back to default only after every AddCursorWait has a matching
        /// RemoveCursorWait.
        /// </summary>
        static int _contaCursor = 0; // conta o número de vezes que o AddCursorWait é chamado.
        static Object _obj = new Object();
        /// <summary>
        /// Adiciona o cursor de espera na tela e soma 1 a cada vez que é chamado o método.
        /// </summary>
        public static void AddCursorWait()
        {
            lock (_obj)
            {
                Interlocked.Increment(ref _contaCursor);

                if (Cursor.Current != Cursors.WaitCursor)
                    Cursor.Current = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Subtrai 1 cada vez que é chamado.
        /// Quando a conta chega a zero, finalizará a chamada do cursor de wait
        /// </summary>
        public static void RemoveCursorWait()
        {
            lock (_obj)
            {
                Interlocked.Decrement(ref _contaCursor);

                // Extra removes clamp the count at zero instead of going negative, so the next
                // AddCursorWait starts again from 1.
                if (_contaCursor <= 0)
                {
                    Cursor.Current = Cursors.Default;
                    _contaCursor = 0;
                }
            }
        }

        public static int CountWait
        {
            get
            {
                lock (_obj)
                {
                    return _contaCursor;
                }
            }
        }
    }
}

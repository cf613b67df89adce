using System;
using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// UserControl base dos controles do framework.
    /// </summary>
    public class UserControlBase : UserControl
    {
        /// <summary>
        /// Retorna o pai mais próximo que é do tipo informado (ou derivado dele), ou null se nenhum for.
        /// </summary>
        public Control GetNextParent(Type type)
        {
            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (type.IsInstanceOfType(parent))
                    return parent;
            }
            return null;
        }
    }
}

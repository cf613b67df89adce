namespace LawOfficeUICommon.Common
{
    #region using

    using TORMETO.Framework.Windows.Forms;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Classe para UserControls de BI
    /// </summary>
    public class BIUserControlBase : TORMETO.Framework.Windows.Forms.UserControlBase
    {

        #region Properties

        /// <summary>
        /// Propriedade de Visões.
        /// </summary>
        public List<TORMETOComboBox> ComboVisoes { get; set; }

        /// <summary>
        /// Propriedade que retorna o nome do relatório
        /// </summary>
        public string NomeRelatorio { get; set; }

        #endregion

    }
}

using System;
using System.Xml;

namespace LawOfficeUICommon.Controls
{
    /// <summary>
    /// Dados dos eventos Salvar e Salvar cópia do relatório: o layout da grade em XML.
    /// </summary>
    public class RelSalvarLayoutEventArgs : EventArgs
    {
        /// <summary>
        /// Layout da grade (ordem e visibilidade das colunas, visão e filtros), que o
        /// InfragisticsExportGrid.LoadXml aplica de volta.
        /// </summary>
        public XmlDocument GridSchema { get; set; }
    }
}

/*
 * Declares a two-value preview orientation and a filter contract. The contract can clear filters,
 * set a filter by FilterType and field key or with a flag pair and a name, and list FilterFields.
 * It also gives a default type and whether the type can change, takes type changes, calls
 * AlteraInativoAtivo, and reports the last situation and terms.
 */
using System.Windows.Forms;
using TORMETO.LawOffice.Messages;
using Janus.Windows.EditControls;
using LawOfficeUserInterface.Common;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace LawOfficeUserInterface.Templates
{
    public enum PreviewOrientation
    {
        Horizontal,
        Vertical
    }

    public interface IFilterSupport
    {
        void CleanFilter();

        void SetFilter(FilterType filterType, string fieldKey, object value);

        void SetFilter(FilterType filterType, string fieldKey, bool filtrarPorFilial, bool PesquisarClientePorCNPJFilial, string nomeFilial);

        FilterField[] FilterFields { get; }

        FilterType DefaultType { get; }

        bool CanChangeType { get; }

        void TypeChanged(FilterType filterType);

        void AlteraInativoAtivo(SituacaoDeFiltroDaTelaUIPrincipal Situacao);

        SituacaoDeFiltroDaTelaUIPrincipal UltimoFiltroUsado { get; }

        string LastTerms { get; }
    }
}

/*
 * Holds one simulated row result: a value, a percent and a key, each starting at its type's
 * MinValue until set.
 */
namespace LawOfficeUserInterface
{
    public class GridPercentualValorSimulado
    {
        public decimal Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        public decimal Percentual
        {
            get { return _percentual; }
            set { _percentual = value; }
        }

        public int Chave
        {
            get { return _chave; }
            set { _chave = value ; }
        }

        /// <summary>
        /// MinValue serves as the unset marker.
        /// </summary>
        private decimal _valor = decimal.MinValue;
        private decimal _percentual = decimal.MinValue;
        private int _chave = int.MinValue;
    }
}

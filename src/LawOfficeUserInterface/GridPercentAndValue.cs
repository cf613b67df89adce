using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUICommon.Common;

namespace LawOfficeUserInterface
{
    /// <summary>
    /// Grid com Colunas que possui relação de Percentual e Valor juntas. ex: Honorario, Av. após.
    /// </summary>
    public class GridPercentAndValue : GridEX
    {
        /// <summary>
        /// Total amount in two decimals; every value cell is derived from it times ValorCambio
        /// times the row percentage.
        /// </summary>
        private decimal _valorInteiro;//valor que sobre o percentual é aplicado obter o valor.
        private decimal _restante;//valor restante de valorInteiro atravez do percentual somado na coluna KeyColunaPercentual
        private string _keyp;//chave da coluna percentual
        private string _keyv;//chave da coluna valor
        private bool _PermiteExtravasar;
        private bool _dividirPercentual = true;
        private bool _showSimbolPercent;
        private string _simbPerc = "";
        /// <summary>
        /// Defaults to 1, so the amount to split equals ValorInteiro unless a rate is set.
        /// </summary>
        private decimal _valorCambio = 1.0m; //multiplicar pelo valor para obter o percentual atraves dele valor

        public GridPercentAndValue()
        {
            AutoEdit = true;

            KeyPress += GridPercentAndValue_KeyPress;
            KeyDown += GridPercentAndValue_KeyDown;
        }

        #region Propriedade

        public bool PermiteExtravasar  {
            get { return _PermiteExtravasar; }
            set { _PermiteExtravasar = value; }
        }

        /// <summary>
        /// Recomputes on every read and so raises RestanteChanged each time it is read.
        /// </summary>
        public decimal Restante {
            get
            {
                AtualizaRestante();
                return _restante;
            }
        }

        /// <summary>
        /// Propriedade para permitir definiar que novas linhas inseridas no grid divida igualmente o calculo entre a nova entrada.
        /// </summary>
        public bool DividirPercentual
        {
            get { return _dividirPercentual; }
            set { _dividirPercentual = value; }
        }

        public bool ShowSimbolPercent
        {
            get { return _showSimbolPercent; }
            set
            {
                _showSimbolPercent = value;
                if (_showSimbolPercent)//mostrar simbolo "%"
                    _simbPerc = "%"; 
                else
                    _simbPerc = "";

                // Assumes KeyColunaPercentual was set first; with _keyp still null the column
                // lookup fails.
                RootTable.Columns[_keyp].FormatString = @"##0.00\" + _simbPerc;
                RootTable.Columns[_keyp].NullText = @"0,00" + _simbPerc;
            }
        }

        /// <summary>
        /// Valor para multiplicar por valorInteiro para obter o percentual.
        /// </summary>
        public decimal ValorCambio       
        {
            get { return _valorCambio; }
            set { _valorCambio = value; }
        }

        /// <summary>
        /// Valor inteiro vezes o câmbio, sobre o qual as colunas de valor são calculadas.
        /// </summary>
        private decimal ValorInteiroComCambio
        {
            get { return decimal.Round(decimal.Multiply(_valorInteiro, _valorCambio), 2); }
        }

        /// <summary>
        /// Valor inteiro onde grid inteiro operari com base neste valor.
        /// </summary>
        public decimal ValorInteiro 
        {
            get { return decimal.Round(_valorInteiro, 2); }
            set
            {
                // With no rows the new total is dropped entirely and not stored, so it has to be
                // set again after rows are loaded.
                if (RowCount == 0)
                    return;

                // Only a real change in the rounded total re-splits the percentages; setting the
                // same value keeps percentages the user typed.
                var mudou = _valorInteiro != decimal.Round(value, 2);//Valor Antigo Diferente Valor Novo

                _valorInteiro = decimal.Round(value, 2);
                if (DividirPercentual && mudou)
                    DividirValorIgualmente();
                // Runs even when the total is unchanged, so the value cells are always rebuilt
                // from the current percentages.
                AplicarValor(_valorInteiro, this._valorCambio);

                Refresh();
                AtualizaRestante();
            }
        }

        /// <summary>
        /// Chave da coluna percentual, atribua esta chave para ela seja calculado sobre o valor inteiro
        /// <seealso cref="ValorInteiro"/>
        /// </summary>
        public string KeyColunaPercentual 
        {
            get { return _keyp; }
            set {
                // value must not be null, and the column must exist in RootTable, or this throws.
                _keyp = value.Trim();
                RootTable.Columns[_keyp].EditTarget = EditTarget.InputMask;
                RootTable.Columns[_keyp].MaskPrompt = ' ';
                RootTable.Columns[_keyp].FormatString = @"##0.00\" + _simbPerc;
                RootTable.Columns[_keyp].EmptyStringValue = 0;//É colocado este valor caso esteja vazia a coluna df ToolTipText, é injetado este valor e evita ter que escrever novamente caso mude
                RootTable.Columns[_keyp].DefaultValue = 0;
                RootTable.Columns[_keyp].InputMask = "!999.99";
                RootTable.Columns[_keyp].TextAlignment = TextAlignment.Far;
                RootTable.Columns[_keyp].NullText = @"0,00" + _simbPerc;

                // Values are recalculated only once both column keys are known, whichever of them
                // is set last.
                if (_keyp != null && _keyp != "" && _keyv != null && _keyv != "")
                {
                    AplicarValor(_valorInteiro, this._valorCambio);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Chave da coluna valor
        /// </summary>
        public string KeyColunaValor 
        {
            get { return _keyv; }
            set {
                _keyv = value.Trim();
                RootTable.Columns[_keyv].EditTarget = EditTarget.InputMask;
                RootTable.Columns[_keyv].MaskPrompt = ' ';
                RootTable.Columns[_keyv].FormatString = @"#,##0.00";
                RootTable.Columns[_keyv].EmptyStringValue = 0;//É colocado este valor caso esteja vazia a coluna df ToolTipText, é injetado este valor e evita ter que escrever novamente caso mude
                RootTable.Columns[_keyv].DefaultValue = 0;
                RootTable.Columns[_keyv].InputMask = "!999999999.99";
                RootTable.Columns[_keyv].TextAlignment = TextAlignment.Far;
                RootTable.Columns[_keyv].NullText = @"0,00";

                if (_keyp != null && _keyp != "" && _keyv != null && _keyv != "")
                {
                    AplicarValor(_valorInteiro, this._valorCambio);
                    Refresh();
                }
            }
        }

        #endregion

        public delegate void SomethingChangedDelegate(GridPercentAndValue sender);
        /// <summary>
        /// Evento ativado se mudar o valor restante do percentual.
        /// </summary>
        public event SomethingChangedDelegate RestanteChanged;

        #region Métodos Públicos

        /// <summary>
        /// Chama o método que aplica a porcentagem com base no valor inteiro.
        /// </summary>
        public void RecalculaValorInteiro()
        {
            AplicarValor(_valorInteiro, this._valorCambio);
            Refresh();
            this.AtualizaRestante();
        }

        /// <summary>
        /// Divide o valor igualmente para todos registros de acordo com o total registros no grid.
        /// </summary>
        public void DividirValorIgualmente()
        {
            // Any missing precondition makes this a silent no-op.
            if (RootTable == null)
                return;
            if (_keyp == null || _keyp.Trim() == "" || _keyv == null || _keyv.Trim() == "")
                return;
            if (RowCount == 0)
                return;
            // Compares against int.MinValue used as a sentinel for no total.
            if (_valorInteiro == int.MinValue)
                return;
            GridDividirPercentual();
            AplicarValor(_valorInteiro, this._valorCambio);
            Refresh();
            AtualizaRestante();
        }
     
        /// <summary>
        /// Método(ação) para efeturar a divisão do valor igualmente para todos percentuais os valores restantes dividindo a quantidade de registros.
        /// </summary>
        private void GridDividirPercentual()
        {
            if (_keyp == null || _keyp.Trim() == "")
                return;
            if (RowCount == 0)
                return;

            // Uses full decimal precision: 3 rows give 33.333...% each, displayed as "33.33" while
            // the stored value keeps every digit.
            decimal valorDivido = decimal.Divide(100, RowCount);

            foreach (var linha in this.GetRows())
            {
                linha.BeginEdit();
                linha.Cells[_keyp].Value = valorDivido;
                // Text and ToolTipText are written alongside Value so the display matches without
                // waiting for a reformat.
                linha.Cells[_keyp].Text = valorDivido.ToString("0.00") + this._simbPerc;
                linha.Cells[_keyp].ToolTipText = valorDivido.ToString();
                linha.EndEdit();
            }
        }
 

        /// <summary>
        /// Valida todos valores e percentuais que precisam ser maiores que zero.
        /// </summary>
        public bool ValidaValoresEPercentuais()
        {
            if (RowCount == 0)
                return true;

            bool result = true;

            foreach (GridEXRow linha in this.GetRows())
            {
                if(!Util.StringIsEmptyOrNull(this._keyp) && linha.Cells[_keyp].Value != null
                    && (decimal)linha.Cells[_keyp].Value <= 0.0m)
                {
                    result = false;
                    break;
                }
                if (!Util.StringIsEmptyOrNull(this._keyv) && linha.Cells[_keyv].Value != null
                    && (decimal)linha.Cells[_keyv].Value <= 0.0m)
                {
                    result = false;
                    break;
                }
            }

            // Shows a warning box as a side effect; callers only need the returned flag.
            if(!result)
                MessageBox.Show("Não é permitido valores ou percentuais menores ou iguais a zero.", "LawOffice",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return result;
        }
        
        #endregion










        #region Aplicar Método

        /// <summary>
        /// Atualiza o valor restante {Restante} dependo do percentual aplicado.
        /// </summary>
        private void AtualizaRestante()
        {
            if (_keyv == null || _keyv.Trim() == "")
                return;

            decimal valor = 0;

            //Sendo a coluna atual KeyColunaValor enquanto a variável EditMode estiver com false/0(Edição ativada) e e a coluna for a mesma KeyColunaValor(valor)
            //é recuperado o valor da variável temporária EditTextBox.Text(Par edição) e é apartir desta variável que é colocado o valor a quina coluna
            //enquanto estiver em edição.
            if (this.CurrentColumn !=null && this.CurrentColumn.Key == _keyv && this.EditMode == EditMode.EditOn)
            {
                // Convert uses the current culture; the edit text is expected to hold a comma
                // decimal such as "1.234,50" without dots.
                valor += Convert.ToDecimal(EditTextBox.Text);//pega do campo temporario enquanto esta em edição
                //É pego os outros valores que não é o campo temporario que esta em edição, assim fica correto com o sistema.
                foreach (var linha in this.GetRows())
                    if (linha.Position != Row)
                        valor += (decimal)linha.Cells[_keyv].Value;//Valido enquanto esta em edição.
            }
            else//soma todos valores tanto inputados como divisões do sistema
                foreach (var linha in this.GetRows())
                     valor += linha.Cells[_keyv].Value == null ? 0 : (decimal)linha.Cells[_keyv].Value;

            // Positive means part of the total is still unallocated; negative means the rows
            // exceed the total.
            this._restante = ValorInteiroComCambio - valor;

            if (RestanteChanged != null)
                RestanteChanged.Invoke(this);
        }


        /// <summary>
        /// Multiplicar (valorInteiro)X(RetornaFormatoPercentual(TAXA)) e aplica o resutado em todas colunas do percentual 
        /// buscando o percentual atual e fazendo uso do mesmo para calcular o valor do percentual, no final divide 100(até obter o resultado real).
        /// </summary>
        /// <param name="vlValorAplicar">O valor inteiro padrão.</param>
        /// <param name="vlTaxa">Retorna o valor atraves da taxa do valor inteiro.</param>
        private void AplicarValor(decimal vlValorAplicar/*valor inteiro atraves deste valor é calcula o percentual*/, decimal vlTaxa)
        {
            if (RootTable == null)
                return;
            if (RowCount == 0)
                return;
            if (_keyp == null || _keyp.Trim() == "" || _keyv == null || _keyv.Trim() == "")
                return;

            //É colocado null na current para tratar problemas ao aplicar valor durante uma edição. Edição que recalcula o percentual e o valor, est faz contato ao banco causando esse problema.
            CurrentColumn = null;


            //Percentual que aplica valor e soma aplicado
            decimal valorAplicado = 0;
            decimal somaPorcentagem = 0;

            //É colocado o valor inicial de aplicação.
            decimal valorParaAplicar = decimal.Round(decimal.Multiply(vlValorAplicar, vlTaxa), 2);//obtem o valor aplicado atraves da taxa calculado sobre o valor inteiro

            //Atualiza a linha da grid datasouce com os valores da grid visualização.
            foreach (var linha in this.GetRows())
            {
                linha.BeginEdit();

                if (valorParaAplicar == decimal.Zero)
                {
                    linha.Cells[_keyv].Value = decimal.Zero;
                    // Stores zero but shows the amount text; with an amount of zero both read
                    // 0.00.
                    linha.Cells[_keyv].Text = valorParaAplicar.ToString("#,##0.00");
                }
                else if (linha.Cells[_keyp].Value == null || (decimal) linha.Cells[_keyp].Value == decimal.Zero)
                {
                    linha.Cells[_keyv].Value = decimal.Zero;
                    linha.Cells[_keyv].Text = decimal.Zero.ToString("#,##0.00");
                }
                else
                {
                    decimal valorTemp = 0, porcentagem = 0;

                    //multiplica o valor para ser colocado sobre o valor inteiro, no valor da porcentagem em porcentagem, assim obtendo o valor para ser colocado no percentual.
                    if (linha.Cells[_keyp].Value != null)
                        porcentagem = (decimal)linha.Cells[_keyp].Value;
                    valorTemp = decimal.Multiply(valorParaAplicar, porcentagem);
                    valorTemp = decimal.Divide(valorTemp, 100);
                    // Each row is rounded separately, so the sum can miss by cents: 1000 at
                    // 33.333...% each gives 3 × 333.33 = 999.99.
                    valorTemp = decimal.Round(valorTemp, 2);

                    linha.Cells[_keyv].Value = valorTemp;
                    linha.Cells[_keyv].Text = valorTemp.ToString("#,##0.00");

                    //Variável para estatísticas para usar no controle de ajuste dos valores dentro da regra de negócio dos controles.
                    valorAplicado += valorTemp;
                    somaPorcentagem += linha.Cells[_keyp].Value == null ? 0 : (decimal)linha.Cells[_keyp].Value;
                }
                linha.EndEdit();
            }

            //Ajusta em caso de erro durante o calculo 
            decimal restanteValorAplicado = valorParaAplicar - valorAplicado;
            // A deficit is corrected only when the percentages add to about 100 (≥ 99.999999), an
            // excess only when they add to about 100 at most (≤ 100.000001).
            if ((restanteValorAplicado < decimal.Zero
                    && somaPorcentagem <= 100000001.0m / 1000000)
                || (restanteValorAplicado > decimal.Zero
                    && somaPorcentagem >= 99999999.0m / 1000000)
                )
            {
                // Example: a 0.01 deficit adds one cent to the first row with a nonzero
                // percentage.
                decimal ajuste = restanteValorAplicado > decimal.Zero ? 0.01m : -0.01m;
                do
                {
                    foreach (var l in this.GetRows())
                    {
                        // Only rows with a percentage receive cents, keeping zero-percent rows at
                        // zero.
                        if (l.Cells[_keyp].Value != null && (decimal)l.Cells[_keyp].Value != decimal.Zero)
                        {
                            if (l.Cells[_keyv].Value == null)
                                l.Cells[_keyv].Value = 0;
                            l.BeginEdit();
                            l.Cells[_keyv].Value = (decimal)l.Cells[_keyv].Value + ajuste;
                            l.Cells[_keyv].Text = ((decimal)l.Cells[_keyv].Value).ToString("#,##0.00");
                            l.EndEdit();

                            restanteValorAplicado -= ajuste;
                            if (restanteValorAplicado == decimal.Zero)
                                break;
                        }
                    }//foreach
                } while (restanteValorAplicado != decimal.Zero);
            }
        }

        /// <summary>
        /// Máximo de entrada que o percentual suporta.
        /// </summary>
        /// <returns></returns>
        private decimal MaxEntradaPorcentagem()
        {
            // Sums the current column over every other row; the remainder up to 100 is what this
            // row may take.
            int r = Row;
            decimal maxValor = 0;

            foreach (var l in this.GetRows())
                if (l.Position != r)
                    maxValor += l.Cells[Col].Value == null ? decimal.Zero : (decimal)l.Cells[Col].Value;


            return 100 - maxValor;
        }

        /// <summary>
        /// Máximo de entrada o grid suporta, esse valor dependerá do valor inteiro.
        /// </summary>
        /// <returns></returns>
        private decimal MaxEntradaValor()
        {
            int r = Row;
            decimal maxValor = 0;

            foreach (var l in this.GetRows())
                if (l.Position != r)
                    maxValor += l.Cells[Col].Value == null ? decimal.Zero : (decimal)l.Cells[Col].Value;


            // Example: total 1000 with other rows holding 600 lets this row take at most 400.
            return ValorInteiroComCambio - maxValor;
        }

        /// <summary>
        /// método para posicionar o cursor para o final da linha quando aberto o campo de edição.
        /// </summary>
        private void PosicionaCursor()
        {
            if (EditTextBox != null)
                EditTextBox.SelectionStart = EditTextBox.Text.Length;//deixa no final sempre o texto
        }

        /// <summary>
        /// Realiza o ajuste do valor quando uma entrada for inserida ajustar os lados.Ex: 90,80, ao inserir novos valores ele path de trás para frente adicionando espaço.
        /// </summary>
        /// <param name="InputFit">quantidade de espaços que deverão acompanhar o valor.</param>
        private void AjustaString(int InputFit)
        {
            // InputFit is the mask length minus the leading "!", e.g. 6 for "!999.99".
            EditTextBox.Text = RetornaAjustaString(EditTextBox.Text, InputFit);
        }

        /// <summary>
        /// Realiza o ajuste do valor quando uma entrada for inserida ajustar os lados.Ex: 90,80, ao inserir novos valores ele path de trás para frente adicionando espaço.
        /// </summary>
        /// <param name="texto">Texto de entrada.</param>
        /// <param name="InputFit">Quantidade de espaços que deverão acompanhar o valor.</param>
        private string RetornaAjustaString(string texto, int InputFit)
        {
            // Assumes at least four characters; a shorter text throws on the index.
            if (texto[texto.Length - 1] == ' ' || texto[texto.Length - 2] == ',')
            {
                // Right-aligned typing: the digits shift and the comma is put back two places from
                // the end, so "9080" reads "90,80".
                string t = texto.TrimEnd();
                if (t.Length < InputFit)
                    t = " " + t;

                t = t.Replace(",", "");
                t = t.Insert(t.Length - 2, ",");

                if (t.Trim().StartsWith(","))
                {
                    // A leading comma gets a zero before it, so ",50" becomes "0,50".
                    t = t.Insert(t.Length - 3, "0");
                    t = t.Remove(0, 1);
                }

                return t;
            }
            else if (texto[texto.Length - 4] == ',')
            {
                string t = texto.Replace(",", "");
                t = t.Insert(t.Length - 2, ",");

                // Drops the leading character so the text never grows past the mask width.
                if (t.Length > InputFit)
                    t = t.Remove(0, 1);

                return t;
            }

            return texto;
        }

        /// <summary>
        /// Aplica o valor entre as colunas depdendendo o percentual ou o valor inteiro das colunas.
        /// </summary>
        private void AjustaOutraColuna()
        {
            if (EditMode == EditMode.EditOn && EditTextBox != null)
            {
                if (CurrentColumn.Key == _keyp)
                {
                    // Percent times total over 100: 25% of 1000 gives 250.00.
                    decimal valor = decimal.Multiply(Convert.ToDecimal(this.EditTextBox.Text.Trim()), ValorInteiroComCambio);//Recupera o valor do percentual
                    if (valor > decimal.Zero)
                    {
                        valor = decimal.Divide(valor, 100);
                        valor = decimal.Round(valor, 2);
                    }

                    //Cola no campo de coluna valor
                    if (this._keyv != null && RootTable != null && RootTable.Columns.Contains(this._keyv))
                    {
                        // Edit mode is switched off while the other column is written, then put
                        // back on the column being typed in.
                        EditMode = EditMode.EditOff;
                        CurrentColumn = RootTable.Columns[this._keyv];

                        decimal maxValor = MaxEntradaValor();//Máximo de entrada que o campo suporta

                        // Unless overflow is allowed, the value is capped at what the other rows
                        // leave of the total.
                        if (valor > maxValor && !this._PermiteExtravasar)
                            valor = maxValor;

                        GetRow().Cells[this._keyv].Text = valor.ToString("#,##0.00"); //Colo a visualização da coluna de exibição
                        GetRow().Cells[this._keyv].Value = valor; //Colo a visualização da coluna de data

                        CurrentColumn = RootTable.Columns[this._keyp];
                        EditMode = EditMode.EditOn;
                    }
                }
                else if (CurrentColumn.Key == _keyv)
                {
                    // Rounded to four places before ×100, so the percent keeps two decimals:
                    // 333.33 of 1000 gives 33.33%. A zero total gives zero percent.
                    decimal porcentagem = ValorInteiroComCambio == decimal.Zero ? decimal.Zero : Math.Round(decimal.Divide(Convert.ToDecimal(this.EditTextBox.Text.Trim()), ValorInteiroComCambio), 4);//Recupera o valor do percentual
                    porcentagem = decimal.Multiply(porcentagem, 100);

                    //Cola no campo de coluna valor
                    if (this._keyp != null && RootTable != null && RootTable.Columns.Contains(this._keyp))
                    {
                        EditMode = EditMode.EditOff;
                        CurrentColumn = RootTable.Columns[this._keyp];

                        // Called after CurrentColumn is moved, so the cap sums the percentage
                        // column of the other rows.
                        decimal maxValor = MaxEntradaPorcentagem();//Máximo de entrada que o campo suporta

                        if (porcentagem > maxValor && !this._PermiteExtravasar)
                            porcentagem = maxValor;

                        GetRow().Cells[this._keyp].Text = porcentagem.ToString("0.00") + this._simbPerc; //Colo a visualização da coluna de exibição
                        GetRow().Cells[this._keyp].Value = porcentagem; //Colo a visualização da coluna de data
                        GetRow().Cells[this._keyp].ToolTipText = porcentagem.ToString();


                        CurrentColumn = RootTable.Columns[this._keyv];
                        EditMode = EditMode.EditOn;
                    }
                }//se e campo valor ou percentual

                //Coloca cursor no final do campo
                PosicionaCursor();
            }//Se esta em modo de edição e tem campo ativo
        }

        /// <summary>
        /// Tira/Cut as casas decimais de um decimal.
        /// </summary>
        /// <param name="valor">Valor que se deseja cortar</param>
        /// <returns>Texto do valor.</returns>
        private string CutDecimal(decimal valor)
        {

            string valorTexto = valor.ToString();
            if (valorTexto.IndexOf(',') < 0)
                return valor.ToString("0.00");


            // Relies on a comma decimal separator; digits past the second decimal are cut, not
            // rounded.
            int qtdACut = (valorTexto.Length - valorTexto.IndexOf(',')) - 3;//Total de casas a tirar
            return qtdACut > 0 ? valorTexto.Substring(0, valorTexto.Length - qtdACut) : valorTexto;
        }

        #endregion

        #region Eventos do Componente

        /// <summary>
        /// Método chamado durante a formatação da linha do grid para comparar os valores e fazer as necessárias adaptações.
        /// </summary>
        protected override void OnFormattingRow(RowLoadEventArgs e)
        {
            base.OnFormattingRow(e);

            // Keeps the tooltip carrying the full-precision percentage that the two-decimal format
            // hides.
            if (_keyp != null && e.Row.GridEX.RootTable.Columns.Contains(_keyp) && e.Row.Cells[_keyp].Value != null)  
                e.Row.Cells[this._keyp].ToolTipText = ((decimal)e.Row.Cells[this._keyp].Value).ToString();
        }

        /// <summary>
        /// Responsável por fazer as seguintes coisas aplicar os valores ou percentuais entre as colunas, 
        /// e no momento de entrada dos dados ele valida o máximo de entrada de dados.
        /// </summary>
        private void GridPercentAndValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.EditMode == EditMode.EditOn && EditTextBox != null)
            {
                Janus.Windows.GridEX.GridEXColumn c = this.CurrentColumn;
                int posicoes = 0;
                decimal maxValor = 0;
                if (c.Key == this._keyv)
                {
                    maxValor = MaxEntradaValor();
                    // Mask length minus one for the leading "!" gives the number of input
                    // positions.
                    posicoes = c.InputMask.Length - 1;
                }
                else if (c.Key == this._keyp)
                {
                    maxValor = MaxEntradaPorcentagem();
                    posicoes = c.InputMask.Length - 1;
                }
                else
                    return;

                PosicionaCursor();

                // Backspace (char 8) is handled here so the mask shifts right instead of deleting;
                // "0,00" is left untouched.
                if (e.KeyChar == (char)Keys.Back)//passar //validar se esta vazio a coluna
                {
                    if (EditTextBox.Text.Trim() != "0,00")
                    {
                        //remove ultimo caracter e insere um vazio depois ajusta a string para ser colocada na coluna de exibição
                        EditTextBox.Text = EditTextBox.Text.Remove(EditTextBox.Text.Length - 1, 1) + " ";

                        AjustaString(posicoes);
                        AjustaOutraColuna();
                        AtualizaRestante();
                    }
                    e.Handled = true;
                    return;
                }
                else if (EditTextBox.Text.Trim().Length < posicoes && e.KeyChar >= 48 && e.KeyChar <= 57)
                {
                    string t = this.EditTextBox.Text + e.KeyChar.ToString();
                    // Drops a leading zero so "0,05" followed by 1 becomes "0,51" rather than
                    // growing.
                    if (t.Trim().StartsWith("0"))
                    {
                        int indiceZero = t.IndexOf('0');
                        t = t.Remove(indiceZero, 1);
                        if ((indiceZero - 1) < 0)
                            t = t.Insert(0, " ");
                        else
                            t = t.Insert(indiceZero - 1, " ");
                    }

                    t = RetornaAjustaString(t, posicoes);

                    // The typed digit is rejected unless it stays within the remaining amount or
                    // overflow is allowed.
                    if (Convert.ToDecimal(t.Trim()) <= maxValor || this._PermiteExtravasar)
                    {
                        EditTextBox.Text = t;
                        AjustaOutraColuna();
                        AtualizaRestante();
                    }

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Esse evento valida a entrada de dados via keyborad para ele não realizar nenhuma ação caso tenha que parar nos campos de grids.
        /// </summary>
        private void GridPercentAndValue_KeyDown(object sender, KeyEventArgs e)
        {
            //sempre que for numero habilita o campo editavel, quando for seta habilita o campo editavel e avança o cursor/coluna
            if (this.EditMode == EditMode.EditOn && (CurrentColumn.Key == this._keyp || CurrentColumn.Key == this._keyv))
            {
                // Left arrow leaves the cell instead of moving the caret inside the mask.
                if (e.KeyCode == Keys.Left)
                {
                    EditMode = EditMode.EditOff;
                    Col = CurrentColumn.Position - 1;//ir para a coluna que e realmente editavel
                    // Edit mode comes back only if the column on the left is editable.
                    if (Col >= 0 && CurrentColumn.EditType != EditType.NoEdit)
                        EditMode = EditMode.EditOn;
                    e.Handled = true;
                }
            }

            PosicionaCursor();
        }

        /// <summary>
        /// Método colocando o foco na linha do grid e colocando a mascara para operar a string 'grande'.
        /// </summary>
        protected override void OnEditModeChanged(EventArgs e)
        {
            base.OnEditModeChanged(e);
            if (EditTextBox != null)
            {
                Janus.Windows.GridEX.GridEXColumn c = this.CurrentColumn;
                if (c.Key == this._keyp || c.Key == this._keyv)
                {
                    int posicoes = c.InputMask.Length - 1;

                    // Strips grouping dots, padding spaces and the "%" sign so the text fits the
                    // mask's digit-only layout.
                    EditTextBox.Text = this.EditTextBox.Text.Replace(" ", "");
                    EditTextBox.Text = this.EditTextBox.Text.Replace(".", "");
                    if (this._simbPerc != "")
                        EditTextBox.Text = this.EditTextBox.Text.Replace(_simbPerc, "");

                    // Pads on the left to the mask width so digits fill from the right.
                    if (EditTextBox.Text.Length < posicoes)
                        EditTextBox.Text = (new string(' ', (posicoes - EditTextBox.Text.Length))) + EditTextBox.Text;

                    PosicionaCursor();
                }
            }
        }

        /// <summary>
        /// Ao atualizar uma linha do grid ele da um ajuste para retirar problemas de decimal caso exista algum valor buggado.
        /// </summary>
        protected override void OnCellEdited(ColumnActionEventArgs e)
        {
            base.OnCellEdited(e);
            if (e.Column.Key == this._keyv)
            {
                if (GetRow().Cells[this._keyv].Value == null)
                    GetRow().Cells[this._keyv].Value = 0;

                // Reformats and reparses the cell so text and value agree to two decimals.
                GetRow().Cells[this._keyv].Text = Convert.ToDecimal(GetRow().Cells[this._keyv].Value.ToString().Trim()).ToString("#,##0.00");
                GetRow().Cells[this._keyv].Value = Convert.ToDecimal(GetRow().Cells[this._keyv].Text);
            }
        }

        /// <summary>
        /// Faz o posicionamento do campo editor do grid grande no final do campo texto.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            PosicionaCursor();
        }

        /// <summary>
        /// Faz o posicionamento do campo editor do grid grande no final do campo texto.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            PosicionaCursor();
        }

        /// <summary>
        /// Realiza a formatação de texto, tirando sujeiras que nunca deveria estar ali, mas o componente por ser meio buggado deixa resíduo.
        /// </summary>
        protected override void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
        {
            base.OnCurrentCellChanging(e);

            if (e.Column != null && e.Column.Key == this._keyv)
                e.Row.Cells[this._keyv].Text = e.Row.Cells[this._keyv].Text.Replace(".", "");
            else if (e.Column != null && e.Column.Key == this._keyp && _simbPerc != "")
                e.Row.Cells[this._keyp].Text = e.Row.Cells[this._keyp].Text.Replace(_simbPerc, "");
        }

        #endregion










        #region Simulação de Valores

        /// <summary>
        /// Divide o valor igualmente para todos registros de acordo com o total registros no grid.
        /// </summary>
        public GridPercentualValorSimulado[] SimularDivisaoValorIgualmente(decimal vlValorInterior)
        {
            if (RootTable == null)
                return null;
            if (_keyp == null || _keyp.Trim() == "" || _keyv == null || _keyv.Trim() == "")
                return null;
            if (RowCount == 0)
                return null;
            if (vlValorInterior == int.MinValue)
                return null;

            
            return SimularValor(vlValorInterior, this._valorCambio);
        }

        /// <summary>
        /// Divide o valor via valor interior obtendo o seu percentual e dividindo entre todas o valor
        /// e distruibuindo a última diferença/erro nas casas decimais com o menor percentual possivel.
        /// </summary>
        /// <param name="vlValorAplicar">O valor inteiro padrão.</param>
        /// <param name="vlTaxa">Retorna o valor atraves da taxa do valor inteiro.</param>
        private GridPercentualValorSimulado[] SimularValor(decimal vlValorAplicar/*valor inteiro atraves deste valor é calcula o percentual*/,
            decimal vlTaxa)
        {
            if (RootTable == null)
                return null;
            if (RowCount == 0)
                return null;
            if (_keyp == null || _keyp.Trim() == "" || _keyv == null || _keyv.Trim() == "")
                return null;

            int totalQtdPercentuais = this.RowCount;

            //Percentual que aplica valor e soma aplicado
            decimal valorAplicado = 0;
            decimal somaPorcentagem = 0;

            //É colocado o valor inicial de aplicação.
            decimal valorParaAplicar = decimal.Round(decimal.Multiply(vlValorAplicar, vlTaxa), 2);//obtem o valor aplicado atraves da taxa calculado sobre o valor inteiro

            //Percorre os grid a partir do seu valor (Valor * Taxa = x/Porcentual do Valor Inteiro), auxiliando na próxims calcula.
            GridPercentualValorSimulado[] valoresSimulados = new GridPercentualValorSimulado[totalQtdPercentuais];
            foreach (var row in this.GetRows())
            {
                //Pega o valor do percentual e prepara para fazer os cálculos.
                valoresSimulados[row.AbsolutePosition - 1] = new GridPercentualValorSimulado();
                decimal percentual = 0;
                if (row.Cells[this._keyp].Value != null)
                    percentual = (decimal)row.Cells[this._keyp].Value;


                if (valorParaAplicar == decimal.Zero)
                {
                    valoresSimulados[row.AbsolutePosition - 1].Valor = 0.00m;
                    valoresSimulados[row.AbsolutePosition - 1].Percentual = percentual;
                }
                else
                {
                    decimal valorTemp = 0;

                    //multiplica o valor para ser colocado sobre o valor inteiro, no valor da porcentagem em porcentagem, assim obtendo o valor para ser colocado no percentual.
                    valorTemp = decimal.Multiply(valorParaAplicar, percentual);
                    valorTemp = decimal.Divide(valorTemp, 100.0m);
                    valorTemp = decimal.Round(valorTemp, 2);


                    valoresSimulados[row.AbsolutePosition - 1].Valor = valorTemp;
                    valoresSimulados[row.AbsolutePosition - 1].Percentual = percentual;


                    //Variável para estatísticas para usar no controle de ajuste dos valores dentro da regra de negócio dos controles.
                    valorAplicado += valorTemp;
                    somaPorcentagem += row.Cells[this._keyp].Value == null ? 0 : (decimal)row.Cells[this._keyp].Value;
                }
            }//foreach

            //Ajusta em caso de erro durante o calculo 
            decimal restanteValorAplicado = valorParaAplicar - valorAplicado;
            // Same cent correction as AplicarValor, applied to the returned items only.
            if ((restanteValorAplicado < decimal.Zero
                    && somaPorcentagem <= 100000001.0m / 1000000)
                || (restanteValorAplicado > decimal.Zero
                    && somaPorcentagem >= 99999999.0m / 1000000)
                )
            {
                decimal ajuste = restanteValorAplicado > decimal.Zero ? 0.01m : -0.01m;
                do
                {
                    foreach (var l in valoresSimulados)
                    {
                        //Caso ache um percentual que esteja zerado acha outros e repete o processo.
                        if (l.Percentual != 0.0m)
                        {
                            // Percentual starts at decimal.MinValue in
                            // GridPercentualValorSimulado, but every item here was given a real
                            // percent above.
                            if (l.Percentual == decimal.MinValue)
                                l.Percentual = 0.0m;

                            l.Valor += ajuste;

                            restanteValorAplicado -= ajuste;
                            if (restanteValorAplicado == decimal.Zero)
                                break;
                        }
                    }
                } while (restanteValorAplicado != decimal.Zero);
            }

            return valoresSimulados;
        }

        #endregion
    }//class
}

using System.Windows.Forms;
using TORMETO.LawOffice.Messages;
using Janus.Windows.GridEX.EditControls;
using TORMETO.Framework;

namespace LawOfficeUserInterface.Templates
{
	// usado para Selecionar ou Agregar
	public interface ISelection
	{
		/// <summary>
		/// Indica que o Selecionado é um Agregado
		/// </summary>
		void CarregaAgregado();

		/// <summary>
		/// Mensagem que Foi Selecionada
		/// </summary>
		IMessage MensagemSelecionada { get;  }
	}
}

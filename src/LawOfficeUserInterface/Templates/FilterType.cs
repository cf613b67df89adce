/*
 * Filter mode flags: Basic is 0, the default and the absence of Advanced, which is 1.
 */
using System;
using TORMETO.LawOffice.Messages;
using LawOfficeUserInterface.Helpers;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using Janus.Windows.UI;
using TORMETO.Framework;
using CalteNix.WaitCursor;

namespace LawOfficeUserInterface.Templates
{
	[Flags]
	public enum FilterType
	{
		Basic = 0,
		Advanced = 1
	}
}

/*
 * View flags: List is 0, Card and OneCard are single bits, and None is int.MinValue, the sign bit
 * alone.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.UI.CommandBars;
using TORMETO.Framework;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Helpers;
using System.Windows.Forms;
using TORMETO.LawOffice.Messages;

namespace LawOfficeUserInterface.Templates
{
	[Flags]
	public enum ViewMode
	{
		None = int.MinValue,
		List = 0,
		Card = 1,
		OneCard = 2
	}
}

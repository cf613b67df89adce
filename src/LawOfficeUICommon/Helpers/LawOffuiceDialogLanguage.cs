/*
 * Dialog language choices; Automatic is zero, so it is the default value.
 */
namespace LawOfficeUICommon.Helpers
{
	public enum LawOffuiceDialogLanguage
	{
		Automatic,
		Dutch,
		English,
		French,
		German,
		Italian,
		Portuguese,
		Spanish,
		Russian,
		Swedish,
		Norwegian,
		Danish,
		Japanese
	}
}

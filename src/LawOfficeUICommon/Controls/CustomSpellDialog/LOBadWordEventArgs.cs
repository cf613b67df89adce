/*
 * Event data type that adds no members beyond EventArgs.
 */
namespace LawOfficeUICommon.Controls.CustomSpellDialog
{
    using System;
    
    public class LOBadWordEventArgs : EventArgs
    {
       
    }
}

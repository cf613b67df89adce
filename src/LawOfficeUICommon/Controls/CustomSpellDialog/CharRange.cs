/*
 * Carries a character range as an integer Start and a Text string, both plain settable properties
 * that callers fill in after construction.
 */
using System;
using System.Windows;
using System.Windows.Forms;


namespace LawOfficeUICommon.Controls.CustomSpellDialog
{
    #region using_directives
    
    #endregion 

    #region class CharRange
    public class CharRange
    {
        #region  ctor_overloads
        public CharRange()
        {
           
        }
        
        public CharRange(string s, int i, bool b)
        {
           
        }
        #endregion 

        #region Attributes
        // attributes
        public int Start { get; set; }
        
        /// <summary>
        /// Until assigned, Text is null and Start is 0.
        /// </summary>
        public String Text { get; set; }
        #endregion
    }
    #endregion

}

namespace LawOfficeUserInterface
{
    public enum DeskPopUpStyle
    {
        /// <summary>
        /// Info is zero, so it is the default style.
        /// </summary>
        Info,
        Alert
    }

    public delegate void LawOfficeTreeNodeEvent(LawOfficeTreeNodeEventArgs e);
}

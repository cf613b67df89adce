/*
 * Flag values for corners, one bit each; All is 1|2|4|8, which is 15.
 */
namespace GrapeCity.ActiveAnalysis.Samples.Controls
{
    using System;

    [Flags]
    public enum CornerCurveMode
    {
        All = 15,
        BottomLeft = 4,
        BottomRight = 8,
        None = 0,
        TopLeft = 1,
        TopRight = 2
    }
}

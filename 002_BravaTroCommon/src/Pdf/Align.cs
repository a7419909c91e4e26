namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// Where the text stands relative to the x position given to TextAndTables.AddText.
    /// </summary>
    public enum Align
    {
        LeftAlign,
        CenterAlign,
        RightAlign
    }
}

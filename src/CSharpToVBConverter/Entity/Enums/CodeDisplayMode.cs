namespace CSharpToVBConverter.Entity.Enums
{
    /// <summary>
    /// Which code the display shows.
    /// </summary>
    internal enum CodeDisplayMode
    {
        OriginalCode, // Original code.
        ConvertedCode // Converted code.
    }
}

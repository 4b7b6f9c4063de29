namespace CSharpToVBConverter.Entity.Enums
{
    /// <summary>
    /// The kinds of remark the converter can place in converted code.
    /// </summary>
    internal enum CodeComment
    {
        Note,
        Warning,
        ToDo
    }
}

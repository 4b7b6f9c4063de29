/// <summary>
/// Converts a block of source code and returns the converted code (for example ConversionPasses.ConvertToHeader);
/// CommonUtilities.ConvertTaggedCommentBlocks uses it on code kept in tagged comments.
/// </summary>
internal delegate string SourceConverter(string source);

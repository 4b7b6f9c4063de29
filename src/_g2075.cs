/// <summary>
/// Converts a block of source code and returns the converted code (for example _g2069._g2074);
/// CommonUtilities.ConvertTaggedCommentBlocks uses it on code kept in tagged comments.
/// </summary>
internal delegate string _g2075(string source);

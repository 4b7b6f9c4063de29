/// <summary>
/// Rewrites the member access that follows a string object at the given range of a line (for
/// example NativeTypeConversion.ConvertStringMember); the range is updated to the rewritten text.
/// </summary>
internal delegate void ConvertStringReferences(ref string line, string objectName, ref int startIndex, ref int endIndex);

using System.Collections.Generic;

/// <summary>
/// Tells whether a line is complete or goes on in the next line, and where it should be split
/// (the shape of _g353.FindLineSplit); BlockLineHelper.SpreadContinuationIntoBranches uses it to join lines.
/// </summary>
internal delegate void StabilizeLineMethod(ref string line, string nextLine, Stack<string> indentStack, bool insideBlock, out bool incomplete, out int splitPos, out int openBracePos);

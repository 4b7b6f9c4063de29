using System.Collections.Generic;

/// <summary>
/// Returns the index of the last line of the if / else if / else chain that starts at
/// ifLineIndex, or -1 when the chain has no end.
/// </summary>
internal delegate int LastLineOfIfElseSequenceDelegate(List<string> lines, int ifLineIndex);

using System.Collections.Generic;

/// <summary>
/// Block helpers of CodeHelper that the control-statement tests of BlockLineHelper do not cover: adding the
/// braces of a single-statement body, and telling a while loop from the end of a do-while loop.
/// </summary>
internal static class BlockUtil
{
	/// <summary>
	/// Puts braces around the body of the control statement at index when the body is a single
	/// statement on the following lines, so that more statements can be added to it. A header that
	/// already opens its block, or that ends its own statement with ';', is left alone.
	/// </summary>
	internal static void EnsureBraces(List<string> lines, int index)
	{
		string header = lines[index].Trim();
		string comment;
		CodeLineHelper.SplitComment(ref header, out comment);
		if (OrdinalStringExtensions.EndsWithChar(header, '{') || OrdinalStringExtensions.EndsWithChar(header, ';'))
			return;

		bool singleStatement;
		int bodyEnd = BlockLineHelper.FindStatementEnd(lines, index, out singleStatement);
		if (!singleStatement)
			return;

		// The closing brace goes in first, so bodyEnd still points at the statement when the
		// opening brace is inserted before it.
		string indent = StringFunctions.GetLeadingWhitespace(lines[index]);
		lines.Insert(bodyEnd + 1, indent + "}");
		lines.Insert(bodyEnd, indent + "{");
	}

	/// <summary>
	/// True for a while loop header, and for the "while (...);" that ends a do-while loop. The end
	/// of a do-while is recognised only when the innermost open block is a do-while block, or when
	/// no block stack is given.
	/// </summary>
	internal static bool IsWhileStatement(string line, Stack<ConversionContext> blocks, out bool isWhile, out bool isDoWhileEnd)
	{
		isWhile = false;
		isDoWhileEnd = false;

		if (blocks == null || (blocks.Count > 0 && blocks.Peek().Owner == BlockType.DoWhileBlock))
		{
			if (BlockLineHelper.IsDoWhileEnd(line) || (BlockLineHelper.IsWhileStatement(line) && OrdinalStringExtensions.EndsWithChar(line.TrimEnd(), ';')))
			{
				isDoWhileEnd = true;
				return true;
			}
		}

		if (BlockLineHelper.IsWhileStatement(line))
		{
			isWhile = true;
			return true;
		}

		return false;
	}
}

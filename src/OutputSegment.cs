/*
 * Holds a piece of output text and a pending flag, and adds non-empty text to a StringBuilder.
 */
using System.Text;

	internal partial class OutputSegment
	{
						internal bool IsPending;

						internal string Text;

		internal void AppendTo(StringBuilder builder)
		{
			if (Text.Length > 0)
			{
				builder.Append(Text);
			}
		}
	}

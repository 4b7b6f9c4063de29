/*
 * Tracks brace nesting depth over source lines fed one at a time, skipping braces inside alternate
 * conditional-compilation branches. ProcessLine moves the depth on opening and closing braces and
 * flags when a closing brace brings it to zero or below. Other lines go to
 * TrackPreprocessorDirective, which keeps a stack saying whether each enclosing directive branch
 * counts. Language flags set at construction choose Visual Basic or C#-style directive spellings
 * and turn directive tracking off for Java targets.
 */
using System.Collections.Generic;
using CodeType = CodeLanguage;
using StringHelper = OrdinalStringExtensions;

class BlockDepthTracker
{
	private int _depth;
	private int _conditionalNesting;
	private Stack<bool> _activeBranches = new Stack<bool>();
	private bool _isVisualBasic;
	private bool _isJava;

	internal BlockDepthTracker()
	{
		_isVisualBasic = CSharpSource.SourceCodeType == CodeType.VBCode;
		_isJava = CSharpSource.TargetCodeType == CodeType.JavaCode;
	}

	internal BlockDepthTracker(int initialDepth) : this()
	{
		_depth = initialDepth;
	}

	internal int Depth { get { return _depth; } }

	internal bool ProcessLine(string line, out bool blockClosed)
	{
		blockClosed = false;
		if (line.Length == 0)
			return false;

		// Braces are counted only outside any directive branch or in a first branch that lies in
		// no else side, so the else side never unbalances the depth.
		if (_activeBranches.Count == 0 || _activeBranches.Peek())
		{
			// A line starting with '}' counts only as a close, so "} else {" lowers the depth by
			// one overall.
			if (StringHelper.StartsWithChar(line, '}'))
			{
				_depth--;
				if (_depth <= 0)
					blockClosed = true;
				return true;
			}
			else
			{
				if (line == "{" || StringHelper.EndsWithChar(line, '{') && !StringHelper.StartsWithText(line, CSharpSource.LineCommentPrefix))
				{
					_depth++;
					return true;
				}
			}
		}

		TrackPreprocessorDirective(line);

		return false;
	}

	private void TrackPreprocessorDirective(string line)
	{
		if (_isJava)
			return;

		if (line.Length == 0)
			return;

		if (_isVisualBasic && StringHelper.StartsWithText(line, "#If") || !_isVisualBasic && StringHelper.StartsWithText(line, "#if"))
		{
			_conditionalNesting++;
			// A nested #if inherits its parent's state, so an #if inside an #else side also stays
			// uncounted.
			_activeBranches.Push(_activeBranches.Count == 0 || _activeBranches.Peek());
		}
		else if (_isVisualBasic && StringHelper.StartsWithText(line, "#Else") || !_isVisualBasic && (StringHelper.StartsWithText(line, "#elif") || StringHelper.StartsWithText(line, "#else")))
		{
			if (_activeBranches.Count > 0)
				_activeBranches.Pop();
			_activeBranches.Push(false);
		}
		else if (_isVisualBasic && StringHelper.StartsWithText(line, "#End If") || !_isVisualBasic && StringHelper.StartsWithText(line, "#endif"))
		{
			if (_conditionalNesting > 0)
				_conditionalNesting--;
			if (_activeBranches.Count > 0)
				_activeBranches.Pop();
		}
	}
}

/*
 * Static helpers for a C#-to-C++ conversion pass, holding no state of their own. Initialize and
 * the Reset and Finish methods call fixed sequences of routines on other classes, so any state
 * they touch lives there. The string helpers rewrite generic parameter lists, split field and
 * local declarations into their parts, and convert attribute text. CloseBlocks pops from a block
 * stack the caller owns and reports, through flags and a queue, what kind of block ended.
 */
using System.Collections.Generic;
using System;


internal static class ConversionHelper
{

	/// <summary>
	/// Calls thirteen setup routines on other classes in a fixed order and returns nothing.
	/// </summary>
	internal static void Initialize()
	{
		_g1443.Copyright_LorriVik_g375();
		_g919._g178();
		_g1286.Copyright_LorriVik_g375();
		_g2157.Copyright_LorriVik_g375();
		_g474.Copyright_LorriVik_g375();
        Copyright_LorriVik_g695.Copyright_LorriVik_g375();
        _g564.Copyright_LorriVik_g375();
		_g1747._g178();
		_g166._g178();
		Copyright_LorriVik_g360._g362();
		_g868._g879();
		_g374.Copyright_LorriVik_g375();
		_g381.Copyright_LorriVik_g375();
	}
	internal static void ResetFileState()
	{
		_g564._g361();
		Copyright_LorriVik_g360._g361();
		_g868.Copyright_LorriVik_g880();
	}
	/// <summary>
	/// Acts on the same two nested objects as ResetMemberState, but calls a different routine on
	/// each.
	/// </summary>
	internal static void ResetTypeState()
	{
        _g638.Copyright_LorriVik_g640._g39();
        _g638._g641._g39();
        _g1443._g1444();
	}
	internal static void ResetMemberState()
	{
        _g638.Copyright_LorriVik_g640._g38();
        _g638._g641._g38();
        _g1443._g38();
        _g1573._g38();
        _g933._g38();
	}
	internal static void FinishConversion()
	{
		_g2157.Copyright_LorriVik_g2160();
		_g1697._g1724();
	}
	/// <summary>
	/// The string switch is case-sensitive, so only the exact lowercase words "checked" and
	/// "unchecked" return true.
	/// </summary>
	private static bool IsCheckedKeyword(string word)
	{
		switch (word)
		{
			case "checked":
			case "unchecked":
				return true;
		}
		return false;
	}
	/// <summary>
	/// Expects the opening angle bracket at index 0; the matching close is searched from there.
	/// Example: "&lt;out T&gt;x" gives closingIndex 6, parameter text "out T" and remainder "x".
	/// The result is the prefix constant, then "&lt;", then each parameter preceded by the keyword
	/// constant, then "&gt;", then the remainder. Unmatched brackets return the text unchanged.
	/// </summary>
	internal static string ConvertGenericParameters(string text)
	{
		int closingIndex = _g102._g119(text, 0);
		if (closingIndex == -1)
		{
			return text;
		}
		string remainder;
		if (text.Length > closingIndex + 1)
		{
			remainder = text.Substring(closingIndex + 1);
			// Only the trailing text after the closing bracket goes through the "ref class" and
			// "value class" replacements, never the parameter list.
			if (_g313._g322)
			{
				_g1318._g1347(ref remainder, Copyright_LorriVik_g1975._g1984, "ref class", false, false, true);
				_g1318._g1347(ref remainder, Copyright_LorriVik_g1975._g2037, "value class", false, false, true);
			}
		}
		else
			remainder = "";
		string templateParameters = "";
		// The length closingIndex - 1 leaves out both brackets.
		string parameterText = text.Substring(1, closingIndex - 1);
		string[] parameters = _g1318._g1352(parameterText, ',');
		for (int index = 0; index < parameters.Length; index++)
		{
			parameters[index] = parameters[index].Trim();

			// The trailing space keeps names such as "input" from matching. A variance modifier is
			// reported and then dropped, so "out T" becomes "T".
			if (_g1308._g1312(parameters[index], "out ") || _g1308._g1312(parameters[index], "in "))
			{
				_g998._g1019(_g997.GenericCovarianceContravariance);
				int spaceIndex = _g1308._g1316(parameters[index], ' ');
				parameters[index] = parameters[index].Substring(spaceIndex + 1);
			}
			if (index > 0)
				templateParameters += ", ";
			templateParameters += Copyright_LorriVik_g1975._g2044 + " " + parameters[index].Trim();
		}
		return Copyright_LorriVik_g1975._g2004 + "<" + templateParameters + ">" + remainder;
	}
	/// <summary>
	/// Same rewrite as ConvertGenericParameters, but anything after the closing bracket is dropped.
	/// Each trimmed name is appended to the caller's list, which is never cleared. An unmatched
	/// bracket returns the text unchanged and adds no names.
	/// </summary>
	internal static string ConvertGenericParameterList(string text, List<string> parameterNames)
	{
		int closingIndex = _g102._g119(text, 0);
		if (closingIndex == -1)
		{
			return text;
		}
		string templateParameters = "";
		string parameterText = text.Substring(1, closingIndex - 1);
		string[] parameters = _g1318._g1352(parameterText, ',');
		for (int index = 0; index < parameters.Length; index++)
		{
			parameters[index] = parameters[index].Trim();

			if (_g1308._g1312(parameters[index], "out ") || _g1308._g1312(parameters[index], "in "))
			{
				_g998._g1019(_g997.GenericCovarianceContravariance);
				int spaceIndex = _g1308._g1316(parameters[index], ' ');
				parameters[index] = parameters[index].Substring(spaceIndex + 1);
			}
			if (index > 0)
				templateParameters += ", ";
			templateParameters += Copyright_LorriVik_g1975._g2044 + " " + parameters[index].Trim();
			
			parameterNames.Add(parameters[index].Trim());
		}
		return Copyright_LorriVik_g1975._g2004 + "<" + templateParameters + ">";
	}
	/// <summary>
	/// Every out value is reset before any early return, so a false result leaves empty strings and
	/// false flags. Names already added to variableNames are the exception. It returns false when
	/// no type name is read, when the text after the type starts with neither '[' nor a space, or
	/// when any declarator yields no name.
	/// </summary>
	internal static bool ParseDeclaration(string text, bool isField, out string modifiers, out string typeName, out string convertedType, out string arrayBrackets, out List<string> variableNames, out bool hasInitializer, out List<string> initializers, out bool isGeneric, out string genericArguments, out string convertedGenericArguments, out bool hasKeywordModifier, out bool isImplicitlyTyped)
	{
		modifiers = "";
		convertedType = "";
		typeName = "";
		arrayBrackets = "";
		variableNames = new List<string>();
		initializers = new List<string>();
		hasInitializer = false;
		genericArguments = "";
		convertedGenericArguments = "";
		isGeneric = false;
		hasKeywordModifier = false;
		isImplicitlyTyped = false;
		text = text.Trim();
		// Leading words are peeled off one at a time until a word is not recognised or no space
		// remains. Fields accept the access and storage modifier constants plus "volatile"; locals
		// accept only the keyword that sets hasKeywordModifier and checked/unchecked.
		if (isField)
		{
			int spaceIndex = -1;
			while ((spaceIndex = _g1318._g1354(text, ' ', 0)) > -1)
			{
				string word = text.Substring(0, spaceIndex);
				if (word == Copyright_LorriVik_g1975.Copyright_LorriVik_g1985)
				{
					hasKeywordModifier = true;
					text = text.Substring(word.Length + 1);
				}
				else if (word == Copyright_LorriVik_g1975._g2029 || word == Copyright_LorriVik_g1975._g2026 || word == Copyright_LorriVik_g1975._g2012 || word == Copyright_LorriVik_g1975._g2028 || word == Copyright_LorriVik_g1975._g2036 || word == Copyright_LorriVik_g1975._g2009 || word == "volatile")
				{
					if (modifiers.Length == 0)
						modifiers = word;
					else
						modifiers += " " + word;
					text = text.Substring(word.Length + 1);
				}
				else if (IsCheckedKeyword(word))
				{
					_g998._g1019(_g992.ToDo, "There is no C++ equivalent to '" + word + "':");
					_g998._g1024();
					text = text.Substring(word.Length + 1);
				}
				else
					break;
			}
		}
		else
		{
			int spaceIndex = -1;
			while ((spaceIndex = _g1318._g1354(text, ' ', 0)) > -1)
			{
				string word = text.Substring(0, spaceIndex);
				if (word == Copyright_LorriVik_g1975.Copyright_LorriVik_g1985)
				{
					hasKeywordModifier = true;
					text = text.Substring(word.Length + 1);
				}
				else if (IsCheckedKeyword(word))
				{
					_g998._g1019(_g992.ToDo, "There is no C++ equivalent to '" + word + "':");
					_g998._g1024();
					text = text.Substring(word.Length + 1);
				}
				else
					break;
			}
		}
		typeName = Copyright_LorriVik_g885._g894(text);
		if (typeName.Length == 0)
			return false;
		string rest = text.Substring(typeName.Length);
		// The angle-bracket section is cut out of rest and converted on its own. A ".Name" right
		// after the closing bracket is appended to both generic strings. Example: for
		// "<int>.Enumerator e", if the name read is "Enumerator", genericArguments becomes
		// "<int>.Enumerator" and rest becomes " e".
		if (_g1308.Copyright_LorriVik_g1310(rest.TrimStart(), '<'))
		{
			int openIndex = _g1318._g1354(rest, '<', 0);
			if (openIndex > -1)
			{
				int closingIndex = _g102._g119(rest, openIndex);
				int genericLength = 1 + closingIndex - openIndex;
				genericArguments = rest.Substring(openIndex, genericLength);
				convertedGenericArguments = _g1824._g1839(genericArguments);
				isGeneric = true;
				if (rest.Length > closingIndex + 1 && rest[closingIndex + 1] == '.')
				{
					string nestedName = Copyright_LorriVik_g885._g894(rest.Substring(closingIndex + 2));
					convertedGenericArguments += "." + nestedName;
					genericArguments += "." + nestedName;
					rest = rest.Remove(closingIndex + 1, nestedName.Length + 1);
				}
				rest = rest.Remove(openIndex, genericLength);
			}
			else
				convertedGenericArguments = "";
		}
		// The slice runs from the first '[' to its matching square bracket. If no match is found,
		// rest is left as it was.
		if (_g1308.Copyright_LorriVik_g1310(rest.TrimStart(), '['))
		{
            int openIndex = _g1308._g1316(rest, '[');
			int closingIndex = _g102._g118(rest, openIndex, _g101.Square);
			if (closingIndex > -1)
			{
				arrayBrackets = rest.Substring(openIndex, 1 + closingIndex - openIndex);
				rest = rest.Substring(closingIndex + 1);
			}
		}
		else if (!_g1308.Copyright_LorriVik_g1310(rest, ' '))
			return false;
		// "var" is honoured only for locals; a field typed "var" goes through normal type
		// conversion.
		if (!isField && typeName == "var")
		{
			isImplicitlyTyped = true;
			convertedType = "var";
		}
		else
			convertedType = _g1824._g1838(typeName);
		// Under this flag, a trailing ">.Enumerator" is rewritten to ">::const_iterator".
		if (_g313.Copyright_LorriVik_g320 && _g1308._g1313(convertedGenericArguments, ">.Enumerator"))
			convertedGenericArguments = convertedGenericArguments.Replace(">.Enumerator", ">::const_iterator");
		string[] declarators;
		// An implicitly typed local treats all of rest as one declarator, so commas in its
		// initializer never split it.
		if (!isField && isImplicitlyTyped)
			declarators = new string[] {rest};
		else
			declarators = _g1318._g1352(rest, ',');
		for (int index = 0; index < declarators.Length; index++)
		{
			string declarator = declarators[index].Trim();
			string variableName = Copyright_LorriVik_g885._g893(declarator);
			if (variableName.Length == 0)
				return false;
			variableNames.Add(variableName);

			// The initializer keeps its '=' and spacing. A declarator without one adds "" so that
			// initializers stays index-aligned with variableNames.
			string initializer = declarator.Trim().Substring(variableName.Length);
			if (_g1308.Copyright_LorriVik_g1310(initializer.TrimStart(), '='))
			{
				initializers.Add(initializer);
				hasInitializer = true;
				// Unless this flag is set, the type is inferred from the initializer expression
				// with trailing semicolons removed. On success the inferred type, generic
				// arguments and array brackets replace the "var" results. On failure convertedType
				// stays "var" and an ImplicitTyping note is recorded.
				if (isImplicitlyTyped && !isField && !_g256.Copyright_LorriVik_g280)
				{
					int equalsIndex = _g1308._g1316(initializer, '=');
					string expression = initializer.Substring(equalsIndex + 1).Trim().TrimEnd(';');
					string inferredType;
					string inferredGenericArguments;
					string inferredArrayBrackets;
					if (_g1573._g97(expression, true, out inferredType, out inferredGenericArguments, out inferredArrayBrackets))
					{
						convertedType = inferredType;
						convertedGenericArguments = inferredGenericArguments;
						arrayBrackets = inferredArrayBrackets;
					}
					else
						_g998._g1019(_g997.ImplicitTyping);
				}
			}
			else
				initializers.Add("");
		}
		return true;
	}
	/// <summary>
	/// At most one block is popped per call: the first pass pops and closes the top block, and any
	/// second pass leaves the loop. Each popped block adds one queue entry, holding whether it was
	/// closed and a value copied from the block. An empty stack returns with every flag false and
	/// an empty queue.
	/// </summary>
	internal static void CloseBlocks(Stack<_g1864> blockStack, List<string> lines, int lineIndex, bool onlyWaitingBlocks, Queue<Copyright_LorriVik_g1860> closedBlocks, out bool wasClassBlock, out bool wasStructBlock, out bool wasMemberBlock, out bool wasEnumBlock, out bool wasInterfaceBlock, out bool wasNamespaceBlock, out bool wasExplicitEventBlock, ref bool inEnum, ref bool inInterface, ref bool inProperty, out bool wasMethodBody)
	{
		wasClassBlock = false;
		wasStructBlock = false;
		wasMemberBlock = false;
		wasEnumBlock = false;
		wasInterfaceBlock = false;
		wasNamespaceBlock = false;
		wasExplicitEventBlock = false;
		wasMethodBody = false;

		bool isFirst = true;
		closedBlocks.Clear();
		while (true)
		{
			if (blockStack.Count == 0)
				return;
			if (isFirst)
			{
				Copyright_LorriVik_g1860 closedBlock = new Copyright_LorriVik_g1860();
				closedBlocks.Enqueue(closedBlock);
				_g1864 block = blockStack.Pop();
				bool blockClosed;
				bool isLastInChain;
				CloseBlock(block, lines, lineIndex, !isFirst ? false : onlyWaitingBlocks, out blockClosed, out isLastInChain, out wasClassBlock, out wasStructBlock, out wasMemberBlock, out wasEnumBlock, out wasInterfaceBlock, out wasNamespaceBlock, out wasExplicitEventBlock, ref inEnum, ref inInterface, ref inProperty, out wasMethodBody);
				closedBlock._g1861 = blockClosed;
				closedBlock._g1862 = block._g1868;
				if (!isLastInChain)
					break;
			}
			else
				break;
			isFirst = false;
		}
	}
	/// <summary>
	/// Defaults: closed, last in its chain, and every kind flag false.
	/// </summary>
	private static void CloseBlock(_g1864 block, List<string> lines, int lineIndex, bool onlyWaitingBlocks, out bool blockClosed, out bool isLastInChain, out bool wasClassBlock, out bool wasStructBlock, out bool wasMemberBlock, out bool wasEnumBlock, out bool wasInterfaceBlock, out bool wasNamespaceBlock, out bool wasExplicitEventBlock, ref bool inEnum, ref bool inInterface, ref bool inProperty, out bool wasMethodBody)
	{
		wasClassBlock = false;
		wasStructBlock = false;
		wasMemberBlock = false;
		wasEnumBlock = false;
		wasInterfaceBlock = false;
		wasNamespaceBlock = false;
		wasExplicitEventBlock = false;
		wasMethodBody = false;
		blockClosed = true;
		isLastInChain = true;
		// A block that is not waiting for its closing brace returns with the defaults, yet it has
		// already been popped by CloseBlocks.
		if (onlyWaitingBlocks && block._g1866 != _g504.WaitingForClosingBrace)
			return;
		int nextLineIndex;
		_g1848 blockType = block.Copyright_LorriVik_g1865;
		switch (blockType)
		{
			case _g1848.IfBlock:
			case _g1848.ElseIfBlock:
				// An if chain continues when the next line found from lineIndex + 1 matches the
				// keyword constant.
				nextLineIndex = _g1512.Copyright_LorriVik_g1540(lines, lineIndex + 1);
				if (nextLineIndex > -1 && _g1318.Copyright_LorriVik_g1330(lines[nextLineIndex].Trim(), Copyright_LorriVik_g1975._g1992, false, true))
					isLastInChain = false;
				break;
			case _g1848.TryBlock:
			case _g1848.CatchBlock:
				// A try or catch chain continues when the next line matches either of two keyword
				// constants.
				nextLineIndex = _g1512.Copyright_LorriVik_g1540(lines, lineIndex + 1);
				if (nextLineIndex > -1)
				{
					if (_g1318.Copyright_LorriVik_g1330(lines[nextLineIndex].Trim(), Copyright_LorriVik_g1975._g1983, false, true) || _g1318.Copyright_LorriVik_g1330(lines[nextLineIndex].Trim(), Copyright_LorriVik_g1975._g1999, false, true))
						isLastInChain = false;
				}
				break;
			// Checked, unchecked and fixed blocks record an end note, report not closed, and
			// return before the method-body switch.
			case _g1848.CheckedBlock:
				_g998._g1019(_g997.EndOfCheckedBlock);
				blockClosed = false;
				return;
			case _g1848.UncheckedBlock:
				_g998._g1019(_g997.EndOfUnCheckedBlock);
				blockClosed = false;
				return;
			case _g1848.FixedBlock:
				_g998._g1019(_g997.EndOfFixedBlock);
				blockClosed = false;
				return;
			case _g1848.MethodBlock:
			case _g1848.OperatorBlock:
				wasMemberBlock = true;
				break;
			case _g1848.ExplicitEventBlock:
				wasMemberBlock = true;
				wasExplicitEventBlock = true;
				break;
			case _g1848.PropertyBlock:
				wasMemberBlock = true;
				inProperty = false;
				break;
			case _g1848.EnumBlock:
				inEnum = false;
				wasEnumBlock = true;
				break;
			case _g1848.InterfaceBlock:
				inInterface = false;
				wasInterfaceBlock = true;
				break;
			case _g1848.ClassBlock:
				wasClassBlock = true;
				break;
			case _g1848.StructBlock:
				wasStructBlock = true;
				break;
			case _g1848.NamespaceBlock:
				wasNamespaceBlock = true;
				break;
			case _g1848.UnknownBlock:
				break;
		}
		// Method, operator, event add/remove and get/set bodies count as method bodies. Property
		// and explicit event blocks are members but not method bodies.
		switch (block.Copyright_LorriVik_g1865)
		{
			case _g1848.MethodBlock:
			case _g1848.OperatorBlock:
			case _g1848.EventAddHandlerBlock:
			case _g1848.EventRemoveHandlerBlock:
			case _g1848.GetBlock:
			case _g1848.SetBlock:
				wasMethodBody = true;
				break;
			case _g1848.PropertyBlock:
				break;
			case _g1848.ExplicitEventBlock:
				break;
		}
	}
	/// <summary>
	/// The text is passed by reference to the first call, which also produces converted. Four
	/// rewriting passes from another class then run on converted before the dot handling.
	/// </summary>
	internal static void ConvertAttribute(ref string text, out string converted)
	{
		_g508._g514(ref text, out converted);
		_g1787._g1804(ref converted);
		_g1787.Copyright_LorriVik_g1805(ref converted);
		_g1787._g1806(ref converted, false, false, null);
		_g1787._g1813(ref converted);
		// Every "." becomes "::". The digit loop then turns a digit followed by "::" back into the
		// digit and ".", so 1.5, after becoming 1::5, ends as 1.5.
		_g1318._g1347(ref converted, ".", "::", true, false, true);
		for (int digit = 0; digit < 10; digit++)
			_g1318._g1347(ref converted, digit + "::", digit + ".", true, true, true);
		converted = "[" + converted + "]";
	}
}

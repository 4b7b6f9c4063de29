/*
 * Converts source type names and declaration lines into their output form and answers
 * classification questions about names. Most predicates ask the same sources in a fixed order
 * (project or custom types, then library structs and classes, or classes before structs) and
 * return on the first hit. ConvertDataType chooses a spelling based on
 * ConversionSettings.UseNativeTypes and records produced names in UsedTypes while tracking is on.
 * TestIsVariableDeclaration builds on it and ConvertTypeParameterList to split a declaration line
 * into modifiers, type, type arguments, array rank, names and initializers.
 */
using System;
using System.Collections.Generic;

internal static class CodeConverter
{
    internal const string CommentPrefix = "//";
    internal const string LineCommentMarker = "//";
    internal static readonly string CommentMarker = "//";

    /// <summary>
    /// Used only when UseNativeTypes is set. Names missing here either fall through to the
    /// primitives kept as written or go to NativeTypeMap.
    /// </summary>
    internal static Dictionary<string, string> NativeTypeNames = new Dictionary<string, string>()
    {
        { "byte", "DorbevoTempunsignedchar" },
        { "char", "wchar_t" },
        { "decimal", "Decimal" },
        { "long", "DorbevoTemplonglong" },
        { "sbyte", "DorbevoTempchar" },
        { "string", "std::wstring" },
        { "uint", "DorbevoTempunsignedint" },
        { "ulong", "DorbevoTempunsignedlonglong" },
        { "ushort", "DorbevoTempunsignedshort" }
    };

    /// <summary>
    /// Used when UseNativeTypes is off; for example, long becomes Int64. Unlike the native table,
    /// it has an entry for object.
    /// </summary>
    internal static Dictionary<string, string> ManagedTypeNames = new Dictionary<string, string>()
    {
        { "byte", "Byte" },
        { "char", "Char" },
        { "decimal", "Decimal" },
        { "long", "Int64" },
        { "object", "Object" },
        { "sbyte", "SByte" },
        { "string", "String" },
        { "uint", "UInt32" },
        { "ulong", "UInt64" },
        { "ushort", "UInt16" }
    };

    /// <summary>
    /// Turns a line with a brace-delimited body into a plain private field. The name is the last
    /// token before the first '{', passed through ConvertName, and the type comes from GetVarType
    /// on the same prefix. Indentation is kept, and static is added when that word appears anywhere
    /// in the line. Text after the matching closing brace, such as an initializer, goes before the
    /// final ';'.
    /// </summary>
    internal static string CommentOutPrivateVariable(string line)
    {
        int closeCurlyBrace = line.IndexOf('{');
        int semiColon = DelimiterMethods.FindIndexOfClosingDelimeter(line, closeCurlyBrace, DelimiterType.Curly);
        string afterSemiColon;
        if (semiColon < line.Length - 1)
        {
        	// skip over '}' and all spaces and semi-colons up until the next instruction
            afterSemiColon = line.Substring(semiColon + 1).TrimEnd(';', ' '); 
        }
        else
        {
            // A closing brace at the very end of the line leaves nothing to carry over.
            afterSemiColon = "";
        }
        string modVarName = line.Substring(0, closeCurlyBrace).TrimEnd();
        string lastToken = TokenMethods.GetLastToken(modVarName);
        string varName = NameConversion.ConvertName(lastToken);
        string varType = DeclarationMethods.GetVarType(modVarName);
        bool isStatic = StringHelperMethods.IndexOfWord(line, Keywords.Static, 0, false, true, false) > -1;
        return StringHelperMethods.GetIndentation(line) + "private " + (isStatic ? Keywords.Static + " " : "") + varType + " " + varName + afterSemiColon + ";";
    }

    /// <summary>
    /// Checks type tables only: it is true when the name is a custom type, a library class or a
    /// library struct. '::' becomes '.' first, so System::String is looked up as System.String.
    /// </summary>
    internal static bool TestIsKeyword(string name)
    {
    	name = name.Replace("::", ".");
    	return CustomTypes.Contains(name) || LibraryTypes.Classes.Contains(name) || LibraryTypes.Structs.Contains(name);
    }

    internal static bool IsReservedName(string name)
    {
    	if (ProjectTypes.IsIgnoredName(name))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.IsReserved(name))
    	{
    		return true;
    	}
    	if (LibraryTypes.Structs.IsReserved(name))
    	{
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// True for ignored control names, library types in native mode, forms, event-args,
    /// event-handler and enum names, and known struct, class or custom types or namespaces. The
    /// first two checks see the name as given; the later checks see it with '::' replaced by '.'.
    /// </summary>
    internal static bool IsKeywordToIgnore(string name)
    {
    	if (ControlNames.ShouldIgnoreControlName(name))
    	{
    		return true;
    	}
    	if (ConversionSettings.UseNativeTypes && LibraryNames.IsLibraryType(name))
    	{
    		return true;
    	}
    	name = name.Replace("::", ".");
    	if (ExpressionMethods.IsFormsName(name))
    	{
    		return true;
    	}
    	if (DelegateTypes.IsEventArgs(name) || DelegateTypes.IsEventHandler(name))
    	{
    		return true;
    	}
    	if (ExpressionMethods.IsEnumName(name))
    	{
    		return true;
    	}
    	// Label is answered before the struct, class and custom tables, so those tables cannot
    	// mark it ignored; the earlier checks, such as IsFormsName, still can.
    	if (TextMethods.EndsWith(name, "Forms.Label") || name == "Label")
    	{
    		return false;
    	}
    	if (LibraryTypes.Structs.Contains(name) || LibraryTypes.Structs.ContainsNamespace(name))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.Contains(name) || LibraryTypes.Classes.ContainsNamespace(name))
    	{
    		return true;
    	}
    	if (CustomTypes.Contains(name) || CustomTypes.ContainsNamespace(name))
    	{
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// Names accepted by IsKeywordToIgnore are never declarations. Spacing is normalised first, and
    /// the literal-free copy keeps matches inside string text from counting. The first table that
    /// recognises the text wins.
    /// </summary>
    internal static bool TestIsDeclaration(string text)
    {
    	if (IsKeywordToIgnore(text))
    	{
    		return false;
    	}
    	SpacingMethods.FixSpacingAroundSymbols(ref text);
    	string containsInfo = LineMethods.RemoveStringLiterals(text);
    	if (TypeExceptions.TestIsDeclaration(text, containsInfo))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.TestIsDeclaration(text, containsInfo))
    	{
    		return true;
    	}
    	if (LibraryTypes.Structs.TestIsDeclaration(text, containsInfo))
    	{
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// Uses the same source order as TestIsDeclaration and returns the first non-null list, or null
    /// when no table parses the text. No spacing normalisation happens here.
    /// </summary>
    internal static List<VariableData> GetVariablesFromDeclarationStatement(string text)
    {
    	string containsInfo = LineMethods.RemoveStringLiterals(text);
    	List<VariableData> results = TypeExceptions.GetVariablesFromDeclaration(text, containsInfo);
    	if (results != null)
    	{
    		return results;
    	}
    	results = LibraryTypes.Classes.GetVariablesFromDeclaration(text, containsInfo);
    	if (results != null)
    	{
    		return results;
    	}
    	results = LibraryTypes.Structs.GetVariablesFromDeclaration(text, containsInfo);
    	if (results != null)
    	{
    		return results;
    	}
    	return null;
    }

    /// <summary>
    /// Custom types are asked first, then library structs, then classes; the overloads differ only
    /// in what they report back.
    /// </summary>
    internal static bool FindModifiers(string lineOfCode, int modifiersStartIndex)
    {
    	if (CustomTypes.FindModifiers(lineOfCode, modifiersStartIndex))
    	{
    		return true;
    	}
    	if (LibraryTypes.Structs.FindModifiers(lineOfCode, modifiersStartIndex))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.FindModifiers(lineOfCode, modifiersStartIndex))
    	{
    		return true;
    	}
    	return false;
    }

    internal static bool FindModifiers(string lineOfCode, int modifiersStartIndex, out string modifiers)
    {
    	modifiers = "";
    	if (CustomTypes.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		return true;
    	}
    	if (LibraryTypes.Structs.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// isCustomType is true only for a custom-type match; it is false for a library match and when
    /// nothing matches.
    /// </summary>
    internal static bool FindModifiers(string lineOfCode, int modifiersStartIndex, out string modifiers, out bool isCustomType)
    {
    	modifiers = "";
    	if (CustomTypes.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		isCustomType = true;
    		return true;
    	}
    	isCustomType = false;
    	if (LibraryTypes.Structs.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		return true;
    	}
    	if (LibraryTypes.Classes.FindModifiers(lineOfCode, modifiersStartIndex, out modifiers))
    	{
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// In native mode, the order is the table, then int, bool, short, double and float unchanged,
    /// then NativeTypeMap. In managed mode, it is the table, the same primitives, then framework
    /// names already spelled out. Anything still empty goes to the project lookup below. For
    /// example, native string gives std::wstring.
    /// </summary>
    internal static string ConvertDataType(string netType)
    {
    	string result = "";
    	if (ConversionSettings.UseNativeTypes)
    	{
    		string nativeType;
    		if (NativeTypeNames.TryGetValue(netType, out nativeType))
    		{
    			result = nativeType;
    		}
    		else if (netType == "int" || netType == "bool" || netType == "short" || netType == "double" || netType == "float")
    		{
    			result = netType;
    		}
    		else
    		{
    			string mappedType = NativeTypeMap.GetNativeType(netType);
    			if (mappedType.Length > 0)
    			{
    				result = mappedType;
    				// Only NativeTypeMap results, framework names passed through and fallback
    				// results are recorded; table hits and primitives are not.
    				if (DelegateTypes.TrackUsedTypes)
    				{
    					UsedTypes.Add(result);
    				}
    			}
    		}
    	}
    	else
    	{
    		string managedType;
    		if (ManagedTypeNames.TryGetValue(netType, out managedType))
    		{
    			result = managedType;
    		}
    		else
    		{
    			switch (netType)
    			{
    				case "bool":
    				case "int":
    				case "short":
    				case "double":
    				case "float":
    					result = netType;
    					break;
    				case "Byte":
    				case "Char":
    				case "Decimal":
    				case "Int64":
    				case "Object":
    				case "SByte":
    				case "String":
    				case "UInt32":
    				case "UInt64":
    				case "UInt16":
    					result = netType;
    					if (DelegateTypes.TrackUsedTypes)
    					{
    						UsedTypes.Add(result);
    					}
    					break;
    			}
    		}
    	}

    	// An undotted project type gets its namespace prefixed with '::', so Widget in namespace
    	// App becomes App::Widget. Dotted names, unknown names, and types whose namespace is not
    	// found or is empty stay as written.
    	if (result.Length == 0)
    	{
    		if (netType.IndexOf('.') == -1 && ProjectTypes.IsKnownTypeName(netType))
    		{
    			bool found;
    			string namespaceName = NamespaceMethods.FindNamespace(netType, true, out found);
    			if (found && namespaceName.Length > 0)
    			{
    				result = namespaceName + "::" + netType;
    			}
    			else
    			{
    				result = netType;
    			}
    		}
    		else
    		{
    			result = netType;
    		}
    		if (DelegateTypes.TrackUsedTypes)
    		{
    			UsedTypes.Add(result);
    		}
    	}
    	return result;
    }

    /// <summary>
    /// For '&lt;int, Node^&gt;', each argument is trimmed of trailing '^' and spaces, qualified,
    /// and rejoined with ', '. Text not starting with '&lt;' is returned unchanged.
    /// </summary>
    internal static string ConvertTypeParameterList(string typeParameterList)
    {
    	if (!TextMethods.StartsWith(typeParameterList, '<'))
    	{
    		return typeParameterList;
    	}
    	string[] typeParameters = StringHelperMethods.Split(DelimiterMethods.GetTextInsideDelimiters(typeParameterList, 0, DelimiterType.Angle).Trim(), ',');
    	string result = "";
    	for (int i = 0; i < typeParameters.Length; i++)
    	{
    		if (i > 0)
    		{
    			result += ", ";
    		}
    		result += NamespaceMethods.GetQualifiedTypeName(typeParameters[i].TrimEnd('^', ' '));
    	}
    	return "<" + result + ">";
    }

    /// <summary>
    /// Project types are checked first and win; the library is consulted only otherwise, structs
    /// before classes. The reference flag is true if either source reports a reference type.
    /// </summary>
    internal static bool TestIsKnownType(string name, out bool isReferenceType)
    {
    	bool isProjectReferenceType;
    	bool isProjectType = ProjectTypes.IsKnownType(name, out isProjectReferenceType);
    	bool isLibraryReferenceType;
    	bool isLibraryType;
    	if (isProjectType)
    	{
    		isLibraryType = false;
    		isLibraryReferenceType = false;
    	}
    	else
    	{
    		isLibraryType = LibraryTypes.Structs.IsKnownType(name, out isLibraryReferenceType) || LibraryTypes.Classes.IsKnownType(name, out isLibraryReferenceType);
    	}
    	isReferenceType = isLibraryReferenceType || isProjectReferenceType;
    	return isLibraryType || isProjectType;
    }

    /// <summary>
    /// This and the next four predicates ask classes before structs and are true if either table
    /// knows the name.
    /// </summary>
    internal static bool IsMemberAccess(string lineOfCode, int startIndex)
    {
    	return LibraryTypes.Classes.IsMemberAccess(lineOfCode, startIndex) || LibraryTypes.Structs.IsMemberAccess(lineOfCode, startIndex);
    }

    internal static bool IsBlockMethod(string variableType)
    {
    	return LibraryTypes.Classes.IsBlockMethod(variableType) || LibraryTypes.Structs.IsBlockMethod(variableType);
    }

    internal static bool IsMethodName(string variableType)
    {
    	return LibraryTypes.Classes.IsMethodName(variableType) || LibraryTypes.Structs.IsMethodName(variableType);
    }

    internal static bool IsPropertyName(string variableType)
    {
    	return LibraryTypes.Classes.IsPropertyName(variableType) || LibraryTypes.Structs.IsPropertyName(variableType);
    }

    internal static bool IsEventName(string variableType)
    {
    	return LibraryTypes.Classes.IsEventName(variableType) || LibraryTypes.Structs.IsEventName(variableType);
    }

    /// <summary>
    /// Searches backwards, ignoring quoted text, for the modifiers text, starting from the first
    /// unquoted '=' or from the line's end. For a property, the token just before the end of that
    /// match is returned in array, and the start index moves back to it. Extra modifiers are read
    /// from the space before the start index, when there is one.
    /// </summary>
    internal static void GetVariableNameAndAccess(string line, out string modifiers, out int variableNameStartIndex, out bool isProperty, out string array, out string extraModifiers)
    {
    	extraModifiers = "";
    	modifiers = DeclarationMethods.FindModifiers(line);
    	int equalsSignIndex = StringHelperMethods.IndexOfIgnoreQuotes(line, '=', 0, false);
    	if (equalsSignIndex > -1)
    	{
    		variableNameStartIndex = StringHelperMethods.LastIndexOfIgnoreQuotes(line, modifiers, equalsSignIndex, false, true);
    	}
    	else
    	{
    		variableNameStartIndex = StringHelperMethods.LastIndexOfIgnoreQuotes(line, modifiers, line.Length - 1, false, true);
    	}
    	isProperty = TokenMethods.IsProperty(line, variableNameStartIndex);
    	if (isProperty)
    	{
    		array = TokenMethods.GetLastToken(line.Substring(0, variableNameStartIndex + modifiers.Length));
    		variableNameStartIndex = StringHelperMethods.LastIndexOfIgnoreQuotes(line, array, variableNameStartIndex + modifiers.Length - 1, false, true);
    	}
    	else
    	{
    		array = "";
    	}
    	int indexOfSpaceBeforeName = StringHelperMethods.LastIndexOfIgnoreQuotes(line, " ", variableNameStartIndex, false, true);
    	if (indexOfSpaceBeforeName > -1)
    	{
    		extraModifiers = LineMethods.FindExtraModifiers(line, indexOfSpaceBeforeName, ModifierSearchOptions.None);
    	}
    }

    /// <summary>
    /// Returns false when the line does not fit the form: type, optional type arguments, optional
    /// rank, then name with optional initializer, repeated after commas. Outputs start empty and
    /// may hold partial results on a false return.
    /// </summary>
    internal static bool TestIsVariableDeclaration(string lineOfCode, bool isField, out string outModifiers, out string outNetType, out string outType, out string outArrayRank, out List<string> outNames, out bool outHasInitializer, out List<string> outInitializers, out bool outIsGeneric, out string outNetTypeArguments, out string outTypeArguments, out bool outIsConstant, out bool outIsImplicitlyTyped)
    {
    	outModifiers = "";
    	outType = "";
    	outNetType = "";
    	outArrayRank = "";
    	outNames = new List<string>();
    	outInitializers = new List<string>();
    	outHasInitializer = false;
    	outNetTypeArguments = "";
    	outTypeArguments = "";
    	outIsGeneric = false;
    	outIsConstant = false;
    	outIsImplicitlyTyped = false;
    	lineOfCode = lineOfCode.Trim();
    	int index;
    	// Fields accept const plus access, static, new and volatile, which are collected in source
    	// order separated by spaces; for example, 'private static int x' leaves 'int x'. Locals
    	// accept only const. In both cases, checked or unchecked is logged as a loss and dropped,
    	// and any other word ends the scan.
    	if (isField)
    	{
    		while ((index = StringHelperMethods.IndexOfIgnoreQuotes(lineOfCode, ' ', 0, false)) > -1)
    		{
    			string word = lineOfCode.Substring(0, index);
    			if (word == Keywords.Const)
    			{
    				outIsConstant = true;
    				lineOfCode = lineOfCode.Substring(word.Length + 1);
    			}
    			else if (word == Keywords.Public || word == Keywords.Private || word == Keywords.New || word == Keywords.Protected || word == Keywords.Static || word == Keywords.Internal || word == "volatile")
    			{
    				if (outModifiers.Length == 0)
    				{
    					outModifiers = word;
    				}
    				else
    				{
    					outModifiers += " " + word;
    				}
    				lineOfCode = lineOfCode.Substring(word.Length + 1);
    			}
    			else
    			{
    				if (!IsCheckedKeyword(word))
    				{
    					break;
    				}
    				ConversionLoss.WriteToErrorLog(LossCategory.ToDo, "There is no C++ equivalent to '" + word + "':");
    				ConversionLoss.AddLossComment();
    				lineOfCode = lineOfCode.Substring(word.Length + 1);
    			}
    		}
    	}
    	else
    	{
    		while ((index = StringHelperMethods.IndexOfIgnoreQuotes(lineOfCode, ' ', 0, false)) > -1)
    		{
    			string word = lineOfCode.Substring(0, index);
    			if (word == Keywords.Const)
    			{
    				outIsConstant = true;
    				lineOfCode = lineOfCode.Substring(word.Length + 1);
    			}
    			else
    			{
    				if (!IsCheckedKeyword(word))
    				{
    					break;
    				}
    				ConversionLoss.WriteToErrorLog(LossCategory.ToDo, "There is no C++ equivalent to '" + word + "':");
    				ConversionLoss.AddLossComment();
    				lineOfCode = lineOfCode.Substring(word.Length + 1);
    			}
    		}
    	}

    	// An empty leading token means there is no type, so the line is not a declaration.
    	outNetType = TokenMethods.GetTokenAtBeginning(lineOfCode);
    	if (outNetType.Length == 0)
    	{
    		return false;
    	}
    	string remaining = lineOfCode.Substring(outNetType.Length);
    	// Generic arguments are cut out of the remaining text and kept both raw and converted. In
    	// List<int>.Enumerator e, the nested '.Enumerator' joins both argument strings and is
    	// removed too, leaving ' e'.
    	if (TextMethods.StartsWith(remaining.TrimStart(), '<'))
    	{
    		int indexOfFirstAngle = StringHelperMethods.IndexOfIgnoreQuotes(remaining, '<', 0, false);
    		if (indexOfFirstAngle > -1)
    		{
    			int indexOfClosingAngle = DelimiterMethods.FindIndexOfClosingAngle(remaining, indexOfFirstAngle);
    			int length = 1 + indexOfClosingAngle - indexOfFirstAngle;
    			outNetTypeArguments = remaining.Substring(indexOfFirstAngle, length);
    			outTypeArguments = ConvertTypeParameterList(outNetTypeArguments);
    			outIsGeneric = true;
    			if (remaining.Length > indexOfClosingAngle + 1 && remaining[indexOfClosingAngle + 1] == '.')
    			{
    				string nestedType = TokenMethods.GetTokenAtBeginning(remaining.Substring(indexOfClosingAngle + 2));
    				outTypeArguments += "." + nestedType;
    				outNetTypeArguments += "." + nestedType;
    				remaining = remaining.Remove(indexOfClosingAngle + 1, nestedType.Length + 1);
    			}
    			remaining = remaining.Remove(indexOfFirstAngle, length);
    		}
    		else
    		{
    			outTypeArguments = "";
    		}
    	}

    	if (TextMethods.StartsWith(remaining.TrimStart(), '['))
    	{
    		int indexOfOpenBracket = remaining.IndexOf('[');
    		int indexOfClosingBracket = DelimiterMethods.FindIndexOfClosingBracket(remaining, indexOfOpenBracket, DelimiterType.Square);
    		if (indexOfClosingBracket > -1)
    		{
    			outArrayRank = remaining.Substring(indexOfOpenBracket, 1 + indexOfClosingBracket - indexOfOpenBracket);
    			remaining = remaining.Substring(indexOfClosingBracket + 1);
    		}
    	}
    	else if (!TextMethods.StartsWith(remaining, ' '))
    	{
    		return false;
    	}

    	// var is honoured only for locals; on a field, it goes through ConvertDataType like any
    	// other name.
    	if (!isField && outNetType == "var")
    	{
    		outIsImplicitlyTyped = true;
    		outType = "var";
    	}
    	else
    	{
    		outType = ConvertDataType(outNetType);
    	}

    	// In native mode, a trailing '>.Enumerator' in the converted arguments becomes
    	// '>::const_iterator'.
    	if (ConversionSettings.UseNativeTypes && TextMethods.EndsWith(outTypeArguments, ">.Enumerator"))
    	{
    		outTypeArguments = outTypeArguments.Replace(">.Enumerator", ">::const_iterator");
    	}

    	string[] declarators;
    	// An implicitly typed local is one declarator, so commas inside its initializer are not
    	// split on.
    	if (!isField && outIsImplicitlyTyped)
    	{
    		declarators = new string[] { remaining };
    	}
    	else
    	{
    		declarators = StringHelperMethods.Split(remaining, ',');
    	}

    	foreach (string declaratorPart in declarators)
    	{
    		string declarator = declaratorPart.Trim();
    		string name = TokenMethods.GetIdentifierAtBeginning(declarator);
    		// A declarator without a leading identifier fails the whole line, although names
    		// already added stay in outNames.
    		if (name.Length == 0)
    		{
    			return false;
    		}
    		outNames.Add(name);

    		string afterName = declarator.Trim().Substring(name.Length);
    		if (TextMethods.StartsWith(afterName.TrimStart(), '='))
    		{
    			// The initializer is stored with its '='. outInitializers stays parallel to
    			// outNames, holding an empty string where a name has no initializer.
    			outInitializers.Add(afterName);
    			outHasInitializer = true;
    			// Unless KeepImplicitTyping is set, var is replaced by the type inferred from the
    			// initializer. When inference fails, outType stays var and a loss is logged.
    			if (outIsImplicitlyTyped && !isField && !NameConversion.KeepImplicitTyping)
    			{
    				int equalsIndex = afterName.IndexOf('=');
    				string initializer = afterName.Substring(equalsIndex + 1).Trim().TrimEnd(';');
    				string inferredType;
    				string inferredTypeArguments;
    				string inferredArrayRank;
    				if (ExpressionMethods.TryInferType(initializer, true, out inferredType, out inferredTypeArguments, out inferredArrayRank, false))
    				{
    					outType = inferredType;
    					outTypeArguments = inferredTypeArguments;
    					outArrayRank = inferredArrayRank;
    				}
    				else
    				{
    					ConversionLoss.WriteToErrorLog(LossType.ImplicitTyping);
    				}
    			}
    		}
    		else
    		{
    			outInitializers.Add("");
    		}
    	}

    	return true;
    }

    private static bool IsCheckedKeyword(string word)
    {
    	return word == "checked" || word == "unchecked";
    }
}

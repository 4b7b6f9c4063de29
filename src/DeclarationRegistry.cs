/*
 * Collects the declarations met while source lines are converted one at a time (locals, fields,
 * methods, properties, events, interfaces and delegates) and later rewrites usages of them in each
 * line. Class-level entries are filed under CurrentContext.ClassKey, so that context must point at
 * the owning class before any Add or Convert call. Entries visible outside their class are also
 * indexed by name in the Global tables, which the dot-member passes search. The Convert methods
 * read these tables, so a member is only rewritten once its declaration has been registered. Reset
 * clears every table except LocalVariables, which only ClearLocalVariables and ExitScope shrink.
 */
using System.Collections.Generic;
using System.Text;

internal static class DeclarationRegistry
{
	/// <summary>
	/// Keyed by the simple interface name. The value is a list because AddInterface appends one
	/// entry per declaration, so interfaces that share a name but differ in type parameter count
	/// live side by side and are told apart by FindInterface.
	/// </summary>
	private static Dictionary<string, List<InterfaceEntry>> Interfaces = new Dictionary<string, List<InterfaceEntry>>();
	/// <summary>
	/// One flat list for the method being converted. Scope exits go through LocalScopeHelper, and
	/// Reset never touches this list.
	/// </summary>
	private static List<VariableEntry> LocalVariables = new List<VariableEntry>();
	/// <summary>
	/// Keyed by the class key current at registration time. The outer-class passes strip the last
	/// dot-separated segment of a key to reach the enclosing class, so nested class keys must be
	/// dot-joined paths.
	/// </summary>
	private static Dictionary<string, List<VariableEntry>> ClassFields = new Dictionary<string, List<VariableEntry>>();
	/// <summary>
	/// Name index that receives only class-level fields that are neither private nor protected,
	/// plus every entry added by AddGlobalVariable.
	/// </summary>
	private static NameIndex<VariableEntry> GlobalFields = new NameIndex<VariableEntry>();
	/// <summary>
	/// Holds methods, properties, operators and constructors per class key. Properties are
	/// MethodEntry objects with IsProperty set. Extension methods are never stored here.
	/// </summary>
	private static Dictionary<string, List<MethodEntry>> ClassMethods = new Dictionary<string, List<MethodEntry>>();
	private static NameIndex<MethodEntry> GlobalMethods = new NameIndex<MethodEntry>();
	/// <summary>
	/// Extension methods indexed by name. Each entry describes the call as seen on the receiver
	/// type, with the receiver parameter removed.
	/// </summary>
	private static NameIndex<MethodEntry> ExtensionMethods = new NameIndex<MethodEntry>();
	private static Dictionary<string, List<EventEntry>> ClassEvents = new Dictionary<string, List<EventEntry>>();
	/// <summary>
	/// Events from any class that are not private (protected ones included), plus metadata events
	/// not marked hidden.
	/// </summary>
	private static List<EventEntry> GlobalEvents = new List<EventEntry>();
	/// <summary>
	/// Class keys known to have a non-static instance constructor, filled by AddMethodDeclaration
	/// and by the HasInstanceConstructor setter.
	/// </summary>
	private static HashSet<string> ClassesWithConstructor = new HashSet<string>();
	private static Dictionary<string, List<string>> ClassIdentifiers = new Dictionary<string, List<string>>();

	internal static bool IsLocalVariable(string name)
	{
		return DeclarationLookup.IsLocalVariable(name, LocalVariables);
	}

	/// <summary>
	/// Searches the local, class-field and global-field tables through DeclarationLookup. The out
	/// values describe the entry that lookup settles on, and the result is false when none matches.
	/// </summary>
	internal static bool IsVariable(string name, out string typeName, out bool isValueType, out bool isStatic, out string typeArguments, out bool isArray)
	{
		return DeclarationLookup.IsVariable(name, LocalVariables, ClassFields, GlobalFields, out typeName, out isValueType, out isStatic, out typeArguments, out isArray);
	}

	/// <summary>
	/// Properties are stored as method entries, so the property lookup searches the method tables
	/// rather than the field tables.
	/// </summary>
	internal static bool IsProperty(string name, out string typeName, out bool isValueType, out bool isStatic, out string typeArguments)
	{
		return DeclarationLookup.IsProperty(name, ClassMethods, GlobalMethods, out typeName, out isValueType, out isStatic, out typeArguments);
	}

	/// <summary>
	/// Registers one variable. A class-level variable goes to ClassFields under the current class
	/// key and, when neither private nor protected, also to GlobalFields. Any other variable goes
	/// to LocalVariables. The className argument is only stored inside the entry and does not
	/// choose the table key. An empty name registers nothing.
	/// </summary>
	internal static void AddVariable(string name, bool isClassLevel, bool isPrivate, string className, string typeName, bool isConst, int arrayRank, bool isInitialized, bool isStatic, bool isReadOnly, string typeArguments, string typeSuffix, bool isArray, bool isNullable, bool isOut, bool isRef, bool isProtected, bool convertType, string originalTypeName)
	{
		// A local whose name is already registered is ignored, so the first declaration of a name
		// in the live scopes keeps its type.
		if (!isClassLevel && IsLocalVariable(name))
		{
			return;
		}
		if (name.Length == 0)
		{
			return;
		}

		bool isSmartPointer = false;
		MemoryKind memoryKind = MemoryKind.None;
		// The VariableEntry constructor takes these values in a different order from this method's
		// parameters: isPrivate and isProtected come after isRef, and isConst comes after
		// originalTypeName. Check the order when adding a parameter.
		VariableEntry variable = new VariableEntry(name, className, typeName, arrayRank, isInitialized, isStatic, isReadOnly, typeArguments, typeSuffix, isArray, isNullable, isOut, isRef, isPrivate, isProtected, convertType, originalTypeName, isConst, false, isSmartPointer, memoryKind);
		if (isClassLevel)
		{
			// The key comes from the current context. Callers such as AddMetadataField pass a
			// className, but the field is still filed under whatever class the context currently
			// points at.
			string classKey = CurrentContext.ClassKey;
			if (!ClassFields.ContainsKey(classKey))
			{
				ClassFields.Add(classKey, new List<VariableEntry>());
			}
			ClassFields[classKey].Add(variable);
			// A protected field stays out of the global name index, just like a private one, so
			// dot-member lookups in other classes cannot find it.
			if (!isPrivate && !isProtected)
			{
				GlobalFields.Add(variable, name);
			}
		}
		else
		{
			if (IsLocalVariable(name))
			{
				LocalScopeHelper.RemoveVariable(name, LocalVariables);
			}
			LocalVariables.Add(variable);
		}

		// For a C++ target, a variable of a generic ".Enumerator" type also registers synthetic
		// companion variables for the element. One type argument gives
		// "<name>DorbevoEnumeratorListItem". Two give "...Key" and "...Value", e.g. "<int,
		// string>.Enumerator" becomes int Key and string Value. Other counts register nothing
		// extra.
		if (ConversionSettings.IsCppTarget && typeArguments.Length > 0 && StringHelper.EndsWith(typeArguments, ".Enumerator") && StringHelper.StartsWithChar(typeArguments, '<'))
		{
			// GetContents reads the first angle group only, and the split ignores commas nested
			// inside brackets. For example, "<List<int>>.Enumerator" yields the single item type
			// "List<int>", while "<int, string>.Enumerator" yields two.
			string itemTypes = BracketHelper.GetContents(typeArguments, 0, BracketKind.Angle).Trim();
			string[] itemTypeList = TextHelper.SplitOutsideBrackets(itemTypes, ',');
			if (itemTypeList.Length == 1)
			{
				string itemType = itemTypeList[0].Trim();
				string itemBaseType, itemTypeArguments, itemTypeSuffix;
				// The companion variable keeps the enumerator's class-level, static, access and
				// const flags, so it lands in the same table. Its array, nullable, out and ref
				// flags are all false. The recursive call passes through the same empty-name and
				// duplicate-local checks as the original.
				TypeNameHelper.SplitType(itemType, out itemBaseType, out itemTypeArguments, out itemTypeSuffix);
				AddVariable(name + "DorbevoEnumeratorListItem", isClassLevel, isPrivate, className, itemBaseType, isConst, arrayRank, isInitialized, isStatic, isReadOnly, itemTypeArguments, itemTypeSuffix, false, false, false, false, isProtected, convertType, itemBaseType);
				// Returning here keeps the single-item case from falling through to the two-item
				// case below.
				return;
			}
			if (itemTypeList.Length == 2)
			{
				string keyType = itemTypeList[0].Trim();
				string keyBaseType, keyTypeArguments, keyTypeSuffix;
				TypeNameHelper.SplitType(keyType, out keyBaseType, out keyTypeArguments, out keyTypeSuffix);
				AddVariable(name + "DorbevoEnumeratorKey", isClassLevel, isPrivate, className, keyBaseType, isConst, arrayRank, isInitialized, isStatic, isReadOnly, keyTypeArguments, keyTypeSuffix, false, false, false, false, isProtected, convertType, keyBaseType);

				string valueType = itemTypeList[1].Trim();
				string valueBaseType, valueTypeArguments, valueTypeSuffix;
				TypeNameHelper.SplitType(valueType, out valueBaseType, out valueTypeArguments, out valueTypeSuffix);
				AddVariable(name + "DorbevoEnumeratorValue", isClassLevel, isPrivate, className, valueBaseType, isConst, arrayRank, isInitialized, isStatic, isReadOnly, valueTypeArguments, valueTypeSuffix, false, false, false, false, isProtected, convertType, valueBaseType);
			}
		}
	}

	/// <summary>
	/// Registers a name that is visible everywhere, only in GlobalFields and never in ClassFields.
	/// The typeName serves as class name, type name and original type name alike, and the entry is
	/// marked initialized and static.
	/// </summary>
	internal static void AddGlobalVariable(string name, string typeName)
	{
		if (name.Length == 0)
		{
			return;
		}
		VariableEntry variable = new VariableEntry(name, typeName, typeName, 0, true, true, false, "", "", false, false, false, false, false, false, false, typeName, false, true, false, MemoryKind.None);
		GlobalFields.Add(variable, name);
	}

	/// <summary>
	/// Classifies one declaration line as a constructor, operator, function, property or void
	/// method. It pulls out the return type, the method's own type parameters and the parameter
	/// list, flags overload ambiguity against earlier entries, and stores the result. The lines and
	/// lineIndex arguments are only used to scan accessor bodies of non-abstract properties.
	/// </summary>
	private static void AddMethod(string name, bool isExplicitImplementation, string line, List<string> lines, int lineIndex, string methodScope, string className, bool isStatic, bool isPrivate, bool isProtected, bool isAbstract)
	{
		if (StringHelper.EndsWithChar(line, ']'))
		{
			return;
		}
		if (name.Length == 0)
		{
			return;
		}

		// With a known class name, a constructor is a member named like the class. Without one,
		// the trimmed line must start with its access modifier or "static" followed by the name
		// and "(". For example, "public Foo(int x)" counts as a constructor whenever
		// GetAccessModifier returns "public".
		bool isConstructor;
		if (className.Length > 0)
		{
			isConstructor = name == className;
		}
		else
		{
			string accessModifier = DeclarationParser.GetAccessModifier(line);
			isConstructor = StringHelper.StartsWith(line.TrimStart(), accessModifier + " " + name + "(") || StringHelper.StartsWith(line.TrimStart(), Keywords.Static + " " + name + "(");
		}

		bool isFunction = false;
		bool isOperator = false;
		bool isProperty = false;
		bool isReadOnly = false;
		bool isWriteOnly = false;
		// Constructors and lines containing the word void get none of these flags, so their return
		// type fields below stay empty.
		if (!isConstructor && TextHelper.IndexOfWord(line, Keywords.Void, 0, false, true) == -1)
		{
			// The operator test runs before the parameter-list test because operator declarations
			// also carry a parameter list and would otherwise be classed as plain functions.
			if (TextHelper.IndexOfWord(line, Keywords.Operator, 0, false, true) > -1)
			{
				isOperator = true;
			}
			else if (DeclarationParser.IndexOfParameterList(line) > -1)
			{
				isFunction = true;
			}
			else
			{
				// A member that is not void and has no parameter list is treated as a property.
				// Abstract and interface properties read their accessors from the braces on the
				// same line. Others scan the following lines through ParseAccessorLines.
				isProperty = true;
				if (isAbstract)
				{
					// The search runs backwards from the last character of the line. For "int
					// Count { get; }" the brace group "{ get; }" gives hasGetter true and
					// hasSetter false, so the property is marked read-only and not write-only.
					int accessorsStart = BracketHelper.FindOpening(line, line.Length - 1, BracketKind.Curly);
					if (accessorsStart > -1)
					{
						int accessorsEnd = BracketHelper.FindClosing(line, accessorsStart, BracketKind.Curly);
						string accessors = line.Substring(accessorsStart, 1 + accessorsEnd - accessorsStart);
						bool hasGetter, hasSetter;
						DeclarationParser.ParseAccessors(accessors, out hasGetter, out hasSetter);
						isReadOnly = !hasSetter;
						isWriteOnly = !hasGetter;
					}
				}
				else
				{
					int getterLine, setterLine;
					DeclarationParser.ParseAccessorLines(lines, lineIndex, out isReadOnly, out isWriteOnly, out getterLine, out setterLine);
				}
			}
		}

		string returnBaseType, returnTypeArguments, returnTypeSuffix, mappedReturnType;
		if (isFunction || isProperty || isOperator)
		{
			// The return type's base name is mapped through TypeMapper for the entry's type. The
			// unmapped base name is kept separately and passed on as the original type name.
			string returnType = DeclarationParser.GetReturnType(line);
			TypeNameHelper.SplitType(returnType, out returnBaseType, out returnTypeArguments, out returnTypeSuffix);
			mappedReturnType = TypeMapper.MapType(returnBaseType);
		}
		else
		{
			returnBaseType = "";
			returnTypeArguments = "";
			returnTypeSuffix = "";
			mappedReturnType = "";
		}

		// Method type parameters are only read when the first "(" in the line is preceded,
		// ignoring spaces, by ">". For "T Get<T>(int i)" the last ">" before the parenthesis is
		// matched back to its "<", giving "<T>". Properties never get type parameters.
		string methodTypeParameters = "";
		if (!isProperty)
		{
			int parenIndex = StringHelper.IndexOfChar(line, '(');
			if (parenIndex > -1 && TextHelper.PreviousNonSpaceChar(line, parenIndex - 1) == '>')
			{
				int closeAngleIndex = StringHelper.LastIndexOfChar(line, '>', parenIndex - 1);
				int openAngleIndex = BracketHelper.FindOpeningAngle(line, closeAngleIndex);
				if (openAngleIndex > -1)
				{
					methodTypeParameters = line.Substring(openAngleIndex, 1 + closeAngleIndex - openAngleIndex);
				}
			}
		}

		TypeArgumentsInfo typeArgumentInfo = TypeArgumentHelper.Create(methodTypeParameters, mappedReturnType, returnTypeArguments);
		int parameterCount, requiredParameterCount;
		List<ParameterEntry> parameters;
		bool hasParamsArray;
		// When the line has no parameters, parameters stays null and both counts are 0. Later
		// checks in this class test for that null.
		ParseParameters(line, methodTypeParameters, false, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);
		bool isSmartPointer = false;
		MemoryKind memoryKind = MemoryKind.None;
		MethodEntry method = new MethodEntry(name, className, isPrivate, isProtected, mappedReturnType, returnTypeArguments, returnTypeSuffix, isFunction, isProperty, isReadOnly, isWriteOnly, isStatic, isExplicitImplementation, isConstructor, parameterCount, requiredParameterCount, parameters, hasParamsArray, false, returnBaseType, typeArgumentInfo, isSmartPointer, memoryKind);
		// The comparison runs before the new entry is stored, so it only sees earlier entries of
		// the current class, and it flags both sides of each ambiguous pair.
		MarkAmbiguousOverloads(method, ClassMethods);

		// A static method whose text contains the word sequence "(this " is taken as an extension
		// method whose first parameter is the receiver.
		bool isExtensionMethod = isStatic && TextHelper.IndexOfWord(line, "(" + Keywords.This + " ", 0, false, true) > -1;
		if (isExtensionMethod)
		{
			// For example, "static int Twice(this int x, int y)" becomes an entry owned by the
			// receiver's declared type, with the single parameter y and both counts lowered by
			// one. Its TypeName is swapped to the receiver's type name, and the old value is kept
			// in OriginalTypeName.
			List<ParameterEntry> remainingParameters = new List<ParameterEntry>();
			remainingParameters.AddRange(parameters);
			remainingParameters.RemoveAt(0);
			MethodEntry extensionMethod = new MethodEntry(name, parameters[0].DeclaredTypeName, isPrivate, isProtected, mappedReturnType, returnTypeArguments, returnTypeSuffix, isFunction, isProperty, isReadOnly, isWriteOnly, false, isExplicitImplementation, false, parameterCount - 1, requiredParameterCount - 1, remainingParameters, false, false, returnBaseType, typeArgumentInfo, false, MemoryKind.None);
			extensionMethod.OriginalTypeName = extensionMethod.TypeName;
			extensionMethod.TypeName = parameters[0].TypeName;
			extensionMethod.TypeArgumentInfo.PointerSuffix = parameters[0].Suffix;
			extensionMethod.HasTypeArguments = parameters[0].TypeArguments.Length > 0;
			// Extension methods go only to ExtensionMethods, not to ClassMethods. The unmodified
			// entry, receiver included, is still added to GlobalMethods below when it is public.
			ExtensionMethods.Add(extensionMethod, name);
		}
		else
		{
			string classKey = CurrentContext.ClassKey;
			if (!ClassMethods.ContainsKey(classKey))
			{
				ClassMethods.Add(classKey, new List<MethodEntry>());
			}
			ClassMethods[classKey].Add(method);
		}

		// Both private and protected members stay out of the global index, so dot-member
		// conversion in other classes only sees accessible members.
		if (!isPrivate && !isProtected)
		{
			GlobalMethods.Add(method, name);
		}
	}

	/// <summary>
	/// Splits a declaration's parameter list at top-level commas. parameterCount is the number of
	/// pieces, and requiredParameterCount is the index of the first piece containing "=". For
	/// example, "(int a, int b = 1, int c = 2)" gives 3 and 1. An empty or missing list leaves both
	/// counts at 0 and parameters null.
	/// </summary>
	private static void ParseParameters(string line, string methodTypeParameters, bool isIndexer, out int parameterCount, out int requiredParameterCount, out List<ParameterEntry> parameters, out bool hasParamsArray)
	{
		parameterCount = 0;
		requiredParameterCount = 0;
		parameters = null;
		hasParamsArray = false;

		string parameterList = "";
		int listStart;
		if (isIndexer)
		{
			int indexerIndex = StringHelper.IndexOf(line, "this[");
			if (indexerIndex > -1)
			{
				// Adding the length of "this" moves the start onto the "[" that opens the
				// indexer's parameter list.
				listStart = indexerIndex + "this".Length;
				parameterList = BracketHelper.GetContents(line, listStart, BracketKind.Square).Trim();
			}
			else
			{
				listStart = -1;
			}
		}
		else
		{
			listStart = DeclarationParser.IndexOfParameterList(line);
			parameterList = BracketHelper.GetContents(line, listStart, BracketKind.Round).Trim();
		}

		if (listStart > -1 && parameterList.Length > 0)
		{
			string[] parameterTexts = TextHelper.SplitOutsideBrackets(parameterList, ',');
			parameterCount = parameterTexts.Length;
			parameters = new List<ParameterEntry>();
			requiredParameterCount = parameterCount;
			bool foundOptional = false;
			for (int index = 0; index < parameterTexts.Length; index++)
			{
				// Once the first optional parameter is seen, every later parameter counts as
				// optional, whether or not it has a default of its own.
				if (!foundOptional && parameterTexts[index].Contains("="))
				{
					requiredParameterCount = index;
					foundOptional = true;
				}
				string parameterName, typeArguments, typeName, typeSuffix, modifier;
				bool hasDefault;
				string defaultValue;
				bool isNullable;
				DeclarationParser.ParseParameter(parameterTexts[index], out parameterName, out typeArguments, out typeName, out typeSuffix, out modifier, out hasDefault, out defaultValue, out isNullable);
				// A params parameter only sets hasParamsArray. It still counts as one required
				// parameter unless it follows a default value.
				if (modifier == Keywords.Params)
				{
					hasParamsArray = true;
				}
				TypeArgumentsInfo typeArgumentInfo = TypeArgumentHelper.Create(methodTypeParameters, typeName, typeArguments);
				parameters.Add(new ParameterEntry(parameterName, typeName, typeSuffix, typeArguments, typeArgumentInfo));
			}
		}
	}

	internal static void ExitScope(int scopeLevel)
	{
		LocalScopeHelper.ExitScope(scopeLevel, LocalVariables);
	}

	/// <summary>
	/// Drops every local at once. Reset leaves locals alone, so this and ExitScope are the only
	/// ways they leave the table.
	/// </summary>
	internal static void ClearLocalVariables()
	{
		LocalVariables.Clear();
	}

	internal static void Reset()
	{
		GlobalEvents.Clear();
		ClassEvents.Clear();
		Interfaces.Clear();
		GlobalFields.Clear();
		ClassFields.Clear();
		GlobalMethods.Clear();
		ClassMethods.Clear();
		ExtensionMethods.Clear();
		ClassesWithConstructor.Clear();
		ClassIdentifiers.Clear();
	}

	/// <summary>
	/// Records an event under the current class key. The delegate type is split into name and type
	/// arguments, and any arguments are registered as types. Only the private flag keeps an event
	/// out of GlobalEvents; a protected event is still added there.
	/// </summary>
	internal static void AddEvent(string name, string typeName, bool isStatic, string delegateType, bool isPrivate, bool isProtected)
	{
		string delegateName, delegateTypeArguments;
		TypeArgumentHelper.SplitTypeArguments(delegateType, out delegateName, out delegateTypeArguments);
		if (delegateTypeArguments.Length > 0)
		{
			TypeArgumentHelper.RegisterTypeArguments(delegateTypeArguments);
		}
		EventEntry eventEntry = new EventEntry(name, typeName, isStatic, delegateName, delegateTypeArguments, isPrivate, isProtected);
		string classKey = CurrentContext.ClassKey;
		if (!ClassEvents.ContainsKey(classKey))
		{
			ClassEvents.Add(classKey, new List<EventEntry>());
		}
		ClassEvents[classKey].Add(eventEntry);
		if (!isPrivate)
		{
			GlobalEvents.Add(eventEntry);
		}
	}

	/// <summary>
	/// For a C++ target, events are rewritten only when EventSettings.ConvertEvents is on; other
	/// targets always convert. The current class's events are tried first with class scope, then
	/// every global event with global scope. A public event of this class sits in both lists, so
	/// its second pass sees the already rewritten line.
	/// </summary>
	internal static void ConvertEventUsages(ref string line, LineKind lineKind, StringBuilder insertedLines, List<string> lines, int lineIndex, string className)
	{
		if (ConversionSettings.IsCppTarget && !EventSettings.ConvertEvents)
		{
			return;
		}
		string classKey = CurrentContext.ClassKey;
		if (ClassEvents.ContainsKey(classKey))
		{
			for (int index = 0; index < ClassEvents[classKey].Count; index++)
			{
				ConvertEventUsage(ref line, lineKind, ClassEvents[classKey][index], ScopeKind.ClassLevel, insertedLines, lines, lineIndex, className);
			}
		}
		for (int index = 0; index < GlobalEvents.Count; index++)
		{
			ConvertEventUsage(ref line, lineKind, GlobalEvents[index], ScopeKind.Global, insertedLines, lines, lineIndex, className);
		}
	}

	/// <summary>
	/// Rewrites the usages of one event in the line. For C++, a raise becomes a loop over the
	/// event's listeners, and "+=" and "-=" become addListener and removeListener calls. For other
	/// targets, each usage is handed to EventConverter until one reports a change.
	/// </summary>
	private static void ConvertEventUsage(ref string line, LineKind lineKind, EventEntry eventEntry, ScopeKind scope, StringBuilder insertedLines, List<string> lines, int lineIndex, string className)
	{
		int usageIndex;
		int nameStart, nameEnd;
		string objectPrefix;
		if (ConversionSettings.IsCppTarget)
		{
			usageIndex = -1;
			// A raise is only recognised for class-scope events and only when an insertedLines
			// buffer is supplied: the found usage must end with ")". For example, "Changed(this,
			// e);" becomes a for loop over "Changed->listeners()" that calls each listener with
			// "this, e".
			if (scope == ScopeKind.ClassLevel && insertedLines != null)
			{
				string explicitTypeArguments;
				if ((usageIndex = IdentifierFinder.FindMemberUsage(line, eventEntry.Name, scope, usageIndex, eventEntry.IsStatic, eventEntry.TypeName, false, "", false, out objectPrefix, out explicitTypeArguments, className, out nameStart, out nameEnd, null, false, CodeOrigin.UserCode)) > -1 && line[nameEnd - 1] == ')')
				{
					int argumentsEnd = nameEnd - 1;
					int argumentsStart = BracketHelper.FindOpening(line, argumentsEnd, BracketKind.Round);
					if (argumentsStart > -1)
					{
						string arguments = BracketHelper.GetContents(line, argumentsStart, argumentsEnd).Trim();
						string indentation = TextHelper.LeadingWhitespace(line);
						insertedLines.Append(TextHelper.NewLine + indentation + "for (auto listener : " + eventEntry.Name + "->listeners())");
						insertedLines.Append(TextHelper.NewLine + indentation + "{");
						insertedLines.Append(TextHelper.NewLine + indentation + Formatting.IndentUnit + "listener(" + arguments + ");");
						insertedLines.Append(TextHelper.NewLine + indentation + "}");
						// The original line is replaced by the literal text "ignore", and the call
						// itself now lives in the inserted lines. The early return skips the
						// subscription pass for this line.
						line = "ignore";
						return;
					}
				}
			}

			usageIndex = -1;
			// Each usage found is checked for "+=" or "-=" right after the name. Usages followed
			// by anything else leave the line unchanged.
			while ((usageIndex = IdentifierFinder.FindUsage(line, eventEntry.Name, scope, usageIndex, eventEntry.IsStatic, eventEntry.TypeName, false, "", out objectPrefix, className, out nameStart, out nameEnd, false, CodeOrigin.UserCode)) > -1)
			{
				string prefix = objectPrefix.Length > 0 ? objectPrefix + "." : "";
				if (TextHelper.StartsWithWord(line.Substring(nameEnd).TrimStart(), "+=", false, true))
				{
					// The handler is everything after the first "=" that follows the name, trimmed
					// and with trailing semicolons removed. For example, "  Clicked += OnClick;"
					// gives "OnClick".
					int handlerStart = StringHelper.IndexOfChar(line, '=', nameEnd) + 1;
					string handler = line.Substring(handlerStart).Trim().TrimEnd(';');
					bool isLambda = false;
					// Only a lambda whose parameter list is in parentheses and followed by "=>" is
					// detected. A handler without a leading "(" goes to the named-handler branches
					// instead.
					if (StringHelper.StartsWithChar(handler, '('))
					{
						int lambdaParametersEnd = BracketHelper.FindClosing(handler, 0, BracketKind.Round);
						if (lambdaParametersEnd > -1 && StringHelper.StartsWith(handler.Substring(lambdaParametersEnd + 1).TrimStart(), "=>"))
						{
							isLambda = true;
						}
					}

					if (isLambda)
					{
						// A lambda is passed straight to addListener with no name key, so "-=" has
						// no name to match it by.
						line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->addListener(" + handler + ");";
					}
					else
					{
						string listener;
						// The listener text is built from the source delegate declaration when
						// there is one, otherwise from metadata delegate information, otherwise
						// with no delegate shape at all.
						if (eventEntry.DelegateType != null)
						{
							listener = ClassMemberHelper.FormatListener(handler, true, eventEntry.DelegateName, eventEntry.DelegateType.TypeArguments, eventEntry.DelegateType.IsGeneric, eventEntry.DelegateType.Parameters, eventEntry.DelegateTypeArguments);
						}
						else if (eventEntry.MetadataDelegate != null)
						{
							listener = ClassMemberHelper.FormatListener(handler, true, eventEntry.DelegateName, eventEntry.MetadataDelegate.TypeArguments, eventEntry.MetadataDelegate.IsGeneric, eventEntry.MetadataDelegate.Parameters, eventEntry.DelegateTypeArguments);
						}
						else
						{
							listener = ClassMemberHelper.FormatListener(handler, false, eventEntry.DelegateName, "", false, null, eventEntry.DelegateTypeArguments);
						}

						// Three handler shapes are accepted: a bare identifier, "new
						// Type(handler)" and a cast "(Type)handler". Each is registered under its
						// handler name in quotes, so removeListener can find it later. Any other
						// shape leaves the line as it was.
						if (IdentifierHelper.IsIdentifier(handler))
						{
							line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->addListener(\"" + handler + "\", " + listener + ");";
						}
						else if (TextHelper.StartsWithWord(handler, Keywords.New, false, true))
						{
							// For "E += new EventHandler(OnE);" the ")" sits at Length - 2,
							// because the last character is ";". Its matching "(" gives the
							// contents "OnE", which is used as the name.
							if (StringHelper.EndsWith(line, ");"))
							{
								int handlerNameEnd = line.Length - 2;
								int handlerNameStart = BracketHelper.FindOpening(line, handlerNameEnd, BracketKind.Round);
								if (handlerNameStart > -1)
								{
									string handlerName = BracketHelper.GetContents(line, handlerNameStart, handlerNameEnd).Trim();
									line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->addListener(\"" + handlerName + "\", " + listener + ");";
								}
							}
						}
						else if (TextHelper.StartsWithWord(handler, "(", false, true))
						{
							// For the handler "(EventHandler)OnE" the closing parenthesis is at
							// index 13, so the name is "OnE". A cast with nothing after it is
							// skipped.
							int castEnd = BracketHelper.FindClosing(handler, 0, BracketKind.Round);
							if (castEnd > -1 && castEnd < handler.Length - 1)
							{
								string handlerName = handler.Substring(castEnd + 1);
								if (IdentifierHelper.IsIdentifier(handlerName))
								{
									line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->addListener(\"" + handlerName + "\", " + listener + ");";
								}
							}
						}
					}
				}
				else if (TextHelper.StartsWithWord(line.Substring(nameEnd).TrimStart(), "-=", false, true))
				{
					// Removal mirrors the three named shapes of "+=" and passes only the quoted
					// name. A lambda or any other shape leaves the line unchanged.
					int handlerStart = StringHelper.IndexOfChar(line, '=', nameEnd) + 1;
					string handler = line.Substring(handlerStart).Trim().TrimEnd(';');
					if (IdentifierHelper.IsIdentifier(handler))
					{
						line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->removeListener(\"" + handler + "\");";
					}
					else if (TextHelper.StartsWithWord(handler, Keywords.New, false, true))
					{
						if (StringHelper.EndsWith(line, ");"))
						{
							int handlerNameEnd = line.Length - 2;
							int handlerNameStart = BracketHelper.FindOpening(line, handlerNameEnd, BracketKind.Round);
							if (handlerNameStart > -1)
							{
								string handlerName = BracketHelper.GetContents(line, handlerNameStart, handlerNameEnd).Trim();
								line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->removeListener(\"" + handlerName + "\");";
							}
						}
					}
					else if (TextHelper.StartsWithWord(handler, "(", false, true))
					{
						int castEnd = BracketHelper.FindClosing(handler, 0, BracketKind.Round);
						if (castEnd > -1 && castEnd < handler.Length - 1)
						{
							string handlerName = handler.Substring(castEnd + 1);
							if (IdentifierHelper.IsIdentifier(handlerName))
							{
								line = TextHelper.LeadingWhitespace(line) + prefix + eventEntry.Name + "->removeListener(\"" + handlerName + "\");";
							}
						}
					}
				}
			}
			return;
		}

		// Non-C++ targets: the loop stops at the first usage that EventConverter reports as
		// converted, so later usages on the same line are not visited.
		usageIndex = -1;
		while ((usageIndex = IdentifierFinder.FindUsage(line, eventEntry.Name, scope, usageIndex, eventEntry.IsStatic, eventEntry.TypeName, false, "", out objectPrefix, className, out nameStart, out nameEnd, false, CodeOrigin.UserCode)) > -1)
		{
			if (EventConverter.ConvertEventUsage(ref line, eventEntry.Name, objectPrefix, lines, lineIndex, nameEnd, eventEntry.DelegateType, eventEntry.MetadataDelegate, eventEntry.DelegateName, eventEntry.DelegateTypeArguments))
			{
				return;
			}
		}
	}

	internal static bool IsInterface(string name)
	{
		return DeclarationParser.IsInterface(name, Interfaces);
	}

	internal static bool FindInterfaceMethod(string interfaceName, string typeArguments, int typeParameterCount, string methodName, int argumentCount, List<string> arguments, string qualifier, out string returnType, out string returnTypeArguments, bool isStatic)
	{
		return DeclarationParser.FindInterfaceMethod(true, interfaceName, typeArguments, typeParameterCount, methodName, argumentCount, arguments, qualifier, out returnType, out returnTypeArguments, isStatic, Interfaces);
	}

	internal static bool FindInterfaceProperty(string interfaceName, string propertyName, int typeParameterCount, out string propertyType, bool isStatic)
	{
		return DeclarationParser.FindInterfaceProperty(true, interfaceName, propertyName, typeParameterCount, out propertyType, isStatic, Interfaces);
	}

	internal static bool IsMethod(string name)
	{
		return DeclarationLookup.IsMethod(name, ClassMethods, GlobalMethods);
	}

	internal static bool IsMethod(string name, out MethodEntry method)
	{
		return DeclarationLookup.IsMethod(name, ClassMethods, GlobalMethods, out method);
	}

	internal static bool IsStaticMethod(string name)
	{
		return DeclarationLookup.IsStaticMethod(name, ClassMethods, GlobalMethods);
	}

	internal static bool IsMethodOrProperty(string name)
	{
		return DeclarationLookup.IsMethodOrProperty(name, ClassMethods, GlobalMethods);
	}

	internal static bool IsClassMethod(string name)
	{
		return DeclarationLookup.IsClassMethod(name, ClassMethods);
	}

	internal static bool IsMember(string name)
	{
		return DeclarationLookup.IsMember(name, ClassMethods, GlobalMethods);
	}

	internal static bool IsMember(string name, out bool isIndexer)
	{
		return DeclarationLookup.IsMember(name, ClassMethods, GlobalMethods, out isIndexer);
	}

	internal static bool IsField(string name)
	{
		return DeclarationLookup.IsField(name, LocalVariables, ClassFields, GlobalFields);
	}

	/// <summary>
	/// Looks only in the current class's entries, and only for a valid identifier. Inherited or
	/// global properties are not considered.
	/// </summary>
	internal static bool IsCurrentClassProperty(string name)
	{
		if (IdentifierHelper.IsIdentifier(name))
		{
			string classKey = CurrentContext.ClassKey;
			if (ClassMethods.ContainsKey(classKey))
			{
				List<MethodEntry> methods = ClassMethods[classKey];
				for (int index = 0; index < methods.Count; index++)
				{
					if (methods[index].Name == name && methods[index].IsProperty)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Matches any entry of the current class with this name, properties and constructors included,
	/// except explicit interface implementations, which cannot be called by their bare name.
	/// </summary>
	internal static bool IsCurrentClassMethod(string methodName)
	{
		string classKey = CurrentContext.ClassKey;
		if (ClassMethods.ContainsKey(classKey))
		{
			List<MethodEntry> methods = ClassMethods[classKey];
			for (int index = 0; index < methods.Count; index++)
			{
				if (methods[index].Name == methodName && !methods[index].IsExplicitImplementation)
				{
					return true;
				}
			}
		}
		return false;
	}

	internal static bool IsClassField(string name, out bool isStatic)
	{
		return DeclarationLookup.IsClassField(name, out isStatic, ClassFields);
	}

	internal static List<string> FieldNames
	{
		get
		{
			return ClassMemberHelper.GetFieldNames(ClassFields);
		}
	}

	internal static bool IsCurrentClassEvent(string name)
	{
		string classKey = CurrentContext.ClassKey;
		if (ClassEvents.ContainsKey(classKey))
		{
			List<EventEntry> events = ClassEvents[classKey];
			for (int index = 0; index < events.Count; index++)
			{
				if (events[index].Name == name)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Renames across the field, method and event tables. Locals, interfaces and extension methods
	/// are not passed, so they keep their old names.
	/// </summary>
	internal static void RenameIdentifier(string name, string newName, string scope)
	{
		DeclarationLookup.RenameIdentifier(name, newName, scope, ClassFields, GlobalFields, ClassMethods, GlobalMethods, ClassEvents, GlobalEvents);
	}

	internal static void RenameType(string name, string newName, string scope)
	{
		DeclarationLookup.RenameType(name, newName, scope, ClassFields, GlobalFields, ClassMethods, GlobalMethods, ClassEvents, GlobalEvents);
	}

	/// <summary>
	/// Registers a method-like declaration. Interface members are stored as abstract, with no
	/// access flags and under the className argument. Class members use the context's class name
	/// and modifiers. Lines that ShouldSkipMember rejects are not stored, but the destructor and
	/// Dispose markings below still run for them.
	/// </summary>
	internal static void AddMethodDeclaration(string line, bool isInterfaceMember, string className, List<string> lines, int lineIndex, LineKind lineKind)
	{
		bool isExplicitImplementation;
		string name = DeclarationParser.GetMemberName(line, out isExplicitImplementation, false);
		if (name.Length > 0)
		{
			bool isStatic = TextHelper.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;
			if (!DeclarationParser.ShouldSkipMember(line))
			{
				if (isInterfaceMember)
				{
					AddMethod(name, isExplicitImplementation, line, lines, lineIndex, CurrentContext.GetMethodScope(), className, isStatic, false, false, true);
				}
				else
				{
					bool isPrivate = DeclarationParser.IsPrivate(line);
					// "protected internal" contains the word internal and is therefore not treated
					// as protected, so such members reach the global index.
					bool isProtected = !isPrivate && TextHelper.IndexOfWord(line, Keywords.Protected, 0, false, true) > -1 && TextHelper.IndexOfWord(line, Keywords.Internal, 0, false, true) == -1;
					string currentClassName = CurrentContext.GetClassName();
					AddMethod(name, isExplicitImplementation, line, lines, lineIndex, CurrentContext.GetMethodScope(), currentClassName, isStatic, isPrivate, isProtected, lineKind == LineKind.AbstractMethodHeader);
					// A non-static member named after its class is an instance constructor. A
					// static constructor is left out, so HasInstanceConstructor does not count it.
					if (!isStatic && currentClassName.Length > 0 && name == currentClassName)
					{
						string classKey = CurrentContext.ClassKey;
						if (!ClassesWithConstructor.Contains(classKey))
						{
							ClassesWithConstructor.Add(classKey);
						}
					}
				}
			}

			if (lineKind == LineKind.MethodHeader)
			{
				// A header that starts with "~" and matches the class name marks a destructor. The
				// return skips the Dispose checks.
				if (StringHelper.StartsWithChar(line.TrimStart(), '~') && name == CurrentContext.GetClassName())
				{
					ClassMemberHelper.MarkDestructor();
					return;
				}
				if (name == "Dispose")
				{
					// Whitespace is removed first, so "Dispose( bool disposing )" still matches
					// "Dispose(bool". Three spellings of the flag type are accepted, and a match
					// returns before the plain form is tested.
					string compactLine = StringHelper.RemoveWhitespace(line);
					if (StringHelper.IndexOf(compactLine, "Dispose(bool", 0) > -1 || StringHelper.IndexOf(compactLine, "Dispose(Boolean", 0) > -1 || StringHelper.IndexOf(compactLine, "Dispose(System.Boolean", 0) > -1)
					{
						ClassMemberHelper.MarkDisposeWithFlag();
						return;
					}
					// For the plain form the compacted line must end in "Dispose()". For example,
					// "public void Dispose()" compacts to "publicvoidDispose()" and matches.
					if (StringHelper.EndsWith(compactLine, "Dispose()"))
					{
						ClassMemberHelper.MarkDispose();
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike AddMethodDeclaration, this path always marks the member abstract, skips the
	/// ShouldSkipMember check and records no constructor.
	/// </summary>
	internal static void AddAbstractMemberDeclaration(string line, List<string> lines, int lineIndex)
	{
		bool isExplicitImplementation;
		string name = DeclarationParser.GetMemberName(line, out isExplicitImplementation, false);
		if (name.Length > 0)
		{
			bool isPrivate = DeclarationParser.IsPrivate(line);
			bool isProtected = !isPrivate && TextHelper.IndexOfWord(line, Keywords.Protected, 0, false, true) > -1 && TextHelper.IndexOfWord(line, Keywords.Internal, 0, false, true) == -1;
			bool isStatic = TextHelper.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;
			AddMethod(name, isExplicitImplementation, line, lines, lineIndex, CurrentContext.GetMethodScope(), CurrentContext.GetClassName(), isStatic, isPrivate, isProtected, true);
		}
	}

	/// <summary>
	/// Parses a delegate declaration into a DelegateEntry with return type, parameters and type
	/// parameter count, and files it in the class table or the global table supplied by the caller.
	/// The name is also registered as a type of the current namespace and class path.
	/// </summary>
	internal static void AddDelegate(string line, string delegateName, Stack<TypeScope> typeScopes, string sourceFile, string sourceLine, Dictionary<string, List<DelegateEntry>> classDelegates, Dictionary<string, List<DelegateEntry>> globalDelegates)
	{
		int keywordIndex = TextHelper.IndexOfWord(line, Keywords.Delegate, 0, false, true);
		string returnType = IdentifierHelper.GetLeadingTypeName(line.Substring(keywordIndex + Keywords.Delegate.Length));
		int parameterCount, requiredParameterCount;
		List<ParameterEntry> parameters;
		bool hasParamsArray;
		ParseParameters(line, "", false, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);
		string typeParameters = DeclarationParser.GetTypeParameters(line);
		int typeParameterCount = typeParameters.Length > 0 ? TypeArgumentHelper.RegisterTypeArguments(typeParameters) : 0;
		DelegateEntry delegateEntry = new DelegateEntry(delegateName, typeParameterCount, returnType, parameterCount, requiredParameterCount, parameters, typeParameters);

		// "&&" binds tighter than "||", so a delegate goes to the class table when it is private,
		// or when it is nested in a type and lacks public access. Class entries use the class key,
		// global entries the delegate's own name.
		if (DeclarationParser.GetAccessModifier(line) == Keywords.Private || typeScopes.Count > 0 && !DeclarationParser.HasPublicAccess(line))
		{
			string classKey = CurrentContext.ClassKey;
			if (!classDelegates.ContainsKey(classKey))
			{
				classDelegates.Add(classKey, new List<DelegateEntry>());
			}
			classDelegates[classKey].Add(delegateEntry);
		}
		else
		{
			if (!globalDelegates.ContainsKey(delegateName))
			{
				globalDelegates.Add(delegateName, new List<DelegateEntry>());
			}
			globalDelegates[delegateName].Add(delegateEntry);
		}

		TypeRegistry.AddTypeName(CurrentContext.Namespace, delegateName);
		ClassMemberHelper.RegisterType(CurrentContext.Namespace, CurrentContext.ClassPath, delegateName, sourceFile, sourceLine, false, null);
	}

	/// <summary>
	/// Adds a method to an interface that is already registered with the same number of type
	/// parameters, and does nothing otherwise. Parameter and return types are formatted with their
	/// type-parameter positions, so generic members can be matched later. parameterTypes stays null
	/// when there are no parameters.
	/// </summary>
	internal static void AddInterfaceMethod(ref string line, string interfaceName, List<string> typeParameters)
	{
		InterfaceEntry interfaceEntry = DeclarationParser.FindInterface(interfaceName, typeParameters.Count, Interfaces);
		if (interfaceEntry == null)
		{
			return;
		}

		int parameterCount = 0;
		List<string> parameterTypes = null;
		int parenIndex = StringHelper.IndexOfChar(line, '(');
		if (parenIndex > -1)
		{
			string parameterList = BracketHelper.GetContents(line, parenIndex, BracketKind.Round).Trim();
			if (parameterList.Length > 0)
			{
				string[] parameterTexts = TextHelper.SplitOutsideBrackets(parameterList, ',');
				parameterCount = parameterTexts.Length;
				for (int index = 0; index < parameterCount; index++)
				{
					string parameterName, typeArguments, typeName, typeSuffix, modifier;
					bool hasDefault;
					string defaultValue;
					bool isNullable;
					DeclarationParser.ParseParameter(parameterTexts[index], out parameterName, out typeArguments, out typeName, out typeSuffix, out modifier, out hasDefault, out defaultValue, out isNullable);
					int typeParameterIndex, nestedTypeParameterIndex;
					// Both indices go to FormatParameterType, which formats a type-parameter type
					// by position instead of by its name.
					bool isTypeParameter = TypeArgumentHelper.TryGetTypeParameterIndex(typeParameters, typeName, typeArguments, out typeParameterIndex, out nestedTypeParameterIndex);
					if (parameterTypes == null)
					{
						parameterTypes = new List<string>();
					}
					parameterTypes.Add(DeclarationParser.FormatParameterType(typeName, typeArguments, typeSuffix, isTypeParameter, typeParameterIndex, nestedTypeParameterIndex));
				}
			}
		}

		string methodName = DeclarationParser.GetMemberName(line, false);
		string returnType = DeclarationParser.GetReturnType(line);
		string formattedReturnType;
		// A member with no return type is recorded with the mapped void keyword.
		if (returnType.Length == 0)
		{
			formattedReturnType = TextHelper.MapKeyword(Keywords.Void);
		}
		else
		{
			string returnBaseType, returnTypeArguments, returnTypeSuffix;
			TypeNameHelper.SplitType(returnType, out returnBaseType, out returnTypeArguments, out returnTypeSuffix);
			int typeParameterIndex, nestedTypeParameterIndex;
			bool isTypeParameter = TypeArgumentHelper.TryGetTypeParameterIndex(typeParameters, returnBaseType, returnTypeArguments, out typeParameterIndex, out nestedTypeParameterIndex);
			formattedReturnType = DeclarationParser.FormatParameterType(returnBaseType, returnTypeArguments, returnTypeSuffix, isTypeParameter, typeParameterIndex, nestedTypeParameterIndex);
		}
		interfaceEntry.AddMethod(methodName, parameterCount, parameterTypes, formattedReturnType);
	}

	internal static void AddInterfaceProperty(string line, string interfaceName, int typeParameterCount)
	{
		InterfaceEntry interfaceEntry = DeclarationParser.FindInterface(interfaceName, typeParameterCount, Interfaces);
		if (interfaceEntry != null)
		{
			string propertyName = DeclarationParser.GetPropertyName(line);
			interfaceEntry.AddProperty(propertyName);
		}
	}

	/// <summary>
	/// Records an interface and its base list. Private interfaces, and nested ones without public
	/// access, are kept out of Interfaces. All interfaces, those included, are still registered as
	/// types further down.
	/// </summary>
	internal static void AddInterface(string line, string name, string fullName, bool isGeneric, Stack<TypeScope> typeScopes, string sourceFile, string sourceLine, List<string> typeParameters)
	{
		if (DeclarationParser.GetAccessModifier(line) != Keywords.Private && (typeScopes.Count <= 0 || DeclarationParser.HasPublicAccess(line)))
		{
			List<BaseInterfaceEntry> baseInterfaces = new List<BaseInterfaceEntry>();
			int baseListIndex = DeclarationParser.IndexOfBaseList(line);
			if (baseListIndex > -1)
			{
				string ownTypeArguments;
				if (isGeneric)
				{
					int angleIndex = StringHelper.IndexOfChar(line, '<');
					ownTypeArguments = BracketHelper.GetContents(line, angleIndex, BracketKind.Angle).Trim();
				}
				else
				{
					ownTypeArguments = "";
				}

				string baseList = line.Substring(baseListIndex + 1).TrimStart();
				foreach (string baseText in TextHelper.SplitOutsideBrackets(baseList, ','))
				{
					string baseType = baseText.Trim();
					string baseTypeArguments = "";
					string baseName = baseType;
					string typeArgumentsText = "";
					// For a generic interface, a base whose type arguments read the same as its
					// own is stored without arguments. For example, "IFoo<T> : IBar<T>" stores
					// IBar with "", while "IFoo<T> : IBar<int>" stores "int".
					if (StringHelper.EndsWithChar(baseType, '>'))
					{
						int angleIndex = BracketHelper.FindOpening(baseType, baseType.Length - 1, BracketKind.Angle);
						if (angleIndex > -1)
						{
							baseName = baseType.Substring(0, angleIndex).TrimEnd();
							typeArgumentsText = baseType.Substring(angleIndex);
							string innerArguments = BracketHelper.GetContents(baseType, angleIndex, BracketKind.Angle).Trim();
							if (isGeneric)
							{
								if (innerArguments != ownTypeArguments)
								{
									baseTypeArguments = innerArguments;
								}
							}
							else
							{
								baseTypeArguments = innerArguments;
							}
						}
					}
					// The count comes from the bracketed text, which is empty for a non-generic
					// base.
					int typeArgumentCount = TypeArgumentHelper.RegisterTypeArguments(typeArgumentsText);
					baseInterfaces.Add(new BaseInterfaceEntry(baseName, baseTypeArguments, typeArgumentCount));
				}
			}

			// The type parameter count is only kept for generic interfaces, which is what
			// FindInterface compares against.
			InterfaceEntry interfaceEntry = new InterfaceEntry(name, fullName, baseInterfaces, isGeneric ? typeParameters.Count : 0);
			if (!Interfaces.ContainsKey(name))
			{
				Interfaces.Add(name, new List<InterfaceEntry>());
			}
			Interfaces[name].Add(interfaceEntry);
		}

		ClassMemberHelper.RegisterType(CurrentContext.Namespace, CurrentContext.ClassPath, name, sourceFile, sourceLine, false, typeParameters);
		TypeDeclarationEntry typeEntry = new TypeDeclarationEntry(name, fullName, DeclaredTypeKind.InterfaceType, typeParameters);
		DeclarationLookup.AddType(name, typeEntry);
		TypeRegistry.AddTypeName(CurrentContext.Namespace, name);
	}

	/// <summary>
	/// Rewrites calls to the current class's own members. Constructors are only handled when
	/// private. The whole-name pre-check avoids a full usage search for members that are absent
	/// from the line.
	/// </summary>
	internal static void ConvertClassMethodCalls(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder insertedLines, StatementContext context)
	{
		if (ClassMethods.Count == 0)
		{
			return;
		}
		List<MethodEntry> methods;
		if (!ClassMethods.TryGetValue(CurrentContext.ClassKey, out methods))
		{
			return;
		}
		for (int index = 0; index < methods.Count; index++)
		{
			if (!methods[index].IsConstructor || methods[index].IsPrivate)
			{
				if (TextHelper.IndexOfName(line, methods[index].Name, 0, false, true) != -1)
				{
					ConvertMethodUsage(ref line, methods[index], methods[index].Name, ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
				}
			}
		}
	}

	/// <summary>
	/// Handles private and protected instance members of the directly enclosing class when the
	/// current class is nested. Global scope is used for them. Public ones are reached through
	/// GlobalMethods instead. For example, key "Ns.Outer.Inner" gives outer key "Ns.Outer".
	/// </summary>
	internal static void ConvertOuterClassMethodCalls(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder insertedLines, StatementContext context)
	{
		if (ClassMethods.Count == 0)
		{
			return;
		}
		string classKey = CurrentContext.ClassKey;
		if (!classKey.Contains(".") || !CurrentContext.ClassPath.Contains("."))
		{
			return;
		}
		string outerClassKey = classKey.Substring(0, StringHelper.LastIndexOfChar(classKey, '.'));
		List<MethodEntry> methods;
		if (!ClassMethods.TryGetValue(outerClassKey, out methods))
		{
			return;
		}
		for (int index = 0; index < methods.Count; index++)
		{
			if (methods[index].IsPrivate || methods[index].IsProtected)
			{
				if (!methods[index].IsStatic && !methods[index].IsConstructor && TextHelper.IndexOfName(line, methods[index].Name, 0, false, true) != -1)
				{
					ConvertMethodUsage(ref line, methods[index], methods[index].Name, ScopeKind.Global, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
				}
			}
		}
	}

	/// <summary>
	/// Handles static members of the enclosing class at any access level. The class-path test alone
	/// decides whether the current class is nested.
	/// </summary>
	internal static void ConvertOuterClassStaticMethodCalls(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder insertedLines, StatementContext context)
	{
		if (ClassMethods.Count == 0)
		{
			return;
		}
		if (CurrentContext.ClassPath.Contains("."))
		{
			string classKey = CurrentContext.ClassKey;
			int lastDotIndex = StringHelper.LastIndexOfChar(classKey, '.');
			string outerClassKey = classKey.Substring(0, lastDotIndex);
			if (ClassMethods.ContainsKey(outerClassKey))
			{
				List<MethodEntry> methods = ClassMethods[outerClassKey];
				for (int index = 0; index < methods.Count; index++)
				{
					if (methods[index].IsStatic && !methods[index].IsConstructor && TextHelper.IndexOfName(line, methods[index].Name, 0, false, true) != -1)
					{
						ConvertMethodUsage(ref line, methods[index], methods[index].Name, ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs four passes over the line: "this(" constructor chaining, "base(" chaining, constructors
	/// after each "new", and members reached through a dot. Every pass takes its candidates from
	/// the global name index.
	/// </summary>
	internal static void ConvertGlobalMethodCalls(ref string line, string baseClassName, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder insertedLines, StatementContext context)
	{
		if (GlobalMethods.Count == 0)
		{
			return;
		}
		ScopeKind scope = ScopeKind.Global;

		// Chaining is handled only when "this(" appears and the class name itself does not.
		// Constructors are indexed under the class name, are filtered by owning class, and are
		// searched for under the word this.
		if (className.Length > 0 && TextHelper.IndexOfWord(line, Keywords.This + "(", 0, false, true) > -1 && TextHelper.IndexOfName(line, className, 0, false, true) == -1)
		{
			List<MethodEntry> constructors = GlobalMethods.Get(className);
			if (constructors != null)
			{
				foreach (MethodEntry constructor in constructors)
				{
					if (constructor.ClassName == className)
					{
						ConvertMethodUsage(ref line, constructor, Keywords.This, ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
					}
				}
			}
		}

		if (baseClassName.Length > 0 && TextHelper.IndexOfWord(line, Keywords.Base + "(", 0, false, true) > -1 && TextHelper.IndexOfName(line, baseClassName, 0, false, true) == -1)
		{
			List<MethodEntry> baseConstructors = GlobalMethods.Get(baseClassName);
			if (baseConstructors != null)
			{
				foreach (MethodEntry constructor in baseConstructors)
				{
					if (constructor.ClassName == baseClassName)
					{
						ConvertMethodUsage(ref line, constructor, Keywords.Base, ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
					}
				}
			}
		}

		// Each distinct created type is handled once per line. The base name selects candidate
		// constructors, and TypesMatch compares the full created text, type arguments included,
		// with each constructor's type.
		HashSet<string> handledTypes = null;
		int newIndex = -1;
		while ((newIndex = TextHelper.IndexOfWord(line, Keywords.New, newIndex + 1, false, true)) > -1)
		{
			int typeStart = newIndex + Keywords.New.Length;
			string createdType = IdentifierHelper.GetLeadingTypeName(line.Substring(typeStart));
			if (createdType.Length > 0)
			{
				if (handledTypes == null)
				{
					handledTypes = new HashSet<string>();
				}
				else if (handledTypes.Contains(createdType))
				{
					continue;
				}
				handledTypes.Add(createdType);

				string createdBaseType = TypeNameHelper.GetBaseTypeName(createdType);
				List<MethodEntry> constructors = GlobalMethods.Get(createdBaseType);
				if (constructors != null)
				{
					foreach (MethodEntry constructor in constructors)
					{
						if (constructor.IsConstructor && TypeCompatibility.TypesMatch(createdType, constructor.TypeName))
						{
							ConvertMethodUsage(ref line, constructor, constructor.Name, ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
						}
					}
				}
			}
		}

		// Each member name that follows a dot is looked up once per line, and non-constructor
		// matches are converted with global scope.
		HashSet<string> handledMembers = null;
		int dotIndex = -1;
		while ((dotIndex = TextHelper.IndexOfName(line, '.', dotIndex + 1)) > -1)
		{
			if (dotIndex == line.Length - 1)
			{
				// A dot at the very end has no member after it. Returning here is safe because
				// this is the last pass.
				return;
			}
			int memberStart = dotIndex + 1;
			string memberName = IdentifierHelper.GetLeadingIdentifier(line.Substring(memberStart));
			if (memberName.Length != 0)
			{
				if (handledMembers == null)
				{
					handledMembers = new HashSet<string>();
				}
				else if (handledMembers.Contains(memberName))
				{
					continue;
				}
				handledMembers.Add(memberName);

				List<MethodEntry> methods = GlobalMethods.Get(memberName);
				if (methods != null)
				{
					foreach (MethodEntry method in methods)
					{
						if (!method.IsConstructor)
						{
							ConvertMethodUsage(ref line, method, method.Name, scope, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, insertedLines, context);
						}
					}
				}
				// This moves the search to the name's last character. For example, with a dot at 5
				// and "Count", dotIndex becomes 9 and the next search starts at 10.
				dotIndex += memberName.Length - 1;
			}
		}
	}

	internal static void ConvertExtensionMethodCalls(ref string line, string className, bool isStaticContext)
	{
		MetadataHelper.ConvertExtensionMethodCalls(ref line, className, isStaticContext, ExtensionMethods);
	}

	/// <summary>
	/// Visits every usage of the name that IdentifierFinder reports, in order. For each one it may
	/// rewrite the return value, rewrite the arguments, turn a C++ property access into a call and
	/// escape a reserved name. Each step after the first checks that the name still starts at
	/// usageIndex.
	/// </summary>
	private static void ConvertMethodUsage(ref string line, MethodEntry method, string name, ScopeKind scope, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder insertedLines, StatementContext context)
	{
		// Types whose name starts with "System." are searched as system assembly code, and all
		// others as user code.
		CodeOrigin origin = StringHelper.StartsWith(method.TypeName, "System.") ? CodeOrigin.SystemAssemblyCode : CodeOrigin.UserCode;
		int usageIndex = -1;
		string objectPrefix;
		int nameStart, nameEnd;
		string explicitTypeArguments;
		while ((usageIndex = IdentifierFinder.FindMemberUsage(line, name, scope, usageIndex, method.IsStatic, method.TypeName, method.HasTypeArguments, method.ExplicitOwner, method.IsProperty, out objectPrefix, out explicitTypeArguments, className, out nameStart, out nameEnd, method.TypeArgumentInfo, isStaticContext, origin)) > -1)
		{
			// Properties only get return conversion when ForceReturnConversion is set. A generic
			// call with no written type arguments has them inferred from its arguments.
			if (method.ReturnType != null && (!method.IsProperty || method.ForceReturnConversion))
			{
				if (method.IsGeneric && explicitTypeArguments.Length == 0 && method.ParameterCount > 0)
				{
					explicitTypeArguments = TypeArgumentHelper.InferTypeArguments(line, usageIndex, nameEnd, method.Parameters);
				}
				int previousNameStart = nameStart;
				method.ReturnType.ConvertUsage(ref line, objectPrefix, ref nameStart, ref nameEnd, explicitTypeArguments, lines, lineIndex, ref lineOffset, context.OutputBuffer, context);
				// The conversion may insert text before the name. Shifting usageIndex by the same
				// amount keeps it on the name: if nameStart moves from 10 to 15, usageIndex grows
				// by 5.
				usageIndex += nameStart - previousNameStart;
			}

			if (method.Parameters != null && usageIndex < line.Length && StringHelper.StartsWith(line.Substring(usageIndex), name))
			{
				int argumentsStart = TypeNameHelper.FindArgumentListStart(line, usageIndex, name, out explicitTypeArguments);
				if (argumentsStart == -1)
				{
					continue;
				}
				string argumentList = BracketHelper.GetContents(line, argumentsStart, BracketKind.Round).Trim();
				if (argumentList.Length > 0)
				{
					string[] arguments = TextHelper.SplitOutsideBrackets(argumentList, ',');
					// When overloads of this name clash, a usage whose arguments do not fit this
					// entry's parameter types is skipped, so that the matching overload's entry
					// converts it.
					if (method.HasOverloadAmbiguity)
					{
						bool mismatch = false;
						for (int argumentIndex = 0; argumentIndex < arguments.Length && argumentIndex < method.Parameters.Count; argumentIndex++)
						{
							// Only argument positions that have a parameter are checked. Extra
							// arguments of a call with more arguments than parameters (params)
							// are not compared.
							if (!TypeCompatibility.ArgumentMatches(arguments[argumentIndex].Trim(), method.Parameters[argumentIndex]))
							{
								mismatch = true;
								break;
							}
						}
						if (mismatch)
						{
							continue;
						}
					}

					string convertedArguments = "";
					bool changed = false;
					for (int argumentIndex = 0; argumentIndex < arguments.Length; argumentIndex++)
					{
						if (argumentIndex > 0)
						{
							convertedArguments += ", ";
						}
						string argument = arguments[argumentIndex].Trim();

						// Only with an insertedLines buffer. An inline "out int value" splits into
						// three parts, and "int value;" is declared before the statement while the
						// argument becomes "out value". A var type takes the parameter's declared
						// type.
						if (insertedLines != null && StringHelper.StartsWith(argument, Keywords.Out + " "))
						{
							string[] argumentParts = TextHelper.SplitOutsideBrackets(argument, ' ');
							if (argumentParts.Length == 3)
							{
								changed = true;
								string declaredType = argumentParts[1].Trim();
								if (declaredType == "var")
								{
									declaredType = method.Parameters[argumentIndex].TypeName + method.Parameters[argumentIndex].TypeArguments + method.Parameters[argumentIndex].Suffix;
								}
								string variableName = argumentParts[2].Trim();
								argument = Keywords.Out + " " + variableName;
								StatementPosition position = TypeNameHelper.GetStatementPosition(line, context);
								bool inserted = false;
								TypeNameHelper.InsertDeclarationBefore(ref line, position, insertedLines, declaredType + " " + variableName + ";", lines, lineIndex, ref inserted, "");
								if (inserted)
								{
									// After the insertion, the name and its argument list are
									// searched again from the start of the line. If the name can
									// no longer be found, the method returns.
									usageIndex = TextHelper.IndexOfName(line, name, 0, false, true);
									if (usageIndex == -1)
									{
										return;
									}
									string ignoredTypeArguments;
									argumentsStart = TypeNameHelper.FindArgumentListStart(line, usageIndex, name, out ignoredTypeArguments);
									nameEnd = BracketHelper.FindClosing(line, argumentsStart, BracketKind.Round) + 1;
								}
							}
						}

						// At the params position all remaining argument texts are copied as
						// written and the loop ends, so they get no per-parameter conversion. For
						// C++ they are wrapped when there are more arguments than parameters, or
						// when the single last argument has a known type that has no suffix and is
						// not std::vector.
						if (method.TypeArgumentInfo.HasParamsArray && argumentIndex == method.ParameterCount - 1)
						{
							bool wrapInArray = false;
							if (ConversionSettings.IsCppTarget)
							{
								string argumentTypeName, argumentTypeArguments, argumentTypeSuffix;
								if (arguments.Length > method.ParameterCount)
								{
									wrapInArray = true;
								}
								else if (arguments.Length == method.ParameterCount && TypeCompatibility.TryGetExpressionType(argument, true, out argumentTypeName, out argumentTypeArguments, out argumentTypeSuffix) && argumentTypeSuffix.Length == 0 && argumentTypeName != "std::vector")
								{
									wrapInArray = true;
								}
							}
							if (wrapInArray)
							{
								// For example, Sum(int x, params int[] rest) called as Sum(1, 2,
								// 3) has 3 arguments and 2 parameters. It becomes "1, { 2, 3 }"
								// with vectors, and otherwise "1, new int[] {2, 3 }".
								if (OutputOptions.ArraysAsVectors)
								{
									convertedArguments += "{ ";
								}
								else
								{
									convertedArguments += Keywords.New + " " + method.Parameters[argumentIndex].TypeName + "[] {";
								}
								changed = true;
							}
							for (int remainingIndex = argumentIndex; remainingIndex < arguments.Length; remainingIndex++)
							{
								if (remainingIndex > argumentIndex)
								{
									convertedArguments += ", ";
								}
								convertedArguments += arguments[remainingIndex];
							}
							if (wrapInArray)
							{
								convertedArguments += " }";
							}
							break;
						}

						// Parameters without a conversion pass their argument through unchanged.
						ArgumentConversion conversion = method.Parameters[argumentIndex].GetConversion(objectPrefix, explicitTypeArguments);
						if (conversion != null)
						{
							bool converted;
							conversion.Convert(ref argument, out converted);
							if (converted)
							{
								changed = true;
							}
						}
						convertedArguments += argument;
					}

					// The text between the parentheses is replaced only when some argument
					// actually changed, which leaves the original spacing of untouched calls in
					// place.
					if (changed)
					{
						int argumentsEnd = BracketHelper.FindClosing(line, argumentsStart, BracketKind.Round);
						if (argumentsEnd > -1)
						{
							TextHelper.ReplaceRange(ref line, argumentsStart + 1, argumentsEnd - argumentsStart - 1, convertedArguments);
						}
					}
				}
			}

			if (method.IsProperty && ConversionSettings.IsCppTarget && !OutputOptions.KeepPropertiesAsFields && usageIndex < line.Length && StringHelper.StartsWith(line.Substring(usageIndex), name))
			{
				// Inside the property's own accessor, the unqualified property name is left as
				// written instead of being turned into an accessor call.
				if (context.InPropertyAccessor && objectPrefix.Length == 0 && name == currentPropertyName)
				{
					continue;
				}
				string propertyType = method.ReturnType.TypeName + method.ReturnType.GenericArguments + method.ReturnType.Suffix;
				PropertyConverter.ConvertPropertyAccess(ref line, context, name, ref nameStart, ref usageIndex, ref nameEnd, objectPrefix, lines, ref lineOffset, context.OutputBuffer, method.IsStatic, propertyType);
				PropertyCallHelper.FixInvocation(ref line, name, usageIndex, true, method.IsIndexer, ref nameEnd);
			}

			// Constructors keep their names. Other members whose name needs escaping get the
			// escaped form at this usage.
			if (!method.IsConstructor && method.RequiresEscaping && usageIndex < line.Length && StringHelper.StartsWith(line.Substring(usageIndex), name))
			{
				TextHelper.ReplaceRange(ref line, usageIndex, name.Length, ReservedWords.Escape(name));
			}
		}
	}

	/// <summary>
	/// Compares a new method with each earlier entry of the same name in the current class whose
	/// parameter counts overlap. Positions are checked up to the shorter list. A different type
	/// name, pointer flag or reference flag marks both entries ambiguous. A differing type name
	/// also records each type as an alternative on the other's parameter.
	/// </summary>
	private static void MarkAmbiguousOverloads(MethodEntry method, Dictionary<string, List<MethodEntry>> methodsByClass)
	{
		string classKey = CurrentContext.ClassKey;
		if (method.Parameters != null && method.Parameters.Count > 0 && methodsByClass.ContainsKey(classKey))
		{
			foreach (MethodEntry existing in methodsByClass[classKey])
			{
				if (existing.Parameters != null && existing.Parameters.Count > 0)
				{
					// Counts overlap when the existing method accepts at least the new method's
					// required count and requires no more than it. Example: existing f(int a, int
					// b = 0) has count 2 and required 1, new f(string s) has count 1 and required
					// 1, so 2 >= 1 and 1 <= 1 overlap.
					bool countsOverlap = existing.ParameterCount >= method.RequiredParameterCount && !(existing.RequiredParameterCount > method.RequiredParameterCount);
					if (countsOverlap && existing.Name == method.Name)
					{
						for (int index = 0; index < method.Parameters.Count; index++)
						{
							if (index == existing.Parameters.Count)
							{
								break;
							}
							ArgumentConversion newDescriptor = method.Parameters[index].GetDescriptor();
							if (newDescriptor == null)
							{
								// A parameter with no descriptor ends the whole scan at once, so
								// any later entries are left unmarked.
								return;
							}
							ArgumentConversion existingDescriptor = existing.Parameters[index].GetDescriptor();
							if (existingDescriptor == null)
							{
								return;
							}
							if (newDescriptor.TypeName != existingDescriptor.TypeName)
							{
								existing.HasOverloadAmbiguity = true;
								method.HasOverloadAmbiguity = true;
								existing.Parameters[index].AlternativeTypes.Add(newDescriptor.TypeName);
								method.Parameters[index].AlternativeTypes.Add(existingDescriptor.TypeName);
							}
							if (newDescriptor.IsPointer != existingDescriptor.IsPointer)
							{
								existing.HasOverloadAmbiguity = true;
								method.HasOverloadAmbiguity = true;
							}
							if (newDescriptor.IsReference != existingDescriptor.IsReference)
							{
								existing.HasOverloadAmbiguity = true;
								method.HasOverloadAmbiguity = true;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no class has fields or the current class has none registered. Otherwise it
	/// returns a list, possibly empty, with one delete statement for each non-static field that is
	/// not named this or base and has no explicit owner.
	/// </summary>
	internal static List<string> FieldDeletionStatements
	{
		get
		{
			if (ClassFields.Count == 0)
			{
				return null;
			}
			string classKey = CurrentContext.ClassKey;
			if (ClassFields.ContainsKey(classKey))
			{
				List<string> statements = new List<string>();
				foreach (VariableEntry field in ClassFields[classKey])
				{
					if (!field.IsStatic && field.Name != Keywords.This && field.Name != Keywords.Base && field.ExplicitOwner.Length == 0)
					{
						// Array fields get "delete[]" unless arrays are emitted as vectors, in
						// which case no statement is produced. Other fields get "delete" only when
						// GetDeletableType reports a deletable type.
						if (field.TypeInfo.IsArray)
						{
							if (!OutputOptions.ArraysAsVectors)
							{
								statements.Add("delete[] " + field.Name + ";");
							}
						}
						else if (ClassMemberHelper.GetDeletableType(field.TypeInfo.TypeName, false).Length > 0)
						{
							statements.Add("delete " + field.Name + ";");
						}
					}
				}
				return statements;
			}
			return null;
		}
	}

	internal static void ConvertClassFieldUsages(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		if (ClassFields.Count == 0)
		{
			return;
		}
		List<VariableEntry> fields;
		if (!ClassFields.TryGetValue(CurrentContext.ClassKey, out fields))
		{
			return;
		}
		for (int index = 0; index < fields.Count; index++)
		{
			if (TextHelper.IndexOfName(line, fields[index].Name, 0, false, true) != -1)
			{
				ConvertVariableUsage(ref line, fields[index], ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, context);
			}
		}
	}

	/// <summary>
	/// Same outer-class rule as for methods: only private and protected instance fields of the
	/// enclosing class are handled here, with global scope.
	/// </summary>
	internal static void ConvertOuterClassFieldUsages(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		if (ClassFields.Count == 0)
		{
			return;
		}
		string classKey = CurrentContext.ClassKey;
		if (!classKey.Contains(".") || !CurrentContext.ClassPath.Contains("."))
		{
			return;
		}
		string outerClassKey = classKey.Substring(0, StringHelper.LastIndexOfChar(classKey, '.'));
		List<VariableEntry> fields;
		if (!ClassFields.TryGetValue(outerClassKey, out fields))
		{
			return;
		}
		for (int index = 0; index < fields.Count; index++)
		{
			if (fields[index].IsPrivate || fields[index].IsProtected)
			{
				if (!fields[index].IsStatic && TextHelper.IndexOfName(line, fields[index].Name, 0, false, true) != -1)
				{
					ConvertVariableUsage(ref line, fields[index], ScopeKind.Global, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, context);
				}
			}
		}
	}

	/// <summary>
	/// Static fields of the enclosing class at any access level, with class scope. Nesting is
	/// judged from the class path alone.
	/// </summary>
	internal static void ConvertOuterClassStaticFieldUsages(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		if (CurrentContext.ClassPath.Contains("."))
		{
			string classKey = CurrentContext.ClassKey;
			int lastDotIndex = StringHelper.LastIndexOfChar(classKey, '.');
			string outerClassKey = classKey.Substring(0, lastDotIndex);
			if (ClassFields.ContainsKey(outerClassKey))
			{
				List<VariableEntry> fields = ClassFields[outerClassKey];
				for (int index = 0; index < fields.Count; index++)
				{
					if (fields[index].IsStatic && TextHelper.IndexOfName(line, fields[index].Name, 0, false, true) != -1)
					{
						ConvertVariableUsage(ref line, fields[index], ScopeKind.ClassLevel, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, context);
					}
				}
			}
		}
	}

	/// <summary>
	/// A local is converted only when its name occurs as a whole word in the line and also occurs
	/// in localNames. The second test is a plain substring search, so "a" is also found inside
	/// "abc".
	/// </summary>
	internal static void ConvertLocalVariableUsages(ref string line, string localNames, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		for (int index = 0; index < LocalVariables.Count; index++)
		{
			string variableName = LocalVariables[index].Name;
			if (TextHelper.IndexOfWord(line, variableName, 0, false, true) != -1 && StringHelper.IndexOf(localNames, variableName) != -1)
			{
				ConvertVariableUsage(ref line, LocalVariables[index], ScopeKind.Local, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, context);
			}
		}
	}

	/// <summary>
	/// Same dot-driven pass as for global methods: each distinct name after a dot is looked up
	/// once, and every global field with that name is converted.
	/// </summary>
	internal static void ConvertGlobalFieldUsages(ref string line, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		if (GlobalFields.Count == 0)
		{
			return;
		}
		HashSet<string> handledMembers = null;
		int dotIndex = -1;
		while ((dotIndex = TextHelper.IndexOfName(line, '.', dotIndex + 1)) > -1)
		{
			if (dotIndex == line.Length - 1)
			{
				return;
			}
			int memberStart = dotIndex + 1;
			string memberName = IdentifierHelper.GetLeadingIdentifier(line.Substring(memberStart));
			if (memberName.Length != 0)
			{
				if (handledMembers == null)
				{
					handledMembers = new HashSet<string>();
				}
				else if (handledMembers.Contains(memberName))
				{
					continue;
				}
				handledMembers.Add(memberName);

				List<VariableEntry> fields = GlobalFields.Get(memberName);
				if (fields != null)
				{
					foreach (VariableEntry field in fields)
					{
						ConvertVariableUsage(ref line, field, ScopeKind.Global, className, isStaticContext, currentPropertyName, lines, lineIndex, ref lineOffset, context);
					}
				}
				dotIndex += memberName.Length - 1;
			}
		}
	}

	/// <summary>
	/// Converts each usage of one variable through its type information. The usage index is shifted
	/// by any text inserted before the name, and reserved names are escaped. A variable with a
	/// delegate method then has its "name.Invoke" calls and bare "name" calls converted like method
	/// calls.
	/// </summary>
	private static void ConvertVariableUsage(ref string line, VariableEntry variable, ScopeKind scope, string className, bool isStaticContext, string currentPropertyName, List<string> lines, int lineIndex, ref int lineOffset, StatementContext context)
	{
		int usageIndex = -1;
		int nameStart, nameEnd;
		string objectPrefix;
		while ((usageIndex = IdentifierFinder.FindUsage(line, variable.Name, scope, usageIndex, variable.IsStatic, variable.TypeName, variable.HasTypeArguments, variable.ExplicitOwner, out objectPrefix, className, out nameStart, out nameEnd, isStaticContext, CodeOrigin.UserCode)) > -1)
		{
			int previousNameStart = nameStart;
			variable.TypeInfo.ConvertUsage(ref line, objectPrefix, ref nameStart, ref nameEnd, "", lines, lineIndex, ref lineOffset, context.OutputBuffer, context);
			usageIndex += nameStart - previousNameStart;
			if (variable.RequiresEscaping && usageIndex < line.Length && StringHelper.StartsWith(line.Substring(usageIndex), variable.Name))
			{
				TextHelper.ReplaceRange(ref line, usageIndex, variable.Name.Length, ReservedWords.Escape(variable.Name));
			}
		}

		if (variable.DelegateMethod != null)
		{
			int delegateLineOffset = -1;
			// These calls pass no lines and no insertedLines buffer, so an inline out declaration
			// is never hoisted for them. The throwaway offset keeps the caller's lineOffset
			// unchanged.
			ConvertMethodUsage(ref line, variable.DelegateMethod, variable.Name + ".Invoke", scope, className, isStaticContext, currentPropertyName, null, -1, ref delegateLineOffset, null, context);
			ConvertMethodUsage(ref line, variable.DelegateMethod, variable.Name, scope, className, isStaticContext, currentPropertyName, null, -1, ref delegateLineOffset, null, context);
		}
	}

	internal static string GetMethodReturnType(string name)
	{
		return DeclarationLookup.GetMethodReturnType(name, ClassMethods, GlobalMethods);
	}

	internal static string GetMemberType(string name)
	{
		return DeclarationLookup.GetMemberType(name, ClassMethods, GlobalMethods);
	}

	internal static bool TryGetMethodReturnType(string name, out string typeName, out string typeArguments, out string typeSuffix)
	{
		return DeclarationLookup.TryGetMethodReturnType(name, out typeName, out typeArguments, out typeSuffix, ClassMethods, GlobalMethods);
	}

	internal static bool TryGetVariableType(string name, out string typeName, out string typeArguments, out string typeSuffix)
	{
		return DeclarationLookup.TryGetVariableType(name, out typeName, out typeArguments, out typeSuffix, LocalVariables, ClassFields, GlobalFields);
	}

	internal static string GetMemberTypeAt(string name, int index)
	{
		return DeclarationLookup.GetMemberTypeAt(name, LocalVariables, ClassFields, GlobalFields, ClassMethods, GlobalMethods, index);
	}

	internal static string GetMemberTypeArgumentAt(string name, int index)
	{
		return DeclarationLookup.GetMemberTypeArgumentAt(name, LocalVariables, ClassFields, GlobalFields, ClassMethods, GlobalMethods, index);
	}

	internal static string GetVariableType(string name)
	{
		return DeclarationLookup.GetVariableType(name, LocalVariables, ClassFields, GlobalFields);
	}

	internal static bool IsVariable(string name)
	{
		return DeclarationLookup.IsVariable(name, LocalVariables, ClassFields, GlobalFields);
	}

	internal static bool IsLocalConstant(string name)
	{
		return ConstantRegistry.IsLocalConstant(name, LocalVariables);
	}

	internal static void AddLocalConstants(string name, List<VariableEntry> constants)
	{
		ConstantRegistry.AddLocalConstants(name, LocalVariables, constants);
	}

	/// <summary>
	/// Builds a method entry from metadata. A return or parameter type that is a generic parameter
	/// is replaced by the current context's type argument when one is known, and in that case
	/// return conversion is switched off. All parameters count as required. IsNonPublic sets both
	/// the private and the protected flag.
	/// </summary>
	internal static void AddMetadataMethod(MetadataMember member, string className, bool convertReturnType)
	{
		bool hasReturnType = member.ReturnType != null && member.ReturnType.TypeName.Length > 0;

		string returnTypeName, returnTypeArguments, returnTypeSuffix;
		if (hasReturnType)
		{
			if (member.GenericParameter.Index > -1)
			{
				string resolvedType = CurrentContext.GetTypeArgument(member.GenericParameter.Index);
				if (resolvedType.Length > 0)
				{
					TypeNameHelper.SplitType(resolvedType, out returnTypeName, out returnTypeArguments, out returnTypeSuffix);
					convertReturnType = false;
				}
				else
				{
					returnTypeName = member.ReturnType.TypeName;
					returnTypeArguments = "";
					returnTypeSuffix = "";
				}
			}
			else
			{
				returnTypeName = member.ReturnType.TypeName;
				returnTypeArguments = member.ReturnType.GenericArguments;
				returnTypeSuffix = member.ReturnType.Suffix;
			}
		}
		else
		{
			returnTypeName = "";
			returnTypeArguments = "";
			returnTypeSuffix = "";
		}

		List<ParameterEntry> parameters;
		if (member.Parameters == null)
		{
			parameters = null;
		}
		else
		{
			parameters = new List<ParameterEntry>();
			foreach (ParameterEntry parameter in member.Parameters)
			{
				// Each parameter is taken from its Copy, and a resolved generic type is set on
				// that object before it is stored.
				ParameterEntry parameterCopy = parameter.Copy;
				if (parameterCopy.GenericParameter.Index > -1)
				{
					string resolvedType = CurrentContext.GetTypeArgument(parameterCopy.GenericParameter.Index);
					if (resolvedType.Length > 0)
					{
						string resolvedName, resolvedTypeArguments, resolvedSuffix;
						TypeNameHelper.SplitType(resolvedType, out resolvedName, out resolvedTypeArguments, out resolvedSuffix);
						parameterCopy.SetType(resolvedName, resolvedTypeArguments, resolvedSuffix);
					}
				}
				parameters.Add(parameterCopy);
			}
		}

		MethodEntry method = new MethodEntry(member.Name, className, member.IsNonPublic, member.IsNonPublic, returnTypeName, returnTypeArguments, returnTypeSuffix, hasReturnType, false, false, false, member.IsStatic, false, false, member.ParameterCount, member.ParameterCount, parameters, false, convertReturnType, returnTypeName, new TypeArgumentsInfo(), false, MemoryKind.None);
		string classKey = CurrentContext.ClassKey;
		if (!ClassMethods.ContainsKey(classKey))
		{
			ClassMethods.Add(classKey, new List<MethodEntry>());
		}
		ClassMethods[classKey].Add(method);
		// Non-public or hidden members stay out of the global index. Visible static members are
		// also appended to the class's static member list, when StaticMemberRegistry has one for
		// className.
		if (!method.IsProtected && !MetadataHelper.IsHidden(member.Attributes))
		{
			GlobalMethods.Add(method, member.Name);
		}

		List<MemberReference> staticMembers;
		if (member.IsStatic && !MetadataHelper.IsHidden(member.Attributes) && StaticMemberRegistry.TryGetMembers(className, out staticMembers))
		{
			staticMembers.Add(new MemberReference(member.Name, false, false, hasReturnType, member.ParameterCount > 0, member.ParameterCount, member.ParameterCount, false, member.ReturnType != null && member.ReturnType.IsArray));
		}
	}

	/// <summary>
	/// Same resolution as AddMetadataMethod, but recorded as a property with no parameters.
	/// ReturnType is read directly here, without the null test the method path makes.
	/// </summary>
	internal static void AddMetadataProperty(MetadataMember member, string className, bool convertReturnType)
	{
		string typeName, typeArguments, typeSuffix;
		if (member.GenericParameter.Index > -1)
		{
			string resolvedType = CurrentContext.GetTypeArgument(member.GenericParameter.Index);
			if (resolvedType.Length > 0)
			{
				TypeNameHelper.SplitType(resolvedType, out typeName, out typeArguments, out typeSuffix);
				convertReturnType = false;
			}
			else
			{
				typeName = member.ReturnType.TypeName;
				typeArguments = "";
				typeSuffix = "";
			}
		}
		else
		{
			typeName = member.ReturnType.TypeName;
			typeArguments = member.ReturnType.GenericArguments;
			typeSuffix = member.ReturnType.Suffix;
		}

		MethodEntry property = new MethodEntry(member.Name, className, member.IsNonPublic, member.IsNonPublic, typeName, typeArguments, typeSuffix, false, true, member.IsReadOnly, member.IsWriteOnly, member.IsStatic, false, false, 0, 0, null, false, convertReturnType, typeName, new TypeArgumentsInfo(), false, MemoryKind.None);
		string classKey = CurrentContext.ClassKey;
		if (!ClassMethods.ContainsKey(classKey))
		{
			ClassMethods.Add(classKey, new List<MethodEntry>());
		}
		ClassMethods[classKey].Add(property);
		if (!property.IsProtected && !MetadataHelper.IsHidden(member.Attributes))
		{
			GlobalMethods.Add(property, member.Name);
		}

		List<MemberReference> staticMembers;
		if (member.IsStatic && !MetadataHelper.IsHidden(member.Attributes) && StaticMemberRegistry.TryGetMembers(className, out staticMembers))
		{
			staticMembers.Add(new MemberReference(member.Name, false, true, false, false, 0, 0, false, member.ReturnType.IsArray));
		}
	}

	/// <summary>
	/// Metadata fields go through AddVariable as class-level entries with IsNonPublic as the
	/// protected flag, so non-public ones stay out of GlobalFields. A static field is added to the
	/// static member list even when it is hidden.
	/// </summary>
	internal static void AddMetadataField(MetadataMember member, string className, bool convertType)
	{
		string typeName, typeArguments, typeSuffix;
		if (member.GenericParameter.Index > -1)
		{
			string resolvedType = CurrentContext.GetTypeArgument(member.GenericParameter.Index);
			if (resolvedType.Length > 0)
			{
				TypeNameHelper.SplitType(resolvedType, out typeName, out typeArguments, out typeSuffix);
				convertType = false;
			}
			else
			{
				typeName = member.ReturnType.TypeName;
				typeArguments = "";
				typeSuffix = "";
			}
		}
		else
		{
			typeName = member.ReturnType.TypeName;
			typeArguments = member.ReturnType.GenericArguments;
			typeSuffix = member.ReturnType.Suffix;
		}

		string mappedType = TypeMapper.MapType(typeName);
		AddVariable(member.Name, true, false, className, mappedType, false, 0, false, member.IsStatic, false, typeArguments, typeSuffix, false, false, false, false, member.IsNonPublic, convertType, typeName);

		List<MemberReference> staticMembers;
		if (member.IsStatic && StaticMemberRegistry.TryGetMembers(className, out staticMembers))
		{
			staticMembers.Add(new MemberReference(member.Name, true, false, false, false, 0, 0, false, member.ReturnType.IsArray));
		}
	}

	/// <summary>
	/// A metadata event gets the current class key as its type name and is always registered as
	/// non-static and non-private. Hidden events stay out of GlobalEvents.
	/// </summary>
	internal static void AddMetadataEvent(MetadataEvent metadataEvent, string className)
	{
		string classKey = CurrentContext.ClassKey;
		EventEntry eventEntry = new EventEntry(metadataEvent.Name, classKey, false, metadataEvent.BaseTypeName, metadataEvent.TypeArguments, false, false);
		if (!ClassEvents.ContainsKey(classKey))
		{
			ClassEvents.Add(classKey, new List<EventEntry>());
		}
		ClassEvents[classKey].Add(eventEntry);
		if (!MetadataHelper.IsHidden(metadataEvent.Attributes))
		{
			GlobalEvents.Add(eventEntry);
		}
	}

	/// <summary>
	/// Constants of the current class are replaced before global constants, so a class constant
	/// takes precedence over a global one with the same name.
	/// </summary>
	internal static void ReplaceConstants(ref string line)
	{
		string classKey = CurrentContext.ClassKey;
		if (ConstantRegistry.ClassConstants.ContainsKey(classKey))
		{
			ConstantReplacer.Replace(ref line, ConstantRegistry.ClassConstants[classKey]);
		}
		ConstantReplacer.Replace(ref line, ConstantRegistry.GlobalConstants);
	}

	internal static bool HasInstanceConstructor
	{
		get
		{
			// True when an instance constructor has been recorded for the class the context
			// currently points at.
			return ClassesWithConstructor.Contains(CurrentContext.ClassKey);
		}
		set
		{
			string classKey = CurrentContext.ClassKey;
			if (!ClassesWithConstructor.Contains(classKey))
			{
				ClassesWithConstructor.Add(classKey);
			}
		}
	}

	internal static bool IsKnownIdentifier(string name)
	{
		return DeclarationLookup.IsKnownIdentifier(name, LocalVariables, ClassFields, GlobalFields, ConstantRegistry.ClassConstants, ConstantRegistry.GlobalConstants);
	}

	/// <summary>
	/// Returns the list stored under the interface's full name, the same object held in
	/// ClassMethods and not a copy, or null when the name is not a known interface or has no
	/// members stored.
	/// </summary>
	internal static List<MethodEntry> GetInterfaceMethods(string name, int typeParameterCount)
	{
		TypeDeclarationEntry typeEntry;
		if (DeclarationLookup.TryGetType(name, typeParameterCount, out typeEntry) && typeEntry.Kind == DeclaredTypeKind.InterfaceType && ClassMethods.ContainsKey(typeEntry.FullName))
		{
			return ClassMethods[typeEntry.FullName];
		}
		return null;
	}

	/// <summary>
	/// Returns the const flag of the first local with this name, and false when no local has it.
	/// </summary>
	internal static bool IsConstLocal(string name)
	{
		foreach (VariableEntry variable in LocalVariables)
		{
			if (variable.Name == name)
			{
				return variable.IsConst;
			}
		}
		return false;
	}

	internal static bool TryGetFieldMemoryKind(string name, out MemoryKind memoryKind)
	{
		return DeclarationLookup.TryGetFieldMemoryKind(name, ClassFields, out memoryKind);
	}

	internal static bool TryGetMethodMemoryKind(string methodName, out MemoryKind memoryKind)
	{
		return DeclarationLookup.TryGetMethodMemoryKind(methodName, ClassMethods, out memoryKind);
	}

	internal static void RegisterMemoryKind(string name, MemoryKind memoryKind)
	{
	}

	internal static VariableEntry GetVariable(string name)
	{
		return DeclarationLookup.GetVariable(name, LocalVariables, ClassFields, GlobalFields);
	}

	/// <summary>
	/// Identifiers are kept per current class key. Adding the same one twice stores it twice, which
	/// makes no difference to HasClassIdentifier.
	/// </summary>
	internal static void AddClassIdentifier(string identifier)
	{
		string classKey = CurrentContext.ClassKey;
		if (!ClassIdentifiers.ContainsKey(classKey))
		{
			ClassIdentifiers.Add(classKey, new List<string>());
		}
		ClassIdentifiers[classKey].Add(identifier);
	}

	internal static bool HasClassIdentifier(string identifier)
	{
		string classKey = CurrentContext.ClassKey;
		return ClassIdentifiers.ContainsKey(classKey) && ClassIdentifiers[classKey].Contains(identifier);
	}
}

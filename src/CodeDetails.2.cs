/*
 * Collects declaration facts from C# source lines and keeps them in static tables: enums,
 * delegates, auto-properties and the type aliases used in each file. AcquireCodeDetails walks the
 * lines once per DetailsPass, and each pass records a different slice of what it sees. Scope
 * tracking runs in every pass, so class and namespace nesting in ParseContext stays in step
 * whatever is being recorded. The lookup methods resolve a name first in the class that
 * ParseContext currently reports and then in global tables, so their answers depend on where
 * parsing stands. Clear empties every table this class owns and must run before data from a new
 * conversion is gathered.
 */
using System.Collections.Generic;

internal static class CodeDetails
{
	/// <summary>
	/// Returns the live set, so callers see later additions and the effect of Clear. Entries are
	/// qualified with the enclosing class when there is one.
	/// </summary>
	internal static HashSet<string> FileLevelEnums
	{
		get
		{
			return fileLevelEnums;
		}
	}

	/// <summary>
	/// Lists are appended to on every registration without a duplicate check, so one enum name can
	/// appear more than once under a class.
	/// </summary>
	internal static Dictionary<string, List<string>> NestedEnumsByClass
	{
		get
		{
			return nestedEnumsByClass;
		}
	}

	/// <summary>
	/// Resets only this class's tables, NameCounts included. ParseContext, TypeRegistry and the
	/// other registries filled during a scan are not touched here.
	/// </summary>
	internal static void Clear()
	{
		NameCounts.Clear();
		fileLevelEnums.Clear();
		nestedEnumsByClass.Clear();
		nestedEnumTypesByClass.Clear();
		flagsEnums.Clear();
		enumUnderlyingTypes.Clear();
		delegatesByName.Clear();
		delegatesByClass.Clear();
		autoPropertiesByClass.Clear();
		usedTypeAliasesByFile.Clear();
	}

	/// <summary>
	/// Looks first in the current class's delegates using the name as given, then in the global
	/// table keyed by the name without type arguments. For example, "Handler&lt;int&gt;" looks up
	/// key "Handler", and TypeNames.Find picks the entry by name and parameter count. Returns null
	/// when neither table has a match.
	/// </summary>
	private static DelegateInfo FindDelegate(string name, int parameterCount)
	{
		string bareName = Generics.RemoveTypeArguments(name);
		// Skips reading ParseContext entirely while no delegate has been filed under any class.
		if (delegatesByClass.Count > 0)
		{
			string className = ParseContext.CurrentClassFullName;
			if (delegatesByClass.ContainsKey(className))
			{
				DelegateInfo classDelegate = TypeNames.Find(name, parameterCount, delegatesByClass[className]);
				if (classDelegate != null)
				{
					return classDelegate;
				}
			}
		}
		// The global table is keyed by the bare name, which is why the type arguments were
		// stripped first.
		if (delegatesByName.ContainsKey(bareName))
		{
			DelegateInfo namedDelegate = TypeNames.Find(name, parameterCount, delegatesByName[bareName]);
			if (namedDelegate != null)
			{
				return namedDelegate;
			}
		}
		return null;
	}

	/// <summary>
	/// Convenience overload that discards the delegate's return type.
	/// </summary>
	internal static bool IsDelegate(string name, int parameterCount)
	{
		string returnType;
		return IsDelegate(name, parameterCount, out returnType);
	}

	internal static bool IsDelegate(string name, int parameterCount, out string returnType)
	{
		DelegateInfo info = FindDelegate(name, parameterCount);
		if (info != null)
		{
			returnType = info.ReturnType;
			return true;
		}
		// A miss yields an empty string rather than null for the out value.
		returnType = "";
		return false;
	}

	internal static DelegateInfo GetDelegate(string name, int parameterCount)
	{
		return FindDelegate(name, parameterCount);
	}

	/// <summary>
	/// Returns an empty string rather than null when no delegate matches.
	/// </summary>
	internal static string GetDelegateSignature(string name, int parameterCount)
	{
		DelegateInfo info = FindDelegate(name, parameterCount);
		if (info != null)
		{
			return info.Signature;
		}
		return "";
	}

	/// <summary>
	/// Qualifies the enum with the current class, so enum "Mode" inside class "Outer" is stored as
	/// "Outer.Mode". The first registration of a full name wins: a repeat is ignored entirely,
	/// including its base type and flags.
	/// </summary>
	private static void AddFileLevelEnum(string enumName, EnumBaseType baseType, bool isFlags)
	{
		string className = ParseContext.CurrentClassFullName;
		string fullName;
		if (className.Length > 0)
		{
			fullName = className + "." + enumName;
		}
		else
		{
			fullName = enumName;
		}
		if (!fileLevelEnums.Contains(fullName))
		{
			fileLevelEnums.Add(fullName);
			if (!enumUnderlyingTypes.ContainsKey(fullName))
			{
				enumUnderlyingTypes.Add(fullName, baseType);
			}
			if (isFlags)
			{
				flagsEnums.Add(fullName);
			}
		}
	}

	/// <summary>
	/// Stores the bare enum name under the current class full name. The flags entry uses the same
	/// qualified form as AddFileLevelEnum, so IsFlagsEnum treats both kinds alike. Only the first
	/// base type recorded for a name is kept.
	/// </summary>
	private static void AddNestedEnum(string enumName, EnumBaseType baseType, bool isFlags)
	{
		string className = ParseContext.CurrentClassFullName;
		if (!nestedEnumsByClass.ContainsKey(className))
		{
			nestedEnumsByClass.Add(className, new List<string>());
		}
		nestedEnumsByClass[className].Add(enumName);
		if (isFlags)
		{
			flagsEnums.Add((className.Length > 0) ? (className + "." + enumName) : enumName);
		}
		if (!nestedEnumTypesByClass.ContainsKey(className))
		{
			nestedEnumTypesByClass.Add(className, new Dictionary<string, EnumBaseType>());
		}
		if (!nestedEnumTypesByClass[className].ContainsKey(enumName))
		{
			nestedEnumTypesByClass[className].Add(enumName, baseType);
		}
	}

	/// <summary>
	/// Checks the current class's nested enums by exact name first. Otherwise it falls back to
	/// TypeNames.Find over the file-level underlying-type table.
	/// </summary>
	internal static EnumBaseType GetEnumUnderlyingType(string enumName)
	{
		if (nestedEnumTypesByClass.Count > 0)
		{
			string className = ParseContext.CurrentClassFullName;
			if (nestedEnumTypesByClass.ContainsKey(className))
			{
				foreach (KeyValuePair<string, EnumBaseType> item in nestedEnumTypesByClass[className])
				{
					if (item.Key == enumName)
					{
						return item.Value;
					}
				}
			}
		}
		return TypeNames.Find(enumName, enumUnderlyingTypes);
	}

	/// <summary>
	/// Names that Identifiers.IsValid rejects return false before the registry is consulted.
	/// </summary>
	internal static bool IsStruct(string name)
	{
		if (!Identifiers.IsValid(name))
		{
			return false;
		}
		DeclaredType type;
		return TypeRegistry.TryGetType(name, out type) && type.Kind == DeclaredTypeKind.StructType;
	}

	internal static bool IsEnum(string name)
	{
		if (!Identifiers.IsValid(name))
		{
			return false;
		}
		DeclaredType type;
		return TypeRegistry.TryGetType(name, out type) && type.Kind == DeclaredTypeKind.EnumType;
	}

	/// <summary>
	/// An exact hit in the set answers immediately. Otherwise every flags enum is compared through
	/// TypeNames.Matches, so a name qualified differently from the stored form can still match.
	/// </summary>
	internal static bool IsFlagsEnum(string name)
	{
		if (!Identifiers.IsValid(name))
		{
			return false;
		}
		if (flagsEnums.Contains(name))
		{
			return true;
		}
		foreach (string flagsEnum in flagsEnums)
		{
			if (TypeNames.Matches(name, flagsEnum))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whole-word search from the start of the text. It returns true on the first item found, and
	/// false for an empty list.
	/// </summary>
	internal static bool ContainsAnyName(string text, List<NamedItem> items)
	{
		for (int index = 0; index < items.Count; index++)
		{
			if (WordSearch.IndexOfWord(text, items[index].Name, 0, false, true) > -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Appends each item whose name occurs as a whole word, skipping items already in found. Items
	/// keep the order of the source list.
	/// </summary>
	internal static void AddNamesContained(string text, List<NamedItem> items, List<NamedItem> found)
	{
		for (int index = 0; index < items.Count; index++)
		{
			if (WordSearch.IndexOfWord(text, items[index].Name, 0, false, true) > -1 && !found.Contains(items[index]))
			{
				found.Add(items[index]);
			}
		}
	}

	/// <summary>
	/// Yields the this keyword only when all four conditions hold: the member is a self reference,
	/// it is named after className, it is declared in className, and className does not occur as an
	/// identifier in the text. Every other case returns the plain member name.
	/// </summary>
	internal static string ResolveMemberName(string text, Member member, string className, string unused)
	{
		if (member.IsSelfReference)
		{
			if (member.Name == className && WordSearch.IndexOfIdentifier(text, className, 0, false, true) == -1 && member.DeclaringClass == className)
			{
				return Keywords.This;
			}
			return member.Name;
		}
		return member.Name;
	}

	/// <summary>
	/// Walks the lines once, keeping separate brace counters for the class-scope stack, the current
	/// method body, the current interface and the namespace stack. A line that is just "{" raises
	/// every active counter, and a closing brace lowers them all, so each counter reaches zero
	/// exactly when its own scope ends. Work outside scope tracking is gated on the pass. An
	/// exception on any line is swallowed, and the scan carries on with the next line.
	/// </summary>
	internal static void AcquireCodeDetails(List<string> lines, DetailsPass pass, bool startInsideMethod, string fileName, string outputName)
	{
		// Starts from a clean context, so the class and namespace left by an earlier scan do not
		// leak into this one.
		ParseContext.Reset();
		ParseContext.IsAcquiringDetails = true;
		Stack<ClassScope> classScopes = new Stack<ClassScope>();
		// When the lines are a method body, depth starts at 1, so the first unmatched closing
		// brace ends method mode.
		bool insideMethod = startInsideMethod;
		int methodBraceDepth;
		if (startInsideMethod)
		{
			methodBraceDepth = 1;
		}
		else
		{
			methodBraceDepth = 0;
		}
		// Filled by using lines met during this scan and applied to every later line.
		Dictionary<string, string> namespaceAliases = new Dictionary<string, string>();
		Dictionary<string, string> typeAliases = new Dictionary<string, string>();
		bool insideEnum = false;
		string enumName = "";
		bool isFlags = false;
		bool flagsAttributePending = false;
		Stack<NamespaceScope> namespaceScopes = new Stack<NamespaceScope>();
		bool insideInterface = false;
		int interfaceBraceDepth = 0;
		string interfaceName = "";
		string interfaceFullName = "";
		List<string> interfaceTypeParameters = new List<string>();
		Scanner.IsScanning = true;
		NamespaceIndex.Clear();
		PreprocessorState preprocessor = new PreprocessorState();
		try
		{
			for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
			{
				// A stop request is honoured only while no UI conversion is in progress.
				if (!AppUI.ConversionInProgress && App.StopRequested)
				{
					break;
				}
				string rawLine = lines[lineIndex];
				string line = rawLine.TrimEnd('\r');
				try
				{
					if (line == "ignore")
					{
						continue;
					}
					ProgressTrace.Record(line, "AcquireCodeDetailsPass(" + pass.ToString() + ")", fileName, false);
					// Blank lines and whole-line comments are skipped before any per-line state is
					// reset.
					if (line.Trim().Length == 0 || TextUtil.StartsWith(line.TrimStart(new char[0]), CodeLine.CommentPrefix))
					{
						continue;
					}
					LineState.Reset();
					// The trailing comment is split off, then handed to JoinContinuationLines
					// along with the line.
					Generics.SplitOffComment(ref line, out string comment);
					Scanner.CurrentLine = line;
					string trimmed = line.Trim();
					// Lines made only of ')' and ';', such as ");", carry nothing to record.
					if (trimmed.Trim(')', ';').Length == 0)
					{
						continue;
					}
					// isFlags is reset on every line except the one after an attribute-only line,
					// so a [Flags] attribute only marks an enum when it is on the enum header or
					// the attribute line is directly followed by it; any line in between clears it.
					isFlags = flagsAttributePending;
					flagsAttributePending = false;
					// Flags is detected as a whole word, either as "Flags" or as "FlagsAttribute",
					// before attributes are stripped. If text remains, as in "[Flags] enum Mode",
					// the line goes on with isFlags set. If nothing remains, the flag carries to
					// the next line only.
					if (TextUtil.StartsWithChar(trimmed, '['))
					{
						isFlags = isFlags || WordSearch.IndexOfWord(trimmed, "Flags", 0, false, true) > -1 || WordSearch.IndexOfWord(trimmed, "FlagsAttribute", 0, false, true) > -1;
						Lines.StripAttributes(ref line);
						trimmed = line.Trim();
						if (trimmed.Length == 0)
						{
							flagsAttributePending = isFlags;
							continue;
						}
					}
					else if (TextUtil.StartsWithChar(trimmed, '#'))
					{
						preprocessor.ProcessDirective(line);
						continue;
					}
					// Only a brace standing alone on its line is counted here. Braces inside
					// method bodies therefore raise the class and namespace counters too, and
					// matching closing braces lower them again.
					if (trimmed == "{")
					{
						if (classScopes.Count > 0)
						{
							classScopes.Peek().BraceDepth++;
						}
						if (insideMethod)
						{
							methodBraceDepth++;
						}
						if (insideInterface)
						{
							interfaceBraceDepth++;
						}
						if (namespaceScopes.Count > 0)
						{
							namespaceScopes.Peek().BraceDepth++;
						}
						continue;
					}
					if (Lines.IsClosingBrace(trimmed))
					{
						// An enum body ends at the first closing brace, whatever the other
						// counters say.
						if (insideEnum)
						{
							insideEnum = false;
							enumName = "";
						}
						if (classScopes.Count > 0)
						{
							classScopes.Peek().BraceDepth--;
							if (classScopes.Peek().BraceDepth == 0)
							{
								classScopes.Pop();
								ParseContext.ExitClass();
							}
						}
						if (insideMethod)
						{
							methodBraceDepth--;
							if (methodBraceDepth == 0)
							{
								insideMethod = false;
							}
						}
						if (insideInterface)
						{
							interfaceBraceDepth--;
							if (interfaceBraceDepth == 0)
							{
								insideInterface = false;
								interfaceName = "";
								ParseContext.ExitClass();
								interfaceFullName = "";
								interfaceTypeParameters.Clear();
							}
						}
						// The namespace scope is left only once its own counter drops to zero,
						// after any class or interface closed by the same brace.
						if (ParseContext.NamespaceDepth > 0)
						{
							namespaceScopes.Peek().BraceDepth--;
							if (namespaceScopes.Peek().BraceDepth == 0)
							{
								ParseContext.ExitNamespace();
								namespaceScopes.Pop();
							}
						}
						continue;
					}
					// Namespace aliases are replaced first, then type aliases, and both before
					// continuation lines are joined.
					TypeRegistry.ApplyAliases(ref line, namespaceAliases);
					TypeRegistry.ApplyAliases(ref line, typeAliases);
					// Multi-line declarations are joined so they are classified and recorded as
					// one line.
					Statements.JoinContinuationLines(ref line, lines, lineIndex, ref comment);
					// Every line inside an enum is consumed here in every pass, but values are
					// recorded only in the Members pass. Each comma-separated part outside
					// brackets becomes one value, and the name is taken before any '='. For
					// example, "A = 1 << 2, B," yields "A" and "B", each filed under the enum name
					// qualified by the current class.
					if (insideEnum)
					{
						if (pass == DetailsPass.Members && enumName.Length > 0 && line.Trim().Length > 0 && line.Trim() != "{")
						{
							Statements.TrimTerminator(ref line, out bool terminated);
							string enumLine = line;
							foreach (string enumPart in WordSearch.SplitOutsideBrackets(enumLine.TrimEnd(',', ' '), ','))
							{
								string valueText = enumPart.Trim();
								// Attributes on individual enum values are split off so only the
								// value name is left.
								if (TextUtil.StartsWithChar(valueText, '['))
								{
									LineState.SplitAttribute(ref valueText, out string attribute);
								}
								string enumFullName;
								if (ParseContext.CurrentClassFullName.Length > 0)
								{
									enumFullName = ParseContext.CurrentClassFullName + "." + enumName;
								}
								else
								{
									enumFullName = enumName;
								}
								int equalsIndex = TextUtil.IndexOfChar(valueText, '=');
								string valueName;
								if (equalsIndex > -1)
								{
									valueName = valueText.Substring(0, equalsIndex).Trim();
								}
								else
								{
									valueName = valueText;
								}
								MemberRegistry.AddEnumValue(valueName, enumFullName);
							}
						}
						continue;
					}
					// Inside an interface, a line is either an event or is treated as a method.
					// The TypeDeclarations pass registers it and moves on, skipping indexers and
					// property accessors for methods. Other passes fall through with the kind
					// forced below.
					bool isInterfaceMethod = false;
					bool isInterfaceEvent = false;
					if (insideInterface)
					{
						if (Declarations.IsEvent(line))
						{
							isInterfaceEvent = true;
							if (pass == DetailsPass.TypeDeclarations)
							{
								MemberRegistry.AddInterfaceEvent(line, interfaceFullName, interfaceTypeParameters.Count);
								continue;
							}
						}
						else
						{
							isInterfaceMethod = true;
							if (pass == DetailsPass.TypeDeclarations)
							{
								if (!Declarations.IsIndexer(line) && !Declarations.IsPropertyAccessor(line))
								{
									MemberRegistry.AddInterfaceMethod(ref line, interfaceFullName, interfaceTypeParameters);
								}
								continue;
							}
						}
						// Interface members record alias use in the Members pass, because the
						// generic path below does not do this for them.
						if (pass == DetailsPass.Members)
						{
							RecordUsedTypeAliases(line, typeAliases, fileName);
						}
					}
					// Inside a method body every line is Other, so locals are never mistaken for
					// members.
					bool isExpressionBodied = false;
					LineKind kind;
					if (insideMethod)
					{
						kind = LineKind.Other;
					}
					else if (isInterfaceMethod)
					{
						kind = LineKind.MethodHeader;
					}
					else if (isInterfaceEvent)
					{
						kind = LineKind.EventDeclaration;
					}
					else
					{
						bool isMemberDeclaration = Lines.IsMemberDeclaration(line, lines, lineIndex);
						// A member declaration containing "=>" is classified without
						// Declarations.Classify: as an event or as a file-level declaration.
						isExpressionBodied = (isMemberDeclaration && TextUtil.Contains(line, "=>"));
						if (isExpressionBodied)
						{
							if (Declarations.IsEvent(line))
							{
								kind = LineKind.EventDeclaration;
							}
							else
							{
								kind = LineKind.FileLevelDeclaration;
							}
							// Expression-bodied members switch on method mode the same way a
							// method header does.
							insideMethod = true;
							methodBraceDepth = 0;
						}
						else
						{
							kind = Declarations.Classify(line, isMemberDeclaration, ParseContext.CurrentClassName());
							// An auto-property is expanded in place when expansion is enabled and
							// it has no private get or set, and the expansion may change kind.
							// Otherwise, in the Members pass, its name is listed under the
							// enclosing class, but only when there is one.
							if (kind == LineKind.ShortHandProperty && ConversionOptions.TrackMembers)
							{
								if (PropertyOptions.ExpandAutoProperties && TextUtil.IndexOf(line, "private set") == -1 && TextUtil.IndexOf(line, "private get") == -1)
								{
									AutoProperties.Expand(ref line, ref kind, null);
								}
								else if (pass == DetailsPass.Members)
								{
									string className = ParseContext.CurrentClassFullName;
									if (className.Length > 0)
									{
										if (!autoPropertiesByClass.ContainsKey(ParseContext.CurrentClassFullName))
										{
											autoPropertiesByClass.Add(ParseContext.CurrentClassFullName, new List<string>());
										}
										autoPropertiesByClass[ParseContext.CurrentClassFullName].Add(CodeLine.GetPropertyName(line));
									}
								}
							}
						}
					}
					// Each case records data only in certain passes. Pushing class scopes,
					// entering classes and namespaces, and switching method mode happen in every
					// pass, so nesting stays consistent across passes.
					switch (kind)
					{
					case LineKind.ShortHandProperty:
						if (pass == DetailsPass.Members)
						{
							MemberRegistry.AddAutoProperty(line, lines, lineIndex);
						}
						break;
					// Delegates are filed in both the per-class table and the per-name table, and
					// only in the TypeDeclarations pass.
					case LineKind.DelegateDeclaration:
					{
						string delegateName = Declarations.GetDelegateName(line);
						if (delegateName.Length > 0 && pass == DetailsPass.TypeDeclarations)
						{
							MemberRegistry.AddDelegate(line, delegateName, classScopes, fileName, outputName, delegatesByClass, delegatesByName);
						}
						break;
					}
					case LineKind.AbstractMethodHeader:
					case LineKind.MethodHeader:
					{
						// Property accessors and indexers never enter method mode. Only a
						// MethodHeader of this kind goes to HandleBodylessMethod.
						if (Declarations.IsPropertyAccessor(line) || Declarations.IsIndexer(line))
						{
							if (kind == LineKind.MethodHeader)
							{
								Lines.HandleBodylessMethod(ref line, lines, lineIndex);
							}
							break;
						}
						// Interface method headers have no body, so method mode is not switched on
						// for them.
						if (kind == LineKind.MethodHeader && !insideInterface)
						{
							insideMethod = true;
							methodBraceDepth = 0;
						}
						if (pass == DetailsPass.TypeDeclarations)
						{
							string methodName = Declarations.GetMethodName(line, false);
							// A declaration with square brackets that is not an indexer, such as
							// an array return type, is recorded with its position and the text
							// after its name.
							if (!Declarations.IsIndexerDeclaration(line) && Declarations.HasSquareBrackets(line))
							{
								int closingBracket = TextUtil.LastIndexOfChar(line, ']');
								if (closingBracket > -1)
								{
									int openingBracket = Brackets.FindOpening(line, closingBracket, BracketType.Square);
									if (openingBracket > -1)
									{
										Declarations.GetPosition(line, useTriangle: true, out int lineNum, out int columnNum);
										string textAfterName = Declarations.GetTextAfterName(line);
										ArrayReturns.Add(lineNum, columnNum, methodName, textAfterName, false);
									}
								}
							}
							bool isStatic = WordSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;
							// Only static methods that do not share the class's name go to
							// StaticMembers.
							if (isStatic && methodName != ParseContext.CurrentClassName())
							{
								// For an operator, the symbol is the text between "operator" and
								// the parameter list. In "public static Vec operator +(Vec a, Vec
								// b)" that text is "+". A symbol that Identifiers.IsValid accepts
								// is not recorded.
								if (ConversionOptions.TrackMembers && Declarations.IsOperatorDeclaration(line))
								{
									DeclaredType currentType = TypeRegistry.CurrentType;
									if (currentType != null)
									{
										int parameterListIndex = Declarations.IndexOfParameterList(line);
										if (parameterListIndex > -1)
										{
											int operatorIndex = WordSearch.IndexOfWord(line, Keywords.Operator, 0, false, true);
											if (operatorIndex > -1)
											{
												int symbolStart = operatorIndex + Keywords.Operator.Length;
												string operatorSymbol = line.Substring(symbolStart, parameterListIndex - symbolStart).Trim();
												if (!Identifiers.IsValid(operatorSymbol))
												{
													if (currentType.OverloadedOperators == null)
													{
														currentType.OverloadedOperators = new List<string>();
													}
													currentType.OverloadedOperators.Add(operatorSymbol);
												}
											}
										}
									}
								}
								// Counts as public only when public is the first word of the line.
								bool isPublic = TextUtil.StartsWith(line.TrimStart(new char[0]), Keywords.Public);
								string textAfter = Declarations.GetTextAfterName(line);
								Declarations.GetPosition(line, useTriangle: false, out int memberLine, out int memberColumn);
								StaticMembers.AddMethod(methodName, ParseContext.CurrentClassFullName, false, isMutable: false, textAfter.Length > 0, memberLine, memberColumn, isPublic, TextUtil.EndsWithChar(textAfter, ']'));
							}
						}
						else if (pass == DetailsPass.Members)
						{
							RecordUsedTypeAliases(line, typeAliases, fileName);
							// The Members pass records aliases used in the header, then registers
							// the method itself.
							MemberRegistry.AddMethod(line, insideInterface, interfaceName, lines, lineIndex, kind);
						}
						break;
					}
					// The class scope is pushed and the class entered in every pass, even when no
					// name was found. An empty name stops right after that, so later braces still
					// balance against this scope.
					case LineKind.ClassHeader:
					{
						string className = Declarations.GetClassName(line);
						TypeParameters.Parse(line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints);
						if (className.Length > 0 && pass == DetailsPass.TypeDeclarations)
						{
							TypeCatalog.AddType(ParseContext.CurrentNamespace, ParseContext.OuterClassName, className, fileName, outputName, truncateName: false, typeParameters);
							RecordUsedTypeAliases(line, typeAliases, fileName);
						}
						classScopes.Push(new ClassScope());
						ParseContext.EnterClass(className, typeParameters, constraints);
						Declarations.GetBaseTypes(line, DeclaredTypeKind.ClassType, out string baseClass, out List<BaseTypeReference> baseTypes, out string baseTypeArguments, out List<string> baseClassTypeArguments, out List<string> interfaces);
						if (className.Length <= 0)
						{
							break;
						}
						if (interfaces != null)
						{
							// ParseContext receives its own copy of the interface list, not the
							// list returned by GetBaseTypes.
							List<string> interfaceCopy = new List<string>();
							foreach (string implemented in interfaces)
							{
								interfaceCopy.Add(implemented);
							}
							ParseContext.SetImplementedInterfaces(interfaceCopy);
						}
						if (baseClass.Length > 0)
						{
							ParseContext.SetBaseClass(baseClass, TypeParameters.SplitArguments(baseTypeArguments));
							string bareBaseClass = Generics.RemoveTypeArguments(baseClass);
							// Each pass handles the base class differently. Failures during
							// inheritance lookups are ignored, so an unresolvable base does not
							// abort the rest of the class header.
							if (pass == DetailsPass.UserBaseClassMembers)
							{
								try
								{
									MemberRegistry.AddUserBaseClassMembers(baseClass, bareBaseClass, baseTypeArguments);
								}
								catch
								{
								}
							}
							else if (pass == DetailsPass.TypeDeclarations)
							{
								try
								{
									ParseContext.BaseClassTypeArguments = baseClassTypeArguments;
									BaseClassMembers.Methods.Inherit(baseClass, bareBaseClass, className);
									BaseClassMembers.Properties.Inherit(baseClass, bareBaseClass, className);
								}
								catch
								{
								}
							}
							else if (pass == DetailsPass.BaseClasses && baseClass.Length > 0)
							{
								DeclaredType currentType = TypeRegistry.CurrentType;
								if (currentType != null && currentType.Kind == DeclaredTypeKind.ClassType)
								{
									BaseClassMembers.RecordBaseClass(baseClass, baseTypeArguments);
									StaticMembers.AddBaseClass(ParseContext.CurrentClassFullName, baseClass);
								}
							}
						}
						string classFullName = ParseContext.CurrentClassFullName;
						if (pass == DetailsPass.TypeDeclarations)
						{
							bool isPublic = TextUtil.StartsWith(line.TrimStart(new char[0]), Keywords.Public);
							StaticMembers.AddClass(classFullName, isPublic);
							// A DeclaredType is created only if none is current, so a type
							// registered earlier is reused.
							DeclaredType classType = TypeRegistry.CurrentType;
							if (classType == null)
							{
								classType = new DeclaredType(className, classFullName, DeclaredTypeKind.ClassType, TypeParameters.GetTypeParameters(line));
								TypeRegistry.AddType(className, classType);
							}
							NamespaceIndex.Add(ParseContext.CurrentNamespace, className);
						}
						else if (pass == DetailsPass.BaseClasses)
						{
							DeclaredType classType = TypeRegistry.CurrentType;
							if (classType != null)
							{
								classType.BaseTypes = baseTypes;
								if (baseClass.Length > 0)
								{
									string arityName = ((baseClassTypeArguments != null) ? TypeNames.GetArityName(baseClass, baseClassTypeArguments.Count) : TypeNames.GetArityName(baseClass, 0));
									classType.BaseClass = new BaseTypeReference(Generics.RemoveTypeArguments(baseClass), baseClass, arityName, baseTypeArguments);
								}
							}
						}
						else if (pass == DetailsPass.Members)
						{
							// Non-static classes get "this" and, when there is a base class,
							// "base" as pseudo-variables in the Members pass.
							bool isStatic = WordSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1;
							if (!isStatic)
							{
								MemberRegistry.AddVariable("this", true, true, className, className, false, 0, false, false, false, "", "", false, false, false, false, false, false, className);
								if (baseClass.Length > 0)
								{
									string baseVariableType = CodeLine.ToReferenceType(baseClass);
									MemberRegistry.AddVariable("base", true, true, className, baseVariableType, false, 0, false, false, false, "", "", false, false, false, false, false, false, baseClass);
								}
							}
						}
						break;
					}
					case LineKind.StructureHeader:
					{
						// With no struct name, nothing is pushed or entered for this header.
						string structName = Declarations.GetStructName(line);
						if (structName.Length <= 0)
						{
							break;
						}
						TypeParameters.Parse(line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints);
						if (pass == DetailsPass.TypeDeclarations)
						{
							TypeCatalog.AddType(ParseContext.CurrentNamespace, ParseContext.OuterClassName, structName, fileName, outputName, truncateName: false, typeParameters);
							RecordUsedTypeAliases(line, typeAliases, fileName);
							string className = ParseContext.CurrentClassFullName;
							// Qualified by the enclosing class, so struct "Point" inside "Outer"
							// becomes "Outer.Point".
							string structFullName = ((className.Length > 0) ? (className + ".") : "") + structName;
							DeclaredType structType = TypeRegistry.FindType(structFullName);
							if (structType == null)
							{
								structType = new DeclaredType(structName, structFullName, DeclaredTypeKind.StructType, TypeParameters.GetTypeParameters(line));
								TypeRegistry.AddType(structName, structType);
							}
							bool isPublic = TextUtil.StartsWith(line.TrimStart(new char[0]), Keywords.Public);
							StaticMembers.AddClass(structFullName, isPublic);
							NamespaceIndex.Add(ParseContext.CurrentNamespace, structName);
						}
						classScopes.Push(new ClassScope());
						ParseContext.EnterClass(structName, typeParameters, constraints);
						if (pass == DetailsPass.Members)
						{
							MemberRegistry.AddVariable("this", true, true, structName, structName, false, 0, false, false, false, "", "", false, false, false, false, false, false, structName);
						}
						break;
					}
					// Interfaces are tracked by their own brace counter, not the class-scope
					// stack. insideInterface is set even when no name is parsed.
					case LineKind.InterfaceHeader:
					{
						insideInterface = true;
						interfaceName = Declarations.GetInterfaceName(line, out bool isGenericInterface, interfaceTypeParameters);
						if (interfaceName.Length <= 0)
						{
							break;
						}
						string className = ParseContext.CurrentClassFullName;
						interfaceFullName = ((className.Length > 0) ? (className + ".") : "") + interfaceName;
						TypeParameters.Parse(line, out List<string> typeParameters, out Dictionary<string, List<string>> constraints);
						if (pass == DetailsPass.TypeDeclarations)
						{
							MemberRegistry.AddInterface(line, interfaceName, interfaceFullName, isGenericInterface, classScopes, fileName, outputName, typeParameters);
							RecordUsedTypeAliases(line, typeAliases, fileName);
						}
						ParseContext.EnterClass(interfaceName, typeParameters, constraints);
						// The Members pass does not use base interfaces, so it stops here.
						if (pass != DetailsPass.UserBaseClassMembers && pass != DetailsPass.TypeDeclarations && pass != DetailsPass.BaseClasses)
						{
							break;
						}
						Declarations.GetBaseTypes(line, DeclaredTypeKind.InterfaceType, out string baseClass, out List<BaseTypeReference> baseTypes, out string baseTypeArguments, out List<string> baseClassTypeArguments, out List<string> interfaces);
						if (baseTypes == null)
						{
							break;
						}
						foreach (BaseTypeReference baseType in baseTypes)
						{
							if (pass == DetailsPass.UserBaseClassMembers)
							{
								try
								{
									MemberRegistry.AddUserInterfaceMembers(baseType.FullName, baseType.BareName, baseType.TypeArguments);
								}
								catch
								{
								}
							}
							else if (pass == DetailsPass.TypeDeclarations)
							{
								try
								{
									BaseClassMembers.Properties.Inherit(baseType.FullName, baseType.BareName, interfaceName);
								}
								catch
								{
								}
							}
							else if (pass == DetailsPass.BaseClasses)
							{
								// In the BaseClasses pass, a copy of each base interface reference
								// is appended to the current type's BaseTypes.
								BaseTypeReference copy = new BaseTypeReference(baseType.BareName, baseType.FullName, baseType.ArityName, baseType.TypeArguments);
								DeclaredType currentType = TypeRegistry.CurrentType;
								if (currentType != null)
								{
									currentType.BaseTypes.Add(copy);
								}
							}
						}
						break;
					}
					case LineKind.EnumHeader:
					{
						// insideEnum is set in every pass so the body is skipped, but the enum is
						// registered only in TypeDeclarations.
						insideEnum = true;
						enumName = Declarations.GetEnumName(line);
						if (enumName.Length > 0 && pass == DetailsPass.TypeDeclarations)
						{
							int colonIndex = TextUtil.IndexOfChar(line, ':');
							// Without a colon the base type is Int. With one, the text after the
							// colon is parsed, so "enum Color : byte" parses "byte".
							EnumBaseType baseType = ((colonIndex <= -1) ? EnumBaseType.Int : TypeNames.ParseEnumBaseType(line.Substring(colonIndex + 1).Trim()));
							// A public enum, or a non-private enum inside a class, is stored as
							// nested. All others are stored as file-level.
							if (Declarations.GetAccessModifier(line) == Keywords.Public || (classScopes.Count > 0 && !Declarations.HasPrivateAccess(line)))
							{
								AddNestedEnum(enumName, baseType, isFlags);
							}
							else
							{
								AddFileLevelEnum(enumName, baseType, isFlags);
							}
							string className = ParseContext.CurrentClassFullName;
							string enumFullName = ((className.Length > 0) ? (className + "." + enumName) : enumName);
							DeclaredType enumType = new DeclaredType(enumName, enumFullName, DeclaredTypeKind.EnumType, null);
							TypeRegistry.AddType(enumName, enumType);
							NamespaceIndex.Add(ParseContext.CurrentNamespace, enumName);
							TypeCatalog.AddType(ParseContext.CurrentNamespace, ParseContext.OuterClassName, enumName, fileName, outputName, truncateName: true, null);
						}
						break;
					}
					case LineKind.EventDeclaration:
					case LineKind.ExplicitEventHeader:
						// Events with explicit accessors enter method mode so their accessor
						// bodies are skipped as Other lines.
						if (kind == LineKind.ExplicitEventHeader)
						{
							insideMethod = true;
							methodBraceDepth = 0;
						}
						if (pass == DetailsPass.Members)
						{
							Declarations.GetEventNameAndType(line, out string eventName, out string eventType);
							if (eventName.Length > 0)
							{
								string accessModifier = Declarations.GetAccessModifier(line);
								// An event counts as public when it is marked public or has no
								// access modifier. The last argument flags a protected event.
								MemberRegistry.AddEvent(eventName, ParseContext.CurrentClassFullName, WordSearch.IndexOfWord(line, Keywords.Static, 0, false, true) > -1, eventType, accessModifier == Keywords.Public || accessModifier.Length == 0, accessModifier == Keywords.Protected);
							}
						}
						break;
					case LineKind.FileLevelDeclaration:
						if (pass == DetailsPass.Members)
						{
							RecordUsedTypeAliases(line, typeAliases, fileName);
							FileLevel.ProcessDeclaration(ref line, ParseContext.CurrentClassName(), reevaluateComments: true, hasAttribute: false, preprocessor, out string _);
						}
						break;
					case LineKind.UsingStatement:
						// Using lines are processed in every pass, because later lines rely on the
						// aliases they add.
						FileLevel.ProcessUsing(ref line, namespaceAliases, typeAliases, out bool _, out string _, out bool _, out string _);
						break;
					case LineKind.NamespaceStatement:
					{
						// Entering the namespace and pushing its counter together lets the
						// matching closing brace leave it.
						string namespaceName = Declarations.GetNamespaceName(line);
						ParseContext.EnterNamespace(namespaceName);
						namespaceScopes.Push(new NamespaceScope());
						break;
					}
					case LineKind.Other:
						// A lock target is normalised by removing a "this.", class-name or
						// class-full-name prefix. For example, "lock (this.sync)" records "sync",
						// and "lock (this)" records nothing.
						if (pass == DetailsPass.Members && ConversionOptions.TrackMembers && WordSearch.StartsWithWord(line.TrimStart(new char[0]), Keywords.Lock, false, true))
						{
							int openIndex = TextUtil.IndexOfChar(line, '(');
							int closeIndex = Brackets.FindClosing(line, openIndex, BracketType.Round);
							if (closeIndex > -1)
							{
								string target = Brackets.Between(line, openIndex, closeIndex).Trim();
								if (target != Keywords.This)
								{
									if (TextUtil.StartsWith(target, Keywords.This + "."))
									{
										target = target.Substring((Keywords.This + ".").Length);
									}
									else if (TextUtil.StartsWith(target, ParseContext.CurrentClassName() + "."))
									{
										target = target.Substring((ParseContext.CurrentClassName() + ".").Length);
									}
									else if (TextUtil.StartsWith(target, ParseContext.CurrentClassFullName + "."))
									{
										target = target.Substring((ParseContext.CurrentClassFullName + ".").Length);
									}
									MemberRegistry.AddLockTarget(target);
								}
							}
						}
						break;
					}
				}
				catch
				{
				}
			}
		}
		finally
		{
			// Runs even when the scan stops early, so the scanning flags never stay set.
			Scanner.IsScanning = false;
			ParseContext.IsAcquiringDetails = false;
		}
	}

	/// <summary>
	/// Returns null when no auto-property has been recorded for the current class. Otherwise it
	/// returns the live list.
	/// </summary>
	internal static List<string> AutoPropertiesOfCurrentClass
	{
		get
		{
			if (autoPropertiesByClass.ContainsKey(ParseContext.CurrentClassFullName))
			{
				return autoPropertiesByClass[ParseContext.CurrentClassFullName];
			}
			return null;
		}
	}

	internal static void ClearAutoPropertiesOfCurrentClass()
	{
		if (autoPropertiesByClass.ContainsKey(ParseContext.CurrentClassFullName))
		{
			autoPropertiesByClass.Remove(ParseContext.CurrentClassFullName);
		}
	}

	/// <summary>
	/// Because aliases were already applied to the line, it searches for the value stored under
	/// each alias key, not the key. Each hit appends that value to the file's list, so a value can
	/// be listed many times.
	/// </summary>
	private static void RecordUsedTypeAliases(string line, Dictionary<string, string> aliases, string fileName)
	{
		foreach (string alias in aliases.Keys)
		{
			if (WordSearch.IndexOfWord(line, aliases[alias], 0, false, true) > -1)
			{
				if (!usedTypeAliasesByFile.ContainsKey(fileName))
				{
					usedTypeAliasesByFile.Add(fileName, new List<string>());
				}
				usedTypeAliasesByFile[fileName].Add(aliases[alias]);
			}
		}
	}

	/// <summary>
	/// Returns false for a file with no recorded alias use.
	/// </summary>
	internal static bool IsTypeAliasUsedInFile(string aliasTarget, string fileName)
	{
		if (usedTypeAliasesByFile.ContainsKey(fileName))
		{
			return usedTypeAliasesByFile[fileName].Contains(aliasTarget);
		}
		return false;
	}

	/// <summary>
	/// Returns null for an unknown type. The returned list is the type's own, and it can itself be
	/// null if no operator was recorded.
	/// </summary>
	internal static List<string> GetOverloadedOperators(string typeName)
	{
		DeclaredType type = TypeRegistry.FindType(typeName);
		if (type != null)
		{
			return type.OverloadedOperators;
		}
		return null;
	}

	/// <summary>
	/// Emptied by Clear along with the other tables.
	/// </summary>
	internal static Dictionary<string, int> NameCounts = new Dictionary<string, int>();

	/// <summary>
	/// Full names of enums that are not nested, keyed as built by AddFileLevelEnum.
	/// </summary>
	private static HashSet<string> fileLevelEnums = new HashSet<string>();

	/// <summary>
	/// Underlying types of file-level enums, read by GetEnumUnderlyingType as its fallback.
	/// </summary>
	private static Dictionary<string, EnumBaseType> enumUnderlyingTypes = new Dictionary<string, EnumBaseType>();

	private static Dictionary<string, List<string>> nestedEnumsByClass = new Dictionary<string, List<string>>();

	/// <summary>
	/// Class full name to nested enum name to underlying type, checked first by
	/// GetEnumUnderlyingType.
	/// </summary>
	private static Dictionary<string, Dictionary<string, EnumBaseType>> nestedEnumTypesByClass = new Dictionary<string, Dictionary<string, EnumBaseType>>();

	/// <summary>
	/// Qualified names of enums declared with a Flags attribute, for both nested and file-level
	/// enums.
	/// </summary>
	private static HashSet<string> flagsEnums = new HashSet<string>();

	/// <summary>
	/// Delegates keyed by name without type arguments. Each list can hold overloads with different
	/// parameter counts.
	/// </summary>
	private static Dictionary<string, List<DelegateInfo>> delegatesByName = new Dictionary<string, List<DelegateInfo>>();

	/// <summary>
	/// Delegates keyed by the full name of the class they are declared in, searched before the
	/// global table.
	/// </summary>
	private static Dictionary<string, List<DelegateInfo>> delegatesByClass = new Dictionary<string, List<DelegateInfo>>();

	/// <summary>
	/// Auto-property names per class full name, filled only when properties are not expanded.
	/// </summary>
	private static Dictionary<string, List<string>> autoPropertiesByClass = new Dictionary<string, List<string>>();

	/// <summary>
	/// Alias values seen in declarations, keyed by file name.
	/// </summary>
	private static Dictionary<string, List<string>> usedTypeAliasesByFile = new Dictionary<string, List<string>>();
}

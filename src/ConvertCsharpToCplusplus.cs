/*
 * Rewrites converted source text into C++ output: C++/CLI with handles ('^', '%', array<...>), or
 * native C++ when Target.IsNativeCpp is set. Static collections keyed by Current.ClassName carry
 * state between passes. AddFieldAssignment collects field initializers, which are later read back
 * as a constructor initializer list (FieldInitializerList) or written as a private initializer
 * method (PrepareConstructorDirectCode). Exception names recorded by CheckDerivedExceptionName
 * become std::exception subclasses in ExceptionHelperString. Because this state is static,
 * ClearStaticConvertVariables has to run between conversions. The other helpers rewrite member
 * operators, array and generic types, literals, lambdas, case blocks and preprocessor conditions.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class ConvertCsharpToCplusplus
{
	/// <summary>
	/// When a line's condition contains this word, AppendConditionStart and SwitchCondition write a
	/// literal "#define _TRUE_" before the "#if", so the symbol is defined in the output.
	/// </summary>
	internal const string TrueDefineCondition = "_TRUE_";
	internal const string VectorNewInformation = "^^";
	internal const string CheckAlternate = "%%";
	/// <summary>
	/// AddFieldAssignment does not use this. MarkInnerClassExtendingOuter appends it to a class
	/// line, and MoveInnerClassExtendingOuter looks for it and strips it again.
	/// </summary>
	private const string InnerClassExtendingOuterClassMarker = "DorbevoInnerClassExtendingOuterClass";

	private static HashSet<string> exceptionMembers = new HashSet<string>();
	/// <summary>
	/// Holds records added by AddNestedType, which carry only a name, owner and static flag.
	/// FindNestedTypeOwner searches it only when includeNestedTypes is true.
	/// ClearStaticConvertVariables leaves it untouched.
	/// </summary>
	private static List<NestedTypeRecord> nestedTypes = new List<NestedTypeRecord>();
	/// <summary>
	/// Holds records with header and source file names, added by AddNestedClass.
	/// FindNestedTypeOwner always searches it.
	/// </summary>
	private static List<NestedTypeRecord> nestedClasses = new List<NestedTypeRecord>();
	/// <summary>
	/// Maps each class name to the statements for its initializer method, kept in the order they
	/// were added. Each statement carries the preprocessor condition of the source line it came
	/// from.
	/// </summary>
	private static Dictionary<string, List<DirectCodeSegment>> constructorDirectCode = new Dictionary<string, List<DirectCodeSegment>>();
	/// <summary>
	/// Holds class names whose initializer method has already been emitted by
	/// PrepareConstructorDirectCode. InitializerMethodWritten reads it.
	/// </summary>
	private static HashSet<string> initializerMethodWritten = new HashSet<string>();
	/// <summary>
	/// Maps each class name to the "field(value)" entries that FieldInitializerList joins into a
	/// constructor initializer list.
	/// </summary>
	private static Dictionary<string, List<InitialFieldAssignmentSegment>> fieldAssignments = new Dictionary<string, List<InitialFieldAssignmentSegment>>();
	/// <summary>
	/// This set and the two below are filled by the Set... methods and read by the matching
	/// properties. All three use Current.ClassName as the key, so an answer holds only for the
	/// class that is current at the time of the call.
	/// </summary>
	private static HashSet<string> defaultConstructorRequired = new HashSet<string>();
	private static HashSet<string> disposeMethodRenamed = new HashSet<string>();
	private static HashSet<string> copyConstructorRequired = new HashSet<string>();
	/// <summary>
	/// Holds simple exception names. A HashSet gives no guaranteed iteration order, so the order of
	/// the generated classes in ExceptionHelperString may vary.
	/// </summary>
	private static HashSet<string> definedExceptionNames = new HashSet<string>();
	private static string outputFileName;

	/// <summary>
	/// Returns the live list rather than a copy. Entries added later by AddNestedClass show up
	/// through it, and changes a caller makes affect FindNestedTypeOwner.
	/// </summary>
	internal static List<NestedTypeRecord> NestedClasses
	{
		get
		{
			return nestedClasses;
		}
	}

	/// <summary>
	/// Runs once per process, before the first use of the class, so exceptionMembers is ready
	/// before any member-operator rewriting.
	/// </summary>
	static ConvertCsharpToCplusplus()
	{
		BuildExceptionMembers();
	}

	/// <summary>
	/// Resets per-conversion state before a new run. exceptionMembers and nestedTypes are kept, and
	/// outputFileName becomes the empty string.
	/// </summary>
	internal static void ClearStaticConvertVariables()
	{
		nestedClasses.Clear();
		constructorDirectCode.Clear();
		initializerMethodWritten.Clear();
		fieldAssignments.Clear();
		defaultConstructorRequired.Clear();
		disposeMethodRenamed.Clear();
		copyConstructorRequired.Clear();
		outputFileName = "";
		definedExceptionNames.Clear();
	}

	internal static string OutputFileName
	{
		get
		{
			return outputFileName;
		}
		set
		{
			outputFileName = value;
		}
	}

	/// <summary>
	/// Acts only for native output with Options.CreateExceptionClasses set. It skips exceptions
	/// that have a native mapping or that TypeRegistry knows as user types. Otherwise every
	/// occurrence of the full name in text is replaced by CodeAnalysis.SimpleName of it. The first
	/// time a simple name is seen, it is recorded, myParameters is flagged (when it is not null)
	/// and the exception helper file is requested. Later calls with the same name only do the text
	/// replacement.
	/// </summary>
	internal static void CheckDerivedExceptionName(ref string text, string exceptionName, ParameterObject myParameters)
	{
		if (!Target.IsNativeCpp)
		{
			return;
		}
		if (!Options.CreateExceptionClasses)
		{
			return;
		}
		if (NativeMapping.IsMappedException(exceptionName))
		{
			return;
		}
		if (TypeRegistry.IsUserType(exceptionName))
		{
			return;
		}

		string sConv = CodeAnalysis.SimpleName(exceptionName);

		LanguageConversion.ReplaceAll(ref text, exceptionName, sConv, false, false, true);

		if (!definedExceptionNames.Contains(sConv))
		{
			definedExceptionNames.Add(sConv);
			if (myParameters != null)
			{
				myParameters.WrittenException = true;
			}
			HelperFiles.Require(HelperFile.ExceptionHelper);
		}
	}

	internal static bool ExceptionNameDefinedHere(string sConv)
	{
		return definedExceptionNames.Contains(sConv);
	}

	/// <summary>
	/// Returns "" when no exception names were recorded. Otherwise it returns a single "#include
	/// &lt;stdexcept&gt;" followed by one class per name. For a name Foo the class reads "class Foo
	/// : public std::exception". It holds the message in a private std::string msg, which a
	/// constructor sets from an argument that defaults to "", and what() returns msg.c_str().
	/// </summary>
	internal static string ExceptionHelperString
	{
		get
		{
			if (definedExceptionNames.Count == 0)
			{
				return "";
			}

			string exceptionHelper = "#include <stdexcept>";

			foreach (string exceptionName in definedExceptionNames)
			{
				// Puts a blank line before each generated class.
				exceptionHelper += LanguageConversion.LineFeed;

				exceptionHelper += LanguageConversion.LineFeed + "class " + exceptionName + " : public std::exception";
				exceptionHelper += LanguageConversion.LineFeed + "{";
				exceptionHelper += LanguageConversion.LineFeed + "private:";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "std::string msg;";
				exceptionHelper += LanguageConversion.LineFeed;
				exceptionHelper += LanguageConversion.LineFeed + "public:";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + exceptionName + "(const std::string& message = \"\") : msg(message)";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "{";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "}";
				exceptionHelper += LanguageConversion.LineFeed;
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "const char * what() const throw()";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "{";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + CommonValues.Tab + "return msg.c_str();";
				exceptionHelper += LanguageConversion.LineFeed + CommonValues.Tab + "}";
				exceptionHelper += LanguageConversion.LineFeed + "};";
			}

			return exceptionHelper;
		}
	}

	/// <summary>
	/// True for primitive types, bool and wchar_t, the two literal names listed below, and system
	/// value types. False for anything else, including user types.
	/// </summary>
	internal static bool BuiltInNameFunction(string containerName)
	{
		if (TypeConversion.IsPrimitiveType(containerName))
		{
			return true;
		}

		if (containerName == "bool" || containerName == "wchar_t")
		{
			return true;
		}

		if (containerName == "DorbevoTempchar" || containerName == "DorbevoTempunsignedchar")
		{
			return true;
		}

		if (LanguageInfo.IsSystemValueType(containerName))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Marks the current class. A repeated call for the same class changes nothing.
	/// </summary>
	internal static void SetCopyConstructorRequired()
	{
		string key = Current.ClassName;
		if (!copyConstructorRequired.Contains(key))
		{
			copyConstructorRequired.Add(key);
		}
	}

	internal static void SetDefaultConstructorRequired()
	{
		string key = Current.ClassName;
		if (!defaultConstructorRequired.Contains(key))
		{
			defaultConstructorRequired.Add(key);
		}
	}

	internal static void SetDisposeMethodRenamed()
	{
		string key = Current.ClassName;
		if (!disposeMethodRenamed.Contains(key))
		{
			disposeMethodRenamed.Add(key);
		}
	}

	internal static bool DefaultConstructorRequired
	{
		get
		{
			return defaultConstructorRequired.Contains(Current.ClassName);
		}
	}

	internal static bool DisposeMethodRenamed
	{
		get
		{
			return disposeMethodRenamed.Contains(Current.ClassName);
		}
	}

	internal static bool CopyConstructorRequired
	{
		get
		{
			return copyConstructorRequired.Contains(Current.ClassName);
		}
	}

	/// <summary>
	/// Strips override, abstract and (except for Java source) new, each matched with a leading
	/// space because it follows other text. Strips virtual and static with a trailing space because
	/// they come before the rest. For example "public override void Run()" loses " override", and
	/// "static int Count()" loses "static ".
	/// </summary>
	internal static void RemoveDefinitionModifiers(ref string line)
	{
		LanguageConversion.ReplaceAll(ref line, " " + Keywords.Override, "", false, false, true);
		LanguageConversion.ReplaceAll(ref line, " " + Keywords.Abstract, "", false, false, true);
		if (LanguageInfo.Source != SourceLanguage.JavaCode)
		{
			LanguageConversion.ReplaceAll(ref line, " " + Keywords.New, "", false, false, true);
		}
		LanguageConversion.ReplaceAll(ref line, Keywords.Virtual + " ", "", false, false, true);
		LanguageConversion.ReplaceAll(ref line, Keywords.Static + " ", "", false, false, true);
	}

	/// <summary>
	/// Attributes have no native equivalent here, so native output gets a note in place of the
	/// attribute. Otherwise the attribute goes on its own new line, indented like the given line.
	/// </summary>
	internal static void AppendAttribute(StringBuilder output, string line, string attribute, string attributeTarget)
	{
		if (Target.IsNativeCpp)
		{
			Notes.AppendNote(output, NoteType.AttributeForNativeOutput);
			return;
		}
		output.Append(LanguageConversion.LineFeed + LanguageConversion.GetIndentation(line) + attribute);
	}

	internal static void CheckCppKeyword(string name)
	{
		if (CppKeywords.IsKeyword(name))
		{
			Notes.Add(CommentType.ToDo, name + " is a keyword in C++. Change the name:");
		}
	}

	/// <summary>
	/// Uses the base class name with dots turned into "::", or "__super" when baseClass is empty.
	/// The order of replacements matters. "base[" becomes an indexer call "X::default[", then
	/// "base." and "base-&gt;" become "X::", and only then is a bare "base" replaced. Doing the
	/// bare replacement first would leave "X." and "X[". Example: baseClass "A.B" turns
	/// "base.Run()" into "A::B::Run()".
	/// </summary>
	internal static void ConvertBaseReferences(ref string line, string baseClass)
	{
		string replacement;
		if (baseClass.Length > 0)
		{
			replacement = baseClass.Replace(".", "::");
		}
		else
		{
			replacement = "__super";
		}
		LanguageConversion.ReplaceAll(ref line, Keywords.Base + "[", replacement + "::default[", true, false, true);
		LanguageConversion.ReplaceAll(ref line, Keywords.Base + ".", replacement + "::", true, false, true);
		LanguageConversion.ReplaceAll(ref line, Keywords.Base + "->", replacement + "::", true, false, true);
		LanguageConversion.ReplaceAll(ref line, Keywords.Base, replacement, true, false, true);
	}

	/// <summary>
	/// Records how a field initializer is emitted for the current class. It does nothing when the
	/// option skips field initializers or when no class is current. With useInitializerList the
	/// value goes into fieldAssignments. Otherwise the whole statement, with ';' ensured, goes into
	/// constructorDirectCode for the initializer method.
	/// </summary>
	internal static void AddFieldAssignment(string fieldName, string statement, bool useInitializerList, string fieldType, string genericSuffix, string arraySuffix, SourceLine line)
	{
		if (Options.SkipFieldInitializers)
		{
			return;
		}

		string key = Current.ClassName;
		if (key.Length == 0)
		{
			return;
		}

		// In native output only the first "= nullptr" (with or without a space) is replaced: by "=
		// \"\"" for string fields, or by "= 0" otherwise.
		if (Target.IsNativeCpp)
		{
			if (TypeConversion.GetBuiltInType(fieldType) == BuiltInType.String)
			{
				LanguageConversion.ReplaceFirst(ref statement, "= nullptr", "= \"\"", false, false, true);
				LanguageConversion.ReplaceFirst(ref statement, "=nullptr", "= \"\"", false, false, true);
			}
			else
			{
				LanguageConversion.ReplaceFirst(ref statement, "= nullptr", "= 0", false, false, true);
				LanguageConversion.ReplaceFirst(ref statement, "=nullptr", "= 0", false, false, true);
			}
		}

		if (useInitializerList)
		{
			if (!fieldAssignments.ContainsKey(key))
			{
				fieldAssignments.Add(key, new List<InitialFieldAssignmentSegment>());
			}

			// The per-class list already exists at this point. A statement with no '=' therefore
			// adds nothing, but FieldAssignmentsExist still reports true for the class.
			int equalsPos = StringHelper.IndexOf(statement, '=');
			if (equalsPos == -1)
			{
				return;
			}
			// Takes everything after the first '=', trimmed and without its ';'. For example
			// "count = 5;" gives "5", stored as "count(5)".
			string right = statement.Substring(equalsPos + 1).Trim().TrimEnd(';');

			fieldAssignments[key].Add(new InitialFieldAssignmentSegment(fieldName, right, line));
			return;
		}

		if (!constructorDirectCode.ContainsKey(key))
		{
			constructorDirectCode.Add(key, new List<DirectCodeSegment>());
		}

		if (!StringHelper.EndsWith(statement, ';'))
		{
			statement += ";";
		}

		// A brace list cannot be assigned to an existing native array, so it is copied through a
		// temporary. Example: fieldType "int", arraySuffix "[3]" and "values = {1, 2, 3};" produce
		// "int[3] temp_values = {1, 2, 3};". Then comes a for loop bounded by sizeof(temp_values)
		// / sizeof(temp_values[0]), and "values[element] = temp_values[element];" one tab deeper.
		// All three lines carry the same source-line condition.
		if (Target.IsNativeCpp && arraySuffix.Length > 0)
		{
			int assignPos = StringHelper.IndexOf(statement, '=');
			if (assignPos > -1 && LanguageConversion.NextChar(statement, assignPos + 1) == '{')
			{
				string indent = LanguageConversion.GetIndentation(statement);
				string tempName = "temp_" + fieldName;
				string declaration = indent + fieldType + genericSuffix + arraySuffix + " " + tempName + " " + statement.Substring(assignPos);
				string loop = indent + "for (int element = 0; element < sizeof(" + tempName + ") / sizeof(" + tempName + "[0]); element++)";
				string copy = indent + CommonValues.Tab + fieldName + "[element] = " + tempName + "[element];";
				constructorDirectCode[key].Add(new DirectCodeSegment(declaration, line));
				constructorDirectCode[key].Add(new DirectCodeSegment(loop, line));
				constructorDirectCode[key].Add(new DirectCodeSegment(copy, line));
				return;
			}
		}

		constructorDirectCode[key].Add(new DirectCodeSegment(statement, line));
	}

	/// <summary>
	/// Returns null when the current class has no entry, so callers must check for null before
	/// iterating.
	/// </summary>
	private static List<DirectCodeSegment> CurrentConstructorDirectCode
	{
		get
		{
			if (constructorDirectCode.ContainsKey(Current.ClassName))
			{
				return constructorDirectCode[Current.ClassName];
			}
			return null;
		}
	}

	/// <summary>
	/// Returns null when the current class has no entry. FieldInitializerList iterates the result
	/// directly, so only read that property once FieldAssignmentsExist is true.
	/// </summary>
	private static List<InitialFieldAssignmentSegment> CurrentFieldAssignments
	{
		get
		{
			if (fieldAssignments.ContainsKey(Current.ClassName))
			{
				return fieldAssignments[Current.ClassName];
			}
			return null;
		}
	}

	internal static bool ConstructorDirectCodeExists
	{
		get
		{
			return constructorDirectCode.ContainsKey(Current.ClassName);
		}
	}

	internal static bool FieldAssignmentsExist
	{
		get
		{
			return fieldAssignments.ContainsKey(Current.ClassName);
		}
	}

	/// <summary>
	/// Joins the entries with ", " in insertion order, for example "count(5), name(\"\")". The
	/// Condition stored with each entry is not used here.
	/// </summary>
	internal static string FieldInitializerList
	{
		get
		{
			string member = "";
			foreach (InitialFieldAssignmentSegment assignment in CurrentFieldAssignments)
			{
				if (member.Length > 0)
				{
					member += ", ";
				}
				member += assignment.Initializer;
			}
			return member;
		}
	}

	internal static bool InitializerMethodWritten
	{
		get
		{
			if (initializerMethodWritten.Contains(Current.ClassName))
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Does nothing unless the current class has collected statements. Otherwise it marks the class
	/// and writes a "private:" label plus a void initializer method into headerStatements. With
	/// separateDefinition, the header gets only the declaration and the body goes to
	/// finalStatements, qualified with classQualifier and indented with sourceIndent. Without it,
	/// the body follows inline in the header, one tab deeper than line.
	/// </summary>
	internal static void PrepareConstructorDirectCode(string line, StringBuilder headerStatements, StringBuilder finalStatements, bool separateDefinition, string classQualifier, string sourceIndent)
	{
		List<DirectCodeSegment> listConstDirectCode = CurrentConstructorDirectCode;

		if (listConstDirectCode != null && listConstDirectCode.Count > 0)
		{
			string key = Current.ClassName;
			if (!initializerMethodWritten.Contains(key))
			{
				initializerMethodWritten.Add(key);
			}

			string headerIndent = LanguageConversion.GetIndentation(line) + CommonValues.Tab;

			string indent;
			if (separateDefinition)
			{
				indent = sourceIndent;
			}
			else
			{
				indent = headerIndent;
			}

			// The "private:" label stays in force for whatever the header writes after this
			// method, until another access label appears.
			headerStatements.Append(LanguageConversion.LineFeed + LanguageConversion.LineFeed + LanguageConversion.GetIndentation(line) + Keywords.Private + ":" + LanguageConversion.LineFeed + headerIndent + Keywords.Void + " " + CommonValues.InitializerMethodName + "()");
			if (separateDefinition)
			{
				headerStatements.Append(";");

				finalStatements.Append(LanguageConversion.LineFeed + LanguageConversion.LineFeed + indent + Keywords.Void + " " + classQualifier + CommonValues.InitializerMethodName + "()");
			}

			string temp = indent + CommonValues.Tab;

			StringBuilder output;
			if (separateDefinition)
			{
				output = finalStatements;
			}
			else
			{
				output = headerStatements;
			}
			output.Append(LanguageConversion.LineFeed + indent + "{");

			// A new #if/#endif pair opens only where the condition changes, so consecutive
			// statements with the same condition share one block. Example: conditions "", "A",
			// "A", "" give s1, "#if A", s2, s3, "#endif", s4.
			string prevCondition = "";
			StringBuilder currentCode = new StringBuilder();
			foreach (DirectCodeSegment directCodeSegment in listConstDirectCode)
			{
				if (directCodeSegment.Condition != prevCondition)
				{
					if (prevCondition.Length > 0)
					{
						currentCode.Append(LanguageConversion.LineFeed + "#endif");
					}
					if (directCodeSegment.Condition.Length > 0)
					{
						currentCode.Append(LanguageConversion.LineFeed + "#if " + directCodeSegment.Condition);
					}
				}
				prevCondition = directCodeSegment.Condition;

				currentCode.Append(LanguageConversion.LineFeed + temp + directCodeSegment.Code);
			}

			// Closes a block left open by the last statement, so every "#if" written above is
			// matched.
			if (prevCondition.Length > 0)
			{
				currentCode.Append(LanguageConversion.LineFeed + "#endif");
			}

			// Whitespace in the gathered statements is put back only after all of them are joined,
			// just before they are appended to the output.
			string indentedString = ConvertWhiteSpaceOutOfStringConstants.InsertWhiteSpace(currentCode.ToString());

			output.Append(LanguageConversion.LineFeed + indentedString);

			// Pending constructor notes are flushed after the statements and before the closing
			// brace is appended.
			Notes.FlushConstructorNotes();

			output.Append(LanguageConversion.LineFeed + indent + "}");
		}
	}

	internal static void AddNestedType(string owner, string name, bool isStatic)
	{
		nestedTypes.Add(new NestedTypeRecord(name, "", "", owner, "", isStatic, null));
	}

	internal static void AddNestedClass(string owner, string baseClass, string name, string headerFile, string sourceFile, bool isStatic, List<string> typeParameters)
	{
		nestedClasses.Add(new NestedTypeRecord(name, headerFile, sourceFile, owner, baseClass, isStatic, typeParameters));
	}

	/// <summary>
	/// The guard name comes from fileName up to its first '.', upper-cased and wrapped in the
	/// configured prefix and suffix. For example "widget.h" gives prefix + "WIDGET" + suffix, and
	/// "a.b.h" gives prefix + "A" + suffix. The contents sit between blank lines, and the closing
	/// "#endif" repeats the guard in a trailing comment.
	/// </summary>
	internal static string AddHeaderGuard(string contents, string fileName)
	{
		int foundPos = StringHelper.IndexOf(fileName, '.');
		string strFirstPart;
		if (foundPos == -1)
		{
			strFirstPart = fileName;
		}
		else
		{
			strFirstPart = fileName.Substring(0, foundPos);
		}

		string guardName = Options.HeaderGuardPrefix + strFirstPart.ToUpper() + Options.HeaderGuardSuffix;
		return "#ifndef " + guardName + LanguageConversion.LineFeed + "#define " + guardName + LanguageConversion.LineFeed + LanguageConversion.LineFeed + contents + LanguageConversion.LineFeed + LanguageConversion.LineFeed + "#endif\t//#ifndef " + guardName + LanguageConversion.LineFeed;
	}

	/// <summary>
	/// For each pattern digit + "F" found in code, the whole number ending at that digit is
	/// examined. If it has no '.' and is not hex, ".0" goes before the F. So "1F" becomes "1.0F",
	/// while "2.5F" and "0x1F" are left alone. The "0F" created by an insertion is found again in
	/// the digit-0 pass, but it is skipped because the number "1.0" now contains '.'.
	/// </summary>
	internal static void FixFloatLiterals(ref string text)
	{
		for (int digit = 0; digit <= 9; digit++)
		{
			string pattern = digit.ToString() + "F";
			int foundPos = -1;
			while ((foundPos = LanguageConversion.IndexOfCode(text, pattern, foundPos + 1, true, false)) > -1)
			{
				string number = Numbers.TrailingToken(text.Substring(0, foundPos + 1));
				int numberStart = foundPos + 1 - number.Length;
				// A number at the very start of text, or one preceded by '_', is skipped.
				// Otherwise it must start with a sign or follow a non-identifier character, so a
				// name like "value1F" is not touched.
				if (numberStart > 0 && text[numberStart - 1] != '_')
				{
					if (text[numberStart] == '-' || text[numberStart] == '+' || !Identifiers.IsIdentifierChar(text[numberStart - 1]))
					{
						bool isHex = StringHelper.StartsWith(number, "0x") || StringHelper.StartsWith(number, "0X");
						if (!isHex && StringHelper.IndexOf(number, '.') == -1)
						{
							text = text.Insert(foundPos + 1, ".0");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Searches nestedTypes first (only when includeNestedTypes is true), then nestedClasses, and
	/// returns on the first match. A record matches when typeName is its name, or ends with "::"
	/// followed by its name. found reports whether a match was found; when it is false the return
	/// value is "".
	/// </summary>
	internal static string FindNestedTypeOwner(string typeName, bool includeNestedTypes, out bool found)
	{
		List<NestedTypeRecord>[] lists;
		if (includeNestedTypes)
		{
			lists = new List<NestedTypeRecord>[] { nestedTypes, nestedClasses };
		}
		else
		{
			lists = new List<NestedTypeRecord>[] { nestedClasses };
		}

		foreach (List<NestedTypeRecord> list in lists)
		{
			foreach (NestedTypeRecord record in list)
			{
				int namePos;
				if (typeName == record.Name)
				{
					namePos = 0;
				}
				else
				{
					if (!StringHelper.EndsWith(typeName, "::" + record.Name))
					{
						continue;
					}
					namePos = StringHelper.LastIndexOf(typeName, record.Name);
				}

				// The qualifier is the text before the name, with trailing '.' and ':' removed.
				// For example "Outer::Inner" gives "Outer". A record without an owner accepts only
				// an unqualified name. A record with an owner matches when the qualifier equals
				// the owner, or when TypeConversion.TypesMatch accepts the pair.
				if (namePos > -1)
				{
					bool qualified = Identifiers.IsQualifiedAt(typeName, namePos);
					string qualifier;
					if (qualified)
					{
						qualifier = typeName.Substring(0, namePos).TrimEnd('.', ':');
					}
					else
					{
						qualifier = "";
					}

					if (record.Owner.Length == 0)
					{
						if (qualified)
						{
							continue;
						}
						found = true;
						return "";
					}
					if (qualified && qualifier == record.Owner)
					{
						found = true;
						return record.Owner;
					}
					if (TypeConversion.TypesMatch(qualifier, record.Owner))
					{
						found = true;
						return record.Owner;
					}
				}
			}
		}

		found = false;
		return "";
	}

	/// <summary>
	/// Declarations starting with void or array&lt; are ignored. For other lines, a leading type
	/// name that resolves to a nested class owned by the current class is rewritten with its owner
	/// prefix, using "::", in every place it occurs in the line.
	/// </summary>
	internal static void QualifyNestedTypeDeclaration(ref string line)
	{
		string trimmed = line.TrimStart();
		if (!StringHelper.StartsWith(trimmed, Keywords.Void + " ") && !StringHelper.StartsWith(trimmed, Keywords.Array + "<"))
		{
			string typeName = Identifiers.LeadingQualifiedName(trimmed);
			if (typeName.Length > 0 && !TypeConversion.IsBuiltInType(typeName) && Current.ClassName.Length > 0)
			{
				bool found;
				string owner = FindNestedTypeOwner(typeName, false, out found);
				if (found && owner.Length > 0 && Current.ClassName == owner)
				{
					string simpleName = CodeAnalysis.SimpleName(typeName);
					if (simpleName.Length > 0)
					{
						// The current namespace is removed from the front. For example owner
						// "N.Outer", simple name "Inner" and namespace "N" give "Outer.Inner",
						// written as "Outer::Inner".
						string qualifiedName = owner + "." + simpleName;
						string currentNamespace = Current.Namespace;
						if (StringHelper.StartsWith(qualifiedName, currentNamespace + "."))
						{
							qualifiedName = qualifiedName.Substring(currentNamespace.Length + 1);
						}
						// The rewrite happens only when the qualified form is longer than what is
						// written, so a name that is already qualified is not prefixed again.
						if (qualifiedName.Length > typeName.Length)
						{
							LanguageConversion.ReplaceAll(ref line, typeName, qualifiedName.Replace(".", "::"), false, false, true);
						}
					}
				}
			}
		}
	}

	private static void BuildExceptionMembers()
	{
		string[] names = { "Activate", "Add", "AddFirst", "AddLast", "AddRange", "Append", "AppendLine", "BackColor", "BeginUpdate", "Capacity", "Checked", "Clear", "Clone", "Close", "CompareTo", "Contains", "ContainsKey", "ContainsValue", "CopyTo", "Count", "Enabled", "EndsWith", "EndUpdate", "Equals", "Focus", "ForeColor", "FullName", "GetEnumerator", "GetHashCode", "GetLength", "GetLowerBound", "GetType", "GetTypeCode", "GetUpperBound", "Handle", "Height", "Hide", "IndexOf", "IndexOfAny", "Initialize", "Insert", "Keys", "LastIndexOf", "LastIndexOfAny", "Left", "Length", "MaxLength", "MinLength", "Name", "MemberwiseClone", "MoveNext", "Open", "Peek", "Pop", "Push", "Refresh", "Remove", "RemoveAt", "RemoveFirst", "RemoveLast", "Replace", "Reset", "Select", "SelectAll", "ShowDialog", "Split", "StartsWith", "Substring", "Tag", "Text", "ToArray", "ToLower", "Top", "ToString", "ToUpper", "Trim", "TrimEnd", "TrimStart", "Update", "Value", "Values", "Visible", "Width", "append", "appendLine", "capacity", "charAt", "clear", "ensureCapacity", "insert", "length", "maxCapacity", "remove", "replace", "setLength", "toString" };
		foreach (string name in names)
		{
			exceptionMembers.Add(name);
		}
	}

	private static bool ExceptionMember(string s)
	{
		return exceptionMembers.Contains(s);
	}

	/// <summary>
	/// True when the word new appears before the first '=' and before the first ':', each counted
	/// only if present. "new Foo().Run();" gives true. "Foo x = new Foo();" gives false because the
	/// '=' comes first.
	/// </summary>
	internal static bool ContainsNewBeforeAssignment(string s)
	{
		int foundPos = LanguageConversion.IndexOfWord(s, Keywords.New, 0, false, true);

		if (foundPos > -1)
		{
			int equalPos = StringHelper.IndexOf(s, '=');
			int colonPos = StringHelper.IndexOf(s, ':');

			if (equalPos == -1 || foundPos < equalPos)
			{
				if (colonPos == -1 || foundPos < colonPos)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Controls where the symbol sits. With Options.SymbolAttachedToType, "void" +
	/// AttachSymbol("^") + "x" reads "void^ x"; without it, it reads "void ^x".
	/// </summary>
	internal static string AttachSymbol(string symbol)
	{
		if (Options.SymbolAttachedToType)
		{
			return symbol + " ";
		}
		return " " + symbol;
	}

	/// <summary>
	/// Generic arguments are removed first, so "List&lt;int&gt;" is judged as "List". By reference,
	/// value types get "%" and everything else gets "^%". Otherwise void, value types, native types
	/// in native output, auto and var get no symbol, and every other type gets "^".
	/// </summary>
	internal static string HandleSymbol(string typeName, bool byReference)
	{
		if (StringHelper.EndsWith(typeName, '>'))
		{
			int openPos = Brackets.FindOpening(typeName, typeName.Length - 1, BracketType.Angle);
			if (openPos > -1)
			{
				typeName = typeName.Substring(0, openPos).TrimEnd();
			}
		}

		if (byReference)
		{
			if (LanguageInfo.IsValueType(typeName))
			{
				return "%";
			}
			return "^%";
		}

		if (typeName == Keywords.Void)
		{
			return "";
		}
		if (LanguageInfo.IsValueType(typeName))
		{
			return "";
		}
		if (Target.IsNativeCpp && LanguageInfo.IsNativeType(typeName, -1))
		{
			return "";
		}
		if (typeName == "auto")
		{
			return "";
		}
		if (typeName == "var")
		{
			return "";
		}

		return "^";
	}

	/// <summary>
	/// The two-word forms are tested first. "public protected" also contains the word public and
	/// would otherwise be reported as just public. The first match in the listed order wins, and ""
	/// means no access keyword was found.
	/// </summary>
	internal static string GetAccessSpecifier(string s)
	{
		string check = Keywords.Public + " " + Keywords.Protected;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		check = Keywords.Private + " " + Keywords.Protected;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		check = Keywords.Public;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		check = Keywords.Private;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		check = Keywords.Protected;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		check = Keywords.Internal;
		if (LanguageConversion.IndexOfWord(s, check, 0, false, true) > -1)
		{
			return check;
		}

		return "";
	}

	/// <summary>
	/// Compares the whole trimmed line, so "public: int x;" is not a label.
	/// </summary>
	internal static bool IsAccessLabel(string s)
	{
		if (s.Trim() == Keywords.Public + ":")
		{
			return true;
		}
		if (s.Trim() == Keywords.Private + ":")
		{
			return true;
		}
		if (s.Trim() == Keywords.Internal + ":")
		{
			return true;
		}
		if (s.Trim() == Keywords.Public + " " + Keywords.Protected + ":")
		{
			return true;
		}
		if (s.Trim() == Keywords.Protected + ":")
		{
			return true;
		}
		if (s.Trim() == Keywords.Private + " " + Keywords.Protected + ":")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Puts '*' in front of each this that is not followed by '.' or '-', so "return this;" becomes
	/// "return *this;" while "this.x" and "this-&gt;x" stay as they are. A this at the very end of
	/// the line is left alone. The increment skips the inserted '*', so the same this is not found
	/// again.
	/// </summary>
	internal static void DereferenceThis(ref string line)
	{
		int foundPos = -1;
		while ((foundPos = LanguageConversion.IndexOfWord(line, Keywords.This, foundPos + 1, false, true)) > -1)
		{
			int afterThis = foundPos + Keywords.This.Length;
			if (afterThis < line.Length && line[afterThis] != '.' && line[afterThis] != '-')
			{
				line = line.Insert(foundPos, "*");
				foundPos++;
			}
		}
	}

	/// <summary>
	/// Generic arguments are removed from elementType and passed in through genericSuffix instead.
	/// VB rank specifiers use parentheses, and others use square brackets. Zero bracket groups give
	/// "". One group gives array&lt;T&gt; when it has no commas, or array&lt;T, n&gt; for n
	/// comma-separated dimensions. For example "[,]" gives "array&lt;T, 2&gt;".
	/// </summary>
	internal static string ArrayTypeName(string elementType, string rankSpecifier, string genericSuffix, string handleSymbol)
	{
		if (StringHelper.EndsWith(elementType, '>'))
		{
			int openPos = Brackets.FindOpening(elementType, elementType.Length - 1, BracketType.Angle);
			if (openPos > -1)
			{
				elementType = elementType.Substring(0, openPos).TrimEnd();
			}
		}

		bool parentheses;
		int rankCount;
		if (LanguageInfo.Source == SourceLanguage.VBCode && StringHelper.StartsWith(rankSpecifier, '('))
		{
			parentheses = true;
			rankCount = Brackets.Count(rankSpecifier, BracketType.Round);
		}
		else
		{
			parentheses = false;
			rankCount = Brackets.Count(rankSpecifier, BracketType.Square);
		}

		if (rankCount == 0)
		{
			return "";
		}

		string qualifiedType = elementType.Replace(".", "::") + genericSuffix + handleSymbol;

		if (rankCount == 1)
		{
			int dimensions;
			if (parentheses)
			{
				dimensions = LanguageConversion.SplitOutsideBrackets(rankSpecifier.Replace("(", ""), ',').Length;
			}
			else
			{
				dimensions = LanguageConversion.SplitOutsideBrackets(rankSpecifier.Replace("[", ""), ',').Length;
			}

			if (dimensions == 1)
			{
				return Keywords.Array + "<" + qualifiedType + ">";
			}
			return Keywords.Array + "<" + qualifiedType + ", " + dimensions.ToString() + ">";
		}

		// Jagged arrays nest from the last group inward, and each inner level gets a "^". With
		// groups "[]" and "[,]" in text order, element type int and no handle symbol, level 1 uses
		// "[,]" and level 2 uses "[]". The result is "array<array<int, 2>^>".
		List<string> groups;
		if (parentheses)
		{
			groups = Brackets.Groups(rankSpecifier, BracketType.Round);
		}
		else
		{
			groups = Brackets.Groups(rankSpecifier, BracketType.Square);
		}

		string prefix = "";
		string suffix = "";
		for (int level = 1; level <= rankCount; level++)
		{
			prefix = prefix + Keywords.Array + "<";
			if (level > 1)
			{
				suffix += "^";
			}

			int groupDimensions;
			if (parentheses)
			{
				groupDimensions = LanguageConversion.SplitOutsideBrackets(groups[rankCount - level].Replace("(", ""), ',').Length;
			}
			else
			{
				groupDimensions = LanguageConversion.SplitOutsideBrackets(groups[rankCount - level].Replace("[", ""), ',').Length;
			}

			if (groupDimensions > 1)
			{
				suffix = suffix + ", " + groupDimensions.ToString();
			}
			suffix += ">";
		}

		return prefix + qualifiedType + suffix;
	}

	/// <summary>
	/// Acts only in native output with wide-string options. It wraps the literal at s[left..right]
	/// in std::wstring(...) when it takes part in a concatenation through '+', "+=" or "&lt;&lt;"
	/// on either side, so the operator works on a string object rather than on raw literals.
	/// Special non-wide literals and literals followed by '.' are left alone. On success, left
	/// moves past the inserted "std::wstring(" and the method returns true.
	/// </summary>
	private static bool WrapConcatenatedLiteral(ref string s, ref int left, ref int right)
	{
		string str = s.Substring(left, 1 + right - left);
		if (StringLiterals.IsSpecial(str) && !StringLiterals.IsWide(str))
		{
			return false;
		}

		if (Target.IsNativeCpp)
		{
			if (Options.WideStringConcatenation || Options.WideStrings)
			{
				char nextChar;
				if (right + 1 < s.Length)
				{
					nextChar = LanguageConversion.NextChar(s, right + 1);
					if (nextChar == '.')
					{
						return false;
					}
				}
				else
				{
					nextChar = '\0';
				}

				bool concatenated = false;
				if (left > 0)
				{
					string before = s.Substring(0, left).TrimEnd();
					if (LanguageConversion.PreviousChar(s, left - 1) == '+' || StringHelper.EndsWith(before, "+="))
					{
						concatenated = true;
					}
					else if (StringHelper.EndsWith(before, "<<"))
					{
						concatenated = true;
					}
				}

				if (!concatenated && right + 1 < s.Length)
				{
					if (nextChar == '+' || StringHelper.StartsWith(s.Substring(right + 1).TrimStart(), "<<"))
					{
						concatenated = true;
					}
				}

				if (concatenated)
				{
					s = s.Insert(right + 1, ")");
					s = s.Insert(left, "std::wstring(");
					left = left + ("std::wstring".Length + 1);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Walks every string literal in code and stops at one without a closing quote. A literal
	/// followed by ".ToString()" loses that call. A literal followed by any other '.' becomes
	/// "(std::wstring(...))" in native output or "(new String(...))" otherwise, so the member
	/// access applies to a string object. Literals that are not followed by '.' go on to
	/// WrapConcatenatedLiteral.
	/// </summary>
	internal static void BuildForWideStrings(ref string s)
	{
		int foundPos = -1;
		while ((foundPos = LanguageConversion.IndexOfCode(s, "\"", foundPos + 1, false, true)) > -1)
		{
			int foundPos2 = LanguageConversion.ClosingQuotePosition(s, foundPos);

			if (foundPos2 == -1)
			{
				return;
			}

			if (foundPos2 + 1 < s.Length)
			{
				bool doesInclude = s[foundPos2 + 1] == '.';
				if (doesInclude && StringHelper.StartsWith(s.Substring(foundPos2 + 1), ".ToString()"))
				{
					s = s.Remove(foundPos2 + 1, ".ToString()".Length);
					foundPos = foundPos2;
					continue;
				}

				string result = s.Substring(foundPos, 1 + foundPos2 - foundPos);

				if (Target.IsNativeCpp)
				{
					// The literal is briefly swapped for a placeholder word so that
					// InOut.RemoveNoToken can work on its span and adjust foundPos4. It is put
					// back afterwards.
					LanguageConversion.ReplaceAt(ref s, foundPos, result.Length, "uniquetempvar");

					int right2Temp = foundPos + "uniquetempvar".Length;
					int foundPos4 = foundPos;
					InOut.RemoveNoToken(ref s, "uniquetempvar", ref foundPos4, ref right2Temp);

					if (doesInclude)
					{
						string constructCode = "(std::wstring(" + result + "))";
						LanguageConversion.ReplaceAll(ref s, "uniquetempvar", constructCode, true, false, true);
						continue;
					}

					LanguageConversion.ReplaceAll(ref s, "uniquetempvar", result, true, false, true);

					foundPos = foundPos4;
					foundPos2 = foundPos + result.Length - 1;
				}
				else if (doesInclude)
				{
					string constructCode = "(new String(" + result + "))";

					LanguageConversion.ReplaceAt(ref s, foundPos, result.Length, constructCode);
					continue;
				}
			}

			// Either way, the search resumes from the old closing-quote index held in foundPos2.
			bool doAction = WrapConcatenatedLiteral(ref s, ref foundPos, ref foundPos2);

			if (doAction)
			{
				foundPos = foundPos2;
			}
			else
			{
				foundPos = foundPos2;
			}
		}
	}

	/// <summary>
	/// Chooses, for each '.' in code, whether to keep it, turn it into "::" (scope) or turn it into
	/// "-&gt;" (handle or pointer), based on the expression before it. Early checks: a '.' right
	/// after '&gt;' (as in "List&lt;int&gt;.Empty") and this/base/Microsoft/System prefixes.
	/// Numbers and native local variables keep their '.'. Then the symbol tables are asked about
	/// the field or method. When nothing resolves, fallback heuristics decide, with
	/// exception-member names getting "-&gt;".
	/// </summary>
	internal static void FixMemberOperators(ref string mainStringConstant)
	{
		int foundPos = -1;
		while ((foundPos = LanguageConversion.IndexOfCode(mainStringConstant, '.', foundPos + 1)) > -1)
		{
			if (foundPos == 0)
			{
				continue;
			}

			if (foundPos > 0 && mainStringConstant[foundPos - 1] == '>')
			{
				LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
				continue;
			}

			string strTemp = CodeAnalysis.ExpressionBefore(mainStringConstant, foundPos, ExpressionOptions.None).Trim();
			if (strTemp.Length == 0)
			{
				continue;
			}

			// For a cast such as "(Foo)bar", the operand after the closing parenthesis is judged
			// instead, here "bar".
			if (strTemp[0] == '(')
			{
				int y = Brackets.FindClosing(strTemp, 0, BracketType.Round);
				if (y > -1 && y < strTemp.Length - 1)
				{
					char ch = LanguageConversion.NextChar(strTemp, y + 1);
					if (Identifiers.IsIdentifierStart(ch))
					{
						strTemp = strTemp.Substring(y + 1).TrimStart();
					}
				}
			}

			if (Numbers.IsNumeric(strTemp))
			{
				continue;
			}

			// "new Foo()" is judged as "Foo()", so a call on a newly created object is treated
			// like any other call result.
			if (strTemp[0] == 'n' && StringHelper.StartsWith(strTemp, "new "))
			{
				strTemp = strTemp.Substring("new ".Length);
			}

			if (strTemp == Keywords.This)
			{
				LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
				continue;
			}

			if (strTemp == Keywords.Base)
			{
				LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
				continue;
			}

			if (strTemp[0] == 'M' && strTemp == "Microsoft")
			{
				LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
				continue;
			}

			// Besides a bare "System", a prefix that already reads "System::Windows" is scoped
			// with "::".
			if (strTemp[0] == 'S' && StringHelper.StartsWith(strTemp, "System"))
			{
				if (strTemp == "System" || StringHelper.StartsWith(strTemp, "System::Windows"))
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
					continue;
				}
			}

			if (Target.IsNativeCpp && Identifiers.IsIdentifier(strTemp) && Symbols.IsLocalVariable(strTemp))
			{
				continue;
			}

			string memberName = Identifiers.LeadingIdentifier(mainStringConstant.Substring(foundPos + 1));
			if (memberName.Length == 0 || !Identifiers.IsIdentifier(memberName))
			{
				continue;
			}

			string simpleName = Identifiers.LeadingIdentifier(memberName);
			string leftString;
			bool squarePresent = false;
			bool paranPresent = false;
			// For an indexer such as "items[i]", the name before the outermost '[' is kept in
			// leftString, and squarePresent stops the later "::" fallback.
			if (StringHelper.EndsWith(strTemp, ']'))
			{
				int paramAs = Brackets.FindOutermostOpening(strTemp, strTemp.Length - 1, BracketType.Square);
				leftString = strTemp.Substring(0, paramAs).TrimEnd();

				squarePresent = true;
			}
			else if (StringHelper.EndsWith(strTemp, ')'))
			{
				if (!StringHelper.StartsWith(strTemp, '('))
				{
					paranPresent = true;
				}
				leftString = strTemp;
			}
			else
			{
				leftString = strTemp;

				if (StringHelper.EndsWith(strTemp, "::typeid"))
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
					continue;
				}

				bool useDoubleColon = false;
				if (Namespaces.IsNamespace(strTemp))
				{
					useDoubleColon = true;
				}
				else if (TypeRegistry.IsUserType(strTemp))
				{
					useDoubleColon = true;
				}
				else if (LanguageInfo.IsTypeName(strTemp, 0))
				{
					useDoubleColon = true;
				}
				else if (TypeConversion.GetBuiltInType(strTemp) != BuiltInType.None)
				{
					useDoubleColon = true;
				}

				// A name that is a namespace or type gets "::", unless the symbol tables also know
				// it as a field or property. In that case, for example a property named like its
				// type, the member lookup below decides.
				if (useDoubleColon && !Symbols.IsField(strTemp) && !Symbols.IsProperty(strTemp))
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
					continue;
				}
			}

			string lastSegment = Identifiers.LastSegment(leftString);
			string fieldType = "";
			string methodType = "";
			bool isReference = true;
			bool isStatic = false;
			string variableType = "";
			bool isFixedBuffer = false;
			string resolvedType = "";
			bool memberFound = false;

			if (Symbols.IsField(strTemp + "." + simpleName, out fieldType, out isReference, out isStatic, out variableType, out isFixedBuffer))
			{
				memberFound = true;
				resolvedType = fieldType;
			}
			else
			{
				// When a '(' follows the member, the method lookup key includes the argument text,
				// for example "obj.Run(a, b)"; otherwise only the name is used.
				string memberCall = "";
				int afterMember = foundPos + memberName.Length + 1;
				if (afterMember < mainStringConstant.Length)
				{
					char charAfterMember = LanguageConversion.NextChar(mainStringConstant, afterMember);
					if (charAfterMember == '(')
					{
						int openParen = StringHelper.IndexOf(mainStringConstant, '(', afterMember);
						int closeParen = Brackets.FindClosing(mainStringConstant, openParen, BracketType.Round);
						if (closeParen > -1)
						{
							memberCall = memberName + mainStringConstant.Substring(openParen, 1 + closeParen - openParen);
						}
					}
				}
				if (memberCall.Length == 0)
				{
					memberCall = memberName;
				}
				if (Symbols.IsMethod(strTemp + "." + memberCall, out methodType, out isReference, out isStatic, out variableType))
				{
					memberFound = true;
					resolvedType = methodType;
				}
			}

			// A static member gets "::" and a member of a non-value type gets "->". A member of a
			// value type keeps its '.'.
			if (memberFound)
			{
				if (isStatic)
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
				}
				else if (!LanguageInfo.IsValueType(resolvedType))
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
				}
			}
			else if (!StringHelper.StartsWith(strTemp, "(std::string") && !StringHelper.StartsWith(strTemp, "(std::wstring"))
			{
				string genericArguments, suffix;
				TypeConversion.TryGetVariableType(strTemp, true, out variableType, out genericArguments, out suffix);
				if (variableType.Length > 0)
				{
					isReference = suffix.Length > 0 || !LanguageInfo.IsValueType(variableType);
					if (isFixedBuffer && memberName == "Length")
					{
						LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
					}
					else if (isReference)
					{
						LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
					}
					else if (LanguageInfo.IsSystemValueType(variableType) && simpleName != "Equals" && simpleName != "CompareTo" && simpleName != "ToString" && simpleName != "GetHashCode" && simpleName != "GetType" && simpleName != "GetTypeCode")
					{
						LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
					}
				}
				else if (!paranPresent && !squarePresent && Namespaces.IsNamespace(strTemp + "." + simpleName))
				{
					LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
				}
				else if (!Target.IsNativeCpp || !mainStringConstant.Contains("::const_iterator") || (simpleName != "begin" && simpleName != "end"))
				{
					// A member followed directly by '=' gets "->", as in "obj.Name = x".
					if (FollowedByAssignment(mainStringConstant, foundPos, simpleName))
					{
						LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
					}
					else
					{
						if (!squarePresent)
						{
							if (paranPresent)
							{
								int pos = Brackets.FindOpening(strTemp, strTemp.Length - 1, BracketType.Round);
								if (pos > -1)
								{
									string strTemp2 = Identifiers.LastSegment(strTemp.Substring(0, pos).TrimEnd());
									if (strTemp2.Length > 0 && LanguageInfo.IsReferenceType(strTemp2))
									{
										LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
										continue;
									}
								}
							}
							else if (LanguageInfo.IsHandleTypeName(lastSegment))
							{
								LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
								continue;
							}
						}

						if (paranPresent && LanguageConversion.ContainsText(strTemp, "GetType()", false, !(LanguageInfo.Source == SourceLanguage.VBCode)))
						{
							LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
						}
						else if (ExceptionMember(simpleName))
						{
							if (!(simpleName == "ToString"))
							{
								LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "->");
							}
						}
						else if (!(simpleName == "HasValue") && !squarePresent && !paranPresent && !containsArrowOutside(strTemp) && mainStringConstant[foundPos - 1] != ')')
						{
							LanguageConversion.ReplaceAt(ref mainStringConstant, foundPos, 1, "::");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Scans "-&gt;" occurrences from the end and answers true for the first one outside round and
	/// square brackets. "a-&gt;b" gives true, and "f(a-&gt;b)" gives false.
	/// </summary>
	private static bool containsArrowOutside(string strTemp)
	{
		int foundPos = strTemp.Length;
		while ((foundPos = LanguageConversion.LastIndexOfCode(strTemp, "->", foundPos - 1, false, true)) > -1)
		{
			if (!Brackets.IsInside(strTemp, foundPos, BracketType.Round) && !Brackets.IsInside(strTemp, foundPos, BracketType.Square))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True when the character found by NextChar right after the member name is '='. For "p.X = 1"
	/// with the dot at position 1, that character is checked at position 3.
	/// </summary>
	private static bool FollowedByAssignment(string mainStringConstant, int foundPos, string simpleName)
	{
		if (foundPos + 1 >= mainStringConstant.Length)
		{
			return false;
		}
		if (foundPos + simpleName.Length + 1 >= mainStringConstant.Length)
		{
			return false;
		}
		if (LanguageConversion.NextChar(mainStringConstant, foundPos + simpleName.Length + 1) == '=')
		{
			return true;
		}

		return false;
	}

	internal static void BuildMemberInitializerList(ref string line, List<string> lines, int fromLine, int toLine, out string initializers)
	{
		initializers = "";

		if (Target.IsNativeCpp)
		{
			List<string> fieldNames = Symbols.InitializableFields;
			foreach (string fieldName in fieldNames)
			{
				int lineIndex;
				if (CodeAnalysis.FindLine(lines, fieldName + " = ", fromLine, toLine - fromLine, false, true, out lineIndex) || CodeAnalysis.FindLine(lines, "this." + fieldName + " = ", fromLine, toLine - fromLine, false, true, out lineIndex))
				{
					if (initializers.Length > 0)
					{
						initializers = initializers + ", ";
					}
					string statement = lines[lineIndex].Trim();
					statement = ConvertWhiteSpaceOutOfStringConstants.InsertWhiteSpace(statement);
					string comment;
					CodeAnalysis.RemoveTrailingComment(ref statement, out comment);
					int equalsPos = StringHelper.IndexOf(statement, '=');
					string value = statement.Substring(equalsPos + 1).TrimStart();
					initializers = initializers + fieldName + "(" + value.TrimEnd(';', ' ') + ")";
					if (comment.Length > 0)
					{
						initializers = initializers + "/* " + comment.Trim() + " */";
					}

					// The source line becomes the marker "ignore". ExpandExpressionLambdas also
					// skips lines with this exact text.
					lines[lineIndex] = "ignore";
				}
			}
		}
	}

	/// <summary>
	/// Splits the name into base, generic part and rank. Type arguments are converted, except for
	/// array, dynamic_cast and safe_cast, whose arguments are kept as written. Arrays go through
	/// ArrayTypeName and get an outer "^". A converted name that already ends in '^' is returned
	/// with "::" only. Generic native std:: types get no handle, other generics get "^", and
	/// everything else gets HandleSymbol's choice.
	/// </summary>
	internal static string ConvertTypeReference(string typeName)
	{
		typeName = typeName.Trim();
		string baseName, genericPart, rankSpecifier;
		CodeAnalysis.SplitTypeName(typeName, out baseName, out genericPart, out rankSpecifier);

		string convertedGeneric;
		bool isGeneric;
		if (genericPart.Length > 0)
		{
			isGeneric = true;
			if (baseName != Keywords.Array && baseName != "dynamic_cast" && baseName != "safe_cast")
			{
				convertedGeneric = LanguageInfo.ConvertTypeArguments(genericPart);
			}
			else
			{
				convertedGeneric = genericPart;
			}
		}
		else
		{
			isGeneric = false;
			convertedGeneric = "";
		}

		string convertedType = LanguageInfo.ConvertType(baseName);
		if (rankSpecifier.Length > 0)
		{
			string symbol = HandleSymbol(convertedType, false);
			return ArrayTypeName(convertedType, rankSpecifier, convertedGeneric, symbol) + "^";
		}

		if (StringHelper.EndsWith(convertedType, '^'))
		{
			return convertedType.Replace(".", "::");
		}

		if (isGeneric)
		{
			if (Target.IsNativeCpp && StringHelper.StartsWith(convertedType, "std::"))
			{
				return convertedType.Replace(".", "::") + convertedGeneric;
			}
			return convertedType.Replace(".", "::") + convertedGeneric + "^";
		}

		return convertedType.Replace(".", "::") + HandleSymbol(convertedType, false);
	}

	/// <summary>
	/// Decides whether a collection field's initializer can be dropped or moved. Array fields never
	/// can. An initializer counts only if it is a single identifier whose variable type is exactly
	/// fieldType with no suffix; this path returns true with movedInitializer left empty. With no
	/// initializer, a following "field = ident;" line of the same type is moved into
	/// movedInitializer as " = ident;", and that line becomes "ignore".
	/// </summary>
	internal static bool CanSkipInitializer(string fieldName, string fieldType, string genericSuffix, string arraySuffix, string initializer, out string movedInitializer, List<string> lines, int lineIndex)
	{
		movedInitializer = "";
		if (arraySuffix.Length > 0)
		{
			return false;
		}

		if (KnownTypes.IsCollection(fieldType + genericSuffix) || Target.IsNativeCpp && genericSuffix.Length > 0 && StringHelper.StartsWith(fieldType, "std::"))
		{
			if (initializer.Length > 0)
			{
				string value = initializer.TrimStart('=', ' ').TrimEnd(';', ' ');
				string createdType, genericArguments, suffix;
				if (Identifiers.IsIdentifier(value) && TypeConversion.TryGetVariableType(value, false, out createdType, out genericArguments, out suffix))
				{
					return suffix.Length == 0 && createdType == fieldType;
				}
			}
			else if (lines != null && lineIndex < lines.Count - 1)
			{
				int nextLine = CodeAnalysis.NextCodeLine(lines, lineIndex + 1);
				if (nextLine > -1)
				{
					string statement = lines[nextLine].Trim();
					if (StringHelper.StartsWith(statement, fieldName + " = "))
					{
						int equalsPos = StringHelper.IndexOf(statement, '=');
						string assignedValue = statement.Substring(equalsPos + 1).Trim().TrimEnd(';', ' ');
						string assignedType, assignedArguments, assignedSuffix;
						if (Identifiers.IsIdentifier(assignedValue) && TypeConversion.TryGetVariableType(assignedValue, false, out assignedType, out assignedArguments, out assignedSuffix) && assignedSuffix.Length == 0 && assignedType == fieldType)
						{
							movedInitializer = " = " + assignedValue + ";";
							lines[nextLine] = "ignore";
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Only the lengths are compared, so the folder is assumed to start with rootFolder. The rest
	/// has leading backslashes removed, the others turned into '/', and a trailing '/' added. A
	/// folder no longer than rootFolder gives "".
	/// </summary>
	internal static string GetRelativeFolder(string filePath, string rootFolder)
	{
		string folder = PathHelper.GetFolder(filePath);
		if (folder.Length > rootFolder.Length)
		{
			return folder.Substring(rootFolder.Length).TrimStart('\\').Replace("\\", "/") + "/";
		}
		return "";
	}

	internal static string DisposeMethodName
	{
		get
		{
			if (Target.RenameDispose)
			{
				return "DisposeObject";
			}
			return "Dispose";
		}
	}

	/// <summary>
	/// Detects a Dispose(true) or Dispose(false) call in the spelling each source language uses.
	/// Renaming happens only when the current class is flagged by SetDisposeMethodRenamed. Every
	/// matching name on the line is replaced first, then the "this." form is turned into
	/// "this-&gt;". When Target.RenameDispose is off, the name stays "Dispose" and only the
	/// "this-&gt;" change remains.
	/// </summary>
	internal static void RenameDisposeCalls(ref string line)
	{
		bool callsDispose;
		if (LanguageInfo.Source == SourceLanguage.VBCode && (LanguageConversion.ContainsText(line, "Dispose(True)", false, false) || LanguageConversion.ContainsText(line, "Dispose(False)", false, false)))
		{
			callsDispose = true;
		}
		else if (LanguageInfo.Source == SourceLanguage.JavaCode && (LanguageConversion.ContainsText(line, "dispose(true);", false, true) || LanguageConversion.ContainsText(line, "dispose(false);", false, true)))
		{
			callsDispose = true;
		}
		else
		{
			callsDispose = LanguageConversion.ContainsText(line, "Dispose(true);", false, true) || LanguageConversion.ContainsText(line, "Dispose(false);", false, true);
		}

		if (callsDispose && DisposeMethodRenamed)
		{
			if (LanguageInfo.Source == SourceLanguage.JavaCode)
			{
				LanguageConversion.ReplaceAll(ref line, "dispose", DisposeMethodName, false, false, true);
				LanguageConversion.ReplaceAll(ref line, "this.dispose", "this->" + DisposeMethodName, false, false, true);
				return;
			}
			LanguageConversion.ReplaceAll(ref line, "Dispose", DisposeMethodName, false, false, true);
			LanguageConversion.ReplaceAll(ref line, "this.Dispose", "this->" + DisposeMethodName, false, false, true);
		}
	}

	/// <summary>
	/// If the text calls the base Dispose (or super.close for Java), a note is added, the whole
	/// class text is commented out and the method returns true. Otherwise nothing changes.
	/// </summary>
	internal static bool FixInnerDestructorCall(ref string classString)
	{
		if (LanguageInfo.Source == SourceLanguage.JavaCode)
		{
			int foundPosJava = LanguageConversion.IndexOfCode(classString, "super.close(", 0, false, true);
			if (foundPosJava > -1)
			{
				Notes.Add(NoteType.NoCallToBaseClassDestructor);
				classString = CodeAnalysis.CommentOut(classString);
				return true;
			}
		}
		else
		{
			int foundPosCpp = LanguageConversion.IndexOfCode(classString, "base.Dispose(", 0, false, true);
			if (foundPosCpp > -1)
			{
				Notes.Add(NoteType.NoCallToBaseClassDestructor);
				classString = CodeAnalysis.CommentOut(classString);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Handles an access keyword found in text. The first and second flags can suppress writing for
	/// the first two states, and the rest of the work happens only when writing is allowed. Then a
	/// label (native labels go through NativeMapping) is appended one tab shallower than text,
	/// unless suppressLabel is set. The label is skipped when it equals lastOne, unless first,
	/// keepPrevious or forceLabel is set. Finally the keyword is removed from text.
	/// </summary>
	internal static void WriteAccessLabel(ref string text, bool first, bool second, bool suppressLabel, int state, bool keepPrevious, bool forceLabel, StringBuilder finalStatements, ref string lastOne)
	{
		string strCurrent = GetAccessSpecifier(text);

		if (strCurrent.Length > 0)
		{
			bool shouldWrite;
			int firstState;
			if (Current.HasInitializer)
			{
				firstState = 1;
			}
			else
			{
				firstState = 0;
			}

			// With no initializer, state 0 is blocked only by first, state 1 only by second, and
			// any later state always writes. A class with an initializer shifts these thresholds
			// up by one.
			if (state <= firstState)
			{
				shouldWrite = !first;
			}
			else if (state == firstState + 1)
			{
				shouldWrite = !second;
			}
			else
			{
				shouldWrite = true;
			}

			if (shouldWrite)
			{
				string label;
				if (Target.IsNativeCpp)
				{
					label = NativeMapping.ConvertAccessSpecifier(strCurrent);
				}
				else
				{
					label = strCurrent;
				}

				if (!suppressLabel)
				{
					// Two members in a row with "public" emit a single "public:". The second is
					// skipped because lastOne already holds that label.
					if (first || label != lastOne || keepPrevious || forceLabel)
					{
						if (first)
						{
							lastOne = "";
						}
						else if (!keepPrevious)
						{
							lastOne = label;
						}

						string indent = LanguageConversion.GetIndentation(text);
						if (indent.Length >= CommonValues.Tab.Length)
						{
							indent = indent.Substring(CommonValues.Tab.Length);
						}
						finalStatements.Append(LanguageConversion.LineFeed + indent + label + ":");
					}
				}

				// When shouldWrite is false, the keyword stays in text.
				LanguageConversion.ReplaceFirst(ref text, strCurrent + " ", "", false, false, true);
			}
		}
	}

	/// <summary>
	/// Does nothing when prefix is empty. Otherwise a leading prefix is removed, and when
	/// indentLevel is positive the line is re-indented to indentLevel + extraIndent levels.
	/// </summary>
	internal static void AdjustIndentation(ref string line, string prefix, int indentLevel, int extraIndent)
	{
		if (prefix.Length > 0)
		{
			if (StringHelper.StartsWith(line, prefix))
			{
				line = line.Substring(prefix.Length);
			}
			if (indentLevel > 0)
			{
				line = LanguageConversion.Indentation(indentLevel + extraIndent) + line;
			}
		}
	}

	/// <summary>
	/// Collects, in stored order, the names of non-static fields of the current class that are
	/// marked for the initializer list. A class with no entry gives an empty list.
	/// </summary>
	internal static List<string> GetInitializableFields(Dictionary<string, List<VariableInfo>> fieldsByClass)
	{
		List<string> names = new List<string>();
		if (fieldsByClass.Count > 0)
		{
			string key = Current.ClassName;
			if (fieldsByClass.ContainsKey(key))
			{
				List<VariableInfo> fields = fieldsByClass[key];
				for (int i = 0; i < fields.Count; i++)
				{
					if (!fields[i].IsStatic && fields[i].UseInitializerList)
					{
						names.Add(fields[i].Name);
					}
				}
			}
		}
		return names;
	}

	/// <summary>
	/// Builds a parameter list ("Type name, ...") and an argument list ("name, ..."). When the type
	/// parameter and type argument counts match, each parameter name is replaced by its argument in
	/// every type. For example typeParameters "&lt;T&gt;", genericArguments "&lt;int&gt;" and a
	/// parameter "T x" give "int x" and "x". Parameters of delegate type use the delegate's
	/// qualified name. A null parameter list gives two empty strings.
	/// </summary>
	private static void BuildLambdaParameters(string typeParameters, List<ParameterInfo> parameters, string genericArguments, out string parameterList, out string argumentList)
	{
		parameterList = "";
		argumentList = "";

		if (parameters != null)
		{
			string[] arguments = null;
			string[] typeParameterNames = null;
			if (typeParameters.Length > 0 && genericArguments.Length > 0)
			{
				string parameterText = Brackets.Contents(typeParameters, 0, typeParameters.Length - 1).Trim();
				string argumentText = Brackets.Contents(genericArguments, 0, genericArguments.Length - 1).Trim();
				arguments = LanguageConversion.SplitOutsideBrackets(argumentText, ',');
				typeParameterNames = LanguageConversion.SplitOutsideBrackets(parameterText, ',');
			}

			for (int i = 0; i < parameters.Count; i++)
			{
				if (i > 0)
				{
					parameterList = parameterList + ", ";
					argumentList = argumentList + ", ";
				}

				string typeName;
				if (parameters[i].GetDelegate() == null)
				{
					typeName = parameters[i].TypeName;
				}
				else
				{
					typeName = parameters[i].GetDelegate().QualifiedName;
				}

				string genericSuffix = parameters[i].GenericSuffix;
				if (arguments != null && typeParameterNames != null && arguments.Length == typeParameterNames.Length)
				{
					for (int j = 0; j < typeParameterNames.Length; j++)
					{
						LanguageConversion.ReplaceAll(ref typeName, typeParameterNames[j].Trim(), arguments[j].Trim(), false, false, true);
						if (genericSuffix.Length > 0)
						{
							LanguageConversion.ReplaceAll(ref genericSuffix, typeParameterNames[j].Trim(), arguments[j].Trim(), false, false, true);
						}
					}
				}

				parameterList = parameterList + typeName + genericSuffix + parameters[i].ArraySuffix + " " + parameters[i].Name;
				argumentList = argumentList + parameters[i].Name;
			}
		}
	}

	/// <summary>
	/// Turns a delegate creation or method group into target syntax. The method name comes from
	/// "new D(Method)" when the created type matches delegateType by full or simple name and there
	/// is exactly one argument; otherwise it is the leading qualified name of text. Only
	/// anonymous-method names or methods found by Symbols.TryGetMethod are converted, and any other
	/// input is returned unchanged.
	/// </summary>
	internal static string LambdaToFunctionPointerTypeCall(string text, bool asLambda, string delegateType, string typeParameters, bool returnsValue, List<ParameterInfo> parameters, string genericArguments)
	{
		genericArguments = LanguageInfo.ConvertTypeArguments(genericArguments);

		if (delegateType == "EventHandler" || delegateType.Replace("::", ".") == "System.EventHandler")
		{
			delegateType = "System::EventHandler";
			LanguageConversion.ReplaceAll(ref text, "EventHandler", "System::EventHandler", false, false, true);
		}

		string temp = text.Trim();
		string args;
		if (StringHelper.StartsWith(temp, Keywords.New + " "))
		{
			int typeStart = Keywords.New.Length + 1;
			string createdType = Identifiers.LeadingQualifiedName(text.Substring(typeStart));
			if (createdType == delegateType || CodeAnalysis.SimpleName(createdType) == CodeAnalysis.SimpleName(delegateType))
			{
				int foundPos = StringHelper.IndexOf(text, '(', 0);
				string strArgument = Brackets.Contents(text, foundPos, BracketType.Round).Trim();
				if (strArgument.Length > 0 && LanguageConversion.SplitOutsideBrackets(strArgument, ',').Length == 1)
				{
					args = strArgument;
				}
				else
				{
					args = "";
				}
			}
			else
			{
				args = "";
			}
		}
		else
		{
			args = Identifiers.LeadingQualifiedName(text);
		}

		if (args.Length > 0)
		{
			MethodInfo method = null;
			if (StringHelper.StartsWith(args, "AnonymousMethod") || Symbols.TryGetMethod(args, out method))
			{
				string parameterList, argumentList;
				if (Target.IsNativeCpp)
				{
					if (asLambda)
					{
						BuildLambdaParameters(typeParameters, parameters, genericArguments, out parameterList, out argumentList);
						// Example: one int parameter a with a return value gives "[&] (int a) {
						// return Method(a); }".
						return "[&] (" + parameterList + ") { " + (returnsValue ? Keywords.Return + " " : "") + args + "(" + argumentList + "); }";
					}
				}

				string className = Current.QualifiedClassName();
				// Static methods, or no current class: native output uses the bare name, and
				// C++/CLI uses "new D(&Method)".
				if (className.Length == 0 || method != null && method.IsStatic)
				{
					if (Target.IsNativeCpp)
					{
						return args;
					}
					return Keywords.New + " " + delegateType.Replace(".", "::") + genericArguments + "(&" + args + ")";
				}

				bool qualified;
				string methodName, qualifier;
				int dotPos = StringHelper.LastIndexOf(args, '.');
				if (dotPos > -1)
				{
					qualified = true;
					methodName = args.Substring(dotPos + 1);
					qualifier = args.Substring(0, dotPos);
				}
				else
				{
					qualified = false;
					methodName = args;
					qualifier = "";
				}

				if (Target.IsNativeCpp)
				{
					string ownerClass, instance;
					// An unqualified call, a "this." call or an unknown method binds to the
					// current class and this. Otherwise the method's own class and the written
					// qualifier are used.
					if (!qualified || qualifier == Keywords.This || method == null)
					{
						ownerClass = className;
						instance = Keywords.This;
					}
					else
					{
						ownerClass = method.ClassName;
						instance = qualifier;
					}

					// One placeholder per method parameter. Two parameters give
					// "std::bind(&Widget::OnClick, this, std::placeholders::_1,
					// std::placeholders::_2)".
					string placeholders = "";
					if (method != null && method.ParameterCount > 0 && method.Parameters != null)
					{
						for (int i = 0; i < method.Parameters.Count; i++)
						{
							if (i > 0)
							{
								placeholders += ", ";
							}
							placeholders = placeholders + "std::placeholders::_" + (i + 1).ToString();
						}
					}
					return "std::bind(&" + ownerClass + "::" + methodName + ", " + instance + (placeholders.Length > 0 ? ", " + placeholders : "") + ")";
				}

				// The C++/CLI instance form always pairs this with the current class name, for
				// example "new D(this, &Widget::OnClick)".
				return Keywords.New + " " + delegateType.Replace(".", "::") + genericArguments + "(" + Keywords.This + ", &" + className + "::" + methodName + ")";
			}
		}

		return text;
	}

	/// <summary>
	/// True if any listed system type name appears as a word, or the text has "Convert::To",
	/// "Environment::Exit" or the word Math.
	/// </summary>
	internal static bool ReferencesSystemTypes(string s)
	{
		string[] typeNames = { "DateTime", "Decimal", "String", "Object", "Char", "Byte", "SByte", "Int64", "UInt16", "UInt32", "UInt64", "Array" };
		foreach (string typeName in typeNames)
		{
			if (LanguageConversion.IndexOfWord(s, typeName, 0, false, true) > -1)
			{
				return true;
			}
		}

		if (LanguageConversion.IndexOfWord(s, "Convert", 0, false, true) > -1 && s.Contains("Convert::To"))
		{
			return true;
		}

		if (LanguageConversion.IndexOfWord(s, "Environment::Exit", 0, false, true) > -1)
		{
			return true;
		}

		if (LanguageConversion.IndexOfWord(s, "Math", 0, false, true) > -1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// C++/CLI only, and only once per text. Before a line that starts with "using ", the directive
	/// goes directly above it; otherwise a blank line separates them.
	/// </summary>
	internal static void AddUsingNamespaceSystem(ref string line)
	{
		if (!Target.IsNativeCpp && !line.Contains("using namespace System;"))
		{
			if (StringHelper.StartsWith(line.TrimStart(), "using "))
			{
				line = "using namespace System;" + LanguageConversion.LineFeed + line;
				return;
			}
			line = "using namespace System;" + LanguageConversion.LineFeed + LanguageConversion.LineFeed + line;
		}
	}

	/// <summary>
	/// C++/CLI only. Prefixes each listed system value or reference type name with "System::".
	/// </summary>
	internal static void QualifySystemTypes(ref string line)
	{
		if (Target.IsNativeCpp)
		{
			return;
		}

		LanguageConversion.ReplaceAll(ref line, "Byte", "System::Byte", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "SByte", "System::SByte", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Single", "System::Single", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Double", "System::Double", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "String", "System::String", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Decimal", "System::Decimal", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Object", "System::Object", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Char", "System::Char", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Int32", "System::Int32", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Int64", "System::Int64", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "Int16", "System::Int16", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "UInt32", "System::UInt32", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "UInt64", "System::UInt64", true, false, true);
		LanguageConversion.ReplaceAll(ref line, "UInt16", "System::UInt16", true, false, true);
	}

	/// <summary>
	/// Puts parentheses around a "new Type(...)" or "new Type&lt;...&gt;(...)" that is directly
	/// followed by '.', so the member access applies to the created object. For example "new
	/// Foo(1).Run()" becomes "(new Foo(1)).Run()". Processing stops when a bracket is unmatched or
	/// the closing one ends the text. The increment steps over the inserted '('.
	/// </summary>
	internal static void ReduceInitSyntax(ref string output)
	{
		int foundPos = -1;
		while ((foundPos = LanguageConversion.IndexOfWord(output, Keywords.New, foundPos + 1, false, true)) > -1)
		{
			int initStart = foundPos + Keywords.New.Length;

			// find the end of the type name
			if (initStart == output.Length)
			{
				return;
			}
			string typeName = Identifiers.LeadingQualifiedName(output.Substring(initStart));
			if (typeName.Length == 0)
			{
				continue;
			}
			int typePos = StringHelper.IndexOf(output, typeName, initStart);
			int initPos = typePos + typeName.Length;

			// inspect for generics
			if (initPos == output.Length)
			{
				return;
			}
			int index = -1;
			if (LanguageConversion.NextChar(output, initPos) == '<')
			{
				int startGenericPos = StringHelper.IndexOf(output, '<', initPos);
				int endGenericPos = Brackets.FindClosingAngle(output, startGenericPos);
				if (endGenericPos == -1 || endGenericPos == (output.Length - 1))
				{
					return;
				}
				if (LanguageConversion.NextChar(output, endGenericPos + 1) == '(')
				{
					index = StringHelper.IndexOf(output, '(', endGenericPos + 1);
				}
			}
			else if (LanguageConversion.NextChar(output, initPos) == '(')
			{
				index = StringHelper.IndexOf(output, '(', initPos);
			}

			if (index > -1)
			{
				int endParen = Brackets.FindClosing(output, index, BracketType.Round);
				if (endParen == -1 || endParen == (output.Length - 1))
				{
					return;
				}
				if (output[endParen + 1] == '.')
				{
					output = output.Insert(endParen + 1, ")");
					output = output.Insert(foundPos, "(");
					foundPos++;
				}
			}
		}
	}

	/// <summary>
	/// Decides whether a type needs a full include or only a forward declaration. forced gives
	/// both. A KnownTypes entry, matched exactly or through a dotted name, supplies defaults. A
	/// native reference type used by value needs both. referenceOnly blocks only the include. Base
	/// types (with IncludeBaseTypes) and fields always get a declaration, and fields get an include
	/// only with fieldNeedsInclude.
	/// </summary>
	internal static void CheckTypeUsage(string typeName, bool asBase, bool asField, bool byValue, bool referenceOnly, bool fieldNeedsInclude, bool forced, out bool needsInclude, out bool needsDeclaration)
	{
		if (forced)
		{
			needsInclude = true;
			needsDeclaration = true;
			return;
		}

		needsInclude = false;
		bool knownNeedsInclude = false;
		bool knownNeedsDeclaration = false;
		foreach (KnownType knownType in KnownTypes.Entries)
		{
			if (knownType.Name == typeName || StringHelper.IndexOf(knownType.Name, '.') > -1 && TypeConversion.TypesMatch(typeName, knownType.Name))
			{
				knownNeedsInclude = knownType.NeedsInclude;
				knownNeedsDeclaration = knownType.NeedsDeclaration;
				break;
			}
		}

		bool nativeByValue = byValue && Target.IsNativeCpp && !LanguageInfo.IsValueType(typeName);
		if (!referenceOnly)
		{
			if (knownNeedsInclude || (asBase && Options.IncludeBaseTypes || nativeByValue))
			{
				needsInclude = true;
			}
			else if (asField)
			{
				if (fieldNeedsInclude)
				{
					needsInclude = true;
				}
			}
		}
		needsDeclaration = (knownNeedsDeclaration || (asBase && Options.IncludeBaseTypes) || asField) ? true : nativeByValue;
	}

	/// <summary>
	/// Prepares a member definition written outside its class. "static " is dropped, every
	/// occurrence of memberName gets the class qualifier (or MissingClassName when owner is empty),
	/// and the access keyword is removed. Example: "public static int Count()" in class N.Widget
	/// leads to "int N::Widget::Count()" before Declarations adjusts the line further.
	/// </summary>
	internal static void QualifyMemberDefinition(ref string line, string memberName, string owner)
	{
		LanguageConversion.ReplaceAll(ref line, Keywords.Static + " ", "", false, false, true);
		if (owner.Length > 0)
		{
			string qualifiedClass = Current.FullClassName;
			LanguageConversion.ReplaceAll(ref line, memberName, qualifiedClass.Replace(".", "::") + "::" + memberName, false, false, true);
		}
		else
		{
			LanguageConversion.ReplaceAll(ref line, memberName, MissingClassName + "::" + memberName, false, false, true);
		}

		string accessSpecifier = GetAccessSpecifier(line);
		if (accessSpecifier.Length > 0)
		{
			LanguageConversion.ReplaceAll(ref line, accessSpecifier + " ", "", false, false, true);
		}
		Declarations.FixOutOfClassDefinition(ref line);
	}

	internal static string MissingClassName
	{
		get
		{
			return "<missing_class_definition>";
		}
	}

	/// <summary>
	/// Pair each call with AppendConditionEnd on the same line, so every "#if" opened here gets its
	/// "#endif".
	/// </summary>
	internal static void AppendConditionStart(StringBuilder output, SourceLine line)
	{
		string condition = line.Condition;
		if (condition.Length > 0)
		{
			if (LanguageConversion.IndexOfWord(condition, TrueDefineCondition, 0, false, true) > -1)
			{
				output.Append(LanguageConversion.LineFeed + "#define _TRUE_");
			}
			output.Append(LanguageConversion.LineFeed + "#if " + condition);
		}
	}

	internal static void AppendConditionEnd(StringBuilder output, SourceLine line)
	{
		if (line.Condition.Length > 0)
		{
			output.Append(LanguageConversion.LineFeed + "#endif");
		}
	}

	/// <summary>
	/// Always closes the current block and opens the line's block, even when the two conditions are
	/// equal, and stores the new condition in currentCondition.
	/// </summary>
	internal static void SwitchCondition(ref string currentCondition, StringBuilder output, SourceLine line)
	{
		if (currentCondition.Length > 0)
		{
			output.Append(LanguageConversion.LineFeed + "#endif");
		}
		currentCondition = line.Condition;
		if (currentCondition.Length > 0)
		{
			if (LanguageConversion.IndexOfWord(currentCondition, TrueDefineCondition, 0, false, true) > -1)
			{
				output.Append(LanguageConversion.LineFeed + "#define _TRUE_");
			}
			output.Append(LanguageConversion.LineFeed + "#if " + currentCondition);
		}
	}

	/// <summary>
	/// When a condition is pending and the line's condition differs, the old block is closed and
	/// the line's block opened. The pending condition is cleared in both cases.
	/// </summary>
	internal static void RestoreCondition(ref string pendingCondition, StringBuilder output, SourceLine line)
	{
		if (pendingCondition.Length > 0)
		{
			string condition = line.Condition;
			if (condition != pendingCondition)
			{
				output.Append(LanguageConversion.LineFeed + "#endif");
				if (condition.Length > 0)
				{
					output.Append(LanguageConversion.LineFeed + "#if " + condition);
				}
			}
			pendingCondition = "";
		}
	}

	/// <summary>
	/// Turns each expression lambda on the line into a block. The line is cut after "=&gt;", and
	/// "{", the body and a closing "};" (or "}" plus the rest of the line) are inserted below.
	/// Insertions at lineIndex + 1 run in reverse order so the lines end up in reading order. Block
	/// bodies and bodies starting with the literal checked below are left alone. An "=&gt;" with
	/// nothing after it ends processing of the line.
	/// </summary>
	internal static void ExpandExpressionLambdas(ref string line, List<string> lines, int lineIndex)
	{
		int arrowPos = -1;
		while ((arrowPos = LanguageConversion.IndexOfCode(line, "=>", arrowPos + 1, false, true)) > -1)
		{
			int bodyStart = arrowPos + "=>".Length;
			if (bodyStart == line.Length || line.Substring(bodyStart).Trim().Length == 0)
			{
				return;
			}

			if (StringHelper.StartsWith(line.Substring(bodyStart).TrimStart(), "DorbevoLambdaToken"))
			{
				continue;
			}

			char firstChar = LanguageConversion.NextChar(line, bodyStart);
			if (firstChar == '{')
			{
				continue;
			}

			// The body ends at the first ';' (kept in the body) or just before an unmatched ')'.
			// With neither, the rest of the line is the body. Example: "list.ForEach(x =>
			// Print(x));" gives body " Print(x)" and rest ");".
			int bodyEnd = line.Length - 1;
			int depth = 0;
			for (int i = arrowPos + 2; i < line.Length; i++)
			{
				if (line[i] == ';')
				{
					bodyEnd = i;
					break;
				}
				if (line[i] == '(')
				{
					depth++;
				}
				else if (line[i] == ')')
				{
					depth--;
					if (depth < 0)
					{
						bodyEnd = i - 1;
						break;
					}
				}
			}

			string body = line.Substring(arrowPos + 2, bodyEnd - arrowPos - 1);
			bool nestedLambda = StringHelper.EndsWith(body, "=>");
			// A body ending in "=>" holds a nested lambda. Its brace block is gathered from the
			// following lines, skipping comments, preprocessor lines and "ignore" lines, until the
			// braces balance. If the closing line lacks ';', later lines are merged up to one that
			// ends in ';', and any text after the expression is kept to close the inserted block.
			if (nestedLambda)
			{
				string collected = "";
				bool braceFound = false;
				for (int j = lineIndex + 1; j < lines.Count; j++)
				{
					string current = lines[j].TrimEnd();
					if (!braceFound && StringHelper.StartsWith(current.TrimStart(), '{'))
					{
						braceFound = true;
					}

					if (braceFound && current.Length > 0 && !StringHelper.StartsWith(current.TrimStart(), LanguageInfo.LineCommentMarker) && current.TrimStart()[0] != '#' && current != "ignore")
					{
						string comment;
						CodeAnalysis.RemoveTrailingComment(ref current, out comment);
						collected += current;
						int openBrace = StringHelper.IndexOf(collected, '{');
						int closeBrace = Brackets.FindClosing(collected, openBrace, BracketType.Curly);
						if (closeBrace > -1)
						{
							string trailing = "";
							if (!StringHelper.EndsWith(current, ';'))
							{
								string continuation = "";
								int k = j + 1;
								while (k < lines.Count)
								{
									string nextLine = lines[k].TrimEnd();
									string nextComment;
									CodeAnalysis.RemoveTrailingComment(ref nextLine, out nextComment);
									if (StringHelper.EndsWith(nextLine, ';'))
									{
										string statementEnd = nextLine.TrimStart();
										string whole = body + collected + statementEnd;
										string expression = CodeAnalysis.ExpressionAfter(whole, -1, ExpressionOptions.None);
										if (expression.Length < whole.Length)
										{
											continuation = statementEnd.Substring(0, statementEnd.Length - (whole.Length - expression.Length));
											trailing = statementEnd.Substring(continuation.Length);
										}
										else
										{
											continuation += statementEnd;
										}
										lines.RemoveAt(k);
										if (nextComment.Length <= 0)
										{
											break;
										}
										continuation = continuation + " //" + nextComment;
										break;
									}
									continuation += nextLine.TrimStart();
									lines.RemoveAt(k);
								}
								if (continuation.Length > 0)
								{
									lines[j] = current + continuation + ";";
								}
							}

							line = line.Substring(0, bodyStart);
							string indent = LanguageConversion.CurrentIndentation;
							if (trailing.Length > 0)
							{
								lines.Insert(j + 1, indent + "}" + trailing);
							}
							else
							{
								lines.Insert(j + 1, indent + "};");
							}
							lines.Insert(lineIndex + 1, indent + CommonValues.Tab + body.TrimStart());
							lines.Insert(lineIndex + 1, indent + "{");
							break;
						}
					}
				}
			}
			else
			{
				int bodyPos = StringHelper.IndexOf(line, body, arrowPos + 2);
				string rest;
				if (bodyPos + body.Length < line.Length)
				{
					rest = line.Substring(bodyPos + body.Length);
				}
				else
				{
					rest = "";
				}

				if (!StringHelper.EndsWith(body, ';'))
				{
					body += ";";
				}

				if (!StringHelper.StartsWith(body.TrimStart(), Keywords.Return))
				{
					string statement = body.Trim();
					string expression = CodeAnalysis.ExpressionAfter(statement, -1, ExpressionOptions.None).Trim();
					if (expression.Length > 0)
					{
						int expressionLength = expression.Length;
						if (expressionLength < statement.Length)
						{
							// A body that just returns its single parameter, as in "Select(x =>
							// x)", is detected because the parameter is followed by ')' or ','.
							bool returnsValue = false;
							if (LanguageConversion.PreviousChar(line, arrowPos - 1) != ')')
							{
								string parameter = Identifiers.TrailingIdentifier(line.Substring(0, arrowPos));
								if (StringHelper.StartsWith(line.Substring(bodyStart).TrimStart(), parameter))
								{
									int parameterPos = StringHelper.IndexOf(line, parameter, arrowPos);
									int afterParameter = parameterPos + parameter.Length;
									char following = LanguageConversion.NextChar(line, afterParameter);
									if (following == ')' || following == ',')
									{
										returnsValue = true;
									}
								}
							}

							if (!returnsValue)
							{
								// Looks at the operator after the first expression. Comparison and
								// unary-looking operators mean a value is returned. Arithmetic and
								// bitwise operators return a value unless followed by '='
								// (compound assignment). '=' returns a value only as "==". For
								// example "x > 0" becomes "return x > 0;" when the first
								// expression found is "x".
								char operatorChar = LanguageConversion.NextChar(statement, expressionLength);
								switch (operatorChar)
								{
									case '!':
									case '<':
									case '>':
									case '~':
										returnsValue = true;
										break;
									case '&':
									case '*':
									case '+':
									case '-':
									case '/':
									case '^':
									case '|':
										int operatorPos = StringHelper.IndexOf(statement, operatorChar, expressionLength);
										returnsValue = LanguageConversion.NextChar(statement, operatorPos + 1) != '=';
										break;
									case '=':
										int equalsPos = StringHelper.IndexOf(statement, operatorChar, expressionLength);
										returnsValue = LanguageConversion.NextChar(statement, equalsPos + 1) == '=';
										break;
								}
							}

							if (returnsValue)
							{
								body = LanguageConversion.GetIndentation(body) + Keywords.Return + " " + body.TrimStart();
							}
						}
					}
				}

				line = line.Substring(0, bodyStart);
				string blockIndent = LanguageConversion.CurrentIndentation;
				if (rest.Trim().Length > 0)
				{
					// For the ForEach example, the line becomes "list.ForEach(x =>", followed by
					// "{", a tab-indented "Print(x);" and "});".
					lines.Insert(lineIndex + 1, blockIndent + "}" + rest.TrimStart());
				}
				else
				{
					lines.Insert(lineIndex + 1, blockIndent + "};");
				}
				lines.Insert(lineIndex + 1, blockIndent + CommonValues.Tab + body.TrimStart());
				lines.Insert(lineIndex + 1, blockIndent + "{");
			}
		}
	}

	/// <summary>
	/// Handles a line ending in "=&gt;". A parenthesized parameter list goes through
	/// Declarations.ConvertParameters into "[&amp;] (...)". A single bare parameter x becomes
	/// "[&amp;] (void^ x)", spaced by AttachSymbol. Returns true once the header is rewritten, and
	/// false when the line does not end in "=&gt;" or its '(' cannot be found.
	/// </summary>
	internal static bool ConvertLambdaHeader(ref string line, CodeBlock block, List<string> bodyLines)
	{
		if (StringHelper.EndsWith(line, "=>"))
		{
			bool converted = false;
			int arrowPos = StringHelper.LastIndexOf(line, "=>");
			if (LanguageConversion.PreviousChar(line, arrowPos - 1) == ')')
			{
				int closePos = StringHelper.LastIndexOf(line, ')');
				int openPos = Brackets.FindOpening(line, closePos, BracketType.Round);
				if (openPos > -1)
				{
					string parameters = Brackets.Contents(line, openPos, BracketType.Round).Trim();
					string convertedParameters;
					int parameterCount;
					string unused = "";
					Declarations.ConvertParameters(parameters, out convertedParameters, out parameterCount, false, false, ref unused, false, false, false, null, null, true, "", true, block.Lines.Count, true, false);
					line = line.Substring(0, openPos) + "[&] (" + convertedParameters + ")";
					converted = true;
				}
			}
			else
			{
				string parameter = Identifiers.TrailingIdentifier(line.Substring(0, arrowPos));
				int parameterPos = StringHelper.LastIndexOf(line, parameter, arrowPos);
				line = line.Substring(0, parameterPos) + "[&] (" + Keywords.Void + AttachSymbol("^") + parameter + ")";
				converted = true;
			}

			if (converted)
			{
				int lambdaPos = StringHelper.LastIndexOf(line, "[&]");
				// Applies when the lambda is assigned with a plain '=' (not "==" or "!=") to a
				// variable whose type is a delegate. The delegate's parameter types, or those of
				// its method, then replace the placeholder types.
				if (LanguageConversion.PreviousChar(line, lambdaPos - 1) == '=')
				{
					int equalsPos = StringHelper.LastIndexOf(line, '=', lambdaPos - 1);
					char beforeEquals = LanguageConversion.PreviousChar(line, equalsPos - 1);
					if (beforeEquals != '=' && beforeEquals != '!')
					{
						string variableName = CodeAnalysis.ExpressionBefore(line, equalsPos, ExpressionOptions.None).Trim();
						if (variableName.Length > 0)
						{
							VariableInfo variable = Symbols.FindVariable(variableName);
							if (variable != null && variable.Type.IsDelegate)
							{
								int bracketPos = StringHelper.IndexOf(line, ']', equalsPos + 1);
								if (bracketPos + 1 < line.Length && LanguageConversion.NextChar(line, bracketPos + 1) == '(')
								{
									int parenOpen = StringHelper.IndexOf(line, '(', bracketPos + 1);
									int parenClose = Brackets.FindClosing(line, parenOpen, BracketType.Round);
									if (parenClose > -1)
									{
										string lambdaParameters = Brackets.Contents(line, parenOpen, parenClose).Trim();
										if (lambdaParameters.Length > 0)
										{
											List<string> parameterTypes = new List<string>();
											string genericArguments = variable.Type.GenericArguments;
											string[] lambdaParameterList = LanguageConversion.SplitOutsideBrackets(lambdaParameters, ',');
											bool returnsValue = false;
											int maxParameters = 0;
											int minParameters = 0;
											List<ParameterInfo> delegateParameters = null;
											int genericParameterCount = 0;
											string typeParameters = "";
											if (variable.Type.Delegate != null)
											{
												maxParameters = variable.Type.Delegate.MaxParameters;
												minParameters = variable.Type.Delegate.MinParameters;
												returnsValue = variable.Type.Delegate.ReturnsValue;
												delegateParameters = variable.Type.Delegate.Parameters;
												genericParameterCount = variable.Type.Delegate.GenericParameterCount;
												typeParameters = variable.Type.Delegate.GenericSuffix;
											}
											else if (variable.Type.Method != null)
											{
												maxParameters = variable.Type.Method.MaxParameters;
												minParameters = variable.Type.Method.MinParameters;
												returnsValue = variable.Type.Method.ReturnsValue;
												delegateParameters = variable.Type.Method.Parameters;
												genericParameterCount = variable.Type.Method.GenericParameterCount;
												typeParameters = variable.Type.Method.TypeParameterList;
											}

											// The lambda's parameter count must lie within the
											// delegate's minimum and maximum; otherwise no types
											// are substituted. When the counts of type arguments
											// and type parameters agree, each parameter's type
											// parameter is replaced by its argument, with a
											// trailing '^' removed.
											if (maxParameters >= lambdaParameterList.Length && minParameters <= lambdaParameterList.Length)
											{
												int argumentCount = Generics.CountArguments(genericArguments);
												bool substitute = genericArguments.Length > 0 && argumentCount == genericParameterCount;
												List<string> typeParameterNames, typeArgumentNames;
												if (substitute)
												{
													typeParameterNames = Generics.SplitArguments(typeParameters);
													typeArgumentNames = Generics.SplitArguments(genericArguments);
												}
												else
												{
													typeParameterNames = null;
													typeArgumentNames = null;
												}

												for (int i = 0; i < delegateParameters.Count; i++)
												{
													int directIndex, nestedIndex;
													if (substitute && Generics.MatchTypeParameter(typeParameterNames, delegateParameters[i].TypeName, delegateParameters[i].GenericSuffix, out directIndex, out nestedIndex))
													{
														if (directIndex > -1)
														{
															parameterTypes.Add(typeArgumentNames[directIndex].TrimEnd('^', ' '));
														}
														else if (nestedIndex > -1)
														{
															parameterTypes.Add(delegateParameters[i].TypeName + "<" + typeArgumentNames[nestedIndex].TrimEnd('^', ' ') + ">");
														}
													}
													else
													{
														parameterTypes.Add(delegateParameters[i].TypeName + delegateParameters[i].GenericSuffix);
													}
												}
											}

											if (parameterTypes.Count > 0)
											{
												string rewritten = "";
												for (int i = 0; i < lambdaParameterList.Length; i++)
												{
													if (i > 0)
													{
														rewritten += ", ";
													}
													string lambdaParameter = lambdaParameterList[i].Trim();
													string compact = StringHelper.RemoveWhitespace(lambdaParameter);
													// Only parameters written as void^, Object^ or
													// object^ take the delegate type. Explicitly typed
													// parameters stay as written.
													if (StringHelper.StartsWith(compact, "void^") || StringHelper.StartsWith(compact, "Object^") || StringHelper.StartsWith(compact, "object^"))
													{
														int hatPos = StringHelper.IndexOf(lambdaParameter, '^');
														string parameterName = lambdaParameter.Substring(hatPos + 1).Trim();
														rewritten = rewritten + parameterTypes[i] + " " + parameterName;
													}
													else
													{
														rewritten += lambdaParameter;
													}
												}
												LanguageConversion.ReplaceAt(ref line, parenOpen + 1, parenClose - parenOpen - 1, rewritten);
											}

											// Removes the first '&' after the '=', which is the
											// one in "[&]", so the lambda assigned to a delegate
											// becomes "[]".
											int ampersandPos = StringHelper.IndexOf(line, '&', equalsPos + 1);
											line = line.Remove(ampersandPos, 1);

											// A body of exactly one statement between "{" and "}"
											// gets "return " in front when the delegate returns a
											// value and the statement does not already start with
											// return.
											if (returnsValue && bodyLines != null && bodyLines[0].Trim() == "{")
											{
												int firstLine = CodeAnalysis.NextCodeLine(bodyLines, 1);
												if (firstLine > -1)
												{
													int secondLine = CodeAnalysis.NextCodeLine(bodyLines, firstLine + 1);
													if (secondLine > -1 && StringHelper.StartsWith(bodyLines[secondLine].TrimStart(), '}') && !StringHelper.StartsWith(bodyLines[firstLine].TrimStart(), Keywords.Return))
													{
														bodyLines[firstLine] = LanguageConversion.GetIndentation(bodyLines[firstLine]) + Keywords.Return + " " + bodyLines[firstLine].TrimStart();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reports whether a case section declares anything at its own depth. C++ rejects jumping to a
	/// later case label past such a declaration. The scan stops at the next case or default at
	/// depth 1, or where the enclosing block closes, and endLine records that line. endLine stays
	/// -1 if the scan reaches the end of the list. Blank and comment lines are skipped.
	/// </summary>
	internal static bool NeedsCaseBraces(List<string> lines, int caseLine, out int endLine)
	{
		endLine = -1;
		bool hasDeclaration = false;
		BraceTracker braces = new BraceTracker(1);
		for (int i = caseLine + 1; i < lines.Count; i++)
		{
			string current = lines[i].Trim();
			if (current.Length != 0 && !StringHelper.StartsWith(current, LanguageInfo.LineCommentMarker))
			{
				string comment;
				CodeAnalysis.RemoveTrailingComment(ref current, out comment);
				bool blockClosed;
				if (braces.ProcessLine(current, out blockClosed))
				{
					if (blockClosed)
					{
						endLine = i;
						return hasDeclaration;
					}
				}
				else if (braces.Depth == 1)
				{
					if (LanguageConversion.ContainsWord(current, Keywords.Case, false, true))
					{
						endLine = i;
						return hasDeclaration;
					}
					if (LanguageConversion.ContainsWord(current, Keywords.Default, false, true))
					{
						endLine = i;
						return hasDeclaration;
					}
					if (CodeAnalysis.IsDeclaration(current))
					{
						hasDeclaration = true;
					}
				}
			}
		}
		return hasDeclaration;
	}

	/// <summary>
	/// Wraps a case section in braces unless its first code line is already "{". The closing "}" is
	/// inserted at endLine first. insertIndex lies before endLine, so it stays valid for the "{".
	/// For example "case 1:", "int x = 0;", "break;", "case 2:" gains "{" after the label and "}"
	/// before "case 2:" when insertIndex is the label's index.
	/// </summary>
	internal static void AddCaseBraces(string caseLine, List<string> lines, int lineIndex, ref int insertIndex)
	{
		int nextLine = CodeAnalysis.NextCodeLine(lines, lineIndex + 1);
		if (nextLine > -1)
		{
			string statement = lines[nextLine].Trim();
			string comment;
			CodeAnalysis.RemoveTrailingComment(ref statement, out comment);
			int endLine;
			if (statement != "{" && NeedsCaseBraces(lines, lineIndex, out endLine) && endLine > -1)
			{
				string indent = LanguageConversion.GetIndentation(caseLine);
				lines.Insert(endLine, indent + "}");
				insertIndex = insertIndex + 1;
				lines.Insert(insertIndex, indent + "{");
			}
		}
	}

	internal static void MarkInnerClassExtendingOuter(ref string line)
	{
		line = line + InnerClassExtendingOuterClassMarker;
	}

	/// <summary>
	/// A nested class cannot derive from its enclosing class inside that class, because the base is
	/// still incomplete there. So the marked class is left behind as a forward declaration, and its
	/// whole block is moved to the end of outputLines, one tab shallower and qualified by the base.
	/// For example "class Inner : Outer" leaves "class Inner;", and the moved block starts "class
	/// Outer::Inner : Outer".
	/// </summary>
	internal static void MoveInnerClassExtendingOuter(ref string line, List<string> outputLines, int lineIndex, ref string classMarker)
	{
		if (classMarker.Length > 0 && StringHelper.IndexOf(classMarker, InnerClassExtendingOuterClassMarker) > -1)
		{
			classMarker = classMarker.Replace(InnerClassExtendingOuterClassMarker, "");
			int colonPos = StringHelper.IndexOf(line, ':');
			if (colonPos > -1)
			{
				string baseClass = line.Substring(colonPos + 1).TrimStart();
				string declaration = line.Substring(0, colonPos).TrimEnd();
				if (StringHelper.EndsWith(declaration, " " + Keywords.Abstract))
				{
					declaration = declaration.Substring(0, declaration.Length - (1 + Keywords.Abstract.Length));
				}
				declaration += ";";

				List<string> classLines = new List<string>();
				Blocks.Extract(ref line, outputLines, lineIndex, classLines);
				line = declaration;

				string firstLine = classLines[0];
				LanguageConversion.ReplaceAll(ref firstLine, Keywords.Class + " ", Keywords.Class + " " + baseClass + "::", false, false, true);
				classLines[0] = firstLine;

				for (int i = 0; i < classLines.Count; i++)
				{
					string classLine = classLines[i];
					LanguageConversion.Unindent(ref classLine, CommonValues.Tab.Length);
					outputLines.Add(classLine);
				}
			}
		}
	}

	/// <summary>
	/// A rank ending in "[0]" becomes nested empty vectors, one per bracket group. For example
	/// "[2][0]" gives "std::vector&lt;std::vector&lt;T&gt;&gt;(0)". Otherwise a call to the
	/// RectangularVectors helper is built, but only when the last rank in the line is empty or only
	/// commas and no '{' initializer follows. Any "0" size cancels it.
	/// </summary>
	internal static void ConvertVectorCreation(ref string line, int start, string rankSpecifier, int rankPos, int end, string elementType, string genericSuffix)
	{
		if (StringHelper.EndsWith(rankSpecifier, "[0]"))
		{
			int rank = Brackets.Count(rankSpecifier, BracketType.Square);
			LanguageConversion.ReplaceAt(ref line, start, 1 + end - start, LanguageConversion.Repeat(rank, "std::vector<") + elementType + genericSuffix + LanguageConversion.Repeat(rank, ">") + "(0)");
			return;
		}

		int openPos = Brackets.FindOpening(line, end, BracketType.Square);
		string lastRank = Brackets.Contents(line, openPos, end).Trim();
		if (lastRank.Length == 0 || LanguageConversion.ConsistsOnlyOf(lastRank, ","))
		{
			if (end + 1 == line.Length || LanguageConversion.NextChar(line, end + 1) != '{')
			{
				bool zeroLength = false;
				List<string> sizes = new List<string>();
				int bracketPos = StringHelper.IndexOf(rankSpecifier, '[');
				while (bracketPos > -1)
				{
					int closePos = Brackets.FindClosing(rankSpecifier, bracketPos, BracketType.Square);
					if (closePos > -1)
					{
						string size = Brackets.Contents(rankSpecifier, bracketPos, BracketType.Square);
						if (size == "0")
						{
							zeroLength = true;
							break;
						}
						// Java allows empty inner sizes, and these are passed to the helper as
						// "-1". For example Java "[3][]" gives the arguments "3, -1".
						if (LanguageInfo.Source == SourceLanguage.JavaCode && size.Length == 0)
						{
							size = "-1";
						}
						sizes.Add(size);

						if (closePos == rankSpecifier.Length - 1)
						{
							bracketPos = -1;
						}
						else
						{
							bracketPos = StringHelper.IndexOf(rankSpecifier, "[", closePos);
						}
					}
					else
					{
						bracketPos = -1;
					}
				}

				if (!zeroLength)
				{
					string call = RectangularVectors.ClassName + "::" + RectangularVectors.MethodName(elementType) + genericSuffix + "(";
					for (int i = 1; i <= sizes.Count; i++)
					{
						if (i > 1)
						{
							call += ", ";
						}
						call += sizes[i - 1];
					}
					call += ")";

					LanguageConversion.ReplaceAt(ref line, start, 1 + end - start, call);
					RectangularVectors.Register(elementType, genericSuffix, sizes);
					Notes.Add(NoteType.RectangularVectorInitialization);
				}
			}
		}
	}

	/// <summary>
	/// Counts ranks as "][" occurrences + 1 and adds commas to get the pointer depth. Reference
	/// elements need one extra level because they are stored as pointers. For example "new Foo[5]"
	/// (pointerCount 1) becomes "new Foo*[5] {}". A single-rank array of value elements gets only
	/// the " {}", which value-initializes its elements, and returns early.
	/// </summary>
	internal static void ConvertNativeArrayCreation(ref string line, int start, string rankSpecifier, int rankPos, int end, string elementType, string genericSuffix)
	{
		bool valueElements = genericSuffix.Length == 0 && LanguageInfo.IsValueType(elementType);
		int rankCount = 1 + LanguageConversion.CountOccurrences(rankSpecifier, "][", false);
		int pointerCount;
		if (valueElements)
		{
			pointerCount = rankCount - 1 + LanguageConversion.CountOccurrences(rankSpecifier, ",", false);
		}
		else
		{
			pointerCount = rankCount + LanguageConversion.CountOccurrences(rankSpecifier, ",", false);
		}

		if (valueElements && pointerCount == 0 || !valueElements && pointerCount == 1)
		{
			bool hasInitializer;
			if (end + 1 == line.Length)
			{
				hasInitializer = false;
			}
			else
			{
				char nextChar = LanguageConversion.NextChar(line, end + 1);
				hasInitializer = nextChar == '{';
			}

			// " {}" is added only when no brace initializer follows and the character before
			// position end is not '0', as in "[0]".
			if (!hasInitializer && LanguageConversion.PreviousChar(line, end - 1) != '0')
			{
				line = line.Insert(end + 1, " {}");
			}
		}

		if (rankCount == 1)
		{
			if (valueElements)
			{
				return;
			}
		}

		if (rankCount > 1)
		{
			string trimmedRanks = TrimExtraRanks(rankSpecifier);
			if (trimmedRanks != rankSpecifier)
			{
				LanguageConversion.ReplaceAt(ref line, rankPos, rankSpecifier.Length, trimmedRanks);
			}
		}

		line = line.Insert(rankPos, LanguageConversion.Repeat(pointerCount, "*"));
	}

	/// <summary>
	/// Removes trailing empty groups until one remains. For example "[3][][]" becomes "[3][]".
	/// </summary>
	private static string TrimExtraRanks(string rankSpecifier)
	{
		while (StringHelper.EndsWith(rankSpecifier, "][]"))
		{
			rankSpecifier = rankSpecifier.Substring(0, rankSpecifier.Length - "[]".Length);
		}
		return rankSpecifier;
	}

	/// <summary>
	/// Native only. For each overloaded operator, the variable is dereferenced when the operator
	/// directly follows or precedes it, as in "a + b" becoming "(*a) + b". Lookalikes are excluded:
	/// "==", "&lt;=", "&gt;=", "&lt;&lt;", "&gt;&gt;" and "-&gt;", '!' and '~' after the variable,
	/// and a following '.', '[' or '('. start and end shift by 2 or 3, so they still bracket the
	/// name inside the new parentheses.
	/// </summary>
	internal static void DereferenceForOperators(ref string line, List<string> overloadedOperators, string variableName, ref int start, ref int end)
	{
		if (Target.IsNativeCpp && overloadedOperators != null)
		{
			foreach (string op in overloadedOperators)
			{
				bool dereference = false;
				string after = line.Substring(end).TrimStart();
				if (StringHelper.StartsWith(after, op))
				{
					if (op == "=" && StringHelper.StartsWith(after, "==") || (op == "!" || op == "~") || op == "<" && StringHelper.StartsWith(after, "<=") || op == ">" && StringHelper.StartsWith(after, ">=") || op == "<" && StringHelper.StartsWith(after, "<<") || op == ">" && StringHelper.StartsWith(after, ">>"))
					{
						continue;
					}
					dereference = true;
				}
				else
				{
					if (end < line.Length)
					{
						char nextChar = LanguageConversion.NextChar(line, end);
						if (nextChar == '.' || nextChar == '[' || nextChar == '(')
						{
							continue;
						}
					}

					string before = line.Substring(0, start).TrimEnd();
					if (StringHelper.EndsWith(before, op))
					{
						if (op == "=")
						{
							if (StringHelper.EndsWith(before, "==") || StringHelper.EndsWith(before, "!=") || StringHelper.EndsWith(before, "<=") || StringHelper.EndsWith(before, ">="))
							{
								continue;
							}
						}
						else if (op == "<" && StringHelper.EndsWith(before, "<<") || op == ">" && (StringHelper.EndsWith(before, ">>") || StringHelper.EndsWith(before, "->")))
						{
							continue;
						}
						dereference = true;
					}
				}

				if (dereference)
				{
					if (CodeAnalysis.NeedsParentheses(variableName))
					{
						LanguageConversion.ReplaceAt(ref line, start, variableName.Length, "(*(" + variableName + "))");
						start = start + 3;
						end = end + 3;
					}
					else
					{
						LanguageConversion.ReplaceAt(ref line, start, variableName.Length, "(*" + variableName + ")");
						start = start + 2;
						end = end + 2;
					}
				}
			}
		}
	}

	/// <summary>
	/// Pads the current class's type arguments with void up to the count TypeRegistry knows. For
	/// example 3 registered and 1 declared (T) gives "Name&lt;T, void, void&gt;". With none
	/// declared it gives "&lt;void, void, void&gt;", and noTypeArguments is set.
	/// </summary>
	internal static void AppendMissingTypeArguments(ref string typeName, out bool noTypeArguments)
	{
		noTypeArguments = false;
		int requiredCount = TypeRegistry.GenericParameterCount(Current.ClassName);
		if (requiredCount > Current.GenericParameterCount)
		{
			string arguments = "";
			if (Current.GenericParameterCount == 0)
			{
				noTypeArguments = true;
			}
			else
			{
				foreach (string parameter in Current.GenericParameters)
				{
					if (arguments.Length > 0)
					{
						arguments += ", ";
					}
					arguments += parameter;
				}
			}

			if (arguments.Length > 0)
			{
				arguments += ", ";
			}
			arguments += LanguageConversion.Repeat(requiredCount - Current.GenericParameterCount, "void, ").TrimEnd(',', ' ');
			typeName = typeName + "<" + arguments + ">";
		}
	}

	/// <summary>
	/// Same padding for a type reference. With "&lt;int&gt;" and a 2-parameter type it gives
	/// "&lt;int, void&gt;", and with no arguments "&lt;void, void&gt;". Unknown types, complete
	/// lists and text not wrapped in "&lt;...&gt;" are returned unchanged.
	/// </summary>
	internal static string FillTypeArguments(string typeName, string typeArguments)
	{
		int argumentCount = Generics.CountArguments(typeArguments);
		TypeInfo type = TypeRegistry.FindType(typeName, argumentCount);
		if (type != null)
		{
			int parameterCount = TypeRegistry.GenericParameterCount(type.Name);
			if (parameterCount > argumentCount)
			{
				if (argumentCount == 0)
				{
					return "<" + LanguageConversion.Repeat(parameterCount - argumentCount, Keywords.Void + ", ").TrimEnd(',', ' ') + ">";
				}
				if (StringHelper.StartsWith(typeArguments, '<') && StringHelper.EndsWith(typeArguments, '>'))
				{
					string inner = typeArguments.Substring(1, typeArguments.Length - 2).Trim();
					return "<" + inner + LanguageConversion.Repeat(parameterCount - argumentCount, ", " + Keywords.Void) + ">";
				}
			}
		}
		return typeArguments;
	}

	/// <summary>
	/// Removes default values inside the parentheses at pos, so "(int x = 5, bool y)" becomes "(int
	/// x, bool y)". Parameters are rejoined with ", ", and the text is replaced only when the
	/// result differs.
	/// </summary>
	internal static void RemoveRedundantParameters(ref string s, int pos)
	{
		int rightBrace = Brackets.FindClosing(s, pos, BracketType.Round);

		if (rightBrace > -1)
		{
			string strParameter = Brackets.Contents(s, pos, rightBrace).Trim();
			if (strParameter.Length > 0)
			{
				string strTemp = "";
				string[] parameters = LanguageConversion.SplitOutsideBrackets(strParameter, ',');
				for (int i = 0; i < parameters.Length; i++)
				{
					string param = parameters[i].Trim();
					if (i > 0)
					{
						strTemp += ", ";
					}

					int equalsPos = StringHelper.IndexOf(param, '=');
					if (equalsPos > -1)
					{
						param = param.Substring(0, equalsPos).TrimEnd();
					}

					strTemp += param;
				}

				if (strTemp != strParameter)
				{
					LanguageConversion.ReplaceAt(ref s, pos + 1, rightBrace - pos - 1, strTemp);
				}
			}
		}
	}

	/// <summary>
	/// Taking the address of a temporary is not allowed in C++, so a named temporary is declared
	/// with the arguments from start..end. The text from position to end becomes "&amp;" plus that
	/// name. The declaration goes after the first line feed if position lies beyond it, otherwise
	/// at the very top. Either way it lands before position, so position moves forward by its
	/// length and points at the new "&amp;".
	/// </summary>
	internal static void IntroduceTemporary(ref string line, ref int position, string typeName, string genericSuffix, int start, int end)
	{
		if (!Target.IsNativeCpp || Options.AllowAddressOfTemporary)
		{
			return;
		}
		if (start == -1 || end == -1)
		{
			return;
		}

		string indent = LanguageConversion.GetIndentation(line);
		string tempName = CommonValues.TempVariableName;
		string arguments = line.Substring(start, 1 + end - start);
		string declaration = indent + typeName.Replace(".", "::") + genericSuffix + " " + tempName + arguments + ";" + LanguageConversion.LineFeed;

		LanguageConversion.ReplaceAt(ref line, position, 1 + end - position, "&" + tempName);

		int lineFeedPos = LanguageConversion.IndexOfCode(line, LanguageConversion.LineFeed, 0, false, true);
		if (lineFeedPos > -1 && position > lineFeedPos)
		{
			line = line.Substring(0, lineFeedPos) + LanguageConversion.LineFeed + declaration + line.Substring(lineFeedPos + LanguageConversion.LineFeed.Length);
		}
		else
		{
			line = declaration + line;
		}
		position = position + declaration.Length;
	}

	/// <summary>
	/// One statement for the initializer method, together with the preprocessor condition of the
	/// source line it was recorded from.
	/// </summary>
	private class DirectCodeSegment
	{
		internal string Code;
		internal string Condition;

		internal DirectCodeSegment(string code, SourceLine line)
		{
			Code = code;
			Condition = line.Condition;
		}
	}

	/// <summary>
	/// Builds the initializer text once at construction. For example field "count" with value "0"
	/// gives "count(0)".
	/// </summary>
	private class InitialFieldAssignmentSegment
	{
		internal string FieldName;
		internal string Value;
		internal string Initializer;
		internal string Condition;

		internal InitialFieldAssignmentSegment(string fieldName, string value, SourceLine line)
		{
			FieldName = fieldName;
			Value = value;
			Condition = line.Condition;
			Initializer = FieldName + "(" + Value + ")";
		}
	}
}

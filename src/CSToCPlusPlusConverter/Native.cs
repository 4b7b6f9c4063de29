/*
 * Answers type questions for the C#-to-C++ converter by asking a fixed set of type-knowledge
 * sources in turn: string, boolean, Convert and Math structs, and user classes. Most queries
 * return the first positive or non-null answer. It also supplies fixed file extensions and
 * language labels, rewrites property declarations as private field declarations, maps simple type
 * names to output names, and picks initializer text for nullable values. Several results switch on
 * OutputSettings.cppCode, which selects between two sets of output names. The class holds no state
 * of its own, so results depend only on the settings and lookups it consults.
 */
namespace CSToCPlusPlusConverter
{
	using System;
	using System.Collections.Generic;

	internal static class Native
	{
		/// <summary>
		/// The native and source comment tokens are separate constants even though both hold "//".
		/// </summary>
		internal const string NativeCodeCommentStartToken = "//";
		internal const string SourceCodeCommentStartToken = "//";

		internal static LanguageConverter CPlusCode
		{
			get
			{
				return LanguageConverter.CPlusCode;
			}
		}

		internal static LanguageConverter CSharpCode
		{
			get
			{
				return LanguageConverter.CSharpCode;
			}
		}

		internal static string LanguageDescription
		{
			get
			{
				return "C++";
			}
		}

		internal static string SourceFileExtension
		{
			get
			{
				return ".cs";
			}
		}

		internal static string ProjectFileExtension
		{
			get
			{
				return ".csproj";
			}
		}

		internal static string HeaderFileExtension
		{
			get
			{
				return ".h";
			}
		}

		internal static string SourceLanguageDescription
		{
			get
			{
				return "C#";
			}
		}

		/// <summary>
		/// Turns one C# property declaration line into a field declaration with "private" and the
		/// same leading whitespace. For "  public int Count { get; set; } = 5;", the last '{' opens
		/// the accessor block. The text after its closing brace is " = 5;", which trims to " = 5".
		/// The type and name come from "public int Count". The result is "  private " + converted
		/// type + " Count = 5;". The static keyword is kept when it appears as a whole word
		/// anywhere in the line.
		/// </summary>
		internal static string OutputPropertyDecl(string csDeclLine)
		{
			int lastOpenCurlyPos = Text.LastIndexOf(csDeclLine, '{');
			int closeCurlyPos = Objects.GetClosingBracePosition(csDeclLine, lastOpenCurlyPos, BraceType.Curly);
			string intializer;
			// Only text after the closing brace can be an initializer. A line ending in "}" gets
			// none, and one ending in "};" trims to an empty initializer.
			if (closeCurlyPos < csDeclLine.Length - 1)
				intializer = csDeclLine.Substring(closeCurlyPos + 1).TrimEnd(';', ' ');
			else
				intializer = "";
			// Everything before the last '{' is treated as type plus identifier, so any modifiers
			// are left for the type and name helpers to skip.
			string csTypeAndIdentifier = csDeclLine.Substring(0, lastOpenCurlyPos).TrimEnd();
			string csType = CSTypeOfID.GetVariableType(csTypeAndIdentifier);
			string identifierName = Program.GetIdentifierName(csTypeAndIdentifier);
			string nativeType = TypeConverter.ConvertClassOrStructType(csType);
			bool isStaticProperty = Lines.LineIndexContainsWholeWord(csDeclLine, ProgramCS.Static, 0, false, true) > -1;
	
			return Lines.GetWhitespacePrefix(csDeclLine) + "private " + (isStaticProperty ? ProgramCS.Static + " " : "") + nativeType +
				" " + identifierName + intializer + ";";
		}

		/// <summary>
		/// "::" is rewritten to "." so a C++-qualified name such as "A::B" is looked up as "A.B" by
		/// the three C#-style checks.
		/// </summary>
		internal static bool TypeIsConstant(string _nativeType)
		{
			_nativeType = _nativeType.Replace("::", ".");
			return Booleans.TypeIsConstant(_nativeType) || Structs.Convert.TypeIsConstant(_nativeType) || Structs.Math.TypeIsConstant(_nativeType);
		}

		internal static bool IsEnumType(string typeName)
		{
			if (Strings.IsEnum(typeName))
				return true;
			if (Structs.Convert.IsEnum(typeName))
				return true;
			if (Structs.Math.IsEnum(typeName))
				return true;
			return false;
		}

		/// <summary>
		/// The order of checks matters. Known, registered, control-derived and listed types return
		/// true first. The Label test then returns false before the Math, Convert and Boolean
		/// struct checks can claim a label type.
		/// </summary>
		internal static bool IsEmbeddedType(string _convTypeName)
		{
			if (KnownTypes.Exists(_convTypeName))
				return true;
	
			// The control-derivation check runs only in C++ mode, and it sees the name before "::"
			// is normalized.
			if (OutputSettings.cppCode && UserControls.TypeDerivesFromCControl(_convTypeName))
				return true;
	
			_convTypeName = _convTypeName.Replace("::", ".");
	
			if (UserDefinedTypes.ClassIsEmbedded(_convTypeName))
				return true;
	
			if (TypeLists.ContainsType(_convTypeName) || ExternalTypes.IsExternalType(_convTypeName))
				return true;
	
			if (UserDefinedTypes.ClassIsEmbeddedPtr(_convTypeName))
				return true;
	
			if (Text.EndsWith(_convTypeName, "Forms.Label") || _convTypeName == "Label")
				return false;
	
			if (Structs.Math.TypeIsConstant(_convTypeName) || Structs.Math.IsStructVariable(_convTypeName))
				return true;
	
			if (Structs.Convert.TypeIsConstant(_convTypeName) || Structs.Convert.IsStructVariable(_convTypeName))
				return true;
	
			if (Booleans.TypeIsConstant(_convTypeName) || Booleans.IsStructVariable(_convTypeName))
				return true;
	
			return false;
		}

		/// <summary>
		/// Embedded types never take smart pointers. Otherwise the normalized name and its scope go
		/// to user classes, then Convert, then Math.
		/// </summary>
		internal static bool TypeAlwaysUsesSmartPointer(string type)
		{
			if (IsEmbeddedType(type))
				return false;
			TypeNames.Normalize(ref type);
			string scopeName = Scopes.GetScopeName(type);
			if (UserClasses.TypeAlwaysUsesSmartPointer(type, scopeName))
				return true;
			if (Structs.Convert.TypeAlwaysUsesSmartPointer(type, scopeName))
				return true;
			if (Structs.Math.TypeAlwaysUsesSmartPointer(type, scopeName))
				return true;
			return false;
		}

		/// <summary>
		/// Returns the first non-null prototype list from user classes, then Convert, then Math, or
		/// null when none of them knows the type.
		/// </summary>
		internal static List<_OutputPrototypeStruct> ClassIsEmbedded(string type)
		{
			string scopeName = Scopes.GetScopeName(type);
			List<_OutputPrototypeStruct> list = UserClasses.ClassIsEmbedded(type, scopeName);
			if (list != null)
				return list;
			list = Structs.Convert.ClassIsEmbedded(type, scopeName);
			if (list != null)
				return list;
			list = Structs.Math.ClassIsEmbedded(type, scopeName);
			if (list != null)
				return list;
			return null;
		}

		/// <summary>
		/// Boolean out-parameters are checked before the Math and Convert struct ones, and the
		/// overloads below keep that order.
		/// </summary>
		internal static bool IsTypeOutParam(string _fullText, int argStartIndex)
		{
			if (Booleans.IsOutParam(_fullText, argStartIndex))
				return true;
			if (Structs.Math.IsTypeOutParam(_fullText, argStartIndex))
				return true;
			if (Structs.Convert.IsTypeOutParam(_fullText, argStartIndex))
				return true;
			return false;
		}

		internal static bool IsTypeOutParam(string _fullText, int argStartIndex, out string _type)
		{
			_type = "";
			if (Booleans.IsOutParam(_fullText, argStartIndex, out _type))
				return true;
			if (Structs.Math.IsTypeOutParam(_fullText, argStartIndex, out _type))
				return true;
			if (Structs.Convert.IsTypeOutParam(_fullText, argStartIndex, out _type))
				return true;
			return false;
		}

		/// <summary>
		/// isOutParamKeyword is true only when the boolean check matches. A Math or Convert match
		/// returns true with it false.
		/// </summary>
		internal static bool IsTypeOutParam(string _fullText, int argStartIndex, out string _type, out bool isOutParamKeyword)
		{
			_type = "";
			if (Booleans.IsOutParam(_fullText, argStartIndex, out _type))
			{
				isOutParamKeyword = true;
				return true;
			}
			isOutParamKeyword = false;
			if (Structs.Math.IsTypeOutParam(_fullText, argStartIndex, out _type))
				return true;
			if (Structs.Convert.IsTypeOutParam(_fullText, argStartIndex, out _type))
				return true;
			return false;
		}

		/// <summary>
		/// Lookup order is the explicit mapping table, then mode-specific handling, then the
		/// fallback. A non-empty mapping wins outright.
		/// </summary>
		internal static string GetNativeType(string simpleType)
		{
			string nativeType = TypeMappings.GetMappedType(simpleType);
			if (nativeType.Length > 0)
				return nativeType;
	
			string typeOut = "";
			string nativeEnumType;
			bool classInCurrentNamespace;
			string namespace_;
			if (OutputSettings.cppCode)
			{
				nativeEnumType = NativeTypes.HandleEnumerations(simpleType);
				if (nativeEnumType.Length > 0)
					typeOut = nativeEnumType;
			}
			else
			{
				// Outside C++ mode, only these ten keyword and alias pairs map to their System
				// type names, for example "long" to "Int64". Other names such as "int" or "bool"
				// reach the fallback below unchanged.
				switch (simpleType)
				{
					case "byte":
					case "Byte":
						typeOut = "Byte";
						break;
					case "char":
					case "Char":
						typeOut = "Char";
						break;
					case "decimal":
					case "Decimal":
						typeOut = "Decimal";
						break;
					case "long":
					case "Int64":
						typeOut = "Int64";
						break;
					case "object":
					case "Object":
						typeOut = "Object";
						break;
					case "sbyte":
					case "SByte":
						typeOut = "SByte";
						break;
					case "string":
					case "String":
						typeOut = "String";
						break;
					case "uint":
					case "UInt32":
						typeOut = "UInt32";
						break;
					case "ulong":
					case "UInt64":
						typeOut = "UInt64";
						break;
					case "ushort":
					case "UInt16":
						typeOut = "UInt16";
						break;
				}
			}
			// The fallback qualifies a string-like type with its namespace only when the class is
			// in the current namespace and that namespace is non-empty, giving "N::T". Otherwise
			// the name passes through as given.
			if (typeOut.Length == 0)
			{
				if (Strings.IsString(simpleType))
				{
					namespace_ = TypeNamespaces.GetNamespace(simpleType, true, out classInCurrentNamespace);
					if ((classInCurrentNamespace) && namespace_.Length > 0)
						typeOut = namespace_ + "::" + simpleType;
					else
						typeOut = simpleType;
				}
				else
					typeOut = simpleType;
			}
			return typeOut;
		}

		/// <summary>
		/// Returns only the angle-bracket part, dropping the name before it. "List&lt;Foo^,
		/// Bar&gt;" becomes "&lt;" + qualified "Foo" + ", " + qualified "Bar" + "&gt;". Trailing
		/// '^' and spaces are stripped before each argument is qualified, and a name without '&lt;'
		/// comes back unchanged.
		/// </summary>
		internal static string ConvertGenericArguments(string typeName)
		{
			if (!Text.Contains(typeName, '<'))
				return typeName;
	
			string[] arguments = Lines.Split(Objects.GetTextBetweenBraces(typeName, 0, BraceType.Angle).Trim(), ',');
			string convertedArguments = "";
			for (int index = 0; index < arguments.Length; index++)
			{
				if (index > 0)
					convertedArguments += ", ";
				convertedArguments += TypeNamespaces.GetQualifiedName(arguments[index].TrimEnd('^', ' '));
			}
			return "<" + convertedArguments + ">";
		}

		/// <summary>
		/// Strings are consulted first. Math and Convert run only when Strings says no. Because of
		/// ||, Convert runs only when Math is false, so otherFlag comes from the last check that
		/// ran. mappedAsPointer is true if either flag is set.
		/// </summary>
		internal static bool TypeIsMapped(string type, out bool mappedAsPointer)
		{
			bool stringsFlag;
			bool isStringsType = Strings.TypeIsMapped(type, out stringsFlag);
			bool otherFlag = false;
			bool isOtherType = false;
			if (!isStringsType)
				isOtherType = Structs.Math.TypeIsMapped(type, out otherFlag) || Structs.Convert.TypeIsMapped(type, out otherFlag);
	
			mappedAsPointer = otherFlag || stringsFlag;
			return isStringsType || isOtherType;
		}

		internal static bool IsPropertyAccessAt(string _fullText, int position)
		{
			return Structs.Convert.IsPropertyAccessAt(_fullText, position) || Structs.Math.IsPropertyAccessAt(_fullText, position);
		}

		internal static bool IsStaticType(string type)
		{
			return Structs.Convert.IsStaticType(type) || Structs.Math.IsStaticType(type);
		}

		internal static bool IsCollectionType(string type)
		{
			return Structs.Convert.IsCollectionType(type) || Structs.Math.IsCollectionType(type);
		}

		internal static bool IsInterfaceType(string type)
		{
			return Structs.Convert.IsInterfaceType(type) || Structs.Math.IsInterfaceType(type);
		}

		internal static bool IsGenericType(string type)
		{
			return Structs.Convert.IsGenericType(type) || Structs.Math.IsGenericType(type);
		}

		/// <summary>
		/// Splits a declaration into its parts. declPos is the last whole-word match of the
		/// identifier before '=', or within the whole line if there is no '='. With an explicit
		/// type, declPos moves back to where the type starts. For "static int x = 5" with
		/// identifier x and type int, '=' is at 13, x at 11, and declPos ends at 7. prefix is the
		/// leading text before the last space found from declPos.
		/// </summary>
		internal static void ParseDeclaration(string declaration, out string identifier, out int declPos, out bool hasExplicitType, out string typeName, out string prefix)
		{
			prefix = "";
			identifier = TypeConverter.GetIdentifier(declaration);
	
			int equalsPos = Lines.IndexOfChar(declaration, '=', 0);
			if (equalsPos > -1)
				declPos = Lines.LastIndexOfWord(declaration, identifier, equalsPos, false, true);
			else
				declPos = Lines.LastIndexOfWord(declaration, identifier, declaration.Length - 1, false, true);
	
			hasExplicitType = CSTypeOfID.HasType(declaration, declPos);
			if (hasExplicitType)
			{
				typeName = CSTypeOfID.GetVariableType(declaration.Substring(0, declPos + identifier.Length));
				declPos = Lines.LastIndexOfWord(declaration, typeName, declPos + identifier.Length - 1, false, true);
			}
			else
				typeName = "";
	
			int spacePos = Lines.LastIndexOfWord(declaration, " ", declPos, false, true);
			if (spacePos > -1)
				prefix = Scopes.GetLeadingText(declaration, spacePos, ScopeKind.None);
		}

		/// <summary>
		/// Types that use the nullable wrapper get "0" before any mode check. C++ mode then gives
		/// literals for a few primitives, "(T)0" for constant types, and otherwise the nullptr
		/// keyword or "0". The other mode gives literals or "nullptr" for System names,
		/// "DateTime::MinValue", and "new X()" with '.' changed to "::". For example,
		/// "System.IntPtr" becomes "new System::IntPtr()".
		/// </summary>
		internal static string InitializeNullableValue(string boostType, string boolValue)
		{
			if (UserDefinedTypes.TypeUsesCNullable(boostType))
				return "0";
	
			if (OutputSettings.cppCode)
			{
				switch (boostType)
				{
					case "std::wstring":
						return "\"\"";
					case "bool":
						return "false";
					case "wchar_t":
						return "'\\0'";
					case "double":
					case "float":
						return "0";
				}
				if (TypeIsConstant(boostType))
					return "(" + boostType + ")0";
				if (Program.UseNullptr)
					return ProgramCS.NullptrKeyword;
				return "0";
			}
	
			switch (boostType)
			{
				case "String":
				case "System.String":
					return "nullptr";
				case "bool":
				case "System.Boolean":
					return "false";
				case "double":
				case "System.Double":
					return "0";
				case "Object":
				case "System.Object":
					return "nullptr";
				case "Decimal":
				case "System.Decimal":
					return "0";
				case "float":
				case "System.Single":
					return "0";
				case "Char":
				case "System.Char":
					return "'\\0'";
				case "DateTime":
				case "System.DateTime":
					return "DateTime::MinValue";
				case "IntPtr":
				case "System.IntPtr":
				case "UIntPtr":
				case "System.UIntPtr":
					return "new " + boostType.Replace(".", "::") + "()";
				default:
					// Struct variables other than "Nullable" are constructed with boolValue
					// appended to the type, both with '.' changed to "::". "Point" with an empty
					// boolValue gives "new Point()".
					if (Structs.IsStructVariable(boostType) && boostType != "Nullable")
						return "new " + boostType.Replace(".", "::") + boolValue.Replace(".", "::") + "()";
					break;
			}
			if (TypeIsConstant(boostType))
				return "(" + boostType + ")0";
			return "nullptr";
		}

		internal static readonly string DefaultCommentStartToken = "//";
	}
}

using System.Collections.Generic;
using System.Text;

namespace CSharpToCPlusPlus
{
	using CS_ToCPPConverter;
	using Keywords = CSharpKeywords;
	using StringExtensions = OrdinalStringExtensions;
	using Bracket = BracketType;
	using BlockKind = BlockType;
	using TypeCategory = BasicType;
	using Target = Language.ConversionController;
	using TypeMapper = CS_ToCPPConverter.CppConversionHelper;
	using TypeNames = CSharpSource;
	using Options = CSToCPlusPlus.ConverterSettings;
	using NoteKind = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
	using SymbolInfo = VariableDeclarationRecord;

	/// <summary>
	/// Converts C# declarations and statement headers to C++.
	/// </summary>
	internal static class DeclarationConverter
	{
		/// <summary>
		/// Rewrites one C# field declaration, which may declare several comma-separated names, into
		/// C++ in place. registerMembers records each name in SourceDeclarationRegistry and lets
		/// instance initializers move into field assignments collected by TypeMapper;
		/// emitStaticDefinitions lets a static field's out-of-class definition come back through
		/// staticDefinition; keepInitializers leaves given initializers on the line. If
		/// ParseDeclaration rejects the line, only the modifier rewrites below are applied.
		/// </summary>
		internal static void ConvertFieldDeclaration(ref string line, string className, bool registerMembers, bool emitStaticDefinitions, bool keepInitializers, out string staticDefinition)
		{
			// Stays empty unless a static field gets an out-of-class definition below, so callers
			// can test its length.
			staticDefinition = "";
			// Modifiers are normalised before parsing, so the parsed prefix already carries the
			// C++ access word and initonly in place of readonly; the last argument gives a field
			// with no access word an explicit private.
			ConvertAccessModifiers(ref line, false, false, true);
			ConvertFieldModifiers(ref line);
			// Keeps the ClassFieldInitialization note to one per declaration even when several
			// names keep their initializers.
			bool notedFieldInitialization = false;

			string type;
			string originalType;
			string arraySpec;
			List<string> names;
			List<string> initializers;
			bool isSimple;
			string rawGenericArgs;
			string genericArgs;
			bool ignored;
			string prefix;
			bool isConst;
			bool isImplicit;
			// names and initializers come back as parallel lists, one entry per declared name; an
			// initializer entry holds that name's own "= value" text or is empty.
			if (ConversionSupport.ParseDeclaration(line, true, out prefix, out originalType, out type, out arraySpec, out names, out isSimple, out initializers, out ignored, out rawGenericArgs, out genericArgs, out isConst, out isImplicit))
			{
				string pointer;
				// Recorded before the line is rebuilt so the terminator can be restored at the end
				// if the per-name branches did not add one.
				bool endsWithSemicolon = StringExtensions.EndsWithChar(line, ';');
				// dynamic has no C++ counterpart; it gets a note and no handle or pointer suffix.
				if (type == "dynamic")
				{
					ConverterWarningsNotes.AddComment(NoteKind.DynamicKeyword);
					pointer = "";
				}
				else
				{
					// pointer is the handle or pointer suffix TypeMapper gives the type, or empty
					// for value types; most later branches test its length.
					pointer = TypeMapper.GetHandleSuffix(type, false);
				}

				// From here the line is rebuilt from its indentation: prefix, literal keyword,
				// type, then each name with its initializer and a separating comma.
				line = StringFunctions.GetLeadingWhitespace(line);
				if (prefix.Length > 0)
				{
					line = line + prefix + " ";
				}

				// A C# const field is written with Keywords.Literal before its type.
				if (isConst)
				{
					line = line + Keywords.Literal + " ";
				}

				bool hasFixedSize = false;
				string sizeSuffix = "";
				bool isPointer = false;
				bool isSmartPointer = false;
				// For native output without vector conversion, ConvertArrayDeclaration decides
				// between a fixed-size C array and a raw pointer and may rewrite the first
				// initializer; other outputs use the array type name from BuildArrayTypeName.
				if (arraySpec.Length > 0)
				{
					if (Target.IsNative && !Options.ConvertArraysToVectors)
					{
						// Only the first initializer is examined, so the fixed size or pointer
						// form worked out from it applies to every name in the declaration.
						string firstInitializer = initializers[0];
						ConvertArrayDeclaration(ref line, arraySpec, type, genericArgs, ref firstInitializer, ref pointer, out hasFixedSize, out sizeSuffix, out isPointer);
						initializers[0] = firstInitializer;
					}
					else
					{
						line = line + TypeMapper.BuildArrayTypeName(type, arraySpec, genericArgs, pointer);
					}
				}
				else if (Options.IsNativeSmartPointerTypeOrDeclaration(pointer))
				{
					// The type goes inside the configured smart-pointer template with dots turned
					// into "::"; names then follow with a plain space.
					line = line + Options.NativeSmartPtrVariable + "<" + type.Replace(".", "::") + genericArgs + ">";
					isSmartPointer = true;
				}
				else
				{
					line = line + type.Replace(".", "::") + genericArgs;
				}

				// Searched in the rebuilt line, so it finds the static keyword that came in
				// through the prefix.
				bool isStaticField = StringFunctions.IndexOfUnqualified(line, Keywords.Static, 0, false, true) > -1;
				for (int i = 0; i < names.Count; i++)
				{
					// A fixed-size array puts its size after the name, giving for example "int
					// values[3]".
					if (hasFixedSize)
					{
						line = line + " " + names[i] + sizeSuffix;
					}
					else if (arraySpec.Length > 0 && !isPointer)
					{
						line = line + TypeMapper.AttachPointerSymbol("^") + names[i];
					}
					else if (isSmartPointer)
					{
						line = line + " " + names[i]; // the smart pointer already holds the type
					}
					else
					{
						line = line + TypeMapper.AttachPointerSymbol(pointer) + names[i];
					}

					// initonly was put in place of readonly by ConvertFieldModifiers, so the
					// rebuilt line shows whether the field is readonly.
					bool isReadOnly = StringFunctions.IndexOfUnqualified(line, Keywords.Initonly, 0, false, true) > -1;
					// Without an initializer, only plain value-type fields (no pointer, array or
					// fixed size) get a default value, and where it goes depends on the options
					// and on whether the field is static or readonly.
					if (initializers[i].Length == 0)
					{
						// no initializer value was given for this field
						if (pointer.Length == 0 && arraySpec.Length == 0 && !hasFixedSize && TypeMapper.IsValueTypeName(type))
						{
							// Readonly fields are excluded because an in-class default would
							// conflict with the value set in the constructor. Static fields are
							// excluded too: a native one gets its default out of the class below.
							if (Options.AllowInClassInitialization && !isReadOnly && !isStaticField)
							{
								// GetDefaultValue may return an empty string, in which case the
								// field is left without an initializer.
								string defaultValue = TypeNames.GetDefaultValue(type, genericArgs);
								if (defaultValue.Length > 0)
								{
									line = line + " = " + defaultValue;
									// The semicolon is added only after the last name, because
									// earlier names are followed by commas.
									if (i == names.Count - 1)
									{
										line = line + ";";
									}
								}
							}
							else if (Target.IsNative)
							{
								// Native output without in-class initialization: a static field's
								// default goes into an out-of-class definition, an instance
								// field's into a field assignment.
								string defaultValue = TypeNames.GetDefaultValue(type, genericArgs);
								if (defaultValue.Length > 0)
								{
									// For a static field "static int count;" in class Counter
									// whose type default is 0, staticDefinition starts as "static
									// int count = 0;" and QualifyMemberDefinition then applies the
									// class name to it.
									if (isStaticField)
									{
										if (emitStaticDefinitions)
										{
											// TrimStart drops the indentation and TrimEnd(';')
											// drops the terminator so " = value;" can be appended
											// once.
											staticDefinition = line.TrimStart().TrimEnd(';') + " = " + defaultValue + ";";
											TypeMapper.QualifyMemberDefinition(ref staticDefinition, names[i], className);
										}
									}
									else if (registerMembers && !isReadOnly)
									{
										// Readonly instance fields are skipped here; other
										// instance fields get "name = default;" registered as a
										// field assignment instead of an in-class initializer.
										TypeMapper.AddFieldAssignment(names[i], names[i] + " = " + defaultValue + ";", isReadOnly, originalType, rawGenericArgs, arraySpec);
									}
								}
							}
						}
					}
					else if (keepInitializers || StringExtensions.EndsWithOrdinal(initializers[i], "=>"))
					{
						// An initializer that ends with "=>" stays on the line, as do all
						// initializers when keepInitializers is set.
						line = line + initializers[i];
					}
					else if (Options.AllowInClassInitialization && !isStaticField)
					{
						// With in-class initialization allowed, a non-static field keeps its
						// initializer where it is.
						line = line + initializers[i];
					}
					else if (Target.IsNative)
					{
						// Native output: a const field, or a static readonly field, whose type
						// FrameworkConversionMethods reports as converted to a C++ type keeps its
						// initializer on the line.
						if ((isConst || isReadOnly && isStaticField) && FrameworkConversionMethods.IsConvertedToCPlusPlusType(type))
						{
							line = line + initializers[i];
						}
						else if (className.Length > 0 && !isStaticField && !isConst)
						{
							// Native instance field inside a known class: the initializer leaves
							// the declaration and, with registerMembers, becomes a field
							// assignment; an initializer text of "= 5;" for name x gives "x = 5;".
							if (i == names.Count - 1)
							{
								line = line + ";";
							}
							if (registerMembers)
							{
								TypeMapper.AddFieldAssignment(names[i], names[i] + " " + initializers[i].Trim(), isReadOnly, originalType, rawGenericArgs, arraySpec);
							}
						}
						else if (!registerMembers)
						{
							// Native static field, or one without a class, when members are not
							// being registered: with emitStaticDefinitions the value goes into
							// staticDefinition, otherwise it stays on the line with a note.
							if (emitStaticDefinitions)
							{
								if (i == names.Count - 1)
								{
									line = line + ";";
								}
								string unusedComment;
								// "foo" gives the main pass a left-hand side so the initializer
								// converts as an assignment; only the text from the first '=' of
								// the result is kept.
								string expression = "foo " + initializers[i].Trim();
								expression = ConversionPasses.RunMainPass(expression, true, true, false, true, out unusedComment, "", "");
								// If the converted text has no '=', no static definition is
								// produced and the declaration keeps no value.
								int equalsIndex = StringExtensions.IndexOfChar(expression, '=');
								if (equalsIndex != -1)
								{
									string assignment = expression.Substring(equalsIndex);
									staticDefinition = line.TrimStart().TrimEnd(';') + " " + assignment.Trim();
									TypeMapper.QualifyMemberDefinition(ref staticDefinition, names[i], className);
								}
							}
							else
							{
								line = line + initializers[i];

								if (!notedFieldInitialization)
								{
									// Set once so later names in the same declaration do not
									// repeat the note.
									ConverterWarningsNotes.AddComment(NoteKind.ClassFieldInitialization);
									notedFieldInitialization = true;
								}
							}
						}
					}
					else if (!isStaticField && !isConst)
					{
						// Non-native instance field: spaces and the terminator are stripped so
						// that " = 0 ;" compares equal to "=0".
						string compactInitializer = initializers[i].Trim().Replace(" ", "").TrimEnd(';');
						if (compactInitializer == "=" + TypeMapper.NullPointer ||
						    compactInitializer == "=0" ||
						    compactInitializer == "=false")
						{
							// initializing to the default value is not needed
							initializers[i] = "";
						}
						else if (className.Length > 0)
						{
							// A non-default value in a class moves into a field assignment; the
							// type details are passed empty on this path.
							if (i == names.Count - 1)
							{
								line = line + ";";
							}
							if (registerMembers)
							{
								TypeMapper.AddFieldAssignment(names[i], names[i] + " " + initializers[i].Trim(), isReadOnly, "", "", "");
							}
						}
						else
						{
							// Outside a class the initializer has nowhere else to go and stays on
							// the line.
							line = line + initializers[i];
						}
					}
					else
					{
						// Non-native static or const fields keep their initializer on the
						// declaration.
						line = line + initializers[i];
					}

					// Names before the last are separated by commas so the declaration keeps its
					// single-statement form.
					if (i < names.Count - 1)
					{
						line = line + ",";
					}

					if (registerMembers)
					{
						// The trailing space keeps "private" from matching inside a longer word.
						bool isPrivate = StringFunctions.IndexOfUnqualified(line, Keywords.Private + " ", 0, false, true) > -1;
						bool isProtected;
						if (isPrivate)
						{
							isProtected = false;
						}
						else
						{
							// "protected internal" was rewritten to "public protected" by
							// ConvertAccessModifiers, so that form counts as protected; a
							// remaining internal keyword rules protected out.
							isProtected = StringFunctions.IndexOfUnqualified(line, Keywords.Protected, 0, false, true) > -1 &&
								StringFunctions.IndexOfUnqualified(line, Keywords.Internal, 0, false, true) == -1;
						}

						// Registers the field with its class, C# type, generic arguments, array
						// spec and original type, together with the const, static, readonly,
						// pointer and protected flags found above.
						SourceDeclarationRegistry.AddVariable(
							names[i],
							true,
							isPrivate,
							className,
							type,
							false,
							0,
							isConst,
							isStaticField,
							isReadOnly,
							rawGenericArgs,
							arraySpec,
							false,
							false,
							false,
							isPointer,
							isProtected,
							false,
							originalType);
					}
					else
					{
						// Without registration the name is looked up as an existing class
						// variable, and if the registry changed its name a rename note is added.
						SymbolInfo symbol = SourceDeclarationRegistry.FindClassVariable(names[i]);
						if (symbol != null && symbol.hasConvertedName)
						{
							TypeMapper.AddRenameNote(names[i], false, symbol.nameConversion);
						}
					}
				}

				// Restores the terminator the source had; a declaration that lacked one stays
				// without it.
				if (endsWithSemicolon && !StringExtensions.EndsWithChar(line, ';'))
				{
					line = line + ";";
				}
			}
		}

		/// <summary>
		/// Types a native array declaration by appending the element type to line. A sized "new
		/// T[...]" initializer accepted by TryExtractArraySize, or a flat brace list, gives a
		/// fixed-size array and its sizeSuffix; anything else becomes a pointer with one '*' per
		/// dimension, and a matching multidimensional new expression is reshaped into pointer form.
		/// Only the pointer outcome sets isPointer and replaces pointer.
		/// </summary>
		static void ConvertArrayDeclaration(ref string line, string arraySpec, string type, string genericArgs, ref string initializer, ref string pointer, out bool hasFixedSize, out string sizeSuffix, out bool isPointer)
		{
			hasFixedSize = false;
			sizeSuffix = "";
			isPointer = false;
			bool usePointer = false;

			// The sized new-expression test runs first, so "= new int[0] { }" is handled there
			// rather than as a brace list.
			if (initializer.Length > 0 && TryExtractArraySize(ref initializer, out sizeSuffix))
			{
				hasFixedSize = true;
				line = line + type.Replace(".", "::") + genericArgs;
			}
			else if (initializer.Length > 0 && StringExtensions.EndsWithChar(initializer.TrimEnd(';', ' '), '}'))
			{
				if (TryConvertArrayInitializer(ref initializer, out sizeSuffix))
				{
					hasFixedSize = true;
					line = line + type.Replace(".", "::") + genericArgs;
				}
				else
				{
					// TryConvertArrayInitializer refuses empty and nested lists, which therefore
					// fall back to the pointer form.
					usePointer = true;
				}
			}
			else
			{
				usePointer = true;
			}

			if (usePointer)
			{
				isPointer = true;
				// Stars count bracket groups plus commas: "[][]" gives 2 groups and 0 commas,
				// "[,]" gives 1 group and 1 comma, both producing "**".
				int rank = StringFunctions.CountBracketGroups(arraySpec, Bracket.Square);
				int commas = StringFunctions.CountOccurrences(arraySpec, ",", false);
				pointer = StringFunctions.Repeat(rank + commas, "*");

				line = line + type.Replace(".", "::") + genericArgs;
				// A one-dimensional "new int[n]" already fits a single pointer; only higher ranks
				// need the initializer reshaped.
				if (rank > 1 || arraySpec.Contains(","))
				{
					if (StringExtensions.StartsWithOrdinal(initializer.TrimStart(), "= " + Keywords.New + " "))
					{
						// Counting "][" joints plus one gives the number of size groups: "new
						// int[3][4]" gives 2.
						int sizeGroups = 1 + StringFunctions.CountOccurrences(initializer, "][", false);
						// The reshaping happens only when the initializer has exactly as many size
						// groups as the declared rank.
						if (rank == sizeGroups)
						{
							int open = StringExtensions.IndexOfChar(initializer, '[');
							if (open == -1)
							{
								// Returning here leaves the line typed and isPointer set but adds
								// no ArrayConvertedToPointer note.
								return;
							}
							// Every size group after the first is cut out, so "[3][4]" becomes
							// "[3]".
							int firstClose = StringFunctions.FindClosingBracket(initializer, open, Bracket.Square);
							if (firstClose > -1)
							{
								int lastClose = StringFunctions.FindEndOfBracketChain(initializer, open, Bracket.Square);
								if (lastClose > -1 && firstClose != lastClose)
								{
									initializer = initializer.Remove(firstClose + 1, lastClose - firstClose);
								}
							}

							// One star fewer than the dimension count goes before the bracket: for
							// rank 2, "new int[3][4]" becomes "new int*[3]", an array of row
							// pointers.
							string stars = StringFunctions.Repeat(rank + commas - 1, "*");
							initializer = initializer.Insert(open, stars);

							// The C# new keyword in the initializer is replaced with
							// Keywords.NewOperator.
							StringFunctions.ReplaceUnqualified(ref initializer, Keywords.New, Keywords.NewOperator, false, false, true);
						}
					}
				}

				ConverterWarningsNotes.AddComment(NoteKind.ArrayConvertedToPointer);
			}
		}

		/// <summary>
		/// Accepts a "= new T[...]" initializer only when its last bracket group is non-empty and
		/// holds nothing but '0', ',' and spaces, so "[0]" and "[,]" qualify while "[5]" does not.
		/// On success sizeSuffix is the whole bracket chain and the initializer keeps only what
		/// followed the brackets, rewritten as " = value;" or emptied.
		/// </summary>
		static bool TryExtractArraySize(ref string initializer, out string sizeSuffix)
		{
			sizeSuffix = "";
			if (StringExtensions.StartsWithOrdinal(initializer.TrimStart(), "= " + Keywords.New + " "))
			{
				int open = StringExtensions.IndexOfChar(initializer, '[');
				// close is the last ']' of a chain such as "[2][0]"; lastOpen is the '[' that
				// opens that final group.
				int close = StringFunctions.FindEndOfBracketChain(initializer, open, Bracket.Square);
				int lastOpen = StringFunctions.FindOpeningBracket(initializer, close, Bracket.Square);
				if (lastOpen > -1)
				{
					string lastSize = StringFunctions.GetBracketContents(initializer, lastOpen, Bracket.Square).Trim();
					if (lastSize.Length > 0 &&
					    !StringFunctions.ContainsCharNotIn(lastSize, ",0 "))
					{
						// sizeSuffix spans from the first '[' to the last ']', so "new int[2][0]"
						// gives "[2][0]".
						sizeSuffix = initializer.Substring(open, 1 + close - open);
						string rest = initializer.Substring(close + 1).Trim();
						string value = rest.TrimEnd(';');

						// " = new int[0];" leaves only ";" after the brackets, which trims to
						// nothing, so the initializer becomes empty.
						if (value.Length > 0)
						{
							initializer = " = " + value.Trim() + ";";
						}
						else
						{
							initializer = "";
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Turns a one-dimensional brace initializer, "= { 1, 2 }" or "= new T[] { 1, 2 }", into
		/// "= { 1, 2 };" for a fixed-size native array, and gives the element count as sizeSuffix,
		/// for example "[2]". Empty and nested lists are left alone and give false.
		/// </summary>
		static bool TryConvertArrayInitializer(ref string initializer, out string sizeSuffix)
		{
			sizeSuffix = "";
			int open = StringExtensions.IndexOfChar(initializer, '{');
			if (open == -1)
			{
				// No '{' at all means this is not a brace initializer.
				return false;
			}
			int close = StringFunctions.FindClosingBracket(initializer, open, Bracket.Curly);
			if (close == -1)
			{
				return false;
			}
			string elements = StringFunctions.GetBracketContents(initializer, open, close).Trim();
			// An empty list gives no element count, and a nested '{' would need more than one
			// dimension.
			if (elements.Length == 0 || StringExtensions.IndexOfChar(elements, '{') > -1)
			{
				return false;
			}
			// The elements are split with SplitOutsideNesting: "1, 2, 3" gives "[3]".
			sizeSuffix = "[" + StringFunctions.SplitOutsideNesting(elements, ',').Length.ToString() + "]";
			initializer = " = { " + elements + " };";
			return true;
		}

		/// <summary>
		/// Rewrites a local variable declaration in place, much like ConvertFieldDeclaration but
		/// without initializer relocation: it may switch the type to auto, adds const or constexpr,
		/// shares ConvertArrayDeclaration for native arrays, and registers each name in
		/// SourceDeclarationRegistry at the given block depth.
		/// </summary>
		internal static void ConvertLocalDeclaration(ref string line, string className, int depth, List<string> lines, int lineIndex)
		{
			string type;
			string originalType;
			string arraySpec;
			List<string> names;
			List<string> initializers;
			bool isSimple;
			string rawGenericArgs;
			string genericArgs;
			bool ignored;
			string prefix;
			bool isConst;
			bool isImplicit;
			if (ConversionSupport.ParseDeclaration(line, false, out prefix, out originalType, out type, out arraySpec, out names, out isSimple, out initializers, out ignored, out rawGenericArgs, out genericArgs, out isConst, out isImplicit))
			{
				bool endsWithSemicolon = StringExtensions.EndsWithChar(line, ';');

				// var support
				bool useAuto = false;
				// With inferred typing on, var becomes auto, and so does an explicit simple
				// non-array native declaration whose type GetVarType classifies as Object.
				if (Options.ConvertToCPlusInferredTyping)
				{
					if (isImplicit)
					{
						useAuto = true;
					}
					else if (isSimple && Target.IsNative && arraySpec.Length == 0 && DataTypeExtension.GetVarType(type) == TypeCategory.Object)
					{
						type = "var";
						useAuto = true;
					}
				}

				string pointer;
				if (type == "dynamic")
				{
					ConverterWarningsNotes.AddComment(NoteKind.DynamicKeyword);
					pointer = "";
				}
				else if (isImplicit && (useAuto || type == "var"))
				{
					pointer = "";
				}
				else
				{
					pointer = TypeMapper.GetHandleSuffix(type, false);
				}

				line = StringFunctions.GetLeadingWhitespace(line);
				if (prefix.Length > 0)
				{
					line = line + prefix + " ";
				}

				// const
				if (isConst && pointer.Length == 0)
				{
					if (Options.UseConstexpr)
					{
						line = line + "constexpr ";
					}
					else
					{
						line = line + Keywords.Const + " ";
					}
				}

				bool hasFixedSize = false;
				string sizeSuffix = "";
				bool isPointer = false;
				bool isSmartPointer = false;
				// auto stands for the whole type, so the array and smart-pointer branches are
				// skipped.
				if (useAuto)
				{
					line = line + "auto";
				}
				else if (arraySpec.Length > 0)
				{
					if (Target.IsNative && !Options.ConvertArraysToVectors)
					{
						string firstInitializer = initializers[0];
						ConvertArrayDeclaration(ref line, arraySpec, type, genericArgs, ref firstInitializer, ref pointer, out hasFixedSize, out sizeSuffix, out isPointer);
						initializers[0] = firstInitializer;
					}
					else
					{
						line = line + TypeMapper.BuildArrayTypeName(type, arraySpec, genericArgs, pointer);
					}
				}
				else if (Options.IsNativeSmartPointerTypeOrDeclaration(pointer))
				{
					line = line + Options.NativeSmartPtrVariable + "<" + type.Replace(".", "::") + genericArgs + ">";
					isSmartPointer = true;
				}
				else
				{
					line = line + type.Replace(".", "::") + genericArgs;
				}

				for (int i = 0; i < names.Count; i++)
				{
					if (hasFixedSize)
					{
						line = line + " " + names[i] + sizeSuffix;
					}
					else if (arraySpec.Length > 0 && !isPointer && !useAuto)
					{
						line = line + TypeMapper.AttachPointerSymbol("^") + names[i];
					}
					else if (isConst && pointer.Length > 0)
					{
						// A const pointer is written as a constant pointer, for example "Foo *
						// const p".
						line = line + " " + pointer + " " + Keywords.Const + " " + names[i];
					}
					else if (isSmartPointer)
					{
						line = line + " " + names[i]; // the smart pointer already holds the type
					}
					else
					{
						line = line + TypeMapper.AttachPointerSymbol(pointer) + names[i];
					}

					// Local initializers are kept exactly as parsed.
					if (initializers[i].Length > 0)
					{
						line = line + initializers[i];
					}

					if (i < names.Count - 1)
					{
						line = line + ",";
					}

					// Registered as a non-member at this block depth; if the registry renamed the
					// variable, a note records it.
					SymbolInfo symbol = SourceDeclarationRegistry.AddVariable(names[i], false, false, className, type, false, depth, isConst, false, false, rawGenericArgs, arraySpec, false, false, false, isPointer, false, false, originalType);
					if (symbol != null && symbol.hasConvertedName)
					{
						TypeMapper.AddRenameNote(names[i], false, symbol.nameConversion);
					}
				}
				// Restores the terminator the source had when the rebuilt line lacks one.
				if (endsWithSemicolon && !StringExtensions.EndsWithChar(line, ';'))
				{
					line = line + ";";
				}
			}
		}

		/// <summary>
		/// Turns a using directive into "using namespace", a namespace alias, a "using" of a type
		/// or a typedef. New aliases are added to namespaceAliases or typeAliases and reported in
		/// alias; an alias already present is not added again and alias stays empty, though the
		/// line is still rewritten. isType comes from CheckIsType.
		/// </summary>
		internal static void ConvertUsingDirective(ref string line, Dictionary<string, string> namespaceAliases, Dictionary<string, string> typeAliases, out string alias, out bool isType)
		{
			alias = "";
			// Every "using " outside literals becomes "using namespace " first, so the alias name
			// below is read after that longer prefix.
			StringFunctions.ReplaceOutsideLiterals(ref line, "using ", "using namespace ", false, false, true);
			int equalsIndex = StringExtensions.IndexOfOrdinal(line, "=");
			bool hasAlias = equalsIndex > -1;

			string aliasName;
			string target;
			if (hasAlias)
			{
				target = line.Substring(equalsIndex + 1).Trim().TrimEnd(';');
				// For "using Col = System.Collections;" target is "System.Collections" and
				// aliasName is "Col": the text before '=' minus "using namespace" and its
				// following space.
				aliasName = line.Substring(0, equalsIndex).Trim().Substring("using namespace".Length + 1).Trim();
			}
			else
			{
				// Without '=', the target is the last qualified identifier on the line.
				target = IdentifierHelper.GetTrailingQualifiedIdentifier(line.TrimEnd(';'));
				aliasName = "";
			}

			CheckIsType(target, out isType);
			if (hasAlias)
			{
				if (isType)
				{
					if (!typeAliases.ContainsKey(aliasName))
					{
						typeAliases.Add(aliasName, target);
						alias = aliasName;
					}
					// When the alias equals the type's own last name, "using Foo = Bar.Foo;"
					// becomes "using Bar::Foo;"; a different alias such as "using F = Bar.Foo;"
					// becomes "typedef Bar::Foo F;".
					if (aliasName == IdentifierHelper.GetTrailingIdentifier(target))
					{
						line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Using + " " + target.Replace(".", "::") + ";";
					}
					else
					{
						line = StringFunctions.GetLeadingWhitespace(line) + "typedef " + target.Replace(".", "::") + " " + aliasName + ";";
					}
				}
				else
				{
					if (!namespaceAliases.ContainsKey(aliasName))
					{
						namespaceAliases.Add(aliasName, target);
						alias = aliasName;
					}
					// A namespace alias becomes "namespace Col = System::Collections;".
					line = StringFunctions.GetLeadingWhitespace(line) + "namespace " + aliasName + " = " + target.Replace(".", "::") + ";";
				}
			}

			// Dots left in a plain directive such as "using namespace System.Text;" become "::".
			line = line.Replace(".", "::");
		}

		/// <summary>
		/// Expands a using statement into declarations, a try block and a finally block that
		/// disposes each resource. The caller writes the footer where the block ends.
		/// </summary>
		/// <summary>
		/// Tells whether the target of a using directive names a type rather than a namespace: a
		/// generic type, a framework type, a known class or a type declared in the source.
		/// </summary>
		static void CheckIsType(string target, out bool isType)
		{
			// The tests are joined with ||, so the first one that matches decides; a name that
			// none of them recognises is treated as a namespace.
			isType = StringExtensions.IndexOfChar(target, '<') > -1 || CSharpSource.IsFrameworkType(target) || CSharpSource.IsKnownClass(target) || SourceDeclarationRegistry.ClassEntryExists(target);
		}

		/// <summary>
		/// Expands "using (...)" into a commented copy of the original line, converted resource
		/// declarations and "try". The footer closes the try block, opens "finally {" and adds one
		/// cleanup per named resource: a null-checked Dispose call on native and CX output, a
		/// delete on the other output. The footer is left without its closing brace. Without '('
		/// both outputs stay empty.
		/// </summary>
		internal static void ConvertUsingBlock(string line, bool addOpeningBrace, out string header, out string footer)
		{
			header = "";
			footer = "";
			int parenIndex = StringExtensions.IndexOfChar(line, '(');
			if (parenIndex > -1)
			{
				ConverterWarningsNotes.AddComment(NoteKind.UsingBlockReplaced);

				header = StringFunctions.NewLine + CodeLineHelper.CommentOut(line);   // the original using statement precedes the conversion

				string indent = StringFunctions.GetLeadingWhitespace(line);

				// Each resource appends its cleanup after this opening, so resources are cleaned
				// up in declaration order.
				footer = StringFunctions.NewLine + indent + "}" +
					StringFunctions.NewLine + indent + Keywords.Finally +
					StringFunctions.NewLine + indent + "{";

				string resources = StringFunctions.GetBracketContents(line, parenIndex, Bracket.Round).Trim();
				// The resource list is split on commas with SplitOutsideNesting so each
				// declaration is handled on its own.
				string[] declarations = StringFunctions.SplitOutsideNesting(resources, ',');

				// Holds the type of the last typed declaration so later "name = value" entries
				// reuse it: "Foo a = x, b = y" splits into "Foo a = x" and "b = y", and the second
				// is emitted as "Foo b = y;".
				string lastType = "";
				string unusedComment;
				for (int i = 0; i < declarations.Length; i++)
				{
					string declaration = declarations[i].Trim();
					string variable = "";
					string typeName = IdentifierHelper.GetLeadingQualifiedIdentifier(declaration);
					// A bare identifier resource needs no declaration; it is only cleaned up.
					if (declaration == typeName)
					{
						variable = typeName;
					}
					else if (StringExtensions.StartsWithOrdinal(declaration.Replace(" ", ""), typeName + "="))
					{
						variable = typeName;
						if (lastType.Length > 0)
						{
							header = header + StringFunctions.NewLine + ConversionPasses.RunMainPass(indent + lastType + " " + declaration + ";", true, true, true, false, out unusedComment, "", "");
						}
						else
						{
							header = header + StringFunctions.NewLine + ConversionPasses.RunMainPass(indent + declaration + ";", true, true, true, false, out unusedComment, "", "");
						}
					}
					else
					{
						string statement;
						if (StringFunctions.StartsWithText(declaration, Keywords.New, false, true))
						{
							// A "new T(...)" resource gets a generated variable: "new Reader(s)"
							// gives "Reader TempReader = new Reader(s);".
							typeName = IdentifierHelper.GetLeadingQualifiedIdentifier(declaration.Substring(Keywords.New.Length));
							variable = "Temp" + StringFunctions.CapitalizeFirst(typeName);
							statement = indent + typeName + " " + variable + " = " + declaration + ";";
						}
						else
						{
							statement = indent + declaration + ";";
							// For a generic type the variable is the first identifier after the
							// closing '>': "List<int> xs = ..." gives variable "xs" and lastType
							// "List<int>".
							if (StringExtensions.StartsWithOrdinal(declaration, typeName + "<"))
							{
								int angleStart = StringExtensions.IndexOfOrdinal(declaration, "<");
								int angleEnd = StringFunctions.FindGenericClose(declaration, angleStart);
								if (angleEnd > -1)
								{
									variable = IdentifierHelper.GetLeadingIdentifier(declaration.Substring(angleEnd + 1));
									lastType = typeName + declaration.Substring(angleStart, 1 + angleEnd - angleStart);
								}
								else
								{
									// Without a matching '>' no variable is found, so this
									// resource gets no cleanup line.
									variable = "";
									lastType = typeName;
								}
							}
							else
							{
								variable = IdentifierHelper.GetLeadingIdentifier(declaration.Substring(typeName.Length));
								lastType = typeName;
							}
						}

						header = header + StringFunctions.NewLine + ConversionPasses.RunMainPass(statement, true, true, true, false, out unusedComment, "", "");
					}

					if (variable.Length > 0)
					{
						if (Target.IsNative || Target.IsCX)
						{
							// The null test uses nullptr or 0 depending on Options.UseNullPtr.
							footer = footer +
								StringFunctions.NewLine + indent + CommonUtilities.Indentation + "if (" + variable + " != " + (Options.UseNullPtr ? "nullptr" : "0") + ")" +
								StringFunctions.NewLine + indent + CommonUtilities.Indentation + "{" +
								StringFunctions.NewLine + indent + CommonUtilities.Indentation + CommonUtilities.Indentation + variable + ".Dispose();" +
								StringFunctions.NewLine + indent + CommonUtilities.Indentation + "}";
						}
						else
						{
							footer = footer + StringFunctions.NewLine + indent + CommonUtilities.Indentation + "delete " + variable + ";";
						}
					}
				}

				// "try" follows all resource declarations so they are in scope for both the body
				// and the finally block.
				header = header + StringFunctions.NewLine + indent + Keywords.Try;

				if (addOpeningBrace)
				{
					header = header + StringFunctions.NewLine + indent + "{";
				}
			}
		}

		/// <summary>
		/// Replaces "lock (obj)" with a commented copy of the line, Monitor::Enter(obj) and "try";
		/// the footer closes the try block and opens a finally block that calls Monitor::Exit(obj),
		/// leaving its closing brace to the caller. The LockBlock note is added in every case;
		/// without '(' the header is only the commented line and the footer stays empty.
		/// </summary>
		internal static void ConvertLockBlock(string line, bool addOpeningBrace, out string header, out string footer)
		{
			footer = "";
			ConverterWarningsNotes.AddComment(NoteKind.LockBlock);
			header = StringFunctions.NewLine + CodeLineHelper.CommentOut(line);

			int parenIndex = StringExtensions.IndexOfChar(line, '(');
			if (parenIndex > -1)
			{
				string indent = StringFunctions.GetLeadingWhitespace(line);
				string lockObject = StringFunctions.GetBracketContents(line, parenIndex, Bracket.Round).Trim();

				// A typeof expression used as the lock object is rewritten the same way
				// ConvertTypeOf rewrites it elsewhere.
				ConvertTypeOf(ref lockObject);

				header = header + StringFunctions.NewLine + indent + "System::Threading::Monitor::Enter(" + lockObject + ");" +
					StringFunctions.NewLine + indent + Keywords.Try;

				if (addOpeningBrace)
				{
					header = header + StringFunctions.NewLine + indent + "{";
				}

				footer = footer +
					StringFunctions.NewLine + indent + "}" +
					StringFunctions.NewLine + indent + Keywords.Finally +
					StringFunctions.NewLine + indent + "{" +
					StringFunctions.NewLine + indent + CommonUtilities.Indentation + "System::Threading::Monitor::Exit(" + lockObject + ");";
			}
		}

		/// <summary>
		/// Scans each '&lt;' outside literals and replaces type argument lists with the result of
		/// TypeNames.ConvertTypeArguments. Shift operators, cast and array templates, the
		/// smart-pointer template and text holding operator characters are left alone.
		/// </summary>
		internal static void ConvertGenericArguments(ref string line)
		{
			int lastGenericStart = -1;
			while ((lastGenericStart = StringFunctions.IndexOfOutsideLiterals(line, '<', lastGenericStart + 1)) > -1)
			{
				// "<<" is a shift; stepping past the first '<' and continuing resumes the search
				// after the second.
				if (line[lastGenericStart + 1] == '<')
				{
					lastGenericStart++;
					continue;
				}
				string prefix = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, lastGenericStart));
				// These prefixes already have C++ template syntax; continuing from just after this
				// '<' still visits lists nested inside them.
				if (prefix == "static_cast" ||
				    prefix == Keywords.Array ||
				    prefix == "dynamic_cast" ||
				    prefix == "safe_cast")
				{
					continue;
				}

				if (Options.UseNativeSmartPtr && prefix == Options.NativeSmartPtrVariable)
				{
					continue;
				}

				int genericEnd = StringFunctions.FindGenericClose(line, lastGenericStart);
				if (genericEnd > -1)
				{
					int length = 1 + genericEnd - lastGenericStart;
					string arguments = line.Substring(lastGenericStart, length);
					// Any of these operator characters marks the text as an expression, so "a < b
					// && c > d" is not treated as a type list.
					if (arguments.IndexOfAny(new char[] { '&', '|', '+', '-', '=', '*', '/' }) == -1)
					{
						string converted = TypeNames.ConvertTypeArguments(arguments);
						StringFunctions.ReplaceRange(ref line, lastGenericStart, length, converted);
					}

					// Scanning resumes after the closing '>' that FindGenericClose found; when no
					// close is found the search simply moves on by one character.
					lastGenericStart = genericEnd;
				}
			}
		}

		/// <summary>
		/// Moves everything from the first '&lt;' onward into genericParameters: "public class
		/// Box&lt;T&gt;" leaves "public class Box" and gives "&lt;T&gt;"; a declaration without
		/// '&lt;' is left as is and gives "".
		/// </summary>
		static void SplitGenericParameters(ref string declaration, out string genericParameters)
		{
			int angleIndex = StringExtensions.IndexOfOrdinal(declaration, "<");
			if (angleIndex == -1)
			{
				genericParameters = "";
				return;
			}
			genericParameters = declaration.Substring(angleIndex).Trim();
			declaration = declaration.Substring(0, angleIndex).TrimEnd();
		}

		/// <summary>
		/// Attribute sections written in front of a type header on the same line. Native output has
		/// no attributes, so they are dropped there with a note; C++/CLI keeps them as written.
		/// </summary>
		static void ConvertAttributes(ref string line)
		{
			if (!Target.IsNative)
			{
				return;
			}
			string indent = StringFunctions.GetLeadingWhitespace(line);
			string header = line.TrimStart();
			// Only attribute sections at the very start are dropped, one note per section; an
			// unclosed '[' stops the loop and stays in the line.
			while (StringExtensions.StartsWithChar(header, '['))
			{
				int close = StringFunctions.FindClosingBracket(header, 0, Bracket.Square);
				if (close == -1)
				{
					break;
				}
				header = header.Substring(close + 1).TrimStart();
				ConverterWarningsNotes.AddComment(NoteKind.AttributeForNativeOutput);
			}
			line = indent + header;
		}

		/// <summary>
		/// Rewrites a class header: the base list is split off, generic parameters are moved out,
		/// "class" becomes "ref class", static, sealed and abstract become trailing keywords, and
		/// the bases are split into baseClass and the interfaces list, which is appended to and
		/// never cleared. Base and interface names are also handed to IncludeFileManager.
		/// </summary>
		internal static void ConvertClassHeader(ref string line, string className, bool isNested, out string baseClass, out bool isStatic, out bool isSealed, out string genericParameters, List<string> interfaces, out string baseList)
		{
			baseClass = "";
			baseList = "";
			if (!Target.IsCX)
			{
				ConvertAttributes(ref line);
			}

			// With a where clause, "class A<T> : B where T : C" gives declaration "class A<T>
			// where T : C" and bases "B".
			int colonIndex = ConvertCSharpToCPlusPlus.CSharpConverter.IndexOfColonForInheritanceListInClassDeclaration(line);
			string declaration;
			string bases;
			if (colonIndex > -1)
			{
				int whereIndex = StringFunctions.IndexOfUnqualified(line, Keywords.Where, colonIndex, false, true);
				if (whereIndex > -1)
				{
					declaration = line.Substring(0, colonIndex).TrimEnd() + " " + line.Substring(whereIndex);
					bases = line.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
				}
				else
				{
					declaration = line.Substring(0, colonIndex).TrimEnd();
					bases = line.Substring(colonIndex + 1).TrimStart();
				}
				// A base written as plain "Form" is widened to the full Windows Forms name when
				// NameMatching.CompareNames accepts the pair.
				if (bases == "Form" && NameMatching.CompareNames("Form", "System.Windows.Forms.Form"))
				{
					bases = "System.Windows.Forms.Form";
				}
			}
			else
			{
				declaration = line;
				bases = "";
			}

			// The generic parameters leave the declaration before the keyword rewrites, so those
			// rewrites see only the modifiers and the name.
			SplitGenericParameters(ref declaration, out genericParameters);
			ConvertAccessModifiers(ref declaration, true, isNested, true);
			RemoveUnsafe(ref declaration);
			// The C# new modifier on a nested class has no counterpart and is removed.
			StringFunctions.ReplaceUnqualified(ref declaration, Keywords.New + " ", "", false, false, true);
			StringFunctions.ReplaceOutsideLiterals(ref declaration, Keywords.Class, Keywords.Ref + " " + Keywords.Class, false, false, true);
			// static is removed here and written back later as "sealed abstract".
			if (StringFunctions.IndexOfUnqualified(declaration, Keywords.Static + " ", 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref declaration, Keywords.Static + " ", "", false, false, true);
				isStatic = true;
			}
			else
			{
				isStatic = false;
			}

			if (colonIndex > -1)
			{
				// On native output a lone IDisposable base is dropped with no base class or
				// interface; IDisposable alongside other bases takes the general path.
				if (Target.IsNative && (bases == "IDisposable" || bases == "System.IDisposable"))
				{
					line = declaration;
				}
				else
				{
					baseList = bases;
					line = declaration;
					string[] baseTypes = StringFunctions.SplitOutsideNesting(bases, ',');
					string firstBase = baseTypes[0].Trim();
					string lookupName;
					// The first base decides the split; a generic one is looked up by its name
					// plus "`", so "IComparer<T>" is checked as "IComparer`".
					int angleIndex = StringFunctions.IndexOfOutsideLiterals(firstBase, '<', 0);
					if (angleIndex > -1)
					{
						firstBase = firstBase.Substring(0, angleIndex).Trim();
						lookupName = firstBase + "`";
					}
					else
					{
						lookupName = firstBase;
					}

					// If the first base is an interface, every base is an interface.
					if (TypeNames.IsInterface(lookupName))
					{
						for (int i = 0; i < baseTypes.Length; i++)
						{
							string interfaceName = baseTypes[i].Trim();
							interfaces.Add(interfaceName);
							Language.IncludeFileManager.AddIncludedType(interfaceName);
						}
					}
					else
					{
						// Otherwise the first base is the base class, kept without its type
						// arguments, and the rest are interfaces with their arguments intact.
						baseClass = firstBase;
						Language.IncludeFileManager.AddIncludedType(baseClass);
						if (baseTypes.Length > 1)
						{
							for (int i = 1; i < baseTypes.Length; i++)
							{
								string interfaceName = baseTypes[i].Trim();
								interfaces.Add(interfaceName);
								Language.IncludeFileManager.AddIncludedType(interfaceName);
							}
						}
					}
				}
			}
			else
			{
				line = declaration;
			}

			bool isAbstract;
			// A static class reports neither abstract nor sealed; both words are added for it
			// below.
			if (isStatic)
			{
				isAbstract = false;
				isSealed = false;
			}
			else
			{
				isAbstract = StringFunctions.IndexOfUnqualified(line, Keywords.Abstract, 0, false, true) > -1;
				isSealed = StringFunctions.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) > -1;
			}

			if (isStatic || isSealed || isAbstract)
			{
				if (isSealed)
				{
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Sealed + " ", "", false, false, true);
				}
				if (isAbstract)
				{
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Abstract + " ", "", false, false, true);
				}
				// The keywords go just before a ':' still in the line, after removing the space in
				// front of it, or else at the end: "public static class Util" ends as "public ref
				// class Util sealed abstract".
				int colon = StringExtensions.IndexOfOrdinal(line, ":");
				if (colon > -1)
				{
					if (line[colon - 1] == ' ')
					{
						line = line.Remove(colon - 1, 1);
						colon--;
					}
					if (isStatic)
					{
						line = line.Insert(colon, " " + Keywords.Sealed + " " + Keywords.Abstract);
					}
					else if (isSealed)
					{
						line = line.Insert(colon, " " + Keywords.Sealed);
					}
					else if (isAbstract)
					{
						line = line.Insert(colon, " " + Keywords.Abstract);
					}
				}
				else if (isStatic)
				{
					line = line + " " + Keywords.Sealed + " " + Keywords.Abstract;
				}
				else if (isSealed)
				{
					line = line + " " + Keywords.Sealed;
				}
				else if (isAbstract)
				{
					line = line + " " + Keywords.Abstract;
				}
			}

			// Dots in qualified names become "::" once all keyword work is done.
			line = line.Replace(".", "::");
		}

		/// <summary>
		/// Rewrites a struct header to "value class", moves generic parameters out and puts every
		/// listed base into interfaces, since no base class is taken for a struct. baseList keeps
		/// the raw base text; unlike class headers, no include types are registered.
		/// </summary>
		internal static void ConvertStructHeader(ref string line, string className, bool isNested, out string genericParameters, List<string> interfaces, out string baseList)
		{
			baseList = "";
			if (!Target.IsCX)
			{
				ConvertAttributes(ref line);
			}

			int colonIndex = ConvertCSharpToCPlusPlus.CSharpConverter.IndexOfColonForInheritanceListInClassDeclaration(line);
			string declaration;
			string bases;
			if (colonIndex > -1)
			{
				int whereIndex = StringFunctions.IndexOfUnqualified(line, Keywords.Where, colonIndex, false, true);
				if (whereIndex > -1)
				{
					declaration = line.Substring(0, colonIndex).TrimEnd() + " " + line.Substring(whereIndex);
					bases = line.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
				}
				else
				{
					declaration = line.Substring(0, colonIndex).TrimEnd();
					bases = line.Substring(colonIndex + 1).TrimStart();
				}
			}
			else
			{
				declaration = line;
				bases = "";
			}

			SplitGenericParameters(ref declaration, out genericParameters);
			ConvertAccessModifiers(ref declaration, true, isNested, true);
			RemoveUnsafe(ref declaration);
			StringFunctions.ReplaceOutsideLiterals(ref declaration, Keywords.Struct, Keywords.Value + " " + Keywords.Class, false, false, true);

			if (colonIndex > -1)
			{
				baseList = bases;
				line = declaration;
				// The first entry and every later one all go to interfaces in their listed order.
				string[] baseTypes = StringFunctions.SplitOutsideNesting(bases, ',');
				interfaces.Add(baseTypes[0].Trim());
				for (int i = 1; i < baseTypes.Length; i++)
				{
					interfaces.Add(baseTypes[i].Trim());
				}
			}
			else
			{
				line = declaration;
			}

			line = line.Replace(".", "::");
		}

		/// <summary>
		/// Rewrites an interface header to "interface class" with normalised modifiers and its
		/// generic parameters moved out; the base list is returned in baseList but not split or
		/// recorded.
		/// </summary>
		internal static void ConvertInterfaceHeader(ref string line, string className, bool isNested, out string genericParameters, out string baseList)
		{
			baseList = "";
			if (!Target.IsCX)
			{
				ConvertAttributes(ref line);
			}

			int colonIndex = ConvertCSharpToCPlusPlus.CSharpConverter.IndexOfColonForInheritanceListInClassDeclaration(line);
			string declaration;
			string bases;
			if (colonIndex > -1)
			{
				int whereIndex = StringFunctions.IndexOfUnqualified(line, Keywords.Where, colonIndex, false, true);
				if (whereIndex > -1)
				{
					declaration = line.Substring(0, colonIndex).TrimEnd() + " " + line.Substring(whereIndex);
					bases = line.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
				}
				else
				{
					declaration = line.Substring(0, colonIndex).TrimEnd();
					bases = line.Substring(colonIndex + 1).TrimStart();
				}
			}
			else
			{
				declaration = line;
				bases = "";
			}

			SplitGenericParameters(ref declaration, out genericParameters);
			ConvertAccessModifiers(ref declaration, true, isNested, true);
			ConvertFieldModifiers(ref declaration);
			RemoveUnsafe(ref declaration);
			StringFunctions.ReplaceOutsideLiterals(ref declaration, Keywords.Interface, Keywords.Interface + " " + Keywords.Class, false, false, true);

			if (colonIndex > -1)
			{
				baseList = bases;
			}
			line = declaration;

			line = line.Replace(".", "::");
		}

		/// <summary>
		/// Converts a comma-separated list of types, such as generic constraints, to output type
		/// names: on the non-native path "string, object" becomes "String, Object", because the
		/// handle that ConvertToCliTypeNames adds is trimmed from each item. Generic arguments are
		/// converted last, over the whole result.
		/// </summary>
		internal static string ConvertTypeList(string types)
		{
			string[] parts = StringFunctions.SplitOutsideNesting(types, ',');
			string first = parts[0].Trim();
			ConvertToCliTypeNames(ref first);
			string result = first.TrimEnd('^');
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				ConvertToCliTypeNames(ref part);
				result = result + ", " + part.TrimEnd('^');
			}
			ConvertGenericArguments(ref result);
			return result;
		}

		/// <summary>
		/// Rewrites "enum" as "enum class" and handles its base type. The base is dropped on native
		/// and CX output unless Options.KeepEnumBaseTypes is set; otherwise it is mapped to its
		/// framework name and kept if GetVarType puts it in the Int, Long, Short or Byte category,
		/// else replaced by int.
		/// </summary>
		internal static void ConvertEnumHeader(ref string line, bool isNested)
		{
			ConvertAccessModifiers(ref line, true, isNested, true);
			ConvertFieldModifiers(ref line);
			StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.Enum, Keywords.Enum + " " + Keywords.Class, false, false, true);
			// The first ':' in the line is taken as the start of the base type.
			int colonIndex = StringExtensions.IndexOfOrdinal(line, ":");
			if (colonIndex > -1)
			{
				if ((Target.IsNative || Target.IsCX) && !Options.KeepEnumBaseTypes)
				{
					line = line.Substring(0, colonIndex).TrimEnd();
					return;
				}

				string baseType = TypeNames.GetFrameworkTypeName(line.Substring(colonIndex + 1).Trim());
				switch (DataTypeExtension.GetVarType(baseType))
				{
					case TypeCategory.Int:
					case TypeCategory.Long:
					case TypeCategory.Short:
					case TypeCategory.Byte:
						break;
					default:
						baseType = "int";
						break;
				}
				// Everything from the colon to the end of the line is replaced, so the line ends
				// with ": " and the chosen base type.
				StringFunctions.ReplaceRange(ref line, colonIndex, line.Length - colonIndex, ": " + baseType);
			}
		}

		/// <summary>
		/// Convenience overload for callers that need only the rewritten line; the parsed pieces
		/// are discarded.
		/// </summary>
		internal static void ConvertEventDeclaration(ref string line, List<string> baseTypes, bool isDeclarationOnly, string className, bool deferExplicitImplementation)
		{
			string name, convertedType, typeName, cppType, genericArgs, arraySpec, explicitInterface;
			bool needsOverride;
			ConvertEventDeclaration(ref line, baseTypes, isDeclarationOnly, className, deferExplicitImplementation, out name, out convertedType, out typeName, out cppType, out genericArgs, out arraySpec, out explicitInterface, out needsOverride);
		}

		/// <summary>
		/// Rewrites an event declaration: modifiers are normalised, the declared type is replaced
		/// by its C++ form, an explicit interface name is reduced to the plain event name, and an
		/// event that implements an interface member is made virtual. The out parameters return the
		/// parsed and converted pieces; with deferExplicitImplementation the explicit interface and
		/// override decisions are returned instead of being written into the line.
		/// </summary>
		internal static void ConvertEventDeclaration(ref string line, List<string> baseTypes, bool isDeclarationOnly, string className, bool deferExplicitImplementation, out string name, out string convertedType, out string typeName, out string cppType, out string genericArgs, out string arraySpec, out string explicitInterface, out bool needsOverride)
		{
			explicitInterface = "";
			needsOverride = false;
			convertedType = "";
			typeName = "";
			cppType = "";
			genericArgs = "";
			arraySpec = "";
			// Access words are added only for full declarations, and the default private only
			// inside a class.
			if (!isDeclarationOnly)
			{
				bool addDefaultAccess = className.Length > 0;
				ConvertAccessModifiers(ref line, false, false, addDefaultAccess);
			}
			ConvertFieldModifiers(ref line);

			int nameIndex;
			bool isExplicit;
			string qualifiedName;
			string declaredType;
			TypeNames.ParseVariable(line, out name, out nameIndex, out isExplicit, out qualifiedName, out declaredType);

			if (declaredType.Length > 0)
			{
				CodeLineHelper.SplitAngleTypeParameters(declaredType, out typeName, out genericArgs, out arraySpec);
				cppType = TypeNames.GetFrameworkTypeName(typeName).Replace(".", "::");
				string pointer = TypeMapper.GetHandleSuffix(cppType, false);
				if (arraySpec.Length > 0)
				{
					convertedType = TypeMapper.BuildArrayTypeName(cppType, arraySpec, genericArgs, pointer) + TypeMapper.AttachPointerSymbol("^");
				}
				else
				{
					convertedType = cppType + genericArgs + TypeMapper.AttachPointerSymbol(pointer);
				}
				// The declared type followed by a space is swapped for the converted type, so the
				// name that follows keeps its position.
				StringFunctions.ReplaceUnqualified(ref line, declaredType + " ", convertedType, false, false, true);
				ConvertGenericArguments(ref line);
			}

			bool hasBaseMember = false;
			// Explicit implementation "event EventHandler IFoo.Changed;" is reduced to the name
			// Changed; when not deferred it ends with " sealed = IFoo::Changed;".
			if (isExplicit)
			{
				hasBaseMember = true;
				StringFunctions.ReplaceOutsideLiterals(ref line, qualifiedName, name, false, false, true);
				if (deferExplicitImplementation)
				{
					explicitInterface = qualifiedName.Replace(".", "::");
				}
				else
				{
					line = line.TrimEnd(';');
					if (StringFunctions.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) == -1)
					{
						line = line + " " + Keywords.Sealed;
					}
					line = line + " = " + qualifiedName.Replace(".", "::") + ";";
				}
			}
			else
			{
				// Implicit implementation: each base is checked in turn against interfaces from
				// the source, the C# library table and the Visual Basic library table for a member
				// of this name, and the first match ends the search. Generic bases are matched by
				// the name before '<'.
				foreach (string baseType in baseTypes)
				{
					int angleIndex = StringFunctions.IndexOfOutsideLiterals(baseType, '<', 0);
					string baseName;
					if (angleIndex > -1)
					{
						baseName = baseType.Substring(0, angleIndex).Trim();
					}
					else
					{
						baseName = baseType;
					}
					string memberType = "";
					if (SourceDeclarationRegistry.IsInterface(baseName))
					{
						if (!SourceDeclarationRegistry.FindInterfaceMember(baseName, name, out memberType, false))
						{
							continue;
						}
						hasBaseMember = true;
						break;
					}
					if (LibraryTypeTables.CSharpTypes.IsInterface(baseName))
					{
						if (!LibraryTypeTables.CSharpTypes.HasPropertyFieldOrEvent(baseName, name, out memberType, false))
						{
							continue;
						}
						hasBaseMember = true;
						break;
					}
					if (LibraryTypeTables.VisualBasicTypes.IsInterface(baseName) && LibraryTypeTables.VisualBasicTypes.HasPropertyFieldOrEvent(baseName, name, out memberType, false))
					{
						hasBaseMember = true;
						break;
					}
				}
			}

			if (hasBaseMember)
			{
				if (deferExplicitImplementation)
				{
					// When deferred, the caller learns of the needed override and the line gets no
					// virtual keyword.
					needsOverride = true;
					return;
				}
				if (StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) == -1)
				{
					line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Virtual + " " + line.Trim();
				}
			}
		}

		/// <summary>
		/// Rewrites a method, constructor, operator, property or indexer header. Steps run in
		/// order: generic parameters and constraints are taken out, Dispose and finalizers are
		/// special-cased, override gains virtual, access is defaulted, indexers are recast, the
		/// header is rebuilt from its parts and ConvertParameterList, then sealed, override and new
		/// are placed, interface implementations are detected and constructor initializers
		/// converted. Constraint lines are appended to output before the header; blockKind tells
		/// the caller what kind of body follows and header carries property details.
		/// </summary>
		internal static void ConvertMethodHeader(ref string line, List<string> lines, int lineIndex, out BlockKind blockKind, string className, bool isInterface, bool isAbstract, bool isDeclarationOnly, string baseClass, StringBuilder output, out MemberHeader header, bool registerParameters, List<string> genericTypeParameters, List<string> baseTypes, out string constraints, out bool isExtension, bool isDelegateType, out bool implementsBaseMember, out string implicitOperandName, bool isStatic, bool omitVirtualForNative, out bool returnsString, out bool callsSameClassConstructor, out string constructorInitializer)
		{
			header = new MemberHeader();
			isExtension = false;
			implementsBaseMember = false;
			implicitOperandName = "";
			returnsString = false;
			callsSameClassConstructor = false;
			constructorInitializer = "";
			// Spaces before '(' are removed first so that name and parenthesis tests below see
			// "Name(".
			CodeLineHelper.RemoveSpaceBeforeParenthesis(ref line);
			bool isConstructor = false;
			int parameterCount = 0;
			string genericParameters = "";
			constraints = "";
			// The parenthesis after the member name; -1 means a property without a parameter list.
			int parenIndex = ConvertCSharpToCPlusPlus.CSharpConverter.GetBaseMethodCallNameLParen(line);
			List<string> parameterTypeNames = new List<string>();

			int angleStart;
			int angleEnd;
			if (parenIndex == -1)
			{
				// Finds the last '>' before that parenthesis, or in the whole line for properties,
				// and its matching '<'.
				angleEnd = StringFunctions.LastIndexOfOutsideLiterals(line, '>', line.Length - 1);
			}
			else
			{
				angleEnd = StringFunctions.LastIndexOfOutsideLiterals(line, '>', parenIndex);
			}
			if (angleEnd > -1)
			{
				angleStart = StringFunctions.FindOpeningBracket(line, angleEnd, Bracket.Angle);
			}
			else
			{
				angleStart = -1;
			}

			string explicitGenericArgs = "";
			if (angleStart > -1)
			{
				int closeAngle = StringFunctions.FindGenericClose(line, angleStart);
				if (closeAngle > -1)
				{
					// A list ending the line or directly before '(' (one character gap allowed)
					// holds the generic parameters: "T Get<T>(int i)" gives "<T>" and leaves "T
					// Get(int i)".
					if (parenIndex == -1 && closeAngle == line.Length - 1 || parenIndex > -1 && (closeAngle == parenIndex - 1 || closeAngle == parenIndex - 2))
					{
						genericParameters = line.Substring(angleStart, 1 + closeAngle - angleStart);
						if (closeAngle != line.Length - 1)
						{
							line = line.Substring(0, angleStart) + line.Substring(closeAngle + 1);
						}
						else
						{
							line = line.Substring(0, angleStart);
						}
						constraints = ConversionSupport.ConvertGenericParameterList(genericParameters, genericTypeParameters);
						// A where clause is cut from the line and joined to constraints, with
						// class constraints written as "ref class" and struct constraints as
						// "value class".
						int whereIndex = StringFunctions.IndexOfUnqualified(line, Keywords.Where, 0, false, true);
						if (whereIndex > -1)
						{
							string whereClause = " " + line.Substring(whereIndex).TrimEnd(';');
							ConvertGenericArguments(ref whereClause);
							StringFunctions.ReplaceOutsideLiterals(ref whereClause, Keywords.Class, "ref class", false, false, true);
							StringFunctions.ReplaceOutsideLiterals(ref whereClause, Keywords.Struct, "value class", false, false, true);
							constraints = constraints + whereClause;
							line = line.Substring(0, whereIndex).TrimEnd();
						}
					}
					else if (closeAngle + 1 < line.Length && line[closeAngle + 1] != ' ')
					{
						// A list followed by '.' belongs to an explicit interface name:
						// "IFoo<int>.Bar(" keeps "<int>" in explicitGenericArgs and leaves
						// "IFoo.Bar(" for the name handling below.
						if (StringFunctions.NextNonWhitespaceChar(line, closeAngle + 1) == '.')
						{
							explicitGenericArgs = line.Substring(angleStart, 1 + closeAngle - angleStart);
							line = line.Substring(0, angleStart) + line.Substring(closeAngle + 1);
						}
						else
						{
							// Otherwise a space is inserted after the '>', so "List<int>Items"
							// becomes "List<int> Items".
							line = line.Insert(closeAngle + 1, " ");
						}
					}
				}
			}

			// The first generic list in the line, if not at its start, also gets a space after its
			// closing '>' so the name that follows stays a separate word.
			if (StringExtensions.IndexOfOrdinal(line, "<") > 0)
			{
				int start = StringExtensions.IndexOfOrdinal(line, "<");
				int end = StringFunctions.FindGenericClose(line, start);
				if (end > -1 && end + 1 < line.Length && line[end + 1] != ' ')
				{
					line = line.Insert(end + 1, " ");
				}
			}

			if (StringFunctions.IndexOfOutsideLiterals(line, "Dispose", 0, false, true) > -1)
			{
				string compact = line.Trim().Replace(" ", "");
				// A parameterless Dispose, plain or explicit for IDisposable, becomes the
				// destructor "public ~ClassName()" and the method returns straight away as a
				// method block.
				if (StringExtensions.EndsWithOrdinal(compact, "voidDispose()") || StringExtensions.EndsWithOrdinal(compact, "voidIDisposable.Dispose()") || StringExtensions.EndsWithOrdinal(compact, "voidSystem.IDisposable.Dispose()"))
				{
					if (className.Length > 0)
					{
						line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Public + " ~" + className + "()";
					}
					else
					{
						ConverterWarningsNotes.AddComment(NoteKind.DestructorOutsideOfClass);
						line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Public + " ~ <class name>()";
					}
					blockKind = BlockKind.MethodBlock;
					return;
				}
				// Dispose(bool) is renamed to TypeMapper.DisposeMethodName and made private;
				// "protected internal" is replaced before "protected" and "internal" on their own
				// so the pair becomes a single private.
				if (StringExtensions.IndexOfOrdinal(compact, "Dispose(bool", 0) > -1 || StringExtensions.IndexOfOrdinal(compact, "Dispose(Boolean", 0) > -1 || StringExtensions.IndexOfOrdinal(compact, "Dispose(System.Boolean", 0) > -1)
				{
					StringFunctions.ReplaceUnqualified(ref line, "Dispose", TypeMapper.DisposeMethodName, false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Public, Keywords.Private, false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Protected + " " + Keywords.Internal, Keywords.Private, false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Protected, Keywords.Private, false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Internal, Keywords.Private, false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Override + " ", "", false, false, true);
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Virtual + " ", "", false, false, true);
				}
			}

			// override without virtual becomes "virtual override", except with
			// omitVirtualForNative on native output when Options.UseOverrideAndFinal is off.
			if (StringFunctions.IndexOfUnqualified(line, Keywords.Override, 0, false, true) > -1 && StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) == -1)
			{
				if (!omitVirtualForNative || !Target.IsNative || Options.UseOverrideAndFinal)
				{
					StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.Override, Keywords.Virtual + " " + Keywords.Override, false, false, true);
				}
			}

			if (!isDeclarationOnly)
			{
				bool internalToPrivate = false;
				bool addDefaultAccess;
				// When the line has no access word, the branches decide whether
				// ConvertAccessModifiers should add private.
				if (ConvertCSharpToCPlusPlus.CSharpConverter.GetVisibilityIfExists(line).Length == 0)
				{
					// A static member whose line mentions main keeps no access word.
					if (StringFunctions.IndexOfUnqualified(line, "main", 0, false, false) > -1 && isStatic)
					{
						addDefaultAccess = false;
					}
					else if (isDelegateType)
					{
						addDefaultAccess = true;
						// A delegate type outside any class has internal turned into private.
						if (className.Length == 0)
						{
							internalToPrivate = true;
						}
					}
					else if (className.Length > 0)
					{
						int nameIndex = StringFunctions.IndexOfOutsideLiterals(line, className, 0, false, true);
						// The class name before the parenthesis marks a constructor or finalizer;
						// a static constructor gets no access word.
						if (nameIndex > -1 && nameIndex < parenIndex)
						{
							if (isStatic)
							{
								addDefaultAccess = false;
							}
							else
							{
								if (StringExtensions.StartsWithChar(line.Trim(), '~'))
								{
									// A finalizer becomes the C++/CLI "private protected !Name()"
									// form, or on other output "private void Finalize()" with a
									// note.
									if (Target.IsCLI)
									{
										StringFunctions.ReplaceOutsideLiterals(ref line, "~", Keywords.Private + " " + Keywords.Protected + " !", false, false, true);
									}
									else
									{
										ConverterWarningsNotes.AddComment(NoteKind.Finalizer);
										line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Private + " " + Keywords.Void + " Finalize()";
									}
									int disposeLine;
									int braceLine;
									// If the class has a Dispose(bool) method and the finalizer
									// body lacks "this.Dispose(false);", a call to the renamed
									// method with false is inserted on the line after the body's
									// opening brace; the header then returns as a method block.
									if (TypeMapper.HasDisposeBoolMethod && !BlockLineHelper.FindLineInBlock(lines, "this.Dispose(false);", lineIndex, true, false, out disposeLine, "", false) && BlockLineHelper.FindLineInBlock(lines, "{", lineIndex, true, false, out braceLine, "", false))
									{
										lines.Insert(braceLine + 1, StringFunctions.GetLeadingWhitespace(line) + CommonUtilities.Indentation + Keywords.This + "->" + TypeMapper.DisposeMethodName + "(false);");
									}
									blockKind = BlockKind.MethodBlock;
									return;
								}
								addDefaultAccess = true;
							}
						}
						else
						{
							addDefaultAccess = true;
						}
					}
					else
					{
						addDefaultAccess = false;
					}
				}
				else
				{
					addDefaultAccess = false;
				}
				ConvertAccessModifiers(ref line, isDelegateType, internalToPrivate, addDefaultAccess);
			}

			RemoveUnsafe(ref line);
			string indentation = StringFunctions.GetLeadingWhitespace(line);
			List<string> parameterTypes = new List<string>();
			bool isIndexer;
			// "public int this[int i]" becomes "public int default(int i)": brackets turn into
			// parentheses and this into default, so the parenthesis-based parsing below treats the
			// indexer like a method named default.
			if (StringFunctions.IndexOfOutsideLiterals(line, Keywords.This + "[", 0, false, true) > -1 || StringFunctions.IndexOfOutsideLiterals(line, Keywords.This + " [", 0, false, true) > -1)
			{
				isIndexer = true;
				line = line.Replace("[", "(");
				line = line.Replace("]", ")");
				StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.This, Keywords.Default, false, false, true);
			}
			else
			{
				isIndexer = false;
			}

			if (isInterface)
			{
				// abstract is removed from interface members here and added back as a trailing
				// keyword or accessor suffix.
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Abstract, "", false, false, true);
				StringFunctions.CollapseSpaces(ref line);
			}

			bool isOperator = false;
			string returnType = "";
			bool returnTypeIsGeneric = false;
			bool isConversionOperator = false;
			string name;
			int paren = ConvertCSharpToCPlusPlus.CSharpConverter.GetBaseMethodCallNameLParen(line);
			// Interface accessor declarations each get a trailing " abstract".
			string abstractSuffix = isInterface ? " " + Keywords.Abstract : "";
			if (paren > -1)
			{
				string beforeParen = line.Substring(0, paren).Trim();
				// The member name is the last word before the parenthesis; the rest is modifiers
				// and return type.
				name = StringFunctions.LastWord(beforeParen);
				bool isOrphanConstructor = false;
				int wordCount = StringFunctions.SplitOutsideNesting(beforeParen, ' ').Length;
				// Outside a class, one word before the parenthesis, or two words where the line
				// has an access word or a static keyword before the parenthesis, is taken as a
				// constructor with no enclosing class.
				if (className.Length == 0 && wordCount <= 2)
				{
					if (wordCount == 2)
					{
						int staticIndex = StringFunctions.IndexOfUnqualified(line, Keywords.Static, 0, false, true);
						if (ConvertCSharpToCPlusPlus.CSharpConverter.HasAccessModifier(line) || staticIndex > -1 && staticIndex < paren)
						{
							isOrphanConstructor = true;
						}
					}
					else if (wordCount == 1)
					{
						isOrphanConstructor = true;
					}
					if (isOrphanConstructor)
					{
						ConverterWarningsNotes.AddComment(NoteKind.ConstructorOutsideOfClass);
					}
				}

				if (name == className || isOrphanConstructor)
				{
					// A name equal to the class name is a constructor unless the line holds the
					// operator keyword.
					if (StringFunctions.IndexOfUnqualified(line, Keywords.Operator, 0, false, true) == -1)
					{
						isConstructor = true;
						int closeParen = StringFunctions.FindClosingBracket(line, paren, Bracket.Round);
						if (closeParen > -1)
						{
							int colonIndex = StringExtensions.IndexOfOrdinal(line, ":", closeParen);
							if (colonIndex > -1)
							{
								// Text after ':' following the closing parenthesis is the
								// initializer: "Foo(int x) : base(x)" leaves "Foo(int x)" and
								// gives "base(x)".
								constructorInitializer = line.Substring(colonIndex + 1).Trim();
								line = line.Substring(0, colonIndex);
							}
						}
						if (isStatic)
						{
							if (Target.IsNative || Target.IsCX)
							{
								ConverterWarningsNotes.AddComment(NoteKind.StaticConstructor);
							}
						}
					}
				}

				string modifiers = beforeParen.Substring(0, beforeParen.Length - name.Length).Trim();
				string accessPart;
				// For "public static implicit operator int(Money m)" the name is "int", which
				// becomes the return type, and implicit is dropped from the access part; explicit
				// stays in it.
				if (StringFunctions.EndsWithText(modifiers, Keywords.Operator, false, true))
				{
					isOperator = true;
					modifiers = modifiers.Substring(0, modifiers.Length - Keywords.Operator.Length).Trim();
					if (StringExtensions.IndexOfOrdinal(modifiers, Keywords.Implicit) > -1)
					{
						returnType = name;
						StringFunctions.ReplaceOutsideLiterals(ref modifiers, " " + Keywords.Implicit, "", false, false, true);
						accessPart = modifiers;
						isConversionOperator = true;
					}
					else if (StringExtensions.IndexOfOrdinal(modifiers, Keywords.Explicit) > -1)
					{
						returnType = name;
						accessPart = modifiers;
						isConversionOperator = true;
					}
					else
					{
						// Other operators take their return type from the end of the modifiers:
						// "public static Money operator +" gives return type "Money" and access
						// part "public static".
						returnType = BlockLineHelper.SimplifyTypeName(modifiers);
						accessPart = modifiers.Substring(0, modifiers.Length - returnType.Length).Trim();
						ConvertGenericArguments(ref returnType);
						if (name == Keywords.True)
						{
							ConverterWarningsNotes.AddComment(NoteKind.NoEquivalentToOverloadingTrueOperator);
						}
						else if (name == Keywords.False)
						{
							ConverterWarningsNotes.AddComment(NoteKind.NoEquivalentToOverloadingFalseOperator);
						}
					}
				}
				else if (isConstructor)
				{
					returnType = "";
					accessPart = modifiers.Trim();
				}
				else
				{
					// returnTypeIsGeneric is read before ConvertGenericArguments changes the text;
					// it adds the "`" marker in the interface lookup later.
					returnType = BlockLineHelper.SimplifyTypeName(modifiers);
					returnTypeIsGeneric = returnType.Contains("<");
					accessPart = modifiers.Substring(0, modifiers.Length - returnType.Length).Trim();
					ConvertGenericArguments(ref returnType);
				}

				// Full declarations with no access word get private.
				if (accessPart.Length == 0 && !isDeclarationOnly)
				{
					accessPart = Keywords.Private;
				}
				string accessPrefix = accessPart.Length > 0 ? accessPart + " " : "";

				string parameters = "";
				string parameterText = StringFunctions.GetBracketContents(line, paren, Bracket.Round).Trim();
				if (parameterText.Length > 0)
				{
					// An extension method's "this " prefix is stripped from the parameters and
					// reported through isExtension.
					isExtension = StringExtensions.StartsWithOrdinal(parameterText, Keywords.This + " ");
					if (isExtension)
					{
						parameterText = parameterText.Substring(Keywords.This.Length + 1);
					}
					// An operator named after its own class converts into the enclosing type;
					// native output gets a note about the direction C++ cast operators need.
					bool convertsFromEnclosingType = isOperator && className == name;
					if (convertsFromEnclosingType && Target.IsNative)
					{
						ConverterWarningsNotes.AddComment(NoteKind.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType);
					}
					ConvertParameterList(parameterText, out parameters, out parameterCount, isOperator, convertsFromEnclosingType, ref implicitOperandName, isInterface, isAbstract, isDeclarationOnly, parameterTypes, parameterTypeNames, registerParameters, className);
				}

				if (isConstructor)
				{
					blockKind = BlockKind.MethodBlock;
					// Constraints go to output on their own line before the header is returned.
					if (constraints.Length > 0)
					{
						output.Append(StringFunctions.NewLine + indentation + constraints);
					}
					line = indentation + accessPrefix + name + "(" + parameters + ")";
				}
				else if (returnType == Keywords.Void)
				{
					blockKind = BlockKind.MethodBlock;
					if (constraints.Length > 0)
					{
						output.Append(StringFunctions.NewLine + indentation + constraints);
					}
					line = indentation + accessPrefix + Keywords.Void + " " + name + "(" + parameters + ")";
					// Interface members become "virtual ... abstract"; interface and
					// declaration-only headers end with ';' since they have no body.
					if (isInterface)
					{
						if (StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) == -1)
						{
							line = indentation + Keywords.Virtual + " " + line.Trim();
						}
						line = line + " " + Keywords.Abstract;
					}
					if (isInterface || isDeclarationOnly)
					{
						line = line + ";";
					}
				}
				else
				{
					string baseType;
					string genericArgs;
					string arraySpec;
					CodeLineHelper.SplitAngleTypeParameters(returnType, out baseType, out genericArgs, out arraySpec);
					// returnsString holds only for a plain string return, without generic
					// arguments or an array spec.
					returnsString = arraySpec.Length == 0 && genericArgs.Length == 0 && DataTypeExtension.GetVarType(baseType) == TypeCategory.String;
					string cppType = TypeNames.GetFrameworkTypeName(baseType);
					string pointer = TypeMapper.GetHandleSuffix(cppType, false);
					string typeName;
					string typeWithPointer;
					string compactType;
					// typeName is the bare type, typeWithPointer the type with its handle attached
					// for declarations, and compactType the type with the handle directly after it
					// for unnamed parameters.
					if (arraySpec.Length > 0)
					{
						string arrayType = TypeMapper.BuildArrayTypeName(cppType, arraySpec, genericArgs, pointer);
						typeName = arrayType;
						typeWithPointer = arrayType + TypeMapper.AttachPointerSymbol("^");
						compactType = arrayType + "^";
					}
					else
					{
						string fullType = cppType + genericArgs;
						if (Options.IsNativeSmartPointerTypeOrDeclaration(pointer))
						{
							// For smart pointers typeName stops before the closing '>', which
							// typeWithPointer then supplies with a trailing space.
							typeName = Options.NativeSmartPtrVariable + "<" + fullType.Replace(".", "::");
							typeWithPointer = typeName + "> ";
							compactType = typeWithPointer.TrimEnd();
						}
						else
						{
							typeName = fullType.Replace(".", "::");
							typeWithPointer = fullType.Replace(".", "::") + TypeMapper.AttachPointerSymbol(pointer);
							compactType = fullType.Replace(".", "::") + pointer;
						}
					}

					if (isOperator)
					{
						blockKind = BlockKind.OperatorBlock;
						if (constraints.Length > 0)
						{
							output.Append(StringFunctions.NewLine + indentation + constraints);
						}
						// A conversion operator is written as "operator" plus the target type and
						// its handle, with no separate return type.
						if (isConversionOperator)
						{
							string namePointer = TypeMapper.GetHandleSuffix(name, false);
							line = indentation + accessPrefix + Keywords.Operator + " " + name + namePointer + "(" + parameters + ")";
						}
						else
						{
							line = indentation + accessPrefix + typeWithPointer + Keywords.Operator + " " + name + "(" + parameters + ")";
						}
					}
					else if (isIndexer)
					{
						blockKind = BlockKind.PropertyBlock;
						// Abstract or declaration-only indexers turn the accessor braces from the
						// same line into get and set declarations taking the index parameters, the
						// setter adding the value parameter, named only with
						// KeepPureVirtualParameterNames.
						if (isInterface || isAbstract || isDeclarationOnly)
						{
							int braceIndex = StringExtensions.IndexOfOrdinal(line, "{");
							string accessors = line.Substring(braceIndex);
							line = line.Substring(0, braceIndex).TrimEnd(' ');
							bool isReadOnly;
							bool isWriteOnly;
							ConvertCSharpToCPlusPlus.CSharpConverter.CheckAutoPropertyAccessors(accessors, out isReadOnly, out isWriteOnly);
							bool hasGetter = !isWriteOnly;
							bool hasSetter = !isReadOnly;
							string accessorBlock;
							if (hasGetter && hasSetter)
							{
								if (Options.KeepPureVirtualParameterNames)
								{
									accessorBlock = "{" + typeWithPointer + Keywords.Get + "(" + parameters + ")" + abstractSuffix + "; " + Keywords.Void + " " + Keywords.Set + "(" + parameters + ", " + typeWithPointer.Replace(".", "::") + Keywords.Value + ")" + abstractSuffix + ";}";
								}
								else
								{
									accessorBlock = "{" + typeWithPointer + Keywords.Get + "(" + parameters + ")" + abstractSuffix + "; " + Keywords.Void + " " + Keywords.Set + "(" + parameters + ", " + compactType.Replace(".", "::") + ")" + abstractSuffix + ";}";
								}
							}
							else if (hasGetter)
							{
								accessorBlock = "{" + typeWithPointer + Keywords.Get + "(" + parameters + ")" + abstractSuffix + ";}";
							}
							else if (hasSetter)
							{
								if (Options.KeepPureVirtualParameterNames)
								{
									accessorBlock = "{" + Keywords.Void + " " + Keywords.Set + "(" + parameters + ", " + typeWithPointer.Replace(".", "::") + Keywords.Value + ")" + abstractSuffix + ";}";
								}
								else
								{
									accessorBlock = "{" + Keywords.Void + " " + Keywords.Set + "(" + parameters + ", " + compactType.Replace(".", "::") + ")" + abstractSuffix + ";}";
								}
							}
							else
							{
								accessorBlock = "";
							}

							// Index types with their handle suffixes fill the brackets: "property
							// int default[int]".
							string indexTypes = "";
							for (int i = 0; i < parameterTypes.Count; i++)
							{
								if (i > 0)
								{
									indexTypes += ", ";
								}
								indexTypes += parameterTypes[i];
								indexTypes += TypeMapper.GetHandleSuffix(parameterTypes[i], false);
							}
							if (constraints.Length > 0)
							{
								output.Append(StringFunctions.NewLine + indentation + constraints);
							}
							line = indentation + accessPrefix + (isInterface ? Keywords.Virtual + " " : "") + Keywords.Property + " " + typeWithPointer + Keywords.Default + "[" + indexTypes + "]" + accessorBlock;
						}
						else
						{
							bool hasGetter;
							bool hasSetter;
							int getterLine;
							int setterLine;
							ConvertCSharpToCPlusPlus.CSharpConverter.FindPropertyAccessorLines(lines, lineIndex, out hasGetter, out hasSetter, out getterLine, out setterLine);
							string indexTypes = "";
							for (int i = 0; i < parameterTypes.Count; i++)
							{
								if (i > 0)
								{
									indexTypes += ", ";
								}
								indexTypes += parameterTypes[i];
								indexTypes += TypeMapper.GetHandleSuffix(parameterTypes[i], false);
							}
							if (constraints.Length > 0)
							{
								output.Append(StringFunctions.NewLine + indentation + constraints);
							}
							string indexerName;
							// An explicit interface indexer such as "IList.default" is named
							// "default_IList".
							if (StringExtensions.EndsWithOrdinal(name, ".default"))
							{
								int dotIndex = StringExtensions.LastIndexOfChar(name, '.');
								indexerName = Keywords.Default + "_" + name.Substring(0, dotIndex);
							}
							else
							{
								indexerName = Keywords.Default;
							}
							line = indentation + accessPrefix + Keywords.Property + " " + typeWithPointer + indexerName + "[" + indexTypes + "]";
							// The type and index parameters are passed back through header so the
							// accessor bodies can be built elsewhere.
							header.TypeName = typeName;
							header.PointerSymbol = pointer;
							header.IndexerParameters = parameters;
						}
					}
					else
					{
						blockKind = BlockKind.MethodBlock;
						if (constraints.Length > 0)
						{
							output.Append(StringFunctions.NewLine + indentation + constraints);
						}
						line = indentation + accessPrefix + typeWithPointer + name + "(" + parameters + ")";
						if (isInterface)
						{
							if (StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) == -1)
							{
								line = indentation + Keywords.Virtual + " " + line.Trim();
							}
							line = line + " " + Keywords.Abstract;
						}
						if (isInterface || isDeclarationOnly)
						{
							line = line + ";";
						}
					}
				}
			}
			else
			{
				blockKind = BlockKind.PropertyBlock;
				string accessors = "";
				// A property: for interface, abstract or declaration-only members the accessor
				// text starting at '{' is split off the line first.
				if (isInterface || isAbstract || isDeclarationOnly)
				{
					int braceIndex = StringExtensions.IndexOfOrdinal(line, "{");
					accessors = line.Substring(braceIndex);
					line = line.Substring(0, braceIndex).TrimEnd(' ');
				}
				// The name may be qualified, "IFoo.Count", for an explicit interface property.
				name = IdentifierHelper.GetTrailingQualifiedIdentifier(line);
				string declaration = line.Substring(0, line.Length - name.Length).Trim();
				returnType = BlockLineHelper.SimplifyTypeName(declaration);
				returnTypeIsGeneric = returnType.Contains("<");
				string accessPart = declaration.Substring(0, declaration.Length - returnType.Length).Trim();
				ConvertGenericArguments(ref returnType);
				if (accessPart.Length == 0 && !isDeclarationOnly)
				{
					accessPart = Keywords.Private;
				}
				string accessPrefix = accessPart.Length > 0 ? accessPart + " " : "";

				string baseType;
				string genericArgs;
				string arraySpec;
				CodeLineHelper.SplitAngleTypeParameters(returnType, out baseType, out genericArgs, out arraySpec);
				returnsString = arraySpec.Length == 0 && genericArgs.Length == 0 && DataTypeExtension.GetVarType(baseType) == TypeCategory.String;
				string cppType = TypeNames.GetFrameworkTypeName(baseType);
				string pointer = TypeMapper.GetHandleSuffix(cppType, false);
				bool isSmartPointer = false;
				string typeName;
				string pointerPart;
				string typeWithPointer;
				string arrayType;
				if (arraySpec.Length > 0)
				{
					arrayType = TypeMapper.BuildArrayTypeName(cppType, arraySpec, genericArgs, pointer);
					typeName = arrayType;
					pointerPart = "^";
					typeWithPointer = arrayType + TypeMapper.AttachPointerSymbol("^");
				}
				else
				{
					arrayType = "";
					string fullType = cppType + genericArgs;
					if (Options.IsNativeSmartPointerTypeOrDeclaration(pointer))
					{
						typeName = Options.NativeSmartPtrVariable + "<" + fullType.Replace(".", "::");
						pointerPart = ">";
						typeWithPointer = typeName + "> ";
						isSmartPointer = true;
					}
					else
					{
						typeName = fullType.Replace(".", "::");
						pointerPart = pointer;
						typeWithPointer = fullType.Replace(".", "::") + TypeMapper.AttachPointerSymbol(pointer);
					}
				}

				if (isInterface || isAbstract || isDeclarationOnly)
				{
					bool isReadOnly;
					bool isWriteOnly;
					ConvertCSharpToCPlusPlus.CSharpConverter.CheckAutoPropertyAccessors(accessors, out isReadOnly, out isWriteOnly);
					bool hasGetter = !isWriteOnly;
					bool hasSetter = !isReadOnly;
					string getter;
					if (hasGetter)
					{
						getter = typeWithPointer + Keywords.Get + "()" + abstractSuffix + ";";
					}
					else
					{
						getter = "";
					}

					string setter;
					if (hasSetter)
					{
						if (arrayType.Length > 0)
						{
							if (Options.KeepPureVirtualParameterNames)
							{
								setter = Keywords.Void + " " + Keywords.Set + "(" + arrayType + TypeMapper.AttachPointerSymbol("^") + Keywords.Value + ")" + abstractSuffix + ";";
							}
							else
							{
								setter = Keywords.Void + " " + Keywords.Set + "(" + arrayType + "^)" + abstractSuffix + ";";
							}
						}
						else if (isSmartPointer)
						{
							setter = Keywords.Void + " " + Keywords.Set + "(" + typeWithPointer.TrimEnd() + ")" + abstractSuffix + ";";
						}
						else
						{
							// Setter declarations for abstract properties ask CheckTypeUsage
							// whether the value is const and passed by reference; by-reference
							// values use "%".
							bool isWideString = typeName == "std::wstring";
							bool isStdType = !isWideString && StringExtensions.StartsWithOrdinal(typeName, "std::");
							bool isConst;
							bool byReference;
							TypeMapper.CheckTypeUsage(cppType, isWideString, isStdType, false, true, out isConst, out byReference);
							string setterPointer = byReference ? "%" : pointerPart;
							if (Options.KeepPureVirtualParameterNames)
							{
								setter = Keywords.Void + " " + Keywords.Set + "(" + (isConst ? "const " : "") + typeName.Replace(".", "::") + TypeMapper.AttachPointerSymbol(setterPointer) + Keywords.Value + ")" + abstractSuffix + ";";
							}
							else
							{
								setter = Keywords.Void + " " + Keywords.Set + "(" + (isConst ? "const " : "") + typeName.Replace(".", "::") + setterPointer + ")" + abstractSuffix + ";";
							}
						}
					}
					else
					{
						setter = "";
					}

					string accessorBlock;
					if (hasGetter && hasSetter)
					{
						accessorBlock = "{" + getter + " " + setter + "}";
					}
					else if (hasGetter)
					{
						accessorBlock = "{" + getter + "}";
					}
					else if (hasSetter)
					{
						accessorBlock = "{" + setter + "}";
					}
					else
					{
						accessorBlock = "";
					}
					if (constraints.Length > 0)
					{
						output.Append(StringFunctions.NewLine + indentation + constraints);
					}
					line = indentation + accessPrefix + (isInterface ? Keywords.Virtual + " " : "") + Keywords.Property + " " + typeWithPointer + name + accessorBlock;
				}
				else
				{
					bool hasGetter;
					bool hasSetter;
					int getterLine;
					int setterLine;
					ConvertCSharpToCPlusPlus.CSharpConverter.FindPropertyAccessorLines(lines, lineIndex, out hasGetter, out hasSetter, out getterLine, out setterLine);
					if (constraints.Length > 0)
					{
						output.Append(StringFunctions.NewLine + indentation + constraints);
					}
					// A concrete property becomes "private property int Count"; name, type and
					// pointer go into header for building its accessors.
					line = indentation + accessPrefix + Keywords.Property + " " + typeWithPointer + name;
					header.Name = name;
					if (isSmartPointer)
					{
						header.TypeName = typeWithPointer.TrimEnd();
						header.PointerSymbol = "";
					}
					else
					{
						header.TypeName = typeName;
						header.PointerSymbol = pointerPart;
					}
				}
			}

			// sealed, override and new become header flags for properties; for methods sealed and
			// override move to the end of the line, as C++/CLI places them.
			if (StringFunctions.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Sealed + " ", "", false, false, true);
				if (blockKind == BlockKind.PropertyBlock)
				{
					header.IsSealed = true;
				}
				else
				{
					line = line + " " + Keywords.Sealed;
				}
			}
			if (blockKind == BlockKind.PropertyBlock && StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) > -1)
			{
				header.IsVirtual = true;
			}
			if (StringFunctions.IndexOfUnqualified(line, Keywords.Override, 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Override + " ", "", false, false, true);
				if (blockKind == BlockKind.PropertyBlock)
				{
					header.IsOverride = true;
				}
				else
				{
					line = line + " " + Keywords.Override;
				}
			}
			if (StringFunctions.IndexOfUnqualified(line, Keywords.New, 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.New + " ", "", false, false, true);
				// new is kept only on non-static, non-delegate members; methods show it only on
				// CLI output.
				if (!isStatic && !isDelegateType)
				{
					if (blockKind == BlockKind.PropertyBlock)
					{
						header.IsNew = true;
					}
					else if (Target.IsCLI)
					{
						line = line + " " + Keywords.New;
					}
				}
			}

			if (StringExtensions.IndexOfOrdinal(name, ".") > -1)
			{
				implementsBaseMember = true;
				// For "IFoo.Bar" the member is named "Bar", or "IFoo_Bar" if the registry already
				// holds a non-explicit member named Bar.
				string memberName = IdentifierHelper.GetTrailingIdentifier(name);
				if (SourceDeclarationRegistry.HasNonExplicitMember(memberName))
				{
					memberName = name.Replace(".", "_");
				}
				StringFunctions.ReplaceOutsideLiterals(ref line, name, memberName, false, false, true);
				if (Target.IsNative)
				{
					// Native output makes explicit implementations public.
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Private, Keywords.Public, false, false, true);
				}
				if (blockKind == BlockKind.PropertyBlock)
				{
					header.ExplicitInterface = name.Replace(".", "::");
					header.Name = memberName;
				}
				else if (Target.IsCLI)
				{
					if (StringFunctions.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) == -1)
					{
						line = line + " " + Keywords.Sealed;
					}
					// The explicit generic arguments go back before the last dot: "IFoo.Bar" with
					// "<int>" gives the clause " = IFoo<int>::Bar".
					if (explicitGenericArgs.Length > 0)
					{
						int lastDot = StringExtensions.LastIndexOfOrdinal(name, ".");
						name = name.Insert(lastDot, explicitGenericArgs);
					}
					line = line + " = " + name.Replace(".", "::");
				}
			}
			else
			{
				foreach (string baseType in baseTypes)
				{
					int angleIndex = StringFunctions.IndexOfOutsideLiterals(baseType, '<', 0);
					string baseName;
					string typeArguments;
					// Generic bases are looked up as name plus "`" with their type arguments
					// passed separately: "IComparer<T>" gives "IComparer`" and "T".
					if (angleIndex > -1)
					{
						baseName = baseType.Substring(0, angleIndex).Trim();
						baseName += "`";
						typeArguments = StringFunctions.GetBracketContents(baseType, angleIndex, Bracket.Angle).Trim();
					}
					else
					{
						baseName = baseType;
						typeArguments = "";
					}

					string returnTypeName;
					// Constructors and void methods are matched with the capitalised
					// Keywords.Void; other returns use their .NET name, plus "`" if generic and
					// the array spec.
					if (returnType.Length == 0 || returnType == Keywords.Void)
					{
						returnTypeName = StringFunctions.CapitalizeFirst(Keywords.Void);
					}
					else
					{
						string returnBase;
						string returnGenericArgs;
						string returnArraySpec;
						CodeLineHelper.SplitAngleTypeParameters(returnType, out returnBase, out returnGenericArgs, out returnArraySpec);
						returnTypeName = DataTypeExtension.GetDotNetTypeName(returnBase);
						if (returnTypeIsGeneric)
						{
							returnTypeName += "`";
						}
						returnTypeName += returnArraySpec;
					}

					string foundMember = "";
					string foundType = "";
					if (SourceDeclarationRegistry.IsInterface(baseName))
					{
						// A match needs the same name, parameter count, parameter type names and
						// return type; the first matching base ends the search.
						if (!SourceDeclarationRegistry.FindInterfaceMethod(baseName, typeArguments, name, parameterCount, parameterTypeNames, returnTypeName, out foundMember, out foundType, false))
						{
							continue;
						}
						implementsBaseMember = true;
						break;
					}
					if (LibraryTypeTables.CSharpTypes.IsInterface(baseName))
					{
						if (!LibraryTypeTables.CSharpTypes.HasMethod(baseName, typeArguments, name, parameterCount, parameterTypeNames, returnTypeName, out foundMember, out foundType, false))
						{
							continue;
						}
						implementsBaseMember = true;
						break;
					}
					if (LibraryTypeTables.VisualBasicTypes.IsInterface(baseName) && LibraryTypeTables.VisualBasicTypes.HasMethod(baseName, typeArguments, name, parameterCount, parameterTypeNames, returnTypeName, out foundMember, out foundType, false))
					{
						implementsBaseMember = true;
						break;
					}
				}
			}

			// On non-native output, an implementing property that is neither virtual nor override
			// is marked sealed, and an implementing method without virtual gets "virtual ...
			// sealed".
			if (implementsBaseMember && !Target.IsNative)
			{
				if (blockKind == BlockKind.PropertyBlock)
				{
					if (!header.IsVirtual && !header.IsOverride)
					{
						header.IsSealed = true;
					}
				}
				else if (StringFunctions.IndexOfUnqualified(line, Keywords.Virtual, 0, false, true) == -1)
				{
					line = indentation + Keywords.Virtual + " " + line.Trim();
					if (StringFunctions.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) == -1)
					{
						line = line + " " + Keywords.Sealed;
					}
				}
			}

			// A concrete non-static virtual property loses virtual from the line; header.IsVirtual
			// still records it.
			if (!Target.IsNative && !isStatic && blockKind == BlockKind.PropertyBlock && header.IsVirtual && !isDeclarationOnly && !isInterface && !isAbstract)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Virtual + " ", "", false, false, true);
			}

			if (isConstructor && constructorInitializer.Length > 0)
			{
				bool callsBase = false;
				bool callsThis = false;
				// base(...) needs a known base class, or only a note is added; this(...) is kept
				// only with PreserveChainedConstructors and a known class, otherwise it is cleared
				// with a note.
				if (StringExtensions.StartsWithOrdinal(constructorInitializer, Keywords.Base))
				{
					if (baseClass.Length == 0)
					{
						ConverterWarningsNotes.AddComment(NoteKind.NoBaseClassDetermined);
					}
					else
					{
						callsBase = true;
					}
				}
				else
				{
					callsSameClassConstructor = true;
					if (Options.PreserveChainedConstructors)
					{
						if (className.Length == 0)
						{
							ConverterWarningsNotes.AddComment(NoteKind.NoCurrentClassDetermined);
						}
						else
						{
							callsThis = true;
						}
					}
					else
					{
						constructorInitializer = "";
						ConverterWarningsNotes.AddComment(NoteKind.CallsToSameClassConstructor);
					}
				}

				if (callsBase || callsThis)
				{
					// The arguments are converted by the main pass and wrapped in the C++ name:
					// "base(x + 1)" with base class "Ns.Base" becomes "Ns::Base(x + 1)". An
					// initializer without '(' is left as it was.
					int initializerParen = StringExtensions.IndexOfChar(constructorInitializer, '(');
					if (initializerParen > -1)
					{
						string unusedComment;
						string converted = ConversionPasses.RunMainPass(constructorInitializer, true, true, true, false, out unusedComment, "", "");
						int convertedParen = StringExtensions.IndexOfChar(converted, '(');
						string arguments = StringFunctions.GetBracketContents(converted, convertedParen, Bracket.Round);
						if (callsBase)
						{
							constructorInitializer = baseClass.Replace(".", "::") + "(" + arguments + ")";
						}
						else
						{
							constructorInitializer = className + "(" + arguments + ")";
						}
					}
				}
			}

			// A method name that is a C++ reserved word is renamed wherever it is followed by '('.
			if (!isConstructor && !isOperator && CppReservedWords.IsReserved(name))
			{
				StringFunctions.ReplaceUnqualified(ref line, name + "(", OptionsManager.RenameWithMyConvention(name) + "(", false, false, true);
			}
		}

		/// <summary>
		/// Converts a C# parameter list into C++ parameter declarations. Besides the text it
		/// reports the count, the C++ types with array specs and the .NET type names used for
		/// interface matching, and can register each parameter. For native operators the first
		/// operand is not declared and its name comes back through implicitOperandName.
		/// </summary>
		internal static void ConvertParameterList(string parameterText, out string parameters, out int parameterCount, bool isOperator, bool convertsFromEnclosingType, ref string implicitOperandName, bool isInterface, bool isAbstract, bool isDeclarationOnly, List<string> parameterTypes, List<string> parameterTypeNames, bool registerParameters, string className)
		{
			parameters = "";
			string[] items = StringFunctions.SplitOutsideNesting(parameterText, ',');
			// The count is the number of comma-separated items, including any first operand
			// skipped for native operators.
			parameterCount = items.Length;
			for (int i = 0; i < parameterCount; i++)
			{
				items[i] = items[i].Trim();
				if (items[i] == "__arglist")
				{
					parameters = "__arglist";
					ConverterWarningsNotes.AddComment(NoteKind.ArgListKeyword);
					return;
				}
				// An item without a space has no type; the whole text is returned unchanged.
				if (!items[i].Contains(" "))
				{
					parameters = parameterText;
					return;
				}

				string name;
				string genericArgs;
				string type;
				string arraySpec;
				string modifiers;
				bool firstFlag;
				string defaultValue;
				bool secondFlag;
				ConvertCSharpToCPlusPlus.CSharpConverter.DropParameterTypesHandleParameterModifiers(items[i], out name, out genericArgs, out type, out arraySpec, out modifiers, out firstFlag, out defaultValue, out secondFlag);
				if (defaultValue.Length > 0)
				{
					// The default value is taken from the raw item starting at '=': "int n = 5"
					// gives " = 5" and leaves "int n".
					int equalsIndex = StringExtensions.IndexOfChar(items[i], '=');
					defaultValue = " " + items[i].Substring(equalsIndex).Trim();
					items[i] = items[i].Substring(0, equalsIndex).TrimEnd();
					if (Target.IsCLI)
					{
						ConverterWarningsNotes.AddComment(NoteKind.OptionalParametersNotConvertedToCLI);
					}
				}
				else
				{
					defaultValue = "";
				}

				// For native non-enclosing operators the first parameter is skipped; the second
				// then starts the list.
				if (isOperator && Target.IsNative && i == 0 && !convertsFromEnclosingType)
				{
					implicitOperandName = name;
					continue;
				}

				string originalGenericArgs;
				if (genericArgs.Length > 0)
				{
					// The unconverted generic arguments are kept for registering the parameter
					// with its C# type.
					originalGenericArgs = genericArgs;
					ConvertGenericArguments(ref genericArgs);
				}
				else
				{
					originalGenericArgs = "";
				}
				string cppType = TypeNames.GetFrameworkTypeName(type);
				// Outside CLI output an [Out] attribute is dropped, since the out keyword is
				// handled below.
				if (!Target.IsCLI)
				{
					int outAttribute = StringExtensions.IndexOfOrdinal(modifiers, "[Out");
					if (outAttribute == -1)
					{
						outAttribute = StringExtensions.IndexOfOrdinal(modifiers, "[System.Runtime.InteropServices.Out");
					}
					if (outAttribute > -1)
					{
						int attributeEnd = StringFunctions.FindClosingBracket(modifiers, outAttribute, Bracket.Square);
						if (attributeEnd > -1)
						{
							modifiers = modifiers.Remove(outAttribute, 1 + attributeEnd - outAttribute);
						}
					}
				}

				bool isWideString = cppType == "std::wstring" && arraySpec.Length == 0;
				string pointer;
				bool isStdByReference = false;
				bool isByReference;
				// out makes the parameter by-reference; on CLI output the Out attribute is added,
				// merged into an attribute section that starts the modifiers.
				if (StringFunctions.IndexOfUnqualified(modifiers, Keywords.Out, 0, false, true) > -1 && !StringFunctions.StartsWithText(modifiers, "[Out", false, false) && !StringFunctions.StartsWithText(modifiers, "[System.Runtime.InteropServices.Out", false, false))
				{
					isByReference = true;
					StringFunctions.ReplaceUnqualified(ref modifiers, Keywords.Out, "", false, false, true);
					StringFunctions.CollapseSpaces(ref modifiers);
					if (Target.IsCLI)
					{
						string outAttributeName = "System::Runtime::InteropServices::Out";
						if (StringExtensions.StartsWithChar(modifiers, '['))
						{
							modifiers = modifiers.Insert(1, outAttributeName + ", ");
						}
						else
						{
							modifiers = "[" + outAttributeName + "] " + modifiers;
						}
					}
					// By-reference parameters get their suffix from GetHandleSuffix with its
					// second argument true for non-array types.
					pointer = TypeMapper.GetHandleSuffix(cppType, arraySpec.Length == 0);
				}
				else if (StringFunctions.IndexOfUnqualified(modifiers, Keywords.Ref, 0, false, true) > -1)
				{
					isByReference = true;
					StringFunctions.ReplaceUnqualified(ref modifiers, Keywords.Ref, "", false, false, true);
					StringFunctions.CollapseSpaces(ref modifiers);
					pointer = TypeMapper.GetHandleSuffix(cppType, arraySpec.Length == 0);
				}
				else
				{
					isByReference = false;
					// Native std:: types other than wstring are passed by reference, and wstring
					// also gets "%".
					if (Target.IsNative && StringExtensions.StartsWithOrdinal(cppType, "std::") && !isWideString && arraySpec.Length == 0)
					{
						isStdByReference = true;
						isByReference = true;
					}
					if (isStdByReference || isWideString)
					{
						pointer = "%";
					}
					else if (cppType == "dynamic")
					{
						pointer = "";
						ConverterWarningsNotes.AddComment(NoteKind.DynamicKeyword);
					}
					else
					{
						pointer = TypeMapper.GetHandleSuffix(cppType, isByReference);
					}
				}

				// Attributes are dropped with a note on native output; other output keeps them,
				// with a "param:" target removed so "[param: Foo]" becomes "[Foo]".
				if (StringExtensions.StartsWithChar(modifiers, '['))
				{
					string attributes;
					ConversionSupport.ConvertAttribute(ref modifiers, out attributes);
					if (Target.IsNative)
					{
						ConverterWarningsNotes.AddComment(NoteKind.AttributeForNativeOutput);
					}
					else
					{
						if (StringFunctions.StartsWithText(attributes.Replace(" ", ""), "[param:", true, false))
						{
							attributes = "[" + attributes.Substring(StringExtensions.IndexOfOrdinal(attributes, ":") + 1).Trim();
						}
						modifiers = attributes + (modifiers.Length > 0 ? " " + modifiers : "");
					}
				}

				// params becomes C varargs "..." on native output, which ends the declaration of
				// that parameter; other output replaces params with "...".
				if (StringFunctions.IndexOfOutsideLiterals(modifiers, Keywords.Params, 0, false, true) > -1)
				{
					if (Target.IsNative)
					{
						if (i == 0 || isOperator && i == 1)
						{
							parameters = "...";
						}
						else
						{
							parameters = parameters + ", ...";
						}
						ConverterWarningsNotes.AddComment(NoteKind.VarArgs);
						continue;
					}
					StringFunctions.ReplaceOutsideLiterals(ref modifiers, Keywords.Params, "...", false, false, true);
				}

				string modifierPrefix = modifiers.Length > 0 ? modifiers + " " : "";
				// Abstract members, and interface or declaration-only members unless parameter
				// names are kept, list types without names.
				bool omitName = isAbstract || (isInterface || isDeclarationOnly) && !Options.KeepPureVirtualParameterNames;
				string declaration;
				if (arraySpec.Length > 0)
				{
					string arrayType = TypeMapper.BuildArrayTypeName(cppType, arraySpec, genericArgs, pointer);
					string arrayPointer;
					// Non-native by-reference arrays become tracking references to handles, "^%".
					if (isByReference && !Target.IsNative)
					{
						arrayPointer = "^%";
					}
					else
					{
						arrayPointer = "^";
					}
					if (omitName)
					{
						declaration = modifierPrefix + arrayType + arrayPointer;
					}
					else
					{
						declaration = modifierPrefix + arrayType + TypeMapper.AttachPointerSymbol(arrayPointer) + name;
					}
				}
				else if (Options.IsNativeSmartPointerTypeOrDeclaration(pointer, cppType))
				{
					// Smart pointers are passed as references, const unless the parameter is ref
					// or out; modifiers are not written on this path.
					if (isByReference)
					{
						declaration = "";
					}
					else
					{
						declaration = "const ";
					}
					declaration += Options.NativeSmartPtrVariable;
					declaration = declaration + "<" + cppType + genericArgs + ">" + TypeMapper.AttachPointerSymbol("%") + name;
				}
				else
				{
					bool isConst;
					bool byReference;
					TypeMapper.CheckTypeUsage(type, isWideString, isStdByReference, isByReference, false, out isConst, out byReference);
					declaration = modifierPrefix + (isConst ? "const " : "") + cppType.Replace(".", "::") + genericArgs;
					if (omitName)
					{
						declaration += byReference ? "%" : pointer;
					}
					else
					{
						declaration += byReference ? TypeMapper.AttachPointerSymbol("%") : TypeMapper.AttachPointerSymbol(pointer);
						declaration += name;
					}
				}

				if (defaultValue.Length > 0)
				{
					declaration += defaultValue;
				}

				// The first declared item starts the list: item 0, or item 1 when a native
				// operator skipped item 0.
				if (i == 0 || isOperator && Target.IsNative && i == 1)
				{
					parameters = declaration;
				}
				else
				{
					parameters = parameters + ", " + declaration;
				}

				// Callers that do not need type lists pass null.
				if (parameterTypes != null)
				{
					parameterTypes.Add(cppType + arraySpec);
				}
				if (parameterTypeNames != null)
				{
					parameterTypeNames.Add(DataTypeExtension.GetDotNetTypeName(cppType) + (genericArgs.Length > 0 ? "`" : "") + arraySpec);
				}
				if (registerParameters)
				{
					// Parameters are registered with depth 0, the converted C++ type, the
					// unconverted generic arguments and the original C# type.
					SymbolInfo symbol = SourceDeclarationRegistry.AddVariable(name, false, false, className, cppType, true, 0, false, false, false, originalGenericArgs, arraySpec, false, false, false, false, false, false, type);
					if (symbol != null && symbol.hasConvertedName)
					{
						TypeMapper.AddRenameNote(name, true, symbol.nameConversion);
					}
				}
				// A declaration-only member notes each parameter named like a reserved word of the
				// target: it came escaped with '@' and is renamed.
				if (isDeclarationOnly && StringExtensions.StartsWithChar(name, '@') && CppReservedWords.IsReserved(name.Substring(1)))
				{
					ConverterWarningsNotes.AddComment(CommentKind.Note, "The parameter " + name.Substring(1) + " was renamed since it is a keyword");
				}
			}
		}

		/// <summary>
		/// Rewrites a foreach header. Native output without Boost becomes an iterator loop over
		/// begin() and end(), with rangeForLine also holding a range-based form when that option is
		/// set. Other output rewrites the declaration in place and then turns the keyword into
		/// C++/CLI "for each", a range-based for or BOOST_FOREACH.
		/// </summary>
		internal static void ConvertForeach(ref string line, int depth, List<string> lines, ref int lineIndex, out string rangeForLine)
		{
			rangeForLine = "";
			string declaration;
			string variable;
			string originalType;
			string type;
			string arraySpec;
			string collection;
			bool isHandleType;
			string rawGenericArgs;
			string genericArgs;
			bool isImplicit;
			TypeNames.ParseHeader(ref line, out declaration, out variable, out originalType, out type, out arraySpec, out collection, out isHandleType, out rawGenericArgs, out genericArgs, out isImplicit);

			bool useAuto = false;
			// With inferred typing on, var becomes auto, and so does a native non-array type that
			// GetVarType classifies as Object.
			if (Options.ConvertToCPlusInferredTyping)
			{
				if (isImplicit)
				{
					useAuto = true;
				}
				else if (Target.IsNative && arraySpec.Length == 0 && DataTypeExtension.GetVarType(type) == TypeCategory.Object)
				{
					type = "var";
					useAuto = true;
				}
			}
			if (isImplicit && !useAuto)
			{
				ConverterWarningsNotes.AddComment(NoteKind.ImplicitTyping);
			}

			string pointer;
			// Declared handle types that are not framework types get an explicit "*" or "^", and
			// the space between the type and its generic arguments is removed.
			if (isHandleType && !TypeNames.IsFrameworkType(type))
			{
				if (Target.IsNative)
				{
					pointer = "*";
				}
				else
				{
					pointer = "^";
				}
				StringFunctions.ReplaceOutsideLiterals(ref line, type + " " + genericArgs, type + genericArgs, false, false, true);
			}
			else
			{
				pointer = TypeMapper.GetHandleSuffix(type, false);
			}

			string variableType;
			if (useAuto)
			{
				variableType = "auto ";
			}
			else if (Target.IsNative)
			{
				variableType = type + genericArgs + arraySpec + TypeMapper.AttachPointerSymbol(pointer);
			}
			else if (arraySpec.Length > 0)
			{
				variableType = TypeMapper.BuildArrayTypeName(type, arraySpec, genericArgs, pointer) + TypeMapper.AttachPointerSymbol("^");
			}
			else
			{
				variableType = type + genericArgs + TypeMapper.AttachPointerSymbol(pointer);
			}

			if (Target.IsNative && !Options.UseBoostForeach)
			{
				string containerType = "";
				string containerArgs = "";
				bool iteratesKeys = false;
				bool iteratesValues = false;
				string inferredType;
				string inferredArgs;
				string unusedElement;
				// Looping over ".Keys" or ".Values" iterates the owning container instead, and the
				// registry records that the iterator stands for keys or values.
				if (StringExtensions.EndsWithOrdinal(collection, ".Keys"))
				{
					string owner = collection.Substring(0, collection.Length - ".Keys".Length);
					if (DataTypeExtension.GetNameAndArrayPart(owner, true, out inferredType, out inferredArgs, out unusedElement))
					{
						containerType = inferredType;
						containerArgs = inferredArgs;
						collection = owner;
						iteratesKeys = true;
					}
				}
				else if (StringExtensions.EndsWithOrdinal(collection, ".Values"))
				{
					string owner = collection.Substring(0, collection.Length - ".Values".Length);
					if (DataTypeExtension.GetNameAndArrayPart(owner, true, out inferredType, out inferredArgs, out unusedElement))
					{
						containerType = inferredType;
						containerArgs = inferredArgs;
						collection = owner;
						iteratesValues = true;
					}
				}

				if (containerType.Length == 0)
				{
					if (DataTypeExtension.GetNameAndArrayPart(collection, true, out inferredType, out inferredArgs, out unusedElement))
					{
						containerType = inferredType;
						containerArgs = inferredArgs;
					}
					else
					{
						// "unknown" is used when the container type cannot be inferred.
						containerType = "unknown";
					}
				}

				// The range-based form uses auto when the container type is known and the declared
				// type when it is not.
				if (Options.ConvertToRangeForLoops)
				{
					if (containerType == "unknown")
					{
						rangeForLine = StringFunctions.GetLeadingWhitespace(line) + Keywords.For + " (" + variableType + variable + " : " + collection + ")";
					}
					else
					{
						rangeForLine = StringFunctions.GetLeadingWhitespace(line) + Keywords.For + " (auto " + variable + " : " + collection + ")";
					}
				}

				// For a container inferred as "std::vector" with "<int>", the loop becomes "for
				// (std::vector<int>::const_iterator x = items.begin(); x != items.end(); ++x)".
				string iteratorType = containerType + containerArgs + "::const_iterator";
				line = StringFunctions.GetLeadingWhitespace(line) + Keywords.For + " (" + iteratorType + " " + variable + " = " + collection + ".begin(); " + variable + " != " + collection + ".end(); ++" + variable + ")";
				// The loop variable is registered one level deeper than the header, flagged as an
				// iterator.
				SymbolInfo iteratorSymbol = SourceDeclarationRegistry.AddVariable(variable, false, false, "", type, false, depth + 1, false, false, false, "", arraySpec, true, iteratesKeys, iteratesValues, false, false, false, originalType);
				if (iteratorSymbol != null && iteratorSymbol.hasConvertedName)
				{
					TypeMapper.AddRenameNote(variable, false, iteratorSymbol.nameConversion);
				}
				return;
			}

			// On the other paths the variable is registered only if it is not already a known
			// local.
			if (!SourceDeclarationRegistry.IsLocalVariable(variable))
			{
				SymbolInfo symbol = SourceDeclarationRegistry.AddVariable(variable, false, false, "", type, false, depth + 1, false, false, false, rawGenericArgs, arraySpec, false, false, false, false, false, false, originalType);
				if (symbol != null && symbol.hasConvertedName)
				{
					TypeMapper.AddRenameNote(variable, false, symbol.nameConversion);
				}
			}

			// The C# declaration text is replaced by the converted type and variable name.
			StringFunctions.ReplaceOutsideLiterals(ref line, declaration, variableType + variable, false, false, true);
			if (Target.IsCLI)
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.For + Keywords.Each, Keywords.For + " " + Keywords.Each, false, false, true);
				return;
			}
			if (Options.ConvertToRangeForLoops)
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.For + Keywords.Each, Keywords.For, false, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, " " + Keywords.In + " ", " : ", false, false, true);
				return;
			}
			if (Options.UseBoostForeach)
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, Keywords.For + Keywords.Each, "BOOST_FOREACH", false, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, " " + Keywords.In + " ", ", ", false, false, true);
			}
		}

		/// <summary>
		/// Wraps each identifier after #if or #elif in defined(...): "#if DEBUG &amp;&amp; TRACE"
		/// becomes "#if defined(DEBUG) &amp;&amp; defined(TRACE)". In #if, true and false become
		/// "defined(_TRUE_)" and "! defined(_TRUE_)" and a "#define _TRUE_" line is put in front;
		/// in #elif they are wrapped like other words.
		/// </summary>
		static void ConvertConditionalDirective(ref string line)
		{
			bool isIf;
			int index;
			if (StringExtensions.StartsWithOrdinal(line.TrimStart(), "#if"))
			{
				isIf = true;
				index = StringExtensions.IndexOfOrdinal(line, "#if") + "#if".Length;
			}
			else if (StringExtensions.StartsWithOrdinal(line.TrimStart(), "#elif"))
			{
				isIf = false;
				index = StringExtensions.IndexOfOrdinal(line, "#elif") + "#elif".Length;
			}
			else
			{
				return;
			}

			bool definesTrue = false;
			while (index < line.Length)
			{
				if (StringFunctions.IsLetter(line[index]) || line[index] == '_')
				{
					string word = IdentifierHelper.GetLeadingIdentifier(line.Substring(index));
					// Words inside literals are stepped over unchanged.
					if (StringFunctions.IsInsideLiteral(line, index))
					{
						index += word.Length;
					}
					else if (isIf && word == "true")
					{
						definesTrue = true;
						StringFunctions.ReplaceRange(ref line, index, word.Length, "defined(_TRUE_)");
						// The index moves past the replacement: "_TRUE_" plus "defined" plus the
						// two parentheses is the length of "defined(_TRUE_)".
						index += "_TRUE_".Length + "defined".Length + 2;
					}
					else if (isIf && word == "false")
					{
						definesTrue = true;
						StringFunctions.ReplaceRange(ref line, index, word.Length, "! defined(_TRUE_)");
						index += "_TRUE_".Length + "! defined".Length + 2;
					}
					else
					{
						StringFunctions.ReplaceRange(ref line, index, word.Length, "defined(" + word + ")");
						// word length plus "defined" and two parentheses equals the length of the
						// inserted "defined(word)".
						index += word.Length + "defined".Length + 2;
					}
				}
				else
				{
					index++;
				}
			}

			if (definesTrue)
			{
				// The define is emitted on the line before the directive, with the same
				// indentation.
				line = StringFunctions.GetLeadingWhitespace(line) + "#define _TRUE_" + StringFunctions.NewLine + line;
			}
		}

		internal static void ConvertPreprocessorLine(ref string line)
		{
			line = CodeLineHelper.RemoveSpaceAfterHash(line);
			// Warning numbers differ between the languages, so the converted pragma gets a note.
			StringFunctions.ReplaceOutsideLiterals(ref line, "#pragma warning disable", "#pragma warning( disable:", false, false, true);
			StringFunctions.ReplaceOutsideLiterals(ref line, "#pragma warning restore", "#pragma warning( default:", false, false, true);
			if (StringExtensions.StartsWithOrdinal(line.TrimStart(), "#pragma warning("))
			{
				line = line + " )";
				line = line.Replace(", ", " ");
				line = line.Replace(",", " ");
				ConverterWarningsNotes.AddComment(NoteKind.PragmaWarning);
				return;
			}
			if (StringFunctions.StartsWithText(line.TrimStart(), "#if", true, false) || StringFunctions.StartsWithText(line.TrimStart(), "#elif", true, false))
			{
				ConvertConditionalDirective(ref line);
			}

			if (Target.IsNative)
			{
				if (Options.CommentOrMacroRegionDirectives == RegionHandling.RemoveRegion)
				{
					if (StringExtensions.StartsWithOrdinal(line.TrimStart(), "#region") || StringExtensions.StartsWithOrdinal(line.TrimStart(), "#endregion"))
					{
						line = "";
					}
				}
				else if (Options.CommentOrMacroRegionDirectives == RegionHandling.CommentRegion)
				{
					if (StringExtensions.StartsWithOrdinal(line.TrimStart(), "#region") || StringExtensions.StartsWithOrdinal(line.TrimStart(), "#endregion"))
					{
						line = CodeLineHelper.CommentOut(line);
					}
				}
				else if (Options.CommentOrMacroRegionDirectives == RegionHandling.ConvertToIfNDefBlock)
				{
					StringFunctions.ReplaceOutsideLiterals(ref line, "#region", "#ifndef", false, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "#endregion", "#endif", false, false, true);
				}
				else
				{
					StringFunctions.ReplaceOutsideLiterals(ref line, "#region", "#pragma region", false, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "#endregion", "#pragma endregion", false, false, true);
				}
			}
			else
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, "#region", "#pragma region", false, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "#endregion", "#pragma endregion", false, false, true);
			}
		}

		/// <summary>
		/// Rewrites "x is Foo" as a cast compared with the null pointer,
		/// "dynamic_cast&lt;...&gt;(x) != " and TypeMapper.NullPointer, with the type from
		/// ConvertTypeReference. On non-native output an operand whose registered type is an enum
		/// or value type uses safe_cast instead.
		/// </summary>
		internal static void ConvertIsOperator(ref string line)
		{
			int index = -1;
			while ((index = StringFunctions.IndexOfUnqualified(line, Keywords.Is, index + 1, false, true)) > -1)
			{
				// The keyword must stand between spaces or at the line's start or end, so words
				// that merely contain "is" are skipped.
				if (index - 1 <= 0 || line[index - 1] == ' ')
				{
					if (index + Keywords.Is.Length >= line.Length || line[index + Keywords.Is.Length] == ' ')
					{
						string operand = CodeLineHelper.GetLeftOperand(line, index, false).Trim();
						string typeName = CodeLineHelper.GetRightOperand(line, index + Keywords.Is.Length).Trim();
						if (operand.Length > 0 && typeName.Length > 0)
						{
							string cppType = TypeMapper.ConvertTypeReference(typeName);
							string cast = "dynamic_cast";
							if (!Target.IsNative)
							{
								string operandType = SourceDeclarationRegistry.GetVariableTypeName(operand);
								if (operandType.Length > 0 && (CodeDetails.IsEnum(operandType) || CSharpSource.IsValueType(operandType)))
								{
									cast = "safe_cast";
								}
							}

							// The operand, keyword and type must appear with single spaces for the
							// replacement to match.
							StringFunctions.ReplaceOutsideLiterals(ref line, operand + " " + Keywords.Is + " " + typeName, cast + "<" + cppType + ">(" + operand + ") != " + TypeMapper.NullPointer, false, false, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rewrites each "typeof(Foo)" as the converted type with any trailing '^' removed,
		/// followed by "::" and Keywords.Typeid.
		/// </summary>
		internal static void ConvertTypeOf(ref string line)
		{
			if (StringExtensions.IndexOfChar(line, '(') > -1)
			{
				int index = -1;
				while ((index = StringFunctions.IndexOfUnqualified(line, Keywords.Typeof + "(", index + 1, false, true)) > -1)
				{
					int open = index + Keywords.Typeof.Length;
					int close = StringFunctions.FindClosingBracket(line, open, Bracket.Round);
					if (close > -1)
					{
						string typeName = line.Substring(open + 1, close - open - 1).Trim();
						string cppType = TypeMapper.ConvertTypeReference(typeName).TrimEnd('^');
						StringFunctions.ReplaceRange(ref line, index, 1 + close - index, cppType + "::" + Keywords.Typeid);
					}
				}
			}
		}

		/// <summary>
		/// Rewrites new expressions. Arrays get the BuildArrayTypeName type with their sizes as
		/// constructor arguments; native "throw new X(...)" loses new; framework types that are not
		/// value containers lose new, and std::map also loses a single numeric capacity argument;
		/// other types use the smart-pointer factory when Options.UseNativeSmartPtr is set.
		/// </summary>
		internal static void ConvertNewExpressions(ref string line, bool addArraySize)
		{
			int index = -1;
			while ((index = StringFunctions.IndexOfUnqualified(line, Keywords.New + " ", index + 1, false, true)) > -1)
			{
				int parenIndex = StringFunctions.IndexOfOutsideLiterals(line, '(', index);
				int bracketIndex = StringFunctions.IndexOfOutsideLiterals(line, '[', index);
				string typeName = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(index + Keywords.New.Length));
				if (typeName.Length == 0)
				{
					continue;
				}

				FrameworkConversionMethods.ModifyStandardExceptionConstruction(ref line, typeName, index, parenIndex);
				// It is an array when '[' comes before any '(': "new int[5]" is, "new Foo(a[0])"
				// is not.
				bool isArray = bracketIndex > -1 && (parenIndex == -1 || bracketIndex < parenIndex);
				if (isArray)
				{
					string elementType = IdentifierHelper.GetTrailingIdentifier(typeName);
					string pointer = TypeMapper.GetHandleSuffix(elementType, false);
					// bracketsEnd is the last ']' of a chain such as "[2][3]".
					int bracketsEnd = StringFunctions.FindEndOfBracketChain(line, bracketIndex, Bracket.Square);
					int braceIndex = StringFunctions.IndexOfOutsideLiterals(line, "{", bracketsEnd, false, true);
					string dimensions = line.Substring(bracketIndex, 1 + bracketsEnd - bracketIndex);
					string genericArgs;
					// Generic arguments count only when their '<' comes before the first bracket.
					int angleIndex = StringFunctions.IndexOfOutsideLiterals(line, '<', index);
					if (angleIndex > -1 && angleIndex < bracketIndex)
					{
						genericArgs = "<" + StringFunctions.GetBracketContents(line, angleIndex, Bracket.Angle) + ">";
						genericArgs = TypeNames.ConvertTypeArguments(genericArgs);
					}
					else
					{
						genericArgs = "";
					}

					string arrayType = TypeMapper.BuildArrayTypeName(typeName, dimensions, genericArgs, pointer);
					int groups = StringFunctions.CountBracketGroups(dimensions, Bracket.Square);
					// For jagged arrays only the first size group is passed as the size: "[2][]"
					// gives "[2]".
					if (groups > 1)
					{
						int firstClose = StringFunctions.FindClosingBracket(dimensions, 0, Bracket.Square);
						dimensions = dimensions.Substring(0, firstClose + 1);
					}

					string originalDimensions = dimensions;
					// Outer brackets become parentheses, "[5]" to "(5)", while brackets nested
					// inside a size, as in "[a[0]]", are kept, giving "(a[0])".
					for (int i = 0; i < originalDimensions.Length; i++)
					{
						if (originalDimensions[i] == '[')
						{
							if (i == 0 || !StringFunctions.IsInsideBrackets(originalDimensions, i, Bracket.Square))
							{
								StringFunctions.ReplaceRange(ref dimensions, i, 1, "(");
							}
						}
						else if (originalDimensions[i] == ']')
						{
							if (i == originalDimensions.Length - 1 || !StringFunctions.IsInsideBrackets(originalDimensions, i, Bracket.Square))
							{
								StringFunctions.ReplaceRange(ref dimensions, i, 1, ")");
							}
						}
					}

					string replacement;
					bool hasElements;
					string elements = "";
					if (braceIndex > -1)
					{
						int braceEnd = StringFunctions.FindClosingBracket(line, braceIndex, Bracket.Curly);
						if (braceEnd > -1)
						{
							elements = StringFunctions.GetBracketContents(line, braceIndex, braceEnd).Trim();
							// An initializer has elements when it contains something other than
							// braces and spaces.
							hasElements = StringFunctions.ContainsCharNotIn(elements, "{} ");
						}
						else
						{
							hasElements = false;
						}
					}
					else
					{
						hasElements = false;
					}

					string sizes = StringFunctions.GetBracketContents(dimensions, 0, Bracket.Round).Trim();
					// Braces with no elements and no sizes: only the type is written, plus an
					// element count in parentheses when addArraySize is set; "{ {}, {} }" counts
					// 2.
					if (braceIndex > -1 && sizes.Length == 0 && !hasElements)
					{
						replacement = Keywords.New + " " + arrayType;
						if (addArraySize)
						{
							int elementCount = StringFunctions.SplitOutsideNesting(elements, ',').Length;
							replacement = replacement + "(" + elementCount.ToString() + ")";
						}
					}
					else if (hasElements && (sizes.Length == 0 || StringFunctions.ContainsCharNotIn(sizes, ",")))
					{
						replacement = Keywords.New + " " + arrayType;
					}
					else
					{
						replacement = Keywords.New + " " + arrayType + dimensions;
					}

					// The text from new through the last ']' is replaced; a brace initializer
					// after it stays in place.
					StringFunctions.ReplaceRange(ref line, index, 1 + bracketsEnd - index, replacement);
					StringFunctions.ReplaceOutsideLiterals(ref line, "  {", " {", false, false, true);
				}
				else if (Target.IsNative && StringExtensions.StartsWithOrdinal(line.TrimStart(), Keywords.Throw))
				{
					// Native throw statements construct the exception by value.
					line = line.Remove(index, Keywords.New.Length + 1);
				}
				else
				{
					string cppType = TypeNames.GetFrameworkTypeName(typeName);
					// Framework reference types are constructed without new.
					if (TypeNames.IsFrameworkType(cppType) && !TypeNames.IsValueContainer(cppType))
					{
						line = line.Remove(index, Keywords.New.Length + 1);
						if (cppType == "std::map")
						{
							int mapIndex = StringExtensions.IndexOfOrdinal(line, "std::map", index);
							int afterName = mapIndex + "std::map".Length;
							if (afterName < line.Length && StringFunctions.NextNonWhitespaceChar(line, afterName) == '<')
							{
								int angleStart = StringExtensions.IndexOfChar(line, '<', afterName);
								int angleEnd = StringFunctions.FindGenericClose(line, angleStart);
								if (angleEnd > -1 && angleEnd < line.Length - 1 && StringFunctions.NextNonWhitespaceChar(line, angleEnd + 1) == '(')
								{
									int open = StringExtensions.IndexOfChar(line, '(', angleEnd + 1);
									int close = StringFunctions.FindClosingBracket(line, open, Bracket.Round);
									if (close > -1)
									{
										string arguments = StringFunctions.GetBracketContents(line, open, close).Trim();
										if (arguments.Length > 0)
										{
											string[] parts = StringFunctions.SplitOutsideNesting(arguments, ',');
											if (parts.Length == 1 && DataTypeExtension.IsNumberType(arguments))
											{
												// a capacity argument has no equivalent for std::map
												line = line.Remove(open + 1, close - open - 1);
											}
										}
									}
								}
							}
						}
					}
					else if (Options.UseNativeSmartPtr)
					{
						// "new Foo<int>(1)" becomes the smart-pointer factory with
						// "<Foo<int>>(1)"; an unmatched '<' ends the whole method.
						int typeStart = StringExtensions.IndexOfOrdinal(line, typeName, index);
						int typeEnd = typeStart + typeName.Length;
						int lastTypeChar;
						if (typeEnd < line.Length && StringFunctions.NextNonWhitespaceChar(line, typeEnd) == '<')
						{
							int angleStart = StringExtensions.IndexOfChar(line, '<', typeEnd);
							int angleEnd = StringFunctions.FindGenericClose(line, angleStart);
							if (angleEnd > -1)
							{
								lastTypeChar = angleEnd;
							}
							else
							{
								return;
							}
						}
						else
						{
							lastTypeChar = typeEnd - 1;
						}
						string fullType = line.Substring(typeStart, 1 + lastTypeChar - typeStart);
						StringFunctions.ReplaceRange(ref line, index, 1 + lastTypeChar - index, Options.NativeSmartPtrFunction + "<" + fullType + ">");
					}
				}
			}
		}

		/// <summary>
		/// Applies line-wide substitutions: spaced forms of '^' and '%', null to the null pointer,
		/// removal of "global::", and Dispose call rewrites, where a whole-statement Dispose
		/// becomes delete.
		/// </summary>
		internal static void ConvertMiscellaneous(ref string line)
		{
			if (Target.IsNative)
			{
				StringFunctions.CollapseSpaces(ref line);
			}
			// The ^ and % operators outside literals are replaced with spaced, doubled forms, then
			// spaces are collapsed.
			StringFunctions.ReplaceOutsideLiterals(ref line, "^", " ^^ ", true, false, true);
			StringFunctions.ReplaceOutsideLiterals(ref line, "%", " %% ", true, false, true);
			StringFunctions.CollapseSpaces(ref line);
			StringFunctions.ReplaceUnqualified(ref line, Keywords.Null, TypeMapper.NullPointer, true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "global::", "", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "global ::", "", true, false, true);
			if (StringExtensions.IndexOfChar(line, '(') > -1)
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, "Dispose (false)", "Dispose(false)", false, false, true);
				// Calls to Dispose(false) and Dispose(true) gain "this.", the same text the
				// finalizer handling in ConvertMethodHeader searches for.
				StringFunctions.ReplaceUnqualified(ref line, "Dispose(false)", "this.Dispose(false)", false, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "Dispose (true)", "Dispose(true)", false, false, true);
				StringFunctions.ReplaceUnqualified(ref line, "Dispose(true)", "this.Dispose(true)", false, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "Dispose ()", "Dispose()", false, false, true);
				int disposeIndex = StringFunctions.IndexOfOutsideLiterals(line, ".Dispose()", 0, false, true);
				if (disposeIndex > -1)
				{
					string target = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, disposeIndex));
					if (target != Keywords.Base)
					{
						// A statement made only of "x.Dispose();" becomes "delete x;";
						// base.Dispose() is left alone.
						if (line.Trim().Replace(" ", "") == target + ".Dispose();")
						{
							line = StringFunctions.GetLeadingWhitespace(line) + "delete " + target + ";";
							return;
						}
						if (StringExtensions.StartsWithOrdinal(line.TrimStart().Replace(" ", ""), "((IDisposable)") || StringExtensions.StartsWithOrdinal(line.TrimStart().Replace(" ", ""), "((System.IDisposable)"))
						{
							// "((IDisposable)x).Dispose();" also becomes "delete x;" when the
							// outer parenthesis closes right before ".Dispose()" and the cast
							// operand is a plain identifier.
							int outerOpen = StringExtensions.IndexOfChar(line, '(');
							int outerClose = StringFunctions.FindClosingBracket(line, outerOpen, Bracket.Round);
							if (outerClose == disposeIndex - 1)
							{
								int castOpen = StringExtensions.IndexOfChar(line, '(', outerOpen + 1);
								int castClose = StringFunctions.FindClosingBracket(line, castOpen, Bracket.Round);
								string disposed = line.Substring(castClose + 1, outerClose - castClose - 1).Trim();
								if (IdentifierHelper.IsIdentifier(disposed))
								{
									line = StringFunctions.GetLeadingWhitespace(line) + "delete " + disposed + ";";
									return;
								}
							}
						}
					}
				}
				else if (line.Trim() == "Dispose();")
				{
					// A bare "Dispose();" statement deletes the current object.
					line = StringFunctions.GetLeadingWhitespace(line) + "delete this;";
				}
			}
		}

		/// <summary>
		/// Rewrites a catch clause. A type without a variable gets a generated name "e" plus
		/// exceptionCounter, which is shared across calls: with the counter at 0, "catch
		/// (IOException)" increments it and names the variable "e1". std:: types are caught by
		/// reference, other native types by value, and CLI types through "^"; named variables are
		/// registered one level deeper. Dots then become "::" on the whole line.
		/// </summary>
		internal static void ConvertCatchClause(ref string line, ref int exceptionCounter, int depth)
		{
			int parenIndex = StringExtensions.IndexOfChar(line, '(');
			if (parenIndex > -1)
			{
				string declaration = StringFunctions.GetBracketContents(line, parenIndex, Bracket.Round).Trim();
				int spaceIndex = StringExtensions.LastIndexOfChar(declaration, ' ');
				if (spaceIndex == -1)
				{
					exceptionCounter = exceptionCounter + 1;
					string baseType;
					string genericArgs;
					string arraySpec;
					CodeLineHelper.SplitAngleTypeParameters(declaration, out baseType, out genericArgs, out arraySpec);
					string cppType = TypeNames.GetFrameworkTypeName(baseType);
					string variableType;
					if (arraySpec.Length == 0 && StringExtensions.StartsWithOrdinal(cppType, "std::"))
					{
						variableType = cppType + genericArgs + TypeMapper.AttachPointerSymbol("%");
					}
					else if (Target.IsNative)
					{
						variableType = cppType + genericArgs + arraySpec + " ";
					}
					else
					{
						variableType = cppType + genericArgs + arraySpec + TypeMapper.AttachPointerSymbol("^");
					}
					string replacement = variableType + "e" + exceptionCounter.ToString();
					StringFunctions.ReplaceRange(ref line, parenIndex + 1, declaration.Length, replacement);
				}
				else
				{
					string typeText = declaration.Substring(0, spaceIndex).TrimEnd();
					string baseType;
					string genericArgs;
					string arraySpec;
					CodeLineHelper.SplitAngleTypeParameters(typeText, out baseType, out genericArgs, out arraySpec);
					string cppType = TypeNames.GetFrameworkTypeName(baseType);
					string variableType;
					if (arraySpec.Length == 0 && StringExtensions.StartsWithOrdinal(cppType, "std::"))
					{
						variableType = cppType + genericArgs + TypeMapper.AttachPointerSymbol("%");
					}
					else if (Target.IsNative)
					{
						variableType = cppType + genericArgs + arraySpec + " ";
					}
					else
					{
						variableType = cppType + genericArgs + arraySpec + TypeMapper.AttachPointerSymbol("^");
					}
					string variable = declaration.Substring(spaceIndex + 1);
					StringFunctions.ReplaceOutsideLiterals(ref line, typeText + " " + variable, variableType + variable, false, false, true);
					SymbolInfo symbol = SourceDeclarationRegistry.AddVariable(variable, false, false, "", cppType, false, depth + 1, false, false, false, genericArgs, arraySpec, false, false, false, false, false, false, baseType);
					if (symbol != null && symbol.hasConvertedName)
					{
						TypeMapper.AddRenameNote(variable, false, symbol.nameConversion);
					}
				}
			}
			line = line.Replace(".", "::");
		}

		/// <summary>
		/// Recognises a line that is a single keyword after trimming ';' and spaces. The flags
		/// passed by ref are only ever set to true, so the caller must clear them; isKeywordLine
		/// ends false when nothing matches, and isStatement is set for return, break, continue and
		/// throw.
		/// </summary>
		internal static void ClassifyKeywordLine(string line, out bool isKeywordLine, out bool isStatement, ref bool isTry, ref bool isCatch, ref bool isFinally, ref bool isGetter, ref bool isSetter, ref bool isElse, ref bool isDo, ref bool isChecked, ref bool isUnchecked, ref bool isUnsafe, ref bool isOpenBrace, ref bool isCloseBrace, ref bool isBreak, ref bool isAdd, ref bool isRemove)
		{
			string keyword = line.TrimEnd(';', ' ').Trim();
			isKeywordLine = true;
			isStatement = false;
			if (keyword == "{")
			{
				isOpenBrace = true;
				return;
			}
			if (keyword == "}")
			{
				isCloseBrace = true;
				return;
			}
			if (keyword == Keywords.Else)
			{
				isElse = true;
				return;
			}
			if (keyword == Keywords.Return)
			{
				isStatement = true;
				return;
			}
			if (keyword == Keywords.Get)
			{
				isGetter = true;
				return;
			}
			// A line that contains get but is not one of these accessor forms skips the set and
			// statement tests and is not a keyword line.
			if (StringFunctions.IndexOfUnqualified(keyword, Keywords.Get, 0, false, true) > -1)
			{
				if (keyword == Keywords.Private + " " + Keywords.Get ||
				    keyword == Keywords.Internal + " " + Keywords.Get ||
				    keyword == Keywords.Protected + " " + Keywords.Get ||
				    keyword == Keywords.Protected + " " + Keywords.Internal + " " + Keywords.Get)
				{
					isGetter = true;
					return;
				}
			}
			else
			{
				if (keyword == Keywords.Set)
				{
					isSetter = true;
					return;
				}
				// Likewise a line containing set that is not an accessor form goes straight to the
				// not-a-keyword result.
				if (StringFunctions.IndexOfUnqualified(keyword, Keywords.Set, 0, false, true) > -1)
				{
					if (keyword == Keywords.Private + " " + Keywords.Set ||
					    keyword == Keywords.Internal + " " + Keywords.Set ||
					    keyword == Keywords.Protected + " " + Keywords.Set ||
					    keyword == Keywords.Protected + " " + Keywords.Internal + " " + Keywords.Set)
					{
						isSetter = true;
						return;
					}
				}
				else
				{
					if (keyword == Keywords.Try)
					{
						isTry = true;
						return;
					}
					if (keyword == Keywords.Catch)
					{
						isCatch = true;
						return;
					}
					if (keyword == Keywords.Finally)
					{
						isFinally = true;
						return;
					}
					if (keyword == Keywords.Do)
					{
						isDo = true;
						return;
					}
					if (keyword == Keywords.Break)
					{
						isBreak = true;
						isStatement = true;
						return;
					}
					if (keyword == Keywords.Continue)
					{
						isStatement = true;
						return;
					}
					if (keyword == Keywords.Throw)
					{
						isStatement = true;
						return;
					}
					if (keyword == "checked")
					{
						isChecked = true;
						return;
					}
					if (keyword == "unchecked")
					{
						isUnchecked = true;
						return;
					}
					if (keyword == "unsafe")
					{
						isUnsafe = true;
						return;
					}
					if (keyword == Keywords.Add)
					{
						isAdd = true;
						return;
					}
					if (keyword == Keywords.Remove)
					{
						isRemove = true;
						return;
					}
				}
			}
			isKeywordLine = false;
		}

		/// <summary>
		/// Adjusts C# access words for C++: with none, private is added when addDefaultAccess is
		/// set; "protected internal" becomes "public protected"; internal becomes private only when
		/// internalToPrivate is set and otherwise stays.
		/// </summary>
		internal static void ConvertAccessModifiers(ref string line, bool isTypeDeclaration, bool internalToPrivate, bool addDefaultAccess)
		{
			if (!ConvertCSharpToCPlusPlus.CSharpConverter.HasAccessModifier(line))
			{
				if (addDefaultAccess)
				{
					line = StringFunctions.GetLeadingWhitespace(line) + Keywords.Private + " " + line.Trim();
				}
			}
			else if (StringFunctions.IndexOfUnqualified(line, Keywords.Protected + " " + Keywords.Internal, 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Protected + " " + Keywords.Internal, Keywords.Public + " " + Keywords.Protected, false, false, true);
			}
			else if (StringFunctions.IndexOfUnqualified(line, Keywords.Internal, 0, false, true) > -1)
			{
				if (internalToPrivate)
				{
					StringFunctions.ReplaceUnqualified(ref line, Keywords.Internal, Keywords.Private, false, false, true);
				}
			}
		}

		/// <summary>
		/// readonly becomes initonly, and a new modifier is removed when
		/// TypeMapper.ContainsNewBeforeAssignment reports one.
		/// </summary>
		internal static void ConvertFieldModifiers(ref string line)
		{
			if (StringFunctions.IndexOfUnqualified(line, Keywords.Readonly, 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.Readonly + " ", Keywords.Initonly + " ", false, false, true);
			}
			if (TypeMapper.ContainsNewBeforeAssignment(line))
			{
				StringFunctions.ReplaceUnqualified(ref line, Keywords.New + " ", "", false, false, true);
			}
		}

		internal static void RemoveUnsafe(ref string line)
		{
			if (StringFunctions.IndexOfUnqualified(line, "unsafe", 0, false, true) > -1)
			{
				StringFunctions.ReplaceUnqualified(ref line, "unsafe ", "", false, false, true);
			}
		}

		/// <summary>
		/// Rewrites C-style casts found by TryParseCast as "safe_cast&lt;T&gt;(operand)", removing
		/// one pair of parentheses that wraps the whole operand: "(int)(a + b)" gives
		/// "safe_cast&lt;" plus the converted type plus "&gt;(a + b)".
		/// </summary>
		internal static void ConvertCasts(ref string line)
		{
			int index = -1;
			while ((index = StringFunctions.IndexOfOutsideLiterals(line, '(', index + 1)) > -1)
			{
				int operandStart;
				string castType;
				string operand;
				if (CommonUtilities.TryParseCast(ref line, index, out operandStart, out castType, out operand))
				{
					int operandEnd = operandStart + operand.Length;
					operand = operand.Trim();
					if (StringExtensions.StartsWithChar(operand, '(') && StringExtensions.EndsWithChar(operand, ')') && StringFunctions.FindClosingBracket(operand, 0, Bracket.Round) == operand.Length - 1)
					{
						operand = operand.Substring(1, operand.Length - 2);
					}
					string cppType = TypeMapper.ConvertTypeReference(castType);
					string typeArgument = "<" + cppType + ">";
					string cast = "safe_cast" + typeArgument + "(" + operand + ")";
					StringFunctions.ReplaceRange(ref line, index, 1 + operandEnd - index, cast);
					// The scan resumes just after "safe_cast<" and the type, so casts nested in
					// the operand are converted as well.
					index += "safe_cast".Length + typeArgument.Length;
				}
			}
		}

		/// <summary>
		/// Maps C# type keywords to .NET names for non-native output; native output goes through
		/// NativeTypeConversion instead. String and Object gain "^", and the following replacements
		/// take it back where it does not belong: after new, when doubled, and before "::" or ".".
		/// </summary>
		internal static void ConvertToCliTypeNames(ref string line)
		{
			if (Target.IsNative)
			{
				NativeTypeConversion.ReplaceTypeNames(ref line);
				return;
			}
			// Uppercase String is handled before lowercase string, and any "String^^" produced is
			// collapsed by a later step.
			StringFunctions.ReplaceUnqualified(ref line, "byte", "Byte", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "char", "Char", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "decimal", "Decimal", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "long", "Int64", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "sbyte", "SByte", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "String", "String^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "string", "String^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "new String^", "new String", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "String^^", "String^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "String^ ^", "String ^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "String^::", "String::", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "String^.", "String.", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "Object", "Object^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "object", "Object^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "new Object^", "new Object", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "Object^^", "Object^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "Object^ ^", "Object ^", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "Object^::", "Object::", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "Object^.", "Object.", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "uint", "UInt32", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "ulong", "UInt64", true, false, true);
			StringFunctions.ReplaceUnqualified(ref line, "ushort", "UInt16", true, false, true);
		}

		/// <summary>
		/// Rewrites "x as Foo" as "dynamic_cast&lt;...&gt;(x)", or safe_cast on non-native output
		/// for an enum or value-type operand, without the null comparison that ConvertIsOperator
		/// adds. A '?' right after the type is included in it.
		/// </summary>
		internal static void ConvertAsOperator(ref string line)
		{
			int index = -1;
			while ((index = StringFunctions.IndexOfUnqualified(line, Keywords.As, index + 1, false, true)) > -1)
			{
				string operand = CodeLineHelper.GetLeftOperand(line, index, false).Trim();
				// 2 is the length of the as keyword.
				string typeName = CodeLineHelper.GetRightOperand(line, index + 2).Trim();
				int typeIndex = StringExtensions.IndexOfOrdinal(line, typeName, index + 2);
				if (typeIndex + typeName.Length < line.Length && line[typeIndex + typeName.Length] == '?')
				{
					typeName += "?";
				}
				string cppType = TypeMapper.ConvertTypeReference(typeName);
				string cast = "dynamic_cast";
				if (!Target.IsNative)
				{
					string operandType = SourceDeclarationRegistry.GetVariableTypeName(operand);
					if (operandType.Length > 0 && (CodeDetails.IsEnum(operandType) || CSharpSource.IsValueType(operandType)))
					{
						cast = "safe_cast";
					}
				}

				string replacement = cast + "<" + cppType + ">(" + operand + ")";
				StringFunctions.ReplaceOutsideLiterals(ref line, operand + " " + Keywords.As + " " + typeName, replacement, false, false, true);
			}
		}

		/// <summary>
		/// Only adds a note and never changes the line: a ':' inside parentheses that is neither
		/// part of "::" nor preceded there by a ternary '?' is taken as a named argument, so
		/// "f(count: 3)" is noted and "f(a ? b : c)" is not.
		/// </summary>
		internal static void CheckNamedArguments(string line)
		{
			if (StringExtensions.IndexOfOrdinal(line, ":") == -1)
			{
				return;
			}
			// Range-based for headers use ':' and are skipped when that conversion is on outside
			// CLI output.
			if (Options.ConvertToRangeForLoops && !Target.IsCLI && StringExtensions.StartsWithOrdinal(line.TrimStart(), Keywords.For))
			{
				return;
			}

			int index = -1;
			while ((index = StringFunctions.IndexOfOutsideLiterals(line, ':', index + 1)) > -1)
			{
				if (index == line.Length - 1)
				{
					return;
				}
				if (line[index + 1] == ':')
				{
					index++;
				}
				else
				{
					// The innermost '(' before the colon; with none, the check stops for the whole
					// line.
					int open = StringFunctions.FindOpeningBracketSimple(line, index, Bracket.Round);
					if (open == -1)
					{
						return;
					}
					// A colon directly inside "for (" ends the check.
					if (line.Substring(0, open).Trim() == Keywords.For)
					{
						return;
					}
					int questionIndex = StringFunctions.IndexOfOutsideLiterals(line, '?', open);
					if (questionIndex <= -1 || questionIndex >= index)
					{
						ConverterWarningsNotes.AddComment(NoteKind.NamedParameters);
					}
				}
			}
		}

		/// <summary>
		/// Cuts a trailing comment off the line; commentRemoved tells whether one was there.
		/// </summary>
		static void RemoveTrailingComment(ref string line, out bool commentRemoved)
		{
			string comment;
			// The comment text is split off and discarded; only whether one existed is reported.
			CodeLineHelper.SplitComment(ref line, out comment);
			commentRemoved = comment.Length > 0;
		}

		/// <summary>
		/// Writes the members on one line of an enum body to output, each on its own line with
		/// values converted. A pending attribute is written first on non-native output, or dropped
		/// with a note on native output. Member names are appended to memberNames, and
		/// trailingComment is written once and cleared. Empty and brace-only lines are left to the
		/// caller with handled false.
		/// </summary>
		internal static void ConvertEnumMembers(string line, string enumName, List<string> memberNames, ref string trailingComment, ref bool hasPendingAttribute, ref string pendingAttribute, StringBuilder output, out bool handled)
		{
			handled = false;
			if (line.Trim().Length > 0 && line.Trim() != "{" && line.Trim() != "}")
			{
				string indent = StringFunctions.GetLeadingWhitespace(line);
				if (hasPendingAttribute)
				{
					if (Target.IsNative)
					{
						ConverterWarningsNotes.AddCommentToExisting(output, NoteKind.AttributeForNativeOutput);
						hasPendingAttribute = false;
						pendingAttribute = "";
					}
					else
					{
						output.Append(StringFunctions.NewLine + indent + pendingAttribute);
					}
				}

				bool commentRemoved;
				// The comment is removed before splitting so a comma inside it does not create a
				// member.
				RemoveTrailingComment(ref line, out commentRemoved);
				string[] members = StringFunctions.SplitOutsideNesting(line, ',');
				for (int i = 0; i < members.Length; i++)
				{
					string member = members[i].Trim();
					// An empty item from a trailing comma is skipped; because the comma test below
					// counts it, the member before it keeps its comma.
					if (member.Length == 0)
					{
						continue;
					}

					string attributes;
					if (StringExtensions.StartsWithChar(member, '['))
					{
						ConversionSupport.ConvertAttribute(ref member, out attributes);
					}
					else
					{
						attributes = "";
					}
					string memberName = IdentifierHelper.GetLeadingIdentifier(member);
					memberNames.Add(memberName);
					if (Target.IsNative)
					{
						// Native output lets FrameworkConversionMethods rewrite the member
						// declaration using the enum name and the names seen so far.
						FrameworkConversionMethods.ConvertEnumMemberDeclaration(memberName, ref member, enumName, memberNames);
					}
					int equalsIndex = StringExtensions.IndexOfChar(member, '=');
					if (equalsIndex > -1)
					{
						// Value expressions get cast, member-access and type-name conversion.
						ConvertCasts(ref member);
						TypeMapper.ConvertMemberAccessOperators(ref member);
						ConvertToCliTypeNames(ref member);
					}
					if (attributes.Length > 0)
					{
						output.Append(StringFunctions.NewLine + indent + attributes);
					}
					if (i < members.Length - 1)
					{
						output.Append(StringFunctions.NewLine + indent + member + ",");
					}
					else
					{
						output.Append(StringFunctions.NewLine + indent + member);
					}
				}

				if (trailingComment.Length > 0)
				{
					output.Append(" //" + trailingComment);
					trailingComment = "";
				}
				handled = true;
			}
		}

		/// <summary>
		/// Turns "delegate (int x)" at the end of a line whose body opens with a brace into the
		/// lambda header "[&amp;] (int x)", and a trailing bare delegate into "[&amp;] ()". Returns
		/// true only when the line was rewritten.
		/// </summary>
		internal static bool ConvertAnonymousMethodHeader(ref string line, List<string> lines, int lineIndex)
		{
			int index = StringFunctions.IndexOfUnqualified(line, Keywords.Delegate, 0, false, true);
			if (index > -1 && BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex))
			{
				int afterKeyword = index + Keywords.Delegate.Length;
				if (afterKeyword < line.Length && StringFunctions.NextNonWhitespaceChar(line, afterKeyword) == '(')
				{
					int open = StringExtensions.IndexOfChar(line, '(', afterKeyword);
					int close = StringFunctions.FindClosingBracket(line, open, Bracket.Round);
					// The parameter list must end the line.
					if (close == line.Length - 1)
					{
						string parameterText = StringFunctions.GetBracketContents(line, open, Bracket.Round).Trim();
						string parameters;
						int parameterCount;
						string implicitOperandName = "";
						// Parameters are converted without registration or type lists, which is
						// why nulls are passed.
						ConvertParameterList(parameterText, out parameters, out parameterCount, false, false, ref implicitOperandName, false, false, false, null, null, false, "");
						line = line.Substring(0, index) + "[&] (" + parameters + ")";
						return true;
					}
				}
				else if (StringExtensions.EndsWithOrdinal(line.TrimEnd(), Keywords.Delegate))
				{
					line = line.Substring(0, index) + "[&] ()";
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Turns an expression lambda into a block over inserted lines. The line is cut after the
		/// parameters, which become "delegate(a, b)" or "delegate(auto x)", and "{", the body with
		/// ';', and "}" plus any remainder, or "};", are inserted after it with lineIndex moved
		/// past them. The result has the shape ConvertAnonymousMethodHeader accepts. Block lambdas
		/// and lines ending in "=&gt;" are left alone.
		/// </summary>
		internal static void ConvertLambdas(ref string line, List<string> lines, ref int lineIndex)
		{
			if (StringExtensions.EndsWithOrdinal(line, "=>"))
			{
				return;
			}

			int index = -1;
			while ((index = StringFunctions.IndexOfOutsideLiterals(line, "=>", index + 1, false, true)) > -1)
			{
				char next = StringFunctions.NextNonWhitespaceChar(line, index + "=>".Length);
				if (next == '{')
				{
					continue;
				}

				// The body ends at the first ';' or at the ')' that closes an enclosing call: in
				// "list.Where(x => x > 0).Count();" the body is " x > 0" and the remainder
				// ").Count();".
				int bodyEnd = line.Length - 1;
				int parenDepth = 0;
				for (int i = index + 2; i < line.Length; i++)
				{
					if (line[i] == ';')
					{
						bodyEnd = i;
						break;
					}
					if (line[i] == '(')
					{
						parenDepth++;
					}
					else if (line[i] == ')')
					{
						parenDepth--;
						if (parenDepth < 0)
						{
							bodyEnd = i - 1;
							break;
						}
					}
				}

				string body = line.Substring(index + 2, bodyEnd - index - 1);
				int bodyStart = StringExtensions.IndexOfOrdinal(line, body);
				string remainder;
				if (bodyStart + body.Length < line.Length)
				{
					remainder = line.Substring(bodyStart + body.Length);
				}
				else
				{
					remainder = "";
				}
				if (!StringExtensions.EndsWithChar(body, ';'))
				{
					body += ";";
				}

				string indent = StringFunctions.GetLeadingWhitespace(line);
				// Each insertion advances lineIndex first, so the new lines follow the current one
				// in order.
				lineIndex = lineIndex + 1;
				lines.Insert(lineIndex, indent + "{");
				lineIndex = lineIndex + 1;
				lines.Insert(lineIndex, indent + CommonUtilities.Indentation + body.TrimStart());
				if (remainder.Trim().Length > 0)
				{
					lineIndex = lineIndex + 1;
					lines.Insert(lineIndex, indent + "}");
					lineIndex = lineIndex + 1;
					lines.Insert(lineIndex, indent + remainder.TrimStart());
				}
				else
				{
					lineIndex = lineIndex + 1;
					lines.Insert(lineIndex, indent + "};");
				}

				if (StringFunctions.PreviousNonWhitespaceChar(line, index - 1) == ')')
				{
					int close = StringExtensions.LastIndexOfChar(line, ')', index);
					int open = StringFunctions.FindOpeningBracket(line, close, Bracket.Round);
					if (open > -1)
					{
						string parameters = line.Substring(open, 1 + close - open);
						// "async(x) =>" gets a space so it reads "async delegate(x)".
						if (StringExtensions.EndsWithOrdinal(line.Substring(0, open), "async"))
						{
							line = line.Insert(open, " ");
							open++;
							index++;
						}
						line = line.Substring(0, open) + Keywords.Delegate + parameters;
					}
				}
				else
				{
					// A single unparenthesised parameter is typed auto: "x =>" becomes
					// "delegate(auto x)".
					string parameter = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, index));
					int parameterStart = StringExtensions.LastIndexOfOrdinal(line, parameter, index);
					if (parameterStart > 0 && StringExtensions.EndsWithOrdinal(line.Substring(0, parameterStart), "async"))
					{
						line = line.Insert(parameterStart, " ");
						parameterStart++;
						index++;
					}
					line = line.Substring(0, parameterStart) + Keywords.Delegate + "(" + "auto" + " " + parameter + ")";
				}
			}
		}

		/// <summary>
		/// Handles event lines: "+=" or "-=" with a plain method name is converted through
		/// TypeMapper.ConvertDelegateCreation, and a null check guarding an event call is removed.
		/// Returns true when the line was handled.
		/// </summary>
		internal static bool ConvertEventInvocation(ref string line, string eventName, string ownerPrefix, List<string> lines, int lineIndex, int position, string className, string namespaceName)
		{
			string qualifiedName;
			if (ownerPrefix.Length > 0)
			{
				qualifiedName = ownerPrefix + "." + eventName;
			}
			else
			{
				qualifiedName = eventName;
			}

			// "-=" removes a handler the same way "+=" adds it.
			string assignOperator = position < line.Length && StringExtensions.StartsWithOrdinal(line.Substring(position).TrimStart(), "-=") ? "-=" : "+=";
			if (position < line.Length && StringExtensions.StartsWithOrdinal(line.Substring(position).TrimStart(), assignOperator))
			{
				// "+=".Length serves both operators since both are two characters long.
				int plusIndex = StringExtensions.IndexOfChar(line, assignOperator[0], position);
				string handler = line.Substring(plusIndex + "+=".Length).Trim().TrimEnd(';');
				// Only a plain identifier handler is converted; when the conversion leaves it
				// unchanged the line stays as it was and true is still returned.
				if (IdentifierHelper.IsIdentifier(handler))
				{
					string converted = TypeMapper.ConvertDelegateCreation(handler, className, namespaceName);
					if (converted != handler)
					{
						line = line.Substring(0, plusIndex) + assignOperator + " " + converted + ";";
					}
					return true;
				}
			}

			// Matches "if (Changed != nullptr)" exactly, or the same test joined with && at the
			// start or end of a larger condition.
			string compact = line.Trim().Replace(" ", "");
			bool isNullCheck = false;
			bool endsWithCheck = false;
			bool startsWithCheck = false;
			if (StringExtensions.StartsWithOrdinal(compact, "if("))
			{
				isNullCheck = compact == "if(" + qualifiedName + "!=nullptr)";
				if (!isNullCheck)
				{
					line = line.Replace("!=nullptr", "!= nullptr");
					line = line.Replace(qualifiedName + "!= nullptr", qualifiedName + " != nullptr");
					endsWithCheck = line.Contains(" && " + qualifiedName + " != nullptr");
					startsWithCheck = line.Contains(qualifiedName + " != nullptr && ");
				}
			}

			if (isNullCheck || endsWithCheck || startsWithCheck)
			{
				bool hasBraces = false;
				int openLine = -1;
				int closeLine = -1;
				// The next code line must be the invocation, or a "{" line followed by the
				// invocation and a "}" line; any other braced layout returns false.
				int nextLine = CodeLineHelper.FindNextCodeLine(lines, lineIndex + 1);
				if (nextLine > -1)
				{
					bool unexpectedLayout = false;
					if (StringExtensions.StartsWithChar(lines[nextLine].Trim(), '{'))
					{
						openLine = nextLine;
						nextLine = CodeLineHelper.FindNextCodeLine(lines, nextLine + 1);
						if (nextLine > -1)
						{
							closeLine = CodeLineHelper.FindNextCodeLine(lines, nextLine + 1);
							if (closeLine > -1 && StringExtensions.StartsWithChar(lines[closeLine].Trim(), '}'))
							{
								hasBraces = true;
							}
							else
							{
								unexpectedLayout = true;
							}
						}
						else
						{
							unexpectedLayout = true;
						}
					}
					if (unexpectedLayout)
					{
						return false;
					}

					// The invocation is either a direct call "Changed(" or an assignment from one.
					if (StringExtensions.StartsWithOrdinal(lines[nextLine].Trim(), eventName + "(") || lines[nextLine].Trim().Replace(" ", "").Contains("=" + eventName + "("))
					{
						if (isNullCheck)
						{
							// A lone null check is replaced by the text "ignore", as are its
							// braces, and the invocation is dedented by one indentation unit.
							line = "ignore";
							if (StringExtensions.StartsWithOrdinal(lines[nextLine], CommonUtilities.Indentation))
							{
								lines[nextLine] = lines[nextLine].Substring(CommonUtilities.Indentation.Length);
							}
							if (hasBraces)
							{
								lines[openLine] = "ignore";
								lines[closeLine] = "ignore";
							}
						}
						else if (endsWithCheck)
						{
							// In a compound condition only the event's null test is removed.
							line = line.Replace(" && " + qualifiedName + " != nullptr", "");
						}
						else if (startsWithCheck)
						{
							line = line.Replace(qualifiedName + " != nullptr && ", "");
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Wraps collection initializer lists as array arguments: "new List&lt;int&gt; { 1, 2 }"
		/// gets "()" after the '&gt;' and then becomes "new List&lt;int&gt;(new[] { 1, 2 })". Only
		/// empty parentheses are rewritten, and a '{' directly followed by another '{' is skipped.
		/// </summary>
		internal static void ConvertCollectionInitializers(ref string line)
		{
			int index = -1;
			while ((index = StringFunctions.IndexOfOutsideLiterals(line, '{', index + 1)) > 0)
			{
				if (StringFunctions.NextNonWhitespaceChar(line, index + 1) == '{')
				{
					continue;
				}
				if (StringFunctions.PreviousNonWhitespaceChar(line, index - 1) == '>')
				{
					int angleIndex = StringExtensions.LastIndexOfChar(line, '>', index - 1);
					// Empty parentheses are inserted after the generic type so the next step finds
					// "()" before the brace.
					line = line.Insert(angleIndex + 1, "()");
				}
				if (StringFunctions.PreviousNonWhitespaceChar(line, index - 1) == ')')
				{
					int closeParen = StringExtensions.LastIndexOfChar(line, ')', index - 1);
					if (StringFunctions.PreviousNonWhitespaceChar(line, closeParen - 1) == '(')
					{
						// The list's closing brace gets a ')' after it, and the empty pair's ')'
						// becomes "new[] ", moving the list inside the call; an unclosed brace
						// ends the method.
						int braceEnd = StringFunctions.FindClosingBracket(line, index, Bracket.Curly);
						if (braceEnd == -1)
						{
							return;
						}
						if (braceEnd + 1 == line.Length)
						{
							line = line + ")";
						}
						else
						{
							line = line.Insert(braceEnd + 1, ")");
						}
						StringFunctions.ReplaceRange(ref line, closeParen, 1, "new[] ");
					}
				}
			}
		}
	}
}

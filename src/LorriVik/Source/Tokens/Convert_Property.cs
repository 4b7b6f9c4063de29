/*
 * Rewrites C++/CLI-style property, indexer and member-access source text into native C++ form,
 * editing both the current line (passed by ref) and the surrounding list of input lines.
 * Convert_Property_Recursive renames out-of-class get/set definitions with the accessor prefixes
 * and turns in-class property declarations into pure virtual signatures or renamed accessor lines,
 * then replaces the declaration with a __declspec(property) line or the marker "ignore".
 * Convert_Indexer_Recursive does the same for indexers, producing operator [] and dropping a
 * setter whose only statement assigns the getter's returned expression. Convert_Complex and
 * Convert_Dynamic rewrite calls around a parameter name and shift the caller's scan positions by
 * any length change. Unwanted lines are overwritten with "ignore" rather than removed, so indices
 * into inputFile found earlier stay valid.
 */
using System.Collections.Generic;
using LorriVik.Choice;
using LorriVik.Message;
using LorriVik.Program;
using LorriVik.Source;
using LorriVik.Strings;
using String = LorriVik.Strings.String;

namespace LorriVik.Source.Tokens
{
	internal static partial class Convert_Property
	{
		internal static void Convert_Property_Recursive(ref string line, List<string> inputFile, int currentLineIndex)
		{
			// Computed before any rewriting, because later steps strip the static keyword from
			// line; the flag decides whether static is removed from a definition or added to
			// separately written accessor lines.
			bool staticProperty = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_STATIC, 0, false, true, false) > -1;

			int get = String.INDEX_OF(line, "::get(", 0, false, true, false);

			if (get > -1)
			{
				// Searching backward from get - 1 skips the "::get" match itself, so className
				// marks the "::" before the property name.
				int className = Line.LAST_INDEX_OF(line, "::", get - 1);
				if (className > -1)
				{
					// Removal happens first because it lies after className, leaving that index
					// valid for the insert. Example: "int Foo::Bar::get()" becomes "int
					// Foo::Bar()" and then "int Foo::" + METHOD_GET_PREFIX + "Bar()".
					line = line.Remove(get, "::get".Length);
					line = line.Insert(className + "::".Length, Accessor.METHOD_GET_PREFIX);

					if (staticProperty)
					{
						// The index is searched again because line has changed since
						// staticProperty was computed; Length + 1 also removes the following
						// space.
						int staticIndex = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_STATIC + " ", 0, false, true, false);
						line = line.Remove(staticIndex, C_Keyword.KEYWORD_STATIC.Length + 1);
					}
					else if (Global.IsGlobalConst)
					{
						// Only non-static getters take the trailing const, and only when the
						// global const option is on.
						line = line + " const";
					}
				}

				// Returns even when no class qualifier was found, so a getter line is never
				// treated as a setter or a declaration.
				return;
			}

			int set = String.INDEX_OF(line, "::set(", 0, false, true, false);
			if (set > -1)
			{
				int className = Line.LAST_INDEX_OF(line, "::", set - 1);
				if (className > -1)
				{
					line = line.Remove(set, "::set".Length);
					line = line.Insert(className + "::".Length, Accessor.METHOD_SET_PREFIX);

					// The parameter is rewritten only when a const reference is required and the
					// parameter list does not already contain const.
					if (Requires_Const_Reference(line))
					{
						int indexOpen = line.IndexOf('(');
						if (indexOpen > -1)
						{
							char quote = String.GET_FIRST_CHARACTER_IN_LINE(line, indexOpen + 1);

							int indexClose = line.IndexOf(quote, indexOpen + 1);
							// space is taken as the gap between the parameter's type and its name;
							// the sigil checks below look on either side of it.
							int space = line.IndexOf(' ', indexClose);

							if (space > -1 && String.INDEX_OF_WORD(line, "const ", indexOpen + 1, false, true, false) == -1)
							{
								char c = line[space + 1];
								// Example: "(String ^v)" loses the '^' after the space, while
								// "(String^ v)" loses the one before it and space moves back one;
								// either way, one space remains at the boundary.
								if (c == '*' || c == '&' || c == '%' || c == '^')
								{
									line = line.Remove(space + 1, 1);
								}
								else
								{
									char p = line[space - 1];
									if (p == '*' || p == '&' || p == '%' || p == '^')
									{
										line = line.Remove(space - 1, 1);
										--space;
									}
								}
								// The single space at the type/name boundary becomes the reference
								// symbol; space is moved back by one above when the removed
								// sigil lay before it, so it still marks that boundary.
								String.REPLACE_AT(ref line, space, 1, CORE.Convert_Symbol("&"));

								// All earlier edits lie after indexOpen, so inserting "const "
								// right after the parenthesis is still correctly placed.
								line = line.Insert(indexOpen + 1, "const ");
							}
						}
					}

					if (staticProperty)
					{
						int staticIndex = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_STATIC + " ", 0, false, true, false);
						line = line.Remove(staticIndex, C_Keyword.KEYWORD_STATIC.Length + 1);
					}
				}

				return;
			}

			// Reached only for declarations containing the property keyword, not for accessor
			// definitions.
			int firstIndexer = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_PROPERTY, 0, false, true, false);
			if (firstIndexer == -1)
			{
				return;
			}

			// Single-line form with accessors inside braces, such as "property int Count { int
			// get(); void set(int v); }".
			if (Line.ENDS_WITH(line, '}'))
			{
				int startGetBraces = Bracket.FIND_OPEN(line, line.Length - 1, BracketType.Curly);
				if (startGetBraces > -1)
				{
					// Example: "property int Count { int get(); }" gives lineBeforeGetBraces
					// "property int Count", name "Count", and indexParameter "int", the text
					// between the keyword and the name.
					string lineBeforeGetBraces = line.Substring(0, startGetBraces).TrimEnd();
					string name = NamespaceOrClass.GET_LAST_WORD_IN_LINE(lineBeforeGetBraces);
					int nameIndex = Line.LAST_INDEX_OF(lineBeforeGetBraces, name);

					int indexerParenFirstIndex = firstIndexer + C_Keyword.KEYWORD_PROPERTY.Length;
					string indexParameter = line.Substring(0, nameIndex).Substring(indexerParenFirstIndex).Trim();
					string type = Convert_Type(indexParameter);

					// New signatures are inserted directly after the declaration, the getter first
					// and the setter after it, so incrementing before each insert keeps them in
					// that order.
					int signatureLines = currentLineIndex;

					bool gettersAndSetters = String.INDEX_OF_WORD(line, "get(", 0, false, true, false) > -1;

					if (gettersAndSetters)
					{
						++signatureLines;

						// A type ending in '^' gets no extra space, so the handle sigil stays
						// attached to the type before the method name.
						inputFile.Insert(signatureLines, String.GET_INDENTATION_IN_LINE(line) + C_Keyword.KEYWORD_VIRTUAL + " " + (Line.ENDS_WITH(indexParameter, '^') ? indexParameter : indexParameter + " ") + Accessor.METHOD_GET_PREFIX + name + "()" + (Global.IsGlobalConst ? " const" : "") + " = 0;");
					}

					bool hasSetter = line.Contains("void set(");
					if (hasSetter)
					{
						++signatureLines;

						if (Requires_Const_Reference(line))
						{
							if (Global.IncludeParameterNames)
							{
								inputFile.Insert(signatureLines, String.GET_INDENTATION_IN_LINE(line) + C_Keyword.KEYWORD_VIRTUAL + " " + C_Keyword.KEYWORD_VOID + " " + Accessor.METHOD_SET_PREFIX + name + "(const " + type + CORE.Convert_Symbol("&") + C_Keyword.PARAMETER_VALUE + ") = 0;");
							}
							else
							{
								inputFile.Insert(signatureLines, String.GET_INDENTATION_IN_LINE(line) + C_Keyword.KEYWORD_VIRTUAL + " " + C_Keyword.KEYWORD_VOID + " " + Accessor.METHOD_SET_PREFIX + name + "(const " + type + "&) = 0;");
							}
						}
						else
						{
							// Only std::wstring counts as primitive here; the generic check
							// decides isOutputTypePrimitive for everything else.
							bool isPrimitive = type == "std::wstring";
							ClassMethod.AlterOutputTypeIfGeneric(type, out string genericClass, out string templateArgs, out string type2);
							bool isOutputTypePrimitive = !isPrimitive && Accessor.IS_PRIMITIVE_OUTPUT_TYPE(genericClass, templateArgs);

							// The call reports through hasConst and hasAmpersand whether the
							// setter parameter is rebuilt with const and a reference.
							CORE.REMOVE_CONST_OR_REFERENCE(indexParameter, isPrimitive, isOutputTypePrimitive, false, false, true, false, out bool hasConst, out bool hasAmpersand);
							if (Global.IncludeParameterNames)
							{
								string paramType;
								// Pointer and handle types keep their sigil next to the parameter
								// name; other types need a separating space.
								if (Line.ENDS_WITH(indexParameter, '^') || Line.ENDS_WITH(indexParameter, '*'))
								{
									paramType = indexParameter;
								}
								else
								{
									paramType = indexParameter + " ";
								}
								inputFile.Insert(signatureLines, String.GET_INDENTATION_IN_LINE(line) + C_Keyword.KEYWORD_VIRTUAL + " " + C_Keyword.KEYWORD_VOID + " " + Accessor.METHOD_SET_PREFIX + name + "(" + (hasConst ? "const " : "") + (hasAmpersand ? type + CORE.Convert_Symbol("&") : paramType) + C_Keyword.PARAMETER_VALUE + ") = 0;");
							}
							else
							{
								inputFile.Insert(signatureLines, String.GET_INDENTATION_IN_LINE(line) + C_Keyword.KEYWORD_VIRTUAL + " " + C_Keyword.KEYWORD_VOID + " " + Accessor.METHOD_SET_PREFIX + name + "(" + (hasConst ? "const " : "") + (hasAmpersand ? type + "&" : indexParameter) + ") = 0;");
							}
						}
					}

					if (Global.UseDeclspecProperty)
					{
						// The comma appears only when both accessors exist. Example with both for
						// Count: "int __declspec(property(get=<GET>Count, put=<SET>Count))
						// Count;".
						line = String.GET_INDENTATION_IN_LINE(line) + indexParameter + " __declspec(property(" + (gettersAndSetters ? "get=" + Accessor.METHOD_GET_PREFIX + name + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + Accessor.METHOD_SET_PREFIX + name : "") + ")) " + name + ";";
					}
					else
					{
						// Without declspec output, the declaration line is replaced by the marker
						// and only the generated accessor signatures remain.
						line = "ignore";
					}
				}

				return;
			}

			// Multi-line form: the property name is the last word of the declaration, and get/set
			// appear on the following lines.
			string nm = NamespaceOrClass.GET_LAST_WORD_IN_LINE(line);
			int ni = Line.LAST_INDEX_OF(line, nm);

			int indexerParenFirstIndexNoBracket = firstIndexer + C_Keyword.KEYWORD_PROPERTY.Length;
			string indexParameterNoBracket = line.Substring(0, ni).Substring(indexerParenFirstIndexNoBracket).Trim();
			string typeNoBracket = Convert_Type(indexParameterNoBracket);

			bool gettersAndSettersNoBracket = false;
			// The second search catches a handle return type written with no space before get, as
			// in "String^get(".
			if (List.Contains(inputFile, " get(", currentLineIndex + 1, false, false, out int getLineNoBracket, string.Empty, false) || List.Contains(inputFile, "^get(", currentLineIndex + 1, false, false, out getLineNoBracket, string.Empty, false))
			{
				gettersAndSettersNoBracket = true;
				string newString;
				// The static keyword sits only on the property line, so a static property's
				// accessor needs it added when it becomes a standalone method.
				if (staticProperty)
				{
					newString = String.GET_INDENTATION_IN_LINE(inputFile[getLineNoBracket]) + C_Keyword.KEYWORD_STATIC + " " + inputFile[getLineNoBracket].Trim();
				}
				else
				{
					newString = inputFile[getLineNoBracket].TrimEnd();
				}

				Accessor.REMOVE_CONST_STRINGS(ref newString);

				// The semicolon is stripped and restored so that " const" lands before it and not
				// after it.
				bool isSemicolon = Line.ENDS_WITH(newString, ';');

				if (isSemicolon)
				{
					newString = newString.TrimEnd(';', ' ');
				}
				if (!staticProperty && Global.IsGlobalConst)
				{
					newString += " const";
				}
				if (isSemicolon)
				{
					newString += ";";
				}
				// These swaps put const ahead of override and sealed and virtual ahead of const.
				// For example, "int get() override const" becomes "int get() const override".
				String.REPLACE_WORDS(ref newString, "override const", "const override", false, false, true);
				String.REPLACE_WORDS(ref newString, "sealed const", "const sealed", false, false, true);
				String.REPLACE_WORDS(ref newString, "const virtual", "virtual const", false, false, true);

				int get_index_noBracket = Line.INDEX_OF(newString, "get(");
				String.REPLACE_AT(ref newString, get_index_noBracket, "get".Length, Accessor.METHOD_GET_PREFIX + nm);
				// The accessor leaves the property block, so it loses one indentation level: up to
				// four characters, or all of it if there is less.
				int indentationLength = String.GET_INDENTATION_IN_LINE(newString).Length;
				int indentSizeNoBracket;
				if (indentationLength >= 4)
				{
					indentSizeNoBracket = 4;
				}
				else
				{
					indentSizeNoBracket = indentationLength;
				}

				String.UNINDENT_LINE(ref newString, indentSizeNoBracket);
				inputFile[getLineNoBracket] = newString;

				// A getter with a braced body has every line from its open brace to its close
				// brace unindented by the same amount, keeping the body aligned with its
				// signature.
				if (!Line.ENDS_WITH(newString, ';') && List.Contains(inputFile, "{", getLineNoBracket + 1, true, false, out int openBraceGetLine, string.Empty, false))
				{
					int closeBraceGetLine = List.Find_Close_Brace(inputFile, openBraceGetLine);
					for (int x = openBraceGetLine; x <= closeBraceGetLine; x++)
					{
						string s = inputFile[x];

						String.UNINDENT_LINE(ref s, indentSizeNoBracket);

						inputFile[x] = s;
					}
				}
			}

			bool gettersAndSettersNoBracketFlag = false;
			if (List.Contains(inputFile, "void set(", currentLineIndex + 1, false, false, out int setLineNoBracket, string.Empty, false))
			{
				gettersAndSettersNoBracketFlag = true;
				string newString;
				if (staticProperty)
				{
					newString = String.GET_INDENTATION_IN_LINE(inputFile[setLineNoBracket]) + C_Keyword.KEYWORD_STATIC + " " + inputFile[setLineNoBracket].Trim();
				}
				else
				{
					newString = inputFile[setLineNoBracket].TrimEnd();
				}
				// The property type in the setter parameter becomes "const T&" unless the line
				// already holds const; the Replace then closes the gap between the reference
				// symbol and the parameter name.
				if (Requires_Const_Reference(line) && String.INDEX_OF_WORD(newString, "const ", 0, false, true, false) == -1)
				{
					String.REPLACE_WORDS(ref newString, indexParameterNoBracket, "const " + typeNoBracket + CORE.Convert_Symbol("&"), false, false, true);

					newString = newString.Replace(" & ", " &");
				}
				// The + 1 skips the matched leading space so the index points at "set" itself.
				int set_index_noBracket = Line.INDEX_OF(newString, " set(") + 1;
				String.REPLACE_AT(ref newString, set_index_noBracket, "set".Length, Accessor.METHOD_SET_PREFIX + nm);
				int indentationLengthSet = String.GET_INDENTATION_IN_LINE(newString).Length;
				int indentSizeSetNoBracket;
				if (indentationLengthSet >= 4)
				{
					indentSizeSetNoBracket = 4;
				}
				else
				{
					indentSizeSetNoBracket = indentationLengthSet;
				}

				String.UNINDENT_LINE(ref newString, indentSizeSetNoBracket);
				inputFile[setLineNoBracket] = newString;

				if (!Line.ENDS_WITH(newString, ';') && List.Contains(inputFile, "{", setLineNoBracket + 1, true, false, out int openBraceSetLine, string.Empty, false))
				{
					int closeBraceSetLine = List.Find_Close_Brace(inputFile, openBraceSetLine);
					for (int x = openBraceSetLine; x <= closeBraceSetLine; x++)
					{
						string s = inputFile[x];

						String.UNINDENT_LINE(ref s, indentSizeSetNoBracket);

						inputFile[x] = s;
					}
				}
			}

			if (Global.UseDeclspecProperty)
			{
				line = String.GET_INDENTATION_IN_LINE(line) + indexParameterNoBracket + " __declspec(property(" + (gettersAndSettersNoBracket ? "get=" + Accessor.METHOD_GET_PREFIX + nm + (gettersAndSettersNoBracketFlag ? ", " : "") : "") + (gettersAndSettersNoBracketFlag ? "put=" + Accessor.METHOD_SET_PREFIX + nm : "") + ")) " + nm + ";";
			}
			else
			{
				line = "ignore";
			}

			// The property's own braces become markers, leaving the rewritten accessors at class
			// level.
			if (List.Contains(inputFile, "{", currentLineIndex + 1, false, false, out int openLineBrace, string.Empty, true))
			{
				int closeLineBrace = List.Find_Close_Brace(inputFile, openLineBrace);

				if (closeLineBrace > -1)
				{
					inputFile[openLineBrace] = "ignore";
					inputFile[closeLineBrace] = "ignore";
				}
			}
		}

		internal static void Convert_Indexer_Recursive(ref string line, List<string> inputFile, int currentLineIndex)
		{
			// Out-of-class default indexer getter, such as "T Foo::default::get(int i)".
			int getIndexerIndex = String.INDEX_OF(line, "::default::get(", 0, false, true, false);

			if (getIndexerIndex > -1)
			{
				string className = NamespaceOrClass.GET_NAMESPACE_OR_TYPE_NAME_BEFORE_INDEX(line.Substring(0, getIndexerIndex));
				// The getter is rewritten to return a reference only when the same class also
				// defines a default setter later in the file.
				if (List.Contains(inputFile, className + "::default::set(", currentLineIndex + 1, false, false, out int setIndexerIndex, string.Empty, true))
				{
					// A generic return type loses its handle and becomes a reference. For example,
					// "T^ " and "T ^" first turn into "T ", which then turns into T followed by
					// the reference symbol.
					string generic = NamespaceOrClass.GET_GENERIC_TYPE(line);
					if (generic.Length > 0)
					{
						String.REPLACE(ref line, generic + "^ ", generic + " ", false, false, true);
						String.REPLACE(ref line, generic + " ^", generic + " ", false, false, true);
						String.REPLACE(ref line, generic + " ", generic + CORE.Convert_Symbol("&"), false, false, true);
					}

					string backingVar = "";
					if (List.Contains(inputFile, "{", currentLineIndex + 1, true, false, out int getOpenBrace, string.Empty, false))
					{
						int getCloseBrace = List.Find_Close_Brace(inputFile, getOpenBrace);
						// backingVar ends up as the expression from the last return in the getter
						// body. For example, "return items[i];" gives "items[i]".
						for (int x = getOpenBrace + 1; x < getCloseBrace; x++)
						{
							string e = inputFile[x].Trim();

							if (Line.STARTS_WITH(e, C_Keyword.KEYWORD_RETURN))
							{
								backingVar = e.Substring(C_Keyword.KEYWORD_RETURN.Length).Trim().TrimEnd(';', ' ');
							}
						}
					}

					if (backingVar.Length > 0 && List.Contains(inputFile, "{", setIndexerIndex + 1, true, false, out int setIndexerOpenBrace, string.Empty, false))
					{
						int setIndexerCloseBrace = List.Find_Close_Brace(inputFile, setIndexerOpenBrace);

						if (setIndexerCloseBrace > -1)
						{
							bool isMatching = false;
							int count = 0;
							// The setter matches only if its body has exactly one statement other
							// than blanks and comments, and that statement, with spaces ignored,
							// is backingVar = PARAMETER_VALUE. A second statement stops the loop
							// as a mismatch.
							for (int x = setIndexerOpenBrace + 1; x < setIndexerCloseBrace; x++)
							{
								string l = inputFile[x].Trim();

								if (l.Length > 0 && !Line.STARTS_WITH(l, "//"))
								{
									++count;

									if (count > 1)
									{
										isMatching = false;
										break;
									}
									if (Line.REMOVE_SPACES(l.Trim()) == Line.REMOVE_SPACES(backingVar) + "=" + C_Keyword.PARAMETER_VALUE + ";")
									{
										isMatching = true;
									}
								}
							}

							if (isMatching)
							{
								// A matched setter is redundant once operator [] returns a
								// reference, so the whole definition becomes markers.
								for (int x = setIndexerIndex; x <= setIndexerCloseBrace; x++)
								{
									inputFile[x] = "ignore";
								}
							}
						}
					}
				}

				// The getter is renamed whether or not a setter matched.
				String.REPLACE(ref line, "::default::get(", "::operator [](", false, false, true);

				return;
			}

			// A setter definition that reaches here was not removed as matching a getter, so it
			// cannot be converted: it is reported and commented out.
			int setIndexerValue = String.INDEX_OF(line, "::default::set(", 0, false, true, false);
			if (setIndexerValue > -1)
			{
				Error.Show(ErrorInfo.CannotSpecifySeparateIndexerSetLogic);
				List.Comment_Out_Block(ref line, inputFile, currentLineIndex);
				return;
			}

			int firstIndexer = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_PROPERTY, 0, false, true, false);
			if (firstIndexer == -1)
			{
				return;
			}

			int indexerBracket = line.IndexOf('[');
			// The '[' must be the indexer's own bracket, not one inside a parameter list or a
			// generic argument.
			if ((indexerBracket == -1) || Bracket.IS_BETWEEN(line, indexerBracket, BracketType.Round) || Bracket.IS_BETWEEN(line, indexerBracket, BracketType.Angle))
			{
				return;
			}

			// For a default indexer, getIndexer marks "default["; otherwise it marks the start of
			// the indexer's name before the bracket, and a missing name ends the conversion.
			int getIndexer = String.INDEX_OF_WORD(line, C_Keyword.KEYWORD_DEFAULT + "[", 0, false, true, false);

			if (getIndexer == -1)
			{
				string clas = NamespaceOrClass.GET_LAST_WORD_IN_LINE(line.Substring(0, indexerBracket));
				if (clas.Length == 0)
				{
					return;
				}
				getIndexer = Line.LAST_INDEX_OF(line, clas, indexerBracket);
			}

			if (Line.ENDS_WITH(line, '}'))
			{
				bool hasSet = line.Contains("void set(");

				// Text before the name, minus the property keyword and any trailing handle, is the
				// return type. A setter makes the pure virtual operator return a reference.
				string beforeBracket = line.Substring(0, getIndexer).TrimEnd('^', ' ');
				String.REPLACE(ref beforeBracket, C_Keyword.KEYWORD_PROPERTY + " ", "", false, false, true);

				string param = Bracket.EXTRACT(line, indexerBracket, BracketType.Square).Trim();
				line = beforeBracket + (hasSet ? CORE.Convert_Symbol("&") : " ") + "operator [](" + param + ") = 0;";
				return;
			}

			string backingField = "";
			bool hasSetter = false;
			string getDeclaration = "";
			bool hasGetter = false;
			string genType = "";
			bool processedAlready = false;

			// Without a getter, the multi-line indexer is left unchanged.
			if (List.Contains(inputFile, " get(", currentLineIndex + 1, false, false, out int getLineIndex, string.Empty, false) || List.Contains(inputFile, "^get(", currentLineIndex + 1, false, false, out getLineIndex, string.Empty, false))
			{
				string getLine = inputFile[getLineIndex].Trim();
				Accessor.REMOVE_CONST_STRINGS(ref getLine);
				int getIndex = Line.INDEX_OF(getLine, "get(");
				int getIndexEnd = getIndex + "get".Length;
				// genType holds the getter's parameter list, and getDeclaration holds its return
				// type. hasGetter is set only when that return type ends in '^'.
				genType = Bracket.EXTRACT(getLine, getIndexEnd, BracketType.Round).Trim();

				getDeclaration = getLine.Substring(0, getIndex).Trim();
				if (Line.ENDS_WITH(getDeclaration, '^'))
				{
					getDeclaration = getDeclaration.TrimEnd('^', ' ');
					hasGetter = true;
				}

				inputFile[getLineIndex] = "ignore";

				// A getter that is only declared leaves nothing to move, so processedAlready makes
				// the operator a plain declaration below.
				if (Line.ENDS_WITH(getLine, ';'))
				{
					processedAlready = true;
				}
				else if (List.Contains(inputFile, "{", getLineIndex + 1, true, false, out int getOpenBrace, string.Empty, false))
				{
					int getCloseBrace = List.Find_Close_Brace(inputFile, getOpenBrace);

					inputFile[getLineIndex] = "ignore";
					inputFile[getOpenBrace] = "ignore";
					inputFile[getCloseBrace] = "ignore";

					// The getter body is unindented by four characters, and its braces are
					// dropped, so these statements become the operator's body inside the indexer's
					// own braces. The last return supplies backingField.
					for (int x = getOpenBrace + 1; x < getCloseBrace; x++)
					{
						string l = inputFile[x];
						String.UNINDENT_LINE(ref l, 4);
						inputFile[x] = l;
						if (Line.STARTS_WITH(l.TrimStart(), C_Keyword.KEYWORD_RETURN))
						{
							backingField = l.TrimStart().Substring(C_Keyword.KEYWORD_RETURN.Length).Trim().TrimEnd(';', ' ');
						}
					}
				}
			}
			else
			{
				return;
			}

			if (List.Contains(inputFile, "void set(", currentLineIndex + 1, false, false, out int setLineIndex, string.Empty, false))
			{
				hasSetter = true;

				string setLine = inputFile[setLineIndex].TrimEnd();

				// A setter that is only declared is dropped, and the operator line is marked for
				// termination.
				if (Line.ENDS_WITH(setLine, ';'))
				{
					processedAlready = true;
					inputFile[setLineIndex] = "ignore";
				}
				else
				{
					bool isMatching = false;
					if (backingField.Length > 0 && List.Contains(inputFile, "{", setLineIndex + 1, true, false, out int setOpenBrace, string.Empty, false))
					{
						int setCloseBrace = List.Find_Close_Brace(inputFile, setOpenBrace);
						if (setCloseBrace > -1)
						{
							bool matchingSetBody = false;
							int count = 0;
							// This uses the same one-statement test as for default indexers: the
							// only statement must assign PARAMETER_VALUE to backingField.
							for (int x = setOpenBrace + 1; x < setCloseBrace; x++)
							{
								string s = inputFile[x].Trim();

								if (s.Length > 0 && !Line.STARTS_WITH(s, "//"))
								{
									++count;

									if (count > 1)
									{
										matchingSetBody = false;
										break;
									}
									if (Line.REMOVE_SPACES(s.Trim()) == Line.REMOVE_SPACES(backingField) + "=" + C_Keyword.PARAMETER_VALUE + ";")
									{
										matchingSetBody = true;
									}
								}
							}

							if (matchingSetBody)
							{
								isMatching = true;
								for (int x = setLineIndex; x <= setCloseBrace; x++)
								{
									inputFile[x] = "ignore";
								}
							}
						}
					}

					if (!isMatching)
					{
						// A setter that does not match is commented out, and its first line is
						// replaced by the unconverted-setter marker line.
						List.Comment_Out_Block(ref setLine, inputFile, setLineIndex);
						inputFile[setLineIndex] = ClassMethod.FORMAT_LINE(String.GET_INDENTATION_IN_LINE(inputFile[setLineIndex]) + C_Keyword.UNCONVERTED_SETTER_LINE);
						Error.Show(ErrorInfo.CannotSpecifySeparateIndexerSetLogic);
					}
				}
			}

			// A setter makes the operator return a reference, a '^' getter return type makes it
			// return a pointer, and otherwise a space separates type and operator. Example:
			// getDeclaration "int", genType "int i", with a setter, gives "int" + the reference
			// symbol + "operator [](int i)".
			string prefix;
			if (hasSetter)
			{
				prefix = CORE.Convert_Symbol("&");
			}
			else if (hasGetter)
			{
				prefix = CORE.Convert_Symbol("*");
			}
			else
			{
				prefix = " ";
			}

			line = String.GET_INDENTATION_IN_LINE(line) + getDeclaration + prefix + "operator [](" + genType + ")";

			// Only a declaration-only accessor ends the operator with ';'. Otherwise the indexer's
			// braces are kept to hold the moved getter body.
			if (processedAlready)
			{
				line = line + ";";

				if (List.Contains(inputFile, "{", currentLineIndex + 1, false, false, out int openBraceIndex, string.Empty, true))
				{
					int closeBraceIndex = List.Find_Close_Brace(inputFile, openBraceIndex);

					if (closeBraceIndex > -1)
					{
						inputFile[openBraceIndex] = "ignore";
						inputFile[closeBraceIndex] = "ignore";
					}
				}
			}
		}

		internal static void Convert_Complex(ref string line, string parameterName, ref int searchIndex, ref int previousLength)
		{
			// previousLength marks the end of the matched parameter; there is nothing left to
			// examine when it is at or past the end of the line.
			if (previousLength >= line.Length)
			{
				return;
			}

			// Each call updates searchIndex and previousLength by reference, so the next
			// replacement searches positions that are still correct.
			Member.REPLACE_MEMBER_WITH_FUNCTION(ref line, parameterName, "Imaginary", "std::imag", ref searchIndex, ref previousLength);
			Member.REPLACE_MEMBER_WITH_FUNCTION(ref line, parameterName, "Real", "std::real", ref searchIndex, ref previousLength);
			Member.REPLACE_MEMBER_WITH_FUNCTION(ref line, parameterName, "Phase", "std::arg", ref searchIndex, ref previousLength);

			// This handles the parameter as the sole argument of a call, such as "Complex.Abs(z)",
			// where '(' comes right before it and ')' right after.
			if (searchIndex > 0 && String.GET_LAST_CHARACTER_IN_LINE(line, searchIndex - 1) == '(' && previousLength < line.Length && String.GET_FIRST_CHARACTER_IN_LINE(line, previousLength) == ')')
			{
				int openParenIndex = line.LastIndexOf('(', searchIndex);
				// clas is the qualified name before the parenthesis; it must match one of the
				// spellings below exactly, or type stays empty and nothing changes.
				string clas = NamespaceOrClass.GET_NAMESPACE_OR_TYPE_NAME_BEFORE_INDEX(line.Substring(0, openParenIndex));
				if (clas.Length > 0)
				{
					int nameIndex = Line.LAST_INDEX_OF(line, clas, openParenIndex - 1);

					string type;
					switch (clas)
					{
						case "System.Numerics.Complex.Abs":
						case "Complex.Abs":
						case "std::complex.Abs":
							type = "std::abs";
							break;
						case "System.Numerics.Complex.Conjugate":
						case "Complex.Conjugate":
						case "std::complex.Conjugate":
							type = "std::conj";
							break;
						case "System.Numerics.Complex.Cos":
						case "Complex.Cos":
						case "std::complex.Cos":
							type = "std::cos";
							break;
						case "System.Numerics.Complex.Cosh":
						case "Complex.Cosh":
						case "std::complex.Cosh":
							type = "std::cosh";
							break;
						case "System.Numerics.Complex.Exp":
						case "Complex.Exp":
						case "std::complex.Exp":
							type = "std::exp";
							break;
						case "System.Numerics.Complex.Log":
						case "Complex.Log":
						case "std::complex.Log":
							type = "std::log";
							break;
						case "System.Numerics.Complex.Log10":
						case "Complex.Log10":
						case "std::complex.Log10":
							type = "std::log10";
							break;
						case "System.Numerics.Complex.Pow":
						case "Complex.Pow":
						case "std::complex.Pow":
							type = "std::pow";
							break;
						case "System.Numerics.Complex.Sin":
						case "Complex.Sin":
						case "std::complex.Sin":
							type = "std::sin";
							break;
						case "System.Numerics.Complex.Sinh":
						case "Complex.Sinh":
						case "std::complex.Sinh":
							type = "std::sinh";
							break;
						case "System.Numerics.Complex.Sqrt":
						case "Complex.Sqrt":
						case "std::complex.Sqrt":
							type = "std::sqrt";
							break;
						case "System.Numerics.Complex.Tan":
						case "Complex.Tan":
						case "std::complex.Tan":
							type = "std::tan";
							break;
						case "System.Numerics.Complex.Tanh":
						case "Complex.Tanh":
						case "std::complex.Tanh":
							type = "std::tanh";
							break;
						default:
							type = "";
							break;
					}

					if (type.Length > 0)
					{
						String.REPLACE_AT(ref line, nameIndex, clas.Length, type);
						// Both positions shift by the length difference. Example: "Complex.Abs"
						// (11 characters) to "std::abs" (8) gives -3, so both indices stay on z
						// and on the character just after it.
						int totalChange = type.Length - clas.Length;

						searchIndex = searchIndex + totalChange;
						previousLength = previousLength + totalChange;
					}
				}
			}
		}

		internal static void Convert_Dynamic(ref string line, string parameterName, ref int searchIndex, ref int previousLength)
		{
			// A GetType member on the parameter is replaced and ends the conversion for this
			// match.
			if (Member.REPLACE_IF_CHARACTER_NAME_MEMBER(ref line, previousLength, "GetType", "type", 0))
			{
				return;
			}

			// This handles a cast wrapping the parameter: '(' directly before it, ')' directly
			// after it, and a '>' before that parenthesis.
			if (searchIndex > 0 && String.GET_LAST_CHARACTER_IN_LINE(line, searchIndex - 1) == '(' && previousLength < line.Length && String.GET_FIRST_CHARACTER_IN_LINE(line, previousLength) == ')')
			{
				int safe_cast_openParenIndex = line.LastIndexOf('(', searchIndex - 1);
				if (safe_cast_openParenIndex > 0 && String.GET_LAST_CHARACTER_IN_LINE(line, safe_cast_openParenIndex - 1) == '>')
				{
					int safe_cast_closingAngleIndex = line.LastIndexOf('>', safe_cast_openParenIndex - 1);

					int safe_cast_openingAngleIndex = Bracket.FIND_OPEN_ANGLE(line, safe_cast_closingAngleIndex);

					// The text before the opening angle must end in safe_cast, so other generic
					// calls are left alone.
					if (safe_cast_openingAngleIndex > 0 && Line.ENDS_WITH_TEXT(line.Substring(0, safe_cast_openingAngleIndex).TrimEnd(), "safe_cast"))
					{
						string retreivalType = Bracket.EXTRACT(line, safe_cast_openingAngleIndex, safe_cast_closingAngleIndex).Trim();

						if (retreivalType.Length > 0)
						{
							int safe_cast_start_index = Line.LAST_INDEX_OF(line, "safe_cast", safe_cast_openingAngleIndex - 1);
							int safe_cast_paren_end_index = line.IndexOf(')', previousLength);

							// The span from the start of "safe_cast" through the ')' after the
							// parameter is replaced. Example: "safe_cast<int>(x)" becomes
							// "std::any_cast<int>(x)".
							String.REPLACE_AT(ref line, safe_cast_start_index, 1 + safe_cast_paren_end_index - safe_cast_start_index, "std::any_cast<" + retreivalType + ">(" + parameterName + ")");
						}
					}
				}
			}
		}
	}
}

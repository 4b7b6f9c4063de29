/*
 * Rewrites single lines of C# source text into simpler statements. It splits chained declarations,
 * gives implicitly typed array creations an element type, drops case guards, checked/unchecked
 * wrappers and async, expands property increments into getter and setter calls, and breaks object
 * initializers into separate assignments. Most methods take the current line by ref and edit it in
 * place. Several also insert lines prefixed with StringHelper.InsertedLineMarker into the shared
 * list right after the current index, or overwrite consumed lines with "ignore", so the caller's
 * index must move past them. Where a construct has no direct counterpart, a ConversionNotes entry
 * is recorded, and TrackPreprocessorBlocks saves and restores a CodeBlock across #if branches
 * using a stack the caller owns.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CSToCPlusPlusConverter
{
	internal static class XslHelpers
	{
		/// <summary>
		/// Splits a line holding two plain assignments whose left side is a type, such as "int a =
		/// b = 5;", into a declaration plus an assignment. Returns true only when the line was
		/// rewritten and a line was inserted.
		/// </summary>
		internal static bool ConvertCommentedIfExpressionToDeclaration(ref string lineCode, List<string> lines, 
			int currentLineIndex, ref int i, bool needReturn)
		{
			if (!needReturn && lineCode.Contains("=") && !HandleGroupTypesForDeclarations.IsGroupTypedField(
				lineCode, lines, currentLineIndex))
			{
				// The search starts at the last character. The second search starts just before
				// this match, so these searches run from the end toward the start.
				var lastEqualsIndex = StringHelper.IndexOfCharRespectingQuotes(lineCode, '=',
					lineCode.Length - 1);
				if (lastEqualsIndex > -1 && !MatchingCharHelper.IsBetweenMatchingChars(lineCode, lastEqualsIndex,
					GroupingChars.Curly))
				{
					// Rejects '==', '!=', '<=' and '>=' so that only an assignment '=' is used.
					var charBeforeEquals = lineCode[lastEqualsIndex - 1];
					if (charBeforeEquals != '=' && charBeforeEquals != '!' && charBeforeEquals != '<' && charBeforeEquals != '>')
					{
						// A second plain '=' to the left must exist, otherwise the line is left
						// alone.
						int firstEqualsIndex = StringHelper.IndexOfCharRespectingQuotes(lineCode, '=',
							lastEqualsIndex - 1);
						if (firstEqualsIndex > -1 && !MatchingCharHelper.IsBetweenMatchingChars(lineCode, firstEqualsIndex,
							GroupingChars.Curly))
						{
							var charBeforeFirstEquals = lineCode[firstEqualsIndex - 1];
							if (charBeforeFirstEquals != '=' && charBeforeFirstEquals != '!' && charBeforeFirstEquals != '<'
								&& charBeforeFirstEquals != '>')
							{
								// Get the type.
								string lhs = LineHelper.GetSubstringByDelimitter(lineCode, lastEqualsIndex,
									DelimitterOptions.None).Trim();
								if (lhs.Length > 0)
								{
									bool isType;
									// A trailing ']' is stripped back to its matching '[' so that
									// "int[]" is checked as "int".
									if (StringFunctions.EndsWithChar(lhs, ']'))
									{
										// The type could be an array.
										string potentialType;
										var indexOfOpeningBracket = MatchingCharHelper.IndexOfOpeningCharFromEnd(lhs, lhs.Length - 1,
											GroupingChars.Square);
										if (indexOfOpeningBracket > -1)
											potentialType = lhs.Substring(0, indexOfOpeningBracket).TrimEnd();
										else
											potentialType = lhs;
										isType = TypeNameChecker.IsKnownType(potentialType) ||
											TypeNameChecker.IsPotentialTypeName(potentialType);
									}
									else
									{
										// PrepareTypeCheck must run before TryGetIsType, which
										// reads the result from ConversionContext; a missing entry
										// counts as not a type.
										TokenHelper.PrepareTypeCheck(lhs);
										bool isTempIsType;
										if (ConversionContext.TryGetIsType(lhs, out isTempIsType))
											isType = isTempIsType;
										else
											isType = false;
									}
									if (isType)
									{
										// i is moved first so that the caller's index points at
										// the inserted line. Example: "int a = b = 5;" inserts
										// "int a = b;" after the current line, and the current
										// line becomes the indentation plus "b = 5;".
										++i; //increment here since we add a line
										lines.Insert(i, StringHelper.InsertedLineMarker
											+ lineCode.Substring(0, lastEqualsIndex).Trim() + ";");
										lineCode = StringHelper.GetIndentation(lineCode) + lineCode.Substring(firstEqualsIndex + 1).TrimStart();
										return true;
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gives each "new[] { ... }" an explicit element type taken from the first initializer
		/// value, from a generic method's type argument, or "Object" as a last resort.
		/// </summary>
		internal static void ConvertCommentedIfExpressionsToObjectTypes(ref string lineCode)
		{
			// Normalizes "new [" to "new[" so that the loop below needs to search for only one
			// spelling.
			StringHelper.FindReplaceNotInQuotes(ref lineCode, Keywords.NewOperator + " [", Keywords.NewOperator + "[", true, false,
				true);
			int indexOfPatternCode = -1;
			// Each pass resumes one character after the previous match. An occurrence that already
			// got a type no longer reads "new[", so it is not matched again.
			while ((indexOfPatternCode = StringHelper.FindNotInQuotesAndAfterIndex(lineCode,
				Keywords.NewOperator + "[", indexOfPatternCode + 1, false, true)) > -1)
			{
				int indexOfExpressionToType = MatchingCharHelper.IndexOfClosingChar(lineCode, indexOfPatternCode
					+ Keywords.NewKeyword.Length, GroupingChars.Square);
				// Only creations followed by an initializer brace are handled; a sized "new[5]"
				// with no braces is skipped.
				if (indexOfExpressionToType != -1 && StringHelper.GetNextNonWhitespaceChar(lineCode,
					indexOfExpressionToType + 1) == '{')
				{
					int socb = StringHelper.IndexOfNotInQuotesAndAfterIndex(lineCode, '{',
						indexOfExpressionToType);
					int openCurlyBraceIndex = socb;
					// Walks past consecutive '{' characters to the innermost brace. For "{ { 1, 2
					// }, { 3 } }" the list taken is "1, 2", so nested arrays use their leaf
					// value's type.
					for (int j = socb + 1; j < lineCode.Length; j++)
					{
						if (!char.IsWhiteSpace(lineCode[j]))
						{
							if (lineCode[j] != '{')
								break;
							openCurlyBraceIndex = j;
						}
					}
					string listOfVariables = MatchingCharHelper.GetSubstringFromMatchingChars(lineCode, openCurlyBraceIndex,
						GroupingChars.Curly).Trim();
					if (listOfVariables.Length > 0)
					{
						string[] splitVariables = StringHelper.SplitOnCommasNotInQuotes(listOfVariables, ',');
						string firstVariable = splitVariables[0].Trim();
						string elementType, elementTypeArguments, elementArraySuffix;
						if (!LiteralTypeHelper.TryGetElementType(firstVariable, true, out elementType,
							out elementTypeArguments, out elementArraySuffix))
						{
							// Handles a call such as "Foo<int>(new[] { x })". The text before the
							// creation ends in ">(", so the angle-bracket contents become the
							// element type when the name before '<' looks like a type.
							if (StringFunctions.EndsWithFastStringComparison(
								StringFunctions.RemoveWhitespace(lineCode.Substring(0, indexOfPatternCode)), ">("))
							{
								// The array is passed to a generic method, so its type argument gives the element type.
								int closingAngleBracketIndex = StringFunctions.LastIndexOfNotInQuotes(
									lineCode, '>', indexOfPatternCode);
								int openingAngleBracketIndex = MatchingCharHelper.IndexOfOpeningChar(lineCode,
									closingAngleBracketIndex, GroupingChars.Angle);
								if (openingAngleBracketIndex > -1)
								{
									string lhs = TokenHelper.GetLastIdentifier(lineCode.Substring(0, openingAngleBracketIndex));
									if (DataTypeConverter.IsType(lhs) || DataTypeConverter.IsPotentialUserDefinedTypeName(
										lhs))
									{
										elementType = MatchingCharHelper.GetSubstringFromMatchingChars(lineCode, openingAngleBracketIndex,
											closingAngleBracketIndex).Trim();
									}
								}
							}
							// Falls back to Object only when no literal type and no type argument
							// was found, so on this path the insertion below always happens.
							if (elementType.Length == 0)
								elementType = "Object";
						}
						if (elementType.Length > 0)
						{
							// Inserts right after "new". If TryGetElementType gives "int" for "1",
							// then "new[] {1, 2}" becomes "new int[] {1, 2}".
							lineCode = lineCode.Insert(indexOfPatternCode + Keywords.NewKeyword.Length,
								" " + elementType + elementTypeArguments + elementArraySuffix);
						}
					}
				}
			}
		}

		/// <summary>
		/// Strips a "when" guard from a case label and notes pattern variables such as "case int
		/// n:", which are only reported, not rewritten.
		/// </summary>
		internal static void ConvertCaseAndPatternGuards(ref string lineCode)
		{
			int whenStatementIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "when", 0, false,
				true);
			if (whenStatementIndex > -1)
			{
				// The guard counts only if text follows "when". Trailing ':' and spaces are
				// trimmed so that "when x > 0:" yields "x > 0".
				string modifiedWhenClause = lineCode.Substring(whenStatementIndex + "when".Length).TrimStart().TrimEnd(
					new char[]{ ':', ' ' });
				if (modifiedWhenClause.Length > 0)
				{
					lineCode = lineCode.Substring(0, whenStatementIndex).TrimEnd();
					// The label loses its guard; the note records that the condition was dropped.
					ConversionNotes.Add(ConversionNoteID.CaseWhenClause);
				}
			}
			int indexOfCaseKeyword = StringFunctions.IndexOfFast(lineCode, Keywords.CaseKeyword, 0);
			string lineCodeAfterCase = lineCode.Substring(indexOfCaseKeyword + Keywords.CaseKeyword.Length)
				.TrimStart().TrimEnd(new char[] { ':', ' ' });
			// A space plus a declaration shape means the label names a type and a variable. A
			// constant label like "case 3:" fails the space test.
			if (StringFunctions.IndexOfNotInQuotes(lineCodeAfterCase, ' ') > -1
				&& LineHelper.IsVariableDeclaration(lineCodeAfterCase + ";"))
			{
				string type = LineHelper.GetTypeFromDeclaration(lineCodeAfterCase, -1, DelimitterOptions.None);
				if (type.Length > 0)
				{
					string var = lineCodeAfterCase.Substring(type.Length).TrimStart();
					if (var.Length > 0)
						ConversionNotes.Add(ConversionNoteID.CasePatternVariable);
				}
			}
		}

		/// <summary>
		/// Joins a property whose accessor block is spread over several lines, such as "int[]
		/// Values" / "{" / "get;" / "set;" / "}", into one line "int[] Values {get;set;}". The
		/// lines it consumed become "ignore".
		/// </summary>
		internal static void ConvertComplexArraysInLineCode(ref string lineCode, List<string> lines, int lineIndex,
			ref string codeLeftOverFromArrayInitializer)
		{
			// Needs at least three lines after the current one. The current line must be more than
			// one character and contain no unquoted '{' or ';', so it is a bare declaration head.
			if (lineIndex + 3 < lines.Count && lineCode.Trim().Length > 1 && StringHelper.IndexOfNotInQuotesAndAfterIndex(lineCode,
				'{', 0) == -1 && StringHelper.IndexOfNotInQuotesAndAfterIndex(lineCode, ';', 0) == -1)
			{
				// A leading attribute may contain parentheses of its own, so only a '(' after the
				// attribute's closing ']' marks the line as a method and stops the join.
				if (StringFunctions.StartsWithChar(lineCode.TrimStart(), '['))
				{
					// Skip a leading attribute before looking for a parameter list.
					int indexOfFirstOpeningBracket = StringFunctions.IndexOfNotInQuotes(lineCode, '[');
					int closingBracketIndex = MatchingCharHelper.IndexOfClosingCharAfter(lineCode, indexOfFirstOpeningBracket,
						GroupingChars.Square);
					if (StringFunctions.IndexOfNotInQuotes(lineCode, '(', closingBracketIndex) > -1)
					{
						return;
					}
				}
				else if (StringFunctions.IndexOfNotInQuotes(lineCode, '(') > -1)
				{
					return;
				}
				int nextLineIndex = LineHelper.GetNextNonEmptyIndex(lines, lineIndex + 1);
				if (nextLineIndex == -1)
				{
					return;
				}
				string nextLine = lines[nextLineIndex].Trim();
				string nextLineCodeLeftOverFromArrayInitializer;
				// ExtractPotentialArrayProperty may split off extra code from each line it reads.
				// Only the leftover from the last line read is kept below.
				LineHelper.ExtractPotentialArrayProperty(ref nextLine,
					out nextLineCodeLeftOverFromArrayInitializer);
				if (nextLine == "{" && nextLineIndex + 1 < lines.Count)
				{
					string newLineCode = lineCode + " {";
					nextLineIndex = LineHelper.GetNextNonEmptyIndex(lines, nextLineIndex + 1);
					if (nextLineIndex == -1)
					{
						return;
					}
					nextLine = lines[nextLineIndex].Trim();
					LineHelper.ExtractPotentialArrayProperty(ref nextLine,
						out nextLineCodeLeftOverFromArrayInitializer);
					// "get ;" is normalized to "get;" so that the EndsWith test matches either
					// spacing; the same is done for "set".
					StringHelper.ReplaceNotInQuotes(ref nextLine, Keywords.GetKeyword + " ;", Keywords.GetKeyword + ";",
						false, false, true);
					bool hasGetter = StringHelper.EndsWithNotInQuotes(nextLine, Keywords.GetKeyword + ";", false, true);
					bool hasSetter;
					if (hasGetter)
					{
						hasSetter = false;
					}
					else
					{
						StringHelper.ReplaceNotInQuotes(ref nextLine, Keywords.SetKeyword + " ;", Keywords.SetKeyword + ";",
							false, false, true);
						hasSetter = StringHelper.EndsWithNotInQuotes(nextLine, Keywords.SetKeyword + ";", false, true);
					}
					if (hasGetter || hasSetter)
					{
						if (nextLineIndex + 1 < lines.Count)
						{
							newLineCode += nextLine;
							nextLineIndex = LineHelper.GetNextNonEmptyIndex(lines, nextLineIndex + 1);
							if (nextLineIndex == -1)
							{
								return;
							}
							nextLine = lines[nextLineIndex].Trim();
							LineHelper.ExtractPotentialArrayProperty(ref nextLine,
								out nextLineCodeLeftOverFromArrayInitializer);
							// The first accessor decides which one to look for next. The reader
							// moves past the second accessor only when both were found; otherwise
							// the line after the first accessor must close the block.
							if (hasGetter)
							{
								StringHelper.ReplaceNotInQuotes(ref nextLine, Keywords.SetKeyword + " ;",
									Keywords.SetKeyword + ";", false, false, true);
								hasSetter = StringHelper.EndsWithNotInQuotes(nextLine, Keywords.SetKeyword + ";", false, true);
							}
							else if (hasSetter)
							{
								StringHelper.ReplaceNotInQuotes(ref nextLine, Keywords.GetKeyword + " ;",
									Keywords.GetKeyword + ";", false, false, true);
								hasGetter = StringHelper.EndsWithNotInQuotes(nextLine, Keywords.GetKeyword + ";", false, true);
							}
							if (hasGetter)
							{
								if (hasSetter)
								{
									newLineCode += nextLine;
									nextLineIndex = LineHelper.GetNextNonEmptyIndex(lines, nextLineIndex + 1);
									if (nextLineIndex == -1)
									{
										return;
									}
									nextLine = lines[nextLineIndex].Trim();
									LineHelper.ExtractPotentialArrayProperty(ref nextLine,
										out nextLineCodeLeftOverFromArrayInitializer);
								}
							}
							// The block ends with "}" or "};", or with a "} = value" property
							// initializer, which is appended whole.
							bool lastLineIsClosingCurlyBrace = nextLine == "}" || nextLine == "};";
							bool lastLineIsAssignment = !lastLineIsClosingCurlyBrace && StringFunctions.StartsWithFastStringComparison(
								StringFunctions.RemoveWhitespace(nextLine), "}=");
							if (lastLineIsClosingCurlyBrace || lastLineIsAssignment)
							{
								if (lastLineIsClosingCurlyBrace)
								{
									lineCode = newLineCode + "}";
								}
								else
								{
									lineCode = newLineCode + nextLine;
								}
								if (nextLineCodeLeftOverFromArrayInitializer.Length > 0)
								{
									// Leftovers from earlier calls are kept and joined with " - ".
									if (codeLeftOverFromArrayInitializer.Length > 0)
										codeLeftOverFromArrayInitializer = codeLeftOverFromArrayInitializer + " - "
											+ nextLineCodeLeftOverFromArrayInitializer;
									else
										codeLeftOverFromArrayInitializer = nextLineCodeLeftOverFromArrayInitializer;
								}
								// Every consumed line, from the one after the head through the
								// closing line, is set to "ignore" so that it is not converted
								// again.
								for (int j = lineIndex + 1; j <= nextLineIndex; j++)
								{
									lines[j] = "ignore";
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes "unchecked(...)" and "checked(...)" wrappers, keeping the inner expression, and
		/// notes that neither has an equivalent. containsUnchecked reports whether any unchecked
		/// was seen.
		/// </summary>
		internal static void RemoveCheckedAndUnchecked(ref string lineCode, out bool containsUnchecked)
		{
			containsUnchecked = false;
			if (StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "unchecked(", 0, false, true) > -1)
			{
				ConversionNotes.Add(ConversionNoteID.NoEquivalentToUnchecked);
				containsUnchecked = true;
				int uncheckedIndex = -1;
				// Example: "x = unchecked(a + b);" becomes "x = a + b;". Wrappers with no matching
				// ')' are left in place.
				while ((uncheckedIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "unchecked(", uncheckedIndex + 1,
					false, true)) > -1)
				{
					int openingParenthesisIndex = StringFunctions.IndexOfNotInQuotes(lineCode, '(', uncheckedIndex);
					int closingParenthesisIndex = MatchingCharHelper.IndexOfClosingChar(lineCode, openingParenthesisIndex,
						GroupingChars.Round);
					if (closingParenthesisIndex > -1)
					{
						// The closing parenthesis is removed before the keyword. Removing the
						// later index first keeps uncheckedIndex valid.
						lineCode = lineCode.Remove(closingParenthesisIndex, 1);
						lineCode = lineCode.Remove(uncheckedIndex, "unchecked(".Length);
					}
				}
			}
			// Runs after the unchecked pass, so every unchecked wrapper with a matched parenthesis
			// is already gone from the text searched here.
			if (StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "checked(", 0, false, true) > -1)
			{
				ConversionNotes.Add(ConversionNoteID.NoEquivalentToChecked);
				int checkedIndex = -1;
				while ((checkedIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "checked(", checkedIndex + 1,
					false, true)) > -1)
				{
					int openingParenthesisIndex = StringFunctions.IndexOfNotInQuotes(lineCode, '(', checkedIndex);
					int closingParenthesisIndex = MatchingCharHelper.IndexOfClosingChar(lineCode, openingParenthesisIndex,
						GroupingChars.Round);
					if (closingParenthesisIndex > -1)
					{
						lineCode = lineCode.Remove(closingParenthesisIndex, 1);
						lineCode = lineCode.Remove(checkedIndex, "checked(".Length);
					}
				}
			}
		}

		/// <summary>
		/// Inside a class derived from Form, rewrites "DialogResult.Member" to the fully qualified
		/// enum member.
		/// </summary>
		internal static void QualifyDialogResultInForms(ref string lineCode, string baseClassName)
		{
			if (baseClassName == "Form" || StringFunctions.EndsWithFastStringComparison(baseClassName, ".Form"))
			{
				// Skipped when the user's code or the project defines its own DialogResult, since
				// the short name would then refer to that type.
				if (lineCode.Contains("DialogResult") && !UserTypes.Contains("DialogResult")
					&& !ProjectTypes.Current.Contains("DialogResult"))
				{
					// Qualify the members fully, since the form's own DialogResult property hides the enum.
					string qualifiedName = ConversionContext.Language == CodeLanguage.CPlusCode
						? "System::Windows::Forms::DialogResult::" : "System.Windows.Forms.DialogResult.";
					string[] dialogResultMembers = { "Abort", "Cancel", "Ignore", "No", "None", "OK", "Retry", "Yes" };
					foreach (string member in dialogResultMembers)
					{
						StringHelper.FindReplaceNotInQuotes(ref lineCode, "DialogResult." + member, qualifiedName + member,
							true, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Tells whether attribute text starts with one of these five explicit targets after any
		/// leading '[' characters; for example, "[field: NonSerialized]" gives true.
		/// </summary>
		internal static bool HasAttributeTarget(string attributeCode)
		{
			attributeCode = attributeCode.TrimStart(new char[] { '[' });
			return StringHelper.StartsWithNotInQuotes(attributeCode, "property:", true, true)
				|| StringHelper.StartsWithNotInQuotes(attributeCode, "method:", true, true)
				|| StringHelper.StartsWithNotInQuotes(attributeCode, "type:", true, true)
				|| StringHelper.StartsWithNotInQuotes(attributeCode, "field:", true, true)
				|| StringHelper.StartsWithNotInQuotes(attributeCode, "event:", true, true);
		}

		/// <summary>
		/// Keeps the block state consistent across preprocessor branches. At "#if" it pushes a
		/// saved state, at "#else" or "#elif" it restores that state, and at "#endif" it pops it.
		/// savedBlocks must be the same stack on every call for one file.
		/// </summary>
		internal static void TrackPreprocessorBlocks(string lineCode, List<string> lines, int lineIndex,
			Stack<CodeBlock> savedBlocks, ref CodeBlock currentBlock)
		{
			bool isVBCode = ConversionContext.Language == CodeLanguage.VBCode;
			if (StringFunctions.StartsWithFastStringComparison(lineCode, "#if")
				|| isVBCode && StringFunctions.StartsWithFastStringComparison(lineCode, "#If"))
			{
				// Remember the block state so that each alternative branch starts from it.
				if (LineHelper.IsFollowedByElseDirective(lines, lineIndex + 1))
				{
					// A copy is saved only when an else directive follows, since only then does a
					// second branch need the state from before the first.
					savedBlocks.Push(currentBlock.Copy);
					return;
				}
				// null is pushed so that every "#if" has an entry for its "#endif" to pop, which
				// keeps nested directives paired.
				savedBlocks.Push(null);
				return;
			}
			if (StringFunctions.StartsWithFastStringComparison(lineCode, "#else")
				|| StringFunctions.StartsWithFastStringComparison(lineCode, "#elif")
				|| isVBCode && StringFunctions.StartsWithFastStringComparison(lineCode, "#Else"))
			{
				if (savedBlocks.Count > 0 && savedBlocks.Peek() != null)
				{
					// The saved state is copied again rather than reused, so a later "#elif" can
					// restore the same untouched snapshot.
					currentBlock = savedBlocks.Peek().Copy;
				}
			}
			else if (StringFunctions.StartsWithFastStringComparison(lineCode, "#endif")
				|| isVBCode && StringFunctions.StartsWithFastStringComparison(lineCode, "#End If"))
			{
				if (savedBlocks.Count > 0)
				{
					savedBlocks.Pop();
				}
			}
		}

		/// <summary>
		/// Removes the first "async " modifier from a declaration and notes that it has no
		/// equivalent, for example "public async Task Run()" becomes "public Task Run()".
		/// </summary>
		internal static void RemoveAsyncModifier(ref string lineCode)
		{
			int asyncIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, "async ", 0, false, true);
			if (asyncIndex > -1)
			{
				int openingParenthesisIndex = StringFunctions.IndexOfNotInQuotes(lineCode, '(');
				if (openingParenthesisIndex > -1)
				{
					// An "async" after the first '(' belongs to the argument list, such as an
					// async lambda argument, and is kept.
					if (asyncIndex > openingParenthesisIndex)
						return;
					// Also kept when a '(' follows "async", as in "async (x) => ...".
					if (StringHelper.GetNextNonWhitespaceChar(lineCode, asyncIndex + "async".Length) == '(')
						return;
				}
				lineCode = lineCode.Remove(asyncIndex, "async ".Length);
				ConversionNotes.Add(ConversionNoteID.NoEquivalentToAsync);
			}
		}

		/// <summary>
		/// Rewrites "++" or "--" applied to a property into getter and setter calls. It keeps the
		/// caller's qualifierIndex, propertyIndex and propertyEndIndex pointing at the property in
		/// the changed line, because the caller goes on using them.
		/// </summary>
		internal static void ConvertPropertyIncrementOrDecrement(ref string lineCode, CodeBlock block, string propertyName,
			ref int qualifierIndex, ref int propertyIndex, ref int propertyEndIndex, string qualifier, List<string> lines,
			ref int lineIndex, StringBuilder convertedCode, bool qualifierIsType, string lineComment)
		{
			string qualifierPrefix = qualifier.Length > 0 ? qualifier + "." : "";
			string indentation = StringHelper.GetIndentation(lineCode);

			// A statement consisting only of the increment or decrement becomes a plain assignment.
			if (StringFunctions.RemoveWhitespace(lineCode) == qualifierPrefix + propertyName + "++;"
				|| StringFunctions.RemoveWhitespace(lineCode) == "++" + qualifierPrefix + propertyName + ";")
			{
				bool isPrefixIncrement = StringFunctions.StartsWithFastStringComparison(lineCode.TrimStart(), "++");
				lineCode = indentation + qualifierPrefix + propertyName + " = " + qualifierPrefix + propertyName + " + 1;";
				// Only the prefix form moves the property, by the two removed "++" characters, so
				// only then are the indexes found again; in the postfix form the property keeps
				// its position.
				if (isPrefixIncrement)
				{
					if (qualifierPrefix.Length > 0)
					{
						qualifierIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, qualifierPrefix, 0, false, true);
						propertyIndex = StringFunctions.IndexOfFast(lineCode, propertyName, qualifierIndex + qualifierPrefix.Length);
					}
					else
					{
						qualifierIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, propertyName, 0, false, true);
						propertyIndex = qualifierIndex;
					}
					propertyEndIndex = propertyIndex + propertyName.Length;
				}
				return;
			}
			if (StringFunctions.RemoveWhitespace(lineCode) == qualifierPrefix + propertyName + "--;"
				|| StringFunctions.RemoveWhitespace(lineCode) == "--" + qualifierPrefix + propertyName + ";")
			{
				bool isPrefixDecrement = StringFunctions.StartsWithFastStringComparison(lineCode.TrimStart(), "--");
				lineCode = indentation + qualifierPrefix + propertyName + " = " + qualifierPrefix + propertyName + " - 1;";
				if (isPrefixDecrement)
				{
					if (qualifierPrefix.Length > 0)
					{
						qualifierIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, qualifierPrefix, 0, false, true);
						propertyIndex = StringFunctions.IndexOfFast(lineCode, propertyName, qualifierIndex + qualifierPrefix.Length);
					}
					else
					{
						qualifierIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, propertyName, 0, false, true);
						propertyIndex = qualifierIndex;
					}
					propertyEndIndex = propertyIndex + propertyName.Length;
				}
				return;
			}

			bool isPostIncrement = false;
			bool isPreIncrement = false;
			bool isPostDecrement = false;
			bool isPreDecrement = false;
			bool isIncrement = false;
			int operatorIndex = -1;
			// Decides where the operator is by checking the text right after the property for a
			// postfix operator, then the text before the qualifier for a prefix one. operatorIndex
			// is where the two characters are removed.
			if (StringFunctions.StartsWithFastStringComparison(lineCode.Substring(propertyIndex + propertyName.Length), "++"))
			{
				operatorIndex = propertyIndex + propertyName.Length;
				isPostIncrement = true;
				isIncrement = true;
			}
			else if (StringFunctions.StartsWithFastStringComparison(lineCode.Substring(propertyIndex + propertyName.Length), "--"))
			{
				operatorIndex = propertyIndex + propertyName.Length;
				isPostDecrement = true;
			}
			else if (StringFunctions.EndsWithFastStringComparison(lineCode.Substring(0, qualifierIndex), "++"))
			{
				operatorIndex = qualifierIndex - "++".Length;
				isPreIncrement = true;
				isIncrement = true;
			}
			else if (StringFunctions.EndsWithFastStringComparison(lineCode.Substring(0, qualifierIndex), "--"))
			{
				operatorIndex = qualifierIndex - "--".Length;
				isPreDecrement = true;
			}
			bool isPostfix = isPostIncrement || isPostDecrement;
			bool isPrefix = isPreIncrement || isPreDecrement;
			if (isPostfix || isPrefix)
			{
				// Two or more increments or decrements of the same property in one line are only
				// noted, because their order of evaluation would change.
				int operatorCount = StringHelper.CountNotInQuotes(lineCode, qualifierPrefix + propertyName + "++", false)
					+ StringHelper.CountNotInQuotes(lineCode, "++" + qualifierPrefix + propertyName, false)
					+ StringHelper.CountNotInQuotes(lineCode, qualifierPrefix + propertyName + "--", false)
					+ StringHelper.CountNotInQuotes(lineCode, "--" + qualifierPrefix + propertyName, false);
				if (operatorCount > 1)
				{
					ConversionNotes.Add(ConversionNoteID.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties);
					return;
				}
				BlockType blockType = LineHelper.GetEnclosingBlockType(lineCode, block);
				// Postfix uses in do-while and switch headers, and any use in other control
				// blocks, are only noted. In those positions a separate statement cannot be placed
				// before or after the read.
				if (blockType == BlockType.DoWhileBlock && isPostfix || blockType == BlockType.SwitchBlock && isPostfix
					|| blockType == BlockType.OtherBlock)
				{
					ConversionNotes.Add(ConversionNoteID.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements);
					return;
				}
				lineCode = lineCode.Remove(operatorIndex, 2);
				if (isPrefix)
				{
					// Removing a prefix operator shifts the property two characters left, so the
					// indexes follow it.
					propertyIndex -= 2;
					qualifierIndex -= 2;
					propertyEndIndex = propertyIndex + propertyName.Length;
				}

				// Call the setter with the getter's value plus or minus one.
				string getterPrefix = PropertyAccessorNames.GetterPrefix;
				string setterPrefix = PropertyAccessorNames.SetterPrefix;
				string memberAccess;
				// A type qualifier means a static property, reached with "::", and an instance
				// qualifier uses "->". For "obj" and "Count", incremented, the call is "obj->" +
				// setter prefix + "Count(obj->" + getter prefix + "Count() + 1);".
				if (qualifier.Length > 0)
					memberAccess = qualifierIsType ? qualifier + "::" : qualifier + "->";
				else
					memberAccess = "";
				string setterCall = memberAccess + setterPrefix + propertyName + "(" + memberAccess + getterPrefix + propertyName
					+ "() " + (isIncrement ? "+" : "-") + " 1);";
				// Prefix updates the property before the statement reads it, so the setter call
				// goes before the statement; postfix updates after the read, so it goes after.
				if (isPrefix)
				{
					int parenthesisIndexBefore = StringFunctions.IndexOfNotInQuotes(lineCode, '(');
					bool statementInserted = false;
					LineHelper.InsertBeforeStatement(ref lineCode, blockType, convertedCode, setterCall, lines, lineIndex,
						ref statementInserted, setterCall);
					if (statementInserted)
					{
						int parenthesisIndexAfter = StringFunctions.IndexOfNotInQuotes(lineCode, '(');
						// The insertion may wrap or reshape the line. The first '(' moving shows
						// how far, and the indexes move by the same amount.
						if (parenthesisIndexAfter != parenthesisIndexBefore)
						{
							propertyIndex += parenthesisIndexAfter - parenthesisIndexBefore;
							qualifierIndex += parenthesisIndexAfter - parenthesisIndexBefore;
							propertyEndIndex = propertyIndex + propertyName.Length;
							return;
						}
					}
				}
				else if (isPostfix)
				{
					bool statementInserted = false;
					LineHelper.InsertAfterStatement(ref lineCode, blockType, lines, lineIndex, setterCall, lineComment,
						ref statementInserted);
					if (statementInserted)
					{
						int previousPropertyIndex = propertyIndex;
						// After a postfix insertion the property is found again from the start of
						// the line. If it is no longer there, the indexes are left as they were.
						propertyIndex = StringHelper.IndexOfNotInQuotesAndAfterIndex(lineCode, propertyName, 0, false, true);
						if (propertyIndex == -1)
							return;
						qualifierIndex += propertyIndex - previousPropertyIndex;
						propertyEndIndex = propertyIndex + propertyName.Length;
					}
				}
			}
		}

		/// <summary>
		/// Breaks object initializers such as "new T { A = 1, B = 2 }" into a plain construction
		/// plus one inserted assignment line per member. lineIndex moves past each inserted line.
		/// </summary>
		internal static void ConvertObjectInitializers(ref string lineCode, List<string> lines, ref int lineIndex)
		{
			int newIndex = -1;
			while ((newIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, Keywords.NewKeyword, newIndex + 1,
				false, true)) > -1)
			{
				string typeName = "";
				string typeArguments = "";
				string initializerCode = "";
				string constructorArguments = "";
				int closingCurlyBraceIndex = -1;
				string codeBeforeNew = lineCode.Substring(0, newIndex).Trim();
				bool isAssignment;
				string assignedVariable;
				// "x = new T {...}" with no '(' before "new" counts as a simple assignment, and
				// the members are then set through x itself.
				if (StringFunctions.EndsWithChar(codeBeforeNew, '=') && StringFunctions.IndexOfNotInQuotes(codeBeforeNew, '(') == -1)
				{
					assignedVariable = TokenHelper.GetLastIdentifier(codeBeforeNew.TrimEnd(new char[] { '=', ' ' }));
					isAssignment = assignedVariable.Length > 0;
				}
				else
				{
					assignedVariable = "";
					isAssignment = false;
				}
				int openCurlyBraceIndex = StringHelper.IndexOfNotInQuotesAndAfterIndex(lineCode, '{', newIndex);
				if (openCurlyBraceIndex > -1)
				{
					int typeStartIndex = newIndex + Keywords.NewKeyword.Length;
					string creationCode = lineCode.Substring(typeStartIndex, openCurlyBraceIndex - typeStartIndex).Trim();
					// A creation without an argument list gets "()", so "new Point { X = 1 }" is
					// built as "new Point()".
					if (StringFunctions.EndsWithChar(creationCode, ')'))
					{
						int argumentsIndex = MatchingCharHelper.IndexOfOpeningChar(creationCode, creationCode.Length - 1,
							GroupingChars.Round);
						constructorArguments = creationCode.Substring(argumentsIndex);
					}
					else
					{
						creationCode += "()";
						constructorArguments = "()";
					}
					int openParenthesisIndex = MatchingCharHelper.IndexOfOpeningChar(creationCode, creationCode.Length - 1,
						GroupingChars.Round);
					// A generic type is split into name and "<...>" so that both can be repeated
					// in a temporary variable's declaration.
					if (StringFunctions.EndsWithChar(creationCode.Substring(0, openParenthesisIndex).TrimEnd(), '>'))
					{
						int closingAngleBracketIndex = StringFunctions.LastIndexOfNotInQuotes(creationCode, '>', openParenthesisIndex);
						int openingAngleBracketIndex = MatchingCharHelper.IndexOfOpeningChar(creationCode, closingAngleBracketIndex,
							GroupingChars.Angle);
						if (openingAngleBracketIndex > -1)
						{
							typeName = creationCode.Substring(0, openingAngleBracketIndex).Trim();
							typeArguments = creationCode.Substring(openingAngleBracketIndex,
								1 + closingAngleBracketIndex - openingAngleBracketIndex);
						}
					}
					else
					{
						typeName = creationCode.Substring(0, openParenthesisIndex).Trim();
					}
					if (typeName.Length == 0)
					{
						ConversionNotes.Add(ConversionNoteID.ObjectInitializerHasNoEquivalent);
						continue;
					}
					closingCurlyBraceIndex = MatchingCharHelper.IndexOfClosingChar(lineCode, openCurlyBraceIndex,
						GroupingChars.Curly);
					if (closingCurlyBraceIndex == -1)
						return;
					initializerCode = MatchingCharHelper.GetSubstringFromMatchingChars(lineCode, openCurlyBraceIndex,
						closingCurlyBraceIndex).Trim();
					if (initializerCode.Length == 0)
						continue;
				}

				// Only initializers made up entirely of member assignments are converted.
				bool allAreAssignments = true;
				List<string> assignments = new List<string>();
				foreach (string initializer in StringHelper.SplitOnCommasNotInQuotes(initializerCode, ','))
				{
					string assignment = initializer.Trim();
					int equalsIndex = StringFunctions.IndexOfNotInQuotes(assignment, '=');
					// An '=' inside nested braces means a nested initializer, and "=>" means a
					// lambda; either one leaves the whole initializer unconverted.
					if (equalsIndex > -1 && !MatchingCharHelper.IsBetweenMatchingChars(assignment, equalsIndex, GroupingChars.Curly)
						&& !assignment.Contains("=>"))
					{
						assignments.Add(assignment);
					}
					else
					{
						allAreAssignments = false;
						break;
					}
				}
				if (allAreAssignments)
				{
					string tempVariable = "";
					string originalLineCode = lineCode;
					int originalNewIndex = newIndex;
					if (isAssignment)
					{
						// Example: "p = new Point { X = 1, Y = 2 };" becomes "p = new Point();",
						// followed by "p.X = 1;" and "p.Y = 2;".
						lineCode = StringHelper.GetIndentation(lineCode) + codeBeforeNew + " new " + typeName + typeArguments
							+ constructorArguments + ";";
					}
					else
					{
						// Otherwise a temporary is declared. "Use(new Point { X = 1 });" becomes a
						// declaration of the temporary, then its ".X = 1;" line, then "Use(" plus
						// the temporary plus ");".
						tempVariable = DataTypeConverter.TempVariableName;
						lineCode = StringHelper.GetIndentation(lineCode) + typeName + typeArguments + " " + tempVariable
							+ " = new " + typeName + typeArguments + constructorArguments + ";";
					}
					// The search position moves to the "new" in the rewritten line so that the
					// loop continues after it.
					newIndex = StringHelper.FindNotInQuotesAndAfterIndex(lineCode, Keywords.NewKeyword, 0, false, true);
					foreach (string assignment in assignments)
					{
						++lineIndex;
						// Indexer initializers like "[k] = v" are attached directly to the
						// variable, with no '.'.
						string memberSeparator = StringFunctions.StartsWithChar(assignment, '[') ? "" : ".";
						if (isAssignment)
							lines.Insert(lineIndex, StringHelper.InsertedLineMarker + assignedVariable + memberSeparator + assignment + ";");
						else
							lines.Insert(lineIndex, StringHelper.InsertedLineMarker + tempVariable + memberSeparator + assignment + ";");
					}
					if (!isAssignment)
					{
						// The rest of the original statement uses the temporary variable instead of the creation expression.
						StringHelper.ReplaceRange(ref originalLineCode, originalNewIndex,
							1 + closingCurlyBraceIndex - originalNewIndex, tempVariable);
						// The rest of the original statement is added only if it does more than
						// name the temporary.
						if (originalLineCode.Trim().TrimEnd(new char[] { ';', ' ' }) != tempVariable)
						{
							++lineIndex;
							lines.Insert(lineIndex, StringHelper.InsertedLineMarker + originalLineCode.TrimStart());
						}
					}
				}
			}
		}
	}
}

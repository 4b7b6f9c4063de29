/*
 * Rewrites one line of .NET-style source text, passed by ref, into C++ form: enum and pointer type
 * names, Math, NaN and infinity checks, Thread.Sleep, Console input and output, and ::Parse calls.
 * Each method edits the same string in place through StringFunctions and
 * ExpressionStatementSymbolHandler helpers. Besides the edited text, the methods report side facts
 * by setting flags on a ParseState or a ref bool. These flags are only ever set to true here,
 * never cleared. ConvertConsoleReferences can also emit declarations that must precede the
 * rewritten line; it appends them to a StringBuilder the caller supplies instead of writing them
 * into the line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal static partial class EnumMethodConversionCode
{
    /// <summary>
    /// Runs in three stages: fixed iterator and IntPtr renames, then a per-key rewrite driven by
    /// ElvaLin_m0, then tidying of std::wstring spacing. Each ElvaLin_m0 key is replaced by its
    /// mapped value only where TryMatchEnumValue accepts that occurrence.
    /// </summary>
    internal static void ConvertEnumTypeReferences(ref string OutputString)
	{
        // Uses Replace rather than ReplaceWholeWord, so the suffix is rewritten after any
        // qualifier, e.g. "List<int>::Enumerator" becomes "List<int>::const_iterator".
        StringFunctions.Replace(ref OutputString, "::Enumerator", "::const_iterator", true, false, true);

        // The qualified form must go first; otherwise the unqualified rename on the next line
        // would leave "System::void*".
        StringFunctions.ReplaceWholeWord(ref OutputString, "System::IntPtr", "void*", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "IntPtr", "void*", true, false, true);

        foreach (string UnderlyingDotNetKey in ElvaLin_m0.Keys)
		{
            // Keys rejected by EnumConversionFilter are left untouched, in both their dotted and
            // their "::" forms.
            if (EnumConversionFilter.IsExcluded(UnderlyingDotNetKey))
                continue;

			// Starting at -1 makes the first search begin at index 0. Each later search starts one
			// character past the previous hit, so a rejected hit is not found again.
			int StartIndex = -1;
            while ((StartIndex = StringFunctions.FindWholeWord(OutputString, UnderlyingDotNetKey, StartIndex + 1, false, true)) > -1)
			{
                bool IsNullablePointerType;
                // A rejected occurrence is skipped without editing. The out flag chooses whether
                // the mapped value is written with its trailing '?' characters removed.
                if (!ExpressionStatementSymbolHandler.TryMatchEnumValue(OutputString, StartIndex, UnderlyingDotNetKey, ElvaLin_m0[UnderlyingDotNetKey], out IsNullablePointerType))
				{
                    continue;
				}

				// Example: with a mapped value of "Foo?" and the flag set, "Foo" is written over
				// the key. Without the flag, "Foo?" is written as is.
				StringFunctions.Overwrite(ref OutputString, StartIndex, UnderlyingDotNetKey.Length, (IsNullablePointerType ? ElvaLin_m0[UnderlyingDotNetKey].TrimEnd(new char[] {'?'}) : ElvaLin_m0[UnderlyingDotNetKey]));
            }

			// A dotted key such as "Outer.Inner" is also searched as "Outer::Inner", so text that
			// already uses C++ scope separators is converted too. Both searches use the same
			// mapped value.
			if (OrdinalText.IndexOf(UnderlyingDotNetKey, '.') > -1)
			{
				string UnderlyingDotNetKeyWithNestedEnumSupport = UnderlyingDotNetKey.Replace(".", "::");

				StartIndex = -1;

				while ((StartIndex = StringFunctions.FindWholeWord(OutputString, UnderlyingDotNetKeyWithNestedEnumSupport, StartIndex + 1, false, true)) > -1)
				{
					bool IsNullablePointerType;
					if (!ExpressionStatementSymbolHandler.TryMatchEnumValue(OutputString, StartIndex, UnderlyingDotNetKeyWithNestedEnumSupport, ElvaLin_m0[UnderlyingDotNetKey], out IsNullablePointerType))
					{
						continue;
					}

					StringFunctions.Overwrite(ref OutputString, StartIndex, UnderlyingDotNetKeyWithNestedEnumSupport.Length, (IsNullablePointerType ? ElvaLin_m0[UnderlyingDotNetKey].TrimEnd(new char[] {'?'}) : ElvaLin_m0[UnderlyingDotNetKey]));
				}
			}
		}

        // Both spacings of the handle suffix collapse to "std::wstring " with a trailing space.
        // After Cleanup, the next two lines remove that space before ',' and '>'. Example:
        // "std::vector<std::wstring^>" becomes "std::vector<std::wstring >" and then
        // "std::vector<std::wstring>".
        StringFunctions.ReplaceWholeWord(ref OutputString, "std::wstring^", "std::wstring ", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "std::wstring ^", "std::wstring ", true, false, true);

        StringFunctions.Cleanup(ref OutputString);

        StringFunctions.ReplaceWholeWord(ref OutputString, "std::wstring ,", "std::wstring,", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "std::wstring >", "std::wstring>", true, false, true);
    }

	/// <summary>
	/// Normalises qualified names first and maps the NaN and infinity checks. It then stops early
	/// unless "Math." still occurs; otherwise it maps the constants and the methods.
	/// ExternalStates.HandlingMathRefIfElse is set by any NaN or infinity check, or by any Math
	/// member other than Min and Max. MathConstantRequired is set only when E or PI is replaced.
	/// </summary>
	internal static void ConvertMathLibraryReferences(ref string OutputString, ParseState ExternalStates, ref bool MathConstantRequired)
	{
        // Dropping "System." here lets every later "Math." pattern cover both the qualified and
        // the short spelling.
        StringFunctions.ReplaceWholeWord(ref OutputString, "System.Math.", "Math.", true, false, true);
        // The last argument of each ReplaceMethodCall equals the parameter count of the .NET
        // method. It is 2 for FromPolarCoordinates, Atan2, IEEERemainder, Max, Min and Pow, and 1
        // elsewhere.
        ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "System.Numerics.Complex.FromPolarCoordinates", "std::polar", 2);
        ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Complex.FromPolarCoordinates", "std::polar", 2);

		// The lowercase keyword spellings are only searched for C# input, because "double" and
		// "float" are C# aliases of Double and Single.
		if (StringFunctions.FindWholeWord(OutputString, "Double.IsNaN", 0, false, true) > -1 || StringFunctions.FindWholeWord(OutputString, "System.Double.IsNaN", 0, false, true) > -1 || (LanguageSettings.SourceLanguage == Language.CSharpCode && StringFunctions.FindWholeWord(OutputString, "double.IsNaN", 0, false, true) > -1))
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "System.Double.IsNaN", "std::isnan", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "Double.IsNaN", "std::isnan", true, false, true);
            if (LanguageSettings.SourceLanguage == Language.CSharpCode)
			{
                StringFunctions.ReplaceWholeWord(ref OutputString, "double.IsNaN", "std::isnan", true, false, true);
            }

			// The flag is raised as soon as any spelling of the check is found in the line, before
			// the Math scan below.
			ExternalStates.HandlingMathRefIfElse = true;
		}

		if (StringFunctions.FindWholeWord(OutputString, "Single.IsNaN", 0, false, true) > -1 || StringFunctions.FindWholeWord(OutputString, "System.Single.IsNaN", 0, false, true) > -1 || (LanguageSettings.SourceLanguage == Language.CSharpCode && StringFunctions.FindWholeWord(OutputString, "float.IsNaN", 0, false, true) > -1))
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "System.Single.IsNaN", "std::isnan", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "Single.IsNaN", "std::isnan", true, false, true);
            if (LanguageSettings.SourceLanguage == Language.CSharpCode)
			{
                StringFunctions.ReplaceWholeWord(ref OutputString, "float.IsNaN", "std::isnan", true, false, true);
            }

			ExternalStates.HandlingMathRefIfElse = true;
		}

		if (StringFunctions.FindWholeWord(OutputString, "Double.IsInfinity", 0, false, true) > -1 || StringFunctions.FindWholeWord(OutputString, "System.Double.IsInfinity", 0, false, true) > -1 || (LanguageSettings.SourceLanguage == Language.CSharpCode && StringFunctions.FindWholeWord(OutputString, "double.IsInfinity", 0, false, true) > -1))
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Double.IsInfinity", "std::isinf", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "System.Double.IsInfinity", "std::isinf", true, false, true);
            if (LanguageSettings.SourceLanguage == Language.CSharpCode)
			{
                StringFunctions.ReplaceWholeWord(ref OutputString, "double.IsInfinity", "std::isinf", true, false, true);
            }

			ExternalStates.HandlingMathRefIfElse = true;
		}

		if (StringFunctions.FindWholeWord(OutputString, "Single.IsInfinity", 0, false, true) > -1 || StringFunctions.FindWholeWord(OutputString, "System.Single.IsInfinity", 0, false, true) > -1 || (LanguageSettings.SourceLanguage == Language.CSharpCode && StringFunctions.FindWholeWord(OutputString, "float.IsInfinity", 0, false, true) > -1))
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Single.IsInfinity", "std::isinf", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "System.Single.IsInfinity", "std::isinf", true, false, true);
            if (LanguageSettings.SourceLanguage == Language.CSharpCode)
			{
                StringFunctions.ReplaceWholeWord(ref OutputString, "float.IsInfinity", "std::isinf", true, false, true);
            }

			ExternalStates.HandlingMathRefIfElse = true;
		}

		// Visits each "Math." hit in order. The first hit sets UsesMath, and the loop stops at the
		// first member that is not Min or Max. Example: in "Math.Max(a, Math.Sqrt(b))" the Max hit
		// is passed over, and the Sqrt hit raises HandlingMathRefIfElse and breaks.
		bool UsesMath = false;

		int StartIndex = -1;
		while ((StartIndex = StringFunctions.FindWholeWord(OutputString, "Math.", StartIndex + 1, false, true)) > -1)
		{
			UsesMath = true;

			// This is a prefix test on the rest of the line, so any member name beginning with
			// "Min" or "Max" is also passed over.
			if (!OrdinalText.StartsWith(OutputString.Substring(StartIndex), "Math.Min") && !OrdinalText.StartsWith(OutputString.Substring(StartIndex), "Math.Max"))
			{
				ExternalStates.HandlingMathRefIfElse = true;
				break;
			}
		}

		// With no "Math." left, the constant and method mappings cannot match, so they are
		// skipped. The NaN and infinity rewrites above have already been applied.
		if (!UsesMath)
		{
			return;
		}

        // MathConstantRequired is a ref flag. It is only set to true here, so a true value from an
        // earlier line survives a line with no constants.
        if (StringFunctions.FindWholeWord(OutputString, "Math.E", 0, false, true) > -1)
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Math.E", "M_E", true, false, true);
			MathConstantRequired = true;
		}

		if (StringFunctions.FindWholeWord(OutputString, "Math.PI", 0, false, true) > -1)
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Math.PI", "M_PI", true, false, true);
			MathConstantRequired = true;
		}

		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Abs", "std::abs", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Acos", "std::acos", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Asin", "std::asin", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Atan", "std::atan", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Atan2", "std::atan2", 2);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Ceiling", "std::ceil", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Cos", "std::cos", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Cosh", "std::cosh", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Exp", "std::exp", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Floor", "std::floor", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.IEEERemainder", "std::remainder", 2);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Log", "std::log", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Log10", "std::log10", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Max", "std::max", 2);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Min", "std::min", 2);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Pow", "std::pow", 2);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Round", "std::round", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Sin", "std::sin", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Sinh", "std::sinh", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Sqrt", "std::sqrt", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Tan", "std::tan", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Tanh", "std::tanh", 1);
		ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Math.Truncate", "std::trunc", 1);
    }

	/// <summary>
	/// The fully qualified call is rewritten first, and both forms keep their single argument.
	/// </summary>
	internal static void ConvertThreadLibraryReferences(ref string OutputString)
	{
        ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "System.Threading.Thread.Sleep", "delay", 1);
        ExpressionStatementSymbolHandler.ReplaceMethodCall(ref OutputString, "Thread.Sleep", "delay", 1);
    }

	/// <summary>
	/// Handles a single statement line. It normalises Console spellings, converts Read, ReadLine
	/// and Write or WriteLine into C++ stream code, and finally raises States.UsingNamespaceStd if
	/// a std stream name appears. States.HandlingConsoleConversions is raised when std::setw or
	/// std::setprecision is emitted.
	/// </summary>
	internal static void ConvertConsoleReferences(ref string OutputString, ParseState States, bool MultipleScopesExist, StringBuilder CommentsAndOtherWhitespaceInsertStringBuilder)
	{
		// Every pattern handled below contains a '.', so a line without one returns at once.
		if (OrdinalText.IndexOf(OutputString, '.') == -1)
		{
			return;
		}

        StringFunctions.ReplaceWholeWord(ref OutputString, "System.Console", "Console", true, false, true);
        // The Out and In stream forms are folded into the plain Console forms, so later code only
        // has to match Console.Write, WriteLine, Read and ReadLine.
        StringFunctions.ReplaceWholeWord(ref OutputString, "Console.Out.Write", "Console.Write", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "Console.Out.WriteLine", "Console.WriteLine", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "Console.In.Read", "Console.Read", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "Console.In.ReadLine", "Console.ReadLine", true, false, true);

		// Console.Read() is only mapped under one of the two default-library options, and the
		// narrow option wins if both are on.
		if (ConversionOptions.UsingDefaultCppLibs)
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Console.Read()", "std::getchar()", true, false, true);
		}
		else if (ConversionOptions.UsingDefaultWCppLibs)
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "Console.Read()", "std::getwchar()", true, false, true);
		}

        // Only the first whole-word "Console.ReadLine()" in the line is converted.
        int LastIndex = StringFunctions.FindWholeWord(OutputString, "Console.ReadLine()", 0, false, true);
        if (LastIndex > -1)
		{
			// if Console.ReadLine is not explicitly assigned to a variable
            if (OutputString.Trim().TrimEnd(new char[] {';'}) == "Console.ReadLine()")
			{
                // Example: "    Console.ReadLine();" appends a newline, "    std::wstring " plus
                // the temp name and ";" to the builder. The line itself becomes "
                // std::getline(std::cin, " plus the temp name and ");".
                string TempConstVariable = TemporaryNames.TempConstVariable;

				string Indent = StringFunctions.GetLeadingWhitespace(OutputString);

                CommentsAndOtherWhitespaceInsertStringBuilder.Append(StringFunctions.NewLine + Indent + "std::wstring " + TempConstVariable + ";");

				if (ConversionOptions.UsingDefaultWCppLibs)
				{
                    OutputString = StringFunctions.GetLeadingWhitespace(OutputString) + "std::getline(std::wcin, " + TempConstVariable + ");";
                }
				else
				{
                    OutputString = StringFunctions.GetLeadingWhitespace(OutputString) + "std::getline(std::cin, " + TempConstVariable + ");";
                }
			}
			// if Console.ReadLine is assigned to a variable
			else if (StringFunctions.CharAt(OutputString, LastIndex - 1) == '=')
			{
				// The '=' sits right before the call, so LastIndexOf from LastIndex finds it.
				// Everything left of it, trimmed, is the assignment target.
				int ConversionStartIndex = OutputString.LastIndexOf('=', LastIndex);

                string TempVariableName = OutputString.Substring(0, ConversionStartIndex).Trim();
                string ConversionCode;
                if (MultipleScopesExist)
				{
                    // With several scopes, the target text is passed through
                    // NameConverter.ConvertToCorrectCase before it becomes the getline argument.
                    ConversionCode = NameConverter.ConvertToCorrectCase(TempVariableName);
				}
				else
				{
                    ConversionCode = TempVariableName;
				}

				if (ConversionCode.Length > 0)
				{
					// The overwrite runs from the first occurrence of the target text to the first
					// ')' after the call start, both inclusive. Example: for
					// "s=Console.ReadLine();" the index is 0, the call spans 2 to 19 and the
					// length is 20. The result is "std::getline(std::cin, s);".
					int ConversionIndex = OrdinalText.IndexOf(OutputString, TempVariableName);

					int ConversionEndIndex = OrdinalText.IndexOf(OutputString, ')', LastIndex);

					if (MultipleScopesExist)
					{
						// The left side becomes a separate declaration in the builder. A leading
						// "auto " is swapped for "std::wstring " because a C++ auto declaration
						// needs an initializer, and this one no longer has one.
						string ConversionInsert = OutputString.Substring(0, ConversionStartIndex).TrimEnd(new char[] {});
						ConversionInsert += ";";
						if (OrdinalText.StartsWith(ConversionInsert.TrimStart(new char[] {}), "auto "))
						{
                            StringFunctions.ReplaceWholeWord(ref ConversionInsert, "auto ", "std::wstring ", false, false, true);
						}

						CommentsAndOtherWhitespaceInsertStringBuilder.Append(StringFunctions.NewLine + ConversionInsert);
					}

					if (ConversionOptions.UsingDefaultWCppLibs)
					{
                        StringFunctions.Overwrite(ref OutputString, ConversionIndex, 1 + ConversionEndIndex - ConversionIndex, "std::getline(std::wcin, " + ConversionCode + ")");
                    }
					else
					{
                        StringFunctions.Overwrite(ref OutputString, ConversionIndex, 1 + ConversionEndIndex - ConversionIndex, "std::getline(std::cin, " + ConversionCode + ")");
                    }
				}
			}
		}

		// The two flags cannot both be true, since in "Console.WriteLine(" the character after
		// "Write" is 'L', not '('. The call must begin the trimmed line.
		bool ConsoleWriteFound = StringFunctions.StartsWithWord(OutputString.TrimStart(new char[] {}), "Console.Write(", false, true);
		bool ConsoleWriteLineFound = StringFunctions.StartsWithWord(OutputString.TrimStart(new char[] {}), "Console.WriteLine(", false, true);

		if (ConsoleWriteFound || ConsoleWriteLineFound)
		{
			int ConsoleWriteStartIndex = OrdinalText.IndexOf(OutputString, "Console.Write");
			int ConsoleWriteParenIndex = OrdinalText.IndexOf(OutputString, '(', ConsoleWriteStartIndex);
			int ParenGroupEndIndex = Extensions.LastIndexOfParenthesisGroup(OutputString, ConsoleWriteParenIndex, ParenthesesType.Round);
			string ConsoleWriteParenContent = Extensions.GetParenthesisGroupContent(OutputString, ConsoleWriteParenIndex, ParenthesesType.Round).Trim();

			// With no arguments, WriteLine becomes an endl statement and Write is left unchanged.
			// Both cases return before the UsingNamespaceStd check at the end.
			if (ConsoleWriteParenContent.Length == 0)
			{
				if (ConsoleWriteLineFound)
				{
					if (ConversionOptions.UsingDefaultWCppLibs)
					{
                        OutputString = StringFunctions.GetLeadingWhitespace(OutputString) + "std::wcout << std::endl;";
						return;
					}

                    OutputString = StringFunctions.GetLeadingWhitespace(OutputString) + "std::cout << std::endl;";
                }

				return;
			}


			// Commas inside nested groups do not split, so "f(a, b)" stays a single item.
			string[] ConsoleWriteParenContentItems = StringFunctions.SplitOutsideGroups(ConsoleWriteParenContent, ',');

			if (ConsoleWriteParenContentItems.Length == 1)
			{
				string ConversionString = ConsoleWriteParenContentItems[0].Trim();

                // Concatenation with '+' becomes stream chaining. The second replace restores
                // increments, e.g. "a + b++" becomes "a << b<<<<" and then "a << b++".
                StringFunctions.Replace(ref ConversionString, "+", "<<", true, false, true);
                StringFunctions.Replace(ref ConversionString, "<<<<", "++", true, false, true);

				string ConversionCode;
				if (ConversionOptions.UsingDefaultWCppLibs)
				{
					ConversionCode = "std::wcout << " + ConversionString;
				}
				else
				{
					ConversionCode = "std::cout << " + ConversionString;
				}

				if (ConsoleWriteLineFound)
				{
					ConversionCode += " << std::endl";
				}

                // Example: Console.WriteLine("x=" + x) becomes std::cout << "x=" << x <<
                // std::endl. The ';' after the call is kept.
                StringFunctions.Overwrite(ref OutputString, ConsoleWriteStartIndex, 1 + ParenGroupEndIndex - ConsoleWriteStartIndex, ConversionCode);
            }
			else if (ConsoleWriteParenContentItems.Length >= 2)
			{
				string ConsoleCode;
				if (ConversionOptions.UsingDefaultWCppLibs)
				{
					ConsoleCode = "std::wcout";
				}
				else
				{
					ConsoleCode = "std::cout";
				}

				int TempFormatItemPosition = 0;

                // The first item is treated as a composite format string, with every leading and
                // trailing quote stripped. The remaining items are its arguments.
                string FormatText = ConsoleWriteParenContentItems[0].Trim().TrimStart(new char[] {'"'});

				string FormatPartToConvert = FormatText.TrimEnd(new char[] {'"'});

				int OpenCurlyBraceIndex = -1;
				// After each placeholder, FormatPartToConvert is cut to the text after its '}',
				// and the search restarts at 0. Literal text before each '{' is emitted as a
				// quoted string.
				while ((OpenCurlyBraceIndex = StringFunctions.Find(FormatPartToConvert, "{", OpenCurlyBraceIndex + 1, false, true)) > -1)
				{
					// A "{{" escape is stepped over, so the next search starts after both braces.
					// The braces stay in the literal text.
					if (FormatPartToConvert[OpenCurlyBraceIndex + 1] == '{')
					{
						OpenCurlyBraceIndex++;
						continue;
					}

					int ClosingCurlyBraceIndex = Extensions.LastIndexOfParenthesisGroup(FormatPartToConvert, OpenCurlyBraceIndex, ParenthesesType.Curly);
					if (ClosingCurlyBraceIndex == -1)
					{
						// An unmatched or empty placeholder abandons the conversion. Nothing has
						// been written to OutputString yet, so the line is left as it was.
						return;
					}

					string CurlyBraceGroupContents = Extensions.GetParenthesisGroupContent(FormatPartToConvert, OpenCurlyBraceIndex, ParenthesesType.Curly);
					if (CurlyBraceGroupContents.Length == 0)
					{
						return;
					}

					if (FormatPartToConvert.Substring(0, OpenCurlyBraceIndex).Length > 0)
					{
						ConsoleCode += " << \"" + FormatPartToConvert.Substring(0, OpenCurlyBraceIndex) + "\"";
					}

					FormatPartToConvert = FormatPartToConvert.Substring(ClosingCurlyBraceIndex + 1);

					OpenCurlyBraceIndex = -1;

					int FormatItemPosition = TempFormatItemPosition;
					bool PositionSpecified = false;
					int PositionEnd = -1;
					// Reads an explicit argument index made of digits that end either the contents
					// or at a comma. Example: "1,5" gives index 1 and leaves "5", and "0" gives
					// index 0 and leaves "". Any other character stops the scan, and the running
					// counter stays as the index.
					for (int i = 0; i < CurlyBraceGroupContents.Length; i++)
					{
						if (!char.IsWhiteSpace(CurlyBraceGroupContents[i]))
						{
							if (char.IsDigit(CurlyBraceGroupContents[i]))
							{
								if (i != CurlyBraceGroupContents.Length - 1)
								{
									continue;
								}
								else
								{
									PositionSpecified = true;
									PositionEnd = i;
								}
							}
							else if (CurlyBraceGroupContents[i] == ',')
							{
								PositionSpecified = true;
								PositionEnd = i - 1;
							}
							else
							{
								break;
							}

							if (PositionSpecified)
							{
								FormatItemPosition = NumberParser.ParseInt(CurlyBraceGroupContents.Substring(0, PositionEnd + 1));
								CurlyBraceGroupContents = CurlyBraceGroupContents.Remove(0, i + 1);
								break;
							}
						}
					}

					// Reads alignment and format from what remains. A leading '-' means left
					// alignment and leading digits give the width. A ':' starts the format letter,
					// and digits after the letter give the precision. A digit right after ':' is
					// treated as "std::dec" with that digit starting the precision.
					bool SetupMIndex = true;
					string LeadingNumberString = "";
					bool FormatSpecifierFollows = false;
					string FormatString = "";
					bool PrecisionFollows = false;
					string PrecisionString = "";
					bool LeftAligned = false;
					bool UppercaseHex = false;
					for (int i = 0; i < CurlyBraceGroupContents.Length; i++)
					{
						if (!char.IsWhiteSpace(CurlyBraceGroupContents[i]))
						{
							if (SetupMIndex)
							{
								if (CurlyBraceGroupContents[i] == '-')
								{
									LeftAligned = true;
									continue;
								}
								else if (char.IsDigit(CurlyBraceGroupContents[i]))
								{
									LeadingNumberString += CurlyBraceGroupContents[i];

									continue;
								}
								else
								{
									SetupMIndex = false;
								}
							}

							if (PrecisionFollows)
							{
								if (char.IsDigit(CurlyBraceGroupContents[i]))
								{
									PrecisionString += CurlyBraceGroupContents[i];
									continue;
								}
								else
								{
									PrecisionFollows = false;
								}
							}

							if (FormatSpecifierFollows)
							{
								if (char.IsDigit(CurlyBraceGroupContents[i]))
								{
									FormatSpecifierFollows = false;
									FormatString = "std::dec";
									PrecisionFollows = true;
									PrecisionString = CurlyBraceGroupContents[i].ToString();
									continue;
								}

								FormatSpecifierFollows = false;
								PrecisionFollows = true;
								switch (CurlyBraceGroupContents[i])
								{
									// Example "{1,-8:F2}": the index is 1, and the rest emits
									// std::fixed, std::setw(8), std::setprecision(2) and std::left
									// before the argument. It then emits std::dec and std::right
									// after the argument.
									case 'D':
									case 'd':
										FormatString = "std::dec";
										break;
									case 'X':
									case 'x':
										FormatString = "std::hex";
										if (CurlyBraceGroupContents[i] == 'X')
										{
											UppercaseHex = true;
										}
										break;
									case 'E':
									case 'e':
										FormatString = "std::scientific";
										break;
									case 'F':
									case 'f':
										FormatString = "std::fixed";
										break;
									default:
                                        LanguageConversionUnsupportedTokenHandler.UpdateUnconvertedOutput(UnconvertedOutputType.ToDo, "The '" + CurlyBraceGroupContents[i].ToString() + "' format specifier is not converted to native C++:");
                                        LanguageConversionUnsupportedTokenHandler.AddLastLineToCommentOutput();
										break;
								}

								continue;
							}

							if (CurlyBraceGroupContents[i] == ':')
							{
								FormatSpecifierFollows = true;
							}
						}
					}

					if (FormatString.Length > 0)
					{
						ConsoleCode += " << " + FormatString;
					}

					if (LeadingNumberString.Length > 0)
					{
						ConsoleCode += " << std::setw(" + LeadingNumberString + ")";
						States.HandlingConsoleConversions = true;
					}

					if (PrecisionString.Length > 0)
					{
						ConsoleCode += " << std::setprecision(" + PrecisionString + ")";
						States.HandlingConsoleConversions = true;
					}

					if (LeftAligned)
					{
						ConsoleCode += " << std::left";
					}

					if (UppercaseHex)
					{
						ConsoleCode += " << std::uppercase";
					}

					if (FormatItemPosition == -1 || FormatItemPosition >= ConsoleWriteParenContentItems.Length - 1)
					{
                        LanguageConversionUnsupportedTokenHandler.UpdateUnconvertedOutput(UnconvertedOutputType.ToDo, "The following Console." + (ConsoleWriteLineFound ? "WriteLine" : "Write") + " method could not be converted to native C++:");
						return;
					}

					ConsoleCode += " << " + ConsoleWriteParenContentItems[FormatItemPosition + 1].Trim();

					// The base, left and uppercase manipulators persist on a C++ stream, unlike
					// setw, so they are reset after the argument to keep later output unaffected.
					if (FormatString.Length > 0 && FormatString != "std::dec")
					{
						ConsoleCode += " << std::dec";
					}

					if (LeftAligned)
					{
						ConsoleCode += " << std::right";
					}

					if (UppercaseHex)
					{
						ConsoleCode += " << std::nouppercase";
					}

					// This counter gives the index for placeholders that carry no explicit
					// position.
					TempFormatItemPosition++;
				}

				// Literal text after the last placeholder is emitted once the loop has consumed
				// every placeholder.
				if (FormatPartToConvert.Length > 0)
				{
					ConsoleCode += " << \"" + FormatPartToConvert + "\"";
				}

				if (ConsoleWriteLineFound)
				{
					ConsoleCode += " << std::endl";
				}

                // Only the span from "Console.Write" to its closing parenthesis is replaced, so
                // indentation and the ';' after the call remain.
                StringFunctions.Overwrite(ref OutputString, ConsoleWriteStartIndex, 1 + ParenGroupEndIndex - ConsoleWriteStartIndex, ConsoleCode);
            }
		}

		// This is a plain substring test on the final line, so stream names that were already
		// present before this call also raise the flag.
		if (OutputString.Contains("std::cout") || OutputString.Contains("std::wcout") || OutputString.Contains("std::cin") || OutputString.Contains("std::wcin"))
		{
			States.UsingNamespaceStd = true;
		}
	}

	/// <summary>
	/// Expects type names that already use "::", and rewrites the call prefix while keeping the
	/// opening parenthesis, so the argument and ')' stay in place. Example: "int::Parse(s)" becomes
	/// "std::stoi(s)" or "static_cast&lt;int&gt;(s)". The byte, short and first three listed types
	/// always become casts; the rest depend on DefaultToInt32Int64AndDouble.
	/// </summary>
	internal static void ConvertParseReferences(ref string OutputString)
	{
		// This cheap substring test skips every whole-word replace below when no "::Parse(" is
		// present in the line.
		if (!OutputString.Contains("::Parse("))
		{
			return;
		}

        StringFunctions.ReplaceWholeWord(ref OutputString, "byte::Parse(", "static_cast<byte>(", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "short::Parse(", "static_cast<short>(", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempchar::Parse(", "static_cast<DorbevoTempchar>(", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedchar::Parse(", "static_cast<DorbevoTempunsignedchar>(", true, false, true);
        StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedshort::Parse(", "static_cast<DorbevoTempunsignedshort>(", true, false, true);

		if (ConversionOptions.DefaultToInt32Int64AndDouble)
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "int::Parse(", "std::stoi(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "double::Parse(", "std::stod(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "float::Parse(", "std::stof(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTemplonglong::Parse(", "std::stoll(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedint::Parse(", "std::stoul(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedlonglong::Parse(", "std::stoull(", true, false, true);
		}
		else
		{
            StringFunctions.ReplaceWholeWord(ref OutputString, "int::Parse(", "static_cast<int>(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "double::Parse(", "static_cast<double>(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "float::Parse(", "static_cast<float>(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTemplonglong::Parse(", "static_cast<DorbevoTemplonglong>(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedint::Parse(", "static_cast<DorbevoTempunsignedint>(", true, false, true);
            StringFunctions.ReplaceWholeWord(ref OutputString, "DorbevoTempunsignedlonglong::Parse(", "static_cast<DorbevoTempunsignedlonglong>(", true, false, true);
		}
	}
}

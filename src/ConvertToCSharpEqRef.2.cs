/*
 * Rewrites one use of a variable or expression, given as the span start..end in a source line, to
 * match the type it was declared with. ConvertUsage first picks a type descriptor: a substituted
 * one when generic parameters apply, otherwise this instance. It then walks that descriptor and
 * the array, wrapper or base descriptors it links to. On each pass it replaces the type name and
 * applies member, nullable, enum and standard-library member rewrites. CastZeroToEnumType and
 * ConvertNullableUsage handle the enum and nullable cases. The line, span and statement index are
 * passed by reference, so the caller sees every edit and where the name ended up.
 */
using System.Collections.Generic;
using System.Text;

internal partial class ConvertToCSharpEqRef
{
	/// <summary>
	/// Converts the use of one name at start..end in line. On return, start and end point at the
	/// name's new position, because earlier rewrites can shift it. The statementIndex limits
	/// member-call conversion: a value of -1 turns it off. pendingCode and precedingLines let
	/// helpers emit extra code around the statement.
	/// </summary>
	internal void ConvertUsage(ref string line, string explicitTypeName, ref int start, ref int end, string scopeName, List<string> precedingLines, int indentation, ref int statementIndex, StringBuilder pendingCode, ConversionContext context = null)
	{
		string csTypeName = CsTypeName;
		string csGenericArguments = CsGenericArguments;
		string arraySuffix = ArraySuffix;
		ConvertToCSharpEqRef typeRef;
		// When the declared type involves generic parameters of the scope, a fresh descriptor is
		// built from the substituted name. Its DeclarationContext is new, so initializer state on
		// Declaration is not touched.
		if (GenericTypeHelper.TrySubstituteGenericParameters(true, scopeName, Declaration, explicitTypeName, ref csTypeName, ref csGenericArguments, ref arraySuffix))
		{
			string qualifiedName = SourceTypes.QualifyTypeName(csTypeName);
			typeRef = new ConvertToCSharpEqRef(qualifiedName, csGenericArguments, arraySuffix, false, csTypeName, false, false, false, new DeclarationContext(), false);
		}
		else
		{
			typeRef = this;
		}

		// A name written as (x) is handled with its parentheses included, so that replacements
		// cover them. The finally block narrows the span again on every exit path, including the
		// early returns.
		bool isParenthesized = TypeNameParser.IsEnclosedInParentheses(line, start, end);
		if (isParenthesized)
		{
			end = end + 1;
			start = start - 1;
		}
		try
		{
			string name = line.Substring(start, end - start);
			int innerStart;
			int innerEnd;
			int innerEndExclusive;
			int foundIndex;
			// For a cast such as ((T)x), the inner target is converted first by a recursive call
			// with no explicit type. If that moved the original text, the span is moved to where
			// the name now sits and nothing more is done.
			if (CastExpressionHelper.TryGetCastTarget(line, start, end, out innerStart, out innerEnd))
			{
				innerEndExclusive = innerEnd + 1;
				ConvertUsage(ref line, "", ref innerStart, ref innerEndExclusive, scopeName, precedingLines, indentation, ref statementIndex, pendingCode, context);
				// The search starts at the old start. If the name is no longer found exactly
				// there, the rest of this method would work on stale offsets, so it returns early.
				foundIndex = StringUtility.FindIdentifier(line, name, start, false, true, false);
				if (foundIndex != start)
				{
					if (foundIndex > -1)
					{
						start = foundIndex;
						end = start + name.Length;
					}
					return;
				}
			}

			// The loop body always runs once for typeRef itself. It repeats only while the current
			// descriptor links onward as a wrapper, a base type or an array element.
			// GetNextTypeRef may also shift name and end.
			bool isFirstPass = true;
			while (isFirstPass || (typeRef.IsWrapper || (typeRef.BaseTypeRef != null || typeRef.IsArray)))
			{
				if (isFirstPass)
				{
					isFirstPass = false;
				}
				else
				{
					TypeUsageStep step;
					typeRef = TypeUsageConverter.GetNextTypeRef(typeRef, ref line, ref name, ref end, out step);
					if (typeRef == null)
					{
						break;
					}
				}

				// Each pass replaces the type name at the span with the current descriptor's
				// replacement. Later passes therefore apply their own naming to the same text.
				TypeUsageConverter.ReplaceTypeName(ref line, typeRef.typeNameReplacement, ref start, ref end);
				if (typeRef.IsArray)
				{
					// If the name is at the end of the line or is indexed with [, the loop moves
					// on to the element type. Any other use of an array reaches the array-specific
					// checks below and then leaves the loop.
					if (end >= line.Length || StringUtility.NextNonWhitespaceChar(line, end) == '[')
					{
						continue;
					}
					// Length and bound rewrites are only done for native C++ output.
					if (!ConvertMode.IsNativeCpp)
					{
						break;
					}
					// arr.Length is replaced by the expression from the array converter. The name
					// is then found again from where the replacement begins, because the
					// replacement changes offsets.
					if (!typeRef.IsGenericType && end < line.Length + 1 && TextHelper.StartsWith(line.Substring(end), ".Length"))
					{
						string lengthExpression = ArrayConverter.GetLengthExpression(name);
						StringUtility.ReplaceRange(ref line, start, end + ".Length".Length - start, lengthExpression);
						start = StringUtility.FindIdentifier(line, name, start, false, true, false);
						end = start + name.Length;
					}
					// After the Length rewrite, end may equal line.Length. Substring(end) is then
					// empty, and the later checks simply fail.
					if (end >= line.Length + 1)
					{
						break;
					}
					// GetLength, GetUpperBound and GetLowerBound are left in the text. A
					// conversion note is recorded so that they can be flagged.
					if (TextHelper.StartsWith(line.Substring(end), ".GetLength") || TextHelper.StartsWith(line.Substring(end), ".GetUpperBound"))
					{
						ConversionNotes.Add(ConversionNote.ArrayUpperBound);
						break;
					}
					if (!TextHelper.StartsWith(line.Substring(end), ".GetLowerBound"))
					{
						break;
					}
					ConversionNotes.Add(ConversionNote.ArrayLowerBound);
					break;
				}

				// A successful member-call conversion rewrites the whole statement, so no further
				// pass or member rewrite is applied.
				if (typeRef.MemberConversions != null && statementIndex > -1 && MemberCallConverter.TryConvert(ref line, typeRef.MemberConversions, name, ref start, ref end, precedingLines, ref statementIndex, pendingCode))
				{
					return;
				}

				ExpressionRewriter.ApplyMemberReplacements(ref line, typeRef.CustomMemberReplacements, name, ref start, ref end);
				if (typeRef.IsNullable)
				{
					ConvertNullableUsage(ref line, name, typeRef.CppGenericArguments, typeRef.NullableDefaultValue, ref start, ref end);
				}
				if (typeRef.IsEnum)
				{
					CastZeroToEnumType(ref line, typeRef.CppTypeName, ref start, ref end);
				}

				// At most one standard-library converter runs per pass, chosen by the first flag
				// that is set in this order. Most of them take the span by reference and adjust
				// it.
				if (ConvertMode.IsNativeCpp)
				{
					if (typeRef.IsWString)
					{
						StdMemberConverter.ConvertWStringMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsStringBuilder)
					{
						StdMemberConverter.ConvertStringBuilderMembers(ref line, name, ref start, ref end);
						// The converted StringBuilder calls depend on a helper class, which is
						// recorded as required here.
						HelperClassTracker.Require(HelperClass.StringBuilderHelper);
					}
					else if (typeRef.IsAny && ConversionOptions.ConvertObjectToAny)
					{
						StdMemberConverter.ConvertAnyMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsTypeInfo)
					{
						StdMemberConverter.ConvertTypeInfoMembers(ref line, ref start, ref end);
					}
					else if (typeRef.IsException)
					{
						StdMemberConverter.ConvertExceptionMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsDictionary)
					{
						StdMemberConverter.ConvertDictionaryMembers(ref line, name, typeRef.CppGenericArguments, precedingLines, indentation, pendingCode, context, ref start, ref end);
					}
					else if (typeRef.IsArrayConvertedToVector)
					{
						StdMemberConverter.ConvertArrayVectorMembers(ref line, name, start, end);
					}
					else if (typeRef.IsList)
					{
						StdMemberConverter.ConvertListMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsLinkedList)
					{
						StdMemberConverter.ConvertLinkedListMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsDeque)
					{
						StdMemberConverter.ConvertQueueMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsStack)
					{
						StdMemberConverter.ConvertStackMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsSet)
					{
						StdMemberConverter.ConvertSortedSetMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsUnorderedSet)
					{
						StdMemberConverter.ConvertHashSetMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsIterator)
					{
						// PartnerCppNameItCreatesInCs is passed by reference, so the iterator
						// converter can update it on the descriptor.
						StdMemberConverter.ConvertIteratorMembers(ref line, name, typeRef.myCsTypeKind, ref typeRef.PartnerCppNameItCreatesInCs, ref start, ref end, typeRef.IsDeclaredAsIterator);
					}
					else if (typeRef.IsComplex)
					{
						StdMemberConverter.ConvertComplexMembers(ref line, name, ref start, ref end);
					}
					else if (typeRef.IsTuple)
					{
						StdMemberConverter.ConvertTupleMembers(ref line, name, ref start, ref end);
					}

					// This matches only a statement that is nothing but an assignment of nullptr,
					// with whitespace ignored. For example, "    p = nullptr;" becomes "
					// p.smartpointerreset();" with the indentation kept.
					if (typeRef.IsReferenceType && ConversionOptions.UseSmartPointers && TextHelper.RemoveWhitespace(line) == name + "=nullptr;")
					{
						line = StringUtility.GetIndentation(line) + name + ".smartpointerreset();";
						return;
					}
				}
			}
		}
		finally
		{
			// The finally block undoes the widening made for parentheses. It runs even after the
			// early returns above.
			if (isParenthesized)
			{
				start = start + 1;
				end = end - 1;
			}
		}
	}

	/// <summary>
	/// Inserts a cast to the enum type before a literal 0 that is compared with or assigned to the
	/// name. For Color c, "c == 0" becomes "c == (Color)0" and "c = 0" becomes "c = (Color)0". The
	/// insertion happens after end, so start and end are unchanged.
	/// </summary>
	private static void CastZeroToEnumType(ref string line, string enumTypeName, ref int start, ref int end)
	{
		if (end < line.Length)
		{
			char nextChar = StringUtility.NextNonWhitespaceChar(line, end);
			// Equality and inequality are tested before assignment, so "==" is never taken for a
			// plain "=". A '!' that is not followed by '=' leads to no change.
			if (nextChar == '!' || nextChar == '=')
			{
				bool isEquality = TextHelper.StartsWith(line.Substring(end).TrimStart(), "==");
				bool isInequality = !isEquality && TextHelper.StartsWith(line.Substring(end).TrimStart(), "!=");
				// The first non-whitespace character after end is the operator, so this finds its
				// position.
				int operatorIndex = line.IndexOf(nextChar, end);
				if (isEquality || isInequality)
				{
					// The two-character operator is skipped and the next non-whitespace character
					// must be '0'. The cast goes in front of the first '0' after the operator.
					if (StringUtility.NextNonWhitespaceChar(line, operatorIndex + 2) == '0')
					{
						int zeroIndex = line.IndexOf('0', operatorIndex + 2);
						string cast = "(" + enumTypeName + ")";
						line = line.Insert(zeroIndex, cast);
						return;
					}
				}
				else if (nextChar == '=' && StringUtility.NextNonWhitespaceChar(line, operatorIndex + 1) == '0')
				{
					// A single "=" means assignment, so the search starts one character past the
					// operator.
					int zeroIndex = line.IndexOf('0', operatorIndex + 1);
					string cast = "(" + enumTypeName + ")";
					line = line.Insert(zeroIndex, cast);
				}
			}
		}
	}

	/// <summary>
	/// Rewrites a use of a nullable variable. In native C++ output with optional or pointer
	/// conversion turned on, the work goes to ConvertNullableMembers. In native output with neither
	/// option, only the preparation and spacing steps run. In other modes, null assignments,
	/// comparisons and null checks are rewritten into Nullable calls.
	/// </summary>
	private static void ConvertNullableUsage(ref string line, string name, string cppGenericArguments, string defaultValue, ref int start, ref int end)
	{
		TypeNameParser.PrepareNullableUsage(ref line, name);
		// "=" followed directly by the null keyword is spaced out first, so that the " = " match
		// below finds it.
		StringUtility.Replace(ref line, "=" + Keywords.Null, "= " + Keywords.Null, true, false, true);
		if (ConvertMode.IsNativeCpp)
		{
			if (ConversionOptions.ConvertNullableToOptional || ConversionOptions.ConvertNullableToPointer)
			{
				StdMemberConverter.ConvertNullableMembers(ref line, name, defaultValue, ref start, ref end);
				return;
			}
		}
		else
		{
			// Only an assignment of null that follows the name directly is replaced. With
			// CppGenericArguments "<int>", "x = null" becomes "x = Nullable<int>()".
			if (end < line.Length && TextHelper.StartsWith(line.Substring(end), " = " + Keywords.Null))
			{
				StringUtility.ReplaceRange(ref line, end, " = ".Length + Keywords.Null.Length, " = Nullable" + cppGenericArguments + "()");
				return;
			}
			// The == and != checks look anywhere in the line outside string literals, not only
			// next to the name. The rewrite itself is left to ReplaceOperatorWithMethod with this
			// name.
			if (TextHelper.IndexOfOutsideStrings(line, "==") > -1)
			{
				ExpressionRewriter.ReplaceOperatorWithMethod(ref line, name, "==", "Equals", ref start, ref end);
			}
			if (TextHelper.IndexOfOutsideStrings(line, "!=") > -1)
			{
				ExpressionRewriter.ReplaceOperatorWithMethod(ref line, name, "!=", "Equals", ref start, ref end);
			}
			BuiltInTypes.CheckNullableComparison(line, start, end);
			if (end < line.Length)
			{
				char nextChar = StringUtility.NextNonWhitespaceChar(line, end);
				int nextCharIndex = line.IndexOf(nextChar, end);
				// A single | or & is a bitwise operator, and the nullable is left as it is. The
				// doubled forms fall through to the checks below.
				if (nextChar == '|' && line[nextCharIndex + 1] != '|' || nextChar == '&' && line[nextCharIndex + 1] != '&')
				{
					return;
				}
				if (nextChar == '=')
				{
					if (TextHelper.StartsWith(line.Substring(end).TrimStart(), "=="))
					{
						// On the left of ==, the underlying value is compared, so the suffix goes
						// straight after the name.
						line = line.Insert(end, ".GetValueOrDefault()");
						return;
					}
				}
				else
				{
					if (TextHelper.StartsWith(line.Substring(end), ".Equals(nullptr)"))
					{
						// "!x.Equals(nullptr)" becomes "x.HasValue". The span is found again from
						// the removed '!', because the text before the name got shorter.
						if (start > 0 && StringUtility.PreviousNonWhitespaceChar(line, start - 1) == '!')
						{
							int notIndex = TextHelper.LastIndexOfBefore(line, "!", start);
							StringUtility.ReplaceRange(ref line, notIndex, end - notIndex + ".Equals(nullptr)".Length, name + ".HasValue");
							start = StringUtility.FindIdentifier(line, name, notIndex, false, true, false);
							end = start + name.Length;
							return;
						}
						// Without a leading '!', "x.Equals(nullptr)" becomes "! x.HasValue".
						StringUtility.ReplaceRange(ref line, start, name.Length + ".Equals(nullptr)".Length, "! " + name + ".HasValue");
						return;
					}
					if (nextChar == '!')
					{
						line = line.Insert(end, ".GetValueOrDefault()");
						return;
					}
					// The name is on the right of a comparison, as in "a == x" or "a != x", and is
					// not followed by a member access. The underlying value is used there as well.
					if (start > 0 && nextChar != '.')
					{
						char previousChar = StringUtility.PreviousNonWhitespaceChar(line, start - 1);
						if (previousChar == '=')
						{
							if (TextHelper.EndsWith(line.Substring(0, start).TrimEnd(), "==") || TextHelper.EndsWith(line.Substring(0, start).TrimEnd(), "!="))
							{
								line = line.Insert(end, ".GetValueOrDefault()");
							}
						}
					}
				}
			}
		}
	}
}

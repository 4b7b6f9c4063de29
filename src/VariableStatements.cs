/*
 * Works on raw text lines with types from the type tables. It reads an index bracket after a typed
 * expression to get the indexed type, and converts operands on either side of comparison or
 * assignment operators next to a given span. It also turns a type name into lookup candidates
 * through an alias table, and records on a ConvertedType the namespaces its type and base types
 * need. GetIndexedType and ConvertAdjacentOperands take positions by ref and move them as they
 * consume or rewrite text, so callers must use the updated values afterwards. Results depend on
 * App.SourceLanguage and App.TargetLanguage.
 */
using System;
using System.Collections.Generic;

internal static class LocalVariableStatements
{
	/// <summary>
	/// Returns the type reached by indexing convertedType with the '[...]' that starts at index, or
	/// null when there is no bracket or it doesn't fit. On success, typeText gets the bracket text
	/// appended and index moves just past ']'. indexerTrait then tells which source was used: an
	/// array element, a generic indexer or a non-generic indexer.
	/// </summary>
	internal static ConvertedType GetIndexedType(ConvertedType convertedType, ref string text, ref string typeText, ref int index, out IndexerTypeTrait indexerTrait)
	{
		indexerTrait = IndexerTypeTrait.None;

		if (convertedType.IsArray)
		{
			if (index < text.Length && TextHelper.GetCharAt(text, index) == '[')
			{
				// The character at index is '[', so openingIndex equals index here. An empty '[]'
				// pair is not treated as an index in this branch.
				int openingIndex = text.IndexOf('[', index);
				if (TextHelper.GetCharAt(text, openingIndex + 1) != ']')
				{
					int rank;
					int closingIndex = BracketHelper.GetClosingBracketIndexWithRank(text, openingIndex, BracketType.Square, convertedType.ArrayRank, out rank);
					if (closingIndex > -1)
					{
						// index is advanced past the brackets before the rank is compared, so a
						// rank mismatch still consumes the brackets but returns null. Example:
						// text "a[i, j]", index 1, ArrayRank 2, and a reported rank of 2. The
						// closing index is 6, index becomes 7, typeText gains "[i, j]" and the
						// element type is returned.
						index = closingIndex + 1;
						if (rank == convertedType.ArrayRank)
						{
							typeText = typeText + text.Substring(openingIndex, 1 + closingIndex - openingIndex);
							if (convertedType.ElementType != null)
							{
								indexerTrait = IndexerTypeTrait.ArrayTypeTraits;
								return convertedType.ElementType;
							}
							// The rank matched but no element type is known: this returns null
							// with indexerTrait still None, even though typeText and index have
							// already changed.
							return null;
						}
					}
				}
			}
		}
		else if (convertedType.IsGeneric)
		{
			// A generic type without an indexer type can't be indexed, so this returns before any
			// text is consumed.
			if (convertedType.GenericIndexerType == null)
			{
				return null;
			}

			if (index < text.Length && TextHelper.GetCharAt(text, index) == '[')
			{
				int openingIndex = text.IndexOf('[', index);
				int closingIndex = BracketHelper.GetClosingBracketIndex(text, openingIndex, BracketType.Square);
				if (closingIndex > -1)
				{
					// Unlike the array and non-generic branches, this one does not reject an empty
					// '[]' pair.
					typeText = typeText + text.Substring(index, 1 + closingIndex - index);
					index = closingIndex + 1;
					indexerTrait = IndexerTypeTrait.GenericTypeWithIndexer;
					return convertedType.GenericIndexerType;
				}
			}
		}
		else if (convertedType.IndexerType != null && index < text.Length && TextHelper.GetCharAt(text, index) == '[')
		{
			int openingIndex = text.IndexOf('[', index);
			if (TextHelper.GetCharAt(text, openingIndex + 1) != ']')
			{
				int closingIndex = BracketHelper.GetClosingBracketIndex(text, openingIndex, BracketType.Square);
				if (closingIndex > -1)
				{
					typeText = typeText + text.Substring(index, 1 + closingIndex - index);
					index = closingIndex + 1;
					indexerTrait = IndexerTypeTrait.NonGenericTypeWithIndexer;
					return convertedType.IndexerType;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Converts the operand on the far side of an operator that touches the span from startIndex up
	/// to endIndex in textLine. The right-hand operand after endIndex is handled first, then the
	/// left-hand operand before startIndex. converter decides whether each operand is rewritten;
	/// nothing changes when it declines.
	/// </summary>
	internal static void ConvertAdjacentOperands(ref string textLine, OperandConverter converter, ref int startIndex, ref int endIndex)
	{
		// When a ')' stands just before the span, neither side is converted.
		if (startIndex > 0 && TextHelper.GetNonSpaceCharAt(textLine, startIndex - 1) == ')')
		{
			return;
		}

		// nextChar is read at endIndex itself, not space-skipped like the check above, so the
		// right-hand operator is looked for right at the end of the span.
		char nextChar = TextHelper.GetCharAt(textLine, endIndex);
		if (endIndex < textLine.Length)
		{
			string afterText = textLine.Substring(endIndex).TrimStart();
			string operatorText = "";
			if (nextChar == '=')
			{
				int operatorIndex = textLine.IndexOf('=', endIndex);
				char followingChar = TextHelper.GetCharAt(textLine, operatorIndex + 1);
				if (followingChar == '=')
				{
					operatorText = "==";
				}
				else
				{
					operatorText = "=";
				}
			}
			else if (nextChar == '!' && StringHelper.StartsWithOrdinal(afterText, "!="))
			{
				operatorText = "!=";
			}
			else if (nextChar == '<')
			{
				int operatorIndex = textLine.IndexOf('<', endIndex);
				char followingChar = TextHelper.GetCharAt(textLine, operatorIndex + 1);
				// "<<" and ">>" are shift operators, so they leave operatorText empty and no
				// right-hand operand is converted.
				if (followingChar == '=')
				{
					operatorText = "<=";
				}
				else if (followingChar != '<')
				{
					operatorText = "<";
				}
			}
			else if (nextChar == '>')
			{
				int operatorIndex = textLine.IndexOf('>', endIndex);
				char followingChar = TextHelper.GetCharAt(textLine, operatorIndex + 1);
				if (followingChar == '=')
				{
					operatorText = ">=";
				}
				else if (followingChar != '>')
				{
					operatorText = ">";
				}
			}

			if (operatorText.Length > 0)
			{
				int operatorIndex = StringHelper.IndexOfOrdinal(textLine, operatorText, endIndex);
				int afterOperatorIndex = operatorIndex + operatorText.Length;
				string operand = ExpressionHelper.GetExpressionAfter(textLine, afterOperatorIndex - 1, ExpressionOptions.None).Trim();
				int operandLength = operand.Length;
				if (operandLength == 0)
				{
					return;
				}

				int operandIndex = StringHelper.IndexOfOrdinal(textLine, operand, afterOperatorIndex);
				// isComparison is false only for a plain '=' assignment.
				bool isComparison = operatorText == "==" || operatorText == "!=" || operatorText == "<=" || operatorText == ">=" || operatorText == "<" || operatorText == ">";
				if (converter.TryConvertOperand(ref operand, isComparison))
				{
					// The right-hand replacement lies after endIndex, so startIndex and endIndex
					// stay valid without adjustment.
					TextHelper.ReplaceRange(ref textLine, operandIndex, operandLength, operand);
				}
			}
		}

		if (startIndex > 0)
		{
			// A '.' right after the span continues a member access, so the left-hand side is left
			// alone.
			if (endIndex < textLine.Length && nextChar == '.')
			{
				return;
			}

			string beforeText = textLine.Substring(0, startIndex).TrimEnd();
			if (beforeText.Length > 0)
			{
				string operatorText = "";
				// Two-character operators are tested before their one-character tails so "<=" is
				// not taken as '<'. A lone '=' is not matched on this side, so an assignment
				// target is never converted here.
				if (StringHelper.EndsWithOrdinal(beforeText, "=="))
				{
					operatorText = "==";
				}
				else if (StringHelper.EndsWithOrdinal(beforeText, "<="))
				{
					operatorText = "<=";
				}
				else if (StringHelper.EndsWithChar(beforeText, '<'))
				{
					operatorText = "<";
				}
				else if (StringHelper.EndsWithOrdinal(beforeText, ">="))
				{
					operatorText = ">=";
				}
				else if (StringHelper.EndsWithChar(beforeText, '>'))
				{
					// A '>' that has a matching '<' is treated as a closing angle bracket rather
					// than a comparison, so it selects no operator.
					if (BracketHelper.GetMatchingOpeningAngleIndex(textLine, textLine.LastIndexOf('>', startIndex - 1)) == -1)
					{
						operatorText = ">";
					}
				}
				else if (StringHelper.EndsWithOrdinal(beforeText, "!="))
				{
					operatorText = "!=";
				}

				if (operatorText.Length > 0)
				{
					int operatorIndex = StringHelper.LastIndexOfOrdinal(textLine, operatorText, startIndex - 1);
					string operand = ExpressionHelper.GetExpressionBefore(textLine, operatorIndex, ExpressionOptions.None).Trim();
					int operandLength = operand.Length;
					if (operandLength == 0)
					{
						return;
					}

					// Searching backward from the operator finds the occurrence of the operand
					// text nearest to it.
					int operandIndex = StringHelper.LastIndexOfOrdinal(textLine, operand, operatorIndex);
					if (converter.TryConvertOperand(ref operand, true))
					{
						TextHelper.ReplaceRange(ref textLine, operandIndex, operandLength, operand);
						// The replacement lies before the span, so both indexes shift by the
						// change in length. For example, a 3-character operand rewritten to 8
						// characters moves startIndex from 10 to 15, and endIndex also grows by 5.
						startIndex = startIndex + (operand.Length - operandLength);
						endIndex = endIndex + (operand.Length - operandLength);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds type lookup candidates for typeName with typeArguments. When the alias table has
	/// entries, only the aliases are looked up, with their candidates concatenated in alias order.
	/// The name itself is looked up only when the setting skips aliases or no alias exists.
	/// </summary>
	internal static List<TypeCandidate> GetTypeCandidates(string typeName, string typeArguments, TypeSymbol typeSymbol)
	{
		if (ConversionSettings.SkipAliasLookup)
		{
			return TypeLookup.GetCandidates(typeName, typeArguments, typeSymbol);
		}

		List<string> aliases = TypeAliases.GetAliases(typeName, typeArguments);
		if (aliases.Count > 0)
		{
			List<TypeCandidate> candidates = new List<TypeCandidate>();
			foreach (string alias in aliases)
			{
				List<TypeCandidate> aliasCandidates = null;
				bool hasTypeArguments;
				if (App.SourceLanguage == Languages.VBCode)
				{
					hasTypeArguments = StringHelper.EndsWithChar(alias, ')') && alias.Contains("(Of ");
				}
				else
				{
					hasTypeArguments = StringHelper.EndsWithChar(alias, '>');
				}

				// VB writes type arguments as "(Of ...)", so "List(Of Integer)" splits into name
				// "List" and arguments "(Of Integer)". Other source languages split "List<int>" at
				// the first '<' into "List" and "<int>".
				if (hasTypeArguments)
				{
					int typeArgumentsIndex;
					if (App.SourceLanguage == Languages.VBCode)
					{
						typeArgumentsIndex = StringHelper.IndexOfOrdinal(alias, "(Of ");
					}
					else
					{
						typeArgumentsIndex = alias.IndexOf('<');
					}

					if (typeArgumentsIndex > -1)
					{
						string aliasName = alias.Substring(0, typeArgumentsIndex).TrimEnd();
						string aliasTypeArguments = alias.Substring(typeArgumentsIndex);
						aliasCandidates = TypeLookup.GetCandidates(aliasName, aliasTypeArguments, typeSymbol);
					}
				}
				else
				{
					aliasCandidates = TypeLookup.GetCandidates(alias, "", typeSymbol);
				}

				// aliasCandidates stays null only when an alias ends with '>' but has no '<', and
				// such an alias adds nothing.
				if (aliasCandidates != null)
				{
					candidates.AddRange(aliasCandidates);
				}
			}
			return candidates;
		}

		return TypeLookup.GetCandidates(typeName, typeArguments, typeSymbol);
	}

	/// <summary>
	/// Adds to convertedType the namespaces needed to use the type. These are the symbol's own
	/// namespace, those of base types known to TypeHierarchy or ReferenceLibrary, and, with
	/// includeBaseTypes, those of base types collected by typeName and arity. Namespaces starting
	/// with "System.", with "std::" for a C++ target, or with "java." are not searched further for
	/// base types.
	/// </summary>
	internal static void AddRequiredNamespaces(TypeSymbol typeSymbol, string typeName, ConvertedType convertedType, int arity, bool includeBaseTypes)
	{
		if (typeSymbol != null)
		{
			string namespaceName = NamespaceHelper.GetNamespace(typeSymbol.FullName);
			convertedType.AddRequiredNamespace(namespaceName);
			if (!StringHelper.StartsWithOrdinal(namespaceName, "System."))
			{
				if (App.TargetLanguage != Languages.CPlusCode || !StringHelper.StartsWithOrdinal(namespaceName, "std::"))
				{
					// && binds tighter than ||, so the "java." prefix stops the search only when
					// the source or the target language is Java.
					if (App.SourceLanguage != Languages.JavaCode && App.TargetLanguage != Languages.JavaCode || !StringHelper.StartsWithOrdinal(namespaceName, "java."))
					{
						TypeDefinition typeDefinition;
						if (TypeHierarchy.TryGetTypeDefinition(typeSymbol.FullName, typeSymbol.Arity, out typeDefinition))
						{
							HashSet<TypeSymbol> baseTypes = new HashSet<TypeSymbol>();
							TypeHierarchy.CollectBaseTypes(typeDefinition.Name, typeDefinition.Arity, baseTypes);
							foreach (TypeSymbol baseType in baseTypes)
							{
								string baseNamespace = NamespaceHelper.GetNamespace(baseType.FullName);
								convertedType.AddRequiredNamespace(baseNamespace);
							}
							// Recurses on the definition's BaseType with includeBaseTypes true, so
							// each level adds its own namespace and its base types by name.
							// Recursion stops at a level whose BaseType is null or whose
							// definition is not found.
							AddRequiredNamespaces(typeDefinition.BaseType, typeDefinition.Name, convertedType, typeDefinition.Arity, true);
						}
						else
						{
							// Types absent from TypeHierarchy fall back to the reference library's
							// base types; a null result adds nothing.
							HashSet<TypeReference> libraryBaseTypes = ReferenceLibrary.Instance.GetBaseTypes(typeSymbol.FullName, typeSymbol.Arity);
							if (libraryBaseTypes != null)
							{
								foreach (TypeReference libraryBaseType in libraryBaseTypes)
								{
									string baseNamespace = NamespaceHelper.GetNamespace(libraryBaseType.Name);
									convertedType.AddRequiredNamespace(baseNamespace);
								}
							}
						}
					}
				}
			}
		}

		// This pass works by typeName and arity rather than by symbol, so it also runs when
		// typeSymbol is null.
		if (includeBaseTypes)
		{
			HashSet<TypeSymbol> baseTypes = new HashSet<TypeSymbol>();
			TypeHierarchy.CollectBaseTypes(typeName, arity, baseTypes);
			foreach (TypeSymbol baseType in baseTypes)
			{
				string baseNamespace = NamespaceHelper.GetNamespace(baseType.FullName);
				convertedType.AddRequiredNamespace(baseNamespace);
				if (!StringHelper.StartsWithOrdinal(baseNamespace, "System."))
				{
					if (App.TargetLanguage != Languages.CPlusCode || !StringHelper.StartsWithOrdinal(baseNamespace, "std::"))
					{
						if (App.TargetLanguage != Languages.JavaCode || !StringHelper.StartsWithOrdinal(baseNamespace, "java."))
						{
							// As with the check on the converted type itself, the library is asked
							// here with the base type's full name, but only the target language
							// decides the java. skip.
							HashSet<TypeReference> libraryBaseTypes = ReferenceLibrary.Instance.GetBaseTypes(baseType.FullName, baseType.Arity);
							if (libraryBaseTypes != null)
							{
								foreach (TypeReference libraryBaseType in libraryBaseTypes)
								{
									string libraryNamespace = NamespaceHelper.GetNamespace(libraryBaseType.Name);
									convertedType.AddRequiredNamespace(libraryNamespace);
								}
							}
						}
					}
				}
			}
		}
		else if (!StringHelper.StartsWithOrdinal(typeName, "System."))
		{
			// Without includeBaseTypes, only the reference library's base types of typeName itself
			// are added, after the same prefix filters are applied to the name.
			if (App.TargetLanguage != Languages.CPlusCode || !StringHelper.StartsWithOrdinal(typeName, "std::"))
			{
				if (App.TargetLanguage != Languages.JavaCode || !StringHelper.StartsWithOrdinal(typeName, "java."))
				{
					HashSet<TypeReference> libraryBaseTypes = ReferenceLibrary.Instance.GetBaseTypes(typeName, arity);
					if (libraryBaseTypes != null)
					{
						foreach (TypeReference libraryBaseType in libraryBaseTypes)
						{
							string libraryNamespace = NamespaceHelper.GetNamespace(libraryBaseType.Name);
							convertedType.AddRequiredNamespace(libraryNamespace);
						}
					}
				}
			}
		}
	}
}

/// <summary>
/// Pairs one piece of type text with its TypeEntryKind and whether it is qualified; the constructor
/// only copies its three arguments.
/// </summary>
internal class TypeTextEntry
{
	internal string Text;
	internal TypeEntryKind Kind;
	internal bool IsQualified;

	internal TypeTextEntry(string text, TypeEntryKind kind, bool isQualified)
	{
		Text = text;
		Kind = kind;
		IsQualified = isQualified;
	}
}

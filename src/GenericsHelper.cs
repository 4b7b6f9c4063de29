/*
 * Works out which generic type or method parameter a parameter's written type refers to, then
 * substitutes concrete type arguments from a call site into that type text. CreateVerifier and
 * FindParameterGenerics find an index: a parameter index when the type is the parameter itself, or
 * an argument index when the parameter is the type's last type argument. BuildTypeArguments infers
 * a "<...>" list from a call's argument types using those flags, and ApplyGenericArguments
 * rewrites a typeName/genericPart/suffix triple from it. The remaining helpers read, count, remove
 * and convert generic parts in both angle "<T>" and VB "(Of T)" notation. Some results depend on
 * the global CSharpSource source and target language settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StringHelper = StringFunctions;
using BracketHelper = StringFunctions;
using TextHelper = OrdinalStringExtensions;
using BracketKind = BracketType;
using Keywords = CSharpKeywords;
using ProjectType = CodeLanguage;
using ParameterSignature = MethodParameter;

internal static class GenericsHelper
{
	/// <summary>
	/// Searches the type's generics first and searches the method's generics only when neither type
	/// index was found, so a name shared by both resolves to the type parameter. Indices left at -1
	/// mean not found, and the verifier receives all four values.
	/// </summary>
	internal static GenericConstraintsVerifier CreateVerifier(Type[] methodGenerics, Type[] typeGenerics, String typeName, String genericPart, String suffix)
	{
		int typeParameterIndex = -1;
		int typeArgumentIndex = -1;

		FindGenericParameter(typeGenerics, typeName, genericPart, suffix, out typeParameterIndex, out typeArgumentIndex);

		int methodParameterIndex = -1;
		int methodArgumentIndex = -1;

		if (typeParameterIndex == -1 && typeArgumentIndex == -1)
		{
			FindGenericParameter(methodGenerics, typeName, genericPart, suffix, out methodParameterIndex, out methodArgumentIndex);
		}

		return new GenericConstraintsVerifier(typeParameterIndex, typeArgumentIndex, methodParameterIndex, methodArgumentIndex);
	}

	/// <summary>
	/// Matches list entries by Name in three cases. A bare generic parameter with no generic part
	/// and an equal name gives parameterIndex. An open generic whose generic part's last type
	/// argument equals the entry name gives argumentIndex. An open generic with no generic part but
	/// a suffix, such as an array, and an equal name gives parameterIndex. The first match wins; a
	/// null list or no match returns false with both indices at -1.
	/// </summary>
	private static bool FindGenericParameter(Type[] generics, String typeName, String genericPart, String suffix, out int parameterIndex, out int argumentIndex)
	{
		if (generics == null)
		{
			parameterIndex = -1;
			argumentIndex = -1;
			return false;
		}

		for (int i = 0; i < generics.Length; i++)
		{
			if (generics[i].IsGenericParameter && genericPart.Length == 0 && typeName == generics[i].Name)
			{
				parameterIndex = i;
				argumentIndex = -1;
				return true;
			}

			// For example, genericPart "<T>" against an entry named "T": GetLastTypeArgument
			// returns "T", so argumentIndex becomes i.
			if (generics[i].ContainsGenericParameters)
			{
				if (genericPart.Length > 0)
				{
					String lastArgument = GetLastTypeArgument(genericPart);
					if (lastArgument == generics[i].Name)
					{
						parameterIndex = -1;
						argumentIndex = i;

						return true;
					}
				}
				else if (suffix.Length > 0)
				{
					if (typeName == generics[i].Name)
					{
						parameterIndex = i;
						argumentIndex = -1;

						return true;
					}
				}
			}
		}

		parameterIndex = -1;
		argumentIndex = -1;

		return false;
	}

	/// <summary>
	/// Only handles a slice whose character at endIndex-1 is ')'. It takes the contents between the
	/// first '(' at or after startIndex and that ')' as the argument list. Missing parentheses or
	/// an empty list give "".
	/// </summary>
	internal static String BuildTypeArguments(String text, int startIndex, int endIndex, List<ParameterSignature> parameters)
	{
		if (text[endIndex - 1] == ')')
		{
			int openIndex = text.IndexOf('(', startIndex);
			if (openIndex > -1)
			{
				String argumentList = BracketHelper.GetBracketContents(text, openIndex, endIndex - 1).Trim();
				if (argumentList.Length > 0)
				{
					return BuildTypeArguments(argumentList, parameters);
				}
			}
		}

		return "";
	}

	/// <summary>
	/// Infers the declaring type's type arguments from the argument expressions of a call.
	/// Parameter i is paired with argument i by position, and each parameter flagged with a type
	/// index contributes its argument's type text at that index. Returns "" unless at least one
	/// parameter uses type generics.
	/// </summary>
	internal static String BuildTypeArguments(String argumentList, List<ParameterSignature> parameters)
	{
		bool usesTypeGenerics = false;
		foreach (ParameterSignature parameter in parameters)
		{
			if (parameter.GenericFlags.UsesTypeGenerics)
			{
				usesTypeGenerics = true;
				break;
			}
		}
		if (!usesTypeGenerics)
		{
			return "";
		}

		Dictionary<int, String> typeArguments = new Dictionary<int, String>();
		String[] arguments = StringHelper.SplitOutsideNesting(argumentList, ',');

		// Tracks the largest index filled so the output can cover every index from 0 to
		// highestIndex.
		int highestIndex = -1;

		for (int i = 0; i < parameters.Count; i++)
		{
			if (parameters[i].GenericFlags.TypeParameterIndex > -1 || parameters[i].GenericFlags.TypeArgumentIndex > -1)
			{
				// Parameters without a matching argument, for example when fewer arguments are
				// passed than parameters exist, contribute nothing, so their index stays unfilled.
				if (i < arguments.Length)
				{
					String argument = arguments[i].Trim();

					// Splits the argument's type into name, generic part and suffix. An argument
					// whose type cannot be determined contributes nothing.
					if (SyntaxIdentification.TryGetExpressionType(argument, true, out String name, out String genericPart, out String suffix, false))
					{
						if (suffix.Length > 0)
						{
							suffix = ConvertSuffix(suffix);
						}
						String innerArgument;
						if (genericPart.Length > 0)
						{
							// When the argument's type is itself generic, its last type argument
							// is the part that maps to a TypeArgumentIndex. It is converted to
							// angle notation so the output is always written with "<...>".
							innerArgument = GetLastTypeArgument(genericPart);
							innerArgument = ToAngleGenerics(innerArgument);
						}
						else
						{
							innerArgument = "";
						}

						if (parameters[i].GenericFlags.TypeParameterIndex > -1)
						{
							if (parameters[i].GenericFlags.TypeParameterIndex > highestIndex)
							{
								highestIndex = parameters[i].GenericFlags.TypeParameterIndex;
							}

							// The first parameter to fill an index wins; later parameters with the
							// same index are ignored even if their argument types differ.
							if (!typeArguments.ContainsKey(parameters[i].GenericFlags.TypeParameterIndex))
							{
								String typeArgument;
								if (innerArgument.Length > 0)
								{
									// When arrays are converted to vectors for native output and
									// the parameter has a name, only the inner type is used. For
									// example, argument type List<int> gives "int" instead of
									// "List<int>".
									if (CSToCPlusPlus.ConverterSettings.ConvertArraysToVectors && Language.ConversionController.IsNative && parameters[i].Name.Length > 0)
									{
										typeArgument = innerArgument;
									}
									else
									{
										typeArgument = name + "<" + innerArgument + ">";
									}
								}
								else
								{
									typeArgument = name;
								}
								// The argument's suffix, such as "[]", is appended only for
								// parameters whose Name is empty.
								if (parameters[i].Name.Length == 0)
								{
									typeArgument += suffix;
								}
								typeArguments.Add(parameters[i].GenericFlags.TypeParameterIndex, typeArgument);
							}
						}
						else if (parameters[i].GenericFlags.TypeArgumentIndex > -1)
						{
							if (parameters[i].GenericFlags.TypeArgumentIndex > highestIndex)
							{
								highestIndex = parameters[i].GenericFlags.TypeArgumentIndex;
							}

							// Stores the argument's inner type, so an argument of type
							// List<string> stores "string". The stored value is "" when the
							// argument has no generic part.
							if (!typeArguments.ContainsKey(parameters[i].GenericFlags.TypeArgumentIndex))
							{
								typeArguments.Add(parameters[i].GenericFlags.TypeArgumentIndex, innerArgument);
							}
						}
					}
				}
			}
		}
		// The list is emitted only when every index from 0 to highestIndex is filled. For example,
		// {0:"int", 1:"string"} gives "<int, string>", while filled indices {0, 2} leave 1 missing
		// and return "".
		if (highestIndex > -1)
		{
			bool complete = true;
			String result = "<";

			for (int index = 0; index <= highestIndex; index++)
			{
				if (!typeArguments.ContainsKey(index))
				{
					complete = false;
					break;
				}

				if (index > 0)
				{
					result += ", ";
				}

				result += typeArguments[index];
			}

			if (complete)
			{
				result += ">";
				return result;
			}
		}

		return "";
	}

	/// <summary>
	/// Substitutes a concrete argument for the generic parameter in a type. Type generics take the
	/// argument from typeArguments, for example the output of BuildTypeArguments. Method generics
	/// take it from the type arguments written in methodCall, qualified or not depending on the
	/// qualified flag. On success the ref values are re-split from the built text and the method
	/// returns true. On every false return they are left unchanged.
	/// </summary>
	internal static bool ApplyGenericArguments(bool qualified, String typeArguments, GenericConstraintsVerifier verifier, String methodCall, ref String typeName, ref String genericPart, ref String suffix)
	{
		if (verifier == null)
		{
			return false;
		}

		String result = "";

		if (verifier.UsesTypeGenerics)
		{
			if (typeArguments.Length > 0)
			{
				if (verifier.TypeParameterIndex > -1)
				{
					// The whole type is the parameter, so the result is just the argument at that
					// index. For example, "<int, string>" with index 1 gives "string".
					result = GetTypeArgumentAt(typeArguments, verifier.TypeParameterIndex);
				}
				else if (verifier.TypeArgumentIndex > -1)
				{
					String argument = GetTypeArgumentAt(typeArguments, verifier.TypeArgumentIndex);
					String lastArgument = GetLastTypeArgument(genericPart);
					argument = ToAngleGenerics(argument);

					// If the last type argument carries an array rank, that rank is kept. For
					// example, typeName "List", genericPart "<T[]>" and argument "int" give
					// arrayPart "[]" and the result "List<int[]>".
					if (genericPart.Length > 0 && TextHelper.EndsWithChar(lastArgument, ']'))
					{
						int bracketIndex = BracketHelper.FindOpeningBracket(lastArgument, lastArgument.Length - 1, BracketKind.Square);

						String arrayPart = lastArgument.Substring(bracketIndex);

						result = typeName + "<" + argument + arrayPart + ">";
					}
					else if (TextHelper.EndsWithText(lastArgument.Replace("^", ""), "<T>"))
					{
						result = typeName + genericPart.Replace("^", "").Replace("<T>", "<" + argument + ">");
					}
					else
					{
						// Otherwise the generic part is rebuilt around the single argument, so
						// "Foo" with "<T>" and "int" gives "Foo<int>".
						result = typeName + "<" + argument + ">";
					}
				}
				if (result.Length > 0)
				{
					result += suffix;
				}
			}
			else
			{
				// Without inferred type arguments the parameter cannot be resolved, and the
				// caller's values stay as they are.
				return false;
			}
		}
		else if (methodCall.Length > 0 && verifier.UsesMethodGenerics)
		{
			if (verifier.MethodTypeParameterIndex > -1)
			{
				if (qualified)
				{
					result = MethodTypeArguments.GetQualifiedArgument(methodCall, verifier.MethodTypeParameterIndex);
				}
				else
				{
					result = MethodTypeArguments.GetArgument(methodCall, verifier.MethodTypeParameterIndex);
				}
				if (result.Length > 0)
				{
					result += suffix;
				}
			}
			else if (verifier.MethodTypeArgumentIndex > -1)
			{
				String argument = "";
				if (qualified)
				{
					argument = MethodTypeArguments.GetQualifiedArgument(methodCall, verifier.MethodTypeArgumentIndex);
				}
				else
				{
					argument = MethodTypeArguments.GetArgument(methodCall, verifier.MethodTypeArgumentIndex);
				}

				if (argument.Length > 0)
				{
					argument = ToAngleGenerics(argument);

					// Uses the same three shapes as the type-argument branch. Without a generic
					// part the argument is simply wrapped as typeName<argument>.
					if (genericPart.Length > 0)
					{
						String lastArgument = GetLastTypeArgument(genericPart);

						if (TextHelper.EndsWithChar(lastArgument, ']'))
						{
							int bracketIndex = BracketHelper.FindOpeningBracket(lastArgument, lastArgument.Length - 1, BracketKind.Square);

							String arrayPart = lastArgument.Substring(bracketIndex);

							result = typeName + "<" + argument + arrayPart + ">";
						}
						else if (TextHelper.EndsWithText(lastArgument.Replace("^", ""), "<T>"))
						{
							result = typeName + genericPart.Replace("^", "").Replace("<T>", "<" + argument + ">");
						}
						else
						{
							result = typeName + "<" + argument + ">";
						}
					}
					else
					{
						result = typeName + "<" + argument + ">";
					}
					if (result.Length > 0)
					{
						result += suffix;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		if (result.Length > 0)
		{
			// A '(' left in the result means it is still in "(Of ...)" form, because an argument
			// taken by TypeParameterIndex or MethodTypeParameterIndex is not converted to angle
			// notation. It is therefore split with the Of-form splitter instead of the angle one.
			if (result.IndexOf('(') > -1)
			{
				CodeLineHelper.SplitOfTypeParameters(result, out typeName, out genericPart, out suffix);
			}
			else
			{
				CodeLineHelper.SplitAngleTypeParameters(result, out typeName, out genericPart, out suffix);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Works like FindGenericParameter but tests the reflected parameter's ParameterType rather
	/// than each list entry. It searches type generics (list 0) before method generics (list 1) and
	/// sets the index for the list that matched. The last type argument is compared after trimming
	/// ',', '[' and ']', so "T[]" and "T[,]" both match "T". Returns on the first match.
	/// </summary>
	internal static bool FindParameterGenerics(System.Reflection.ParameterInfo parameter, String typeName, String genericPart, String suffix, Type[] typeGenerics, Type[] methodGenerics, out int typeParameterIndex, out int typeArgumentIndex, out int methodTypeParameterIndex, out int methodTypeArgumentIndex)
	{
		typeParameterIndex = -1;
		typeArgumentIndex = -1;
		methodTypeParameterIndex = -1;
		methodTypeArgumentIndex = -1;

		List<Type[]> genericLists = new List<Type[]>() {typeGenerics, methodGenerics};

		for (int listIndex = 0; listIndex < genericLists.Count; listIndex++)
		{
			Type[] generics = genericLists[listIndex];
			if (generics != null)
			{
				for (int i = 0; i < generics.Length; i++)
				{
					if (parameter.ParameterType.IsGenericParameter && genericPart.Length == 0 && typeName == generics[i].Name)
					{
						if (listIndex == 0)
						{
							typeParameterIndex = i;
						}
						else
						{
							methodTypeParameterIndex = i;
						}

						return true;
					}

					if (parameter.ParameterType.ContainsGenericParameters)
					{
						if (genericPart.Length > 0)
						{
							String lastArgument = GetLastTypeArgument(genericPart);
							if (lastArgument.TrimEnd(',', '[', ']') == generics[i].Name)
							{
								if (listIndex == 0)
								{
									typeArgumentIndex = i;
								}
								else
								{
									methodTypeArgumentIndex = i;
								}

								return true;
							}
						}
						else if (suffix.Length > 0)
						{
							if (typeName == generics[i].Name)
							{
								if (listIndex == 0)
								{
									typeParameterIndex = i;
								}
								else
								{
									methodTypeParameterIndex = i;
								}

								return true;
							}
						}
						else
						{
							// A ref or out T is a by-ref type: it contains generic parameters but
							// is not itself a generic parameter, so the first test misses it. This
							// branch treats it as a direct parameter when the names match.
							AssemblyTypeHelper.GetParameterDirection(parameter, out bool isByRef, out bool isOut);

							if (isByRef || isOut)
							{
								if (typeName == generics[i].Name)
								{
									if (listIndex == 0)
									{
										typeParameterIndex = i;
									}
									else
									{
										methodTypeParameterIndex = i;
									}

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

	internal static String GetMethodTypeArguments(String text)
	{
		int parenthesisIndex = text.IndexOf('(');
		// Type arguments count only when '>' directly precedes the first '(' (ignoring spaces), as
		// in Foo<int>(x); the span taken is the angle group that closes right before that '('.
		if (parenthesisIndex > 0 && StringHelper.PreviousNonWhitespaceChar(text, parenthesisIndex - 1) == '>')
		{
			int openIndex = -1;
			// Tries each '<' before the parenthesis and takes the first whose matching '>' is
			// followed by '('. For example, in "Map<K>.Get<int>(x)" the "<K>" group is followed by
			// '.', so "<int>" is returned.
			while ((openIndex = text.IndexOf('<', openIndex + 1)) > -1 && openIndex < parenthesisIndex)
			{
				int closeIndex = BracketHelper.FindClosingAngle(text, openIndex);
				if (closeIndex > -1 && closeIndex < parenthesisIndex && StringHelper.NextNonWhitespaceChar(text, closeIndex + 1) == '(')
				{
					return text.Substring(openIndex, 1 + closeIndex - openIndex);
				}
			}
		}

		return "";
	}

	/// <summary>
	/// Returns the argument at the given index from an angle or "(Of ...)" part, trimmed of
	/// trailing '^', '*' and spaces. For example, "&lt;int, string^&gt;" with index 1 gives
	/// "string". An empty part, a negative index or an index out of range gives "".
	/// </summary>
	internal static String GetTypeArgumentAt(String genericPart, int index)
	{
		if (genericPart.Length == 0)
		{
			return "";
		}

		if (index < 0)
		{
			return "";
		}

		String argumentsText = GetTypeArgumentsText(genericPart);

		if (argumentsText.Length > 0)
		{
			String[] arguments = StringHelper.SplitOutsideNesting(argumentsText, ',');

			if (index < arguments.Length)
			{
				return arguments[index].Trim().TrimEnd(new char[]{'^', '*', ' '});
			}
		}

		return "";
	}

	/// <summary>
	/// String-based counterpart of FindGenericParameter for parsed declarations. A type with no
	/// generic part whose name equals a listed parameter gives parameterIndex; otherwise a generic
	/// part whose last argument equals one gives argumentIndex. Parameters are checked in list
	/// order.
	/// </summary>
	internal static bool FindTypeParameter(List<String> typeParameters, String typeName, String genericPart, out int parameterIndex, out int argumentIndex)
	{
		if (typeParameters != null)
		{
			for (int i = 0; i < typeParameters.Count; i++)
			{
				if (genericPart.Length == 0 && typeName == typeParameters[i])
				{
					parameterIndex = i;
					argumentIndex = -1;

					return true;
				}

				if (genericPart.Length > 0)
				{
					String lastArgument = GetLastTypeArgument(genericPart);
					if (lastArgument == typeParameters[i])
					{
						parameterIndex = -1;
						argumentIndex = i;

						return true;
					}
				}
			}
		}

		parameterIndex = -1;
		argumentIndex = -1;

		return false;
	}

	/// <summary>
	/// Splits the arguments of either notation and trims each one, so "(Of K, V)" gives "K" and
	/// "V".
	/// </summary>
	internal static List<String> GetTypeArgumentList(String genericPart)
	{
		List<String> result = new List<String>();

		String argumentsText = GetTypeArgumentsText(genericPart);
		String[] arguments = StringHelper.SplitOutsideNesting(argumentsText, ',');
		foreach (String argument in arguments)
		{
			String trimmed = argument.Trim();
			result.Add(trimmed);
		}

		return result;
	}

	/// <summary>
	/// Drops the first and last character before splitting. "&lt;K, V&gt;" gives "K, V" and a count
	/// of 2. For "(Of K, V)" the inner text is "Of K, V", which still splits into 2 because "Of "
	/// stays on the first item.
	/// </summary>
	internal static int CountTypeArguments(String genericPart)
	{
		if (genericPart != null && genericPart.Length > 0)
		{
			if (TextHelper.StartsWithChar(genericPart, '<') || TextHelper.StartsWithText(genericPart, "(Of "))
			{
				String inner = genericPart.Substring(1, genericPart.Trim().Length - 2).Trim();
				String[] arguments = StringHelper.SplitOutsideNesting(inner, ',');
				return arguments.Length;
			}
		}

		return 0;
	}

	/// <summary>
	/// Cuts everything from the first '&lt;' and trims the end, so "List&lt;int&gt;[]" becomes
	/// "List". Text without '&lt;' is unchanged.
	/// </summary>
	internal static void RemoveGenericSuffix(ref String text)
	{
		int openIndex = text.IndexOf('<');
		if (openIndex > -1)
		{
			text = text.Substring(0, openIndex).TrimEnd();
		}
	}

	/// <summary>
	/// Removes every angle group found outside literals. When a group is directly followed by other
	/// text, a space is inserted first so the neighbours do not merge, for example
	/// "List&lt;int&gt;x" becomes "List x". No space is inserted before '.' or an existing space.
	/// For C++ targets none is inserted before '-' or ':', so "-&gt;" and "::" stay attached.
	/// CollapseSpaces then merges doubled spaces.
	/// </summary>
	internal static void RemoveAngleGenerics(ref String text)
	{
		int openIndex = -1;
		while (openIndex < text.Length - 1 && (openIndex = StringHelper.IndexOfOutsideLiterals(text, '<', openIndex + 1, false)) > -1)
		{
			int closeIndex = BracketHelper.FindClosingAngle(text, openIndex);
			if (closeIndex > -1)
			{
				if (closeIndex + 1 < text.Length && text[closeIndex + 1] != ' ' && text[closeIndex + 1] != '.')
				{
					if (CSharpSource.TargetCodeType != ProjectType.CPlusCode || text[closeIndex + 1] != '-' && text[closeIndex + 1] != ':')
					{
						text = text.Insert(closeIndex + 1, " ");
					}
				}

				text = text.Remove(openIndex, 1 + closeIndex - openIndex);
				StringHelper.CollapseSpaces(ref text);
			}
		}
	}

	/// <summary>
	/// Removes only the first angle group and returns it. For example, "Dictionary&lt;K, V&gt; map"
	/// gives text "Dictionary map" and removedGenerics "&lt;K, V&gt;". When nothing is removed,
	/// removedGenerics stays "".
	/// </summary>
	internal static void RemoveAngleGenerics(ref String text, out String removedGenerics)
	{
		removedGenerics = "";

		int openIndex = StringHelper.IndexOfOutsideLiterals(text, '<', 0, false);
		if (openIndex > -1)
		{
			int closeIndex = BracketHelper.FindClosingAngle(text, openIndex);
			if (closeIndex > -1)
			{
				if (closeIndex + 1 < text.Length && text[closeIndex + 1] != ' ' && text[closeIndex + 1] != '.')
				{
					if (CSharpSource.TargetCodeType != ProjectType.CPlusCode || text[closeIndex + 1] != '-' && text[closeIndex + 1] != ':')
					{
						text = text.Insert(closeIndex + 1, " ");
					}
				}

				int length = 1 + closeIndex - openIndex;
				removedGenerics = text.Substring(openIndex, length);
				text = text.Remove(openIndex, length);
				StringHelper.CollapseSpaces(ref text);
			}
		}
	}

	/// <summary>
	/// Same spacing rules as RemoveAngleGenerics, applied to VB "(Of ...)" groups cut up to their
	/// matching round bracket, so "List(Of Integer)" becomes "List". Does nothing unless the text
	/// contains '('.
	/// </summary>
	internal static void RemoveOfGenerics(ref String text)
	{
		if (text.IndexOf('(') > -1)
		{
			int openIndex = -1;
			while (openIndex < text.Length - 1 && (openIndex = StringHelper.IndexOfOutsideLiterals(text, "(Of ", openIndex + 1, false, true, false)) > -1)
			{
				int closeIndex = BracketHelper.FindClosingBracket(text, openIndex, BracketKind.Round);
				if (closeIndex > -1)
				{
					if (closeIndex + 1 < text.Length && text[closeIndex + 1] != ' ' && text[closeIndex + 1] != '.')
					{
						if (CSharpSource.TargetCodeType != ProjectType.CPlusCode || text[closeIndex + 1] != '-' && text[closeIndex + 1] != ':')
						{
							text = text.Insert(closeIndex + 1, " ");
						}
					}

					text = text.Remove(openIndex, 1 + closeIndex - openIndex);
					StringHelper.CollapseSpaces(ref text);
				}
			}
		}
	}

	/// <summary>
	/// Removes only the first "(Of ...)" group and returns it in removedGenerics, which stays ""
	/// when nothing is removed.
	/// </summary>
	internal static void RemoveOfGenerics(ref String text, out String removedGenerics)
	{
		removedGenerics = "";

		if (text.IndexOf('(') > -1)
		{
			int openIndex = StringHelper.IndexOfOutsideLiterals(text, "(Of ", 0, false, true, false);
			if (openIndex > -1)
			{
				int closeIndex = BracketHelper.FindClosingBracket(text, openIndex, BracketKind.Round);
				if (closeIndex > -1)
				{
					if (closeIndex + 1 < text.Length && text[closeIndex + 1] != ' ' && text[closeIndex + 1] != '.')
					{
						if (CSharpSource.TargetCodeType != ProjectType.CPlusCode || text[closeIndex + 1] != '-' && text[closeIndex + 1] != ':')
						{
							text = text.Insert(closeIndex + 1, " ");
						}
					}

					int length = 1 + closeIndex - openIndex;
					removedGenerics = text.Substring(openIndex, length);
					text = text.Remove(openIndex, length);
					StringHelper.CollapseSpaces(ref text);
				}
			}
		}
	}

	/// <summary>
	/// Splits only when the text ends with '&gt;', and splits at the first '&lt;'. For example,
	/// "Dictionary &lt;K, V&gt;" gives "Dictionary" and "&lt;K, V&gt;". "List&lt;int&gt;[]" is not
	/// split because it does not end with '&gt;'.
	/// </summary>
	internal static void SplitGenericType(String text, out String typeName, out String genericPart)
	{
		if (TextHelper.EndsWithChar(text, '>'))
		{
			int openIndex = text.IndexOf('<');
			if (openIndex == -1)
			{
				typeName = text;
				genericPart = "";

				return;
			}

			typeName = text.Substring(0, openIndex).TrimEnd();
			genericPart = text.Substring(openIndex);
		}
		else
		{
			typeName = text;
			genericPart = "";
		}
	}

	/// <summary>
	/// Plain character replacement on every occurrence, nested ones included. For example,
	/// "List&lt;int[]&gt;" becomes "List(Of int())".
	/// </summary>
	internal static String ToVbGenerics(String text)
	{
		if (text.Length > 0)
		{
			return text.Replace("<", "(Of ").Replace('>', ')').Replace('[', '(').Replace(']', ')');
		}

		return text;
	}

	/// <summary>
	/// Converts each "(Of ...)" group to "&lt;...&gt;", so "List(Of Dictionary(Of K, V))" becomes
	/// "List&lt;Dictionary&lt;K, V&gt;&gt;". If any group has no matching ')', the input is
	/// returned unchanged.
	/// </summary>
	internal static String ToAngleGenerics(String text)
	{
		if (text.Length > 0)
		{
			String result = text;
			int openIndex = -1;

			while ((openIndex = StringHelper.IndexOfOutsideLiterals(result, "(Of ", openIndex + 1, false, !(CSharpSource.TargetCodeType == ProjectType.VBCode), false)) > -1)
			{
				int closeIndex = BracketHelper.FindClosingBracket(result, openIndex, BracketKind.Round);
				if (closeIndex > -1)
				{
					// The closing bracket is replaced first because replacing the four-character
					// "(Of " with '<' shifts every later index, which would make closeIndex stale.
					StringHelper.ReplaceRange(ref result, closeIndex, 1, ">");
					StringHelper.ReplaceRange(ref result, openIndex, "(Of ".Length, "<");
				}
				else
				{
					return text;
				}
			}

			return result;
		}

		return text;
	}

	/// <summary>
	/// For angle parts this returns the only argument, or the second one when there are exactly
	/// two, with trailing '^' trimmed. For example, "&lt;K, V^&gt;" gives "V", and three or more
	/// arguments give "". For "(Of ...)" parts the single argument loses its "Of ", so "(Of T)"
	/// gives "T" and "(Of K, V)" gives "V". A part that does not end with its matching closer gives
	/// "".
	/// </summary>
	internal static String GetLastTypeArgument(String genericPart)
	{
		if (genericPart.Length > 0 && genericPart[0] == '<')
		{
			if (genericPart[genericPart.Length - 1] != '>')
			{
				return "";
			}

			String contents = BracketHelper.GetBracketContents(genericPart, 0, BracketKind.Angle).Trim();
			if (contents.Length > 0)
			{
				String[] arguments = StringHelper.SplitOutsideNesting(contents, ',');
				if (arguments.Length == 1)
				{
					return arguments[0].Trim().TrimEnd(new char[]{'^', ' '});
				}
				else if (arguments.Length == 2)
				{
					return arguments[1].Trim().TrimEnd(new char[]{'^', ' '});
				}
			}
		}
		else if (StringHelper.IndexOfOutsideLiterals(genericPart, "(Of ", 0, false, false) > -1)
		{
			if (genericPart[genericPart.Length - 1] != ')')
			{
				return "";
			}

			String contents = BracketHelper.GetBracketContents(genericPart, 0, BracketKind.Round).Trim();
			if (contents.Length > 0)
			{
				String[] arguments = StringHelper.SplitOutsideNesting(contents, ',');
				if (arguments.Length == 1)
				{
					if (StringHelper.IndexOfOutsideLiterals(arguments[0].TrimStart(new char[0]), "Of ", 0, false, false) > -1)
					{
						return arguments[0].Trim().Substring("Of ".Length);
					}
					else
					{
						return arguments[0].Trim();
					}
				}
				else if (arguments.Length == 2)
				{
					return arguments[1].Trim();
				}
			}
		}

		return "";
	}

	/// <summary>
	/// Returns the text inside the outer brackets; in VB notation the leading "Of " is dropped.
	/// Both "&lt;K, V&gt;" and "(Of K, V)" give "K, V". A part that does not end with its matching
	/// closer gives "".
	/// </summary>
	internal static String GetTypeArgumentsText(String genericPart)
	{
		if (genericPart.Length > 0 && genericPart[0] == '<')
		{
			if (genericPart[genericPart.Length - 1] != '>')
			{
				return "";
			}

			return BracketHelper.GetBracketContents(genericPart, 0, BracketKind.Angle).Trim();
		}
		else if (StringHelper.IndexOfOutsideLiterals(genericPart, "(Of ", 0, false, false) > -1)
		{
			if (genericPart[genericPart.Length - 1] != ')')
			{
				return "";
			}

			return BracketHelper.GetBracketContents(genericPart, 0, BracketKind.Round).Trim().Substring("Of ".Length).Trim();
		}

		return "";
	}

	/// <summary>
	/// Returns null rather than an empty list when the part is not in angle notation.
	/// </summary>
	internal static List<String> GetTypeArgumentsFromAngle(String genericPart)
	{
		if (genericPart.Length == 0 || genericPart[0] != '<')
		{
			return null;
		}

		List<String> result = new List<String>();

		String contents = BracketHelper.GetBracketContents(genericPart, 0, BracketKind.Angle).Trim();
		String[] arguments = StringHelper.SplitOutsideNesting(contents, ',');
		for (int i = 0; i < arguments.Length; i++)
		{
			result.Add(arguments[i].Trim());
		}
		return result;
	}

	/// <summary>
	/// Reads a type declaration's parameter list, starting at the first '&lt;' outside literals. A
	/// '&lt;' after the first ':' belongs to the base list, so "class Foo : Bar&lt;int&gt;" gives
	/// null, while "class Foo&lt;T&gt; : Bar&lt;T&gt;" gives "T". Variance modifiers are stripped,
	/// so "&lt;out T, in U&gt;" gives "T" and "U". Also returns null when there is no list or the
	/// '&lt;' has no match.
	/// </summary>
	internal static List<String> GetTypeParameters(String declaration)
	{
		int openIndex = StringHelper.IndexOfOutsideLiterals(declaration, '<', 0, false);
		if (openIndex == -1)
		{
			return null;
		}

		int colonIndex = declaration.IndexOf(':');
		if (colonIndex > -1 && openIndex > colonIndex)
		{
			return null;
		}

		int closeIndex = BracketHelper.FindClosingAngle(declaration, openIndex);
		if (closeIndex == -1)
		{
			return null;
		}

		List<String> result = new List<String>();

		String contents = BracketHelper.GetBracketContents(declaration, openIndex, closeIndex);
		foreach (String item in StringHelper.SplitOutsideNesting(contents, ','))
		{
			String typeParameter = item.Trim();
			if (TextHelper.StartsWithText(typeParameter, "out "))
			{
				typeParameter = typeParameter.Substring("out ".Length);
			}
			else if (TextHelper.StartsWithText(typeParameter, "in "))
			{
				typeParameter = typeParameter.Substring("in ".Length);
			}
			result.Add(typeParameter);
		}

		return result;
	}

	/// <summary>
	/// Takes the first angle group that is followed by '(' or ends the declaration, which skips
	/// generic return types. For example, "List&lt;T&gt; Map&lt;T, U&gt;(T x)" gives "T" and "U".
	/// An unmatched '&lt;', or no qualifying group, gives null.
	/// </summary>
	internal static List<String> GetMethodTypeParameters(String declaration)
	{
		int openIndex = -1;
		while ((openIndex = StringHelper.IndexOfOutsideLiterals(declaration, '<', openIndex + 1, false)) > -1)
		{
			int closeIndex = BracketHelper.FindClosingAngle(declaration, openIndex);
			if (closeIndex == -1)
			{
				return null;
			}

			if (closeIndex + 1 >= declaration.Length || StringHelper.NextNonWhitespaceChar(declaration, closeIndex + 1) == '(')
			{
				List<String> result = new List<String>();

				String contents = BracketHelper.GetBracketContents(declaration, openIndex, closeIndex);
				foreach (String item in StringHelper.SplitOutsideNesting(contents, ','))
				{
					String typeParameter = item.Trim();
					if (TextHelper.StartsWithText(typeParameter, "out "))
					{
						typeParameter = typeParameter.Substring("out ".Length);
					}
					else if (TextHelper.StartsWithText(typeParameter, "in "))
					{
						typeParameter = typeParameter.Substring("in ".Length);
					}
					result.Add(typeParameter);
				}

				openIndex = closeIndex;

				return result;
			}
		}

		return null;
	}

	/// <summary>
	/// For each parameter it finds "where T", then takes the text after the next ':' up to the
	/// following where clause or the end, and splits it on commas. The constraints class, struct
	/// and new() are dropped, and the rest are listed under that parameter. For example, "where T :
	/// class, IComparable&lt;T&gt; where U : new()" gives T mapped to IComparable&lt;T&gt;, and U
	/// gets no key at all.
	/// </summary>
	private static void AddConstraints(String declaration, List<String> typeParameters, Dictionary<String, List<String>> constraints)
	{
		foreach (String typeParameter in typeParameters)
		{
			int whereIndex = StringHelper.IndexOfUnqualified(declaration, Keywords.Where + " " + typeParameter, 0, false, true, false);
			if (whereIndex > -1)
			{
				int colonIndex = declaration.IndexOf(':', whereIndex);
				if (colonIndex > -1)
				{
					int nextWhereIndex = StringHelper.IndexOfUnqualified(declaration, Keywords.Where, colonIndex, false, true, false);
					String constraintText;
					if (nextWhereIndex > -1)
					{
						constraintText = declaration.Substring(colonIndex + 1, nextWhereIndex - colonIndex - 1).Trim();
					}
					else
					{
						constraintText = declaration.Substring(colonIndex + 1).Trim();
					}

					if (constraintText.Length > 0)
					{
						foreach (String item in StringHelper.SplitOutsideNesting(constraintText, ','))
						{
							String constraint = item.Trim();
							if (constraint != "class" && constraint != "new()" && constraint != "struct")
							{
								if (!constraints.ContainsKey(typeParameter))
								{
									constraints.Add(typeParameter, new List<String>());
								}

								constraints[typeParameter].Add(constraint);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Constraints are null exactly when no type parameter list is found; otherwise they form a
	/// dictionary, which may be empty.
	/// </summary>
	internal static void ParseTypeParameters(String declaration, out List<String> typeParameters, out Dictionary<String, List<String>> constraints)
	{
		typeParameters = GetTypeParameters(declaration);
		if (typeParameters == null)
		{
			constraints = null;
			return;
		}

		constraints = new Dictionary<String, List<String>>();

		AddConstraints(declaration, typeParameters, constraints);
	}

	/// <summary>
	/// Same as ParseTypeParameters, but reads the parameter list of a generic method declaration
	/// instead of a type declaration.
	/// </summary>
	internal static void ParseMethodTypeParameters(String declaration, out List<String> typeParameters, out Dictionary<String, List<String>> constraints)
	{
		typeParameters = GetMethodTypeParameters(declaration);
		if (typeParameters == null)
		{
			constraints = null;
			return;
		}

		constraints = new Dictionary<String, List<String>>();

		AddConstraints(declaration, typeParameters, constraints);
	}

	/// <summary>
	/// Writes an array suffix taken from an argument in the target's notation: VB writes "()"
	/// where C-like languages write "[]". Between two C-like languages it stays as it is.
	/// </summary>
	private static String ConvertSuffix(String suffix)
	{
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.TargetCodeType != CodeLanguage.VBCode)
		{
			return suffix.Replace('(', '[').Replace(')', ']');
		}

		if (CSharpSource.TargetCodeType == CodeLanguage.VBCode && CSharpSource.SourceCodeType != CodeLanguage.VBCode)
		{
			return suffix.Replace('[', '(').Replace(']', ')');
		}

		return suffix;
	}
}

/*
 * Keeps the converter's symbol tables for locals, fields, methods, properties, events, interfaces,
 * delegates and extension methods, and uses them to rewrite statements. The Add* and Process*
 * methods fill static collections while headers and members are parsed. Entries are keyed by
 * ProjectInformation.CurrentClassFullName or by bare member name. The Convert* methods then find
 * those members in a line and rewrite the calls, arguments, property and field accesses and event
 * subscriptions in place through ref strings. Because every key is read from ProjectInformation at
 * call time, the current class must be set before anything is added or converted. Locals live in
 * one list that is trimmed by scope and cleared on its own, while Clear resets the other tables.
 */
using System.Collections.Generic;
using System.Text;
using BlockInfo = CodeDetails.TypeBraceInfo;
using CodeLineType = LineType;
using DelegateMetadata = _g2261;

namespace CSToCPlusPlusConverter
{
	internal static class Metadata_Methods
	{
		/// <summary>
		/// Only the local list is passed, so a field or method with the same name does not count as
		/// a local here.
		/// </summary>
		internal static bool IsLocalVariable(string name)
		{
			return MetadataLookup.IsLocalVariable(name, localVariables);
		}

		/// <summary>
		/// Searches the local list, the per-class field lists and the by-name field index in one
		/// call; which entry wins when a name appears in more than one is decided inside
		/// MetadataLookup, and the out values describe that entry.
		/// </summary>
		internal static bool IsVariable(string name, out string typeName, out bool isPointer, out bool isReference, out string className, out bool isArray)
		{
			return MetadataLookup.IsVariable(name, localVariables, fieldsByClass, fieldsByName, out typeName, out isPointer, out isReference, out className, out isArray);
		}

		/// <summary>
		/// Only methodsByClass and methodsByName are searched, so extension methods, which live in
		/// extensionMethodsByName, are never reported by this call.
		/// </summary>
		internal static bool IsMethod(string name, out string returnType, out bool isPointer, out bool isStatic, out string className)
		{
			return MetadataLookup.IsMethod(name, methodsByClass, methodsByName, out returnType, out isPointer, out isStatic, out className);
		}

		/// <summary>
		/// Records a declaration either as a field of the class being parsed or as a local. A local
		/// whose name is already in the list is ignored, so the first declaration's metadata stays
		/// until RemoveLocalVariablesOutOfScope or ClearLocalVariables drops it. An empty name is
		/// never stored. The className argument is only written into the metadata; the table key
		/// for fields comes from ProjectInformation.CurrentClassFullName.
		/// </summary>
		internal static void AddVariable(string name, bool isField, bool isPrivate, string className, string typeName, bool isConst, int pointerLevel, bool isPointer, bool isStatic, bool isReference, string typeArguments, string typeSuffix, bool isNullable, bool isOut, bool isRef, bool isParamsArray, bool isProtected, bool isExternal, string originalTypeName)
		{
			if (!isField && IsLocalVariable(name))
			{
				return;
			}

			if (name.Length == 0)
			{
				return;
			}

			// The two flags after isConst are always false here and the kind is always None;
			// AddStaticClassReference is the only place in this class that passes true for the
			// first of those two flags.
			VariableMetadata variable = new VariableMetadata(name, className, typeName, pointerLevel, isPointer, isStatic, isReference, typeArguments, typeSuffix, isNullable, isOut, isRef, isParamsArray, isPrivate, isProtected, isExternal, originalTypeName, isConst, false, false, SpecialMemberKind.None);
			if (isField)
			{
				// A class seen for the first time gets its list created before the add; the same
				// create-then-add pattern is used for every per-class table in this class.
				string key = ProjectInformation.CurrentClassFullName;
				if (!fieldsByClass.ContainsKey(key))
				{
					fieldsByClass.Add(key, new List<VariableMetadata>());
				}
				fieldsByClass[key].Add(variable);

				// Private and protected fields are reachable only through fieldsByClass, so
				// ConvertGlobalFieldAccesses, which looks names up in fieldsByName, never rewrites
				// an "obj.field" access to them.
				if (!isPrivate && !isProtected)
				{
					DictionaryFunctions.AddToList<VariableMetadata>(fieldsByName, variable, name);
				}
			}
			else
			{
				if (IsLocalVariable(name))
				{
					VariableListFunctions.RemoveByName(name, localVariables);
				}
				localVariables.Add(variable);
			}

			// special entries for enumerators, since the element types must be kept for the converted iterators:
			if (ConversionOptions.TargetNativeCPlusPlus && typeArguments.Length > 0 && TextFunctions.EndsWith(typeArguments, ".Enumerator") && TextFunctions.Contains(typeArguments, '<'))
			{
				// The angle-bracket group at index 0 is read and split on top-level commas. For
				// example, typeArguments "<string, int>.Enumerator" gives "string, int" and two
				// elements, while "<List<int>>.Enumerator" gives the single element "List<int>".
				// These extra entries are only made when the target is native C++.
				string elementTypes = BracketFunctions.GetTextInsideBrackets(typeArguments, 0, BracketType.Angle).Trim();
				string[] commaSeparatedElements = StringFunctions.SplitOutsideBrackets(elementTypes, ',');
				// With one element, a companion entry named name + "DorbevoEnumeratorListItem" is
				// added with the element's type and the same scope flags; for a variable "it" of
				// "<int>.Enumerator" that is "itDorbevoEnumeratorListItem" of type int. The
				// recursion goes through AddVariable, so the duplicate-local and field rules above
				// apply to it too.
				if (commaSeparatedElements.Length == 1)
				{
					string element = commaSeparatedElements[0].Trim();

					string elementTypeName;
					string elementTypeArguments;
					string elementTypeSuffix;
					TypeNameFunctions.SplitTypeName(element, out elementTypeName, out elementTypeArguments, out elementTypeSuffix);

					AddVariable(name + "DorbevoEnumeratorListItem", isField, isPrivate, className, elementTypeName, isConst, pointerLevel, isPointer, isStatic, isReference, elementTypeArguments, elementTypeSuffix, false, false, false, false, isProtected, isExternal, elementTypeName);
					return;
				}

				// With two elements, one companion entry is made for the key type and one for the
				// value type; three or more elements add no companion entries.
				if (commaSeparatedElements.Length == 2)
				{
					string keyElement = commaSeparatedElements[0].Trim();

					string keyTypeName;
					string keyTypeArguments;
					string keyTypeSuffix;
					TypeNameFunctions.SplitTypeName(keyElement, out keyTypeName, out keyTypeArguments, out keyTypeSuffix);

					AddVariable(name + "DorbevoEnumeratorKey", isField, isPrivate, className, keyTypeName, isConst, pointerLevel, isPointer, isStatic, isReference, keyTypeArguments, keyTypeSuffix, false, false, false, false, isProtected, isExternal, keyTypeName);

					string valueElement = commaSeparatedElements[1].Trim();

					string valueTypeName;
					string valueTypeArguments;
					string valueTypeSuffix;
					TypeNameFunctions.SplitTypeName(valueElement, out valueTypeName, out valueTypeArguments, out valueTypeSuffix);

					AddVariable(name + "DorbevoEnumeratorValue", isField, isPrivate, className, valueTypeName, isConst, pointerLevel, isPointer, isStatic, isReference, valueTypeArguments, valueTypeSuffix, false, false, false, false, isProtected, isExternal, valueTypeName);
				}
			}
		}

		/// <summary>
		/// Registers a name that stands for a class as a static pointer of that class's type. It is
		/// placed only in fieldsByName, so it can be found by name from any class but never appears
		/// in fieldsByClass, FieldNames or FieldDeleteStatements.
		/// </summary>
		internal static void AddStaticClassReference(string name, string className)
		{
			if (name.Length == 0)
			{
				return;
			}

			VariableMetadata variable = new VariableMetadata(name, className, className, 0, true, true, false, "", "", false, false, false, false, false, false, false, className, false, true, false, SpecialMemberKind.None);
			DictionaryFunctions.AddToList<VariableMetadata>(fieldsByName, variable, name);
		}

		/// <summary>
		/// Builds MethodMetadata from one declaration header and files it. It detects constructors
		/// and drops static ones. It then sorts the header into void method, non-void method,
		/// property or event, and parses the return type and parameters. Overload conflicts are
		/// marked against earlier entries of the same class. The result goes into the per-class
		/// table, or the extension table, and also into methodsByName when it is neither private
		/// nor protected.
		/// </summary>
		private static void AddMethod(string name, bool isExplicitInterfaceImplementation, string text, List<string> lines, int lineIndex, string namespaceName, string className, bool isStatic, bool isPrivate, bool isProtected, bool isAbstract)
		{
			// A header text whose last character is ']' is not recorded at all, and neither is a
			// member with an empty name.
			if (TextFunctions.EndsWith(text, ']'))
			{
				return;
			}

			if (name.Length == 0)
			{
				return;
			}

			bool isConstructor;
			// With a class name known, a constructor is a member named like the class. Otherwise
			// the trimmed text is matched against "<access modifier> Name(" or "static Name(". For
			// example, "public Foo(int x)" with modifier "public" and name "Foo" starts with
			// "public Foo(" and counts as a constructor.
			if (className.Length > 0)
			{
				isConstructor = name == className;
			}
			else
			{
				string accessModifier = DeclarationParser.GetAccessModifier(text);
				if (TextFunctions.StartsWith(text.TrimStart(), accessModifier + " " + name + "(") || TextFunctions.StartsWith(text.TrimStart(), Keywords.Static + " " + name + "("))
				{
					isConstructor = true;
				}
				else
				{
					isConstructor = false;
				}
			}

			// static constructors are not stored
			if (isConstructor)
			{
				// Static constructors return before anything is stored, so they are absent from
				// every table here and their calls are never converted.
				if (isStatic)
				{
					return;
				}
			}

			bool isNonVoidMethod = false;
			bool isEvent = false;
			bool isProperty = false;
			bool hasGetter = false;
			bool hasSetter = false;
			// Constructors and any header containing the whole word 'void' keep all five flags
			// false, so no return type is parsed for them. Otherwise the word 'event' wins first.
			// After that, a parameter list makes a non-void method. A header where
			// GetParameterListIndex finds no list, such as "public int Count { get; }", becomes a
			// property.
			if (!isConstructor && StringFunctions.IndexOfWholeWord(text, Keywords.Void, 0, false, true, false) == -1)
			{
				if (StringFunctions.IndexOfWholeWord(text, Keywords.Event, 0, false, true, false) > -1)
				{
					isEvent = true;
				}
				else
				{
					int parameterListIndex = DeclarationParser.GetParameterListIndex(text);
					if (parameterListIndex > -1)
					{
						isNonVoidMethod = true;
						isProperty = false;
					}
					else
					{
						isNonVoidMethod = false;
						isProperty = true;
						if (isAbstract)
						{
							// For abstract properties the accessor block is found by matching an
							// opening brace to the text's last character, so the braces must be
							// part of this header text, as in "abstract int X { get; }". The
							// missing-accessor flags are inverted into hasGetter and hasSetter. If
							// no brace is found, both stay false.
							int openingBraceIndex = BracketFunctions.FindMatchingOpeningBracket(text, text.Length - 1, BracketType.Curly);
							if (openingBraceIndex > -1)
							{
								int closingBraceIndex = BracketFunctions.FindMatchingClosingBracket(text, openingBraceIndex, BracketType.Curly);
								string accessorBlock = text.Substring(openingBraceIndex, 1 + closingBraceIndex - openingBraceIndex);
								bool setterMissing;
								bool getterMissing;
								DeclarationParser.GetAbstractPropertyAccessors(accessorBlock, out setterMissing, out getterMissing);
								hasGetter = !getterMissing;
								hasSetter = !setterMissing;
							}
						}
						else
						{
							int getterLineIndex;
							int setterLineIndex;
							// Non-abstract property bodies can span several lines, so the
							// accessors are found by reading the source lines from lineIndex
							// onward; the accessor line indices are not used here.
							DeclarationParser.GetPropertyAccessors(lines, lineIndex, out hasGetter, out hasSetter, out getterLineIndex, out setterLineIndex);
						}
					}
				}
			}

			string returnTypeName;
			string returnTypeArguments;
			string returnTypeSuffix;
			string convertedReturnType;
			if (isNonVoidMethod || isProperty || isEvent)
			{
				// convertedReturnType holds the converted name and returnTypeName keeps the source
				// spelling; both go into MethodMetadata, which is what the original-type lookups
				// further down read. For void methods and constructors all four values are empty
				// strings.
				string returnType = DeclarationParser.GetReturnType(text);
				TypeNameFunctions.SplitTypeName(returnType, out returnTypeName, out returnTypeArguments, out returnTypeSuffix);
				convertedReturnType = TypeNameConversion.ConvertTypeName(returnTypeName);
			}
			else
			{
				returnTypeName = "";
				returnTypeArguments = "";
				returnTypeSuffix = "";
				convertedReturnType = "";
			}

			TypeNameInfo returnTypeInfo = new TypeNameInfo(convertedReturnType, returnTypeArguments);

			int parameterCount;
			int requiredParameterCount;
			List<ParameterMetadata> parameters;
			bool hasParamsArray;
			// parameters stays null when the header has an empty parameter list, which later makes
			// ConvertMethodCalls skip argument work for those calls.
			ParseParameters(text, false, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);

			MethodMetadata method = new MethodMetadata(name, className, isPrivate, isProtected, convertedReturnType, returnTypeArguments, returnTypeSuffix, isNonVoidMethod, isProperty, hasGetter, hasSetter, isStatic, isExplicitInterfaceImplementation, isConstructor, parameterCount, requiredParameterCount, parameters, hasParamsArray, false, returnTypeName, returnTypeInfo, false, SpecialMemberKind.None);
			// This runs before the new method is added to its class list below, so it compares
			// only against earlier entries and never against the method itself. It also runs for
			// extension methods, even though those are filed in the extension table.
			MarkOverloadsNeedingConversion(method, methodsByClass);

			// A static method whose text contains the whole word "(this " is an extension method.
			// For "public static int Twice(this int v)", a second metadata object named Twice is
			// built. Its ClassName is the first parameter's type name and its DeclaringClassName
			// is the static class. The receiver parameter is removed and both counts are one
			// lower. It goes only into extensionMethodsByName, never into methodsByClass.
			bool isExtensionMethod = isStatic && StringFunctions.IndexOfWholeWord(text, "(" + Keywords.This + " ", 0, false, true, false) > -1;
			if (isExtensionMethod)
			{
				List<ParameterMetadata> parametersWithoutThis = new List<ParameterMetadata>();
				parametersWithoutThis.AddRange(parameters);
				// A new list is filled before RemoveAt(0), so the full list held by method is left
				// intact; the removal relies on the 'this' parameter being present as the first
				// entry.
				parametersWithoutThis.RemoveAt(0);

				MethodMetadata extensionMethod = new MethodMetadata(name, parameters[0].OriginalTypeName, isPrivate, isProtected, convertedReturnType, returnTypeArguments, returnTypeSuffix, isNonVoidMethod, isProperty, hasGetter, hasSetter, false, isExplicitInterfaceImplementation, false, parameterCount - 1, requiredParameterCount - 1, parametersWithoutThis, false, false, returnTypeName, returnTypeInfo, false, SpecialMemberKind.None);
				extensionMethod.DeclaringClassName = extensionMethod.ClassName;
				extensionMethod.ClassName = parameters[0].TypeName;
				// The signature suffix and HasTypeArguments are taken from the receiver parameter
				// rather than from the return type.
				extensionMethod.Signature.ReturnTypeSuffix = parameters[0].TypeSuffix;
				extensionMethod.HasTypeArguments = parameters[0].GenericArguments.Length > 0;
				DictionaryFunctions.AddToList<MethodMetadata>(extensionMethodsByName, extensionMethod, name);
			}
			else
			{
				string key = ProjectInformation.CurrentClassFullName;
				if (!methodsByClass.ContainsKey(key))
				{
					methodsByClass.Add(key, new List<MethodMetadata>());
				}
				methodsByClass[key].Add(method);
			}

			// This runs for both branches, so a public extension method's plain metadata, with its
			// static class and full parameter list, also lands in methodsByName.
			if (!isPrivate && !isProtected)
			{
				DictionaryFunctions.AddToList<MethodMetadata>(methodsByName, method, name);
			}
		}

		/// <summary>
		/// Splits the text inside the parameter list on top-level commas: round brackets for
		/// methods, or the square brackets after "this" for an indexer. With no list or an empty
		/// list, the outputs stay 0, 0, null and false. requiredParameterCount is the index of the
		/// first parameter containing '=', or of a params parameter. For example, "int a, int b =
		/// 1, int c = 2" gives count 3 and required 1, and "string f, params object[] a" gives 2
		/// and 1.
		/// </summary>
		private static void ParseParameters(string text, bool isIndexer, out int parameterCount, out int requiredParameterCount, out List<ParameterMetadata> parameters, out bool hasParamsArray)
		{
			parameterCount = 0;
			requiredParameterCount = 0;
			parameters = null;
			hasParamsArray = false;

			string parameterText = "";
			int parameterListIndex;
			if (isIndexer)
			{
				int thisIndex = TextFunctions.IndexOf(text, "this[");
				if (thisIndex > -1)
				{
					// parameterListIndex points at the '[' after "this"; in "int this[int i]"
					// thisIndex is 4, the index is 8 and the parameter text is "int i".
					parameterListIndex = thisIndex + "this".Length;
					parameterText = BracketFunctions.GetTextInsideBrackets(text, parameterListIndex, BracketType.Square).Trim();
				}
				else
				{
					parameterListIndex = -1;
				}
			}
			else
			{
				parameterListIndex = DeclarationParser.GetParameterListIndex(text);
				parameterText = BracketFunctions.GetTextInsideBrackets(text, parameterListIndex, BracketType.Round).Trim();
			}

			if (parameterListIndex > -1 && parameterText.Length > 0)
			{
				string[] parameterTexts = StringFunctions.SplitOutsideBrackets(parameterText, ',');
				parameterCount = parameterTexts.Length;
				parameters = new List<ParameterMetadata>();
				requiredParameterCount = parameterCount;
				bool foundDefaultValue = false;
				for (int i = 0; i < parameterTexts.Length; i++)
				{
					// The first parameter text containing '=' anywhere sets the required count to
					// its index; later defaults do not move it again.
					if (!foundDefaultValue && parameterTexts[i].Contains("="))
					{
						requiredParameterCount = i;
						foundDefaultValue = true;
					}

					string parameterName;
					string typeArguments;
					string typeName;
					string typeSuffix;
					string modifier;
					bool isOptional;
					string defaultValue;
					bool isPointer;
					DeclarationParser.ParseParameter(parameterTexts[i], out parameterName, out typeArguments, out typeName, out typeSuffix, out modifier, out isOptional, out defaultValue, out isPointer);

					// A params parameter sets the required count to its own index, so the params
					// parameter itself is treated as optional and ConvertMethodCalls reads its
					// element type at that index.
					bool isParamsArray = modifier == Keywords.Params;
					if (isParamsArray)
					{
						hasParamsArray = true;
						requiredParameterCount = i;
					}

					TypeNameInfo typeInfo = new TypeNameInfo(typeName, typeArguments);
					parameters.Add(new ParameterMetadata(parameterName, typeName, typeSuffix, typeArguments, typeInfo, defaultValue, isParamsArray));
				}
			}
		}

		internal static void RemoveLocalVariablesOutOfScope(int depth)
		{
			VariableListFunctions.RemoveOutOfScope(depth, localVariables);
		}

		internal static void ClearLocalVariables()
		{
			localVariables.Clear();
		}

		/// <summary>
		/// Resets every table except localVariables, which ClearLocalVariables empties separately;
		/// StoredMetadata is not touched here.
		/// </summary>
		internal static void Clear()
		{
			globalEvents.Clear();
			eventsByClass.Clear();
			interfaces.Clear();
			fieldsByName.Clear();
			fieldsByClass.Clear();
			methodsByName.Clear();
			methodsByClass.Clear();
			extensionMethodsByName.Clear();
			classesWithInstanceConstructor.Clear();
			declaredNamesByClass.Clear();
		}

		/// <summary>
		/// Events are stored under the current class. Any event that is not private, protected ones
		/// included, also joins globalEvents, unlike fields and methods, where protected members
		/// stay class-only. The handler type is split into its name and generic arguments before
		/// storing.
		/// </summary>
		internal static void AddEvent(string name, string className, bool isStatic, string handlerType, bool isPrivate, bool isProtected)
		{
			string handlerTypeName;
			string handlerGenericArguments;
			GenericsHelper.SplitGenericType(handlerType, out handlerTypeName, out handlerGenericArguments);
			if (handlerGenericArguments.Length > 0)
			{
				GenericsHelper.CountGenericArguments(handlerGenericArguments);
			}

			EventMetadata item = new EventMetadata(name, className, isStatic, handlerTypeName, handlerGenericArguments, isPrivate, isProtected);
			string key = ProjectInformation.CurrentClassFullName;
			if (!eventsByClass.ContainsKey(key))
			{
				eventsByClass.Add(key, new List<EventMetadata>());
			}
			eventsByClass[key].Add(item);

			if (!isPrivate)
			{
				globalEvents.Add(item);
			}
		}

		/// <summary>
		/// For native C++ nothing is done unless the event helper class option is on. Events of the
		/// current class are tried first with class-level scope, then every non-private event with
		/// global scope, so a non-private event of the current class is matched in both passes.
		/// Only the class-level pass may turn a raise into a listener loop, and later passes see
		/// text already rewritten by earlier ones.
		/// </summary>
		internal static void ConvertEventUsages(ref string text, CodeLineType lineType, StringBuilder precedingStatements, List<string> lines, int lineIndex, string className)
		{
			if (ConversionOptions.TargetNativeCPlusPlus && !EventOptions.UseEventHelperClass)
			{
				return;
			}

			string key = ProjectInformation.CurrentClassFullName;
			List<EventMetadata> classEvents;
			if (eventsByClass.TryGetValue(key, out classEvents))
			{
				for (int i = 0; i < classEvents.Count; i++)
				{
					ConvertEventUsage(ref text, lineType, classEvents[i], MemberScope.ClassLevel, precedingStatements, lines, lineIndex, className);
				}
			}

			for (int i = 0; i < globalEvents.Count; i++)
			{
				ConvertEventUsage(ref text, lineType, globalEvents[i], MemberScope.Global, precedingStatements, lines, lineIndex, className);
			}
		}

		/// <summary>
		/// For native C++, a raise becomes a listener loop placed in precedingStatements, and '+='
		/// or '-=' become addListener or removeListener calls on the event object. For other
		/// targets, each access found is handed to ManagedEventConversion until one conversion
		/// succeeds.
		/// </summary>
		private static void ConvertEventUsage(ref string text, CodeLineType lineType, EventMetadata eventMetadata, MemberScope scope, StringBuilder precedingStatements, List<string> lines, int lineIndex, string className)
		{
			if (ConversionOptions.TargetNativeCPlusPlus)
			{
				int position = -1;
				string namespacePrefix;
				int accessStart;
				int accessEnd;

				// raising the event is converted to a loop over the listeners:
				if (scope == MemberScope.ClassLevel && precedingStatements != null)
				{
					string genericArguments;
					// A raise is recognised only as a call whose access ends with ')'.
					// "Changed(this, e);" yields four preceding lines: "for (auto listener :
					// Changed->listeners())", "{", a line one indentation level deeper with
					// "listener(this, e);", and "}". The statement text itself becomes the literal
					// "ignore". A null precedingStatements disables this step.
					if ((position = MemberAccessFinder.FindMethodCall(text, eventMetadata.Name, scope, position, eventMetadata.IsStatic, eventMetadata.ClassName, false, "", false, out namespacePrefix, out genericArguments, className, out accessStart, out accessEnd, null, false, CodeOrigin.UserCode)) > -1 && text[accessEnd - 1] == ')')
					{
						int posOfClosingParenthesis = accessEnd - 1;
						int posOfOpeningParenthesis = BracketFunctions.FindMatchingOpeningBracket(text, posOfClosingParenthesis, BracketType.Round);
						if (posOfOpeningParenthesis > -1)
						{
							string args = BracketFunctions.GetTextBetween(text, posOfOpeningParenthesis, posOfClosingParenthesis).Trim();
							string indentation = StringFunctions.GetLeadingWhitespace(text);
							precedingStatements.Append(StringFunctions.NewLine + indentation + "for (auto listener : " + eventMetadata.Name + "->listeners())");
							precedingStatements.Append(StringFunctions.NewLine + indentation + "{");
							precedingStatements.Append(StringFunctions.NewLine + indentation + Indentation.Single + "listener(" + args + ");");
							precedingStatements.Append(StringFunctions.NewLine + indentation + "}");
							text = "ignore";
							return;
						}
					}
				}

				// The position is reset so the subscription scan starts again from the beginning
				// of the line.
				position = -1;
				while ((position = MemberAccessFinder.FindMemberAccess(text, eventMetadata.Name, scope, position, eventMetadata.IsStatic, eventMetadata.ClassName, false, "", out namespacePrefix, className, out accessStart, out accessEnd, false, CodeOrigin.UserCode)) > -1)
				{
					if (StringFunctions.StartsWith(text.Substring(accessEnd).TrimStart(), "+=", false, true))
					{
						int pos = text.IndexOf('=', accessEnd) + 1;
						// textAfterEquals is everything after the first '=' past the access,
						// trimmed and with trailing semicolons removed; "Clicked += OnClick;"
						// gives "OnClick".
						string textAfterEquals = text.Substring(pos).Trim().TrimEnd(';');

						bool isLambda = false;
						// A right-hand side whose parenthesis group at index 0 is followed by
						// "=>", such as "(s, e) => Update()", is a lambda and is passed to
						// addListener unchanged, with no key string.
						if (TextFunctions.Contains(textAfterEquals, '('))
						{
							int posOfClosingParenthesis = BracketFunctions.FindMatchingClosingBracket(textAfterEquals, 0, BracketType.Round);
							if (posOfClosingParenthesis > -1 && TextFunctions.StartsWith(textAfterEquals.Substring(posOfClosingParenthesis + 1).TrimStart(), "=>"))
							{
								isLambda = true;
							}
						}

						if (isLambda)
						{
							text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->addListener(" + textAfterEquals + ");";
						}
						else
						{
							string textAfterEqualsConverted;
							// The handler is converted with the signature of the known delegate if
							// there is one, otherwise with the interface method's signature, and
							// otherwise with only the handler type name.
							if (eventMetadata.HandlerDelegate != null)
							{
								textAfterEqualsConverted = ConversionHelper.ConvertDelegateArgument(textAfterEquals, true, eventMetadata.HandlerTypeName, eventMetadata.HandlerDelegate.GenericArguments, eventMetadata.HandlerDelegate.IsNonVoidMethod, eventMetadata.HandlerDelegate.Parameters, eventMetadata.HandlerGenericArguments);
							}
							else if (eventMetadata.HandlerInterfaceMethod != null)
							{
								textAfterEqualsConverted = ConversionHelper.ConvertDelegateArgument(textAfterEquals, true, eventMetadata.HandlerTypeName, eventMetadata.HandlerInterfaceMethod.ReturnType, eventMetadata.HandlerInterfaceMethod.IsNonVoidMethod, eventMetadata.HandlerInterfaceMethod.Parameters, eventMetadata.HandlerGenericArguments);
							}
							else
							{
								textAfterEqualsConverted = ConversionHelper.ConvertDelegateArgument(textAfterEquals, false, eventMetadata.HandlerTypeName, "", false, null, eventMetadata.HandlerGenericArguments);
							}

							// Three right-hand side forms get a string key that '-=' can later
							// match. For a bare method name, "Clicked += OnClick;" becomes
							// "Clicked->addListener(\"OnClick\", converted);". For "new
							// Handler(OnClick)", the key is the text inside the statement's last
							// parentheses. For a cast such as "(Handler)OnClick", the key is the
							// identifier after the cast. Any other form leaves the text unchanged.
							// A found namespace prefix is joined in front with a dot.
							if (MiscFunctions.IsIdentifier(textAfterEquals))
							{
								text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->addListener(\"" + textAfterEquals + "\", " + textAfterEqualsConverted + ");";
							}
							else if (StringFunctions.StartsWith(textAfterEquals, Keywords.New, false, true))
							{
								if (TextFunctions.EndsWith(text, ");"))
								{
									// text.Length - 2 is the ')' of the trailing ");", so the key
									// is whatever that last parenthesis pair encloses.
									int posOfClosingParenthesis = text.Length - 2;
									int posOfOpeningParenthesis = BracketFunctions.FindMatchingOpeningBracket(text, posOfClosingParenthesis, BracketType.Round);
									if (posOfOpeningParenthesis > -1)
									{
										string args = BracketFunctions.GetTextBetween(text, posOfOpeningParenthesis, posOfClosingParenthesis).Trim();
										text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->addListener(\"" + args + "\", " + textAfterEqualsConverted + ");";
									}
								}
							}
							else if (StringFunctions.StartsWith(textAfterEquals, "(", false, true))
							{
								int posOfClosingParenthesis = BracketFunctions.FindMatchingClosingBracket(textAfterEquals, 0, BracketType.Round);
								if (posOfClosingParenthesis > -1 && posOfClosingParenthesis < textAfterEquals.Length - 1)
								{
									string str = textAfterEquals.Substring(posOfClosingParenthesis + 1);
									if (MiscFunctions.IsIdentifier(str))
									{
										text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->addListener(\"" + str + "\", " + textAfterEqualsConverted + ");";
									}
								}
							}
						}
					}
					else if (StringFunctions.StartsWith(text.Substring(accessEnd).TrimStart(), "-=", false, true))
					{
						int pos = text.IndexOf('=', accessEnd) + 1;
						string textAfterEquals = text.Substring(pos).Trim().TrimEnd(';');

						// Removal mirrors the three keyed '+=' forms and passes only the key. A
						// lambda on the right of '-=' matches none of them, so such a line is left
						// unchanged.
						if (MiscFunctions.IsIdentifier(textAfterEquals))
						{
							text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->removeListener(\"" + textAfterEquals + "\");";
						}
						else if (StringFunctions.StartsWith(textAfterEquals, Keywords.New, false, true))
						{
							if (TextFunctions.EndsWith(text, ");"))
							{
								int posOfClosingParenthesis = text.Length - 2;
								int posOfOpeningParenthesis = BracketFunctions.FindMatchingOpeningBracket(text, posOfClosingParenthesis, BracketType.Round);
								if (posOfOpeningParenthesis > -1)
								{
									string args = BracketFunctions.GetTextBetween(text, posOfOpeningParenthesis, posOfClosingParenthesis).Trim();
									text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->removeListener(\"" + args + "\");";
								}
							}
						}
						else if (StringFunctions.StartsWith(textAfterEquals, "(", false, true))
						{
							int posOfClosingParenthesis = BracketFunctions.FindMatchingClosingBracket(textAfterEquals, 0, BracketType.Round);
							if (posOfClosingParenthesis > -1 && posOfClosingParenthesis < textAfterEquals.Length - 1)
							{
								string str = textAfterEquals.Substring(posOfClosingParenthesis + 1);
								if (MiscFunctions.IsIdentifier(str))
								{
									text = StringFunctions.GetLeadingWhitespace(text) + (namespacePrefix.Length > 0 ? namespacePrefix + "." : "") + eventMetadata.Name + "->removeListener(\"" + str + "\");";
								}
							}
						}
					}
				}
				return;
			}

			int posOfEventName = -1;
			int eventStart;
			int eventEnd;
			string prefix;
			// The search resumes after each access that TryConvert declines, and stops at the
			// first one it converts.
			while ((posOfEventName = MemberAccessFinder.FindMemberAccess(text, eventMetadata.Name, scope, posOfEventName, eventMetadata.IsStatic, eventMetadata.ClassName, false, "", out prefix, className, out eventStart, out eventEnd, false, CodeOrigin.UserCode)) > -1)
			{
				if (ManagedEventConversion.TryConvert(ref text, eventMetadata.Name, prefix, lines, lineIndex, eventEnd, eventMetadata.HandlerDelegate, eventMetadata.HandlerInterfaceMethod, eventMetadata.HandlerTypeName, eventMetadata.HandlerGenericArguments))
				{
					return;
				}
			}
		}

		internal static bool IsInterface(string name)
		{
			return DeclarationParser.IsInterface(name, interfaces);
		}

		/// <summary>
		/// Both interface queries pass the interfaces table through to DeclarationParser, together
		/// with a leading true flag and the caller's arguments.
		/// </summary>
		internal static bool IsInterfaceMethod(string text, string objectName, int argumentCount, string methodName, int position, List<string> lines, string currentMemberName, out string returnType, out string interfaceName, bool checkBaseInterfaces)
		{
			return DeclarationParser.IsInterfaceMethod(true, text, objectName, argumentCount, methodName, position, lines, currentMemberName, out returnType, out interfaceName, checkBaseInterfaces, interfaces);
		}

		internal static bool IsInterfaceProperty(string text, string objectName, int argumentCount, out string propertyType, bool checkBaseInterfaces)
		{
			return DeclarationParser.IsInterfaceProperty(true, text, objectName, argumentCount, out propertyType, checkBaseInterfaces, interfaces);
		}

		/// <summary>
		/// This and the Is*Member and IsStaticMethod helpers below search only methodsByClass and
		/// methodsByName; extension methods, fields and events are not considered.
		/// </summary>
		internal static bool IsKnownMethod(string name)
		{
			return MetadataLookup.IsKnownMethod(name, methodsByClass, methodsByName);
		}

		internal static bool IsKnownMethod(string name, out MethodMetadata method)
		{
			return MetadataLookup.IsKnownMethod(name, methodsByClass, methodsByName, out method);
		}

		internal static bool IsCallableMember(string name)
		{
			return MetadataLookup.IsCallableMember(name, methodsByClass, methodsByName);
		}

		internal static bool IsAssignableMember(string name)
		{
			return MetadataLookup.IsAssignableMember(name, methodsByClass, methodsByName);
		}

		internal static bool IsCurrentClassMethod(string name)
		{
			return MetadataLookup.IsCurrentClassMethod(name, methodsByClass);
		}

		internal static bool IsStaticMethod(string name)
		{
			return MetadataLookup.IsStaticMethod(name, methodsByClass, methodsByName);
		}

		internal static bool IsStaticMethod(string name, out bool returnsPointer)
		{
			return MetadataLookup.IsStaticMethod(name, methodsByClass, methodsByName, out returnsPointer);
		}

		internal static bool IsKnownVariable(string name)
		{
			return MetadataLookup.IsKnownVariable(name, localVariables, fieldsByClass, fieldsByName);
		}

		/// <summary>
		/// Only the current class's method list is searched, and only for identifier names, so an
		/// inherited or outer-class property returns false.
		/// </summary>
		internal static bool IsClassProperty(string name)
		{
			if (MiscFunctions.IsIdentifier(name))
			{
				string key = ProjectInformation.CurrentClassFullName;
				if (methodsByClass.ContainsKey(key))
				{
					List<MethodMetadata> methods = methodsByClass[key];
					for (int i = 0; i < methods.Count; i++)
					{
						if (methods[i].Name == name && methods[i].IsProperty)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Explicit interface implementations are excluded, so "void IFoo.Bar()" declared in the
		/// class does not make "Bar" count as its own method.
		/// </summary>
		internal static bool IsOwnMethod(string methodName)
		{
			string key = ProjectInformation.CurrentClassFullName;
			if (methodsByClass.ContainsKey(key))
			{
				List<MethodMetadata> methods = methodsByClass[key];
				for (int i = 0; i < methods.Count; i++)
				{
					if (methods[i].Name == methodName && !methods[i].IsExplicitInterfaceImplementation)
					{
						return true;
					}
				}
			}
			return false;
		}

		internal static bool IsCurrentClassField(string name, out bool isStatic)
		{
			return MetadataLookup.IsCurrentClassField(name, out isStatic, fieldsByClass);
		}

		/// <summary>
		/// Same lookup as the overload above with the static flag discarded.
		/// </summary>
		internal static bool IsCurrentClassField(string name)
		{
			bool isStatic;
			return MetadataLookup.IsCurrentClassField(name, out isStatic, fieldsByClass);
		}

		internal static List<string> FieldNames
		{
			get
			{
				// Built from fieldsByClass only, so names registered by AddStaticClassReference,
				// which live only in fieldsByName, are not included.
				return ConversionHelper.GetFieldNames(fieldsByClass);
			}
		}

		/// <summary>
		/// Checks the current class's events by name, private ones included.
		/// </summary>
		internal static bool IsClassEvent(string name)
		{
			string key = ProjectInformation.CurrentClassFullName;
			if (eventsByClass.ContainsKey(key))
			{
				List<EventMetadata> events = eventsByClass[key];
				for (int i = 0; i < events.Count; i++)
				{
					if (events[i].Name == name)
					{
						return true;
					}
				}
			}
			return false;
		}

		internal static void UpdateClassName(string oldName, string newName, string namespaceName)
		{
			// Renames inside the field, method and event tables only; interfaces, locals,
			// extension methods, classesWithInstanceConstructor and declaredNamesByClass keep the
			// old name. UpdateNamespaceName below passes the same set of tables.
			MetadataLookup.UpdateClassName(oldName, newName, namespaceName, fieldsByClass, fieldsByName, methodsByClass, methodsByName, eventsByClass, globalEvents);
		}

		internal static void UpdateNamespaceName(string oldName, string newName, string className)
		{
			MetadataLookup.UpdateNamespaceName(oldName, newName, className, fieldsByClass, fieldsByName, methodsByClass, methodsByName, eventsByClass, globalEvents);
		}

		/// <summary>
		/// Entry point for a member header line. Operator declarations are not stored, but they
		/// still reach the destructor and Dispose checks. Interface members are stored with the
		/// interface name as class name, never private or protected, and always treated as
		/// abstract. For class members, protected counts only without 'internal', so "protected
		/// internal" members are indexed by name like public ones.
		/// </summary>
		internal static void ProcessMethodHeader(string text, bool isInterfaceMember, string interfaceName, List<string> lines, int lineIndex, CodeLineType lineType)
		{
			bool isExplicitInterfaceImplementation;
			string methodName = DeclarationParser.GetMemberName(text, out isExplicitInterfaceImplementation);
			if (methodName.Length > 0)
			{
				bool isStatic = StringFunctions.IndexOfWholeWord(text, Keywords.Static, 0, false, true, false) > -1;
				if (!DeclarationParser.IsOperatorDeclaration(text))
				{
					if (isInterfaceMember)
					{
						AddMethod(methodName, isExplicitInterfaceImplementation, text, lines, lineIndex, ProjectInformation.GetCurrentNamespace(), interfaceName, isStatic, false, false, true);
					}
					else
					{
						bool isPrivate = DeclarationParser.IsPrivate(text);
						bool isProtected = !isPrivate && StringFunctions.IndexOfWholeWord(text, Keywords.Protected, 0, false, true, false) > -1 && StringFunctions.IndexOfWholeWord(text, Keywords.Internal, 0, false, true, false) == -1;
						string className = ProjectInformation.GetCurrentClassName();
						AddMethod(methodName, isExplicitInterfaceImplementation, text, lines, lineIndex, ProjectInformation.GetCurrentNamespace(), className, isStatic, isPrivate, isProtected, lineType == CodeLineType.AbstractMethodHeader);

						// instance constructor:
						if (!isStatic && className.Length > 0 && methodName == className)
						{
							string key = ProjectInformation.CurrentClassFullName;
							if (!classesWithInstanceConstructor.Contains(key))
							{
								classesWithInstanceConstructor.Add(key);
							}
						}
					}
				}

				if (lineType == CodeLineType.MethodHeader)
				{
					// destructor:
					if (TextFunctions.Contains(text.TrimStart(), '~') && methodName == ProjectInformation.GetCurrentClassName())
					{
						ConversionHelper.SetCodeContainsDestructor();
						return;
					}

					if (methodName == "Dispose")
					{
						// Whitespace is removed first, so "Dispose( bool disposing )" matches
						// "Dispose(bool". The bool forms return before the parameterless check,
						// which needs the header text to end right after "Dispose()".
						string textWithoutWhitespace = TextFunctions.RemoveWhitespace(text);
						if (TextFunctions.IndexOf(textWithoutWhitespace, "Dispose(bool", 0) > -1 || TextFunctions.IndexOf(textWithoutWhitespace, "Dispose(Boolean", 0) > -1 || TextFunctions.IndexOf(textWithoutWhitespace, "Dispose(System.Boolean", 0) > -1)
						{
							ConversionHelper.SetCodeContainsDisposeBoolMethod();
							return;
						}

						if (TextFunctions.EndsWith(textWithoutWhitespace, "Dispose()"))
						{
							ConversionHelper.SetCodeContainsDisposeMethod();
						}
					}
				}
			}
		}

		/// <summary>
		/// Same visibility parsing as the class-member branch of ProcessMethodHeader, but always
		/// abstract. There is no operator filter, no constructor bookkeeping and no destructor or
		/// Dispose detection.
		/// </summary>
		internal static void ProcessAbstractMethodHeader(string text, List<string> lines, int lineIndex)
		{
			bool isExplicitInterfaceImplementation;
			string methodName = DeclarationParser.GetMemberName(text, out isExplicitInterfaceImplementation);
			if (methodName.Length > 0)
			{
				bool isPrivate = DeclarationParser.IsPrivate(text);
				bool isProtected = !isPrivate && StringFunctions.IndexOfWholeWord(text, Keywords.Protected, 0, false, true, false) > -1 && StringFunctions.IndexOfWholeWord(text, Keywords.Internal, 0, false, true, false) == -1;
				bool isStatic = StringFunctions.IndexOfWholeWord(text, Keywords.Static, 0, false, true, false) > -1;
				AddMethod(methodName, isExplicitInterfaceImplementation, text, lines, lineIndex, ProjectInformation.GetCurrentNamespace(), ProjectInformation.GetCurrentClassName(), isStatic, isPrivate, isProtected, true);
			}
		}

		/// <summary>
		/// The return type is the leading type after 'delegate', and the parameters come from
		/// ParseParameters. A private delegate, or a nested one (blocks not empty) that is not
		/// public, goes into classDelegates under the current class's full name. Any other goes
		/// into globalDelegates under its bare name, where same-named delegates share one list.
		/// Both cases register the type for the current file.
		/// </summary>
		internal static void AddDelegate(string text, string delegateName, Stack<BlockInfo> blocks, string parentNamespace, string parentClass, Dictionary<string, List<DelegateMetadata>> classDelegates, Dictionary<string, List<DelegateMetadata>> globalDelegates)
		{
			int indexOfDelegateKeyword = StringFunctions.IndexOfWholeWord(text, Keywords.Delegate, 0, false, true, false);
			string returnType = MiscFunctions.GetLeadingType(text.Substring(indexOfDelegateKeyword + Keywords.Delegate.Length));

			int parameterCount;
			int requiredParameterCount;
			List<ParameterMetadata> parameters;
			bool hasParamsArray;
			ParseParameters(text, false, out parameterCount, out requiredParameterCount, out parameters, out hasParamsArray);

			string genericParameters = DeclarationParser.GetGenericParameters(text);
			int genericParameterCount;
			if (genericParameters.Length > 0)
			{
				genericParameterCount = GenericsHelper.CountGenericArguments(genericParameters);
			}
			else
			{
				genericParameterCount = 0;
			}

			DelegateMetadata delegateMetadata = new DelegateMetadata(delegateName, genericParameterCount, returnType, parameterCount, requiredParameterCount, parameters, genericParameters);
			if (DeclarationParser.GetAccessModifier(text) == Keywords.Private || blocks.Count > 0 && !DeclarationParser.IsPublic(text))
			{
				string key = ProjectInformation.CurrentClassFullName;
				if (!classDelegates.ContainsKey(key))
				{
					classDelegates.Add(key, new List<DelegateMetadata>());
				}
				classDelegates[key].Add(delegateMetadata);
			}
			else
			{
				if (!globalDelegates.ContainsKey(delegateName))
				{
					globalDelegates.Add(delegateName, new List<DelegateMetadata>());
				}
				globalDelegates[delegateName].Add(delegateMetadata);
			}

			TypeFileRegistry.AddType(ProjectInformation.CurrentFileName, delegateName, "");
			ConversionHelper.RegisterDeclaredType(ProjectInformation.CurrentFileName, ProjectInformation.CurrentNestedClassPath, delegateName, parentNamespace, parentClass, false, null);
		}

		internal static void AddInterfaceMethod(ref string text, string interfaceName, List<string> genericParameters)
		{
			// The interface is looked up by name and generic arity; an unknown interface makes
			// this a no-op. text is passed by ref but is not changed here.
			InterfaceMetadata interfaceMetadata = DeclarationParser.FindInterface(interfaceName, genericParameters.Count, interfaces);
			if (interfaceMetadata == null)
			{
				return;
			}

			int parameterCount;
			List<string> parameterTypes = null;
			// opParen is the first '(' in the text. parameterTypes stays null for an empty or
			// missing list, so callers of AddMethod on the interface see null rather than an empty
			// list.
			int opParen = text.IndexOf('(');
			if (opParen > -1)
			{
				string paramsText = BracketFunctions.GetTextInsideBrackets(text, opParen, BracketType.Round).Trim();
				if (paramsText.Length > 0)
				{
					string[] paramsSeparated = StringFunctions.SplitOutsideBrackets(paramsText, ',');
					parameterCount = paramsSeparated.Length;
					for (int i = 0; i < parameterCount; i++)
					{
						string parameterName;
						string typeArguments;
						string typeName;
						string typeSuffix;
						string modifier;
						bool isOptional;
						string defaultValue;
						bool isPointer;
						DeclarationParser.ParseParameter(paramsSeparated[i], out parameterName, out typeArguments, out typeName, out typeSuffix, out modifier, out isOptional, out defaultValue, out isPointer);

						bool isGenericParameter;
						int genericParameterIndex;
						int genericParameterCount;
						// A parameter whose type is one of the interface's own generic parameters
						// is built with its generic index, so the stored type string refers to the
						// parameter position rather than the placeholder name.
						if (GenericsHelper.TryGetGenericParameterIndex(genericParameters, typeName, typeArguments, out genericParameterIndex, out genericParameterCount))
						{
							isGenericParameter = true;
						}
						else
						{
							isGenericParameter = false;
						}

						if (parameterTypes == null)
						{
							parameterTypes = new List<string>();
						}
						parameterTypes.Add(DeclarationParser.BuildTypeString(typeName, typeArguments, typeSuffix, isGenericParameter, genericParameterIndex, genericParameterCount));
					}
				}
				else
				{
					parameterCount = 0;
				}
			}
			else
			{
				parameterCount = 0;
			}

			string methodName = DeclarationParser.GetMemberName(text);
			string returnType = DeclarationParser.GetReturnType(text);
			string convertedReturnType;
			// An empty return type is stored as the C++ void keyword; otherwise the return type
			// gets the same generic-parameter handling as the parameters.
			if (returnType.Length == 0)
			{
				convertedReturnType = StringFunctions.GetCPlusPlusKeyword(Keywords.Void);
			}
			else
			{
				string returnTypeName;
				string returnTypeArguments;
				string returnTypeSuffix;
				TypeNameFunctions.SplitTypeName(returnType, out returnTypeName, out returnTypeArguments, out returnTypeSuffix);

				bool isGenericReturnType;
				int genericParameterIndex;
				int genericParameterCount;
				if (GenericsHelper.TryGetGenericParameterIndex(genericParameters, returnTypeName, returnTypeArguments, out genericParameterIndex, out genericParameterCount))
				{
					isGenericReturnType = true;
				}
				else
				{
					isGenericReturnType = false;
				}
				convertedReturnType = DeclarationParser.BuildTypeString(returnTypeName, returnTypeArguments, returnTypeSuffix, isGenericReturnType, genericParameterIndex, genericParameterCount);
			}

			interfaceMetadata.AddMethod(methodName, parameterCount, parameterTypes, convertedReturnType);
		}

		internal static void AddInterfaceProperty(string text, string interfaceName, int genericParameterCount)
		{
			// Only the property name is recorded on the interface; its type is not stored here.
			InterfaceMetadata interfaceMetadata = DeclarationParser.FindInterface(interfaceName, genericParameterCount, interfaces);
			if (interfaceMetadata != null)
			{
				string propertyName = DeclarationParser.GetPropertyName(text);
				interfaceMetadata.AddProperty(propertyName);
			}
		}

		/// <summary>
		/// An interface is recorded in the interfaces table only if it is not private and is either
		/// top-level or public; one name can hold several entries. The type registration at the end
		/// runs for every interface, private ones included.
		/// </summary>
		internal static void AddInterface(string text, string interfaceName, string namespaceName, bool isGeneric, Stack<BlockInfo> blocks, string parentNamespace, string parentClass, List<string> genericParameters)
		{
			if (!(DeclarationParser.GetAccessModifier(text) == Keywords.Private))
			{
				if (blocks.Count <= 0 || DeclarationParser.IsPublic(text))
				{
					List<BaseTypeReference> baseTypes = new List<BaseTypeReference>();

					int indexOfBaseList = DeclarationParser.GetBaseListIndex(text);
					if (indexOfBaseList > -1)
					{
						string templateTypeName;
						if (isGeneric)
						{
							int indexOfTemplateArgs = text.IndexOf('<');
							// templateTypeName is the text inside the first '<' of the
							// declaration, used below to tell inherited generic parameters from
							// concrete arguments.
							templateTypeName = BracketFunctions.GetTextInsideBrackets(text, indexOfTemplateArgs, BracketType.Angle).Trim();
						}
						else
						{
							templateTypeName = "";
						}

						string baseListText = text.Substring(indexOfBaseList + 1).TrimStart();
						foreach (string element in StringFunctions.SplitOutsideBrackets(baseListText, ','))
						{
							string elementTrimmed = element.Trim();
							string typeArguments = "";
							string baseTypeName = elementTrimmed;
							string genericPart = "";
							if (TextFunctions.EndsWith(elementTrimmed, '>'))
							{
								int indexOfOpeningAngleBracket = BracketFunctions.FindMatchingOpeningBracket(elementTrimmed, elementTrimmed.Length - 1, BracketType.Angle);
								if (indexOfOpeningAngleBracket > -1)
								{
									baseTypeName = elementTrimmed.Substring(0, indexOfOpeningAngleBracket).TrimEnd();
									genericPart = elementTrimmed.Substring(indexOfOpeningAngleBracket);
									string templateTypeNameFromBase = BracketFunctions.GetTextInsideBrackets(elementTrimmed, indexOfOpeningAngleBracket, BracketType.Angle).Trim();
									// For "IList<T> : ICollection<T>", both sides give "T", so
									// typeArguments stays empty and only the count from "<T>" is
									// kept. For "IFoo<T> : IBar<int>", typeArguments becomes
									// "int". For a non-generic interface, any base arguments are
									// kept.
									if (isGeneric)
									{
										if (templateTypeNameFromBase != templateTypeName)
										{
											typeArguments = templateTypeNameFromBase;
										}
									}
									else
									{
										typeArguments = templateTypeNameFromBase;
									}
								}
							}

							// genericPart is empty for a non-generic base, which gives a count of
							// zero for it.
							int genericArgumentCount = GenericsHelper.CountGenericArguments(genericPart);
							baseTypes.Add(new BaseTypeReference(baseTypeName, typeArguments, genericArgumentCount));
						}
					}

					{
						InterfaceMetadata item = new InterfaceMetadata(interfaceName, namespaceName, baseTypes, isGeneric ? genericParameters.Count : 0);
						if (!interfaces.ContainsKey(interfaceName))
						{
							interfaces.Add(interfaceName, new List<InterfaceMetadata>());
						}
						interfaces[interfaceName].Add(item);
					}
				}
			}

			ConversionHelper.RegisterDeclaredType(ProjectInformation.CurrentFileName, ProjectInformation.CurrentNestedClassPath, interfaceName, parentNamespace, parentClass, false, genericParameters);
			{
				DeclaredTypeInfo typeInfo = new DeclaredTypeInfo(interfaceName, namespaceName, DeclaredTypeKind.InterfaceType, genericParameters);
				MetadataLookup.AddTypeDeclaration(interfaceName, typeInfo);
				TypeFileRegistry.AddType(ProjectInformation.CurrentFileName, interfaceName, "");
			}
		}

		internal static void ConvertClassMethodCalls(ref string text, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder precedingStatements, ConversionContext context)
		{
			// Returns at once when no class has methods. Otherwise each method of the current
			// class whose name occurs outside quotes is handed to ConvertMethodCalls, which checks
			// arguments against the overload.
			if (methodsByClass.Count == 0)
			{
				return;
			}

			List<MethodMetadata> methods;
			if (methodsByClass.TryGetValue(ProjectInformation.CurrentClassFullName, out methods))
			{
				foreach (MethodMetadata method in methods)
				{
					if (method.IsConstructor)
					{
						// constructor chaining via 'this(...)':
						if (StringFunctions.IndexOfOutsideQuotes(text, Keywords.This, 0, false, true, false) > -1 && method.Name == className && StringFunctions.IndexOfOutsideQuotes(text, className, 0, false, true, false) == -1)
						{
							ConvertMethodCalls(ref text, method, Keywords.This, MemberScope.ClassLevel, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, -1);
						}
					}
					else if (StringFunctions.IndexOfOutsideQuotes(text, method.Name, 0, false, true, false) > -1)
					{
						ConvertMethodCalls(ref text, method, method.Name, MemberScope.ClassLevel, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, -1);
					}
				}
			}
		}

		/// <summary>
		/// Applies only inside a nested class, where the full name has a dot and the nested path
		/// has a dot. "Ns.Outer.Inner" gives the outer key "Ns.Outer". Static outer methods are
		/// searched at class level under the outer class name. Private and protected instance
		/// methods are searched with global scope under the current class. Public instance methods
		/// and constructors are not handled here.
		/// </summary>
		internal static void ConvertOuterClassMethodCalls(ref string text, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder precedingStatements, ConversionContext context)
		{
			if (methodsByClass.Count == 0)
			{
				return;
			}

			string currentClass = ProjectInformation.CurrentClassFullName;
			if (currentClass.Contains(".") && ProjectInformation.CurrentNestedClassPath.Contains("."))
			{
				int indexOfLastDot = currentClass.LastIndexOf('.');
				string outerClass = currentClass.Substring(0, indexOfLastDot);

				List<MethodMetadata> methods;
				if (methodsByClass.TryGetValue(outerClass, out methods))
				{
					foreach (MethodMetadata method in methods)
					{
						if (!method.IsConstructor)
						{
							if (method.IsStatic)
							{
								if (StringFunctions.IndexOfOutsideQuotes(text, method.Name, 0, false, true, false) > -1)
								{
									ConvertMethodCalls(ref text, method, method.Name, MemberScope.ClassLevel, outerClass, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, -1);
								}
							}
							else if (method.IsPrivate || method.IsProtected)
							{
								if (StringFunctions.IndexOfOutsideQuotes(text, method.Name, 0, false, true, false) > -1)
								{
									ConvertMethodCalls(ref text, method, method.Name, MemberScope.Global, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, -1);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles, in order, base constructor calls, object creation after 'new', and dotted calls
		/// to methods indexed by name. All three use methodsByName, so only methods that are
		/// neither private nor protected are found. It returns early when that index is empty.
		/// </summary>
		internal static void ConvertConstructorAndGlobalMethodCalls(ref string text, string baseClassName, string baseClassFullName, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder precedingStatements, ConversionContext context)
		{
			if (methodsByName.Count == 0)
			{
				return;
			}

			// base constructor calls:
			List<MethodMetadata> baseConstructors;
			// Runs only when the line has "base(" and does not name the base class outside quotes.
			// Only constructors whose class is the full base-class name are tried.
			if (baseClassName.Length > 0 && methodsByName.TryGetValue(baseClassName, out baseConstructors) && StringFunctions.IndexOfWholeWord(text, Keywords.Base + "(", 0, false, true, false) > -1 && StringFunctions.IndexOfOutsideQuotes(text, baseClassName, 0, false, true, false) == -1)
			{
				foreach (MethodMetadata constructor in baseConstructors)
				{
					if (constructor.IsConstructor && constructor.ClassName == baseClassFullName)
					{
						ConvertMethodCalls(ref text, constructor, Keywords.Base, MemberScope.ClassLevel, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, -1);
					}
				}
			}

			// object creation:
			int posOfNew = -1;
			while ((posOfNew = StringFunctions.IndexOfWholeWord(text, Keywords.New, posOfNew + 1, false, true, false)) > -1)
			{
				int indexAfterNew = posOfNew + Keywords.New.Length;
				// For "var p = new Point(1, 2);", typeAfterNew is "Point" and the constructors
				// indexed under "Point" are tried. The first overload that converts a call ends
				// the loop, and a false result moves on to the next overload.
				string typeAfterNew = MiscFunctions.GetLeadingType(text.Substring(indexAfterNew));
				if (typeAfterNew.Length > 0)
				{
					string typeName = TypeNameFunctions.GetLeadingTypeName(typeAfterNew);
					List<MethodMetadata> constructors;
					if (methodsByName.TryGetValue(typeName, out constructors))
					{
						foreach (MethodMetadata constructor in constructors)
						{
							if (constructor.IsConstructor && constructor.QualifiedName.Length > 0)
							{
								// posOfTypeName is passed as the start position, so
								// ConvertMethodCalls examines only this occurrence.
								int posOfTypeName = TextFunctions.LastIndexOf(text, typeName, indexAfterNew + typeAfterNew.Length);
								if (ConvertMethodCalls(ref text, constructor, constructor.Name, MemberScope.ClassLevel, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, posOfTypeName))
								{
									break;
								}
							}
						}
					}
				}
			}

			// qualified method calls:
			bool noQuotes = text.IndexOf('"') == -1;
			int posOfDot = -1;
			// The noQuotes flag tells IndexOfOutsideQuotes that the line has no double quote.
			// Members written after "this." or "base." are skipped here because the class-level
			// passes handle them.
			while ((posOfDot = StringFunctions.IndexOfOutsideQuotes(text, '.', posOfDot + 1, noQuotes)) > -1)
			{
				// A dot at the end of the line has no member after it, so the whole scan stops.
				if (posOfDot == text.Length - 1)
				{
					return;
				}

				int indexAfterDot = posOfDot + 1;
				string memberName = MiscFunctions.GetLeadingIdentifier(text.Substring(indexAfterDot));
				if (memberName.Length != 0 && !StringFunctions.EndsWith(text.Substring(0, posOfDot), Keywords.This, false, true) && !StringFunctions.EndsWith(text.Substring(0, posOfDot), Keywords.Base, false, true))
				{
					List<MethodMetadata> methods;
					if (methodsByName.TryGetValue(memberName, out methods))
					{
						foreach (MethodMetadata method in methods)
						{
							if (!method.IsConstructor && method.QualifiedName.Length > 0 && ConvertMethodCalls(ref text, method, method.Name, MemberScope.Global, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, precedingStatements, context, indexAfterDot))
							{
								break;
							}
						}
					}
					// Moves the scan past the member name. In "a.Foo()" the dot is at 1, Foo has
					// length 3, posOfDot becomes 3, and the next search starts at 4, the '('.
					posOfDot += memberName.Length - 1;
				}
			}
		}

		internal static void ConvertExtensionMethodCalls(ref string text, string className, bool isStaticContext)
		{
			ModifierFunctions.ConvertExtensionMethodCalls(ref text, className, isStaticContext, extensionMethodsByName);
		}

		/// <summary>
		/// Finds calls of one method in text and rewrites them. It converts the return access and
		/// the arguments, including 'out' declarations and params packing, then property accesses
		/// and static qualification. With startPosition set, only the first call found from there
		/// is handled. The result is whether any call was matched and not rejected as another
		/// overload, which callers use to stop trying further overloads.
		/// </summary>
		private static bool ConvertMethodCalls(ref string text, MethodMetadata method, string name, MemberScope scope, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, StringBuilder precedingStatements, ConversionContext context, int startPosition = -1)
		{
			int numberOfMatches = 0;

			CodeOrigin origin;
			// Methods whose class name starts with "System." are searched as system code; all
			// others as user code.
			if (TextFunctions.StartsWith(method.ClassName, "System."))
			{
				origin = CodeOrigin.SystemAssemblyCode;
			}
			else
			{
				origin = CodeOrigin.UserCode;
			}

			int posOfMethodName;
			if (startPosition > -1)
			{
				// Starting one before startPosition makes the search begin at startPosition
				// itself.
				posOfMethodName = startPosition - 1;
			}
			else
			{
				posOfMethodName = -1;
			}

			string prefix;
			string genericArguments;
			int callStart;
			int callEnd;
			while ((posOfMethodName = MemberAccessFinder.FindMethodCall(text, name, scope, posOfMethodName, method.IsStatic, method.ClassName, method.HasTypeArguments, method.OwnerPrefix, method.IsProperty, out prefix, out genericArguments, className, out callStart, out callEnd, method.Signature, isStaticContext, origin)) > -1)
			{
				numberOfMatches++;

				if (method.ReturnType != null)
				{
					// A property without a getter skips the return-type conversion. For non-void
					// methods with parameters, missing generic arguments are inferred from the
					// call's arguments.
					if (!method.IsProperty || method.HasGetter)
					{
						if (method.IsNonVoidMethod && genericArguments.Length == 0 && method.ParameterCount > 0)
						{
							genericArguments = GenericsHelper.InferGenericArguments(text, posOfMethodName, callEnd, method.Parameters);
						}

						int callStartBefore = callStart;
						method.ReturnType.ConvertMemberAccess(ref text, prefix, ref callStart, ref callEnd, genericArguments, lines, lineIndex, ref lineOffset, context.Declarations, context);
						// ConvertMemberAccess can change text before the name. posOfMethodName
						// moves by the same amount as callStart, so the checks below still find
						// the name; for example, 3 characters inserted before the call move both
						// by 3.
						posOfMethodName += callStart - callStartBefore;
					}
				}

				// Parameters is null for methods declared with an empty list, so their calls get
				// no argument work. The StartsWith check confirms the name is still at
				// posOfMethodName after earlier rewrites.
				if (method.Parameters != null && posOfMethodName < text.Length && TextFunctions.StartsWith(text.Substring(posOfMethodName), name))
				{
					int posOfOpeningParenthesis = TypeNameFunctions.GetOpeningParenthesisIndex(text, posOfMethodName, name, out genericArguments);
					// No '(' after the name, as for a method used without being called, leaves
					// this occurrence unchanged.
					if (posOfOpeningParenthesis == -1)
					{
						continue;
					}

					string argumentText = BracketFunctions.GetTextInsideBrackets(text, posOfOpeningParenthesis, BracketType.Round).Trim();
					if (argumentText.Length > 0)
					{
						bool argumentsConverted = false;
						// When TryConvertNamedArguments rewrites argumentText and returns true,
						// the rewritten list is written back even if no argument needs further
						// conversion.
						if (ArgumentConversion.TryConvertNamedArguments(ref argumentText, method.ParameterCount, method.Parameters))
						{
							argumentsConverted = true;
						}

						string[] arguments = StringFunctions.SplitOutsideBrackets(argumentText, ',');

						// skip calls that belong to another overload:
						if (method.NeedsArgumentConversion)
						{
							bool isOtherOverload = false;
							for (int i = 0; i < arguments.Length; i++)
							{
								if (method.Signature.HasParamsArray && i >= method.Parameters.Count)
								{
									break;
								}

								string argument = arguments[i].Trim();
								if (argument.Length > 0 && !ParameterFunctions.ArgumentMatchesParameter(argument, method.Parameters[i]))
								{
									isOtherOverload = true;
									break;
								}
							}

							if (isOtherOverload)
							{
								numberOfMatches--;
								if (startPosition > -1)
								{
									break;
								}
								continue;
							}
						}

						string convertedArguments = "";
						for (int i = 0; i < arguments.Length; i++)
						{
							if (i > 0)
							{
								convertedArguments += ", ";
							}

							string argument = arguments[i].Trim();

							// 'out' variable declarations are moved in front of the statement:
							if (precedingStatements != null && TextFunctions.StartsWith(argument, Keywords.Out + " "))
							{
								// "out int x" splits into three parts and is rewritten to "out x",
								// with "int x;" inserted before the statement. For "out var x",
								// the type comes from the matching parameter's name, generic
								// arguments and suffix. "out x" has two parts and is left as it
								// is.
								string[] parts = StringFunctions.SplitOutsideBrackets(argument, ' ');
								if (parts.Length == 3)
								{
									argumentsConverted = true;

									string variableType = parts[1].Trim();
									if (variableType == "var")
									{
										variableType = method.Parameters[i].TypeName + method.Parameters[i].GenericArguments + method.Parameters[i].TypeSuffix;
									}

									string variableName = parts[2].Trim();

									argument = Keywords.Out + " " + variableName;
									arguments[i] = argument;

									DeclarationStatement declarationStatement = TypeNameFunctions.GetDeclarationStatement(text, context);
									bool foundMultipleDeclarations = false;
									string declaration = variableType + " " + variableName + ";";
									TypeNameFunctions.InsertDeclaration(ref text, declarationStatement, precedingStatements, declaration, lines, lineIndex, ref foundMultipleDeclarations, "");

									// An inserted declaration that changed the text means the name
									// is searched again after its old position, and the
									// parenthesis and callEnd are recomputed. If the name is gone,
									// the method returns true for the whole line.
									if (foundMultipleDeclarations)
									{
										posOfMethodName = StringFunctions.IndexOfIdentifier(text, name, posOfMethodName + name.Length, false, true);
										if (posOfMethodName == -1)
										{
											return true;
										}

										string unusedGenericArguments;
										posOfOpeningParenthesis = TypeNameFunctions.GetOpeningParenthesisIndex(text, posOfMethodName, name, out unusedGenericArguments);
										callEnd = BracketFunctions.FindMatchingClosingBracket(text, posOfOpeningParenthesis, BracketType.Round) + 1;
									}
								}
							}

							// the remaining arguments are gathered for the 'params' parameter:
							if (method.Signature.HasParamsArray && i == method.ParameterCount - 1)
							{
								// For native C++, extra arguments beyond the parameter count are
								// always packed. With exactly one params argument, they are packed
								// when it is not an array creation, or when it is one without a
								// size and whose type is not "array" or "std::vector". For
								// Log(string f, params object[] a), the call Log("x", 1, 2)
								// becomes Log("x", { 1, 2 }) with initializer lists, or uses "new
								// object[] {" otherwise.
								bool expandsToArray = false;
								if (ConversionOptions.TargetNativeCPlusPlus)
								{
									if (arguments.Length > method.ParameterCount)
									{
										expandsToArray = true;
									}
									else if (arguments.Length == method.ParameterCount)
									{
										string arrayTypeName;
										string elementTypeName;
										string arraySizeInitializer;
										if (ParameterFunctions.TryParseArrayCreation(argument, true, out arrayTypeName, out elementTypeName, out arraySizeInitializer, false))
										{
											if (arraySizeInitializer.Length == 0 && arrayTypeName != "array" && arrayTypeName != "std::vector")
											{
												expandsToArray = true;
											}
										}
										else
										{
											expandsToArray = true;
										}
									}

									if (expandsToArray)
									{
										if (CPlusPlusOptions.UseInitializerListForParams)
										{
											convertedArguments += "{ ";
										}
										else
										{
											convertedArguments += Keywords.New + " " + method.Parameters[i].TypeName + "[] {";
										}
										argumentsConverted = true;
									}
								}

								// ParseParameters sets RequiredParameterCount to the params
								// parameter's index, so this reads the params element type. Each
								// remaining argument is converted to it, and without packing they
								// are appended unwrapped before the loop ends.
								ConvertibleType paramsElementType = new ConvertibleType(method.Parameters[method.RequiredParameterCount].TypeName, method.Parameters[method.RequiredParameterCount].GenericArguments, "");
								for (int j = i; j < arguments.Length; j++)
								{
									if (j > i)
									{
										convertedArguments += ", ";
									}

									string paramsArgument = arguments[j].Trim();
									paramsElementType.TryConvertArgument(ref paramsArgument, false);
									convertedArguments += paramsArgument;
								}

								if (!expandsToArray)
								{
									break;
								}

								convertedArguments += " }";
								break;
							}

							// Ordinary arguments are converted to their parameter type, with the
							// call's prefix and generic arguments taken into account.
							ConvertibleType argumentConversion = method.Parameters[i].GetArgumentConversion(prefix, genericArguments);
							if (argumentConversion != null && argumentConversion.TryConvertArgument(ref argument, false))
							{
								argumentsConverted = true;
							}

							convertedArguments += argument;
						}

						if (argumentsConverted)
						{
							// Only the text between the call's parentheses is replaced, and only
							// when some conversion happened, which leaves the rest of the line
							// untouched.
							int closingParenthesisIndex = BracketFunctions.FindMatchingClosingBracket(text, posOfOpeningParenthesis, BracketType.Round);
							if (closingParenthesisIndex > -1)
							{
								StringFunctions.ReplaceAt(ref text, posOfOpeningParenthesis + 1, closingParenthesisIndex - posOfOpeningParenthesis - 1, convertedArguments);
							}
						}
					}
				}

				// For native C++ without the keep-as-fields option, property uses become accessor
				// calls or assignments. A prefix-less use of the property inside its own accessor
				// is left untouched.
				if (method.IsProperty && ConversionOptions.TargetNativeCPlusPlus && !CPlusPlusOptions.KeepPropertiesAsFields && posOfMethodName < text.Length && TextFunctions.StartsWith(text.Substring(posOfMethodName), name))
				{
					if (context.IsInsideProperty && prefix.Length == 0 && name == currentMemberName)
					{
						continue;
					}

					string propertyType = method.ReturnType.TypeName + method.ReturnType.TypeArguments + method.ReturnType.TypeSuffix;
					ArgumentConversion.ConvertPropertyAccess(ref text, context, name, ref callStart, ref posOfMethodName, ref callEnd, prefix, lines, ref lineOffset, context.Declarations, method.IsStatic, propertyType);
					PropertyConversion.ConvertPropertyAssignment(ref text, name, posOfMethodName, true, method.ReturnsPointer, ref callEnd);
				}

				// Members accessed statically get their name replaced by the qualified name from
				// StaticAccessNames; constructors are never qualified this way.
				if (!method.IsConstructor && method.IsAccessedStatically && posOfMethodName < text.Length && TextFunctions.StartsWith(text.Substring(posOfMethodName), name))
				{
					StringFunctions.ReplaceAt(ref text, posOfMethodName, name.Length, StaticAccessNames.GetQualifiedName(name));
				}

				if (startPosition > -1)
				{
					break;
				}
			}

			return numberOfMatches > 0;
		}

		/// <summary>
		/// Flags both methods when an earlier same-named method of the current class has an
		/// overlapping parameter-count range and differs in a parameter's converted type, pointer
		/// or reference kind. For example, an existing (int a, int b = 0) with count 2 and required
		/// 1 overlaps a new (string s) with count 1 and required 1. int and string then differ at
		/// index 0, so each records the other's type as conflicting.
		/// </summary>
		private static void MarkOverloadsNeedingConversion(MethodMetadata method, Dictionary<string, List<MethodMetadata>> methodsByClassName)
		{
			string key = ProjectInformation.CurrentClassFullName;
			if (method.Parameters != null && method.Parameters.Count > 0 && methodsByClassName.ContainsKey(key))
			{
				foreach (MethodMetadata existingMethod in methodsByClassName[key])
				{
					if (existingMethod.Parameters != null && existingMethod.Parameters.Count > 0)
					{
						bool parameterCountsOverlap = existingMethod.ParameterCount >= method.RequiredParameterCount && !(existingMethod.RequiredParameterCount > method.ParameterCount);
						if (parameterCountsOverlap && existingMethod.Name == method.Name)
						{
							for (int i = 0; i < method.Parameters.Count; i++)
							{
								if (i == existingMethod.Parameters.Count)
								{
									break;
								}

								ConvertibleType newType = method.Parameters[i].GetArgumentConversion();
								if (newType == null)
								{
									// A parameter with no argument conversion returns from the
									// whole method, so later existing methods in the list are not
									// compared at all.
									return;
								}

								ConvertibleType existingType = existingMethod.Parameters[i].GetArgumentConversion();
								if (existingType == null)
								{
									return;
								}

								if (newType.ConvertedTypeName != existingType.ConvertedTypeName)
								{
									existingMethod.NeedsArgumentConversion = true;
									method.NeedsArgumentConversion = true;
									existingMethod.Parameters[i].ConflictingTypeNames.Add(newType.ConvertedTypeName);
									method.Parameters[i].ConflictingTypeNames.Add(existingType.ConvertedTypeName);
								}

								if (newType.IsPointer != existingType.IsPointer)
								{
									existingMethod.NeedsArgumentConversion = true;
									method.NeedsArgumentConversion = true;
								}

								if (newType.IsReference != existingType.IsReference)
								{
									existingMethod.NeedsArgumentConversion = true;
									method.NeedsArgumentConversion = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Null when no class has fields or the current class has none; otherwise a list, possibly
		/// empty. Static fields, this, base and fields with an owner prefix get no statement. Array
		/// fields get "delete[]" only when initializer lists are not used for params, and
		/// pointer-typed fields get "delete".
		/// </summary>
		internal static List<string> FieldDeleteStatements
		{
			get
			{
				if (fieldsByClass.Count == 0)
				{
					return null;
				}

				string key = ProjectInformation.CurrentClassFullName;
				if (fieldsByClass.ContainsKey(key))
				{
					List<string> statements = new List<string>();
					foreach (VariableMetadata field in fieldsByClass[key])
					{
						if (!field.IsStatic && field.Name != Keywords.This && field.Name != Keywords.Base && field.OwnerPrefix.Length == 0)
						{
							if (field.Type.IsArray)
							{
								if (!CPlusPlusOptions.UseInitializerListForParams)
								{
									statements.Add("delete[] " + field.Name + ";");
								}
							}
							else if (ConversionHelper.GetPointerDeclarationType(field.Type.TypeName, false).Length > 0)
							{
								statements.Add("delete " + field.Name + ";");
							}
						}
					}
					return statements;
				}

				return null;
			}
		}

		/// <summary>
		/// Each current-class field whose name occurs outside quotes is converted at class scope;
		/// the quick text check avoids a full search for absent names.
		/// </summary>
		internal static void ConvertClassFieldAccesses(ref string text, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, ConversionContext context)
		{
			if (fieldsByClass.Count == 0)
			{
				return;
			}

			List<VariableMetadata> fields;
			if (fieldsByClass.TryGetValue(ProjectInformation.CurrentClassFullName, out fields))
			{
				foreach (VariableMetadata field in fields)
				{
					if (StringFunctions.IndexOfOutsideQuotes(text, field.Name, 0, false, true, false) > -1)
					{
						ConvertVariableAccesses(ref text, field, MemberScope.ClassLevel, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, context, -1);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same nested-class rule as ConvertOuterClassMethodCalls. Static outer fields are
		/// searched under the outer class name, and private or protected instance fields with
		/// global scope; public instance fields are skipped.
		/// </summary>
		internal static void ConvertOuterClassFieldAccesses(ref string text, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, ConversionContext context)
		{
			if (fieldsByClass.Count == 0)
			{
				return;
			}

			string currentClass = ProjectInformation.CurrentClassFullName;
			if (currentClass.Contains(".") && ProjectInformation.CurrentNestedClassPath.Contains("."))
			{
				int indexOfLastDot = currentClass.LastIndexOf('.');
				string outerClass = currentClass.Substring(0, indexOfLastDot);

				List<VariableMetadata> fields;
				if (fieldsByClass.TryGetValue(outerClass, out fields))
				{
					foreach (VariableMetadata field in fields)
					{
						if (field.IsStatic)
						{
							if (StringFunctions.IndexOfOutsideQuotes(text, field.Name, 0, false, true, false) > -1)
							{
								ConvertVariableAccesses(ref text, field, MemberScope.ClassLevel, outerClass, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, context, -1);
							}
						}
						else if (field.IsPrivate || field.IsProtected)
						{
							if (StringFunctions.IndexOfOutsideQuotes(text, field.Name, 0, false, true, false) > -1)
							{
								ConvertVariableAccesses(ref text, field, MemberScope.Global, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, context, -1);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A local is converted only if its name is a whole word in text and also occurs in
		/// searchText, which lets callers limit the pass to part of the statement.
		/// </summary>
		internal static void ConvertLocalVariableAccesses(ref string text, string searchText, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, ConversionContext context)
		{
			foreach (VariableMetadata variable in localVariables)
			{
				if (StringFunctions.IndexOfWholeWord(text, variable.Name, 0, false, true, false) != -1 && TextFunctions.IndexOf(searchText, variable.Name) != -1)
				{
					ConvertVariableAccesses(ref text, variable, MemberScope.Local, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, context, -1);
				}
			}
		}

		/// <summary>
		/// Uses the same dot scan as the qualified method calls: it skips "this." and "base.",
		/// stops at a trailing dot, and the first field converted for a member ends the search for
		/// that member.
		/// </summary>
		internal static void ConvertGlobalFieldAccesses(ref string text, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, ConversionContext context)
		{
			if (fieldsByName.Count == 0)
			{
				return;
			}

			bool noQuotes = text.IndexOf('"') == -1;
			int posOfDot = -1;
			while ((posOfDot = StringFunctions.IndexOfOutsideQuotes(text, '.', posOfDot + 1, noQuotes)) > -1)
			{
				if (posOfDot == text.Length - 1)
				{
					return;
				}

				int indexAfterDot = posOfDot + 1;
				string memberName = MiscFunctions.GetLeadingIdentifier(text.Substring(indexAfterDot));
				if (memberName.Length != 0 && !StringFunctions.EndsWith(text.Substring(0, posOfDot), Keywords.This, false, true) && !StringFunctions.EndsWith(text.Substring(0, posOfDot), Keywords.Base, false, true))
				{
					List<VariableMetadata> fields;
					if (fieldsByName.TryGetValue(memberName, out fields))
					{
						foreach (VariableMetadata field in fields)
						{
							if (field.QualifiedName.Length > 0 && ConvertVariableAccesses(ref text, field, MemberScope.Global, className, isStaticContext, currentMemberName, lines, lineIndex, ref lineOffset, context, indexAfterDot))
							{
								break;
							}
						}
					}
					posOfDot += memberName.Length - 1;
				}
			}
		}

		/// <summary>
		/// Converts each access of one variable through its type's ConvertMemberAccess and
		/// qualifies statically accessed names. With startPosition set, only the first access from
		/// there is handled. Returns whether any access was found.
		/// </summary>
		private static bool ConvertVariableAccesses(ref string text, VariableMetadata variable, MemberScope scope, string className, bool isStaticContext, string currentMemberName, List<string> lines, int lineIndex, ref int lineOffset, ConversionContext context, int startPosition = -1)
		{
			int numberOfMatches = 0;

			int posOfVariableName;
			if (startPosition > -1)
			{
				posOfVariableName = startPosition - 1;
			}
			else
			{
				posOfVariableName = -1;
			}

			string prefix;
			int accessStart;
			int accessEnd;
			while ((posOfVariableName = MemberAccessFinder.FindMemberAccess(text, variable.Name, scope, posOfVariableName, variable.IsStatic, variable.ClassName, variable.HasTypeArguments, variable.OwnerPrefix, out prefix, className, out accessStart, out accessEnd, isStaticContext, CodeOrigin.UserCode)) > -1)
			{
				numberOfMatches++;

				int accessStartBefore = accessStart;
				variable.Type.ConvertMemberAccess(ref text, prefix, ref accessStart, ref accessEnd, "", lines, lineIndex, ref lineOffset, context.Declarations, context);
				// Keeps posOfVariableName aligned with text inserted or removed before the access,
				// as in ConvertMethodCalls.
				posOfVariableName += accessStart - accessStartBefore;

				if (variable.IsAccessedStatically && posOfVariableName < text.Length && TextFunctions.StartsWith(text.Substring(posOfVariableName), variable.Name))
				{
					StringFunctions.ReplaceAt(ref text, posOfVariableName, variable.Name.Length, StaticAccessNames.GetQualifiedName(variable.Name));
				}

				if (startPosition > -1)
				{
					break;
				}
			}

			// variables of delegate type are invoked like methods:
			if (variable.DelegateMethod != null)
			{
				// The explicit ".Invoke" form is converted before the bare name. No lines and a
				// null precedingStatements are passed, so 'out' declarations in these calls are
				// not moved in front of the statement.
				int unusedLineOffset = -1;
				ConvertMethodCalls(ref text, variable.DelegateMethod, variable.Name + ".Invoke", scope, className, isStaticContext, currentMemberName, null, -1, ref unusedLineOffset, null, context, -1);
				ConvertMethodCalls(ref text, variable.DelegateMethod, variable.Name, scope, className, isStaticContext, currentMemberName, null, -1, ref unusedLineOffset, null, context, -1);
			}

			return numberOfMatches > 0;
		}

		internal static string GetMethodClassName(string name)
		{
			return MetadataLookup.GetMethodClassName(name, methodsByClass, methodsByName);
		}

		internal static string GetMethodReturnTypeName(string name)
		{
			return MetadataLookup.GetMethodReturnTypeName(name, methodsByClass, methodsByName);
		}

		internal static bool TryGetVariableTypeParts(string name, out string typeName, out string typeArguments, out string typeSuffix)
		{
			// The plain and Original variants differ in which stored type they read. AddVariable
			// keeps the converted type and originalTypeName, and AddMethod keeps the converted
			// return type and returnTypeName.
			return MetadataLookup.TryGetVariableTypeParts(name, out typeName, out typeArguments, out typeSuffix, localVariables, fieldsByClass, fieldsByName);
		}

		internal static bool TryGetMethodReturnTypeParts(string name, out string typeName, out string typeArguments, out string typeSuffix)
		{
			return MetadataLookup.TryGetMethodReturnTypeParts(name, out typeName, out typeArguments, out typeSuffix, methodsByClass, methodsByName);
		}

		internal static bool TryGetVariableOriginalTypeParts(string name, out string typeName, out string typeArguments, out string typeSuffix)
		{
			return MetadataLookup.TryGetVariableOriginalTypeParts(name, out typeName, out typeArguments, out typeSuffix, localVariables, fieldsByClass, fieldsByName);
		}

		internal static bool TryGetMethodOriginalReturnTypeParts(string name, out string typeName, out string typeArguments, out string typeSuffix)
		{
			return MetadataLookup.TryGetMethodOriginalReturnTypeParts(name, out typeName, out typeArguments, out typeSuffix, methodsByClass, methodsByName);
		}

		internal static string GetVariableTypeName(string name, int genericParameterIndex)
		{
			return MetadataLookup.GetVariableTypeName(name, localVariables, fieldsByClass, fieldsByName, methodsByClass, methodsByName, genericParameterIndex);
		}

		internal static string GetMemberTypeName(string name, int genericParameterIndex)
		{
			return MetadataLookup.GetMemberTypeName(name, localVariables, fieldsByClass, fieldsByName, methodsByClass, methodsByName, genericParameterIndex);
		}

		internal static string GetVariableClassName(string name)
		{
			return MetadataLookup.GetVariableClassName(name, localVariables, fieldsByClass, fieldsByName);
		}

		internal static bool IsVariable(string name)
		{
			return MetadataLookup.IsVariable(name, localVariables, fieldsByClass, fieldsByName);
		}

		internal static bool IsMetadataForLocalVariablesStored(string key)
		{
			// Both stored-metadata calls pass the live local list to StoredMetadata under the
			// given key.
			return StoredMetadata.IsStored(key, localVariables);
		}

		internal static void StoreMetadataForLocalVariables(string key, List<VariableMetadata> variables)
		{
			StoredMetadata.Store(key, localVariables, variables);
		}

		/// <summary>
		/// Adds a method read from class member metadata. A return or parameter type that is a
		/// generic parameter is replaced by the current generic argument; when the argument is
		/// known, the return type is no longer marked external. The required count equals the
		/// parameter count, and the method is never marked private in its metadata.
		/// </summary>
		internal static void AddClassMethod(ClassMember member, string className, bool isExternal)
		{
			string returnTypeName;
			string returnTypeArguments;
			string returnTypeSuffix;
			if (member.IsNonVoidMethod)
			{
				if (member.ReturnTypeReference.GenericParameterIndex > -1)
				{
					string genericArgument = ProjectInformation.GetGenericArgumentName(member.ReturnTypeReference.GenericParameterIndex);
					if (genericArgument.Length > 0)
					{
						TypeNameFunctions.SplitTypeName(genericArgument, out returnTypeName, out returnTypeArguments, out returnTypeSuffix);
						isExternal = false;
					}
					else
					{
						returnTypeName = member.ReturnType.TypeName;
						returnTypeArguments = "";
						returnTypeSuffix = "";
					}
				}
				else
				{
					returnTypeName = member.ReturnType.TypeName;
					returnTypeArguments = member.ReturnType.TypeArguments;
					returnTypeSuffix = member.ReturnType.TypeSuffix;
				}
			}
			else
			{
				returnTypeName = "";
				returnTypeArguments = "";
				returnTypeSuffix = "";
			}

			List<ParameterMetadata> parameters;
			if (member.Parameters == null)
			{
				parameters = null;
			}
			else
			{
				parameters = new List<ParameterMetadata>();
				foreach (ParameterMetadata memberParameter in member.Parameters)
				{
					// Each parameter is taken through Copy before ChangeType, and a generic
					// parameter without a known argument keeps its type.
					ParameterMetadata parameter = memberParameter.Copy;
					if (parameter.TypeReference.GenericParameterIndex > -1)
					{
						string genericArgument = ProjectInformation.GetGenericArgumentName(parameter.TypeReference.GenericParameterIndex);
						if (genericArgument.Length > 0)
						{
							string typeName;
							string typeArguments;
							string typeSuffix;
							TypeNameFunctions.SplitTypeName(genericArgument, out typeName, out typeArguments, out typeSuffix);
							parameter.ChangeType(typeName, typeArguments, typeSuffix);
						}
					}
					parameters.Add(parameter);
				}
			}

			MethodMetadata method = new MethodMetadata(member.Name, className, false, member.IsProtected, returnTypeName, returnTypeArguments, returnTypeSuffix, member.IsNonVoidMethod, false, false, false, member.IsStatic, false, false, member.ParameterCount, member.ParameterCount, parameters, false, isExternal, returnTypeName, new TypeNameInfo(), false, SpecialMemberKind.None);

			string key = ProjectInformation.CurrentClassFullName;
			if (!methodsByClass.ContainsKey(key))
			{
				methodsByClass.Add(key, new List<MethodMetadata>());
			}
			methodsByClass[key].Add(method);

			// Private members are kept out of methodsByName by their modifiers, even though the
			// metadata itself is not flagged private.
			if (!method.IsProtected && !ModifierFunctions.IsPrivate(member.Modifiers))
			{
				DictionaryFunctions.AddToList<MethodMetadata>(methodsByName, method, member.Name);
			}

			List<StaticMemberInfo> staticMembers;
			// Non-private static methods are also listed for classes registered in
			// StaticClassRegistry, with their arity, generic count and whether they return an
			// array.
			if (member.IsStatic && !ModifierFunctions.IsPrivate(member.Modifiers) && StaticClassRegistry.TryGetMembers(className, out staticMembers))
			{
				staticMembers.Add(new StaticMemberInfo(member.Name, false, false, member.IsNonVoidMethod, (member.ParameterCount > 0), member.ParameterCount, member.GenericParameterCount, false, member.IsNonVoidMethod ? member.ReturnType.IsArray : false));
			}
		}

		/// <summary>
		/// Handles the same generic-parameter resolution as AddClassMethod. The property is stored
		/// as a method entry with no parameters and the member's getter and setter flags.
		/// </summary>
		internal static void AddClassProperty(ClassMember member, string className, bool isExternal)
		{
			string typeName;
			string typeArguments;
			string typeSuffix;
			if (member.ReturnTypeReference.GenericParameterIndex > -1)
			{
				string genericArgument = ProjectInformation.GetGenericArgumentName(member.ReturnTypeReference.GenericParameterIndex);
				if (genericArgument.Length > 0)
				{
					TypeNameFunctions.SplitTypeName(genericArgument, out typeName, out typeArguments, out typeSuffix);
					isExternal = false;
				}
				else
				{
					typeName = member.ReturnType.TypeName;
					typeArguments = "";
					typeSuffix = "";
				}
			}
			else
			{
				typeName = member.ReturnType.TypeName;
				typeArguments = member.ReturnType.TypeArguments;
				typeSuffix = member.ReturnType.TypeSuffix;
			}

			MethodMetadata property = new MethodMetadata(member.Name, className, false, member.IsProtected, typeName, typeArguments, typeSuffix, false, true, member.HasGetter, member.HasSetter, member.IsStatic, false, false, 0, 0, null, false, isExternal, typeName, new TypeNameInfo(), false, SpecialMemberKind.None);

			string key = ProjectInformation.CurrentClassFullName;
			if (!methodsByClass.ContainsKey(key))
			{
				methodsByClass.Add(key, new List<MethodMetadata>());
			}
			methodsByClass[key].Add(property);

			if (!property.IsProtected && !ModifierFunctions.IsPrivate(member.Modifiers))
			{
				DictionaryFunctions.AddToList<MethodMetadata>(methodsByName, property, member.Name);
			}

			List<StaticMemberInfo> staticMembers;
			if (member.IsStatic && !ModifierFunctions.IsPrivate(member.Modifiers) && StaticClassRegistry.TryGetMembers(className, out staticMembers))
			{
				staticMembers.Add(new StaticMemberInfo(member.Name, false, true, false, false, 0, 0, false, member.ReturnType.IsArray));
			}
		}

		/// <summary>
		/// Resolves a generic field type like AddClassMethod does, then stores the field through
		/// AddVariable with the converted type and the source spelling. It is filed under the
		/// current class's key, and in fieldsByName unless protected.
		/// </summary>
		internal static void AddClassField(ClassMember member, string className, bool isExternal)
		{
			string typeName;
			string typeArguments;
			string typeSuffix;
			if (member.ReturnTypeReference.GenericParameterIndex > -1)
			{
				string genericArgument = ProjectInformation.GetGenericArgumentName(member.ReturnTypeReference.GenericParameterIndex);
				if (genericArgument.Length > 0)
				{
					TypeNameFunctions.SplitTypeName(genericArgument, out typeName, out typeArguments, out typeSuffix);
					isExternal = false;
				}
				else
				{
					typeName = member.ReturnType.TypeName;
					typeArguments = "";
					typeSuffix = "";
				}
			}
			else
			{
				typeName = member.ReturnType.TypeName;
				typeArguments = member.ReturnType.TypeArguments;
				typeSuffix = member.ReturnType.TypeSuffix;
			}

			string convertedTypeName = TypeNameConversion.ConvertTypeName(typeName);
			AddVariable(member.Name, true, false, className, convertedTypeName, false, 0, false, member.IsStatic, false, typeArguments, typeSuffix, false, false, false, false, member.IsProtected, isExternal, typeName);

			List<StaticMemberInfo> staticMembers;
			// Unlike methods and properties, static fields are added to the static registry
			// without a private check.
			if (member.IsStatic && StaticClassRegistry.TryGetMembers(className, out staticMembers))
			{
				staticMembers.Add(new StaticMemberInfo(member.Name, true, false, false, false, 0, 0, false, member.ReturnType.IsArray));
			}
		}

		/// <summary>
		/// The event's class name is the current class's full name. Its metadata is never static,
		/// private or protected, and only the modifiers decide whether it also joins globalEvents.
		/// </summary>
		internal static void AddClassEvent(EventMember member, string className)
		{
			string key = ProjectInformation.CurrentClassFullName;
			EventMetadata item = new EventMetadata(member.Name, key, false, member.DelegateTypeName, member.GenericArguments, false, false);
			if (!eventsByClass.ContainsKey(key))
			{
				eventsByClass.Add(key, new List<EventMetadata>());
			}
			eventsByClass[key].Add(item);

			if (!ModifierFunctions.IsPrivate(member.Modifiers))
			{
				globalEvents.Add(item);
			}
		}

		internal static void ApplyStoredMetadata(ref string text)
		{
			// Replacements stored for the current class are applied before the global ones.
			string key = ProjectInformation.CurrentClassFullName;
			if (StoredMetadata.ByClass.ContainsKey(key))
			{
				MetadataReplacements.Apply(ref text, StoredMetadata.ByClass[key]);
			}
			MetadataReplacements.Apply(ref text, StoredMetadata.Global);
		}

		internal static bool CurrentClassHasInstanceConstructor
		{
			get
			{
				// True only if ProcessMethodHeader saw an instance constructor or the setter ran
				// for the current class.
				if (classesWithInstanceConstructor.Contains(ProjectInformation.CurrentClassFullName))
				{
					return true;
				}
				return false;
			}
			set
			{
				// Any assignment adds the current class to the set; the assigned value is not
				// read, and nothing here removes an entry.
				string key = ProjectInformation.CurrentClassFullName;
				if (!classesWithInstanceConstructor.Contains(key))
				{
					classesWithInstanceConstructor.Add(key);
				}
			}
		}

		internal static bool IsKnownName(string name)
		{
			// Includes stored metadata along with locals and fields; methods are not passed.
			return MetadataLookup.IsKnownName(name, localVariables, fieldsByClass, fieldsByName, StoredMetadata.ByClass, StoredMetadata.Global);
		}

		internal static List<MethodMetadata> GetInterfaceMethods(string name, int genericParameterCount)
		{
			DeclaredTypeInfo typeInfo;
			// Returns the live list held in methodsByClass under the interface's full name, not a
			// copy. It is non-null only when methods were stored while that interface was the
			// current class.
			if (MetadataLookup.TryGetTypeDeclaration(name, genericParameterCount, out typeInfo) && typeInfo.Kind == DeclaredTypeKind.InterfaceType && methodsByClass.ContainsKey(typeInfo.FullName))
			{
				return methodsByClass[typeInfo.FullName];
			}
			return null;
		}

		internal static bool IsConstLocalVariable(string name)
		{
			// The first local with the name decides; a missing name gives false.
			foreach (VariableMetadata variable in localVariables)
			{
				if (variable.Name == name)
				{
					return variable.IsConst;
				}
			}
			return false;
		}

		internal static bool TryGetFieldKind(string name, out SpecialMemberKind kind)
		{
			// Field kinds come from fieldsByClass and method kinds from methodsByClass only.
			return MetadataLookup.TryGetFieldKind(name, fieldsByClass, out kind);
		}

		internal static bool TryGetMethodKind(string methodName, out SpecialMemberKind kind)
		{
			return MetadataLookup.TryGetMethodKind(methodName, methodsByClass, out kind);
		}

		internal static void SetLocalVariableKind(string name, SpecialMemberKind kind)
		{
		}

		internal static VariableMetadata GetVariable(string name)
		{
			return MetadataLookup.GetVariable(name, localVariables, fieldsByClass, fieldsByName);
		}

		internal static void AddDeclaredName(string name)
		{
			// Names are appended per current class without a duplicate check; IsDeclaredName reads
			// only the current class's list.
			string key = ProjectInformation.CurrentClassFullName;
			if (!declaredNamesByClass.ContainsKey(key))
			{
				declaredNamesByClass.Add(key, new List<string>());
			}
			declaredNamesByClass[key].Add(name);
		}

		internal static bool IsDeclaredName(string name)
		{
			string key = ProjectInformation.CurrentClassFullName;
			if (declaredNamesByClass.ContainsKey(key) && declaredNamesByClass[key].Contains(name))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Interfaces by bare name; one name can hold several entries, which FindInterface tells
		/// apart by generic parameter count.
		/// </summary>
		private static Dictionary<string, List<InterfaceMetadata>> interfaces = new Dictionary<string, List<InterfaceMetadata>>();
		/// <summary>
		/// Locals of the member being converted, in declaration order; trimmed by scope depth and
		/// emptied only by ClearLocalVariables.
		/// </summary>
		private static List<VariableMetadata> localVariables = new List<VariableMetadata>();
		/// <summary>
		/// Fields per class full name, private ones included.
		/// </summary>
		private static Dictionary<string, List<VariableMetadata>> fieldsByClass = new Dictionary<string, List<VariableMetadata>>();
		/// <summary>
		/// Public and internal fields and static class references by bare name, across all classes,
		/// for dotted accesses.
		/// </summary>
		private static Dictionary<string, List<VariableMetadata>> fieldsByName = new Dictionary<string, List<VariableMetadata>>();
		/// <summary>
		/// Methods, properties and constructors per class full name, including private ones.
		/// </summary>
		private static Dictionary<string, List<MethodMetadata>> methodsByClass = new Dictionary<string, List<MethodMetadata>>();
		/// <summary>
		/// Methods indexed by bare name that are neither private nor protected, used for
		/// constructor, base and dotted call lookups.
		/// </summary>
		private static Dictionary<string, List<MethodMetadata>> methodsByName = new Dictionary<string, List<MethodMetadata>>();
		/// <summary>
		/// Extension methods by name, with ClassName set to the receiver type.
		/// </summary>
		private static Dictionary<string, List<MethodMetadata>> extensionMethodsByName = new Dictionary<string, List<MethodMetadata>>();
		/// <summary>
		/// Events per class full name, including private ones.
		/// </summary>
		private static Dictionary<string, List<EventMetadata>> eventsByClass = new Dictionary<string, List<EventMetadata>>();
		/// <summary>
		/// Non-private events from every class, matched with global scope.
		/// </summary>
		private static List<EventMetadata> globalEvents = new List<EventMetadata>();
		/// <summary>
		/// Full names of classes where an instance constructor was seen or set.
		/// </summary>
		private static HashSet<string> classesWithInstanceConstructor = new HashSet<string>();
		/// <summary>
		/// Names recorded per class full name by AddDeclaredName.
		/// </summary>
		private static Dictionary<string, List<string>> declaredNamesByClass = new Dictionary<string, List<string>>();
	}
}

using System;
using System.Collections.Generic;
using System.Text;

internal static class _g1787
{
	#region Methods

	#region ConvertOriginalCSharpToCPlusPlus Methods

	#region Field Methods

	/// <summary>
	/// Converts one field declaration line in place. The line is parsed with _g1779._g1784 and
	/// rebuilt from its leading whitespace as modifiers, type and declarators. For each declarator
	/// the code decides whether the initializer stays inline, moves into a constructor through
	/// fieldInitializers (member fields only), or moves into staticDefinition (statics when
	/// separateStaticDefinitions is set). Names are then registered in _g2157. If parsing fails,
	/// only the volatile removal and the modifier normalization below have been applied to code.
	/// </summary>
	internal static void _g1788(ref string code, string enclosingTypeName, bool isMemberField, bool separateStaticDefinitions, _g1219 fieldInitializers, out string staticDefinition)
	{
		// Stays empty unless a static field in separate-definition mode produces an out-of-class
		// definition below.
		staticDefinition = "";

		// Only the first occurrence of "volatile " is cut out. A note is passed to _g998._g1019
		// because the keyword has no counterpart in the output and would otherwise vanish
		// silently.
		int volatileIndex = _g1318.Copyright_LorriVik_g1355(code, "volatile ", 0, false, true);
		if (volatileIndex > -1)
		{
			code = code.Remove(volatileIndex, "volatile ".Length);
			_g998._g1019(_g997.NoEquivalentToVolatileVariables);
		}

		// Modifiers are normalized before parsing so the parser sees the adjusted modifier words.
		// With addAccessModifier set, the helper prepends a modifier word when _g416 finds none on
		// the line. _g1811 then applies its keyword replacements.
		Copyright_LorriVik_g1810(ref code, false, false, true);
		_g1811(ref code);

		bool classFieldInitializationReported = false;

		string previousExpressions;
		string originalType;
		string type;
		string arraySizes;
		List<string> names;
		bool hasInitializerFlag;
		List<string> values;
		bool isPointer;
		string extraTypeArguments;
		string typeArguments;
		bool isConst;
		bool isImplicitlyTyped;
		// On success, names and values are parallel lists: values[i] is the initializer text for
		// names[i], starting with its '=', or empty when there is none (compare the '=' checks and
		// the "name value" assignments built further down). arraySizes is non-empty for array
		// fields.
		if (_g1779._g1784(code, true, out previousExpressions, out originalType, out type, out arraySizes, out names, out hasInitializerFlag, out values, out isPointer, out extraTypeArguments, out typeArguments, out isConst, out isImplicitlyTyped))
		{
			// Remembered so the terminating semicolon can be restored at the end if no branch
			// appended one.
			bool semicolonExists = _g1308._g1311(code, ';');

			string equivalentType;
			// dynamic has no converted form. A note is raised, and the empty equivalentType means
			// no pointer or handle suffix is derived from it.
			if (type == "dynamic")
			{
				_g998._g1019(_g997.DynamicKeyword);
				equivalentType = "";
			}
			else
			{
				// equivalentType is the suffix _g166 chooses for the type. It is later placed
				// between type and name, and it also steers the wrapper branch.
				equivalentType = _g166.Copyright_LorriVik_g210(type, false);
			}

			// From here the line is rebuilt from scratch: only its leading prefix (the same helper
			// fills the whitespace variables elsewhere) is kept, and modifiers, type and
			// declarators are appended in that order.
			code = _g1318.Copyright_LorriVik_g1325(code);

			// Text the parser separated from the declaration is put back first. The const and
			// static searches right below look only at this text.
			if (previousExpressions.Length > 0)
			{
				code += previousExpressions + " ";
			}

			// Both searches run over the prefix and previousExpressions only, so they detect
			// modifier words written in the source. They do not see the words appended for a C#
			// const below; that is why the last const branch sets both flags by hand.
			bool constFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2009, 0, false, true) > -1;
			bool staticFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2036, 0, false, true) > -1;

			bool isStaticConstant = false;

			// A C# const takes one of three forms. With _g256._g287 and a non-string type, it gets
			// a static word followed by another keyword. In CLI mode it gets a single keyword.
			// Otherwise it gets the static and const words, and constFound/staticFound are forced
			// true so the rest of the method treats it exactly like a written static const.
			if (isConst)
			{
				// isStaticConstant later makes the initializer stay inline, with no constructor or
				// static-definition handling.
				if (_g256._g287 && _g1573._g1611(type) != _g1569.String)
				{
					code += Copyright_LorriVik_g1975._g2036 + " " + Copyright_LorriVik_g1975._g1986 + " ";
					isStaticConstant = true;
				}
				else if (_g313._g322)
				{
					code += Copyright_LorriVik_g1975._g2014 + " ";
					isStaticConstant = true;
				}
				else
				{
					code += Copyright_LorriVik_g1975._g2036 + " " + Copyright_LorriVik_g1975._g2009 + " ";
					constFound = true;
					staticFound = true;
				}
			}

			// A plain object field used only for locking becomes a mutex.

			if (_g313.Copyright_LorriVik_g320 && !isMemberField && arraySizes.Length == 0 && extraTypeArguments.Length == 0 && _g256._g257 != _g252.None && _g1573._g1611(type) == _g1569.Object && names.Count == 1 && _g2157._g2189(names[0]))
			{
				// This branch applies only in native mode, with a lock style chosen in
				// _g256._g257, to a single non-member object field without array sizes or extra
				// type arguments that _g2157._g2189 accepts. The declaration is replaced by a
				// mutex of the selected library, keeping a static word if one was found. The
				// initializer is dropped, and the method returns before the name is registered
				// through _g2157._g2158.
				string whitespace = _g416.Copyright_LorriVik_g435(code);

				if (_g256._g257 == _g252.BoostScopedLock)
				{
					code = _g1318.Copyright_LorriVik_g1325(code) +
						(whitespace.Length > 0 ? whitespace + " " : "") + (staticFound ? Copyright_LorriVik_g1975._g2036 + " " : "") + "boost::mutex " + names[0] + ";";
					return;
				}

				if (_g256._g257 == _g252.StdLockGuard)
				{
					code = _g1318.Copyright_LorriVik_g1325(code) +
						(whitespace.Length > 0 ? whitespace + " " : "") + (staticFound ? Copyright_LorriVik_g1975._g2036 + " " : "") + "std::mutex " + names[0] + ";";
					return;
				}
			}

			// arrayConverted records that the array was emitted as a plain pointer type; the
			// declarator loop and the registration both depend on it. isGenericWrapper records
			// that the type was wrapped in _g256._g311<...>, after which each name needs only a
			// leading space.
			bool arrayConverted = false;
			bool isGenericWrapper = false;

			// Array fields in native mode, unless the _g256 option tested here is set, become
			// pointers through AppendArrayPointerType. That call also rewrites a brace initializer
			// and replaces equivalentType with a run of '*'. Otherwise _g166._g214 builds the
			// managed array type text.
			if (arraySizes.Length > 0)
			{
				if (_g313.Copyright_LorriVik_g320 && !_g256.Copyright_LorriVik_g300)
				{
					string firstValue = values[0];
					arrayConverted = true;
					// Only the first declarator's initializer is passed through and written back.
					// suppressNote is true, so no ArrayConvertedToPointer note is raised from the
					// field path.
					AppendArrayPointerType(ref code, arraySizes, type, typeArguments, ref firstValue, ref equivalentType, true);
					values[0] = firstValue;
				}
				else
				{
					code += _g166._g214(type, arraySizes, typeArguments, equivalentType);
				}
			}
			else if (_g256._g309(equivalentType))
			{
				// When _g256._g309 accepts the suffix, the type is wrapped as _g256._g311<Type>,
				// with dots turned into '::' and the type arguments kept inside the angle
				// brackets.
				code += _g256._g311 + "<" + type.Replace(".", "::") + typeArguments + ">";
				isGenericWrapper = true;
			}
			else
			{
				// For plain types, dots become '::' and _g166._g248 supplies the text written
				// after the name for the type arguments. For example, System.Text.StringBuilder
				// becomes System::Text::StringBuilder followed by that text.
				string typeSuffix = _g166._g248(type, typeArguments);
				code += type.Replace(".", "::") + typeSuffix;
			}

			// resetToNullptr covers static const, non-pointer fields whose type _g1086._g1101
			// accepts. Such fields keep their initializer inline and, when they have none, may
			// receive a default value.
			bool resetToNullptr = staticFound && constFound && !isPointer && _g1086._g1101(type);

			// Declarators are appended one at a time. Commas go between them; a semicolon is added
			// only in specific branches, with a final check after the loop.
			for (int index = 0; index < names.Count; index++)
			{
				// Each name is preceded by a suffix chosen by case. Unconverted arrays get the '^'
				// marker through _g166._g209. Wrapped types get just a space. Names for which
				// _g166._g219 asks for a reference get '%' and possibly a replacement initializer.
				// All others get the type's own suffix.
				if (arraySizes.Length > 0 && !arrayConverted)
				{
					code += _g166._g209("^") + names[index];
				}
				else if (isGenericWrapper)
				{
					code += " " + names[index];
				}
				else if (_g166._g219(names[index], type, typeArguments, arraySizes, values[index], out string reference, null, -1))
				{
					// A non-empty reference text from _g166._g219 replaces this declarator's
					// initializer.
					if (reference.Length > 0)
					{
						values[index] = reference;
					}

					code += _g166._g209("%") + names[index];
				}
				else
				{
					code += _g166._g209(equivalentType) + names[index];
				}

				// This is the declarator without an initializer. A default is written inline only
				// for the resetToNullptr case or, when the _g256 option tested here is on, for
				// fields that are neither static nor const.
				if (values[index].Length == 0)
				{
					if (resetToNullptr || (_g256.Copyright_LorriVik_g290 && !staticFound && !constFound))
					{
						// A default is used only when the type has no suffix, is not an array and
						// passes _g166._g183. _g1824._g1847 supplies the value; an empty result
						// leaves the field uninitialized. The semicolon is added only after the
						// last name.
						if (equivalentType.Length == 0 && arraySizes.Length == 0 && _g166._g183(type))
						{
							string defaultValue = _g1824._g1847(type, typeArguments);
							if (defaultValue.Length > 0)
							{
								code += " = " + defaultValue;

								if (index == names.Count - 1)
								{
									code += ";";
								}
							}
						}
					}
					else if (_g313.Copyright_LorriVik_g320)
					{
						// In native mode, a static field without an initializer receives an
						// out-of-class definition only when separateStaticDefinitions is set.
						// Otherwise nothing extra is produced.
						if (staticFound)
						{
							if (separateStaticDefinitions)
							{
								// The definition copies the whole declaration built so far, so
								// with several declarators it contains every name up to this one.
								// With a usable default it ends in " = value;", otherwise it only
								// gets a closing semicolon. _g166._g232 then adapts the text for
								// this name and the enclosing type.
								string defaultValue = _g1824._g1847(type, typeArguments);

								if (defaultValue.Length > 0 && equivalentType.Length == 0 && arraySizes.Length == 0 && _g166._g183(type))
								{
									// TrimStart with an empty char array strips whitespace, so the
									// definition carries no indentation. TrimEnd(';') removes a
									// semicolon before " = " is appended.
									staticDefinition = code.TrimStart(new char[] { }).TrimEnd(new char[] { ';' }) + " = " + defaultValue + ";";
								}
								else
								{
									staticDefinition = code.TrimStart(new char[] { }) + (_g1308._g1311(code, ';') ? "" : ";");
								}

								_g166._g232(ref staticDefinition, names[index], enclosingTypeName);
							}
						}
						else if (isMemberField && !constFound && equivalentType.Length == 0 && arraySizes.Length == 0)
						{
							// Initializes the field in the constructor.

							string defaultValue = _g1824._g1847(type, typeArguments);

							// Only when _g1824._g1847 yields a value is "name = value;" handed to
							// _g166._g196, together with fieldInitializers. The declaration itself
							// stays without an initializer.
							if (defaultValue.Length > 0)
							{
								_g166._g196(names[index], names[index] + " = " + defaultValue + ";", constFound, originalType, extraTypeArguments, arraySizes, fieldInitializers);
							}
						}
					}
				}
				else
				{
					// This is the declarator with an initializer. In native mode, creations of
					// plain Object are replaced first: by a constant when _g256._g282 is set,
					// otherwise by 0.
					if (_g313.Copyright_LorriVik_g320)
					{
						if (_g256._g282)
						{
							values[index] = values[index].Replace("new Object()", Copyright_LorriVik_g1975._g2019);
							values[index] = values[index].Replace("new System.Object()", Copyright_LorriVik_g1975._g2019);
						}
						else
						{
							values[index] = values[index].Replace("new Object()", "0");
							values[index] = values[index].Replace("new System.Object()", "0");
						}
					}

					// The branches below decide whether the initializer stays on the declaration
					// (static constants, resetToNullptr cases, option-driven instance fields,
					// const scalars) or moves to a constructor or a static definition.
					if (isStaticConstant)
					{
						code += values[index];
					}
					else if (resetToNullptr || _g256.Copyright_LorriVik_g290 && !staticFound && !isConst)
					{
						code += values[index];
					}
					else if (_g313.Copyright_LorriVik_g320)
					{
						// Const scalars accepted by _g1086._g1101 keep their value inline.
						if ((isConst || (constFound && staticFound)) && _g1086._g1101(type))
						{
							code += values[index];
						}
						else if (enclosingTypeName.Length > 0 && !staticFound && !isConst)
						{
							// For instance fields inside a type, the declaration is closed after
							// the last name. For member fields, "name = value" is handed to
							// _g166._g196 for constructor initialization. The initializer is not
							// written inline in either case.
							if (index == names.Count - 1)
							{
								code += ";";
							}

							if (isMemberField)
							{
								_g166._g196(names[index], names[index] + " " + values[index].Trim(), constFound, originalType, extraTypeArguments, arraySizes, fieldInitializers);
							}
						}
						else if (!isMemberField)
						{
							// For static fields with separate definitions, the initializer is
							// wrapped in a dummy assignment and converted by _g1881 like an
							// expression statement. The text from its '=' onward is appended to
							// the copied declaration. For example, a value " = 5;" becomes "foo =
							// 5;", and after conversion "= 5;" is what gets attached.
							if (separateStaticDefinitions)
							{
								if (index == names.Count - 1)
								{
									code += ";";
								}

								// The placeholder name only gives _g1881 a complete assignment to
								// convert; everything before the '=' is discarded.
								string assignment = "foo " + values[index].Trim();
								string unusedOutput;
								assignment = _g1881.Copyright_LorriVik_g1890(assignment, true, false, null, false, true, out unusedOutput, "", "");
								int equalIndex = _g1308._g1316(assignment, '=');
								// When the converted text holds no '=', staticDefinition stays
								// empty.
								if (equalIndex != -1)
								{
									string assignmentText = assignment.Substring(equalIndex);

									staticDefinition = code.TrimStart(new char[] { }).TrimEnd(new char[] { ';' }) + " " + assignmentText.Trim();

									_g166._g232(ref staticDefinition, names[index], enclosingTypeName);
								}
							}
							else
							{
								// Without separate definitions the initializer stays inline. The
								// ClassFieldInitialization note is raised at most once per call
								// because of classFieldInitializationReported.
								code += values[index];

								if (classFieldInitializationReported == false)
								{
									_g998._g1019(_g997.ClassFieldInitialization);
									classFieldInitializationReported = true;
								}
							}
						}
					}
					else if (!staticFound && !isConst)
					{
						// Outside native mode, the comparison uses the value with spaces removed
						// by _g1308._g1309. A value such as " = 0;" becomes "=0" and is dropped,
						// as are the false and _g2019 forms.
						string assignedValue = _g1308._g1309(values[index]).TrimEnd(new char[] { ';' });
						if (assignedValue == "=" + Copyright_LorriVik_g1975._g2019 || assignedValue == "=0" || assignedValue == "=false")
						{
							// Drops initializers that only assign the default value.

							values[index] = "";
						}
						else if (enclosingTypeName.Length > 0)
						{
							// Initializes a non-const non-static field in the constructor.

							if (index == names.Count - 1)
							{
								code += ";";
							}

							if (isMemberField)
							{
								_g166._g196(names[index], names[index] + " " + values[index].Trim(), constFound, "", "", "", fieldInitializers);
							}
						}
						else
						{
							code += values[index];
						}
					}
					else
					{
						// All remaining cases, including static or const fields in this mode, keep
						// the initializer inline.
						code += values[index];
					}
				}

				// A comma separates declarators; the last one gets none.
				if (index < names.Count - 1)
				{
					code += ",";
				}

				// Member fields are registered with _g2157._g2158. mutableFound and readonlyFound
				// come from modifier words in the rebuilt text, which at this point includes
				// earlier declarators. readonlyFound needs one word present and another absent,
				// and it is false whenever mutableFound is true. Statics are also recorded in
				// _g1286 under _g1176._g1217. Non-member names already known to _g2157 are stored
				// again with their existing info.
				if (isMemberField)
				{
					bool mutableFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2026 + " ", 0, false, true) > -1;

					bool readonlyFound;

					if (mutableFound)
					{
						readonlyFound = false;
					}
					else
					{
						readonlyFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2028, 0, false, true) > -1
							&& _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2012, 0, false, true) == -1;
					}

					_g2157._g2158(names[index], true, mutableFound, enclosingTypeName, type, false, 0, isConst, staticFound, constFound, extraTypeArguments, arraySizes, false, false, false, arrayConverted, readonlyFound, false, originalType);

					if (staticFound)
					{
						_g1286._g1289(names[index], _g1176._g1217, true, false, false, 0, 0, mutableFound, arraySizes.Length > 0);
					}
				}
				else if (_g2157._g1469(names[index], out _g2107 variableInfo))
				{
					_g2157._g2187(names[index], variableInfo);
				}
			}

			// Restores the terminating semicolon when the source line had one and no branch
			// appended it.
			if (semicolonExists && !_g1308._g1311(code, ';'))
			{
				code += ";";
			}
		}
	}

	/// <summary>
	/// Appends an array declaration's element type and computes the pointer suffix that the caller
	/// places before each name. The suffix is built from '*' by _g1318._g1376. Its count is the
	/// bracket count from _g102._g111 plus the number of commas, plus one more for element types
	/// that _g1824._g1837 rejects. For "[,]" with a bracket count of 1, value-type elements get a
	/// count of 2 and other elements a count of 3.
	/// </summary>
	private static void AppendArrayPointerType(ref string code, string arraySizes, string type, string typeArguments, ref string value, ref string pointerSuffix, bool suppressNote)
	{
		bool isValueTypeArray = _g1824._g1837(type);

		int bracketCount = _g102._g111(arraySizes, _g101.Square);
		int commaCount = _g1318._g1366(arraySizes, ",", false);

		if (isValueTypeArray)
		{
			pointerSuffix = _g1318._g1376(bracketCount + commaCount, "*");
		}
		else
		{
			pointerSuffix = _g1318._g1376(bracketCount + commaCount + 1, "*");
		}

		// Effectively, only a brace initializer is rewritten: its space-stripped text must start
		// with "={". It becomes " = ", a keyword constant, the type, its arguments, arraySizes and
		// then the braces, so the array shape is spelled out before the values. Other values are
		// left as they are.
		if (value.Length > 0)
		{
			if (isValueTypeArray == false || _g1308._g1312(_g1308._g1309(value), "=" + '{'))
			{
				if (_g1308._g1312(_g1308._g1309(value), "=" + '{'))
				{
					int braceIndex = _g1308._g1316(value, '{');
					string initValues = value.Substring(braceIndex);
					value = " = " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055 + " " + type + typeArguments + arraySizes + " " + initValues;
				}
			}
		}

		code += type.Replace(".", "::") + typeArguments;
		// suppressNote is true from the field converter and false from the local-variable
		// converter, so only locals raise ArrayConvertedToPointer.
		if (suppressNote == false)
		{
			_g998._g1019(_g997.ArrayConvertedToPointer);
		}
	}

	#endregion
	#region Local Variable Declaration Methods

	/// <summary>
	/// Converts one local variable declaration in place, using the same parse-and-rebuild steps as
	/// the field converter but with local rules. Under the _g256 option checked first, implicitly
	/// typed locals become auto, as do object-typed locals whose initializer is not a bare object
	/// creation; the real type is then inferred from the initializer. Const locals get a keyword,
	/// plain Object creations are dropped in native mode, and each name is registered in _g2157
	/// under scopeId. lines and lineIndex are only passed on to _g166._g219.
	/// </summary>
	internal static void _g1789(ref string code, string enclosingTypeName, int scopeId, List<string> lines, int lineIndex)
	{
		string previousExpressions;
		string originalType;
		string type;
		string arraySizes;
		List<string> names;
		bool hasInitializerFlag;
		List<string> values;
		bool isPointer;
		string extraTypeArguments;
		string typeArguments;
		bool isConst;
		bool isImplicitlyTyped;
		if (_g1779._g1784(code, false, out previousExpressions, out originalType, out type, out arraySizes, out names, out hasInitializerFlag, out values, out isPointer, out extraTypeArguments, out typeArguments, out isConst, out isImplicitlyTyped))
		{
			bool semicolonExists = _g1308._g1311(code, ';');

			// useAuto means the emitted type is auto. The type recovered from the initializer is
			// then used only for registration.
			bool useAuto = false;
			if (_g256.Copyright_LorriVik_g280)
			{
				if (isImplicitlyTyped)
				{
					useAuto = true;
				}
				else if (hasInitializerFlag && _g313.Copyright_LorriVik_g320 && arraySizes.Length == 0 && _g1573._g1611(type) == _g1569.Object)
				{
					// An object-typed local is made auto only when it does not have a single
					// initializer matching new Object(); or new System.Object();. Those keep their
					// object type, and their initializer is omitted later in native mode. With
					// several declarators values.Count differs from 1, so such lines become auto
					// as well.
					if (values.Count != 1 || (!_g1308._g1313(values[0], "new Object();") && !_g1308._g1313(values[0], "new System.Object();")))
					{
						type = "var";
						useAuto = true;
					}
				}
			}

			string equivalentType;
			if (type == "dynamic")
			{
				_g998._g1019(_g997.DynamicKeyword);
				equivalentType = "";
			}
			else if (isImplicitlyTyped && (useAuto || type == "var"))
			{
				equivalentType = "";
			}
			else
			{
				equivalentType = _g166.Copyright_LorriVik_g210(type, false);
			}

			code = _g1318.Copyright_LorriVik_g1325(code);

			if (previousExpressions.Length > 0)
			{
				code += previousExpressions + " ";
			}

			// A const local whose type has no suffix gets one keyword before the type: a different
			// one when _g256._g287 is set and the type is not a string. Const locals whose type
			// has a suffix instead get the keyword after the suffix, in the declarator loop.
			if (isConst && equivalentType.Length == 0)
			{
				if (_g256._g287 && _g1573._g1611(type) != _g1569.String)
				{
					code += Copyright_LorriVik_g1975._g1986 + " ";
				}
				else
				{
					code += Copyright_LorriVik_g1975.Copyright_LorriVik_g1985 + " ";
				}
			}

			bool arrayConverted = false;
			bool isGenericWrapper = false;

			// For auto, the text after the first initializer's '=' (the whole text if there is
			// none) is handed to _g1573._g97. On success the inferred type, its arguments and
			// array sizes replace the parsed ones, so _g2157 registers the real type. In native
			// mode _g697._g736 converts the type name first.
			if (useAuto)
			{
				code += "auto";
				int equalIndex = _g1308._g1316(values[0], '=');
				string value = values[0].Substring(equalIndex + 1).Trim().TrimEnd(new char[] { ';', ' ' });

				if (_g1573._g97(value, true, out string standardType, out string standardTypeExpressions, out string standardArraySizes))
				{
					if (_g313.Copyright_LorriVik_g320)
					{
						standardType = _g697._g736(standardType);
					}

					originalType = standardType;
					type = _g1824._g1838(originalType);
					extraTypeArguments = standardTypeExpressions;
					arraySizes = standardArraySizes;
				}
			}
			else if (arraySizes.Length > 0)
			{
				// Same array handling as for fields, except suppressNote is false, so the pointer
				// conversion is reported.
				if (_g313.Copyright_LorriVik_g320 && !_g256.Copyright_LorriVik_g300)
				{
					string firstValue = values[0];
					arrayConverted = true;
					AppendArrayPointerType(ref code, arraySizes, type, typeArguments, ref firstValue, ref equivalentType, false);
					values[0] = firstValue;
				}
				else
				{
					code += _g166._g214(type, arraySizes, typeArguments, equivalentType);
				}
			}
			else if (_g256._g309(equivalentType))
			{
				code += _g256._g311 + "<" + type.Replace(".", "::") + typeArguments + ">";
				isGenericWrapper = true;
			}
			else
			{
				string typeSuffix = _g166._g248(type, typeArguments);
				code += type.Replace(".", "::") + typeSuffix;
			}

			for (int index = 0; index < names.Count; index++)
			{
				// Arrays not converted and not auto get '^'. Const locals with a suffix get the
				// suffix, then the const keyword constant, then the name. The reference and
				// default cases follow the field converter.
				if (arraySizes.Length > 0 && !arrayConverted && !useAuto)
				{
					code += _g166._g209("^") + names[index];
				}
				else if (isConst && equivalentType.Length > 0)
				{
					code += " " + equivalentType + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g1985 + " " + names[index];
				}
				else if (isGenericWrapper)
				{
					code += " " + names[index];
				}
				else if (_g166._g219(names[index], type, typeArguments, arraySizes, values[index], out string reference, lines, lineIndex))
				{
					if (reference.Length > 0)
					{
						values[index] = reference;
					}

					code += _g166._g209("%") + names[index];
				}
				else
				{
					code += _g166._g209(equivalentType) + names[index];
				}

				// Initializers are appended as parsed. In native mode an initializer matched by
				// _g1308._g1313 against new Object(); or new System.Object(); is left out, so the
				// variable is declared without it.
				if (values[index].Length > 0)
				{
					if (_g313.Copyright_LorriVik_g320)
					{
						if (!_g1308._g1313(values[index], "new Object();") && !_g1308._g1313(values[index], "new System.Object();"))
						{
							code += values[index];
						}
					}
					else
					{
						code += values[index];
					}
				}

				if (index < names.Count - 1)
				{
					code += ",";
				}

				// Every declarator is registered as a local under scopeId so later lines can
				// resolve its type. arrayConverted tells the store the name is now a pointer.
				_g2157._g2158(names[index], false, false, enclosingTypeName, type, false, scopeId, isConst, false, false, extraTypeArguments, arraySizes, false, false, false, arrayConverted, false, false, originalType);
			}

			if (semicolonExists && _g1308._g1311(code, ';') == false)
			{
				code += ";";
			}
		}
	}

	#endregion
	#region Using Directive Methods

	/// <summary>
	/// Converts a using directive. An '=' marks an alias: for "using Col = System.Collections;" the
	/// alias is "Col" and the target "System.Collections". Otherwise the target is the line's
	/// trailing token. _g564._g578 classifies the target. Type aliases become a using alias or
	/// typedef, and non-alias type usings may be kept as the input line with a note. Namespace
	/// targets either return untouched with isNamespaceUsing set, become namespace aliases, or
	/// become using namespace. New aliases are added only if absent, and aliasName is filled only
	/// then.
	/// </summary>
	internal static void Copyright_LorriVik_g1790(ref string code, Dictionary<string, string> namespaceAliases, Dictionary<string, string> typeAliases, out bool isNamespaceUsing, out string aliasName, out bool isTypeUsing, out string extraUsingDirective)
	{
		isNamespaceUsing = false;
		aliasName = "";
		extraUsingDirective = "";

		int equalIndex = _g1308._g1316(code, '=');
		bool isAlias = equalIndex > -1;

		string alias;
		string target;
		if (isAlias)
		{
			target = code.Substring(equalIndex + 1).Trim().TrimEnd(new char[] { ';' });
			// The alias is what follows "using " before the '='. This slicing relies on the
			// trimmed line starting with that keyword and one separator character.
			alias = code.Substring(0, equalIndex).Trim().Substring("using".Length + 1).Trim();
		}
		else
		{
			// The last token of the line, without its semicolon, is the target; the same helper
			// gives the last token before '<' in _g1793.
			target = Copyright_LorriVik_g885._g891(code.TrimEnd(new char[] { ';' }));
			alias = "";
		}

		bool canBeConvertedToUsingNamespace;
		string containingNamespace;
		_g564._g578(target, isAlias, out canBeConvertedToUsingNamespace, out isTypeUsing, out containingNamespace);

		// Type targets take one of two forms. Aliases become "using alias = Target;" when the
		// _g256 option tested here is set, and "typedef Target alias;" otherwise, with dots turned
		// into '::'.
		if (isTypeUsing)
		{
			if (isAlias)
			{
				if (typeAliases.ContainsKey(alias) == false)
				{
					typeAliases.Add(alias, target);
					aliasName = alias;
				}

				if (_g256.Copyright_LorriVik_g265)
				{
					code = _g1318.Copyright_LorriVik_g1325(code) + "using " + alias + " = " + target.Replace(".", "::") + ";";
				}
				else
				{
					code = _g1318.Copyright_LorriVik_g1325(code) + "typedef " + target.Replace(".", "::") + " " + alias + ";";
				}
			}
			else if (!_g313.Copyright_LorriVik_g320 || !_g256._g266 || !_g697._g734(code))
			{
				// Outside native mode, or without the _g256 option, or when _g697._g734 rejects
				// the line, the type using is kept in the form _g1512's helper produces for input
				// lines, and a note is raised. If the target could not become a using namespace
				// but has a containing namespace, extraUsingDirective supplies "using namespace"
				// for that namespace.
				_g998._g1019(_g997.UsingStaticCannotBeConverted);
				code = _g1512.Copyright_LorriVik_g1525(code);

				if (!canBeConvertedToUsingNamespace && containingNamespace.Length > 0)
				{
					extraUsingDirective = _g1318.Copyright_LorriVik_g1325(code) + "using namespace " + containingNamespace.Replace(".", "::") + ";";
				}
			}
		}
		else
		{
			// A namespace target that can be used directly returns at once, with code left as it
			// was; the caller is told through isNamespaceUsing.
			if (canBeConvertedToUsingNamespace)
			{
				isNamespaceUsing = true;
				return;
			}

			// A namespace alias becomes "namespace alias = Target;"; the dictionary only receives
			// the first definition of each alias.
			if (isAlias)
			{
				if (namespaceAliases.ContainsKey(alias) == false)
				{
					namespaceAliases.Add(alias, target);
					aliasName = alias;
				}

				code = _g1318.Copyright_LorriVik_g1325(code) + "namespace " + alias + " = " + target.Replace(".", "::") + ";";
			}
			else
			{
				// Any other namespace using gets "using " replaced by "using namespace ".
				_g1318._g1347(ref code, "using ", "using namespace ", false, false, true);
			}
		}

		// Remaining dots become '::'. This also applies to the type-using branch that leaves the
		// line unconverted.
		code = code.Replace(".", "::");
	}

	#endregion
	#region Using Block Methods

	/// <summary>
	/// Expands a using statement into explicit declarations and deletes. Each comma-separated
	/// resource in the parentheses becomes a declaration in openingCode, converted through _g1881.
	/// A named resource adds a delete line to closingCode under the conditions at the end of the
	/// loop. In CLI mode the declarations are followed by a keyword line and '{', and closingCode
	/// closes that block and opens a second keyword block. Otherwise a plain brace opens the block
	/// and the using line itself is overwritten with "ignore".
	/// </summary>
	internal static void _g1791(string code, int lineIndex, List<string> lines, int scopeId, out string openingCode, out string closingCode)
	{
		openingCode = "";
		closingCode = "";

		// Without '(' the caller gets two empty strings and the line is not touched.
		int parenIndex = _g1308._g1316(code, '(');
		if (parenIndex == -1)
		{
			return;
		}

		string whitespace = _g1318.Copyright_LorriVik_g1325(code);

		_g998._g1019(_g997.UsingBlockReplaced);

		if (_g313._g322)
		{
			closingCode = _g1318._g1323 + whitespace + "}" + _g1318._g1323 + whitespace + Copyright_LorriVik_g1975._g1999 + _g1318._g1323 + whitespace + "{";
		}
		else
		{
			openingCode = _g1318._g1323 + whitespace + "{";
			// Outside CLI mode the using line is replaced in the caller's list by the marker
			// "ignore"; the new brace in openingCode takes its place.
			lines[lineIndex] = "ignore";
		}

		// Outside CLI mode the declarations are indented one step (_g1697's indent) inside the new
		// brace. In CLI mode they stay at the line's own indentation.
		string indent;
		if (_g313._g322)
		{
			indent = "";
		}
		else
		{
			indent = _g1697.Copyright_LorriVik_g1720;
		}

		// The text between the parentheses is split on commas into single resources.
		string resourceList = _g102._g103(code, parenIndex, _g101.Round).Trim();
		string[] resources = _g1318._g1352(resourceList, ',');

		// previousType carries the type of the last typed declaration, so later resources written
		// as "name = value" in the same declaration receive that type.
		string previousType = "";
		for (int index = 0; index < resources.Length; index++)
		{
			string resource = resources[index].Trim();

			string disposedName = "";
			// typeName is the resource's first token. A resource that is only that token is an
			// existing variable: it is disposed but not declared.
			string typeName = Copyright_LorriVik_g885._g894(resource);
			if (resource == typeName)
			{
				disposedName = typeName;
			}
			else if (_g1308._g1312(_g1308._g1309(resource), typeName + "="))
			{
				// Further resources of the same declaration reuse the previous type.

				disposedName = typeName;
				string unusedOutput;

				// Without an earlier type, the assignment is emitted as written.
				if (previousType.Length > 0)
				{
					openingCode += _g1318._g1323 + indent + _g1881.Copyright_LorriVik_g1890(whitespace + previousType + " " + resource + ";", true, false, null, true, false, out unusedOutput, "", "");
				}
				else
				{
					openingCode += _g1318._g1323 + indent + _g1881.Copyright_LorriVik_g1890(whitespace + resource + ";", true, false, null, true, false, out unusedOutput, "", "");
				}
			}
			else
			{
				// A resource starting with the creation keyword constant has no variable. It is
				// declared under the generated name _g1697._g1723, typed by the first token after
				// the keyword.
				string declaration;
				if (_g1318.Copyright_LorriVik_g1330(resource, Copyright_LorriVik_g1975._g2017, false, true))
				{
					typeName = Copyright_LorriVik_g885._g894(resource.Substring(Copyright_LorriVik_g1975._g2017.Length));
					disposedName = _g1697._g1723;
					declaration = whitespace + typeName + " " + disposedName + " = " + resource + ";";
				}
				else
				{
					// Otherwise the resource is a typed declaration. For generics the name follows
					// the matching '>': "List<int> a = f()" gives disposedName "a" and
					// previousType "List<int>". Without a matching '>' nothing is disposed.
					declaration = whitespace + resource + ";";

					if (_g1308._g1312(resource, typeName + "<"))
					{
						int openAngleIndex = _g1308._g1316(resource, '<');
						int closingAngleIndex = _g102._g119(resource, openAngleIndex);

						if (closingAngleIndex > -1)
						{
							disposedName = Copyright_LorriVik_g885._g893(resource.Substring(closingAngleIndex + 1));
							previousType = typeName + resource.Substring(openAngleIndex, 1 + closingAngleIndex - openAngleIndex);
						}
						else
						{
							disposedName = "";
							previousType = typeName;
						}
					}
					else
					{
						disposedName = Copyright_LorriVik_g885._g893(resource.Substring(typeName.Length));
						previousType = typeName;
					}
				}

				string unusedDeclarationOutput;
				openingCode += _g1318._g1323 + indent + _g1881.Copyright_LorriVik_g1890(declaration, true, false, null, true, false, out unusedDeclarationOutput, "", "");
			}

			// A delete line is added in CLI mode, or when _g256._g307 is off and the opening code
			// contains the creation keyword. That search covers all openingCode built so far, so
			// one created resource also enables deletes for the resources after it.
			if (disposedName.Length > 0)
			{
				if (_g313._g322 || (_g256._g307 == false && _g1318.Copyright_LorriVik_g1355(openingCode, Copyright_LorriVik_g1975._g2017, 0, false, true) > -1))
				{
					closingCode += _g1318._g1323 + whitespace + _g1697.Copyright_LorriVik_g1720 + "delete " + disposedName + ";";
				}
			}
		}

		// In CLI mode, the keyword line and brace that open the guarded block come after all
		// declarations.
		if (_g313._g322)
		{
			openingCode += _g1318._g1323 + whitespace + Copyright_LorriVik_g1975._g2042;
			openingCode += _g1318._g1323 + whitespace + "{";
		}
	}

	#endregion
	#region Lock Block Methods

	/// <summary>
	/// Converts a lock statement into explicit Monitor calls. openingCode first keeps the input
	/// line in _g1512's form. It then adds System::Threading::Monitor::Enter(argument); and a
	/// keyword line, plus '{' when addOpeningBrace is set. closingCode closes the block, opens a
	/// second keyword block and calls Monitor::Exit with the same argument. Without '(' only the
	/// kept line is returned and closingCode stays empty.
	/// </summary>
	internal static void _g1792(string code, bool addOpeningBrace, out string openingCode, out string closingCode)
	{
		closingCode = "";

		_g998._g1019(_g997.LockBlock);

		openingCode = _g1318._g1323 + _g1512.Copyright_LorriVik_g1525(code);

		int parenIndex = _g1308._g1316(code, '(');
		if (parenIndex > -1)
		{
			string whitespace = _g1318.Copyright_LorriVik_g1325(code);
			string argument = _g102._g103(code, parenIndex, _g101.Round).Trim();

			// The lock argument first passes through the expression helper defined further down in
			// this class, which rewrites calls of a keyword constant to "Type::" plus another
			// constant. Enter and Exit then use the same converted text.
			Copyright_LorriVik_g1805(ref argument);

			openingCode = openingCode + _g1318._g1323 + whitespace + "System::Threading::Monitor::Enter(" + argument + ");" + _g1318._g1323 + whitespace + Copyright_LorriVik_g1975._g2042;

			if (addOpeningBrace)
			{
				openingCode = openingCode + _g1318._g1323 + whitespace + "{";
			}

			closingCode = closingCode + _g1318._g1323 + whitespace + "}" + _g1318._g1323 + whitespace + Copyright_LorriVik_g1975._g1999 + _g1318._g1323 + whitespace + "{" + _g1318._g1323 + whitespace + _g1697.Copyright_LorriVik_g1720 + "System::Threading::Monitor::Exit(" + argument + ");";
		}
	}

	#endregion
	#region Declaration Expression Helpers

	/// <summary>
	/// Runs every angle-bracket group in the line through _g1824._g1839 and splices the result
	/// back. Several cases are skipped: '&lt;&lt;', groups after a cast name (a keyword constant,
	/// dynamic_cast or safe_cast), groups after _g256._g311 in native mode with _g256._g307, and
	/// '&lt;' without a match. The scan resumes from the index the closing '&gt;' had before the
	/// replacement.
	/// </summary>
	internal static void _g1793(ref string code)
	{
		int openAngleIndex = -1;

		while ((openAngleIndex = _g1318._g1354(code, '<', openAngleIndex + 1)) > -1)
		{
			// '<<' is treated as a shift operator: the index moves past the second '<', so the
			// next search starts after both characters.
			if (code[openAngleIndex + 1] == '<')
			{
				openAngleIndex++;
				continue;
			}

			string lastToken = Copyright_LorriVik_g885._g891(code.Substring(0, openAngleIndex));

			if (lastToken == Copyright_LorriVik_g1975._g1978 || lastToken == "dynamic_cast" || lastToken == "safe_cast")
			{
				continue;
			}

			if (_g313.Copyright_LorriVik_g320 && _g256._g307 && lastToken == _g256._g311)
			{
				continue;
			}

			// _g102._g119 returns the matching '>' or -1; with -1 the search simply continues from
			// the next character.
			int closingAngleIndex = _g102._g119(code, openAngleIndex);
			if (closingAngleIndex == -1)
			{
				continue;
			}

			// The group includes both brackets, e.g. "<int, string>".
			int angleLength = 1 + closingAngleIndex - openAngleIndex;
			string angle = code.Substring(openAngleIndex, angleLength);

			// Skips angles that are really comparison or arithmetic expressions.

			if (angle.IndexOfAny(new char[] { '&', '|', '+', '-', '=', '*', '/' }) == -1)
			{
				// For example, a group like "<T>" is replaced by whatever _g1824._g1839 returns
				// for it, while a group containing '+' or '=' is left untouched.
				string standardType = _g1824._g1839(angle);
				_g1318._g1346(ref code, openAngleIndex, angleLength, standardType);
			}

			openAngleIndex = closingAngleIndex;
		}
	}

	#endregion
	#region Declaration Helpers

	/// <summary>
	/// Cuts a declaration at its first '&lt;'. The trimmed rest becomes typeParameters, and the
	/// head, with trailing whitespace removed, stays in code. Given "class Box&lt;T&gt; where T :
	/// new()", the head is "class Box" and typeParameters is "&lt;T&gt; where T : new()". Without
	/// '&lt;', typeParameters is empty and code is unchanged.
	/// </summary>
	private static void SplitOffTypeParameters(ref string code, out string typeParameters)
	{
		int index = _g1308._g1316(code, '<');
		if (index == -1)
		{
			typeParameters = "";
			return;
		}

		typeParameters = code.Substring(index).Trim();
		code = code.Substring(0, index).TrimEnd(new char[] { });
	}

	/// <summary>
	/// Converts a class header. The inheritance list after the colon is cut out, any where clause
	/// is moved back onto the declaration, type parameters are split off and modifiers normalized.
	/// One keyword is removed, another gets a prefix, and static is stripped and reported through
	/// isStatic. The first base becomes baseClass unless _g416._g72 accepts it; listed interfaces
	/// go to baseTypes and are registered with their type-argument counts. Static and two detected
	/// modifiers are then moved behind the class name, and dots become '::'.
	/// </summary>
	internal static void _g1794(ref string code, string enclosingTypeName, bool replaceNewModifier, out string baseClass, out bool isStatic, out bool hasVirtualModifier, out string typeParameters, List<string> baseTypes, out string inheritanceList)
	{
		baseClass = "";
		inheritanceList = "";

		// Unless _g313._g321 is set, _g638._g662 processes the line for the enclosing type before
		// anything is split.
		if (_g313._g321 == false)
		{
			_g638._g662(ref code, enclosingTypeName);
		}

		int colonIndex = _g416._g437(code);
		string declaration;
		string inheritance;

		if (colonIndex > -1)
		{
			// A where clause after the colon belongs to the declaration, not the inheritance list.
			// For "class A : B where T : C", declaration becomes "class A where T : C" and
			// inheritance becomes "B".
			int whereIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, colonIndex, false, true);

			if (whereIndex > -1)
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { }) + " " + code.Substring(whereIndex);
				inheritance = code.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { });
				inheritance = code.Substring(colonIndex + 1).TrimStart(new char[] { });
			}

			// A bare Form base is expanded to its full name when _g1573._g1623 accepts that
			// pairing.
			if (inheritance == "Form" && _g1573._g1623("Form", "System.Windows.Forms.Form"))
			{
				inheritance = "System.Windows.Forms.Form";
			}
		}
		else
		{
			declaration = code;
			inheritance = "";
		}

		// Type parameters are split off after the where clause was moved, so typeParameters also
		// carries that clause.
		SplitOffTypeParameters(ref declaration, out typeParameters);

		Copyright_LorriVik_g1810(ref declaration, true, replaceNewModifier, true);

		// The creation keyword word is removed from the header, and a prefix word is put in front
		// of another keyword constant.
		_g1318._g1348(ref declaration, Copyright_LorriVik_g1975._g2017 + " ", "", false, false, true);

		_g1318._g1347(ref declaration, Copyright_LorriVik_g1975._g1984, Copyright_LorriVik_g1975._g2031 + " " + Copyright_LorriVik_g1975._g1984, false, false, true);

		if (_g1318.Copyright_LorriVik_g1355(declaration, Copyright_LorriVik_g1975._g2036 + " ", 0, false, true) > -1)
		{
			_g1318._g1348(ref declaration, Copyright_LorriVik_g1975._g2036 + " ", "", false, false, true);
			isStatic = true;
		}
		else
		{
			isStatic = false;
		}

		// colonIndex is taken again from code, which has not been reassigned yet, to decide
		// whether an inheritance list existed.
		colonIndex = _g416._g437(code);

		if (colonIndex > -1)
		{
			// In native mode, an inheritance list that is exactly IDisposable is dropped entirely;
			// baseClass and inheritanceList stay empty.
			if (_g313.Copyright_LorriVik_g320 && (inheritance == "IDisposable" || inheritance == "System.IDisposable"))
			{
				code = declaration;
			}
			else
			{
				inheritanceList = inheritance;

				code = declaration;

				string[] inheritedTypes = _g1318._g1352(inheritance, ',');

				// The first listed type decides. For "Base<int>, IFoo" with Base not accepted by
				// _g416._g72, baseClass is "Base<int>" and baseTypes receives "IFoo". When Base is
				// accepted, both entries go to baseTypes.
				string firstBase = inheritedTypes[0].Trim();

				int openAngle = _g1318._g1354(firstBase, '<', 0);

				string baseName;
				string baseTypeArguments;

				if (openAngle > -1)
				{
					baseTypeArguments = firstBase.Substring(openAngle);
					firstBase = firstBase.Substring(0, openAngle).Trim();
					baseName = firstBase;
				}
				else
				{
					baseName = firstBase;
					baseTypeArguments = "";
				}

				if (_g416._g72(baseName))
				{
					// Only interfaces are inherited.

					for (int index = 0; index < inheritedTypes.Length; index++)
					{
						string interfaceType = inheritedTypes[index].Trim();
						baseTypes.Add(interfaceType);

						_g843._g857(interfaceType, out string interfaceName, out string interfaceTypeArguments);
						Copyright_LorriVik_g360._g364(interfaceName, _g843._g853(interfaceTypeArguments));
					}
				}
				else
				{
					baseClass = firstBase + baseTypeArguments;
					Copyright_LorriVik_g360._g364(firstBase, _g843._g853(baseTypeArguments));

					if (inheritedTypes.Length > 1)
					{
						for (int index = 1; index < inheritedTypes.Length; index++)
						{
							string interfaceType = inheritedTypes[index].Trim();
							baseTypes.Add(interfaceType);

							_g843._g857(interfaceType, out string interfaceName, out string interfaceTypeArguments);
							Copyright_LorriVik_g360._g364(interfaceName, _g843._g853(interfaceTypeArguments));
						}
					}
				}
			}
		}
		else
		{
			code = declaration;
		}

		// Static types never get the trailing modifiers. Otherwise two keyword constants are
		// searched to detect them.
		bool hasTrailingModifier;

		if (isStatic)
		{
			hasTrailingModifier = false;
			hasVirtualModifier = false;
		}
		else
		{
			hasTrailingModifier = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g1976, 0, false, true) > -1;
			hasVirtualModifier = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2034, 0, false, true) > -1;
		}

		// Detected modifiers are removed and re-added after the name: before the first ':' if
		// there is one (a space before it is removed first), else at the end of the line. A static
		// type gets both modifier words appended; otherwise the first detected word is re-added,
		// in the order checked below.
		if (isStatic || hasVirtualModifier || hasTrailingModifier)
		{
			// Moves the modifiers behind the type name.

			if (hasVirtualModifier)
			{
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2034 + " ", "", false, false, true);
			}
			if (hasTrailingModifier)
			{
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g1976 + " ", "", false, false, true);
			}

			// Searching for ':' again finds the inheritance colon only if one is still in code;
			// after the earlier cut it usually comes from the where clause.
			int inheritanceColonIndex = _g1308._g1316(code, ':');

			if (inheritanceColonIndex > -1)
			{
				if (code[inheritanceColonIndex - 1] == ' ')
				{
					code = code.Remove(inheritanceColonIndex - 1, 1);
					--inheritanceColonIndex;
				}

				if (isStatic)
				{
					code = code.Insert(inheritanceColonIndex, " " + Copyright_LorriVik_g1975._g2034 + " " + Copyright_LorriVik_g1975._g1976);
				}
				else if (hasVirtualModifier)
				{
					code = code.Insert(inheritanceColonIndex, " " + Copyright_LorriVik_g1975._g2034);
				}
				else if (hasTrailingModifier)
				{
					code = code.Insert(inheritanceColonIndex, " " + Copyright_LorriVik_g1975._g1976);
				}
			}
			else
			{
				if (isStatic)
				{
					code = code + " " + Copyright_LorriVik_g1975._g2034 + " " + Copyright_LorriVik_g1975._g1976;
				}
				else if (hasVirtualModifier)
				{
					code = code + " " + Copyright_LorriVik_g1975._g2034;
				}
				else if (hasTrailingModifier)
				{
					code = code + " " + Copyright_LorriVik_g1975._g1976;
				}
			}
		}

		code = code.Replace(".", "::");
	}

	/// <summary>
	/// Converts another kind of type header with the same colon, where-clause and type-parameter
	/// splitting as the class converter. One keyword is replaced by two words, every inherited type
	/// is added to baseTypes in order, nothing is reported as a base class, and dots become '::'.
	/// </summary>
	internal static void Copyright_LorriVik_g1795(ref string code, string typeName, bool replaceNewModifier, out string typeParameters, List<string> baseTypes, out string inheritanceList)
	{
		inheritanceList = "";

		if (_g313._g321 == false)
		{
			_g638._g662(ref code, typeName);
		}

		int colonIndex = _g416._g437(code);
		string declaration;
		string inheritance;
		if (colonIndex > -1)
		{
			int whereIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, colonIndex, false, true);

			if (whereIndex > -1)
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { }) + " " + code.Substring(whereIndex);
				inheritance = code.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { });
				inheritance = code.Substring(colonIndex + 1).TrimStart(new char[] { });
			}
		}
		else
		{
			declaration = code;
			inheritance = "";
		}

		SplitOffTypeParameters(ref declaration, out typeParameters);

		Copyright_LorriVik_g1810(ref declaration, true, replaceNewModifier, true);

		_g1318._g1347(ref declaration, Copyright_LorriVik_g1975._g2037, Copyright_LorriVik_g1975._g2047 + " " + Copyright_LorriVik_g1975._g1984, false, false, true);

		colonIndex = _g416._g437(code);
		if (colonIndex > -1)
		{
			inheritanceList = inheritance;
			code = declaration;

			string[] inheritedTypes = _g1318._g1352(inheritance, ',');

			// The first entry is added on its own, then the rest, so every listed type ends up in
			// baseTypes, trimmed.
			baseTypes.Add(inheritedTypes[0].Trim());

			for (int index = 1; index < inheritedTypes.Length; index++)
			{
				baseTypes.Add(inheritedTypes[index].Trim());
			}
		}
		else
		{
			code = declaration;
		}

		code = code.Replace(".", "::");
	}

	/// <summary>
	/// Converts a third kind of type header. It uses the same splitting and modifier normalization,
	/// applies _g1811's replacements and gives one keyword a suffix word. The inheritance text is
	/// only returned through inheritanceList; no base types are recorded.
	/// </summary>
	internal static void _g1796(ref string code, string typeName, bool replaceNewModifier, out string typeParameters, out string inheritanceList)
	{
		inheritanceList = "";

		if (_g313._g321 == false)
		{
			_g638._g662(ref code, typeName);
		}

		int colonIndex = _g416._g437(code);
		string declaration;
		string inheritance;

		if (colonIndex > -1)
		{
			int whereIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, colonIndex, false, true);

			if (whereIndex > -1)
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { }) + " " + code.Substring(whereIndex);
				inheritance = code.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				declaration = code.Substring(0, colonIndex).TrimEnd(new char[] { });
				inheritance = code.Substring(colonIndex + 1).TrimStart(new char[] { });
			}
		}
		else
		{
			declaration = code;
			inheritance = "";
		}

		SplitOffTypeParameters(ref declaration, out typeParameters);

		Copyright_LorriVik_g1810(ref declaration, true, replaceNewModifier, true);

		_g1811(ref declaration);

		_g1318._g1347(ref declaration, Copyright_LorriVik_g1975._g2011, Copyright_LorriVik_g1975._g2011 + " " + Copyright_LorriVik_g1975._g1984, false, false, true);

		colonIndex = _g416._g437(code);
		if (colonIndex > -1)
		{
			inheritanceList = inheritance;
			code = declaration;
		}
		else
		{
			code = declaration;
		}

		code = code.Replace(".", "::");
	}

	/// <summary>
	/// Converts a comma-separated type list. Each entry is trimmed, passed through _g1813, stripped
	/// of trailing '^' and rejoined with ", ", and _g1793 then processes the angle-bracket groups.
	/// Outside native mode, "string, int" becomes "String, int": _g1813 turns string into String^,
	/// and the trailing handle is cut.
	/// </summary>
	internal static string _g1797(string typeList)
	{
		string[] types = _g1318._g1352(typeList, ',');

		string result = "";

		string first = types[0].Trim();
		_g1813(ref first);
		result = first.TrimEnd(new char[] { '^' });

		for (int index = 1; index < types.Length; index++)
		{
			string next = types[index].Trim();
			_g1813(ref next);
			result = result + ", " + next.TrimEnd(new char[] { '^' });
		}

		_g1793(ref result);
		return result;
	}

	#endregion
	#region Enum and Delegate Declaration Methods

	/// <summary>
	/// Converts an enum header. Modifiers are normalized, _g1811 applied and one keyword gets a
	/// suffix word; then the underlying type after ':' is handled.
	/// </summary>
	internal static void _g1798(ref string code, bool replaceNewModifier)
	{
		Copyright_LorriVik_g1810(ref code, true, replaceNewModifier, true);

		_g1811(ref code);

		_g1318._g1347(ref code, Copyright_LorriVik_g1975._g1994, Copyright_LorriVik_g1975._g1994 + " " + Copyright_LorriVik_g1975._g1984, false, false, true);

		// The part after the first ':' is the underlying type.
		int colonIndex = _g1308._g1316(code, ':');

		if (colonIndex > -1)
		{
			if (_g313.Copyright_LorriVik_g320 || _g313._g321)
			{
				// In native or _g321 mode, the underlying type is kept only when _g256._g284
				// allows it.
				if (_g256._g284 == false)
				{
					// The underlying type is dropped.

					code = code.Substring(0, colonIndex).TrimEnd(new char[] { });
					return;
				}
			}

			// The converted type is classified by _g1573._g1611. SByte and the unsigned kinds are
			// replaced by int, the listed signed kinds and Byte stay, and the tail from ':' is
			// replaced with ": type". For example, an enum based on uint ends in ": int".
			string sizeType = _g1824._g1838(code.Substring(colonIndex + 1).Trim());
			switch (_g1573._g1611(sizeType))
			{
				case _g1569.SByte:
				case _g1569.UnsignedInt:
				case _g1569.UnsignedLong:
				case _g1569.UnsignedShort:
					sizeType = "int";
					break;
				case _g1569.Int:
				case _g1569.Long:
				case _g1569.Short:
				case _g1569.Byte:
					break;
			}

			_g1318._g1346(ref code, colonIndex, code.Length - colonIndex, ": " + sizeType);
		}
	}

	/// <summary>
	/// Convenience overload for callers that only need code rewritten; all extra outputs are
	/// discarded.
	/// </summary>
	internal static void _g1799(ref string code, List<string> baseTypes, bool isPrototype, string enclosingTypeName, bool collectOnly)
	{
		string delegateName;
		string returnTypeDeclaration;
		string returnTypeName;
		string convertedReturnType;
		string returnTypeArguments;
		string returnArraySizes;
		string targetName;
		bool overridesBaseMember;
		_g1799(ref code, baseTypes, isPrototype, enclosingTypeName, collectOnly, out delegateName, out returnTypeDeclaration, out returnTypeName, out convertedReturnType, out returnTypeArguments, out returnArraySizes, out targetName, out overridesBaseMember);
	}

	/// <summary>
	/// Converts a delegate declaration. Non-prototype lines get normalized modifiers, with an
	/// access word added only inside a type. _g1824._g1846 then yields the name, the return type
	/// and an optional assigned target. The return type is rebuilt in converted form. An assigned
	/// delegate counts as overriding and gets "= target"; otherwise baseTypes are searched for a
	/// same-named member. When overriding, collectOnly only reports it; otherwise a keyword is
	/// prepended if missing.
	/// </summary>
	internal static void _g1799(ref string code, List<string> baseTypes, bool isPrototype, string enclosingTypeName, bool collectOnly, out string delegateName, out string returnTypeDeclaration, out string returnTypeName, out string convertedReturnType, out string returnTypeArguments, out string returnArraySizes, out string targetName, out bool overridesBaseMember)
	{
		targetName = "";
		overridesBaseMember = false;

		returnTypeDeclaration = "";
		returnTypeName = "";
		convertedReturnType = "";
		returnTypeArguments = "";
		returnArraySizes = "";

		// For non-prototypes, addAccessModifier is true exactly when enclosingTypeName is
		// non-empty.
		if (!isPrototype)
		{
			bool hasEnclosingType;
			if (enclosingTypeName.Length == 0)
			{
				hasEnclosingType = false;
			}
			else
			{
				hasEnclosingType = true;
			}
			Copyright_LorriVik_g1810(ref code, false, false, hasEnclosingType);
		}

		_g1811(ref code);

		int nameIndex;
		bool isAssigned;
		string target;
		string returnType;
		_g1824._g1846(code, out delegateName, out nameIndex, out isAssigned, out target, out returnType);

		// The return type is split into name, arguments and array sizes. Array returns use
		// _g166._g214 plus a '^' marker; others use type, arguments and suffix. The first source
		// "returnType " text is then replaced by this declaration.
		if (returnType.Length > 0)
		{
			_g1512._g1519(returnType, out returnTypeName, out returnTypeArguments, out returnArraySizes);
			convertedReturnType = _g1824._g1838(returnTypeName).Replace(".", "::");

			string pointerSuffix = _g166.Copyright_LorriVik_g210(convertedReturnType, false);

			if (returnArraySizes.Length > 0)
			{
				returnTypeDeclaration = _g166._g214(convertedReturnType, returnArraySizes, returnTypeArguments, pointerSuffix) + _g166._g209("^");
			}
			else
			{
				returnTypeDeclaration = convertedReturnType + returnTypeArguments + _g166._g209(pointerSuffix);
			}

			_g1318._g1348(ref code, returnType + " ", returnTypeDeclaration, false, false, true);

			_g1793(ref code);
		}

		bool overrides = false;
		// With collectOnly, only targetName is filled, with dots as '::'. Otherwise the semicolon
		// is dropped, a keyword constant appended if absent, and " = target;" added.
		if (isAssigned)
		{
			overrides = true;

			_g1318._g1347(ref code, target, delegateName, false, false, true);

			if (collectOnly)
			{
				targetName = target.Replace(".", "::");
			}
			else
			{
				code = code.TrimEnd(new char[] { ';' });

				if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2034, 0, false, true) == -1)
				{
					code = code + " " + Copyright_LorriVik_g1975._g2034;
				}

				code = code + " = " + target.Replace(".", "::") + ";";
			}
		}
		else
		{
			// Each base type is split into name and type-argument count. The first of three
			// registries (_g2157, then _g638's two) that knows the base name decides: no matching
			// member moves on to the next base type, a match ends the search as overriding.
			foreach (string baseType in baseTypes)
			{
				string baseName;
				int typeArgumentCount;

				int openAngleIndex = _g1318._g1354(baseType, '<', 0);

				if (openAngleIndex > -1)
				{
					string baseTypeArguments = baseType.Substring(openAngleIndex);
					baseName = baseType.Substring(0, openAngleIndex).Trim();
					typeArgumentCount = _g843._g853(baseTypeArguments);
				}
				else
				{
					baseName = baseType;
					typeArgumentCount = 0;
				}

				string foundName = "";
				if (_g2157._g72(baseName))
				{
					if (_g2157._g76(baseName, delegateName, typeArgumentCount, out foundName, false) == false)
					{
						continue;
					}

					overrides = true;
					break;
				}

				if (_g638.Copyright_LorriVik_g640._g72(baseName))
				{
					if (_g638.Copyright_LorriVik_g640._g76(baseName, delegateName, typeArgumentCount, out foundName, false) == false)
					{
						continue;
					}

					overrides = true;
					break;
				}

				if (_g638._g641._g72(baseName) && _g638._g641._g76(baseName, delegateName, typeArgumentCount, out foundName, false))
				{
					overrides = true;
					break;
				}
			}
		}

		// With collectOnly, an override is only reported through overridesBaseMember. Otherwise a
		// keyword constant goes in front of the trimmed code unless the line already contains it.
		if (overrides)
		{
			if (collectOnly)
			{
				overridesBaseMember = true;
				return;
			}

			if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) == -1)
			{
				code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2048 + " " + code.Trim();
			}
		}
	}

	#endregion
	#region Method Declaration Methods

	/// <summary>
	/// Converts a method, constructor, operator, indexer or property header and reports which block
	/// kind follows. Generic parameters become templateHeader. Dispose patterns and finalizers may
	/// return early. Modifiers are normalized, indexers become a named form, the header is split
	/// into modifiers, return type, name and parameters (via _g1801), and the signature is rebuilt
	/// per kind. Modifier words are then moved or recorded in propertyInfo, explicit and inherited
	/// implementations are detected, and a constructor initializer after ':' is converted.
	/// </summary>
	internal static void Copyright_LorriVik_g1800(ref string code, List<string> lines, int lineIndex, out _g1848 blockKind, string enclosingTypeName, bool isAbstractDeclaration, bool isAutoProperty, bool isPrototype, string baseClassName, System.Text.StringBuilder precedingLines, out _g1849 propertyInfo, bool registerParameters, List<string> interfaceNames, List<string> baseTypes, out string templateHeader, bool isInterface, out bool isExplicitImplementation, out string castOperandName, bool isStaticContext, bool isAbstractClass, bool omitOutAttribute, out bool callsOwnConstructor, out string constructorInitializer, out _g1686 returnTypeInfo)
	{
		propertyInfo = new _g1849();
		isExplicitImplementation = false;
		castOperandName = "";
		callsOwnConstructor = false;
		constructorInitializer = "";
		returnTypeInfo = null;

		_g1036.Copyright_LorriVik_g1045(ref code);

		bool isConstructor = false;
		int parameterCount = 0;
		string constraints = "";
		templateHeader = "";

		// _g416._g449 gives the signature's '(' or -1 for a property. The last '>' before it, or
		// before the line end, is used to locate a generic parameter list.
		int parenIndex = _g416._g449(code);
		List<string> parameterSignatures = new List<string>();

		int closingAngleSearch;
		if (parenIndex == -1)
		{
			closingAngleSearch = _g1318._g1353(code, '>', code.Length - 1);
		}
		else
		{
			closingAngleSearch = _g1318._g1353(code, '>', parenIndex);
		}

		int openAngleIndex;
		if (closingAngleSearch > -1)
		{
			openAngleIndex = _g102._g108(code, closingAngleSearch, _g101.Angle);
		}
		else
		{
			openAngleIndex = -1;
		}

		string interfaceTypeArguments = "";

		if (openAngleIndex > -1)
		{
			int closingAngleIndex = _g102._g119(code, openAngleIndex);

			if (closingAngleIndex > -1)
			{
				// The angle group is the method's own type-parameter list only when it ends right
				// before '(' (directly or with one space between), or at the line end when there
				// are no parentheses. For "T Get<T>(int i)", "<T>" is removed, leaving "T Get(int
				// i)", and becomes templateHeader via _g1779._g1783.
				if ((parenIndex == -1 && closingAngleIndex == code.Length - 1) || (parenIndex > -1 && (closingAngleIndex == parenIndex - 1 || closingAngleIndex == parenIndex - 2)))
				{
					// Type parameters of a generic method become a template header.

					constraints = code.Substring(openAngleIndex, 1 + closingAngleIndex - openAngleIndex);

					if (closingAngleIndex != code.Length - 1)
					{
						code = code.Substring(0, openAngleIndex) + code.Substring(closingAngleIndex + 1);
					}
					else
					{
						code = code.Substring(0, openAngleIndex);
					}

					templateHeader = _g1779._g1783(constraints, interfaceNames);

					// A where clause is cut from the signature, trimmed of ';', processed by
					// _g1793 and appended to templateHeader.
					int whereIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, 0, false, true);
					if (whereIndex > -1)
					{
						string whereClause = " " + code.Substring(whereIndex).TrimEnd(new char[] { ';' });

						_g1793(ref whereClause);

						// In CLI mode, two keyword constants in the where clause are spelled as
						// ref class and value class.
						if (_g313._g322)
						{
							_g1318._g1347(ref whereClause, Copyright_LorriVik_g1975._g1984, "ref class", false, false, true);
							_g1318._g1347(ref whereClause, Copyright_LorriVik_g1975._g2037, "value class", false, false, true);
						}

						templateHeader += whereClause;

						code = code.Substring(0, whereIndex).TrimEnd(new char[] { });
					}
				}
				else if (closingAngleIndex + 1 < code.Length && code[closingAngleIndex + 1] != ' ')
				{
					// A '>' followed directly by '.' belongs to a generic interface qualifier, as
					// in IFoo<int>.Bar(). The arguments are kept in interfaceTypeArguments and
					// removed from the name. A '>' followed by any other non-space character gets
					// a space inserted after it.
					if (_g1318._g1368(code, closingAngleIndex + 1) == '.')
					{
						interfaceTypeArguments = code.Substring(openAngleIndex, 1 + closingAngleIndex - openAngleIndex);
						code = code.Substring(0, openAngleIndex) + code.Substring(closingAngleIndex + 1);
					}
					else
					{
						code = code.Insert(closingAngleIndex + 1, " ");
					}
				}
			}
		}

		// If the first generic group's '>' is glued to the next token, a space is inserted,
		// because the header is later split on spaces to count its tokens. A '<' at index 0 is not
		// considered.
		if (_g1308._g1316(code, '<') > 0)
		{
			int firstAngleIndex = _g1308._g1316(code, '<');

			int firstClosingAngleIndex = _g102._g119(code, firstAngleIndex);

			if (firstClosingAngleIndex > -1 && firstClosingAngleIndex + 1 < code.Length && code[firstClosingAngleIndex + 1] != ' ')
			{
				code = code.Insert(firstClosingAngleIndex + 1, " ");
			}
		}

		// The Dispose pattern becomes a destructor.

		if (_g1318._g1354(code, "Dispose", 0, false, true) > -1)
		{
			// Comparisons ignore spaces. "void Dispose()" and the two IDisposable-qualified forms
			// become a destructor named after the enclosing type. Without an enclosing type,
			// _g1697._g1732 is used and a DestructorOutsideOfClass note is raised. A keyword is
			// kept when either of two modifier words was present; blockKind is MethodBlock and
			// nothing else is converted.
			string strippedSource = _g1308._g1309(code);

			if (_g1308._g1313(strippedSource, "voidDispose()") || _g1308._g1313(strippedSource, "voidIDisposable.Dispose()") || _g1308._g1313(strippedSource, "voidSystem.IDisposable.Dispose()"))
			{
				bool abstractFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2023, 0, false, true) > -1;
				bool virtualFound = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) > -1;

				if (enclosingTypeName.Length > 0)
				{
					code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2029 + " " + (abstractFound || virtualFound ? Copyright_LorriVik_g1975._g2048 + " " : "") + "~" + enclosingTypeName + "()";
				}
				else
				{
					_g998._g1019(_g997.DestructorOutsideOfClass);

					code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2029 + " " + (abstractFound || virtualFound ? Copyright_LorriVik_g1975._g2048 + " " : "") + "~ " + _g1697._g1732 + "()";
				}

				blockKind = _g1848.MethodBlock;

				return;
			}
			else if (_g1308._g1314(strippedSource, "Dispose(bool", 0) > -1 || _g1308._g1314(strippedSource, "Dispose(Boolean", 0) > -1 || _g1308._g1314(strippedSource, "Dispose(System.Boolean", 0) > -1)
			{
				// Dispose(bool) overloads are renamed to _g166's name. Several access-word
				// combinations collapse to one word, and two modifier words are removed;
				// conversion then continues normally.
				_g1318._g1348(ref code, "Dispose", _g166.Copyright_LorriVik_g220, false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2029, Copyright_LorriVik_g1975._g2026, false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012, Copyright_LorriVik_g1975._g2026, false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2028, Copyright_LorriVik_g1975._g2026, false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2012, Copyright_LorriVik_g1975._g2026, false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2023 + " ", "", false, false, true);
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2048 + " ", "", false, false, true);
			}
		}

		// A line with one modifier word but not another gets the second inserted before the first.
		// This is skipped only for abstract classes in native mode without _g256._g283.
		if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2023, 0, false, true) > -1 && _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) == -1)
		{
			if (isAbstractClass == false || _g313.Copyright_LorriVik_g320 == false || _g256._g283)
			{
				_g1318._g1347(ref code, Copyright_LorriVik_g1975._g2023, Copyright_LorriVik_g1975._g2048 + " " + Copyright_LorriVik_g1975._g2023, false, false, true);
			}
		}

		// For non-prototypes, an access word is added when _g416's helper finds none. main in a
		// static context gets none. Interface members get one, and outside a type also have the
		// new-style modifier replaced. Members whose header shows the enclosing type before '('
		// are constructors or finalizers. Lines with no enclosing type get none.
		if (isPrototype == false)
		{
			bool addAccessModifier;
			bool replaceNewModifier = false;

			if (_g416.Copyright_LorriVik_g435(code).Length == 0)
			{
				if (_g1318.Copyright_LorriVik_g1355(code, "main", 0, false, false) > -1 && isStaticContext)
				{
					addAccessModifier = false;
				}
				else if (isInterface)
				{
					addAccessModifier = true;

					if (enclosingTypeName.Length == 0)
					{
						replaceNewModifier = true;
					}
				}
				else if (enclosingTypeName.Length > 0)
				{
					int nameIndex = _g1318._g1354(code, enclosingTypeName, 0, false, true);

					if (nameIndex > -1 && nameIndex < parenIndex)
					{
						if (isStaticContext)
						{
							addAccessModifier = false;
						}
						else
						{
							// A header starting with '~' is a finalizer. In CLI mode '~' becomes
							// an access word, another word and '!'. Otherwise a Finalize method is
							// emitted with a note. When _g166's flag is set, the body lacks
							// this.Dispose(false); and a '{' line is found, a call to _g166's
							// Dispose replacement with false is inserted after that brace. The
							// method returns as MethodBlock.
							if (_g1308.Copyright_LorriVik_g1310(code.TrimStart(new char[] { }), '~'))
							{
								// Finalizer.

								if (_g313._g322)
								{
									_g1318._g1347(ref code, "~", Copyright_LorriVik_g1975._g2026 + " " + Copyright_LorriVik_g1975._g2028 + " !", false, false, true);
								}
								else
								{
									_g998._g1019(_g997.Finalizer);
									code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2026 + " " + Copyright_LorriVik_g1975._g2049 + " Finalize()";
								}

								int disposeLine;
								int braceLine;
								if (_g166.Copyright_LorriVik_g190 && !_g508._g521(lines, "this.Dispose(false);", lineIndex, true, false, out disposeLine, "", false) && _g508._g521(lines, "{", lineIndex, true, false, out braceLine, "", false))
								{
									lines.Insert(braceLine + 1, _g1318.Copyright_LorriVik_g1325(code) + _g1697.Copyright_LorriVik_g1720 + Copyright_LorriVik_g1975._g2039 + "->" + _g166.Copyright_LorriVik_g220 + "(false);");
								}

								blockKind = _g1848.MethodBlock;

								return;
							}

							addAccessModifier = true;
						}
					}
					else
					{
						addAccessModifier = true;
					}
				}
				else
				{
					addAccessModifier = false;
				}
			}
			else
			{
				addAccessModifier = false;
			}

			Copyright_LorriVik_g1810(ref code, isInterface, replaceNewModifier, addAccessModifier);
		}

		string whitespace = _g1318.Copyright_LorriVik_g1325(code);

		List<string> indexerParameterTypes = new List<string>();

		bool isIndexer;
		// Indexers are recognised by a keyword constant followed by '[', with or without a space.
		// Brackets become parentheses so the header can be split like a method's, and the keyword
		// is replaced by another constant used as the indexer name.
		if (_g1318._g1354(code, Copyright_LorriVik_g1975._g2039 + "[", 0, false, true) > -1 || _g1318._g1354(code, Copyright_LorriVik_g1975._g2039 + " [", 0, false, true) > -1)
		{
			isIndexer = true;

			code = code.Replace("[", "(");
			code = code.Replace("]", ")");
			_g1318._g1347(ref code, Copyright_LorriVik_g1975._g2039, Copyright_LorriVik_g1975._g1988, false, false, true);
		}
		else
		{
			isIndexer = false;
		}

		// Abstract declarations lose a keyword constant, and _g1318._g1357 is applied to the line
		// afterwards.
		if (isAbstractDeclaration)
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g1976, "", false, false, true);
			_g1318._g1357(ref code);
		}

		bool isOperator = false;
		string returnType = "";
		bool isConversionOperator = false;
		string methodName;
		// The '(' position is taken again because the edits above moved text; -1 means a property
		// without parameters.
		int signatureParenIndex = _g416._g449(code);

		if (signatureParenIndex > -1)
		{
			string header = code.Substring(0, signatureParenIndex).Trim();
			methodName = _g1318._g1372(header);
			bool isConstructorOutsideClass = false;

			// Outside a type, a header of one token, or of two tokens when the line has modifiers
			// or a static word before '(', is treated as a constructor written outside its class,
			// and a note is raised.
			int headerTokenCount = _g1318._g1352(header, ' ').Length;
			if (enclosingTypeName.Length == 0 && headerTokenCount <= 2)
			{
				if (headerTokenCount == 2)
				{
					int staticIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2036, 0, false, true);

					if (_g416.Copyright_LorriVik_g445(code) || staticIndex > -1 && staticIndex < signatureParenIndex)
					{
						isConstructorOutsideClass = true;
					}
				}
				else if (headerTokenCount == 1)
				{
					isConstructorOutsideClass = true;
				}

				if (isConstructorOutsideClass)
				{
					_g998._g1019(_g997.ConstructorOutsideOfClass);
				}
			}

			// A constructor is a header whose name equals the enclosing type (or one flagged
			// above) and that lacks the operator keyword constant.
			if (methodName == enclosingTypeName || isConstructorOutsideClass)
			{
				if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2021, 0, false, true) == -1)
				{
					isConstructor = true;

					int closingParenIndex = _g102._g107(code, signatureParenIndex, _g101.Round);

					if (closingParenIndex > -1)
					{
						// Text after the first ':' past the parameter list is cut into
						// constructorInitializer, e.g. the base or own constructor call.
						int initializerColonIndex = _g1308._g1314(code, ":", closingParenIndex);

						if (initializerColonIndex > -1)
						{
							constructorInitializer = code.Substring(initializerColonIndex + 1).Trim();
							code = code.Substring(0, initializerColonIndex);
						}
					}

					// Static constructors in native or _g321 mode return here as MethodBlock; the
					// rest of the header conversion is skipped.
					if (isStaticContext)
					{
						if (_g313.Copyright_LorriVik_g320 || _g313._g321)
						{
							blockKind = _g1848.MethodBlock;
							return;
						}
					}
				}
			}

			// headerModifiers is the header minus the trailing name. For operators it ends with
			// the operator keyword, which is removed before the return type is looked for.
			string headerModifiers = header.Substring(0, header.Length - methodName.Length).Trim();
			string modifiers;

			if (_g1318._g1331(headerModifiers, Copyright_LorriVik_g1975._g2021, false, true))
			{
				isOperator = true;
				headerModifiers = headerModifiers.Substring(0, headerModifiers.Length - Copyright_LorriVik_g1975._g2021.Length).Trim();

				// Operators with either conversion keyword are conversion operators, whose name is
				// also their return type. Other operators and ordinary methods take the return
				// type from the end of the modifiers via _g508._g539, and the rest stays as
				// modifiers.
				if (_g1308._g1314(headerModifiers, Copyright_LorriVik_g1975._g2008) > -1)
				{
					returnType = methodName;
					_g1318._g1347(ref headerModifiers, " " + Copyright_LorriVik_g1975._g2008, "", false, false, true);
					modifiers = headerModifiers;
					isConversionOperator = true;
				}
				else if (_g1308._g1314(headerModifiers, Copyright_LorriVik_g1975._g1996) > -1)
				{
					returnType = methodName;
					modifiers = headerModifiers;
					isConversionOperator = true;
				}
				else
				{
					returnType = _g508._g539(headerModifiers);
					modifiers = headerModifiers.Substring(0, headerModifiers.Length - returnType.Length).Trim();

					_g1793(ref returnType);

					if (methodName == Copyright_LorriVik_g1975._g2041)
					{
						// Overloading the true and false operators has no equivalent, so each
						// raises its own note.
						_g998._g1019(_g997.NoEquivalentToOverloadingTrueOperator);
					}
					else if (methodName == Copyright_LorriVik_g1975._g1998)
					{
						_g998._g1019(_g997.NoEquivalentToOverloadingFalseOperator);
					}
				}
			}
			else
			{
				isOperator = false;

				if (isConstructor)
				{
					returnType = "";
					modifiers = headerModifiers.Trim();
				}
				else
				{
					returnType = _g508._g539(headerModifiers);
					modifiers = headerModifiers.Substring(0, headerModifiers.Length - returnType.Length).Trim();

					_g1793(ref returnType);
				}
			}

			// An empty modifier list on a non-prototype gets a default modifier word.
			if (modifiers.Length == 0 && !isPrototype)
			{
				modifiers = Copyright_LorriVik_g1975._g2026;
			}

			string parameters = "";
			// A leading keyword constant followed by a space is dropped from the parameter text
			// before conversion.
			string parameterText = _g102._g103(code, signatureParenIndex, _g101.Round).Trim();

			if (parameterText.Length > 0)
			{
				if (_g1308._g1312(parameterText, Copyright_LorriVik_g1975._g2039 + " "))
				{
					parameterText = parameterText.Substring(Copyright_LorriVik_g1975._g2039.Length + 1);
				}

				// An operator named after the enclosing type is a cast to that type; in native
				// mode a note is raised for it.
				bool isCastToEnclosingType = isOperator && enclosingTypeName == methodName;

				if (isCastToEnclosingType && _g313.Copyright_LorriVik_g320)
				{
					_g998._g1019(_g997.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType);
				}

				// _g1801 converts the parameter list and counts the parameters. It fills
				// indexerParameterTypes and parameterSignatures and, for member operators in
				// native mode, may consume the first parameter as castOperandName.
				_g1801(parameterText, out parameters, out parameterCount, isOperator, isCastToEnclosingType, ref castOperandName, isAbstractDeclaration, isAutoProperty, isPrototype, indexerParameterTypes, parameterSignatures, registerParameters, enclosingTypeName, false, -1, omitOutAttribute, isConstructor);
			}

			// Constructors are rebuilt as whitespace, modifiers, name and parameters; the template
			// header is emitted through precedingLines.
			if (isConstructor)
			{
				blockKind = _g1848.MethodBlock;

				if (templateHeader.Length > 0)
				{
					precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
				}

				code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + methodName + "(" + parameters + ")";
			}
			else if (returnType == Copyright_LorriVik_g1975._g2049)
			{
				blockKind = _g1848.MethodBlock;

				if (templateHeader.Length > 0)
				{
					precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
				}

				code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + Copyright_LorriVik_g1975._g2049 + " " + methodName + "(" + parameters + ")";

				// Abstract declarations get a prefix keyword unless it is already there or the
				// member is native with a template header, and they always get a trailing keyword.
				// Abstract and prototype declarations end with ';'.
				if (isAbstractDeclaration)
				{
					if (_g313.Copyright_LorriVik_g320 == false || templateHeader.Length <= 0)
					{
						if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) == -1)
						{
							code = whitespace + Copyright_LorriVik_g1975._g2048 + " " + code.Trim();
						}
					}

					code = code + " " + Copyright_LorriVik_g1975._g1976;
				}

				if (isAbstractDeclaration || isPrototype)
				{
					code = code + ";";
				}
			}
			else
			{
				// Other return types are split by _g1512._g1519 and kept in returnTypeInfo. They
				// are rendered three ways: returnTypeBase without a suffix, returnTypeDeclaration
				// as written before a name, and returnTypeCompact with the suffix attached without
				// _g166._g209's spacing.
				string returnTypeName;
				string returnTypeArguments;
				string returnArraySizes;
				_g1512._g1519(returnType, out returnTypeName, out returnTypeArguments, out returnArraySizes);

				returnTypeInfo = new _g1686(returnTypeName, returnTypeArguments, returnArraySizes);

				string convertedReturnType = _g1824._g1838(returnTypeName);

				string returnPointerSuffix = _g166.Copyright_LorriVik_g210(convertedReturnType, false);

				string returnTypeBase;
				string returnTypeDeclaration;
				string returnTypeCompact;

				if (returnArraySizes.Length > 0)
				{
					string arrayType = _g166._g214(convertedReturnType, returnArraySizes, returnTypeArguments, returnPointerSuffix);
					returnTypeBase = arrayType;
					returnTypeDeclaration = arrayType + _g166._g209("^");
					returnTypeCompact = arrayType + "^";
				}
				else
				{
					string templateSuffix = _g166._g248(convertedReturnType, returnTypeArguments);
					string fullReturnType = convertedReturnType + templateSuffix;

					// Wrapped types use _g256._g311<...>. returnTypeBase leaves out the closing
					// '>', which the declaration forms add.
					if (_g256._g309(returnPointerSuffix))
					{
						returnTypeBase = _g256._g311 + "<" + fullReturnType.Replace(".", "::");
						returnTypeDeclaration = returnTypeBase + "> ";
						returnTypeCompact = returnTypeDeclaration.TrimEnd(new char[] { });
					}
					else
					{
						returnTypeBase = fullReturnType.Replace(".", "::");
						returnTypeDeclaration = fullReturnType.Replace(".", "::") + _g166._g209(returnPointerSuffix);
						returnTypeCompact = fullReturnType.Replace(".", "::") + returnPointerSuffix;
					}
				}

				// Operators are OperatorBlock. Conversion operators place the target type and its
				// suffix after the operator keyword, and other operators keep the return type in
				// front.
				if (isOperator)
				{
					blockKind = _g1848.OperatorBlock;

					if (templateHeader.Length > 0)
					{
						precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
					}

					if (isConversionOperator)
					{
						string operatorPointerSuffix = _g166.Copyright_LorriVik_g210(methodName, false);

						code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + Copyright_LorriVik_g1975._g2021 + " " + methodName + operatorPointerSuffix + "(" + parameters + ")";
					}
					else
					{
						code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + returnTypeDeclaration + Copyright_LorriVik_g1975._g2021 + " " + methodName + "(" + parameters + ")";
					}
				}
				else if (isIndexer)
				{
					blockKind = _g1848.PropertyBlock;

					// Abstract, auto or prototype indexers keep only accessor declarations. The
					// brace block is checked for getter and setter, and each present accessor is
					// declared with the indexer parameters. The setter takes an extra value
					// parameter whose type is spelled with a constant suffix or in compact form,
					// depending on a _g256 option.
					if (isAbstractDeclaration || isAutoProperty || isPrototype)
					{
						int braceIndex = _g1308._g1316(code, '{');

						string accessorBody = code.Substring(braceIndex);
						code = code.Substring(0, braceIndex).TrimEnd(new char[] { ' ' });

						bool noSetter;
						bool noGetter;
						_g416.Copyright_LorriVik_g455(accessorBody, out noSetter, out noGetter);

						bool hasGetter = !noGetter;
						bool hasSetter = !noSetter;

						string abstractSuffix = isAbstractDeclaration ? " " + Copyright_LorriVik_g1975._g1976 : "";

						string accessorDeclarations;
						if (hasGetter && hasSetter)
						{
							if (_g256.Copyright_LorriVik_g305)
							{
								accessorDeclarations = "{" + returnTypeDeclaration + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + "(" + parameters + ")" + abstractSuffix + "; " + Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + parameters + ", " + returnTypeDeclaration.Replace(".", "::") + Copyright_LorriVik_g1975._g2047 + ")" + abstractSuffix + ";}";
							}
							else
							{
								accessorDeclarations = "{" + returnTypeDeclaration + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + "(" + parameters + ")" + abstractSuffix + "; " + Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + parameters + ", " + returnTypeCompact.Replace(".", "::") + ")" + abstractSuffix + ";}";
							}
						}
						else if (hasGetter)
						{
							accessorDeclarations = "{" + returnTypeDeclaration + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + "(" + parameters + ")" + abstractSuffix + ";}";
						}
						else if (hasSetter)
						{
							if (_g256.Copyright_LorriVik_g305)
							{
								accessorDeclarations = "{" + Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + parameters + ", " + returnTypeDeclaration.Replace(".", "::") + Copyright_LorriVik_g1975._g2047 + ")" + abstractSuffix + ";}";
							}
							else
							{
								accessorDeclarations = "{" + Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + parameters + ", " + returnTypeCompact.Replace(".", "::") + ")" + abstractSuffix + ";}";
							}
						}
						else
						{
							accessorDeclarations = "";
						}

						// The indexer signature lists only parameter types, each followed by the
						// suffix _g166 picks for it, separated by ", ".
						string indexerParameters = "";
						for (int index = 0; index < indexerParameterTypes.Count; index++)
						{
							if (index > 0)
							{
								indexerParameters += ", ";
							}

							indexerParameters += indexerParameterTypes[index];

							indexerParameters += _g166.Copyright_LorriVik_g210(indexerParameterTypes[index], false);
						}

						if (templateHeader.Length > 0)
						{
							precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
						}

						code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + (isAbstractDeclaration ? Copyright_LorriVik_g1975._g2048 + " " : "") + Copyright_LorriVik_g1975._g2027 + " " + returnTypeDeclaration + Copyright_LorriVik_g1975._g1988 + "[" + indexerParameters + "]" + accessorDeclarations;
					}
					else
					{
						bool hasGetter;
						bool hasSetter;
						int getterLine;
						int setterLine;
						// Indexers with bodies: _g416._g452 locates the getter and setter lines.
						// In native mode, when the setter comes first and both bodies have braces
						// with found ends, the setter lines collected by _g508._g529 are inserted
						// after the getter's end line.
						_g416._g452(lines, lineIndex, out hasGetter, out hasSetter, out getterLine, out setterLine);

						if (_g313.Copyright_LorriVik_g320)
						{
							if (hasGetter)
							{
								int getterBraceLine;
								if (hasSetter && setterLine < getterLine && _g508._g521(lines, "{", getterLine + 1, true, false, out getterBraceLine, "", false))
								{
									int getterEndLine = _g508._g518(lines, getterBraceLine);

									int setterBraceLine;
									if (getterEndLine > -1 && _g508._g521(lines, "{", setterLine + 1, true, false, out setterBraceLine, "", false))
									{
										int setterEndLine = _g508._g518(lines, setterBraceLine);

										if (setterEndLine > -1)
										{
											List<string> setterLines = new List<string>();
											_g508._g529(lines, setterLine, setterLines);
											lines.InsertRange(getterEndLine + 1, setterLines);
										}
									}
								}
							}
						}

						string indexerParameters = "";
						for (int index = 0; index < indexerParameterTypes.Count; index++)
						{
							if (index > 0)
							{
								indexerParameters += ", ";
							}

							indexerParameters += indexerParameterTypes[index];

							indexerParameters += _g166.Copyright_LorriVik_g210(indexerParameterTypes[index], false);
						}

						if (templateHeader.Length > 0)
						{
							precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
						}

						string indexerName;
						// An explicit interface indexer named like "IList.default" becomes the
						// indexer constant plus "_IList". Other indexers use the constant alone.
						if (_g1308._g1313(methodName, ".default"))
						{
							int dotIndex = _g1308._g1317(methodName, '.');
							string interfaceName = methodName.Substring(0, dotIndex);
							indexerName = Copyright_LorriVik_g1975._g1988 + "_" + interfaceName;
						}
						else
						{
							indexerName = Copyright_LorriVik_g1975._g1988;
						}

						code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + Copyright_LorriVik_g1975._g2027 + " " + returnTypeDeclaration + indexerName + "[" + indexerParameters + "]";

						// propertyInfo carries the base type, its suffix and the converted
						// parameters back to the caller.
						propertyInfo.Copyright_LorriVik_g1850 = returnTypeBase;
						propertyInfo._g1851 = returnPointerSuffix;
						propertyInfo._g1857 = parameters;
					}
				}
				else
				{
					blockKind = _g1848.MethodBlock;

					if (templateHeader.Length > 0)
					{
						precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
					}

					code = whitespace + (modifiers.Length > 0 ? modifiers + " " : "") + returnTypeDeclaration + methodName + "(" + parameters + ")";

					if (isAbstractDeclaration)
					{
						if (_g313.Copyright_LorriVik_g320 == false || templateHeader.Length <= 0)
						{
							if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) == -1)
							{
								code = whitespace + Copyright_LorriVik_g1975._g2048 + " " + code.Trim();
							}
						}

						code = code + " " + Copyright_LorriVik_g1975._g1976;
					}

					if (isAbstractDeclaration || isPrototype)
					{
						code = code + ";";
					}
				}
			}
		}
		else
		{
			// No '(' means a property. For abstract, auto or prototype properties the accessor
			// block in braces is cut off. For auto properties, text after it is stored in
			// propertyInfo._g1859 without trailing ';' or spaces: "int X { get; set; } = 5;"
			// stores " = 5".
			blockKind = _g1848.PropertyBlock;

			string accessorBlock = "";

			if (isAbstractDeclaration || isAutoProperty || isPrototype)
			{
				int braceIndex = _g1308._g1316(code, '{');

				int closingBraceIndex = _g102._g107(code, braceIndex, _g101.Curly);

				if (closingBraceIndex > -1)
				{
					accessorBlock = code.Substring(braceIndex, 1 + closingBraceIndex - braceIndex);
					if (isAutoProperty && closingBraceIndex < code.Length - 1)
					{
						propertyInfo._g1859 = code.Substring(closingBraceIndex + 1).TrimEnd(new char[] { ';', ' ' });
					}

					code = code.Substring(0, braceIndex).TrimEnd(new char[] { ' ' });
				}
			}

			// The property name is the last token. What precedes it is split into return type
			// (from _g508._g539) and modifiers, which default to a modifier word for
			// non-prototypes.
			methodName = Copyright_LorriVik_g885._g891(code);
			string typeAndModifiers = code.Substring(0, code.Length - methodName.Length).Trim();

			returnType = _g508._g539(typeAndModifiers);

			string propertyModifiers = typeAndModifiers.Substring(0, typeAndModifiers.Length - returnType.Length).Trim();

			_g1793(ref returnType);

			if (propertyModifiers.Length == 0 && isPrototype == false)
			{
				propertyModifiers = Copyright_LorriVik_g1975._g2026;
			}

			string typeName;
			string typeArguments;
			string arraySizes;
			_g1512._g1519(returnType, out typeName, out typeArguments, out arraySizes);

			returnTypeInfo = new _g1686(typeName, typeArguments, arraySizes);

			string convertedType = _g1824._g1838(typeName);

			string pointerSuffix = _g166.Copyright_LorriVik_g210(convertedType, false);

			bool isWrapped = false;
			string arrayType;
			string baseType;
			string typeSuffix;
			string declaredType;

			// declaredType is the type as written before the name. typeSuffix is what the caller
			// appends to baseType to rebuild it: '^' for arrays, '>' for wrapped types, otherwise
			// the pointer suffix.
			if (arraySizes.Length > 0)
			{
				arrayType = _g166._g214(convertedType, arraySizes, typeArguments, pointerSuffix);
				baseType = arrayType;
				typeSuffix = "^";
				declaredType = arrayType + _g166._g209("^");
			}
			else
			{
				arrayType = "";
				string templateSuffix = _g166._g248(convertedType, typeArguments);
				string fullType = convertedType + templateSuffix;

				if (_g256._g309(pointerSuffix))
				{
					baseType = _g256._g311 + "<" + fullType.Replace(".", "::");
					typeSuffix = ">";
					declaredType = baseType + "> ";
					isWrapped = true;
				}
				else
				{
					baseType = fullType.Replace(".", "::");
					typeSuffix = pointerSuffix;
					declaredType = fullType.Replace(".", "::") + _g166._g209(pointerSuffix);
				}
			}

			// Declaration-only properties: getter and setter declarations are generated from the
			// accessor block. The getter returns declaredType. The setter parameter is the array
			// type with '^', the whole wrapped type, or the base type with '%' or its suffix as
			// _g166._g231 decides, possibly const. A _g256 option decides whether a constant
			// follows the parameter type.
			if (isAbstractDeclaration || isAutoProperty || isPrototype)
			{
				bool noSetter;
				bool noGetter;
				_g416.Copyright_LorriVik_g455(accessorBlock, out noSetter, out noGetter);

				bool hasGetter = !noGetter;
				bool hasSetter = !noSetter;

				string abstractSuffix = isAbstractDeclaration ? " " + Copyright_LorriVik_g1975._g1976 : "";

				string getter;
				if (hasGetter)
				{
					getter = declaredType + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + "()" + abstractSuffix + ";";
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
						if (_g256.Copyright_LorriVik_g305)
						{
							setter = Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + arrayType + _g166._g209("^") + Copyright_LorriVik_g1975._g2047 + ")" + abstractSuffix + ";";
						}
						else
						{
							setter = Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + arrayType + "^)" + abstractSuffix + ";";
						}
					}
					else if (isWrapped)
					{
						setter = Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + declaredType.TrimEnd(new char[] { }) + ")" + abstractSuffix + ";";
					}
					else
					{
						// std::wstring and other std:: types are passed to _g166._g231 as separate
						// cases when choosing const and reference.
						bool isWideString = baseType == "std::wstring";
						bool isStandardType = !isWideString && _g1308._g1312(baseType, "std::");

						bool isConst;
						bool isReference;
						_g166._g231(convertedType, isWideString, isStandardType, false, false, true, false, out isConst, out isReference);

						string parameterSuffix = isReference ? "%" : typeSuffix;

						if (_g256.Copyright_LorriVik_g305)
						{
							setter = Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + (isConst ? "const " : "") + baseType.Replace(".", "::") + _g166._g209(parameterSuffix) + Copyright_LorriVik_g1975._g2047 + ")" + abstractSuffix + ";";
						}
						else
						{
							setter = Copyright_LorriVik_g1975._g2049 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + "(" + (isConst ? "const " : "") + baseType.Replace(".", "::") + parameterSuffix + ")" + abstractSuffix + ";";
						}
					}
				}
				else
				{
					setter = "";
				}

				string accessors;
				if (hasGetter && hasSetter)
				{
					accessors = "{" + getter + " " + setter + "}";
				}
				else if (hasGetter)
				{
					accessors = "{" + getter + "}";
				}
				else if (hasSetter)
				{
					accessors = "{" + setter + "}";
				}
				else
				{
					accessors = "";
				}

				if (templateHeader.Length > 0)
				{
					precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
				}

				// The abstract prefix keyword is added for abstract declarations, except in native
				// mode with a template header.
				code = whitespace + (propertyModifiers.Length > 0 ? propertyModifiers + " " : "") + (isAbstractDeclaration && (_g313.Copyright_LorriVik_g320 == false || templateHeader.Length <= 0) ? Copyright_LorriVik_g1975._g2048 + " " : "") + Copyright_LorriVik_g1975._g2027 + " " + declaredType + methodName + accessors;
			}
			else
			{
				// Properties with bodies only get their header. Name, type and suffix go into
				// propertyInfo; wrapped types store the whole declared type with an empty suffix.
				bool hasGetter;
				bool hasSetter;
				int getterLine;
				int setterLine;
				_g416._g452(lines, lineIndex, out hasGetter, out hasSetter, out getterLine, out setterLine);

				if (templateHeader.Length > 0)
				{
					precedingLines.Append(_g1318._g1323 + whitespace + templateHeader);
				}

				code = whitespace + (propertyModifiers.Length > 0 ? propertyModifiers + " " : "") + Copyright_LorriVik_g1975._g2027 + " " + declaredType + methodName;

				propertyInfo._g613 = methodName;
				if (isWrapped)
				{
					propertyInfo.Copyright_LorriVik_g1850 = declaredType.TrimEnd(new char[] { });
					propertyInfo._g1851 = "";
				}
				else
				{
					propertyInfo.Copyright_LorriVik_g1850 = baseType;
					propertyInfo._g1851 = typeSuffix;
				}
			}
		}

		// A modifier word found anywhere is removed. Properties record it in propertyInfo._g1854;
		// other kinds get it appended after the signature.
		if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2034, 0, false, true) > -1)
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2034 + " ", "", false, false, true);

			if (blockKind == _g1848.PropertyBlock)
			{
				propertyInfo._g1854 = true;
			}
			else
			{
				code = code + " " + Copyright_LorriVik_g1975._g2034;
			}
		}

		// Properties containing this keyword constant are flagged in propertyInfo._g1856.
		if (blockKind == _g1848.PropertyBlock && _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) > -1)
		{
			propertyInfo._g1856 = true;
		}

		// This modifier word is removed, then appended at the end (or flagged for properties). The
		// exception is native mode when the line mentions one of interfaceNames, where it is
		// dropped.
		if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2023, 0, false, true) > -1)
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2023 + " ", "", false, false, true);

			bool interfaceNameFound = false;

			if (interfaceNames != null && _g313.Copyright_LorriVik_g320)
			{
				foreach (string interfaceName in interfaceNames)
				{
					if (_g1318.Copyright_LorriVik_g1355(code, interfaceName, 0, false, true) > -1)
					{
						interfaceNameFound = true;
						break;
					}
				}
			}

			if (!interfaceNameFound)
			{
				if (blockKind == _g1848.PropertyBlock)
				{
					propertyInfo._g1853 = true;
				}
				else
				{
					code = code + " " + Copyright_LorriVik_g1975._g2023;
				}
			}
		}

		// The creation keyword word is removed. Outside static and interface contexts, properties
		// are flagged and CLI methods get it appended at the end.
		if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2017, 0, false, true) > -1)
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2017 + " ", "", false, false, true);

			if (isStaticContext == false && isInterface == false)
			{
				if (blockKind == _g1848.PropertyBlock)
				{
					propertyInfo.Copyright_LorriVik_g1855 = true;
				}
				else if (_g313._g322)
				{
					code = code + " " + Copyright_LorriVik_g1975._g2017;
				}
			}
		}

		if (!isOperator)
		{
			// For non-operators, a dotted name marks an explicit interface implementation. The
			// name is flattened by a helper, or its dots become '_' when _g2157._g2163 reports the
			// flattened name as taken, and the name is replaced in code.
			if (_g1308._g1316(methodName, '.') > -1)
			{
				// Explicit interface implementation.

				isExplicitImplementation = true;

				string flattenedName = Copyright_LorriVik_g885.Copyright_LorriVik_g890(methodName);
				bool nameInUse = _g2157._g2163(flattenedName);
				if (nameInUse)
				{
					flattenedName = methodName.Replace(".", "_");
				}

				_g1318._g1347(ref code, methodName, flattenedName, false, false, true);

				// In native mode one access word is turned into another for explicit
				// implementations.
				if (_g313.Copyright_LorriVik_g320)
				{
					_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2026, Copyright_LorriVik_g1975._g2029, false, false, true);
				}

				if (blockKind == _g1848.PropertyBlock)
				{
					propertyInfo._g1852 = methodName.Replace(".", "::");
					propertyInfo._g613 = flattenedName;
				}
				else if (_g313._g322)
				{
					if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2034, 0, false, true) == -1)
					{
						code = code + " " + Copyright_LorriVik_g1975._g2034;
					}

					// CLI methods get a trailing keyword if missing and " = Interface::Member".
					// Interface type arguments cut off earlier go back before the last dot:
					// "IFoo.Bar" with "<int>" yields "IFoo<int>::Bar".
					if (interfaceTypeArguments.Length > 0)
					{
						int dotIndex = _g1308._g1317(methodName, '.');
						methodName = methodName.Insert(dotIndex, interfaceTypeArguments);
					}

					code = code + " = " + methodName.Replace(".", "::");
				}
			}
			else
			{
				// Undotted names are checked against each base type. The return type becomes a
				// signature key: a fixed key for an empty or keyword return type, otherwise one
				// built by _g416._g463 from its parts. The first registry that knows the base
				// decides, by name, parameter count, signatures and key, whether this member
				// implements it.
				foreach (string baseType in baseTypes)
				{
					string baseName;
					string baseTypeArguments;
					int typeArgumentCount;

					int openAngle = _g1318._g1354(baseType, '<', 0);
					if (openAngle > -1)
					{
						baseName = baseType.Substring(0, openAngle).Trim();
						baseTypeArguments = _g102._g103(baseType, openAngle, _g101.Angle).Trim();
						string angleText = baseType.Substring(openAngle);
						typeArgumentCount = _g843._g853(angleText);
					}
					else
					{
						baseName = baseType;
						baseTypeArguments = "";
						typeArgumentCount = 0;
					}

					string signatureKey;

					if (returnType.Length == 0 || returnType == Copyright_LorriVik_g1975._g2049)
					{
						signatureKey = _g1318._g1337(Copyright_LorriVik_g1975._g2049);
					}
					else
					{
						string keyTypeName;
						string keyTypeArguments;
						string keyArraySizes;
						_g1512._g1519(returnType, out keyTypeName, out keyTypeArguments, out keyArraySizes);

						int firstCount;
						int secondCount;
						bool isInterfaceType = _g843._g851(interfaceNames, keyTypeName, keyTypeArguments, out firstCount, out secondCount);

						signatureKey = _g416._g463(keyTypeName, keyTypeArguments, keyArraySizes, isInterfaceType, firstCount, secondCount);
					}

					string newName = "";
					string oldName = "";

					if (_g2157._g72(baseName))
					{
						if (_g2157.Copyright_LorriVik_g75(baseName, baseTypeArguments, typeArgumentCount, methodName, parameterCount, parameterSignatures, signatureKey, out newName, out oldName, false) == false)
						{
							continue;
						}

						isExplicitImplementation = true;
						break;
					}

					if (_g638.Copyright_LorriVik_g640._g72(baseName))
					{
						if (_g638.Copyright_LorriVik_g640.Copyright_LorriVik_g75(baseName, baseTypeArguments, typeArgumentCount, methodName, parameterCount, parameterSignatures, signatureKey, out newName, out oldName, false) == false)
						{
							continue;
						}

						isExplicitImplementation = true;
						break;
					}

					if (_g638._g641._g72(baseName) && _g638._g641.Copyright_LorriVik_g75(baseName, baseTypeArguments, typeArgumentCount, methodName, parameterCount, parameterSignatures, signatureKey, out newName, out oldName, false))
					{
						isExplicitImplementation = true;
						break;
					}
				}
			}

			// Outside native mode an implementing member is marked as overriding. Properties get
			// _g1854 unless _g1856 or _g1853 is already set. Methods get a prefix keyword and, if
			// missing, a trailing one.
			if (isExplicitImplementation && _g313.Copyright_LorriVik_g320 == false)
			{
				if (blockKind == _g1848.PropertyBlock)
				{
					if (propertyInfo._g1856 == false && propertyInfo._g1853 == false)
					{
						propertyInfo._g1854 = true;
					}
				}
				else if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2048, 0, false, true) == -1)
				{
					code = whitespace + Copyright_LorriVik_g1975._g2048 + " " + code.Trim();

					if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2034, 0, false, true) == -1)
					{
						code = code + " " + Copyright_LorriVik_g1975._g2034;
					}
				}
			}
		}

		// Outside native mode, non-static property blocks with bodies drop the keyword word
		// flagged in _g1856; the flag itself stays set.
		if (_g313.Copyright_LorriVik_g320 == false && isStaticContext == false && blockKind == _g1848.PropertyBlock && propertyInfo._g1856 &&
			!(isPrototype || isAbstractDeclaration || isAutoProperty))
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2048 + " ", "", false, false, true);
		}

		// Constructor initializers come in two kinds. One starting with a keyword constant calls
		// the base, which needs baseClassName, else a note is raised. Anything else calls another
		// own constructor; it is kept only when _g256._g288 allows it and the enclosing type is
		// known, and is otherwise cleared with a note.
		if (isConstructor && constructorInitializer.Length > 0)
		{
			bool callsBase = false;
			bool callsThis = false;

			if (_g1308._g1312(constructorInitializer, Copyright_LorriVik_g1975.Copyright_LorriVik_g1980))
			{
				if (baseClassName.Length == 0)
				{
					_g998._g1019(_g997.NoBaseClassDetermined);
				}
				else
				{
					callsBase = true;
				}
			}
			else
			{
				// callsOwnConstructor is set for every non-base initializer, even when it is
				// cleared afterwards.
				callsOwnConstructor = true;

				if (_g256._g288)
				{
					if (enclosingTypeName.Length == 0)
					{
						_g998._g1019(_g997.NoCurrentClassDetermined);
					}
					else
					{
						callsThis = true;
					}
				}
				else
				{
					constructorInitializer = "";
					_g998._g1019(_g997.CallsToSameClassConstructor);
				}
			}

			// The initializer is converted with _g1881, and its argument text is reattached to the
			// base class name (dots as '::') or to the enclosing type name. With base class N.Base
			// and arguments (a, b), the result is "N::Base(a, b)" with the arguments as converted.
			if (callsBase || callsThis)
			{
				int initializerParenIndex = _g1308._g1316(constructorInitializer, '(');
				if (initializerParenIndex > -1)
				{
					string unusedOutput;
					string convertedInitializer = _g1881.Copyright_LorriVik_g1890(constructorInitializer, true, false, null, true, false, out unusedOutput, "", "");
					int convertedParenIndex = _g1308._g1316(convertedInitializer, '(');
					string arguments = _g102._g103(convertedInitializer, convertedParenIndex, _g101.Round);

					if (callsBase)
					{
						constructorInitializer = baseClassName.Replace(".", "::") + "(" + arguments + ")";
					}
					else if (callsThis)
					{
						constructorInitializer = enclosingTypeName + "(" + arguments + ")";
					}
				}
			}
		}

		// Method names flagged by _g896 are renamed at the "name(" position to what _g132._g144
		// returns.
		if (!isConstructor && !isOperator && _g896.Copyright_LorriVik_g905(methodName))
		{
			_g1318._g1348(ref code, methodName + "(", _g132._g144(methodName) + "(", false, false, true);
		}
	}

	/// <summary>
	/// Converts a comma-separated parameter list into declarations joined by ", ". Each item is
	/// parsed by _g416._g462. Reference modifiers and type kinds choose the suffix, attributes are
	/// kept or noted, params arrays get special forms, and typesOnly or declaration-only cases omit
	/// names. parameterTypes and parameterSignatures receive one entry per emitted item, and
	/// registerParameters stores names in _g2157.
	/// </summary>
	internal static void _g1801(string parameterList, out string parameters, out int parameterCount, bool isOperator, bool isCastToEnclosingType, ref string castOperandName, bool isAbstractDeclaration, bool typesOnly, bool isPrototype, List<string> parameterTypes, List<string> parameterSignatures, bool registerParameters, string enclosingTypeName, bool useScopeId, int scopeId, bool omitOutAttribute, bool isConstructor)
	{
		parameters = "";

		string[] items = _g1318._g1352(parameterList, ',');
		// parameterCount counts every item, including a first operator operand that is consumed
		// below.
		parameterCount = items.Length;

		int convertedCount = 0;

		for (int index = 0; index < parameterCount; index++)
		{
			items[index] = items[index].Trim();
			// __arglist replaces the whole list and stops conversion with a note.
			if (items[index] == "__arglist")
			{
				parameters = "__arglist";
				_g998._g1019(_g997.ArgListKeyword);
				return;
			}

			// An item without a space cannot be split into type and name. The unconverted list is
			// returned as is, replacing whatever was built so far.
			if (items[index].Contains(" ") == false)
			{
				parameters = parameterList;
				return;
			}

			string name;
			string typeArguments;
			string type;
			string arraySizes;
			string modifiers;
			bool unusedFlag;
			string defaultValue;
			bool unusedDefaultFlag;
			_g416._g462(items[index], out name, out typeArguments, out type, out arraySizes, out modifiers, out unusedFlag, out defaultValue, out unusedDefaultFlag);

			// A default value is cut off and kept as the text from '=' on, with a leading space,
			// to be re-appended after the declaration. CLI mode notes that optional parameters are
			// not converted.
			if (defaultValue.Length > 0)
			{
				int equalIndex = _g1308._g1316(items[index], '=');
				defaultValue = " " + items[index].Substring(equalIndex).Trim();
				items[index] = items[index].Substring(0, equalIndex).TrimEnd(new char[] { });

				if (_g313._g322)
				{
					_g998._g1019(_g997.OptionalParametersNotConvertedToCLI);
				}
			}
			else
			{
				defaultValue = "";
			}

			// In native mode, a member operator's first non-array parameter of the enclosing type
			// (or any type when there is no enclosing type) goes to castOperandName and is not
			// emitted. Other types raise a note and are kept.
			if (isOperator && _g313.Copyright_LorriVik_g320 && index == 0 && !isCastToEnclosingType && arraySizes.Length == 0)
			{
				// The first operand of a member operator is the object itself.

				if (type == enclosingTypeName || enclosingTypeName.Length == 0)
				{
					castOperandName = name;
					continue;
				}

				_g998._g1019(_g997.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType);
			}

			// convertedCount counts emitted parameters and decides where ", " separators go.
			convertedCount++;

			string originalTypeArguments;
			if (typeArguments.Length > 0)
			{
				originalTypeArguments = typeArguments;
				_g1793(ref typeArguments);
			}
			else
			{
				originalTypeArguments = "";
			}

			string convertedType = _g1824._g1838(type);

			// Outside CLI mode, an [Out] or fully qualified Out attribute group is removed from
			// the modifiers up to its matching ']'.
			if (!_g313._g322)
			{
				int outIndex = _g1308._g1314(modifiers, "[Out");
				if (outIndex == -1)
				{
					outIndex = _g1308._g1314(modifiers, "[System.Runtime.InteropServices.Out");
				}

				if (outIndex > -1)
				{
					int closingBracketIndex = _g102._g107(modifiers, outIndex, _g101.Square);
					if (closingBracketIndex > -1)
					{
						modifiers = modifiers.Remove(outIndex, 1 + closingBracketIndex - outIndex);
					}
				}
			}

			bool isStandardType = false;
			bool isWideString = false;
			bool isWideStringArray = false;

			// std::wstring is flagged separately as a scalar or an array; both flags exclude it
			// from the general std:: by-reference rule below.
			if (convertedType == "std::wstring")
			{
				if (arraySizes.Length == 0)
				{
					isWideString = true;
				}
				else
				{
					isWideStringArray = true;
				}
			}

			bool isByReference;
			string pointerSuffix;

			// An out-style keyword constant without an Out attribute makes the parameter
			// by-reference. In CLI mode, unless omitOutAttribute, the Out attribute is added:
			// merged into an existing '[' group or as a new group in front.
			if (_g1318.Copyright_LorriVik_g1355(modifiers, Copyright_LorriVik_g1975._g2022, 0, false, true) > -1 && !_g1318.Copyright_LorriVik_g1330(modifiers, "[Out", false, false) && !_g1318.Copyright_LorriVik_g1330(modifiers, "[System.Runtime.InteropServices.Out", false, false))
			{
				isByReference = true;
				_g1318._g1348(ref modifiers, Copyright_LorriVik_g1975._g2022, "", false, false, true);
				_g1318._g1357(ref modifiers);

				if (!omitOutAttribute && _g313._g322)
				{
					string outAttribute = "System::Runtime::InteropServices::Out";
					if (_g1308.Copyright_LorriVik_g1310(modifiers, '['))
					{
						modifiers = modifiers.Insert(1, outAttribute + ", ");
					}
					else
					{
						modifiers = "[" + outAttribute + "] " + modifiers;
					}
				}

				// By-reference parameters ask _g166 for a suffix with the reference flag set only
				// when the parameter is not an array.
				pointerSuffix = _g166.Copyright_LorriVik_g210(convertedType, arraySizes.Length == 0);
			}
			else if (_g1318.Copyright_LorriVik_g1355(modifiers, Copyright_LorriVik_g1975._g2031, 0, false, true) > -1)
			{
				// The ref-style keyword constant also makes the parameter by-reference, but adds
				// no attribute.
				isByReference = true;
				_g1318._g1348(ref modifiers, Copyright_LorriVik_g1975._g2031, "", false, false, true);
				_g1318._g1357(ref modifiers);

				pointerSuffix = _g166.Copyright_LorriVik_g210(convertedType, arraySizes.Length == 0);
			}
			else
			{
				isByReference = false;

				// In native mode, by-value std:: types other than wstring are passed as '%'
				// references. wstring uses '%' only with _g256._g261. dynamic gets no suffix and a
				// note.
				if (_g313.Copyright_LorriVik_g320 && !isWideString && !isWideStringArray && _g1308._g1312(convertedType, "std::"))
				{
					isStandardType = true;
					isByReference = true;
				}

				if (isStandardType || isWideString && _g256._g261)
				{
					pointerSuffix = "%";
				}
				else if (convertedType == "dynamic")
				{
					pointerSuffix = "";
					_g998._g1019(_g997.DynamicKeyword);
				}
				else
				{
					pointerSuffix = _g166.Copyright_LorriVik_g210(convertedType, isByReference);
				}
			}

			// A leading attribute is split off by _g1779._g1786. Native mode drops it with a note.
			// Otherwise a param: target is removed, so "[param: NotNull]" becomes "[NotNull]", and
			// the attribute is put back in front of the other modifiers.
			if (_g1308.Copyright_LorriVik_g1310(modifiers, '['))
			{
				string attribute;
				_g1779._g1786(ref modifiers, out attribute);

				if (_g313.Copyright_LorriVik_g320)
				{
					_g998._g1019(_g997.AttributeForNativeOutput);
				}
				else
				{
					if (_g1318.Copyright_LorriVik_g1330(_g1308._g1309(attribute), "[param:", true, false))
					{
						attribute = "[" + attribute.Substring(_g1308._g1316(attribute, ':') + 1).Trim();
					}

					modifiers = attribute + (modifiers.Length > 0 ? " " + modifiers : "");
				}
			}

			// A params-style keyword constant in native mode emits "std::vector<type> &name" under
			// a _g256 option, or "type name[sizes]". It adds a signature entry and skips the rest
			// of this item. Other modes replace the keyword with "...".
			if (_g1318._g1354(modifiers, Copyright_LorriVik_g1975._g2024, 0, false, true) > -1)
			{
				if (_g313.Copyright_LorriVik_g320)
				{
					if (convertedCount > 1)
					{
						parameters = parameters + ", ";
					}

					if (_g256.Copyright_LorriVik_g300)
					{
						parameters = parameters + "std::vector<" + convertedType + typeArguments + "> &" + name;
					}
					else
					{
						parameters = parameters + convertedType + typeArguments + " " + name + arraySizes;
					}

					if (parameterSignatures != null)
					{
						parameterSignatures.Add(_g416._g463(convertedType, typeArguments, arraySizes, false, -1, -1));
					}

					continue;
				}

				_g1318._g1347(ref modifiers, Copyright_LorriVik_g1975._g2024, "...", false, false, true);
			}

			string declaration;

			// Arrays use _g166's array type with '^', or '^%' when passed by reference outside
			// native mode. With typesOnly, or for abstract or prototype declarations without the
			// _g256 option, the name is omitted.
			if (arraySizes.Length > 0)
			{
				string arrayType = _g166._g214(convertedType, arraySizes, typeArguments, pointerSuffix);

				string handleSuffix;
				if (isByReference && !_g313.Copyright_LorriVik_g320)
				{
					handleSuffix = "^%";
				}
				else
				{
					handleSuffix = "^";
				}

				if (typesOnly || ((isAbstractDeclaration || isPrototype) && !_g256.Copyright_LorriVik_g305))
				{
					declaration = (modifiers.Length > 0 ? modifiers + " " : "") + arrayType + handleSuffix;
				}
				else
				{
					declaration = (modifiers.Length > 0 ? modifiers + " " : "") + arrayType + _g166._g209(handleSuffix) + name;
				}
			}
			else if (_g256.Copyright_LorriVik_g310(pointerSuffix, convertedType))
			{
				// Wrapped types become _g256._g311<type> with '%' before the name, prefixed with
				// const unless passed by reference.
				if (isByReference)
				{
					declaration = "";
				}
				else
				{
					declaration = "const ";
				}

				declaration += _g256._g311;

				string wrapper = declaration;
				declaration = wrapper + "<" + convertedType + typeArguments + ">" + _g166._g209("%") + name;
			}
			else
			{
				// A native constructor whose only parameter has the enclosing type is a
				// copy-constructor parameter. _g166._g231 decides from this and the other flags
				// whether to emit const and a '%' reference.
				bool isCopyConstructorParameter = _g313.Copyright_LorriVik_g320 && isConstructor && parameterCount == 1 && enclosingTypeName == type;

				bool isConst;
				bool isReference;
				_g166._g231(type, isWideString, isStandardType, isOperator, isByReference, false, isCopyConstructorParameter, out isConst, out isReference);

				string typeSuffix = _g166._g248(convertedType, typeArguments);

				declaration = (modifiers.Length > 0 ? modifiers + " " : "") + (isConst ? "const " : "") + convertedType.Replace(".", "::") + typeSuffix;
				if (typesOnly || ((isAbstractDeclaration || isPrototype) && !_g256.Copyright_LorriVik_g305))
				{
					declaration += isReference ? "%" : pointerSuffix;
				}
				else
				{
					declaration += isReference ? _g166._g209("%") : _g166._g209(pointerSuffix);
					declaration += name;
				}
			}

			if (defaultValue.Length > 0)
			{
				declaration += defaultValue;
			}

			// The first emitted declaration starts the list; later ones are appended after ", ".
			if (convertedCount == 1)
			{
				parameters = declaration;
			}
			else
			{
				parameters = parameters + ", " + declaration;
			}

			if (parameterTypes != null)
			{
				// parameterTypes receives the converted type followed by the array sizes, e.g. a
				// converted name plus "[]".
				parameterTypes.Add(convertedType + arraySizes);
			}

			if (parameterSignatures != null)
			{
				int firstCount;
				int secondCount;
				// The signature entry checks the type against _g1176's list with the unconverted
				// type arguments; the key itself uses the converted arguments.
				bool isInterfaceType = _g843._g851(_g1176.Copyright_LorriVik_g1195, convertedType, originalTypeArguments, out firstCount, out secondCount);

				parameterSignatures.Add(_g416._g463(convertedType, typeArguments, arraySizes, isInterfaceType, firstCount, secondCount));
			}

			if (registerParameters)
			{
				_g2157._g2158(name, false, false, enclosingTypeName, convertedType, isOperator, useScopeId ? scopeId : 0, false, false, false, originalTypeArguments, arraySizes, false, false, false, false, false, false, type);
			}

			if (isPrototype)
			{
				_g998._g1018("The parameter " + name + " was renamed since it is a keyword");
			}
		}
	}

	#endregion
	#region Foreach Statement Methods

	/// <summary>
	/// Converts a foreach header. The loop variable comes from parsing the declaration inside the
	/// parentheses, and the collection is the text after it up to ')'. Under a _g256 option,
	/// implicit or object-typed variables become auto, with the element type inferred from the
	/// collection. Native mode rebuilds the header as a range loop or a const_iterator loop over
	/// the resolved container. Elsewhere the declaration is replaced in place and keywords
	/// adjusted. The variable is registered at scopeId + 1.
	/// </summary>
	internal static void _g1802(ref string code, int scopeId, List<string> lines, ref int nextLineIndex)
	{
		int parenIndex = _g1308._g1316(code, '(');
		int closingDeclarationIndex;
		string declarationText = _g416.Copyright_LorriVik_g470(code, parenIndex, out closingDeclarationIndex);

		string loopVariable;
		string previousExpressions;
		string originalType;
		string type;
		string arraySizes;
		List<string> names;
		bool hasInitializerFlag;
		List<string> values;
		bool isPointer;
		string extraTypeArguments;
		string typeArguments;
		bool isConst;
		bool isImplicitlyTyped;
		if (_g1779._g1784(declarationText, false, out previousExpressions, out originalType, out type, out arraySizes, out names, out hasInitializerFlag, out values, out isPointer, out extraTypeArguments, out typeArguments, out isConst, out isImplicitlyTyped))
		{
			loopVariable = names[0];
		}
		else
		{
			loopVariable = "";
		}

		// Without a closing ')' only keyword replacements are done: a two-keyword form is
		// collapsed, a spaced keyword constant becomes " : ", and var becomes auto for implicit
		// typing.
		int closingParenIndex = _g102._g107(code, parenIndex, _g101.Round);
		if (closingParenIndex == -1)
		{
			_g1318._g1347(ref code, Copyright_LorriVik_g1975._g2001 + Copyright_LorriVik_g1975._g1991, Copyright_LorriVik_g1975._g2001, false, false, true);
			_g1318._g1347(ref code, " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2010 + " ", " : ", false, false, true);

			if (isImplicitlyTyped)
			{
				_g1318._g1347(ref code, "var ", "auto ", false, false, true);
			}

			return;
		}

		// The collection starts two characters past the declaration end reported by _g416's helper
		// and runs to the matching ')'.
		string collection = code.Substring(closingDeclarationIndex + 2, closingParenIndex - (closingDeclarationIndex + 2)).Trim();

		bool useAuto = false;

		// Under the _g256 option, implicit typing, and in native mode a non-array object type,
		// make the variable auto; implicit typing without auto raises a note.
		if (_g256.Copyright_LorriVik_g280)
		{
			if (isImplicitlyTyped)
			{
				useAuto = true;
			}
			else if (_g313.Copyright_LorriVik_g320 && arraySizes.Length == 0 && _g1573._g1611(type) == _g1569.Object)
			{
				type = "var";
				useAuto = true;
			}
		}
		if (isImplicitlyTyped && useAuto == false)
		{
			_g998._g1019(_g997.ImplicitTyping);
		}

		if (useAuto)
		{
			string collectionType;
			string elementTypeArguments;
			string elementArraySizes;
			// For auto, the collection's type is resolved. A std::unordered_map with arguments
			// yields KeyValuePair elements with those arguments. Otherwise the type of
			// "collection[0]" gives the element type.
			if (_g1573._g97(collection, true, out collectionType, out elementTypeArguments, out elementArraySizes) && collectionType == "std::unordered_map" && elementTypeArguments.Length > 0)
			{
				type = "KeyValuePair";
				originalType = "KeyValuePair";
				extraTypeArguments = elementTypeArguments;
			}
			else if (_g1573._g97(collection + "[0]", true, out collectionType, out elementTypeArguments, out elementArraySizes))
			{
				type = collectionType;
				originalType = collectionType;
				extraTypeArguments = elementTypeArguments;
				arraySizes = elementArraySizes;
			}
		}

		string pointerSuffix = "";
		// Pointer variables get '*' in native mode and '^' otherwise, and the space between type
		// and type arguments is removed in the line. Non-auto variables take the suffix _g166
		// picks.
		if (isPointer)
		{
			if (_g313.Copyright_LorriVik_g320)
			{
				pointerSuffix = "*";
			}
			else
			{
				pointerSuffix = "^";
			}

			_g1318._g1347(ref code, type + " " + typeArguments, type + typeArguments, false, false, true);
		}
		else if (useAuto == false)
		{
			pointerSuffix = _g166.Copyright_LorriVik_g210(type, false);
		}

		string declaredType;
		// declaredType is "auto " or the type with arguments, sizes and suffix; outside native
		// mode arrays use _g166's array type plus '^'.
		if (useAuto)
		{
			declaredType = "auto ";
		}
		else if (_g313.Copyright_LorriVik_g320)
		{
			declaredType = type + typeArguments + arraySizes + _g166._g209(pointerSuffix);
		}
		else if (arraySizes.Length > 0)
		{
			declaredType = _g166._g214(type, arraySizes, typeArguments, pointerSuffix) + _g166._g209("^");
		}
		else
		{
			declaredType = type + typeArguments + _g166._g209(pointerSuffix);
		}

		if (_g313.Copyright_LorriVik_g320)
		{
			string containerType = "";
			string containerTypeArguments = "";
			bool iteratesKeys = false;
			bool iteratesValues = false;

			// In native mode, a .Keys or .Values suffix is stripped when the dictionary's type
			// resolves. The loop then runs over the dictionary, and iteratesKeys or iteratesValues
			// tells the registry which part the variable stands for.
			if (_g1308._g1313(collection, ".Keys"))
			{
				string dictionary = collection.Substring(0, collection.Length - ".Keys".Length);
				string foundType;
				string foundTypeArguments;
				string foundArraySizes;
				if (_g1573._g97(dictionary, true, out foundType, out foundTypeArguments, out foundArraySizes))
				{
					containerType = foundType;
					containerTypeArguments = foundTypeArguments;
					collection = dictionary;
					iteratesKeys = true;
				}
			}
			else if (_g1308._g1313(collection, ".Values"))
			{
				string dictionary = collection.Substring(0, collection.Length - ".Values".Length);
				string foundType;
				string foundTypeArguments;
				string foundArraySizes;
				if (_g1573._g97(dictionary, true, out foundType, out foundTypeArguments, out foundArraySizes))
				{
					containerType = foundType;
					containerTypeArguments = foundTypeArguments;
					collection = dictionary;
					iteratesValues = true;
				}
			}
			else if (extraTypeArguments.Length > 0)
			{
				// A KeyValuePair loop variable implies a map container with the variable's type
				// arguments: std::unordered_map with _g256._g286, otherwise std::map.
				if (originalType == "KeyValuePair" || originalType == "System.Collections.Generic.KeyValuePair")
				{
					containerTypeArguments = typeArguments;
					if (_g256._g286)
					{
						containerType = "std::unordered_map";
					}
					else
					{
						containerType = "std::map";
					}
				}
			}

			// Any other collection is resolved by _g1573._g97; failure gives the marker "unknown".
			if (containerType.Length == 0)
			{
				string foundType;
				string foundTypeArguments;
				string foundArraySizes;
				if (_g1573._g97(collection, true, out foundType, out foundTypeArguments, out foundArraySizes))
				{
					containerType = foundType;
					containerTypeArguments = foundTypeArguments;
				}
				else
				{
					containerType = "unknown";
				}
			}

			// With the range-loop option, a known container uses auto, and an unknown one uses the
			// declared or wrapped type.
			if (_g256._g281)
			{
				if (containerType == "unknown")
				{
					if (_g256._g309(pointerSuffix))
					{
						code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2001 + " (" + _g256._g311 + "<" + type.Replace(".", "::") + typeArguments + "> " + loopVariable + " : " + collection + ")";
					}
					else
					{
						code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2001 + " (" + declaredType + loopVariable + " : " + collection + ")";
					}
				}
				else
				{
					code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2001 + " (auto " + loopVariable + " : " + collection + ")";
				}
			}
			else
			{
				// Without the range-loop option, an iterator loop is written:
				// "Container<args>::const_iterator x = c.begin(); x != c.end(); ++x".
				string iteratorType = containerType + containerTypeArguments + "::const_iterator";
				code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2001 + " (" + iteratorType + " " + loopVariable + " = " + collection + ".begin(); " + loopVariable + " != " + collection + ".end(); ++" + loopVariable + ")";
			}

			_g2157._g2158(loopVariable, false, false, "", type, false, scopeId + 1, false, false, false, extraTypeArguments, arraySizes, true, iteratesKeys, iteratesValues, false, false, false, originalType);

			return;
		}

		// Outside native mode, the variable is registered only if _g2157._g1463 does not know it
		// yet, and the declaration text is replaced by the converted type and name.
		if (_g2157._g1463(loopVariable) == false)
		{
			_g2157._g2158(loopVariable, false, false, "", type, false, scopeId + 1, false, false, false, extraTypeArguments, arraySizes, false, false, false, false, false, false, originalType);
		}

		_g1318._g1347(ref code, declarationText, declaredType + loopVariable, false, false, true);

		// CLI mode separates two adjacent keyword constants with a space. The range-loop option
		// instead merges them and turns the spaced keyword into " : ".
		if (_g313._g322)
		{
			_g1318._g1347(ref code, Copyright_LorriVik_g1975._g2001 + Copyright_LorriVik_g1975._g1991, Copyright_LorriVik_g1975._g2001 + " " + Copyright_LorriVik_g1975._g1991, false, false, true);
			return;
		}

		if (_g256._g281)
		{
			_g1318._g1347(ref code, Copyright_LorriVik_g1975._g2001 + Copyright_LorriVik_g1975._g1991, Copyright_LorriVik_g1975._g2001, false, false, true);
			_g1318._g1347(ref code, " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2010 + " ", " : ", false, false, true);
		}
	}

	#endregion
	#region Preprocessor Methods

	/// <summary>
	/// Turns the symbols of an #if or #elif line into defined(...) tests. For "#if DEBUG &amp;&amp;
	/// !TRACE" the result is "#if defined(DEBUG) &amp;&amp; !defined(TRACE)". In #if lines, true
	/// and false become defined(_TRUE_) and ! defined(_TRUE_), and a "#define _TRUE_" line is then
	/// placed before the directive. Other lines are left unchanged.
	/// </summary>
	private static void ConvertPreprocessorCondition(ref string code)
	{
		bool isIf;
		int position;

		if (_g1308._g1312(code.TrimStart(new char[0]), "#if"))
		{
			isIf = true;
			position = _g1308._g1314(code, "#if") + "#if".Length;
		}
		else if (_g1308._g1312(code.TrimStart(new char[0]), "#elif"))
		{
			isIf = false;
			position = _g1308._g1314(code, "#elif") + "#elif".Length;
		}
		else
		{
			return;
		}

		bool trueSymbolUsed = false;

		// After each replacement the position jumps past the inserted text: "defined(" plus ")"
		// add 9 characters, so DEBUG advances by 5 + 7 + 2 = 14. Positions where _g1318._g1361
		// holds only skip the symbol.
		while (position < code.Length)
		{
			if (Copyright_LorriVik_g885._g888(code[position]) || code[position] == '_')
			{
				string symbol = Copyright_LorriVik_g885._g893(code.Substring(position));

				if (_g1318._g1361(code, position))
				{
					position += symbol.Length;
				}
				else if (isIf && symbol == "true")
				{
					trueSymbolUsed = true;
					_g1318._g1346(ref code, position, symbol.Length, "defined(_TRUE_)");
					position += "_TRUE_".Length + "defined".Length + 2;
				}
				else if (isIf && symbol == "false")
				{
					trueSymbolUsed = true;
					_g1318._g1346(ref code, position, symbol.Length, "! defined(_TRUE_)");
					position += "_TRUE_".Length + "! defined".Length + 2;
				}
				else
				{
					_g1318._g1346(ref code, position, symbol.Length, "defined(" + symbol + ")");
					position += symbol.Length + "defined".Length + 2;
				}
			}
			else
			{
				position++;
			}
		}

		// A true or false symbol needs the helper macro, so its definition is emitted with the
		// line's indentation before the directive.
		if (trueSymbolUsed)
		{
			code = _g1318.Copyright_LorriVik_g1325(code) + "#define _TRUE_" + _g1318._g1323 + code;
		}
	}

	internal static void _g1803(ref string code)
	{
		code = _g1512._g1546(code);

		_g1318._g1347(ref code, "#pragma warning disable", "#pragma warning( disable:", false, false, true);
		_g1318._g1347(ref code, "#pragma warning restore", "#pragma warning( default:", false, false, true);

		if (_g1308._g1312(code.TrimStart(new char[] { }), "#pragma warning("))
		{
			code = code + " )";
			code = code.Replace(", ", " ");
			code = code.Replace(",", " ");

			_g998._g1019(_g997.PragmaWarning);
			return;
		}

		// #if and #elif conditions are rewritten into defined(...) form.
		if (_g1318.Copyright_LorriVik_g1330(code.TrimStart(new char[] { }), "#if", true, false) || _g1318.Copyright_LorriVik_g1330(code.TrimStart(new char[] { }), "#elif", true, false))
		{
			ConvertPreprocessorCondition(ref code);
		}

		if (_g313.Copyright_LorriVik_g320)
		{
			if (_g256._g293 == _g254.RemoveRegion)
			{
				if (_g1308._g1312(code.TrimStart(new char[] { }), "#region") || _g1308._g1312(code.TrimStart(new char[] { }), "#endregion"))
				{
					code = "";
					return;
				}
			}
			else if (_g256._g293 == _g254.LeaveOriginalWithRegion)
			{
				if (_g1308._g1312(code.TrimStart(new char[] { }), "#region") || _g1308._g1312(code.TrimStart(new char[] { }), "#endregion"))
				{
					code = _g1512.Copyright_LorriVik_g1525(code);
					return;
				}
			}
			else if (_g256._g293 == _g254.ConvertToVisualCPlusFormat)
			{
				_g1318._g1347(ref code, "#region", "#pragma region", false, false, true);
				_g1318._g1347(ref code, "#endregion", "#pragma endregion", false, false, true);
				return;
			}
			else if (_g256._g293 == _g254.ConvertToIfNDefBlock)
			{
				_g1318._g1347(ref code, "#region", "#ifndef", false, false, true);
				_g1318._g1347(ref code, "#endregion", "#endif", false, false, true);
				return;
			}
		}
		else
		{
			_g1318._g1347(ref code, "#region", "#pragma region", false, false, true);
			_g1318._g1347(ref code, "#endregion", "#pragma endregion", false, false, true);
		}
	}

	#endregion
	#region Misc Methods

	/// <summary>
	/// Rewrites each type-test operator, written with a space on both sides, into
	/// "castName&lt;Type&gt;(operand) != constant". The cast is dynamic_cast in native mode.
	/// Otherwise it is safe_cast when _g2157 knows the operand's type and _g1176._g1191 or
	/// _g1881._g1888 accepts it. The operand and type come from _g1512's backward and forward
	/// scans.
	/// </summary>
	internal static void _g1804(ref string code)
	{
		int index = -1;
		while ((index = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2013, index + 1, false, true)) > -1)
		{
			// The operator must start the line or follow a space, and be followed by a space or
			// the line end.
			if (index - 1 <= 0 || code[index - 1] == ' ')
			{
				int afterOperator = index + Copyright_LorriVik_g1975._g2013.Length;
				if (afterOperator >= code.Length || code[afterOperator] == ' ')
				{
					string operand = _g1512._g1547(code, index, _g1511.None).Trim();
					string checkedType = _g1512._g1548(code, afterOperator, _g1511.None).Trim();

					if (operand.Length > 0 && checkedType.Length > 0)
					{
						int typeIndex = _g1308._g1314(code, checkedType, afterOperator);
						int typeEnd = typeIndex + checkedType.Length;

						if (typeEnd < code.Length)
						{
							// A pattern variable after the type that _g896._g908 does not accept
							// raises IsOperatorPatternVariable; it stays in place after the cast.
							string patternVariable = Copyright_LorriVik_g885._g894(code.Substring(typeEnd));
							if (patternVariable.Length > 0 && !_g896._g908(patternVariable))
							{
								_g998._g1019(_g997.IsOperatorPatternVariable);
							}
						}

						// Only the text "operand operator Type" is replaced, so anything after the
						// type stays as written.
						string convertedType = _g166._g218(checkedType);

						string castName;
						if (_g313.Copyright_LorriVik_g320)
						{
							castName = "dynamic_cast";
						}
						else
						{
							string operandType = _g2157._g1493(operand);
							if (operandType.Length > 0 && (_g1176._g1191(operandType) || _g1881._g1888(operandType)))
							{
								castName = "safe_cast";
							}
							else
							{
								castName = "dynamic_cast";
							}
						}

						_g1318._g1347(ref code, operand + " " + Copyright_LorriVik_g1975._g2013 + " " + checkedType, castName + "<" + convertedType + ">(" + operand + ") != " + Copyright_LorriVik_g1975._g2019, false, false, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces each call of a keyword constant, K(argument), with the argument's converted type
	/// name from _g166._g218, without trailing '^', followed by "::" and another constant. Lines
	/// without '(' are skipped, and a call without a matching ')' is left as is.
	/// </summary>
	internal static void Copyright_LorriVik_g1805(ref string code)
	{
		if (_g1308._g1316(code, '(') > -1)
		{
			int index = -1;
			while ((index = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2045 + "(", index + 1, false, true)) > -1)
			{
				int parenIndex = index + Copyright_LorriVik_g1975.Copyright_LorriVik_g2045.Length;
				int closingParenIndex = _g102._g107(code, parenIndex, _g101.Round);

				if (closingParenIndex > -1)
				{
					string argument = code.Substring(parenIndex + 1, closingParenIndex - parenIndex - 1).Trim();
					string name = _g166._g218(argument).TrimEnd(new char[] { '^' });

					_g1318._g1346(ref code, index, 1 + closingParenIndex - index, name + "::" + Copyright_LorriVik_g1975._g2043);
				}
			}
		}
	}

	#endregion
	#region Object Creation Methods

	/// <summary>
	/// Rewrites each creation expression in the line. Array creations use _g166's array type with
	/// sizes in parentheses; in native mode, when _g1086._g1119 changes the sizes and there is no
	/// brace initializer, they go to _g166's vector or pointer builders. Object creations may
	/// convert generic collection initializers, register handler types, drop the keyword for value
	/// types, or use _g256._g312&lt;...&gt;. Nested constructor arguments may also be converted.
	/// </summary>
	internal static void _g1806(ref string code, bool appendElementCount, bool convertNestedArguments, _g327 includes)
	{
		int newIndex = -1;

		while ((newIndex = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2017 + " ", newIndex + 1, false, true)) > -1)
		{
			int typeIndex = newIndex + Copyright_LorriVik_g1975._g2017.Length + 1;
			string remainder = code.Substring(typeIndex);
			string createdType = Copyright_LorriVik_g885._g894(remainder);

			// An empty type name after the keyword is skipped, and the search continues past it.
			if (createdType.Length == 0)
			{
				continue;
			}

			int parenIndex = _g1318._g1354(code, '(', newIndex);
			int bracketIndex = _g1318._g1354(code, '[', newIndex);
			// A '[' counts as array creation only if it comes before the first '(' after the
			// keyword.
			bool isArrayCreation = bracketIndex > -1 && (parenIndex == -1 || bracketIndex < parenIndex);

			if (isArrayCreation)
			{
				string flattenedType = Copyright_LorriVik_g885.Copyright_LorriVik_g890(createdType);
				string pointerSuffix = _g166.Copyright_LorriVik_g210(flattenedType, false);

				int closingBracketIndex = _g102._g118(code, bracketIndex, _g101.Square);
				// braceIndex is an initializer '{' after the closing bracket; -1 means the array
				// has sizes only.
				int braceIndex = _g1318._g1354(code, "{", closingBracketIndex, false, true);

				string dimensions = code.Substring(bracketIndex, 1 + closingBracketIndex - bracketIndex);

				string typeArguments;
				int angleIndex = _g1318._g1354(code, '<', newIndex);
				// Type arguments between the type and '[' are processed by _g1824._g1839.
				if (angleIndex > -1 && angleIndex < bracketIndex)
				{
					typeArguments = "<" + _g102._g103(code, angleIndex, _g101.Angle) + ">";
					typeArguments = _g1824._g1839(typeArguments);
				}
				else
				{
					typeArguments = "";
				}

				string convertedDimensions = dimensions;
				bool dimensionsChanged;
				if (_g313.Copyright_LorriVik_g320)
				{
					_g1086._g1119(ref convertedDimensions);
					dimensionsChanged = convertedDimensions != dimensions;
				}
				else
				{
					dimensionsChanged = false;
				}

				// In native mode, sizes changed by _g1086._g1119 with no initializer replace the
				// brackets, and _g166 then builds a vector or pointer creation depending on the
				// _g256 option.
				if (_g313.Copyright_LorriVik_g320 && dimensionsChanged && braceIndex == -1)
				{
					_g1318._g1346(ref code, bracketIndex, dimensions.Length, convertedDimensions);
					dimensions = convertedDimensions;
					closingBracketIndex = _g102._g118(code, bracketIndex, _g101.Square);

					if (_g256.Copyright_LorriVik_g300)
					{
						_g166._g244(ref code, newIndex, dimensions, bracketIndex, closingBracketIndex, createdType, typeArguments);
					}
					else
					{
						_g166.Copyright_LorriVik_g245(ref code, newIndex, dimensions, bracketIndex, closingBracketIndex, createdType, typeArguments);
					}
				}
				else
				{
					string arrayType = _g166._g214(createdType, dimensions, typeArguments, pointerSuffix);
					int dimensionGroupCount = _g102._g111(dimensions, _g101.Square);
					// For jagged arrays only the first bracket group is kept, so "[3][]" becomes
					// "[3]".
					if (dimensionGroupCount > 1)
					{
						int firstClosingIndex = _g102._g107(dimensions, 0, _g101.Square);
						dimensions = dimensions.Substring(0, firstClosingIndex + 1);
					}

					string originalDimensions = dimensions;
					// Outer brackets become parentheses, so "[3]" becomes "(3)". Brackets that
					// _g102's nesting check places inside another group are kept.
					for (int position = 0; position < originalDimensions.Length; position++)
					{
						if (originalDimensions[position] == '[')
						{
							if (position == 0 || !_g102.Copyright_LorriVik_g110(originalDimensions, position, _g101.Square))
							{
								_g1318._g1346(ref dimensions, position, 1, "(");
							}
						}
						else if (originalDimensions[position] == ']')
						{
							if (position == originalDimensions.Length - 1 || !_g102.Copyright_LorriVik_g110(originalDimensions, position, _g101.Square))
							{
								_g1318._g1346(ref dimensions, position, 1, ")");
							}
						}
					}

					string replacement;
					bool hasInitializerValues;
					string initializer = "";
					// With a brace initializer, hasInitializerValues is decided by _g1318's helper
					// checking the initializer against the characters '{', '}' and space.
					if (braceIndex > -1)
					{
						int closingBraceIndex = _g102._g107(code, braceIndex, _g101.Curly);
						if (closingBraceIndex > -1)
						{
							initializer = _g102._g103(code, braceIndex, closingBraceIndex).Trim();
							hasInitializerValues = !_g1318.Copyright_LorriVik_g1340(initializer, "{} ");
						}
						else
						{
							hasInitializerValues = false;
						}
					}
					else
					{
						hasInitializerValues = false;
					}

					string sizes = _g102._g103(dimensions, 0, _g101.Round).Trim();
					// Empty braces with no sizes give the keyword and arrayType, plus "(n)" when
					// appendElementCount is set, where n is the comma-split count of the
					// initializer. An initializer with values and either no sizes or sizes failing
					// the ',' check also drops the sizes. Otherwise the sizes in parentheses are
					// kept.
					if (braceIndex > -1 && sizes.Length == 0 && !hasInitializerValues)
					{
						replacement = Copyright_LorriVik_g1975._g2017 + " " + arrayType;
						if (appendElementCount)
						{
							int elementCount = _g1318._g1352(initializer, ',').Length;
							replacement = replacement + "(" + elementCount.ToString() + ")";
						}
					}
					else if (hasInitializerValues && (sizes.Length == 0 || !_g1318.Copyright_LorriVik_g1340(sizes, ",")))
					{
						replacement = Copyright_LorriVik_g1975._g2017 + " " + arrayType;
					}
					else
					{
						replacement = Copyright_LorriVik_g1975._g2017 + " " + arrayType + dimensions;
					}

					// The span from the keyword through ']' is replaced, and a doubled space
					// before '{' collapses to one.
					_g1318._g1346(ref code, newIndex, 1 + closingBracketIndex - newIndex, replacement);
					_g1318._g1347(ref code, "  {", " {", false, false, true);
				}
			}
			else
			{
				string convertedType = _g1824._g1838(createdType);
				string typeArguments = "";

				// A generic creation "Type<args>(...)" followed by a brace initializer is handed
				// to _g1697._g1727. One type argument converts it as a list initializer using that
				// type, two as a dictionary initializer using the second; trailing '^' and spaces
				// are removed first.
				if (parenIndex > -1 && _g1318.Copyright_LorriVik_g1370(code, parenIndex - 1) == '>')
				{
					int closingAngleIndex = _g1308._g1317(code, '>', parenIndex - 1);
					int openAngleIndex = _g102.Copyright_LorriVik_g120(code, closingAngleIndex);
					if (openAngleIndex > -1)
					{
						typeArguments = code.Substring(openAngleIndex, 1 + closingAngleIndex - openAngleIndex);
						typeArguments = _g1824._g1839(typeArguments);

						if (closingAngleIndex + 1 < code.Length && _g1318._g1368(code, closingAngleIndex + 1) == '(')
						{
							int closingParenIndex = _g102._g107(code, parenIndex, _g101.Round);
							if (closingParenIndex > -1 && closingParenIndex < code.Length && _g1318._g1368(code, closingParenIndex + 1) == '{')
							{
								int initializerIndex = _g1308._g1316(code, '{', closingParenIndex + 1);
								int initializerEnd = _g102._g107(code, initializerIndex, _g101.Curly);
								if (initializerEnd > -1)
								{
									List<string> typeArgumentList = _g843._g852(typeArguments);
									if (typeArgumentList.Count == 1)
									{
										_g1697._g1727(ref code, typeArgumentList[0].TrimEnd(new char[] { '^', ' ' }), _g1681.ListType, initializerIndex, ref initializerEnd);
									}
									else if (typeArgumentList.Count == 2)
									{
										_g1697._g1727(ref code, typeArgumentList[1].TrimEnd(new char[] { '^', ' ' }), _g1681.DictionaryType, initializerIndex, ref initializerEnd);
									}
								}
							}
						}
					}
				}

				// In native mode _g1086 may rewrite the creation for the converted type before the
				// checks below.
				if (_g313.Copyright_LorriVik_g320)
				{
					_g1086.Copyright_LorriVik_g1110(ref code, convertedType, newIndex, parenIndex);
				}

				// In native mode, a line starting with a keyword constant passes the created type
				// to _g166 with includes. Without _g256._g307, the creation keyword is removed and
				// the loop moves on.
				if (_g313.Copyright_LorriVik_g320 && _g1308._g1312(code.TrimStart(new char[0]), Copyright_LorriVik_g1975.Copyright_LorriVik_g2040))
				{
					int afterNew = newIndex + Copyright_LorriVik_g1975._g2017.Length;
					string handlerType = Copyright_LorriVik_g885._g894(code.Substring(afterNew));

					if (handlerType.Length > 0)
					{
						_g166.Copyright_LorriVik_g180(ref code, handlerType, includes);
					}

					if (_g256._g307 == false)
					{
						code = code.Remove(newIndex, Copyright_LorriVik_g1975._g2017.Length + 1);
						continue;
					}
				}

				if (_g1824._g1837(convertedType) && !_g1824.Copyright_LorriVik_g60(convertedType))
				{
					// Value types are created without "new".

					code = code.Remove(newIndex, Copyright_LorriVik_g1975._g2017.Length + 1);

					// For std::map, a single argument that _g1573._g1586 accepts is cut from
					// between the parentheses, so "std::map<K, V>(16)" becomes "std::map<K, V>()"
					// when 16 is accepted.
					if (convertedType == "std::map")
					{
						int mapIndex = _g1308._g1314(code, "std::map", newIndex);
						int afterMap = mapIndex + "std::map".Length;

						if (afterMap < code.Length && _g1318._g1368(code, afterMap) == '<')
						{
							int mapAngleIndex = _g1308._g1316(code, '<', afterMap);
							int mapClosingAngleIndex = _g102._g119(code, mapAngleIndex);

							if (mapClosingAngleIndex > -1 && mapClosingAngleIndex < code.Length - 1 && _g1318._g1368(code, mapClosingAngleIndex + 1) == '(')
							{
								int argumentsIndex = _g1308._g1316(code, '(', mapClosingAngleIndex + 1);
								int argumentsEnd = _g102._g107(code, argumentsIndex, _g101.Round);

								if (argumentsEnd > -1)
								{
									string arguments = _g102._g103(code, argumentsIndex, argumentsEnd).Trim();

									if (arguments.Length > 0)
									{
										string[] argumentList = _g1318._g1352(arguments, ',');

										// A single capacity argument has no std::map equivalent.

										if (argumentList.Length == 1 && _g1573._g1586(arguments))
										{
											code = code.Remove(argumentsIndex + 1, argumentsEnd - argumentsIndex - 1);
										}
									}
								}
							}
						}
					}
				}
				else if (_g313.Copyright_LorriVik_g320 && _g256._g307)
				{
					// In native mode with _g256._g307, "keyword Type" or "keyword Type<...>" is
					// replaced by _g256._g312<Type<...>>. An unmatched '<' ends the whole method.
					int createdTypeIndex = _g1308._g1314(code, createdType, newIndex);
					int afterType = createdTypeIndex + createdType.Length;
					int typeEnd;
					if (afterType < code.Length && _g1318._g1368(code, afterType) == '<')
					{
						int typeAngleIndex = _g1308._g1316(code, '<', afterType);
						int typeClosingAngleIndex = _g102._g119(code, typeAngleIndex);
						if (typeClosingAngleIndex > -1)
						{
							typeEnd = typeClosingAngleIndex;
						}
						else
						{
							return;
						}
					}
					else
					{
						typeEnd = afterType - 1;
					}

					string fullType = code.Substring(createdTypeIndex, 1 + typeEnd - createdTypeIndex);
					_g1318._g1346(ref code, newIndex, 1 + typeEnd - newIndex, _g256._g312 + "<" + fullType + ">");
				}
				else if (convertNestedArguments && _g313.Copyright_LorriVik_g320 && _g102.Copyright_LorriVik_g110(code, newIndex, _g101.Round))
				{
					// With convertNestedArguments in native mode, a creation inside parentheses
					// that ends just before ',' or ')' is an argument. _g166's helper rewrites it
					// when _g416._g446 rejects the line or the line starts with one of two keyword
					// constants, and it may move newIndex.
					int closingParenIndex = _g102._g107(code, parenIndex, _g101.Round);
					if (closingParenIndex > -1 && closingParenIndex + 1 < code.Length)
					{
						char nextChar = _g1318._g1368(code, closingParenIndex + 1);
						if (nextChar == ',' || nextChar == ')')
						{
							if (!_g416._g446(code) || _g1318.Copyright_LorriVik_g1330(code.TrimStart(new char[0]), Copyright_LorriVik_g1975._g2007, false, true) || _g1318.Copyright_LorriVik_g1330(code.TrimStart(new char[0]), Copyright_LorriVik_g1975._g2051, false, true))
							{
								_g166.Copyright_LorriVik_g250(ref code, ref newIndex, convertedType, typeArguments, parenIndex, closingParenIndex);
							}
						}
					}
				}
			}
		}
	}

	#endregion
	#region Token Spacing Methods

	/// <summary>
	/// Reverses the spacing applied by _g1807: every spaced value from TokenSpacing is replaced by
	/// its key, so " ^^ " becomes "^" again.
	/// </summary>
	internal static void _g916(ref string code)
	{
		foreach (KeyValuePair<string, string> replacement in TokenSpacing)
		{
			_g1318._g1348(ref code, replacement.Value, replacement.Key, true, false, true);
		}
	}

	/// <summary>
	/// Pairs of a token and its spaced form. _g1807 replaces each key with its value and _g916 each
	/// value with its key, so every value must map back to exactly one key.
	/// </summary>
	private static readonly Dictionary<string, string> TokenSpacing = new Dictionary<string, string>()
	{
		{"^", " ^^ "}, {"%", " %% "}, {Copyright_LorriVik_g1975._g2018, Copyright_LorriVik_g1975._g2019}
	};

	/// <summary>
	/// Prepares a statement line. Native mode first lets _g697._g701 convert assignments; then the
	/// TokenSpacing substitutions and _g1318._g1357 run, global qualifiers are removed, and Dispose
	/// calls become deletes.
	/// </summary>
	internal static void _g1807(ref string code, bool convertAssignments)
	{
		if (_g313.Copyright_LorriVik_g320)
		{
			_g697._g701(ref code, convertAssignments);
		}

		foreach (string token in TokenSpacing.Keys)
		{
			_g1318._g1348(ref code, token, TokenSpacing[token], true, false, true);
		}

		// _g1318._g1357 runs after the spacing substitutions and before the qualifier removal.
		_g1318._g1357(ref code);

		// Removes global namespace qualifiers.

		_g1318._g1348(ref code, "global::", "", true, false, true);
		_g1318._g1348(ref code, "global ::", "", true, false, true);

		// Converts Dispose calls to delete.

		if (_g1308._g1316(code, '(') > -1)
		{
			// Spaced Dispose(false) and Dispose(true) calls are normalized and given a this.
			// qualifier; "Dispose ()" loses its space.
			_g1318._g1347(ref code, "Dispose (false)", "Dispose(false)", false, false, true);
			_g1318._g1348(ref code, "Dispose(false)", "this.Dispose(false)", false, false, true);

			_g1318._g1347(ref code, "Dispose (true)", "Dispose(true)", false, false, true);
			_g1318._g1348(ref code, "Dispose(true)", "this.Dispose(true)", false, false, true);

			_g1318._g1347(ref code, "Dispose ()", "Dispose()", false, false, true);

			// A statement that is only "x.Dispose();" becomes "delete x;".
			// "((IDisposable)x).Dispose();" with a plain identifier x also becomes "delete x;".
			// Calls on the base keyword constant are left alone.
			int disposeIndex = _g1318._g1354(code, ".Dispose()", 0, false, true);

			if (disposeIndex > -1)
			{
				string disposedObject = Copyright_LorriVik_g885._g891(code.Substring(0, disposeIndex));

				if (disposedObject != Copyright_LorriVik_g1975.Copyright_LorriVik_g1980)
				{
					// The comparison uses the space-stripped line, so only a standalone call
					// statement qualifies.
					if (_g1308._g1309(code) == disposedObject + ".Dispose();")
					{
						code = _g1318.Copyright_LorriVik_g1325(code) + "delete " + disposedObject + ";";
						return;
					}

					if (_g1308._g1312(_g1308._g1309(code), "((IDisposable)") || _g1308._g1312(_g1308._g1309(code), "((System.IDisposable)"))
					{
						int parenIndex = _g1308._g1316(code, '(');
						int closingParenIndex = _g102._g107(code, parenIndex, _g101.Round);

						if (closingParenIndex == disposeIndex - 1)
						{
							int castIndex = _g1308._g1316(code, '(', parenIndex + 1);
							int castEnd = _g102._g107(code, castIndex, _g101.Round);

							string disposedItem = code.Substring(castEnd + 1, closingParenIndex - castEnd - 1).Trim();
							if (Copyright_LorriVik_g885._g889(disposedItem))
							{
								code = _g1318.Copyright_LorriVik_g1325(code) + "delete " + disposedItem + ";";
								return;
							}
						}
					}
				}
			}
			else if (code.Trim() == "Dispose();")
			{
				// A bare "Dispose();" statement becomes "delete this;".
				code = _g1318.Copyright_LorriVik_g1325(code) + "delete this;";
			}
		}
	}

	#endregion
	#region Catch Methods

	/// <summary>
	/// Converts a catch clause header. A declaration with only a type gets a generated variable;
	/// otherwise the existing name is kept. In native mode the type gets a keyword constant and
	/// '%', and its include is registered; otherwise it gets a '^' handle. Named variables are
	/// registered at scopeId + 1, and a following filter line is pulled onto the catch line. Dots
	/// become '::' at the end.
	/// </summary>
	internal static void _g1808(ref string code, ref int exceptionCounter, int scopeId, List<string> lines, int lineIndex, _g327 includes)
	{
		int parenIndex = _g1308._g1316(code, '(');

		if (parenIndex > -1)
		{
			string catchDeclaration = _g102._g103(code, parenIndex, _g101.Round).Trim();

			// The last space separates type from variable name; none means the clause names only a
			// type.
			int spaceIndex = _g1308._g1317(catchDeclaration, ' ');
			if (spaceIndex == -1)
			{
				// Only the exception type is given, so a variable name is generated.

				exceptionCounter = exceptionCounter + 1;

				string typeName;
				string typeArguments;
				string arraySizes;
				_g1512._g1519(catchDeclaration, out typeName, out typeArguments, out arraySizes);

				string convertedType = _g1824._g1838(typeName);

				string exceptionType;
				if (_g313.Copyright_LorriVik_g320)
				{
					exceptionType = Copyright_LorriVik_g1975.Copyright_LorriVik_g1985 + " " + convertedType + typeArguments + arraySizes + _g166._g209("%");
				}
				else
				{
					exceptionType = convertedType + typeArguments + arraySizes + _g166._g209("^");
				}

				// The generated name is "e" plus the incremented counter, so a first unnamed catch
				// gets "e1".
				string declaration = exceptionType + "e" + exceptionCounter.ToString();

				_g1318._g1346(ref code, parenIndex + 1, catchDeclaration.Length, declaration);

				if (_g313.Copyright_LorriVik_g320)
				{
					_g166.Copyright_LorriVik_g180(ref code, convertedType, includes);
				}
			}
			else
			{
				string typeText = catchDeclaration.Substring(0, spaceIndex).TrimEnd(new char[] { });

				string typeName;
				string typeArguments;
				string arraySizes;
				_g1512._g1519(typeText, out typeName, out typeArguments, out arraySizes);

				string convertedType = _g1824._g1838(typeName);

				string exceptionType;
				if (_g313.Copyright_LorriVik_g320)
				{
					exceptionType = Copyright_LorriVik_g1975.Copyright_LorriVik_g1985 + " " + convertedType + typeArguments + arraySizes + _g166._g209("%");
				}
				else
				{
					exceptionType = convertedType + typeArguments + arraySizes + _g166._g209("^");
				}

				string variableName = catchDeclaration.Substring(spaceIndex + 1);

				// The "Type name" text is replaced by the converted type followed by the name.
				_g1318._g1347(ref code, typeText + " " + variableName, exceptionType + variableName, false, false, true);

				if (_g313.Copyright_LorriVik_g320)
				{
					_g166.Copyright_LorriVik_g180(ref code, convertedType, includes);
				}

				_g2157._g2158(variableName, false, false, "", convertedType, false, scopeId + 1, false, false, false, typeArguments, arraySizes, false, false, false, false, false, false, typeName);

				// The next line from _g1512's helper is checked for a "when (" filter, or a form
				// _g508._g543 accepts. It is appended to the catch line, marked "ignore" and
				// noted.
				int nextLineIndex = _g1512.Copyright_LorriVik_g1540(lines, lineIndex + 1);

				if (nextLineIndex > -1)
				{
					string nextLine = lines[nextLineIndex].Trim();

					// Exception filters are moved onto the catch line.

					if (_g1308._g1312(nextLine.TrimStart(new char[] { }), "when (") || _g1308._g1312(nextLine.TrimStart(new char[] { }), "when("))
					{
						code = code + " " + nextLine;
						lines[nextLineIndex] = "ignore";

						_g998._g1019(_g997.CatchFilter);
					}
					else if (_g508._g543(nextLine))
					{
						code = code + " " + nextLine;
						lines[nextLineIndex] = "ignore";

						_g998._g1019(_g997.CatchFilter);
					}
				}
			}
		}

		code = code.Replace(".", "::");
	}

	#endregion
	#region Statement Keyword Methods

	/// <summary>
	/// Classifies a line that is a single statement keyword after trimming ';' and spaces.
	/// isKeywordLine is true for a brace, a keyword constant, or an accessor keyword with one of
	/// the listed modifier prefixes; the matching ref flag is set to true. Flags are only ever set,
	/// never cleared. Some keywords set no flag. A token containing the getter keyword in any other
	/// form returns false without the later checks.
	/// </summary>
	internal static void _g1809(string code, out bool isKeywordLine, ref bool isTry, ref bool isElse, ref bool isFinally, ref bool isGetter, ref bool isSetter, ref bool isDo, ref bool isAdder, ref bool isChecked, ref bool isUnchecked, ref bool isUnsafe, ref bool isOpeningBrace, ref bool isClosingBrace, ref bool isRemover, ref bool isFixed, ref bool isYield)
	{
		string token = code.TrimEnd(new char[] { ';', ' ' }).Trim();

		isKeywordLine = true;

		if (token == "{")
		{
			isOpeningBrace = true;
			return;
		}

		// In CLI mode any token starting with '}' counts as a closing brace, e.g. "} else".
		if (token == "}" || (_g313._g322 && _g1308.Copyright_LorriVik_g1310(token, '}')))
		{
			isClosingBrace = true;
			return;
		}

		if (token == Copyright_LorriVik_g1975._g1992)
		{
			isDo = true;
			return;
		}

		if (token == Copyright_LorriVik_g1975._g2033)
		{
			return;
		}

		if (token == Copyright_LorriVik_g1975.Copyright_LorriVik_g2005)
		{
			isGetter = true;
			return;
		}

		// A token containing the getter keyword is a getter only when it is the keyword preceded
		// by exactly one of four modifier prefixes.
		if (_g1318.Copyright_LorriVik_g1355(token, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005, 0, false, true) > -1)
		{
			bool modifiedGetter = false;

			if (token == Copyright_LorriVik_g1975._g2026 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005)
			{
				modifiedGetter = true;
			}
			else if (token == Copyright_LorriVik_g1975._g2012 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005)
			{
				modifiedGetter = true;
			}
			else if (token == Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005)
			{
				modifiedGetter = true;
			}
			else if (token == Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005)
			{
				modifiedGetter = true;
			}

			if (modifiedGetter)
			{
				isGetter = true;
				return;
			}
		}
		else
		{
			if (token == Copyright_LorriVik_g1975.Copyright_LorriVik_g2035)
			{
				isSetter = true;
				return;
			}

			if (_g1318.Copyright_LorriVik_g1355(token, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035, 0, false, true) > -1)
			{
				bool modifiedSetter = false;

				if (token == Copyright_LorriVik_g1975._g2026 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035)
				{
					modifiedSetter = true;
				}
				else if (token == Copyright_LorriVik_g1975._g2012 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035)
				{
					modifiedSetter = true;
				}
				else if (token == Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035)
				{
					modifiedSetter = true;
				}
				else if (token == Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012 + " " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2035)
				{
					modifiedSetter = true;
				}

				if (modifiedSetter)
				{
					isSetter = true;
					return;
				}
			}
			else
			{
				if (token == Copyright_LorriVik_g1975._g2042)
				{
					isTry = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g1983)
				{
					isElse = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g1999)
				{
					isFinally = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975.Copyright_LorriVik_g1990)
				{
					isAdder = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g1981)
				{
					isRemover = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g1987)
				{
					return;
				}

				if (token == Copyright_LorriVik_g1975.Copyright_LorriVik_g2040)
				{
					return;
				}

				if (token == "checked")
				{
					isChecked = true;
					return;
				}

				if (token == "unchecked")
				{
					isUnchecked = true;
					return;
				}

				if (token == "unsafe")
				{
					isUnsafe = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g1977)
				{
					isFixed = true;
					return;
				}

				if (token == Copyright_LorriVik_g1975._g2032)
				{
					isYield = true;
					return;
				}
			}
		}

		// Reached when no keyword matched, including modified accessor forms not in the lists.
		isKeywordLine = false;
	}

	#endregion
	#region Method Modifier Helpers

	/// <summary>
	/// Normalizes access modifiers. When _g416's check finds no modifier and addAccessModifier is
	/// set, a default word is prepended to the trimmed line. When modifiers exist, a two-word
	/// combination becomes another pair, and the single second word becomes the default word only
	/// when replaceNewModifier is set.
	/// </summary>
	internal static void Copyright_LorriVik_g1810(ref string code, bool isInterfaceMember, bool replaceNewModifier, bool addAccessModifier)
	{
		if (_g416.Copyright_LorriVik_g445(code) == false)
		{
			if (addAccessModifier)
			{
				code = _g1318.Copyright_LorriVik_g1325(code) + Copyright_LorriVik_g1975._g2026 + " " + code.Trim();
			}
		}
		else
		{
			if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012, 0, false, true) > -1)
			{
				_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012, Copyright_LorriVik_g1975._g2029 + " " + Copyright_LorriVik_g1975._g2028, false, false, true);
			}
			else if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g2012, 0, false, true) > -1)
			{
				if (replaceNewModifier)
				{
					_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2012, Copyright_LorriVik_g1975._g2026, false, false, true);
				}
			}
		}
	}

	/// <summary>
	/// Replaces one modifier word (with its space) by another, and removes the creation keyword
	/// word when _g166._g208 accepts the line.
	/// </summary>
	internal static void _g1811(ref string code)
	{
		if (_g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2030, 0, false, true) > -1)
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975.Copyright_LorriVik_g2030 + " ", Copyright_LorriVik_g1975._g2009 + " ", false, false, true);
		}

		if (_g166._g208(code))
		{
			_g1318._g1348(ref code, Copyright_LorriVik_g1975._g2017 + " ", "", false, false, true);
		}
	}

	#endregion
	#region Cast Methods

	/// <summary>
	/// Turns each cast that _g508._g561 finds at a '(' into "safe_cast&lt;T&gt;(value)", where T is
	/// _g166._g218's form of the cast type. For "(Foo)(x)" the result is "safe_cast&lt;converted
	/// Foo&gt;(x)".
	/// </summary>
	internal static void _g1812(ref string code)
	{
		int openIndex = -1;

		while ((openIndex = _g1318._g1354(code, '(', openIndex + 1)) > -1)
		{
			int closingIndex;
			string castType;
			string castValue;

			if (_g508._g561(ref code, openIndex, out closingIndex, out castType, out castValue))
			{
				int castEnd = closingIndex + castValue.Length;

				castValue = castValue.Trim();

				// One pair of parentheses wrapping the whole value is removed, so the value is not
				// parenthesized twice.
				if (_g1308.Copyright_LorriVik_g1310(castValue, '(') && _g1308._g1311(castValue, ')') && _g102._g107(castValue, 0, _g101.Round) == castValue.Length - 1)
				{
					castValue = castValue.Substring(1, castValue.Length - 2);
				}

				string convertedType = _g166._g218(castType);
				string typeArgument = "<" + convertedType + ">";

				string castExpression = "safe_cast" + typeArgument + "(" + castValue + ")";
				_g1318._g1346(ref code, openIndex, 1 + castEnd - openIndex, castExpression);

				// The scan resumes at the value's '(', so casts nested inside the value are
				// converted too.
				openIndex += "safe_cast".Length + typeArgument.Length;
			}
		}
	}

	#endregion

	#region Misc Helpers

	/// <summary>
	/// Maps C# type keywords in a type text. Native mode delegates to _g697._g726. Otherwise byte,
	/// char, decimal, long, sbyte, uint, ulong and ushort become their .NET names, and String,
	/// string, Object and object get a '^' handle.
	/// </summary>
	internal static void _g1813(ref string code)
	{
		if (_g313.Copyright_LorriVik_g320)
		{
			_g697._g726(ref code);
			return;
		}

		_g1318._g1348(ref code, "byte", "Byte", true, false, true);
		_g1318._g1348(ref code, "char", "Char", true, false, true);
		_g1318._g1348(ref code, "decimal", "Decimal", true, false, true);
		_g1318._g1348(ref code, "long", "Int64", true, false, true);
		_g1318._g1348(ref code, "sbyte", "SByte", true, false, true);
		// The follow-up replacements undo the handle where it does not belong: after new, before
		// "::" or ".", or when doubled. They must run after the handle is added. For example, "new
		// string" becomes "new String^" and then "new String".
		_g1318._g1348(ref code, "String", "String^", true, false, true);
		_g1318._g1348(ref code, "string", "String^", true, false, true);
		_g1318._g1348(ref code, "new String^", "new String", true, false, true);
		_g1318._g1348(ref code, "String^^", "String^", true, false, true);
		_g1318._g1348(ref code, "String^ ^", "String ^", true, false, true);
		_g1318._g1348(ref code, "String^::", "String::", true, false, true);
		_g1318._g1348(ref code, "String^.", "String.", true, false, true);
		_g1318._g1348(ref code, "Object", "Object^", true, false, true);
		_g1318._g1348(ref code, "object", "Object^", true, false, true);
		_g1318._g1348(ref code, "new Object^", "new Object", true, false, true);
		_g1318._g1348(ref code, "Object^^", "Object^", true, false, true);
		_g1318._g1348(ref code, "Object^ ^", "Object ^", true, false, true);
		_g1318._g1348(ref code, "Object^::", "Object::", true, false, true);
		_g1318._g1348(ref code, "Object^.", "Object.", true, false, true);
		_g1318._g1348(ref code, "uint", "UInt32", true, false, true);
		_g1318._g1348(ref code, "ulong", "UInt64", true, false, true);
		_g1318._g1348(ref code, "ushort", "UInt16", true, false, true);
	}

	/// <summary>
	/// Rewrites each "operand K Type" expression for a keyword constant K into
	/// castName&lt;converted Type&gt;(operand). dynamic_cast is used in native mode, and otherwise
	/// safe_cast when the operand's registered type is accepted by _g1176._g1191 or _g1881._g1888.
	/// </summary>
	internal static void _g1814(ref string code)
	{
		int index = -1;
		while ((index = _g1318.Copyright_LorriVik_g1355(code, Copyright_LorriVik_g1975._g1979, index + 1, false, true)) > -1)
		{
			string operand = _g1512._g1547(code, index, _g1511.None).Trim();
			string targetType = _g1512._g1548(code, index + 2, _g1511.None).Trim();
			string convertedType = _g166._g218(targetType);

			string castName;
			if (_g313.Copyright_LorriVik_g320)
			{
				castName = "dynamic_cast";
			}
			else
			{
				string operandType = _g2157._g1493(operand);
				if (operandType.Length > 0 && (_g1176._g1191(operandType) || _g1881._g1888(operandType)))
				{
					castName = "safe_cast";
				}
				else
				{
					castName = "dynamic_cast";
				}
			}

			string castExpression = castName + "<" + convertedType + ">(" + operand + ")";
			_g1318._g1347(ref code, operand + " " + Copyright_LorriVik_g1975._g1979 + " " + targetType, castExpression, false, false, true);
		}
	}

	/// <summary>
	/// Scans a line for single ':' characters that may be named arguments and raises a
	/// NamedParameters note for each. The line itself is not changed.
	/// </summary>
	internal static void Copyright_LorriVik_g1815(string code)
	{
		if (_g1308._g1316(code, ':') == -1)
		{
			return;
		}

		// With _g256._g281 outside CLI mode, lines starting with the loop keyword constant are
		// skipped, since their ':' belongs to a range loop.
		if (_g256._g281 && !_g313._g322 && _g1308._g1312(code.TrimStart(new char[0]), Copyright_LorriVik_g1975._g2001))
		{
			return;
		}

		int colonIndex = -1;
		while ((colonIndex = _g1318._g1354(code, ':', colonIndex + 1)) > -1)
		{
			if (colonIndex == code.Length - 1)
			{
				return;
			}

			if (code[colonIndex + 1] == ':')
			{
				colonIndex++;
				continue;
			}

			int openParenIndex = _g102._g104(code, colonIndex, _g101.Round);
			if (openParenIndex == -1)
			{
				return;
			}

			if (code.Substring(0, openParenIndex).Trim() == Copyright_LorriVik_g1975._g2001)
			{
				return;
			}

			// A ':' is skipped when it is part of "::" or has a '?' between its enclosing '(' and
			// itself, as in a conditional. The scan ends at a ':' on the last character, one with
			// no enclosing '(', or one inside the loop keyword's parentheses.
			int questionIndex = _g1318._g1354(code, '?', openParenIndex);
			if (questionIndex <= -1 || questionIndex >= colonIndex)
			{
				_g998._g1019(_g997.NamedParameters);
			}
		}
	}

	/// <summary>
	/// Emits member-list lines. A pending attribute is written first (or noted in native mode). The
	/// line is then split at commas, and each member goes on its own line with the line's
	/// indentation and a trailing ',' except the last. Leading attributes get their own line, names
	/// are collected in memberNames, and initializers are converted. handled is false only for
	/// empty or brace-only lines.
	/// </summary>
	internal static void _g1816(string code, string enclosingTypeName, List<string> memberNames, ref string trailingComment, ref bool hasPendingAttribute, ref string pendingAttribute, System.Text.StringBuilder output, out bool handled)
	{
		handled = false;

		if (code.Trim().Length > 0 && code.Trim() != "{" && code.Trim() != "}")
		{
			string whitespace = _g1318.Copyright_LorriVik_g1325(code);

			// The pending attribute is consumed in both modes, so it is emitted or noted at most
			// once.
			if (hasPendingAttribute)
			{
				if (_g313.Copyright_LorriVik_g320)
				{
					_g998.Copyright_LorriVik_g1020(output, _g997.AttributeForNativeOutput);
					hasPendingAttribute = false;
					pendingAttribute = "";
				}
				else
				{
					output.Append(_g1318._g1323 + whitespace + pendingAttribute);
					hasPendingAttribute = false;
					pendingAttribute = "";
				}
			}

			bool unusedFlag;
			_g1036._g1041(ref code, out unusedFlag);

			// Empty pieces, as after a trailing comma, are skipped but still count for the comma
			// decision below.
			string[] members = _g1318._g1352(code, ',');
			for (int index = 0; index < members.Length; index++)
			{
				string member = members[index].Trim();
				if (member.Length == 0)
				{
					continue;
				}

				string attribute;
				if (_g1308.Copyright_LorriVik_g1310(member, '['))
				{
					_g1779._g1786(ref member, out attribute);
				}
				else
				{
					attribute = "";
				}

				string memberName = Copyright_LorriVik_g885._g893(member);
				memberNames.Add(memberName);

				if (_g313.Copyright_LorriVik_g320)
				{
					_g1086.Copyright_LorriVik_g1125(memberName, ref member, enclosingTypeName, memberNames);
				}

				// Initializers pass through the cast converter, _g166._g216 and the type-keyword
				// mapper.
				int equalIndex = _g1308._g1316(member, '=');
				if (equalIndex > -1)
				{
					_g1812(ref member);
					_g166._g216(ref member);
					_g1813(ref member);
				}

				if (attribute.Length > 0)
				{
					output.Append(_g1318._g1323 + whitespace + attribute);
				}

				if (index < members.Length - 1)
				{
					output.Append(_g1318._g1323 + whitespace + member + ",");
				}
				else
				{
					output.Append(_g1318._g1323 + whitespace + member);
				}
			}

			// A trailing comment is appended once, after the last member, and then cleared.
			if (trailingComment.Length > 0)
			{
				output.Append(" //" + trailingComment);
				trailingComment = "";
			}

			handled = true;
		}
	}

	/// <summary>
	/// Handles event-related lines outside native mode; native mode returns false at once. A "+="
	/// or "-=" at position with an identifier or creation on its right has the handler converted by
	/// _g166._g226 with the struct or class details, and true is returned. Otherwise a null check
	/// of the event in an if-line may be removed.
	/// </summary>
	internal static bool _g1817(ref string code, string memberName, string ownerName, List<string> lines, int lineIndex, int position, _g2151 structInfo, _g1763 classInfo, string delegateType, string enclosingTypeName)
	{
		if (_g313.Copyright_LorriVik_g320)
		{
			return false;
		}

		string qualifiedName;
		if (ownerName.Length > 0)
		{
			qualifiedName = ownerName + "." + memberName;
		}
		else
		{
			qualifiedName = memberName;
		}

		// qualifiedName is "owner.member", or just member when there is no owner; it is used to
		// match the null checks.
		if (position < code.Length)
		{
			string assignmentOperator = "";
			if (_g1308._g1312(code.Substring(position).TrimStart(new char[0]), "+="))
			{
				assignmentOperator = "+=";
			}
			else if (_g1308._g1312(code.Substring(position).TrimStart(new char[0]), "-="))
			{
				assignmentOperator = "-=";
			}

			if (assignmentOperator.Length > 0)
			{
				int operatorIndex = _g1308._g1314(code, assignmentOperator, position);
				int valueIndex = operatorIndex + assignmentOperator.Length;
				string handler = code.Substring(valueIndex).Trim().TrimEnd(new char[] { ';' });

				// The handler is only replaced when _g166._g226 changed it; true is returned
				// either way.
				if (Copyright_LorriVik_g885._g889(handler) || _g1308._g1312(handler, Copyright_LorriVik_g1975._g2017 + " "))
				{
					string convertedHandler;
					if (structInfo != null)
					{
						convertedHandler = _g166._g226(handler, true, delegateType, structInfo._g1408, structInfo._g926, structInfo._g1399, enclosingTypeName);
					}
					else if (classInfo != null)
					{
						convertedHandler = _g166._g226(handler, true, delegateType, classInfo._g1764, classInfo._g926, classInfo._g1399, enclosingTypeName);
					}
					else
					{
						convertedHandler = _g166._g226(handler, false, delegateType, "", false, null, enclosingTypeName);
					}

					if (convertedHandler != handler)
					{
						code = code.Substring(0, valueIndex) + " " + convertedHandler + ";";
					}

					return true;
				}
			}
		}

		// Null checks before raising an event are removed.

		string stripped = _g1308._g1309(code);
		bool isSoleNullCheck = false;
		bool endsWithNullCheck = false;
		bool startsWithNullCheck = false;

		if (_g1308._g1312(stripped, "if("))
		{
			// Comparison is done without spaces: "if (Owner.Changed != nullptr)" matches
			// "if(Owner.Changed!=nullptr)". Otherwise the spacing before "!=" is normalized so the
			// combined && forms can be found.
			isSoleNullCheck = stripped == "if(" + qualifiedName + "!=nullptr)";
			if (!isSoleNullCheck)
			{
				code = code.Replace(qualifiedName + "!= nullptr", qualifiedName + " != nullptr");
				endsWithNullCheck = code.Contains(" && " + qualifiedName + " != nullptr");
				startsWithNullCheck = code.Contains(qualifiedName + " != nullptr && ");
			}
		}

		if (isSoleNullCheck || endsWithNullCheck || startsWithNullCheck)
		{
			bool hasBraces = false;
			int openingBraceLine = -1;
			int closingBraceLine = -1;
			int statementLine = _g1512._g1537(lines, lineIndex + 1);

			// A '{' line must be followed by exactly one statement line and then a '}' line.
			// Anything else counts as a complex block and returns false.
			if (statementLine > -1)
			{
				bool isComplexBlock = false;
				if (_g1308.Copyright_LorriVik_g1310(lines[statementLine].TrimStart(new char[0]), '{'))
				{
					openingBraceLine = statementLine;
					statementLine = _g1512._g1537(lines, statementLine + 1);

					if (statementLine > -1)
					{
						closingBraceLine = _g1512._g1537(lines, statementLine + 1);
						if (closingBraceLine > -1 && _g1308.Copyright_LorriVik_g1310(lines[closingBraceLine].TrimStart(new char[0]), '}'))
						{
							hasBraces = true;
						}
						else
						{
							isComplexBlock = true;
						}
					}
					else
					{
						isComplexBlock = true;
					}
				}

				if (isComplexBlock)
				{
					return false;
				}

				// The statement must call the member directly or assign its result. A sole check
				// turns the if-line into "ignore", removes one indent step from the call, and
				// marks any braces "ignore". Combined conditions only lose the null-check part.
				if (_g1308._g1312(lines[statementLine].TrimStart(new char[0]), memberName + "(") || _g1308._g1309(lines[statementLine]).Contains("=" + memberName + "("))
				{
					if (isSoleNullCheck)
					{
						code = "ignore";

						if (_g1308._g1312(lines[statementLine], _g1697.Copyright_LorriVik_g1720))
						{
							lines[statementLine] = lines[statementLine].Substring(_g1697.Copyright_LorriVik_g1720.Length);
						}

						if (hasBraces)
						{
							lines[openingBraceLine] = "ignore";
							lines[closingBraceLine] = "ignore";
						}
					}
					else if (endsWithNullCheck)
					{
						code = code.Replace(" && " + qualifiedName + " != nullptr", "");
					}
					else if (startsWithNullCheck)
					{
						code = code.Replace(qualifiedName + " != nullptr && ", "");
					}

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Rewrites brace initializers following a call or generic type. "X(){...}" not preceded by ']'
	/// becomes "X(new[] {...})": ')' is appended after the matching '}' first, then the empty
	/// call's ')' is replaced by "new[] ". A '&gt;' right before '{' first gets "()" inserted, so
	/// such a creation is handled on the following pass.
	/// </summary>
	internal static void _g1818(ref string code)
	{
		int braceIndex = -1;
		// The loop stops at a '{' at index 0, and an unmatched '{' ends the method.
		while ((braceIndex = _g1318._g1354(code, '{', braceIndex + 1)) > 0)
		{
			if (_g1318._g1368(code, braceIndex + 1) == '{')
			{
				continue;
			}

			// Inserting "()" shifts the brace by two characters; the search from braceIndex + 1
			// finds it again.
			if (_g1318.Copyright_LorriVik_g1370(code, braceIndex - 1) == '>')
			{
				int angleIndex = _g1308._g1317(code, '>', braceIndex - 1);
				code = code.Insert(angleIndex + 1, "()");
			}

			// The insertion after '}' is done before the replacement, so the earlier index of ')'
			// is still valid when it is replaced.
			if (_g1318.Copyright_LorriVik_g1370(code, braceIndex - 1) == ')')
			{
				int closingParenIndex = _g1308._g1317(code, ')', braceIndex - 1);
				if (_g1318.Copyright_LorriVik_g1370(code, closingParenIndex - 1) == '(')
				{
					int openParenIndex = _g1308._g1317(code, '(', closingParenIndex - 1);
					if (_g1318.Copyright_LorriVik_g1370(code, openParenIndex - 1) != ']')
					{
						int closingBraceIndex = _g102._g107(code, braceIndex, _g101.Curly);
						if (closingBraceIndex == -1)
						{
							return;
						}

						if (closingBraceIndex + 1 == code.Length)
						{
							code = code + ")";
						}
						else
						{
							code = code.Insert(closingBraceIndex + 1, ")");
						}

						_g1318._g1346(ref code, closingParenIndex, 1, "new[] ");
					}
				}
			}
		}
	}

	#endregion

	#endregion

	#endregion
}

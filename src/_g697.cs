/*
 * Rewrites property, indexer and member-access text for C++ output, one source line at a time.
 * Get/set accessors become prefixed member functions, optionally joined by an MSVC
 * __declspec(property) declaration, and indexers become operator [] members. Each entry point
 * takes the current line by ref and may also edit, insert into or blank other entries of the
 * shared lines list; the string "ignore" marks an entry to be dropped. Flags on _g256 choose
 * between output variants, such as const getters, __declspec output and named setter parameters.
 * The last two methods rewrite one member access inside a line and keep the caller's start/end
 * span aligned with the edited text.
 */
#pragma warning disable 109
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

    internal static partial class _g697
    {
        /// <summary>
        /// Handles a line that is either an out-of-class accessor definition (Scope::Prop::get( or
        /// ::set() or a declaration carrying the ElvaLin_g1975._g2027 marker. Accessor definitions
        /// are renamed in place and the method returns. A declaration whose accessors share its
        /// line gets pure virtual accessor declarations inserted after lineIndex. Otherwise the
        /// accessors on the following lines are renamed, de-indented and lifted out of the
        /// property's braces. The declaration line itself becomes a __declspec(property) member or
        /// "ignore".
        /// </summary>
        internal static void ElvaLin_g720(ref string line, List<string> lines, int lineIndex)
        {
            // Computed once from the untouched line, so both accessor branches can still strip the
            // override keyword after renaming has moved it.
            bool isOverride =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g2036, 0, false, true) > -1;
            
            // Properties
            int getIndex =  _g1318._g1354(line, "::get(", 0, false, true);
            // The getter branch runs only for text of the form Scope::Prop::get(, and it is tested
            // before the setter branch.
            if (getIndex > -1)
            {
                // Searches backwards from just before the ::get( match for the "::" in front of
                // the property name, so the new prefix lands directly before that name.
                int scopeIndex =  _g1308.ElvaLin_g1315(line, "::", getIndex - 1);
                if (scopeIndex > -1)
                {
                    // The removal comes before the insertion because scopeIndex lies before
                    // getIndex, so inserting first would shift the text getIndex points at.
                    // Example: Foo::Bar::get() loses ::get and becomes Foo::Bar(); the text of
                    // _g1086.ElvaLin_g1120 then goes after Foo::, giving Foo::<that text>Bar().
                    line = line.Remove(getIndex, "::get".Length);
                	line = line.Insert(scopeIndex + "::".Length, _g1086.ElvaLin_g1120);
                    
                    if (isOverride)
                    {
                        // Searched again instead of reused, because the rename above moved the
                        // keyword; the keyword and one trailing space are cut.
                        int overrideIndex =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g2036 + " ", 0, false, true);
                        line = line.Remove(overrideIndex, ElvaLin_g1975._g2036.Length + 1); // "override "
                    }
                    else if (_g256._g292)
                    {
                        line = line + " const"; // *C:* We currently assume the property is const if the class is const accessed.
                    }
                }
                // Returns even when no enclosing scope was found, so a ::get( line never falls
                // through to the indexer handling below.
                return;
            }

            int setIndex =  _g1318._g1354(line, "::set(", 0, false, true);
            if (setIndex > -1)
            {
                // Same scope search as the getter, starting just before the ::set( match.
                int setScopeIndex =  _g1308.ElvaLin_g1315(line, "::", setIndex - 1);
                if (setScopeIndex > -1)
                {
        			// Uses the same remove-then-insert order as the getter, with the setter prefix
        			// _g1086._g1121.
        			line = line.Remove(setIndex, "::set".Length);
                	line = line.Insert(setScopeIndex + "::".Length, _g1086._g1121);
                    
                    if (_m7(line))
                    {
                        // Make function parameter const since property can't ref or modify the underlying member variable.
                        int openParen =  _g1308._g1316(line, '(');
                        // The steps below assume the parameter list reads type, one space, name,
                        // and spaceIndex marks that space; without a '(' the parameter is left as
                        // it is.
                        if (openParen > -1)
                        {
                            // nameStart is the index of the character _g1318._g1368 reports after
                            // '('; the first space after it ends the type token.
                            char firstChar =  _g1318._g1368(line, openParen + 1);
                            int nameStart =  _g1308._g1316(line, firstChar, openParen + 1);
                            int spaceIndex =  _g1308._g1316(line, ' ', nameStart);
                            // Skipped when there is no such space or when const already follows
                            // the parenthesis, so a parameter that is already const is not changed
                            // twice.
                            if ((spaceIndex > -1) && ( _g1318.ElvaLin_g1355(line, "const ", openParen + 1, false, true) == -1))
                            {
                                char afterChar = line[spaceIndex + 1]; // The character after the identifier will be the reference or pointer.
                                // A pointer, reference or handle marker right after the space, as
                                // in 'Widget ^value', is dropped, because the parameter becomes a
                                // const reference instead.
                                if ((afterChar == '*') || (afterChar == '&') || (afterChar == '%') || (afterChar == '^'))
                                {
                                    line = line.Remove(spaceIndex + 1, 1);
                                }
                                else
                                {
                                    char beforeChar = line[spaceIndex - 1]; // The character before the identifier could possibly be a reference or pointer in the case of WCHAR * wcharValue.
                                    if ((beforeChar == '*') || (beforeChar == '&') || (beforeChar == '%') || (beforeChar == '^'))
                                    {
                                        // Removing the character before the space moves the space
                                        // one place left, so spaceIndex is moved back to match.
                                        line = line.Remove(spaceIndex - 1, 1);
                                        spaceIndex--;
                                    }
                                }
                                // Replaces the single space at spaceIndex with the reference text
                                // from _g166._g209, then inserts const after '('. The insert comes
                                // last because openParen lies before spaceIndex. Example: (Widget^
                                // value) becomes (Widget value), and then const Widget followed by
                                // that reference text and value.
                                _g1318._g1346(ref line, spaceIndex, 1, _g166._g209("&"));
                                line = line.Insert(openParen + 1, "const ");
                            }
                        }
                    }

                    if (isOverride)
                    {
                        // Searched again for the same reason as in the getter branch, since the
                        // edits above moved the keyword.
                        int setOverrideIndex =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g2036 + " ", 0, false, true);
                        line = line.Remove(setOverrideIndex, ElvaLin_g1975._g2036.Length + 1); // "override "
                    }
                }
                return;
            }

            // Indexers
            int indexerIndex =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g2027, 0, false, true);
            // A line that is neither an accessor definition nor a declaration carrying the
            // ElvaLin_g1975._g2027 marker is left unchanged.
            if (indexerIndex == -1)
            {
                return;
            }
            
            // A '}' on the line means the declaration and its accessor list share this line, so
            // new pure virtual declarations are generated instead of moving existing accessor
            // lines.
            if ( _g1308._g1311(line, '}')) // If it's a property.
            {
                // curlyIndex is what _g102._g108 returns for the line's last character with Curly
                // brackets, and it marks where the accessor list starts. When it is -1 nothing
                // changes, but the method still returns.
                int curlyIndex =  _g102._g108(line, line.Length - 1, _g101.Curly);
                if (curlyIndex > -1)
                {
                    // The name is taken from the header before the brace, and the type is
                    // everything between the end of the marker and that name. Example: for 'M T^
                    // Item { ... }' with marker M, indexerType is 'T^' and indexerName is 'Item'.
                    string header = line.Substring(0, curlyIndex).TrimEnd();
                    string indexerName =  ElvaLin_g885.ElvaLin_g890(header);
    
                    int indexerNameIndex =  _g1308.ElvaLin_g1315(header, indexerName);
                    int indexerTypeStart = indexerIndex + ElvaLin_g1975._g2027.Length;
                    string indexerType = line.Substring(0, indexerNameIndex).Substring(indexerTypeStart).Trim();
                    string indexerValueType = _m6(indexerType);
    
                    // Each generated declaration goes one entry further down, so the getter lands
                    // at lineIndex + 1 and the setter right after it. These inserts shift every
                    // later entry of lines.
                    int insertIndex = lineIndex;
                    
                    // Indexer get.
                    bool hasGet =  _g1318.ElvaLin_g1355(line, "get(", 0, false, true) > -1;
                    // The getter is detected by searching for get( through _g1318.ElvaLin_g1355,
                    // while the setter test below is a plain Contains on void set(.
                    if (hasGet)
                    {
                        // The getter declaration keeps the line's indentation, takes no parameters
                        // and ends in = 0. It adds no space after a type containing '^' and gets
                        // const when _g256._g292 is set.
                        insertIndex++;

                        // Create virtual getter function.
                        lines.Insert(insertIndex,  _g1318.ElvaLin_g1325(line) + ElvaLin_g1975._g2048 + " " + (_g1308._g1311(indexerType, '^') ? indexerType : indexerType + " ") + _g1086.ElvaLin_g1120 + indexerName + "()" + (_g256._g292 ? " const" : "") + " = 0;");
                    }
    
                    // Indexer set.
                    bool hasSet = line.Contains("void set(");
                    if (hasSet)
                    {
                        insertIndex++;

                        // With _m7 true, the setter takes a const reference to the value type from
                        // _m6; otherwise _g166._g231 decides how the value is passed.
                        if (_m7(line))
                        {
                            // C#/WinRT property.
                            if (_g256.ElvaLin_g305)
                            {
                                // With ElvaLin_g305 set, the parameter is named
                                // ElvaLin_g1975._g2047 after the reference text from _g166._g209;
                                // the other branch emits an unnamed const reference.
                                lines.Insert(insertIndex,  _g1318.ElvaLin_g1325(line) + ElvaLin_g1975._g2048 + " " + ElvaLin_g1975._g2049 + " " + _g1086._g1121 + indexerName + "(const " + indexerValueType + _g166._g209("&") + ElvaLin_g1975._g2047 + ") = 0;");
                            }
                            else
                            {
                                lines.Insert(insertIndex,  _g1318.ElvaLin_g1325(line) + ElvaLin_g1975._g2048 + " " + ElvaLin_g1975._g2049 + " " + _g1086._g1121 + indexerName + "(const " + indexerValueType + "&) = 0;");
                            }
                        }
                        else
                        {
                            // C++/CLI property.
                            bool isWString = indexerValueType == "std::wstring";
                            // std::wstring is flagged apart from other std:: types, and
                            // _g166._g231 uses both flags with the raw type to decide whether the
                            // value is passed const and by reference.
                            bool isStd = !isWString && _g1308._g1312(indexerValueType, "std::");
                            bool passConst, passByRef;
                            _g166._g231(indexerType, isWString, isStd, false, false, true, false, out passConst, out passByRef);
                            
                            if (_g256.ElvaLin_g305)
                            {
                                string parameterType;
                                // Without by-reference passing, the raw type is used; a separating
                                // space is added unless the type already contains '^' or '*'.
                                if (_g1308._g1311(indexerType, '^') || _g1308._g1311(indexerType, '*'))
                                {
                                    parameterType = indexerType;
                                }
                                else
                                {
                                    parameterType = indexerType + " ";
                                }
                                // Create virtual setter function.
                                lines.Insert(insertIndex, _g1318.ElvaLin_g1325(line) + ElvaLin_g1975._g2048 + " " + ElvaLin_g1975._g2049 + " " + _g1086._g1121 + indexerName + "(" + (passConst ? "const " : "") + (passByRef ? indexerValueType + _g166._g209("&") : parameterType) + ElvaLin_g1975._g2047 + ") = 0;");
                            }
                            else
                            {
                                // The unnamed variant of the same setter declaration, with a plain
                                // '&' instead of the _g209 text.
                                lines.Insert(insertIndex, _g1318.ElvaLin_g1325(line) + ElvaLin_g1975._g2048 + " " + ElvaLin_g1975._g2049 + " " + _g1086._g1121 + indexerName + "(" + (passConst ? "const " : "") + (passByRef ? indexerValueType + "&" : indexerType) + ") = 0;");
                            }
                        }
                    }
    
                    if (_g256._g302)
                    {
                        // Example: with both accessors and the name Item, the line becomes the
                        // type, then __declspec(property(get=<getter prefix>Item, put=<setter
                        // prefix>Item)), then Item;. With only one accessor, the comma and the
                        // missing part are omitted.
                        line = _g1318.ElvaLin_g1325(line) + indexerType + " __declspec(property(" + (hasGet ? "get=" + _g1086.ElvaLin_g1120 + indexerName + (hasSet ? ", " : "") : "") + (hasSet ? "put=" + _g1086._g1121 + indexerName : "") + ")) " + indexerName + ";";
                    }
                    else
                    {
                        // Only the generated accessor declarations remain when __declspec output
                        // is off.
                        line = "ignore";
                    }
                }
                return;
            } // end if setting property.

            // From here the declaration spans several lines: this line holds the type and name,
            // and the accessors follow in lines.
            string propertyName =  ElvaLin_g885.ElvaLin_g890(line);
            int namePosition =  _g1308.ElvaLin_g1315(line, propertyName);
            int typeStart = indexerIndex + ElvaLin_g1975._g2027.Length;
            string propertyType = line.Substring(0, namePosition).Substring(typeStart).Trim();
            string valueType = _m6(propertyType);

            // Indexer get.
            bool hasGetter = false;
            int getterLine;
            // Takes the first line after the declaration that holds ' get(' or '^get('; the second
            // form covers a handle return type written with no space.
            if (_g508._g521(lines, " get(", lineIndex + 1, false, false, out getterLine, "", false) || _g508._g521(lines, "^get(", lineIndex + 1, false, false, out getterLine, "", false))
            {
                hasGetter = true;

                string getter;
                if (isOverride)
                {
                    // An override declaration moves its keyword onto the accessor, after the
                    // accessor's own indentation.
                    getter =  _g1318.ElvaLin_g1325(lines[getterLine]) + ElvaLin_g1975._g2036 + " " + lines[getterLine].Trim();
                }
                else
                {
                    getter = lines[getterLine].TrimEnd();
                }
                _g1086._g1118(ref getter);

                // A trailing ';' is split off so that const can go before it, and is then
                // restored. Example: 'T get();' becomes 'T get() const;'.
                bool endsWithSemicolon = _g1308._g1311(getter, ';');
                if (endsWithSemicolon)
                {
                    getter = getter.TrimEnd(';', ' ');
                }

                // const is added only to non-override getters, and only when _g256._g292 is set.
                if (!isOverride)
                {
                    if (_g256._g292)
                    {
                        getter = getter + " const";
                    }
                }

                if (endsWithSemicolon)
                {
                    getter = getter + ";";
                }

                // Reorders qualifier pairs that the steps above can produce: 'override const'
                // becomes 'const override', 'sealed const' becomes 'const sealed', and 'const
                // virtual' becomes 'virtual const'.
                _g1318._g1348(ref getter, "override const", "const override", false, false, true);
                _g1318._g1348(ref getter, "sealed const", "const sealed", false, false, true);
                _g1318._g1348(ref getter, "const virtual", "virtual const", false, false, true);
                
                int getPosition =  _g1308._g1314(getter, "get(");
                int getOpenParen =  _g1308._g1316(getter, '(', getPosition);

                // Renames the first get( so that get is replaced by the getter prefix plus the
                // property name. Example: 'T get()' becomes 'T <prefix>Item()'.
                _g1318._g1346(ref getter, getPosition, "get".Length, _g1086.ElvaLin_g1120 + propertyName);

                // The amount passed to _g1318._g1383 is the accessor's indentation capped at four:
                // eight leading spaces give 4, and two give 2.
                int getIndent = Math.Min(4,  _g1318.ElvaLin_g1325(getter).Length);
                 _g1318._g1383(ref getter, getIndent);
                lines[getterLine] = getter;

                // A body is looked for only when the accessor does not end in ';'. Every line from
                // its '{' to the matching '}' gets the same amount, so the body stays aligned with
                // the accessor once the property's braces are blanked below.
                if (!(_g1308._g1311(getter, ';')) && _g508._g521(lines, "{", getterLine + 1, true, false, out int getBodyStart, "", false))
                {
                    int getBodyEnd = _g508._g518(lines, getBodyStart);
                    for (int k = getBodyStart; k <= getBodyEnd; k++)
                    {
                        string bodyLine = lines[k];
                         _g1318._g1383(ref bodyLine, getIndent);
                        lines[k] = bodyLine;
                    }
                }
            }

            // Indexer set.
            bool hasSetter = false;
            // The setter is located by the text 'void set(' on a line after the declaration.
            if (_g508._g521(lines, "void set(", lineIndex + 1, false, false, out int setterLine, "", false))
            {
                hasSetter = true;

                string setter;
                if (isOverride)
                {
                    setter =  _g1318.ElvaLin_g1325(lines[setterLine]) + ElvaLin_g1975._g2036 + " " + lines[setterLine].Trim();
                }
                else
                {
                    setter = lines[setterLine].TrimEnd();
                }

                // In the _m7 form, the property type in the setter becomes const plus the value
                // type plus the reference text, unless const is already present. The Replace then
                // closes up a spaced ' & ' that this can produce.
                if (_m7(line))
                {
                    // C#/WinRT change property to const.
                    if (_g1318.ElvaLin_g1355(setter, "const ", 0, false, true) == -1)
                    {
                        _g1318._g1348(ref setter, propertyType, "const " + valueType + _g166._g209("&"), false, false, true);
                        setter = setter.Replace(" & ", " &");
                    }
                }
                
                // The +1 skips the space matched by ' set(', so the rename starts on the s.
                int setPosition =  _g1308._g1314(setter, " set(") + 1;
                int setOpenParen =  _g1308._g1316(setter, '(', setPosition);

                _g1318._g1346(ref setter, setPosition, "set".Length, _g1086._g1121 + propertyName);

                // Uses the same capped amount as the getter, computed from the setter's own
                // indentation.
                int setIndent = Math.Min(4,  _g1318.ElvaLin_g1325(setter).Length);
                 _g1318._g1383(ref setter, setIndent);
                lines[setterLine] = setter;

                if (!(_g1308._g1311(setter, ';')) && _g508._g521(lines, "{", setterLine + 1, true, false, out int setBodyStart, "", false))
                {
                    int setBodyEnd = _g508._g518(lines, setBodyStart);
                    for (int m = setBodyStart; m <= setBodyEnd; m++)
                    {
                        string setBodyLine = lines[m];
                         _g1318._g1383(ref setBodyLine, setIndent);
                        lines[m] = setBodyLine;
                    }
                }
            }

            // Builds the same __declspec(property) line as the one-line form, using whichever
            // accessors were found.
            if (_g256._g302)
            {
                line = _g1318.ElvaLin_g1325(line) + propertyType + " __declspec(property(" + (hasGetter ? "get=" + _g1086.ElvaLin_g1120 + propertyName + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + _g1086._g1121 + propertyName : "") + ")) " + propertyName + ";";
            }
            else
            {
                line = "ignore";
            }

            // Delete structure's opening curly bracket.
            if (_g508._g521(lines, "{", lineIndex + 1, false, false, out int openCurly, "", true))
            {
                // The first '{' after the declaration and its matching '}' are the property's own
                // braces; blanking them leaves the renamed accessors as plain members. Both braces
                // stay if no match is found.
                int closeCurly = _g508._g518(lines, openCurly);
                if (closeCurly > -1)
                {
                    lines[openCurly] = "ignore";
                    lines[closeCurly] = "ignore";
                }
            }
        }
        
        /// <summary>
        /// Converts default indexers to operator []. An out-of-class Class::default::get(
        /// definition becomes Class::operator [](. When a matching set definition follows and only
        /// assigns the field the getter returns, that setter is removed, because the getter is made
        /// to return a reference. Set-only definitions are reported. In-class declarations become
        /// operator [] declarations, either pure virtual or built from the getter line and body
        /// below.
        /// </summary>
        internal static void _g721(ref string line, List<string> lines, int lineIndex)
        {
            // *C:* If get or set are just ignored then it may lead to runtime errors (i.e. *Strings::Chars::get(int __arg) member function returns void pointer), so we should just not convert anything.
            
            // Indexers
            int getIndex =  _g1318._g1354(line, "::default::get(", 0, false, true);
            if (getIndex > -1)
            {
                // The class name is the identifier _g891 finds before ::default::get(, and it is
                // used to find the paired set definition later in lines.
                string className =  ElvaLin_g885._g891(line.Substring(0, getIndex));
                if (_g508._g521(lines, className + "::default::set(", lineIndex + 1, false, false, out int defaultSetLine, "", true))
                {
                    // Order matters here: the first two replacements remove a handle marker
                    // written on either side of the space, so the third can turn 'T ' into T plus
                    // the reference text. Example: 'T^ X::default::get(' and 'T ^X::default::get('
                    // both end with T plus the reference text. An empty type name changes nothing.
                    string typeName =  ElvaLin_g885._g894(line);
                    if (typeName.Length > 0)
                    {
                        _g1318._g1347(ref line, typeName + "^ ", typeName + " ", false, false, true); // For native C++.
                        _g1318._g1347(ref line, typeName + " ^", typeName + " ", false, false, true); // For C++/CLI.
                        _g1318._g1347(ref line, typeName + " ", typeName + _g166._g209("&"), false, false, true); // For C#/WinRT.
                    }

                    // getterField holds the expression after a getter-body line starting with
                    // ElvaLin_g1975._g2033; with several such lines, the last one wins. An empty
                    // result skips the setter check.
                    string getterField = "";
                    if (_g508._g521(lines, "{", lineIndex + 1, true, false, out int getterBodyStart, "", false))
                    {
                        int getterBodyEnd = _g508._g518(lines, getterBodyStart);
                        for (int k = getterBodyStart + 1; k < getterBodyEnd; k++)
                        {
                            string bodyLine = lines[k].Trim();
                            if (_g1308._g1312(bodyLine, ElvaLin_g1975._g2033))
                            {
                                getterField = bodyLine.Substring(ElvaLin_g1975._g2033.Length).Trim().TrimEnd(';', ' ');
                            }
                        }
                    }

                    // setterBodyStart is the first '{' at or after the line following the set
                    // definition.
                    if ((getterField.Length > 0) && _g508._g521(lines, "{", defaultSetLine + 1, true, false, out int setterBodyStart, "", false))
                    {
                        int setterBodyEnd = _g508._g518(lines, setterBodyStart);
                        if (setterBodyEnd > -1)
                        {
                            // The setter counts as trivial only when its body has exactly one
                            // statement, ignoring blank and // lines. That statement must equal
                            // getterField, '=', the ElvaLin_g1975._g2047 name and ';', with both
                            // sides compared after passing through _g1308._g1309.
                            bool isTrivialSetter = false;
                            int statementCount = 0;
                            for (int m = setterBodyStart + 1; m < setterBodyEnd; m++)
                            {
                                string statement = lines[m].Trim();
                                if ((statement.Length > 0) && !_g1308._g1312(statement, "//"))
                                {
                                    statementCount++;
                                    // A second statement ends the scan and clears the flag, even
                                    // if the first statement matched.
                                    if (statementCount > 1)
                                    {
                                        isTrivialSetter = false;
                                        break;
                                    }
                                    if ( _g1308._g1309(statement.Trim()) == _g1308._g1309(getterField) + "=" + ElvaLin_g1975._g2047 + ";")
                                    {
                                        isTrivialSetter = true;
                                    }
                                }
                            }
                            if (isTrivialSetter)
                            {
                                // Blanks every line from the set definition to its closing brace.
                                for (int n = defaultSetLine; n <= setterBodyEnd; n++)
                                {
                                    lines[n] = "ignore";
                                }
                            }
                        }
                    } // end setting and body
                } // end get and set end

                // The getter is renamed whether or not a setter was found or removed.
                _g1318._g1347(ref line, "::default::get(", "::operator [](", false, false, true);
                return;
            }
            
            int setOnlyIndex =  _g1318._g1354(line, "::default::set(", 0, false, true);
            if (setOnlyIndex > -1)
            {
                // A setter without a getter cannot become operator [], so the
                // CannotSpecifySeparateIndexerSetLogic message is raised and _g508._g512 is
                // applied to the line.
                _g998._g1019(_g997.CannotSpecifySeparateIndexerSetLogic);
                _g508._g512(ref line, lines, lineIndex);
                return;
            }
            
            int indexerIndex =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g2027, 0, false, true);
            // Only declarations carrying the ElvaLin_g1975._g2027 marker go further.
            if (indexerIndex == -1)
            {
                return;
            }

            int bracketIndex =  _g1308._g1316(line, '[');
            // Needs a '[' that _g102.ElvaLin_g110 does not report for Round or Angle brackets, so
            // a bracket inside a parameter list or template arguments is not taken as the index
            // list.
            if (bracketIndex == -1 || _g102.ElvaLin_g110(line, bracketIndex, _g101.Round) || _g102.ElvaLin_g110(line, bracketIndex, _g101.Angle))
            {
                return;
            }

            // nameIndex is where the indexer name starts. It is first looked for as the
            // ElvaLin_g1975._g1988 name directly followed by '['; otherwise it is the identifier
            // before the bracket, searched back from the bracket. No name means no change.
            int nameIndex =  _g1318.ElvaLin_g1355(line, ElvaLin_g1975._g1988 + "[", 0, false, true);
            if (nameIndex == -1)
            {
                string indexerName =  ElvaLin_g885.ElvaLin_g890(line.Substring(0, bracketIndex));
                if (indexerName.Length == 0)
                {
                    return;
                }
                nameIndex =  _g1308.ElvaLin_g1315(line, indexerName, bracketIndex);
            }

            // When everything is on one line, a pure virtual operator [] declaration is produced
            // and the following lines are not examined.
            if (_g1308._g1311(line, '}'))
            {
                // C++/CLI property.
                bool hasSet = line.Contains("void set(");

                // returnPart is the text before the name, with trailing '^' and spaces and the
                // marker keyword removed, and indexParameters is the content of the square
                // brackets. Example: 'M T^ default[int i] { ... void set(...) }' becomes T, the
                // reference text, 'operator [](int i) = 0;'. Without a setter, a plain space goes
                // before operator.
                string returnPart = line.Substring(0, nameIndex).TrimEnd('^', ' ');
                _g1318._g1347(ref returnPart, ElvaLin_g1975._g2027 + " ", "", false, false, true);

                string indexParameters =  _g102._g103(line, bracketIndex, _g101.Square).Trim();

                line = returnPart + (hasSet ? _g166._g209("&") : " ") + "operator [](" + indexParameters + ") = 0;";

                // So that C# WinRT (get and set) and C++/CLI aren't mixed.
                return;
            }

            // Only C# WinRT property.
            
            string backingField = "";

            // Indexer get.
            bool hasSetter = false, hasCaret = false, isAbstract = false;
            // In the multi-line case, the getter line supplies the return type and parameters and
            // its body becomes the operator's body. Without a getter the method returns with
            // nothing changed.
            string returnType = "", parameters = "";
            int getterLine;
            if (_g508._g521(lines, " get(", lineIndex + 1, false, false, out getterLine, "", false) || _g508._g521(lines, "^get(", lineIndex + 1, false, false, out getterLine, "", false))
            {
                string getter =  lines[getterLine].Trim();
                _g1086._g1118(ref getter);

                int getPosition =  _g1308._g1314(getter, "get(");
                int parenStart = getPosition + "get".Length;
                // The parameters are the contents of the round brackets after get. Example: 'T^
                // get(int i)' gives parameters 'int i', return type 'T' and hasCaret set.
                parameters =  _g102._g103(getter, parenStart, _g101.Round).Trim();

                returnType = getter.Substring(0, getPosition).Trim();
                if (_g1308._g1311(returnType, '^'))
                {
                    returnType = returnType.TrimEnd('^', ' ');
                    hasCaret = true;
                }

                // The getter line is blanked even when abstract, since only its return type and
                // parameters are needed from it.
                lines[getterLine] = "ignore"; // We need the parameters so we can't just remove.

                if (_g1308._g1311(getter, ';')) // Abstract get.
                {
                    isAbstract = true;
                }
                else if (_g508._g521(lines, "{", getterLine + 1, true, false, out int bodyStart, "", false))
                {
                    // The getter line and its own braces are blanked, and each body line goes
                    // through _g1318._g1383 with 4. The body thus sits directly inside the
                    // property's braces, which stay and become the operator's body.
                    int bodyEnd = _g508._g518(lines, bodyStart);
                    lines[getterLine] = "ignore";
                    lines[bodyStart] = "ignore";
                    lines[bodyEnd] = "ignore";

                    for (int k = bodyStart + 1; k < bodyEnd; k++)
                    {
                        string bodyLine = lines[k];
                         _g1318._g1383(ref bodyLine, 4);
                        lines[k] = bodyLine;

                        // backingField is taken from the body line starting with
                        // ElvaLin_g1975._g2033, the last one if there are several, for the
                        // trivial-setter test below.
                        if (_g1308._g1312(bodyLine.TrimStart(), ElvaLin_g1975._g2033))
                        {
                            backingField = bodyLine.TrimStart().Substring(ElvaLin_g1975._g2033.Length).Trim().TrimEnd(';', ' ');
                        }
                    }
                }
            }
            else
            {
                return;
            }

            // Indexer set.
            if (_g508._g521(lines, "void set(", lineIndex + 1, false, false, out int setterLine, "", false))
            {
                // Any setter makes the operator return a reference, and a setter ending in ';'
                // also makes the whole operator abstract.
                hasSetter = true;
                string setter = lines[setterLine].TrimEnd();
                if (_g1308._g1311(setter, ';'))
                {
                    isAbstract = true;
                    lines[setterLine] = "ignore";
                }
                else
                {
                    bool removed = false;
                    // Uses the same trivial-setter test as for out-of-class definitions, this time
                    // against the getter's backing field. A match blanks the setter from its line
                    // to its closing brace.
                    if ((backingField.Length > 0) && _g508._g521(lines, "{", setterLine + 1, true, false, out int bodyStart, "", false))
                    {
                        int bodyEnd = _g508._g518(lines, bodyStart);
                        if (bodyEnd > -1)
                        {
                            bool isTrivialSetter = false;
                            int statementCount = 0;
                            for (int k = bodyStart + 1; k < bodyEnd; k++)
                            {
                                string statement = lines[k].Trim();
                                if ((statement.Length > 0) && !_g1308._g1312(statement, "//"))
                                {
                                    statementCount++;
                                    if (statementCount > 1)
                                    {
                                        isTrivialSetter = false;
                                        break;
                                    }
                                    if ( _g1308._g1309(statement.Trim()) == _g1308._g1309(backingField) + "=" + ElvaLin_g1975._g2047 + ";")
                                    {
                                        isTrivialSetter = true;
                                    }
                                }
                            }
                            if (isTrivialSetter)
                            {
                                removed = true;
                                for (int m = setterLine; m <= bodyEnd; m++)
                                {
                                    lines[m] = "ignore";
                                }
                            }
                        }
                    }
                    // A setter with other logic is not kept. _g508._g512 is applied to it, its
                    // line is replaced by its indentation plus ElvaLin_g1975.ElvaLin_g2035 passed
                    // through _g1512.ElvaLin_g1525, and CannotSpecifySeparateIndexerSetLogic is
                    // raised.
                    if (!removed)
                    {
                        // *C:* Calling base set is not supported in C++/CLI - C++/CLI properties are handled different, i.e. it doesn't support inheritance from an interface/abstract class when using pointers to the abstract class since they aren't truely accessible.
                        // This may cause compile or run time errors.
                        _g508._g512(ref setter, lines, setterLine);
                        lines[setterLine] =  _g1512.ElvaLin_g1525( _g1318.ElvaLin_g1325(lines[setterLine]) + ElvaLin_g1975.ElvaLin_g2035);
                        _g998._g1019(_g997.CannotSpecifySeparateIndexerSetLogic);
                    }
                }
            }

            // The reference text is used when there is a setter, so assignment through [] reaches
            // the element. Otherwise a handle return type gets the pointer text, and anything else
            // gets a space. Example: getter 'T^ get(int i)' with no setter gives T, the pointer
            // text, 'operator [](int i)'.
            string refMarker = hasSetter ? _g166._g209("&") : (hasCaret ? _g166._g209("*") : " "); // Could be: Platform::String^ Foo::default[int]
            line =  _g1318.ElvaLin_g1325(line) + returnType + refMarker + "operator [](" + parameters + ")";

            // An abstract operator ends with ';' and the property's leftover braces are blanked;
            // otherwise those braces stay as the operator's body.
            if (isAbstract) // Abstract property.
            {
                line = line + ";";

                // Delete any opening curly bracket left over.
                if (_g508._g521(lines, "{", lineIndex + 1, false, false, out int openCurly, "", true))
                {
                    int closeCurly = _g508._g518(lines, openCurly);
                    if (closeCurly > -1)
                    {
                        lines[openCurly] = "ignore";
                        lines[closeCurly] = "ignore";
                    }
                }
            }
        }
        
        /// <summary>
        /// Rewrites a member access on a Complex value in line, where start and end bound the
        /// accessed span. The Imaginary, Real and Phase properties go to _g1048.ElvaLin_g1055 with
        /// their std functions. A span wrapped in parentheses right after a listed call name is
        /// that call's argument, and the call name is replaced. start and end shift by the length
        /// change, so they keep bounding the same text.
        /// </summary>
        internal static void _g722(ref string line, string typeName, ref int start, ref int end)
        {
            // An end at or past the line length leaves nothing after the span to inspect, so
            // nothing is rewritten.
            if (end >= line.Length)
            {
                return;
            }

            // Each call may edit the line and move start and end, so each later call sees the
            // updated span.
            _g1048.ElvaLin_g1055(ref line, typeName, "Imaginary", "std::imag", ref start, ref end);
            _g1048.ElvaLin_g1055(ref line, typeName, "Real", "std::real", ref start, ref end);

            _g1048.ElvaLin_g1055(ref line, typeName, "Phase", "std::arg", ref start, ref end);

            // Requires the character before start, as given by _g1318.ElvaLin_g1370, to be '(' and
            // the one at end, as given by _g1318._g1368, to be ')'; the span must be the call's
            // whole argument text.
            if (start > 0 && _g1318.ElvaLin_g1370(line, start - 1) == '(' && end < line.Length &&  _g1318._g1368(line, end) == ')')
            {
                // The call name is the identifier before the '(' that _g1308._g1317 finds from
                // start, and callIndex is its position, searched back from that parenthesis.
                int openParen =  _g1308._g1317(line, '(', start);
                string callName =  ElvaLin_g885._g891(line.Substring(0, openParen));

                if (callName.Length > 0)
                {
                    int callIndex =  _g1308.ElvaLin_g1315(line, callName, openParen - 1);

                    string replacement;
                    // Fully qualified, short and std::complex-prefixed spellings map to the same
                    // function; any other name gives an empty replacement and no change.
                    switch (callName)
                    {
                        case "System.Numerics.Complex.Abs":
                        case "Complex.Abs":
                        case "std::complex.Abs":
                            replacement = "std::abs";
                            break;
                        case "System.Numerics.Complex.Conjugate":
                        case "Complex.Conjugate":
                        case "std::complex.Conjugate":
                            replacement = "std::conj";
                            break;
                        case "System.Numerics.Complex.Cos":
                        case "Complex.Cos":
                        case "std::complex.Cos":
                            replacement = "std::cos";
                            break;
                        case "System.Numerics.Complex.Cosh":
                        case "Complex.Cosh":
                        case "std::complex.Cosh":
                            replacement = "std::cosh";
                            break;
                        case "System.Numerics.Complex.Exp":
                        case "Complex.Exp":
                        case "std::complex.Exp":
                            replacement = "std::exp";
                            break;
                        case "System.Numerics.Complex.Log":
                        case "Complex.Log":
                        case "std::complex.Log":
                            replacement = "std::log";
                            break;
                        case "System.Numerics.Complex.Log10":
                        case "Complex.Log10":
                        case "std::complex.Log10":
                            replacement = "std::log10";
                            break;
                        case "System.Numerics.Complex.Pow":
                        case "Complex.Pow":
                        case "std::complex.Pow":
                            replacement = "std::pow";
                            break;
                        case "System.Numerics.Complex.Sin":
                        case "Complex.Sin":
                        case "std::complex.Sin":
                            replacement = "std::sin";
                            break;
                        case "System.Numerics.Complex.Sinh":
                        case "Complex.Sinh":
                        case "std::complex.Sinh":
                            replacement = "std::sinh";
                            break;
                        case "System.Numerics.Complex.Sqrt":
                        case "Complex.Sqrt":
                        case "std::complex.Sqrt":
                            replacement = "std::sqrt";
                            break;
                        case "System.Numerics.Complex.Tan":
                        case "Complex.Tan":
                        case "std::complex.Tan":
                            replacement = "std::tan";
                            break;
                        case "System.Numerics.Complex.Tanh":
                        case "Complex.Tanh":
                        case "std::complex.Tanh":
                            replacement = "std::tanh";
                            break;
                        default:
                            replacement = "";
                            break;
                    } // end switch on property.

                    if (replacement.Length > 0)
                    {
                         _g1318._g1346(ref line, callIndex, callName.Length, replacement);

                        // Example: Complex.Abs (11 characters) becomes std::abs (8), so start and
                        // end move by -3, because the replaced name lies before the span.
                        int shift = replacement.Length - callName.Length;
                        start += shift;
                        end += shift;
                    }
                } // end checking property.
            } // end checking parenthesis.
        }
        
        /// <summary>
        /// Rewrites an exception member access at position end through _g1048._g1052: Message, or
        /// failing that ToString(), becomes what(). The bool result stops the method after the
        /// first rewrite, so both are never applied.
        /// </summary>
        internal static void _g723(ref string line, string typeName, ref int start, ref int end)
        {
            // With end at or past the line length, there is no member text to rewrite.
            if (end >= line.Length)
            {
                return;
            }

            if (_g1048._g1052(ref line, end, "Message", "what()"))
            {
                return;
            }
            _g1048._g1052(ref line, end, "ToString()", "what()");
        }

    }

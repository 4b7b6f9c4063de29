/*
 * Holds a static table that maps type names to replacement type names, loaded from the
 * DorbevoSettings type-replacement list and written back to it when the whole table is replaced.
 * OverwriteMatchingKeysWithHatBeingUsedInTheKey rewrites a line of code in place, swapping each
 * key type found outside literals for its value and rebuilding the angle-bracket or "(Of ...)"
 * generic arguments that follow it. It relies on SplitNameAndGenerics and
 * IsKeyTypeWithNewGenericsUsed, which treat "?" in a generic parameter as a wildcard.
 * FindCSharpKeysByValue runs the mapping in reverse. The AddFunctionPtrTypeNames overloads and
 * ReplaceMatchingKeys use that reverse lookup to collect function-pointer type names and
 * substitute delegate names. The output form depends on CSharpSource.TargetCodeType: VB code uses
 * "(Of ...)" and C++ code uses "::" scoping.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LorriVik;
using System.Windows.Forms;
using Brackets = BracketType;

namespace LorriVik
{
    /// <summary>
    /// Every member is static, so all callers share one table for the life of the process.
    /// </summary>
    internal static class TypeReplacementDictionary
    {
        /// <summary>
        /// Each key is a type name, possibly with generic parameters such as "map&lt;?, ?&gt;", and
        /// its value is the replacement name, also possibly generic. An empty value means the key
        /// has no replacement, and the lookups skip it.
        /// </summary>
        private static Dictionary<string, string> types;

        /// <summary>
        /// The table is filled once, on first use of the class. Later changes in the settings take
        /// effect only after InitializeDictionary is called again.
        /// </summary>
        static TypeReplacementDictionary()
        {
            types = new Dictionary<string, string>();

            InitializeDictionary();
        }

        /// <summary>
        /// Rebuilds the table from scratch from the settings list, so entries added through Replace
        /// since the last load are dropped.
        /// </summary>
        internal static void InitializeDictionary()
        {
            types.Clear();

            Dictionary<string, string> settingsTypes = DorbevoSettings.TypeReplacementsList;

            // Keys come from another dictionary and are unique, and the table was just cleared, so
            // every settings entry is copied across.
            foreach (string key in settingsTypes.Keys)
            {
                if (types.ContainsKey(key))
                {
                    return;
                }
                types.Add(key, settingsTypes[key]);
            }
        }

        /// <summary>
        /// Returns an empty string for an unknown key, the same as for a key whose value is empty,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        internal static string GetType(string type)
        {
            if (types.ContainsKey(type))
                return types[type];
            else
                return "";
        }

        /// <summary>
        /// Reverse lookup: returns every key whose value names the given type. A non-generic value
        /// matches only on an equal name with no generics asked for. A generic value matches on its
        /// name first and then on its parameters. The result may hold several keys, or none.
        /// </summary>
        internal static List<string> FindCSharpKeysByValue(string cPlusPlusType, string genericType)
        {
            List<string> cSharpKeys = new List<string>();
            // This is null unless genericType is a whole "<...>" or "(Of ...)" group, so generic
            // values can never match a plain name.
            string[] generics = SplitAndClean(genericType);

            foreach (string key in types.Keys)
            {
                string value = types[key];

                // A value counts as non-generic when it has no "(Of " (VB target) or no '<' (other
                // targets).
                if (value.Length > 0)
                {
                    // there can be more than one cs type for a c++ type.
                    if ((CSharpSource.TargetCodeType == CodeLanguage.VBCode && !value.Contains("(Of ")) || (CSharpSource.TargetCodeType != CodeLanguage.VBCode && value.IndexOf('<') == -1))
                    {
                        if (cPlusPlusType == value && genericType.Length == 0)
                        {
                            cSharpKeys.Add(key);
                        }
                    }
                    else if (generics != null)
                    {
                        string valueGenericsString = "";

                        string valueTypeName;
                        string[] valueGenerics;
                        // For a value such as "Dictionary<?, string>", this gives the name
                        // "Dictionary" and the parameters "?" and "string".
                        SplitNameAndGenerics(value, out valueTypeName, out valueGenericsString, out valueGenerics);

                        if (valueTypeName == cPlusPlusType)
                        {
                            bool genericTypeParamsMatch = false;

                            // When the counts differ, no parameters are compared, the flag stays
                            // false, and the key is added on its name match alone.
                            if (valueGenerics.Length == generics.Length) // sometimes they don't match for instance in the case a c++ map has 3 generics, but c# has 2.
                            {
                                for (int i = 0; i < valueGenerics.Length; i++)
                                {
                                    string currentValueGeneric = valueGenerics[i].Trim();
                                    string currentGenericType = generics[i].Trim();

                                    // "?" in the value accepts any argument. A differing pair can
                                    // still pass when Types.CSharpTypes puts both in the same
                                    // category, as long as that category is not NotType.
                                    if (currentValueGeneric != "?" && currentGenericType != currentValueGeneric)
                                    {
                                        CSharpTypes valueGenericMatchingCType = Types.CSharpTypes(currentGenericType);
                                        CSharpTypes currentGenericMatchingDotNetType = Types.CSharpTypes(currentValueGeneric);

                                        // The flag is set as soon as one pair fails, which ends
                                        // the comparison. The key is then left out of the result,
                                        // because keys are added only while the flag is false.
                                        if (valueGenericMatchingCType == CSharpTypes.NotType || valueGenericMatchingCType != currentGenericMatchingDotNetType)
                                        {
                                            genericTypeParamsMatch = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!genericTypeParamsMatch)
                                cSharpKeys.Add(key);
                        }
                    }
                }
            }
            return cSharpKeys;
        }

        /// <summary>
        /// Adds a mapping only for a new key. An existing key keeps its value, so this cannot
        /// change an entry loaded from settings.
        /// </summary>
        internal static void Replace(string cPlusPlusType, string cSharpType)
        {
            if (!types.ContainsKey(cPlusPlusType))
            {
                types.Add(cPlusPlusType, cSharpType);
            }
        }

        /// <summary>
        /// Returns a new dictionary filled entry by entry, so changes to the result do not reach
        /// the live table.
        /// </summary>
        internal static Dictionary<string, string> dictionary
        {
            get
            {
                Dictionary<string, string> dictionaryCopy = new Dictionary<string, string>();

                foreach (string key in types.Keys)
                {
                    dictionaryCopy.Add(key, types[key]);
                }

                return dictionaryCopy;
            }
        }

        /// <summary>
        /// After this call the live table is the passed dictionary object itself. Its entries also
        /// replace the whole settings list, which is cleared first, so mappings not in newTypes are
        /// lost there.
        /// </summary>
        internal static void SetDictionary(Dictionary<string, string> newTypes)
        {
            types = newTypes;

            Dictionary<string, string> settingsTypes = DorbevoSettings.TypeReplacementsList;
            settingsTypes.Clear();

            foreach (string key in types.Keys)
            {
                settingsTypes.Add(key, types[key]);
            }
        }

        /// <summary>
        /// Scans the text for each key in turn and replaces it in place. Up to three passes run per
        /// key: the plain key name, then its "::" form when the target is C++, then its parent name
        /// when the key is nested. Each accepted match first has its generic brackets replaced,
        /// inserted or removed, and then the name itself is replaced. Keys whose value is empty are
        /// skipped.
        /// </summary>
        internal static void OverwriteMatchingKeysWithHatBeingUsedInTheKey(ref string text)
        {
            // Empty lines and lines holding only a brace are left as they are.
            if (text.Length == 0 || text.Trim() == "{" || text.Trim() == "}")
                return;

            // Records each replacement name already written into this text. Later keys use it to
            // avoid matching inside names just inserted.
            HashSet<string> cTypesAlreadyConverted = new HashSet<string>();

            foreach (string key in types.Keys)
            {
                string cType;
                if (types[key].Length == 0)
                    continue;

                // For a C++ target, dotted names in the value become "::"-scoped names, for
                // example "A.B" becomes "A::B".
                if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                {
                    cType = types[key].Replace(".", "::");
                }
                else
                {
                    cType = types[key];
                }

                string typeName = key;
                string generics = "";
                string[] typeParams = null;

                string newCSharpType = "";
                string[] newTypeParams = null;

                string cSharpType;
                string cTypeGenerics;

                // The key is split into its name and parameters (typeParams), and the value into
                // its name and parameters (newTypeParams). Note that the call at the match site
                // passes them to IsKeyTypeWithNewGenericsUsed in that order, so there the key's
                // parameters arrive as newTypeParams.
                SplitNameAndGenerics(typeName, out newCSharpType, out generics, out typeParams);
                SplitNameAndGenerics(cType, out cSharpType, out cTypeGenerics, out newTypeParams);

                // If an inserted name such as "System.IO.Path" starts with this key plus ".", for
                // example the key "System", the key is skipped for the whole text. Replacing it
                // would rewrite the prefix of the name just inserted.
                bool isCPlusPlusTypeUsedWithDoubleColonScopeResolution = false;
                foreach (string cTypeAlreadyConverted in cTypesAlreadyConverted)
                {
                    if (cTypeAlreadyConverted.StartsWith(newCSharpType + generics + "."))
                    {
                        isCPlusPlusTypeUsedWithDoubleColonScopeResolution = true;
                        break;
                    }
                    if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode || CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                    {
                        string newScopeCType = (newCSharpType.Replace(".", "::") + generics.Replace(".", "::"));

                        if (cTypeAlreadyConverted.StartsWith(newScopeCType + "::"))
                        {
                            isCPlusPlusTypeUsedWithDoubleColonScopeResolution = true;
                            break;
                        }
                    }
                }

                if (!isCPlusPlusTypeUsedWithDoubleColonScopeResolution)
                {
                    int iOfKeyType = -1;

                    // Each search starts one character past the last match, on the text as already
                    // changed. The IndexOfOutsideLiterals flags are the same in all three passes.
                    while ((iOfKeyType = StringFunctions.IndexOfOutsideLiterals(text, newCSharpType, iOfKeyType + 1, false, true, false)) > -1)
                    {
                        bool wasNullableType;
                        int iOfFirstGenericBracket;
                        int iOfLastGenericBracket;
                        string newGenericsString;

                        // A match is replaced only if both checks pass:
                        // Replacements.ContainsUnidentifiedIdentifierCharacter accepts the match,
                        // and the generics that follow it fit the key's parameters. The first
                        // check also reports through wasNullableType whether the match was
                        // nullable.
                        if (Replacements.ContainsUnidentifiedIdentifierCharacter(text, iOfKeyType, newCSharpType, cType, out wasNullableType) &&
                            IsKeyTypeWithNewGenericsUsed(text, iOfKeyType + newCSharpType.Length, typeParams, newTypeParams,
                                out iOfFirstGenericBracket, out iOfLastGenericBracket, out newGenericsString))
                        {
                            // Generic brackets sit after the name, so they are edited before the
                            // name is replaced. Doing it the other way round would shift the
                            // bracket positions.
                            if (newGenericsString.Length > 0)
                            {
                                if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                {
                                    if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                        StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "(Of " + newGenericsString + ")");
                                    else
                                        StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "<" + newGenericsString + ">");
                                }
                                else
                                {
                                    if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                        text = text.Insert(iOfKeyType + newCSharpType.Length, "(Of " + newGenericsString + ")");
                                    else
                                        text = text.Insert(iOfKeyType + newCSharpType.Length, "<" + newGenericsString + ">");
                                }
                            }
                            else
                            {
                                // Example: key "Foo<?>" with value "Bar" turns "Foo<int>" into
                                // "Bar". The "?" branch has no value parameter to copy, so the new
                                // generics string is empty, the whole "<int>" span is removed, and
                                // then the name is replaced.
                                if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                {
                                    text = text.Remove(iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket);
                                }
                            }

                            // When the match was nullable, any trailing '?' is trimmed from the
                            // replacement name.
                            StringFunctions.ReplaceRange(ref text, iOfKeyType, newCSharpType.Length, wasNullableType ? cSharpType.TrimEnd(new char[] { '?' }) : cSharpType);

                            if (!cTypesAlreadyConverted.Contains(cType))
                            {
                                cTypesAlreadyConverted.Add(cType);
                            }
                        }
                    }

                    // The second pass looks for the key's dotted name written with "::" scoping.
                    // The matching and replacement steps are the same as in the first pass.
                    if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode || CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                    {
                        string newScopeCType = (newCSharpType.Replace(".", "::"));

                        iOfKeyType = -1;

                        while ((iOfKeyType = StringFunctions.IndexOfOutsideLiterals(text, newScopeCType, iOfKeyType + 1, false, true, false)) > -1)
                        {
                            bool wasNullableType;
                            int iOfFirstGenericBracket;
                            int iOfLastGenericBracket;
                            string newGenericsString;

                            if (Replacements.ContainsUnidentifiedIdentifierCharacter(text, iOfKeyType, newScopeCType, cType, out wasNullableType) &&
                                IsKeyTypeWithNewGenericsUsed(text, iOfKeyType + newScopeCType.Length, typeParams, newTypeParams,
                                    out iOfFirstGenericBracket, out iOfLastGenericBracket, out newGenericsString))
                            {
                                if (newGenericsString.Length > 0)
                                {
                                    if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                    {
                                        if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                            StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "(Of " + newGenericsString + ")");
                                        else
                                            StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "<" + newGenericsString + ">");
                                    }
                                    else
                                    {
                                        if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                            text = text.Insert(iOfKeyType + newScopeCType.Length, "(Of " + newGenericsString + ")");
                                        else
                                            text = text.Insert(iOfKeyType + newScopeCType.Length, "<" + newGenericsString + ">");
                                    }
                                }
                                else
                                {
                                    if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                    {
                                        text = text.Remove(iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket);
                                    }
                                }

                                StringFunctions.ReplaceRange(ref text, iOfKeyType, newScopeCType.Length, wasNullableType ? cSharpType.TrimEnd(new char[] { '?' }) : cSharpType);


                                if (!cTypesAlreadyConverted.Contains(cType))
                                {
                                    cTypesAlreadyConverted.Add(cType);
                                }
                            }
                        }
                    }

                    // This checks for nested types to convert.
                    if (newCSharpType.IndexOf('.') > -1 ||
                        (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode && newCSharpType.Contains("::")))
                    {
                        // For a nested key, this derives a shorter name from it and checks it with
                        // Types.IsParentType. That name is searched for and replaced only when
                        // IsParentType confirms it.
                        string partialCType = ConversionTypeNames.GetNestedTypeNone(newCSharpType);

                        if (Types.IsParentType(partialCType, newCSharpType))
                        {
                            int iOfPartialKeyType = -1;
                            // The match is checked against the key's own generic parameters, not
                            // those of the parent name. The replacement is the full value name.
                            while ((iOfPartialKeyType = StringFunctions.IndexOfOutsideLiterals(text, partialCType, iOfPartialKeyType + 1, false, true, false)) > -1)
                            {
                                bool wasNullableType;
                                int iOfFirstGenericBracket;
                                int iOfLastGenericBracket;
                                string newGenericsString;

                                // The identifier check runs before the generic check, as in the
                                // passes above, so brackets change only where the name is replaced.
                                if (Replacements.ContainsUnidentifiedIdentifierCharacter(text, iOfPartialKeyType, partialCType, cType, out wasNullableType) &&
                                    IsKeyTypeWithNewGenericsUsed(text, iOfPartialKeyType + partialCType.Length, typeParams, newTypeParams,
                                    out iOfFirstGenericBracket, out iOfLastGenericBracket, out newGenericsString))
                                {
                                    if (newGenericsString.Length > 0)
                                    {
                                        if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                        {
                                            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                                StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "(Of " + newGenericsString + ")");
                                            else
                                                StringFunctions.ReplaceRange(ref text, iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket, "<" + newGenericsString + ">");
                                        }
                                        else
                                        {
                                            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                                text = text.Insert(iOfPartialKeyType + partialCType.Length, "(Of " + newGenericsString + ")");
                                            else
                                                text = text.Insert(iOfPartialKeyType + partialCType.Length, "<" + newGenericsString + ">");
                                        }
                                    }
                                    else
                                    {
                                        if (iOfFirstGenericBracket > -1 && iOfLastGenericBracket > -1)
                                        {
                                            text = text.Remove(iOfFirstGenericBracket, 1 + iOfLastGenericBracket - iOfFirstGenericBracket);
                                        }
                                    }
                                    //In this case (i.e. System.IO.Path), the nested type's parent is the type that was used (i.e. System.IO):
                                    StringFunctions.ReplaceRange(ref text, iOfPartialKeyType, partialCType.Length, wasNullableType ? cSharpType.TrimEnd(new char[] { '?' }) : cSharpType);
                                }
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Returns the parameters inside a whole "&lt;...&gt;" or "(Of ...)" group, split on commas
        /// that are not nested. Returns null for an empty string or any other shape. Example: "(Of
        /// A, B)" gives "A" and "B".
        /// </summary>
        internal static string[] SplitAndClean(string generics)
        {
            //Split and clean.
            if (generics.Length == 0) 
            {
                return null;
            }

            if (generics.StartsWithChar('<') && generics.EndsWithChar('>'))
            {
                string params_ = generics.Substring(1, generics.Length - 2).Trim();
                return StringFunctions.SplitOutsideNesting(params_, ',');
            }
            else if (generics.StartsWith("(Of ") && generics.EndsWithChar(')'))
            {
                // For "(Of A)" (length 6), this takes one character starting at 4, which gives
                // "A".
                string params_ = generics.Substring("(Of ".Length, generics.Length - (1 + "(Of ".Length)).Trim();
                return StringFunctions.SplitOutsideNesting(params_, ',');
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Splits a type into its name, its generic suffix exactly as written, and its trimmed
        /// parameters. Example: "Dictionary&lt;K, V&gt;" gives "Dictionary", "&lt;K, V&gt;" and the
        /// parameters "K" and "V". A type with no generics gives the whole string, an empty suffix
        /// and null parameters.
        /// </summary>
        internal static void SplitNameAndGenerics(string type, out string typeName, out string generics, out string[] typeParams)
        {
            typeName = "";
            generics = "";
            typeParams = null;

            // Only the first '<' is used. A "(Of " group is looked for only when the type has no
            // '<' at all.
            int angleBracketLocation = type.IndexOf('<');
            if (angleBracketLocation > -1)
            {
                typeName = type.Substring(0, angleBracketLocation).TrimEnd();
                generics = type.Substring(angleBracketLocation);

                string params_ = StringFunctions.GetBracketContents(type, angleBracketLocation, Brackets.Angle).Trim();

                if (params_.Length > 0)
                {
                    typeParams = StringFunctions.SplitOutsideNesting(params_, ',');
                }
                else
                {
                    // Empty brackets such as "List<>" are not treated as generics. The whole
                    // string becomes the name and the parameters stay null.
                    typeName = type;
                    generics = "";
                }
            }
            else
            {
                angleBracketLocation = type.IndexOf("(Of ");

                if (angleBracketLocation > -1)
                {
                    typeName = type.Substring(0, angleBracketLocation).TrimEnd();
                    generics = type.Substring(angleBracketLocation);

                    string params_ = StringFunctions.GetBracketContents(type, angleBracketLocation, Brackets.Round).Trim();
                    // The round-bracket contents still begin with "Of ", so that word is cut
                    // before splitting.
                    params_ = params_.Substring("Of ".Length).Trim();

                    if (params_.Length > 0)
                    {
                        typeParams = StringFunctions.SplitOutsideNesting(params_, ',');
                    }
                    else
                    {
                        typeName = type;
                        generics = "";
                    }
                }
                else
                {
                    typeName = type;
                    generics = "";
                }
            }

            // Trimming here lets callers compare parameters to other names with plain string
            // equality.
            if (typeParams != null)
            {
                for (int i = 0; i < typeParams.Length; i++)
                {
                    typeParams[i] = typeParams[i].Trim();
                }
            }
        }

        /// <summary>
        /// Inspects the generics, if any, that follow a match in the text, starting at iOfGenerics.
        /// Returns false when they do not fit the key. Otherwise it returns true and reports the
        /// bracket span (or -1 for both ends when there is none) and builds newGenericsString from
        /// the value's parameters. As called here, newTypeParams holds the key's parameters and
        /// typeParams holds the value's.
        /// </summary>
        private static bool IsKeyTypeWithNewGenericsUsed(string text, int iOfGenerics, string[] newTypeParams, string[] typeParams,
            out int iOfFirstGenericBracket, out int iOfLastGenericBracket, out string newGenericsString)
        {
            iOfFirstGenericBracket = -1;
            iOfLastGenericBracket = -1;
            newGenericsString = "";

            string[] generics = null;

            // Since some types use different type parameters.
            if (iOfGenerics < text.Length && StringFunctions.NextNonWhitespaceChar(text, iOfGenerics) == '<')
            {
                // Whitespace may sit between the name and '<'. The bracket itself is located so
                // that the span covers only the brackets and what is between them.
                iOfFirstGenericBracket = text.IndexOf('<', iOfGenerics);
                // An unclosed bracket makes the method return false, so the caller leaves that
                // match unchanged.
                iOfLastGenericBracket = StringFunctions.FindClosingAngle(text, iOfFirstGenericBracket);

                if (iOfLastGenericBracket > -1)
                {
                    string genericsParams = StringFunctions.GetBracketContents(text, iOfFirstGenericBracket, iOfLastGenericBracket).Trim();
                    generics = StringFunctions.SplitOutsideNesting(genericsParams, ',');
                }
                else
                {
                    return false;
                }
            }
            else if (iOfGenerics < text.Length && text.Substring(iOfGenerics).TrimStart().StartsWith("(Of "))
            {
                iOfFirstGenericBracket = text.IndexOf('(', iOfGenerics);
                iOfLastGenericBracket = StringFunctions.FindClosingBracket(text, iOfFirstGenericBracket, Brackets.Round);

                if (iOfLastGenericBracket > -1)
                {
                    string genericsParams = StringFunctions.GetBracketContents(text, iOfFirstGenericBracket, iOfLastGenericBracket).Trim();
                    genericsParams = genericsParams.Substring("Of ".Length).Trim();
                    generics = StringFunctions.SplitOutsideNesting(genericsParams, ',');
                }
                else
                {
                    return false;
                }
            }

            // The text's generics and the key's parameters must be either both present or both
            // absent. Otherwise the match is rejected.
            if (newTypeParams == null && generics != null)
            {
                return false;
            }

            if (newTypeParams != null && generics == null)
            {
                return false;
            }

            if (newTypeParams != null && generics != null)
            {
                // Unequal counts reject the match, even though FindCSharpKeysByValue accepts
                // unequal counts.
                if (newTypeParams.Length == generics.Length) //sometimes they don't match, i.e. a map can have 3 types, but cs uses 2.
                {
                    for (int i = 0; i < newTypeParams.Length; i++)
                    {
                        string currentNewTypeParam = newTypeParams[i].Trim();
                        string currentGenerics = generics[i].Trim();

                        // Example: key "map<?, ?>" with value "Dictionary<?, ?>" on the text
                        // "map<int, string>" builds "int, string". Where the value's parameter is
                        // not "?", that parameter is used instead of the text's argument.
                        if (currentNewTypeParam == "?")
                        {
                            if (typeParams != null && i < typeParams.Length)
                            {
                                if (i > 0 && newGenericsString.Length > 0)
                                    newGenericsString += ", ";

                                if (typeParams[i] == "?")
                                    newGenericsString += currentGenerics;
                                else
                                    newGenericsString += typeParams[i];
                            }
                        }
                        else if (currentGenerics == currentNewTypeParam)
                        {
                            // An argument equal to the key's own parameter is replaced by the
                            // value's parameter at the same position.
                            if (typeParams != null && i < typeParams.Length)
                            {
                                if (i > 0 && newGenericsString.Length > 0)
                                    newGenericsString += ", ";

                                newGenericsString += typeParams[i];
                            }
                        }

                        else
                        {
                            // Otherwise the argument and the key parameter must fall in the same
                            // CSharpTypes category, and that category must not be NotType. Any
                            // other pair rejects the match.
                            CSharpTypes newTypeParamMatchingCType = Types.CSharpTypes(currentGenerics);
                            CSharpTypes genericsMatchingDotNetType = Types.CSharpTypes(currentNewTypeParam);

                            if (newTypeParamMatchingCType != CSharpTypes.NotType && newTypeParamMatchingCType == genericsMatchingDotNetType)
                            {
                                if (typeParams != null && i < typeParams.Length)
                                {
                                    if (i > 0 && newGenericsString.Length > 0)
                                        newGenericsString += ", ";

                                    newGenericsString += typeParams[i];
                                }
                            }

                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // The value's parameters beyond the key's count are appended. When the key has no
            // parameters, all of the value's parameters are appended.
            if (typeParams != null)
            {
                if (newTypeParams == null || typeParams.Length > newTypeParams.Length) // if there are additional params found use them too.
                {
                    if (newGenericsString.Length > 0)
                        newGenericsString += ", ";

                    if (newTypeParams == null)
                    {
                        // These appended parameters are joined with a comma between them.
                        for (int i = 0; i < typeParams.Length; i++)
                        {
                            if (i > 0)
                                newGenericsString += ", ";
                            newGenericsString += typeParams[i];
                        }
                    }
                    else
                    {
                        // The first appended parameter gets no comma from this loop. The separator
                        // was added above when the string was already non-empty.
                        for (int i = newTypeParams.Length; i < typeParams.Length; i++)
                        {
                            if (i > newTypeParams.Length)
                                newGenericsString += ", ";
                            newGenericsString += typeParams[i];
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Appends to superTypes the function-pointer type names that BCLTypeNames gives for every
        /// key mapping to this type. When no key maps to the type, it looks up the type itself
        /// instead.
        /// </summary>
        internal static void AddFunctionPtrTypeNames(string cPlusPlusType, string genericType, List<BCLTypeNameForFunctionPtr> superTypes)
        {
            List<string> cSharpKeys = FindCSharpKeysByValue(cPlusPlusType, genericType);

            if (cSharpKeys.Count > 0)
            {
                foreach (string key in cSharpKeys)
                {
                    List<BCLTypeNameForFunctionPtr> keyTypeNames = BCLTypeNames.GetTypeNamesForFunctionPtr(key, genericType);
                    if (keyTypeNames != null)
                    {
                        superTypes.AddRange(keyTypeNames);
                    }
                }
            }
            else
            {
                List<BCLTypeNameForFunctionPtr> typeNames = BCLTypeNames.GetTypeNamesForFunctionPtr(cPlusPlusType, genericType);
                if (typeNames != null)
                {
                    superTypes.AddRange(typeNames);
                }
            }
        }

        /// <summary>
        /// Does the same for each type in a list, after splitting each one into its name and
        /// generic suffix.
        /// </summary>
        internal static void AddFunctionPtrTypeNames(List<string> cPlusPlusTypes, List<BCLTypeNameForFunctionPtr> superTypes)
        {
            foreach (string fullType in cPlusPlusTypes)
            {
                string cPlusPlusType;
                string genericType;
                // The parameter array is discarded. FindCSharpKeysByValue re-splits the suffix
                // itself.
                SplitNameAndGenerics(fullType, out cPlusPlusType, out genericType, out _);

                List<string> cSharpKeys = FindCSharpKeysByValue(cPlusPlusType, genericType);

                if (cSharpKeys.Count > 0)
                {
                    foreach (string key in cSharpKeys)
                    {
                        List<BCLTypeNameForFunctionPtr> keyTypeNames = BCLTypeNames.GetTypeNamesForFunctionPtr(key, genericType);
                        if (keyTypeNames != null)
                        {
                            superTypes.AddRange(keyTypeNames);
                        }
                    }
                    // Once keys were found, the type's own name is not looked up.
                    continue;
                }

                List<BCLTypeNameForFunctionPtr> typeNames = BCLTypeNames.GetTypeNamesForFunctionPtr(cPlusPlusType, genericType);
                if (typeNames != null)
                {
                    superTypes.AddRange(typeNames);
                }
            }
        }

        /// <summary>
        /// Swaps cSharpType for a delegate name. This happens only when an entry in superTypes has
        /// the same type and start index and is neither handled nor skipped. A null list leaves
        /// both strings unchanged.
        /// </summary>
        internal static void ReplaceMatchingKeys(ref string cSharpCode, ref string cSharpType, int startIndexOfDotNetType, List<BCLTypeNameForFunctionPtr> superTypes)
        {
            if (superTypes == null)
                return;

            foreach (BCLTypeNameForFunctionPtr currentTypeName in superTypes)
            {
                if (!currentTypeName.IsFunctionPointerHandled && !currentTypeName.IsFunctionPointerSkipped &&
                    currentTypeName.Type == cSharpType && currentTypeName.StartIndex == startIndexOfDotNetType)
                {
                    // The delegate name replaces the unqualified type name in the code, and
                    // cSharpType is updated to match so the caller sees the new name.
                    StringFunctions.ReplaceUnqualified(ref cSharpCode, cSharpType, currentTypeName.DelegateName, false, false, true);
                    cSharpType = currentTypeName.DelegateName;
                    // Only the first matching entry is applied.
                    break;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CS_ToCPPConverter
{
    static class _g178
    {
        internal const string _g179 = "_TRUE_";
        internal const string _g180 = "^^";
        internal const string _g181 = "%%";

        #region Private Static Fields

        private static Dictionary<string, string> _instanceMemberNames;
        private static Dictionary<string, string> _namespacesToStrip;
        private static List<_g168> _knownTypes;
        private static List<_g168> _userTypes;
        private static Dictionary<string, List<InitializerLine>> _fieldInitializers;
        private static Dictionary<string, string> _classesWithInitializerMethod;
        private static Dictionary<string, List<MemberInitializer>> _memberInitializers;
        private static Dictionary<string, bool> _flaggedClasses;
        private static Dictionary<string, bool> _disposingClasses;
        private static Dictionary<string, bool> _markedClasses;
        private static string _storedText;

        #endregion

        #region Internal Static Properties

        internal static List<_g168> _g183
        {
            get { return _userTypes; }
        }

        #endregion

        #region Internal Properties

        internal static string _g193
        {
            get { return _storedText; }
            set { _storedText = value; }
        }

        #endregion

        #region Constructors

        static _g178()
        {
            _instanceMemberNames = new Dictionary<string, string>();
            _namespacesToStrip = new Dictionary<string, string>();
            _knownTypes = new List<_g168>();
            _userTypes = new List<_g168>();
            _fieldInitializers = new Dictionary<string, List<InitializerLine>>();
            _classesWithInitializerMethod = new Dictionary<string, string>();
            _memberInitializers = new Dictionary<string, List<MemberInitializer>>();
            _flaggedClasses = new Dictionary<string, bool>();
            _disposingClasses = new Dictionary<string, bool>();
            _markedClasses = new Dictionary<string, bool>();

            InitializeInstanceMemberNames();
        }

        #endregion

        #region Private Static Properties

        private static List<InitializerLine> CurrentFieldInitializers
        {
            get
            {
                if (_fieldInitializers.ContainsKey(_g1259._g1298))
                    return _fieldInitializers[_g1259._g1298];

                return null;
            }
        }

        private static List<MemberInitializer> CurrentMemberInitializers
        {
            get
            {
                if (_memberInitializers.ContainsKey(_g1259._g1298))
                    return _memberInitializers[_g1259._g1298];

                return null;
            }
        }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Clears all per-run state. The known types and the instance-member name table stay,
        /// because both are filled once for the process.
        /// </summary>
        internal static void _g192()
        {
            _userTypes.Clear();
            _fieldInitializers.Clear();
            _classesWithInitializerMethod.Clear();
            _memberInitializers.Clear();
            _flaggedClasses.Clear();
            _disposingClasses.Clear();
            _markedClasses.Clear();
            _namespacesToStrip.Clear();
            _storedText = "";
        }

        internal static bool _g194(string typeName)
        {
            if (_g1726._g1751(typeName))
                return true;

            if (typeName == "bool" || typeName == "wchar_t")
                return true;

            if (typeName == "DorbevoTempchar" || typeName == "DorbevoTempunsignedchar")
                return true;

            if (_g1993._g77(typeName))
                return true;

            return false;
        }

        internal static void _g195()
        {
            var currentClass = _g1259._g1298;
            if (!_markedClasses.ContainsKey(currentClass))
                _markedClasses.Add(currentClass, true);
        }

        internal static void _g196()
        {
            var currentClass = _g1259._g1298;
            if (!_flaggedClasses.ContainsKey(currentClass))
                _flaggedClasses.Add(currentClass, true);
        }

        internal static void _g197()
        {
            var currentClass = _g1259._g1298;
            if (!_disposingClasses.ContainsKey(currentClass))
                _disposingClasses.Add(currentClass, true);
        }

        internal static bool _g198
        {
            get { return (_flaggedClasses.ContainsKey(_g1259._g1298) ? true : false); }
        }

        internal static bool _g199
        {
            get { return (_disposingClasses.ContainsKey(_g1259._g1298) ? true : false); }
        }

        internal static bool _g200
        {
            get { return (_markedClasses.ContainsKey(_g1259._g1298) ? true : false); }
        }

        /// <summary>
        /// Removes modifiers that have no equivalent in the output. "new" is stripped only for C#
        /// and VB input, because in Java it does not appear as a modifier.
        /// </summary>
        internal static void _g201(ref string line)
        {
            _g1397._g1440(ref line, " " + _g2121._g2168, "", false, false, true);
            _g1397._g1440(ref line, " " + _g2121._g2179, "", false, false, true);

            if (_g1993._g1999 != _g1.JavaCode)
                _g1397._g1440(ref line, " " + _g2121._g2162, "", false, false, true);

            _g1397._g1440(ref line, _g2121._g2193 + " ", "", false, false, true);
            _g1397._g1440(ref line, _g2121._g2181 + " ", "", false, false, true);
        }

        internal static void _g202(StringBuilder output, string line, string attributeText, string attributeTarget)
        {
            if (_g307._g317)
            {
                _g1075._g1097(output, _g1074.AttributeForNativeOutput);
                return;
            }

            output.Append(_g1397._g1402 + _g1397._g1407(line) + attributeText);
        }

        internal static void _g203(string identifier)
        {
            if (_g969._g981(identifier))
                _g1075._g1093(_g1066.ToDo, identifier + " is a keyword in C++. Change the name:");
        }

        internal static void _g204(ref string line, string baseClassName)
        {
            string qualifier;
            if (baseClassName.Length > 0)
                qualifier = baseClassName.Replace(".", "::");
            else
                qualifier = "__super";

            _g1397._g1440(ref line, _g2121._g2198 + "[", qualifier + "::default[", true);
            _g1397._g1440(ref line, _g2121._g2198 + ".", qualifier + "::", true);
            _g1397._g1440(ref line, _g2121._g2198 + "->", qualifier + "::", true);
            _g1397._g1440(ref line, _g2121._g2198, qualifier, true);
        }

        /// <summary>
        /// Records one field initializer for the current class. Native output turns nullptr into ""
        /// for strings and 0 for other types. With useMemberInitializer, only the value after the
        /// first '=' is kept, for a constructor initializer list. If there is no '=', the method
        /// returns after creating the empty list, so the class still counts as having member
        /// initializers.
        /// </summary>
        internal static void _g205(string fieldName, string declaration, bool useMemberInitializer, string typeName, string typeSuffix, string arraySuffix)
        {
            if (_g256._g278)
                return;

            string currentClass = _g1259._g1298;
            if (currentClass.Length == 0)
                return;

            if (_g307._g317)
            {
                #region Fix assignments

                if (_g1726._g1760(typeName) == _g1721.String)
                {
                    _g1397._g1438(ref declaration, "= nullptr", "= \"\"", false, false, true);
                    _g1397._g1438(ref declaration, "=nullptr", "= \"\"", false, false, true);
                }
                else
                {
                    _g1397._g1438(ref declaration, "= nullptr", "= 0", false, false, true);
                    _g1397._g1438(ref declaration, "=nullptr", "= 0", false, false, true);
                }
            
                #endregion
            }

            if (useMemberInitializer)
            {
                if (!_memberInitializers.ContainsKey(currentClass))
                    _memberInitializers.Add(currentClass, new List<MemberInitializer>());

                int equalsIndex = _g1382._g1392(declaration, '=');
                if (equalsIndex == -1)
                    return;

                string value = declaration.Substring(equalsIndex + 1).Trim().TrimEnd(new char[1] { ';' });

                _memberInitializers[currentClass].Add(new MemberInitializer(fieldName, value));
                return;
            }

            if (!_fieldInitializers.ContainsKey(currentClass))
                _fieldInitializers.Add(currentClass, new List<InitializerLine>());

            if (!_g1382._g1384(declaration, ';'))
                declaration += ";";

            #region Convert arrays

            // A native array cannot be assigned a brace list after declaration. The list
            // initializes a temporary array of the same type, which is then copied element by
            // element. Its length comes from sizeof(temp) / sizeof(temp[0]); for example, 12 bytes
            // of 4-byte elements gives 3 iterations.
            if (_g307._g317 && arraySuffix.Length > 0)
            {
                int assignIndex = _g1382._g1392(declaration, '=');

                if (assignIndex > -1 && _g1397._g1477(declaration, assignIndex + 1) == '{')
                {
                    string indent = _g1397._g1407(declaration);
                    string tempName = "temp_" + fieldName;
                    string declarationLine = indent + typeName + typeSuffix + arraySuffix + " " + tempName + " " + declaration.Substring(assignIndex);
                    string loopLine = indent + "for (int element = 0; element < sizeof(" + tempName + ") / sizeof(" + tempName + "[0]); element++)";
                    string copyLine = indent + _g1800._g1822 + fieldName + "[element] = " + tempName + "[element];";

                    _fieldInitializers[currentClass].Add(new InitializerLine(declarationLine));
                    _fieldInitializers[currentClass].Add(new InitializerLine(loopLine));
                    _fieldInitializers[currentClass].Add(new InitializerLine(copyLine));
                    return;
                } 
            }

            #endregion

            _fieldInitializers[currentClass].Add(new InitializerLine(declaration));
        }

        internal static bool _g206
        {
            get { return _fieldInitializers.ContainsKey(_g1259._g1298); }
        }

        internal static bool _g207
        {
            get { return _memberInitializers.ContainsKey(_g1259._g1298); }
        }

        /// <summary>
        /// Assumes the current class has member initializers (_g207). Otherwise the foreach runs
        /// over null.
        /// </summary>
        internal static string _g208
        {
            get
            {
                string initializerList = "";
                foreach (MemberInitializer initializer in CurrentMemberInitializers)
                {
                    if (initializerList.Length > 0)
                        initializerList += ", ";

                    initializerList += initializer.Expression;
                }

                return initializerList;
            }
        }

        internal static bool _g209
        {
            get
            {
                if (_classesWithInitializerMethod.ContainsKey(_g1259._g1298))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Emits a private initializer method for the current class and records that the class has
        /// one. When separateFiles is set, the header gets only the declaration and the body goes
        /// to sourceOutput under classPrefix.
        /// </summary>
        internal static void _g210(string line, StringBuilder headerOutput, StringBuilder sourceOutput, bool separateFiles, string classPrefix, string sourceIndent)
        {
            List<InitializerLine> initializers = CurrentFieldInitializers;
            if (initializers != null && initializers.Count > 0)
            {
                string currentClass = _g1259._g1298;
                if (!_classesWithInitializerMethod.ContainsKey(currentClass))
                    _classesWithInitializerMethod.Add(currentClass, null);

                string memberIndent = _g1397._g1407(line) + _g1800._g1822;
                string bodyIndent;
                if (separateFiles)
                    bodyIndent = sourceIndent;
                else
                    bodyIndent = memberIndent;

                headerOutput.Append(_g1397._g1402 + _g1397._g1402 + _g1397._g1407(line) + _g2121._g2171 + ":" + _g1397._g1402 +
                    memberIndent + _g2121._g2194 + " " + _g1800._g1810 + "()");

                if (separateFiles)
                {
                    headerOutput.Append(";");
                    sourceOutput.Append(_g1397._g1402 + _g1397._g1402 + bodyIndent + _g2121._g2194 + " " + classPrefix + _g1800._g1810 + "()");
                }

                string statementIndent = bodyIndent + _g1800._g1822;

                StringBuilder target;
                if (separateFiles)
                    target = sourceOutput;
                else
                    target = headerOutput;

                target.Append(_g1397._g1402 + bodyIndent + "{");

                string previousCondition = "";
                StringBuilder body = new StringBuilder();
                foreach (InitializerLine initializer in initializers)
                {
                    // Adjacent lines that share a preprocessor condition are grouped under a
                    // single #if, and every open #if is closed before the body ends.
                    if (initializer.Condition != previousCondition)
                    {
                        if (previousCondition.Length > 0)
                            body.Append(_g1397._g1402 + "#endif");

                        if (initializer.Condition.Length > 0)
                            body.Append(_g1397._g1402 + "#if " + initializer.Condition);
                    }

                    previousCondition = initializer.Condition;
                    body.Append(_g1397._g1402 + statementIndent + initializer.Text);
                }

                if (previousCondition.Length > 0)
                    body.Append(_g1397._g1402 + "#endif");

                string formattedBody = _g2069._g2071(body.ToString());
                target.Append(_g1397._g1402 + formattedBody);
                _g1075._g1086();
                target.Append(_g1397._g1402 + bodyIndent + "}");
            }
        }

        internal static void _g211(string qualifiedName, string typeName, bool isValueType)
        {
            _knownTypes.Add(new _g168(typeName, "", "", qualifiedName, "", isValueType));
        }

        internal static void _g212(string qualifiedName, string namespaceName, string typeName, string fileName, string filePath, bool isValueType)
        {
            _userTypes.Add(new _g168(typeName, fileName, filePath, qualifiedName, namespaceName, isValueType));
        }

        /// <summary>
        /// Wraps content in an include guard built from the file name up to its first '.', in upper
        /// case, between _g256 prefix and suffix.
        /// </summary>
        internal static string _g213(string content, string fileName)
        {
            int dotIndex = _g1382._g1392(fileName, '.');
            string baseName;
            if (dotIndex == -1)
                baseName = fileName;
            else
                baseName = fileName.Substring(0, dotIndex);

            string guard = _g256._g288 + baseName.ToUpper() + _g256._g289;

            return "#ifndef " + guard + _g1397._g1402 +
                "#define " + guard + _g1397._g1402 +
                _g1397._g1402 +
                content + _g1397._g1402 +
                _g1397._g1402 +
                "#endif\t//#ifndef " + guard + _g1397._g1402;
        }

        /// <summary>
        /// Appends ".0" to float literals with an F suffix that have no decimal point, such as 2F,
        /// which becomes 2.0F. Hex literals, names ending in a digit plus F, and literals preceded
        /// by '_' are skipped.
        /// </summary>
        internal static void _g214(ref string line)
        {
            for (int digit = 0; digit <= 9; digit++)
            {
                string suffix = digit.ToString() + "F";
                int position = -1;

                while ((position = _g1397._g1448(line, suffix, position + 1, true, false)) > -1)
                {
                    string literal = _g1397._g1416(line.Substring(0, position + 1));
                    int start = position + 1 - literal.Length;
                    if (start > 0)
                    {
                        if (line[start - 1] != '_')
                        {
                            if (line[start] == '-' || line[start] == '+' || !_g1397._g1405(line[start - 1]))
                            {
                                bool isHex = _g1382._g1385(literal, "0x") || _g1382._g1385(literal, "0X");
                                if (!isHex && !literal.Contains("."))
                                    line = line.Insert(position + 1, ".0");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a type's namespace by exact name or by a "::" suffix match, first among known
        /// types when asked, then among user types. A type with no namespace matches only
        /// unqualified use.
        /// </summary>
        internal static string _g175(string typeName, bool includeKnownTypes, out bool found)
        {
            List<_g168>[] typeLists;

            if (includeKnownTypes)
                typeLists = new List<_g168>[2] { _knownTypes, _userTypes };
            else
                typeLists = new List<_g168>[1] { _userTypes };


            foreach (List<_g168> list in typeLists)
            {
                foreach (_g168 type in list)
                {
                    int matchIndex;
                    if (typeName == type._g170)
                        matchIndex = 0;
                    else if (!_g1382._g1386(typeName, "::" + type._g170))
                        continue;
                    else
                        matchIndex = _g1382._g1390(typeName, type._g170);


                    if (matchIndex > -1)
                    {
                        bool isQualified = _g1397._g1427(typeName, matchIndex);

                        string qualifier;
                        if (isQualified)
                            qualifier = typeName.Substring(0, matchIndex).TrimEnd(new char[] { '.', ':' });
                        else
                            qualifier = "";

                        if (type._g175.Length == 0)
                        {
                            if (isQualified)
                                continue;

                            found = true;
                            return "";
                        }

                        if (isQualified && qualifier == type._g175)
                        {
                            found = true;
                            return type._g175;
                        }

                        if (_g1341._g1345(qualifier, type._g175))
                        {
                            found = true;
                            return type._g175;
                        }
                    }
                }
            }

            found = false;
            return "";
        }

        /// <summary>
        /// Fully qualifies a user type that starts a declaration line. It returns early when the
        /// type is already written the way it would be written from the current namespace.
        /// </summary>
        internal static void _g216(ref string line)
        {
            if (_g1382._g1385(line.TrimStart(new char[0]), _g2121._g2194 + " "))
                return;
            if (_g1382._g1385(line.TrimStart(new char[0]), _g2121._g2124 + "<"))
                return;
            string typeName = _g1397._g1483(line.TrimStart(new char[0]));
            if (typeName.Length == 0)
                return;
            if (_g1726._g1754(typeName))
                return;

            if (_g1259._g1298.Length == 0)
                return;

            bool found;
            string namespaceName = _g175(typeName, false, out found);

            if (!found)
                return;
            if (namespaceName.Length == 0)
                return;

            string shortName = _g1664._g1690(typeName);
            if (shortName.Length == 0)
                return;

            string qualifiedName = namespaceName.Replace(".", "::") + "::" + shortName;

            string currentNamespace = _g1259._g1296;
            if (_g1382._g1385(qualifiedName, currentNamespace + "::"))
                qualifiedName = qualifiedName.Substring(currentNamespace.Length + "::".Length);

            if (qualifiedName == typeName)
                return;

            _g1397._g1440(ref line, typeName, namespaceName.Replace(".", "::") + "::" + shortName, false, false, true);
        }

        /// <summary>
        /// True when the first whole-word "new" on the line comes before any '=' and any ':'.
        /// </summary>
        internal static bool _g217(string line)
        {
            int newIndex = _g1397._g1451(line, _g2121._g2162, 0, false, true);
            if (newIndex > -1)
            {
                int equalsIndex = _g1382._g1392(line, '=');

                if (equalsIndex == -1 || newIndex < equalsIndex)
                {
                    int colonIndex = _g1382._g1392(line, ':');

                    if (colonIndex == -1 || newIndex < colonIndex)
                        return true;
                }
            }

            return false;
        }

        internal static string _g218
        {
            get { return "nullptr"; }
        }

        internal static string _g219(string pointerSymbol)
        {
            if (_g256._g293)
                return pointerSymbol + " ";

            return " " + pointerSymbol;
        }

        /// <summary>
        /// Chooses the handle suffix: "%" for by-reference value or local types, "^%" for other
        /// references. By value, value types and auto/var get none and everything else gets "^".
        /// Trailing generic arguments are removed before any lookup.
        /// </summary>
        internal static string _g220(string typeName, bool byReference)
        {
            if (_g1382._g1384(typeName, '>'))
            {
                int openAngle = _g1397._g1458(typeName, typeName.Length - 1, _g1381.Angle);
                if (openAngle > -1)
                    typeName = typeName.Substring(0, openAngle).TrimEnd(new char[0]);
            }

            if (byReference)
            {
                if (_g1993._g2010(typeName))
                    return "%";
                if (_g1259._g1273(typeName) || _g2069._g2070(typeName))
                    return "%";
                return "^%";
            }
            
            if (_g1993._g2010(typeName))
                return "";
            if (_g307._g317 && _g1993._g83(typeName, 0))
                return "";
            if (typeName == "auto")
                return "";
            if (typeName == "var")
                return "";
            if (_g1259._g1273(typeName) || _g2069._g2070(typeName))
                return "";
            return "^";
        }

        /// <summary>
        /// Longer combined modifiers are checked first, so that the plain form does not match and
        /// hide them.
        /// </summary>
        internal static string _g221(string line)
        {
            string modifier = _g2121._g2174 + " " + _g2121._g2173;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = _g2121._g2171 + " " + _g2121._g2173;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = _g2121._g2174;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = _g2121._g2171;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = _g2121._g2173;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = _g2121._g2157;
            if (_g1397._g1451(line, modifier, 0, false, true) > -1)
                return modifier;

            return "";
        }

        internal static bool _g222(string line)
        {
            if (line.Trim() == _g2121._g2174 + ":")
                return true;

            if (line.Trim() == _g2121._g2171 + ":")
                return true;

            if (line.Trim() == _g2121._g2157 + ":")
                return true;

            if (line.Trim() == _g2121._g2174 + " " + _g2121._g2173 + ":")
                return true;

            if (line.Trim() == _g2121._g2173 + ":")
                return true;

            if (line.Trim() == _g2121._g2171 + " " + _g2121._g2173 + ":")
                return true;

            return false;
        }

        /// <summary>
        /// Puts '*' before every "this" that is not followed by '.' or '-', so that the pointer is
        /// dereferenced when "this" is used as a value.
        /// </summary>
        internal static void _g223(ref string line)
        {
            int thisIndex = -1;
            while ((thisIndex = _g1397._g1451(line, _g2121._g2184, thisIndex + 1, false, true)) > -1)
            {
                if (thisIndex + _g2121._g2184.Length < line.Length)
                {
                    if (line[thisIndex + _g2121._g2184.Length] != '.')
                    {
                        if (line[thisIndex + _g2121._g2184.Length] != '-')
                        {
                            line = line.Insert(thisIndex, "*");
                            thisIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the cli::array type. The rank is the number of bracket groups and each group's
        /// dimension count is its commas plus one. For a jagged array, "[][,]" with int gives
        /// array&lt;array&lt;int, 2&gt;^&gt;: the innermost group is written first, and every level
        /// after the first adds a "^".
        /// </summary>
        internal static string _g224(string elementType, string arraySpecifier, string genericArguments, string pointerSymbol)
        {
            if (_g1382._g1384(elementType, '>'))
            {
                int openAngle = _g1397._g1458(elementType, elementType.Length - 1, _g1381.Angle);
                if (openAngle > -1)
                    elementType = elementType.Substring(0, openAngle).TrimEnd(new char[0]);
            }

            int rank;
            if (_g1993._g1999 == _g1.VBCode)
                rank = _g1397._g1472(arraySpecifier, _g1381.Round);
            else
                rank = _g1397._g1472(arraySpecifier, _g1381.Square);

            if (rank == 0)
                return "";
            if (rank == 1)
            {
                int dimensions;
                if (_g1993._g1999 == _g1.VBCode)
                    dimensions = _g1397._g1446(arraySpecifier.Replace("(", ""), ',').Length;
                else
                    dimensions = _g1397._g1446(arraySpecifier.Replace("[", ""), ',').Length;

                if (dimensions == 1)
                    return _g2121._g2124 + "<" + elementType.Replace(".", "::") + genericArguments + pointerSymbol + ">";

                return _g2121._g2124 + "<" + elementType.Replace(".", "::") + genericArguments + pointerSymbol + ", " + dimensions.ToString() + ">";
            }

            List<string> arraySpecifiers;
            if (_g1993._g1999 == _g1.VBCode)
                arraySpecifiers = _g1397._g1473(arraySpecifier, _g1381.Round);
            else
                arraySpecifiers = _g1397._g1473(arraySpecifier, _g1381.Square);

            string prefix = "";
            string suffix = "";

            for (int level = 1; level <= rank; level++)
            {
                prefix = prefix + _g2121._g2124 + "<";

                if (level > 1)
                    suffix += "^";

                int levelDimensions;
                if (_g1993._g1999 == _g1.VBCode)
                    levelDimensions = _g1397._g1446(arraySpecifiers[rank - level].Replace("(", ""), ',').Length;
                else
                    levelDimensions = _g1397._g1446(arraySpecifiers[rank - level].Replace("[", ""), ',').Length;

                if (levelDimensions > 1)
                    suffix = suffix + ", " + levelDimensions.ToString();
                suffix += ">";
            }

            return prefix + elementType.Replace(".", "::") + genericArguments + pointerSymbol + suffix;
        }

        internal static void _g225(ref string line, ConvertStringReferences convertReferences)
        {
            int quoteIndex = -1;

            // Walks the string literals on a line. A literal used directly as the object of a
            // member call is turned into a heap string object so that the call can work on it.
            while ((quoteIndex = _g1397._g1448(line, "\"", quoteIndex + 1, false, true)) > -1)
            {
                int endQuote = _g1397._g1470(line, quoteIndex);

                if (!WrapStringLiteralForConcatenation(ref line, ref quoteIndex, ref endQuote))
                {
                    if (endQuote + 1 < line.Length && line[endQuote + 1] == '.')
                    {
                        // ".ToString()" on a literal adds nothing and is removed. The loop
                        // continues from the same quote so the shortened line is scanned again.
                        if (_g1382._g1385(line.Substring(endQuote + 1), ".ToString()"))
                        {
                            line = line.Remove(endQuote + 1, ".ToString()".Length);
                            continue;
                        }

                        string literal = line.Substring(quoteIndex, 1 + endQuote - quoteIndex);

                        if (_g307._g317)
                        {
                            // For native output the literal is briefly replaced by a placeholder
                            // name so that convertReferences can rewrite the member access after
                            // it without seeing the quotes. The placeholder is then swapped for
                            // the wstring construction.
                            _g1397._g1437(ref line, quoteIndex, literal.Length, "uniquetempvar");
                            int placeholderEnd = quoteIndex + "uniquetempvar".Length;
                            int placeholderStart = quoteIndex;
                            convertReferences(ref line, "uniquetempvar", ref placeholderStart, ref placeholderEnd);
                            string nativeReplacement = "(new std::wstring(" + literal + "))";
                            _g1397._g1440(ref line, "uniquetempvar", nativeReplacement, true);
                        }
                        else
                        {
                            string managedReplacement = "(new String(" + literal + "))";
                            _g1397._g1437(ref line, quoteIndex, literal.Length, managedReplacement);
                        }
                    }

                    // Scanning resumes after the closing quote, so quote characters inside the
                    // literal are never taken as starts.
                    quoteIndex = endQuote;
                }
            }
        }

        internal static void _g226(ref string line)
        {
            int dotIndex = -1;

            // Walks each '.' and picks "::" for namespace, type or static access and "->" for
            // handle access. When no rule matches, the dot is kept, as it is for value-type
            // members.
            while ((dotIndex = _g1397._g1448(line, '.', dotIndex + 1)) > -1)
            {
                if (dotIndex != 0)
                {
                    // A '.' right after '>' follows a closing generic argument list and is treated
                    // as scope access.
                    if (dotIndex > 0 && line[dotIndex - 1] == '>')
                        _g1397._g1437(ref line, dotIndex, 1, "::");
                    else
                    {
                        string qualifier = _g1664._g1710(line, dotIndex, false).Trim();
                        if (qualifier.Length != 0)
                        {
                            // For a cast like "(T)x", only the expression after the closing
                            // parenthesis counts as the qualifier.
                            if (qualifier[0] == '(')
                            {
                                int closeIndex = _g1397._g1457(qualifier, 0, _g1381.Round);
                                if (closeIndex > -1)
                                {
                                    if (closeIndex < qualifier.Length - 1)
                                    {
                                        char nextChar = _g1397._g1477(qualifier, closeIndex + 1);
                                        if (_g1397._g1406(nextChar))
                                            qualifier = qualifier.Substring(closeIndex + 1).TrimStart(new char[0]);
                                    }
                                }
                            }

                            if (!_g1213._g1216(qualifier))
                            {
                                // The leading "new " is stripped so that a type created inline is
                                // looked up by its own name.
                                if (qualifier[0] == 'n' && _g1382._g1385(qualifier, "new "))
                                    qualifier = qualifier.Substring("new ".Length);
                                
                                if (qualifier == _g2121._g2184)
                                    _g1397._g1437(ref line, dotIndex, 1, "->");
                                else if (qualifier == _g2121._g2198)
                                    _g1397._g1437(ref line, dotIndex, 1, "::");
                                else if (qualifier[0] == 'M' && qualifier == "Microsoft")
                                    _g1397._g1437(ref line, dotIndex, 1, "::");
                                else if (qualifier[0] == 'S' && _g1382._g1385(qualifier, "System") && (qualifier == "System" || _g1382._g1385(qualifier, "System::Windows")))
                                    _g1397._g1437(ref line, dotIndex, 1, "::");
                                else
                                {
                                    string memberText = _g1397._g1482(line.Substring(dotIndex + 1));
                                    if (memberText.Length != 0 && _g1664._g1694(memberText))
                                    {
                                        string memberName = _g1397._g1482(memberText);
                                        string baseExpression;
                                        bool isIndexed = false;
                                        bool isCall = false;

                                        if (_g1382._g1384(qualifier, ']'))
                                        {
                                            int openBracket = _g1397._g1494(qualifier, qualifier.Length - 1, _g1381.Square);
                                            baseExpression = qualifier.Substring(0, openBracket).TrimEnd(new char[0]);
                                            isIndexed = true;
                                        }
                                        else if (_g1382._g1384(qualifier, ')'))
                                        {
                                            if (!_g1382._g1383(qualifier, '('))
                                                isCall = true;

                                            baseExpression = qualifier;
                                        }
                                        else
                                        {
                                            baseExpression = qualifier;

                                            // A "::typeid" qualifier yields a type object, so its
                                            // members are reached through "->".
                                            if (_g1382._g1386(qualifier, "::typeid"))
                                            {
                                                _g1397._g1437(ref line, dotIndex, 1, "->");
                                                continue;
                                            }

                                            bool isTypeName = false;

                                            if (_g536._g539(qualifier))
                                                isTypeName = true;
                                            else if (_g2318._g455(qualifier))
                                                isTypeName = true;
                                            else if (_g1993._g2019(qualifier))
                                                isTypeName = true;
                                            else if (_g1726._g1760(qualifier) != default(_g1721))
                                                isTypeName = true;
                                            
                                            // Names recognised as types get "::" unless they also
                                            // resolve as a known property or method, which must
                                            // stay instance access.
                                            if (isTypeName && !_g2318._g1620(qualifier) && !_g2318._g99(qualifier))
                                            {
                                                _g1397._g1437(ref line, dotIndex, 1, "::");
                                                continue;
                                            }
                                        }

                                        string baseName = _g1397._g1485(baseExpression);
                                        string propertyType = "";
                                        string methodType = "";
                                        bool isReference = true;
                                        bool isStatic = false;
                                        string declaredType = "";
                                        bool isArray = false;
                                        string memberType = "";
                                        bool isKnownMember = false;

                                        // Known properties are checked first, then known methods.
                                        // For methods the argument list is included so that
                                        // overloads can be told apart.
                                        if (_g2318._g1620(qualifier + "." + memberName, out propertyType, out isReference, out isStatic, out declaredType, out isArray))
                                        {
                                            isKnownMember = true;
                                            memberType = propertyType;
                                        }
                                        else
                                        {
                                            string callText = "";
                                            int afterIndex = dotIndex + memberText.Length + 1;
                                            if (afterIndex < line.Length)
                                            {
                                                char afterChar = _g1397._g1477(line, afterIndex);

                                                if (afterChar == '(')
                                                {
                                                    int openParen = _g1382._g1392(line, '(', afterIndex);
                                                    int closeParen = _g1397._g1457(line, openParen, _g1381.Round);

                                                    if (closeParen > -1)
                                                        callText = memberText + line.Substring(openParen, 1 + closeParen - openParen);
                                                }
                                            }

                                            if (callText.Length == 0)
                                                callText = memberText;

                                            if (_g2318._g1627(qualifier + "." + callText, out methodType, out isReference, out isStatic, out declaredType))
                                            {
                                                isKnownMember = true;
                                                memberType = methodType;
                                            }
                                        }

                                        if (isKnownMember)
                                        {
                                            if (isStatic)
                                                _g1397._g1437(ref line, dotIndex, 1, "::");
                                            else if (!_g1993._g2010(memberType))
                                                _g1397._g1437(ref line, dotIndex, 1, "->");
                                        }
                                        else
                                        {
                                            string genericPart;
                                            string arrayPart;

                                            _g1726._g124(qualifier, true, out declaredType, out genericPart, out arrayPart);

                                            if (declaredType.Length > 0)
                                            {
                                                isReference = arrayPart.Length > 0 || !_g1993._g2010(declaredType);

                                                // Length on an array, or any member of a
                                                // reference-typed declaration, uses "->". Value
                                                // types take "::" only for members other than
                                                // Equals, CompareTo and ToString.
                                                if (isArray && memberText == "Length")
                                                    _g1397._g1437(ref line, dotIndex, 1, "->");
                                                else if (isReference)
                                                    _g1397._g1437(ref line, dotIndex, 1, "->");
                                                else if (_g1993._g77(declaredType) && memberName != "Equals" && memberName != "CompareTo" && memberName != "ToString")
                                                    _g1397._g1437(ref line, dotIndex, 1, "::");
                                            }
                                            else if (!isCall && !isIndexed && _g536._g539(qualifier + "." + memberName))
                                                _g1397._g1437(ref line, dotIndex, 1, "::");
                                            else if (_g307._g317 && line.Contains("::const_iterator") && (memberName == "begin" || memberName == "end")) { }
                                            else if (IsFollowedByAssignment(line, dotIndex, memberName))
                                                _g1397._g1437(ref line, dotIndex, 1, "->");
                                            else
                                            {
                                                if (!isIndexed)
                                                {
                                                    if (isCall)
                                                    {
                                                        int callOpenParen = _g1397._g1458(qualifier, qualifier.Length - 1, _g1381.Round);

                                                        if (callOpenParen > -1)
                                                        {
                                                            string functionName = _g1397._g1485(qualifier.Substring(0, callOpenParen).TrimEnd(new char[0]));
                                                            if (functionName.Length > 0 && _g1993._g2023(functionName))
                                                            {
                                                                _g1397._g1437(ref line, dotIndex, 1, "->");
                                                                continue;
                                                            }
                                                        }
                                                    }
                                                    else if (_g1993._g2021(baseName))
                                                    {
                                                        _g1397._g1437(ref line, dotIndex, 1, "->");
                                                        continue;
                                                    }
                                                }

                                                if (isCall && _g1397._g1414(qualifier, "GetType()", false, !(_g1993._g1999 == _g1.VBCode)))
                                                    _g1397._g1437(ref line, dotIndex, 1, "->");
                                                else if (IsInstanceMemberName(memberName))
                                                {
                                                    if (memberName != "ToString")
                                                        _g1397._g1437(ref line, dotIndex, 1, "->");
                                                }
                                                else if (memberName != "HasValue" && !isIndexed && !isCall && !ContainsTopLevelArrow(qualifier) && line[dotIndex - 1] != ')')
                                                    _g1397._g1437(ref line, dotIndex, 1, "::");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves "member = value" assignments found in constructor lines into an initializer list,
        /// in native output only. Each line it uses is replaced by "ignore" so that it is not
        /// emitted twice.
        /// </summary>
        internal static void _g227(ref string constructorLine, List<string> lines, int startIndex, int endIndex, out string initializerList)
        {
            initializerList = "";

            if (_g307._g317)
            {
                List<string> memberNames = _g2318._g237;

                foreach (string memberName in memberNames)
                {
                    int lineIndex;
                    if (_g1664._g1686(lines, memberName + " = ", startIndex, endIndex - startIndex, false, true, out lineIndex) || _g1664._g1686(lines, "this." + memberName + " = ", startIndex, endIndex - startIndex, false, true, out lineIndex))
                    {
                        if (initializerList.Length > 0)
                            initializerList = initializerList + ", ";

                        string assignment = lines[lineIndex].Trim();
                        assignment = _g2069._g2071(assignment);

                        string comment;
                        _g1664._g1695(ref assignment, out comment);
                        int equalsIndex = _g1382._g1392(assignment, '=');
                        string value = assignment.Substring(equalsIndex + 1).TrimStart(new char[0]);
                        string initializer = memberName + "(" + value.TrimEnd(new char[2] { ';', ' ' }) + ")";

                        initializerList = initializerList + initializer;

                        if (comment.Length > 0)
                            initializerList = initializerList + "/* " + comment.Trim() + " */";

                        lines[lineIndex] = "ignore";
                    }
                }
            }
        }

        internal static void _g228(string fileName, string source, string results, bool singleFile)
        {
            bool writeHeaderAndSource = !singleFile;

            if (results.Trim().Length == 0)
            {
                MessageBox.Show(_g20._g36, "There are no conversion results to save at this time", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (fileName.Length == 0)
            {
                SaveFileDialog dialog = new SaveFileDialog();

                if (writeHeaderAndSource)
                {
                    dialog.Title = "Save Results (to the selected .h file and a similarly named .cpp file)";
                    dialog.Filter = "C++ Header Files (*.h)|*.h";
                }
                else
                {
                    dialog.Title = "Save " + Application.ProductName + " Results";
                    dialog.Filter = "C++ Header Files (*.h)|*.h|All Files (*.*)|*.*";
                }

                dialog.DefaultExt = ".h";
                dialog.AddExtension = true;
                dialog.RestoreDirectory = true;
                dialog.OverwritePrompt = true;

                if (_g137._g138.Length > 0 && Directory.Exists(_g137._g138))
                    dialog.InitialDirectory = _g137._g138;

                if (dialog.ShowDialog(_g20._g36) == DialogResult.OK)
                    fileName = dialog.FileName;
                else
                    return;
            }

            // Existing files are renamed rather than overwritten, to ".bak" or else to the first
            // free ".bakN", so earlier backups are never lost.
            if (File.Exists(fileName))
            {
                if (!File.Exists(fileName + ".bak"))
                    File.Move(fileName, fileName + ".bak");
                else
                {
                    int backupIndex = 1;
                    while (File.Exists(fileName + ".bak" + backupIndex.ToString()))
                        backupIndex++;

                    File.Move(fileName, fileName + ".bak" + backupIndex.ToString());
                }
            }

            _g137._g138 = Path.GetDirectoryName(fileName);

            string headerText = "";
            string sourceText = "";
            if (writeHeaderAndSource)
            {
                string headerName = _g882._g899(fileName);

                _g2069._g2075(source, false, headerName, "", true, out headerText, out sourceText);

                if (headerText.Length > 0 && _g150._g155.Length > 0)
                    sourceText = _g1800._g1824(sourceText, _g150._g155, _g2069._g2074);
            }

            string outputText;
            if (writeHeaderAndSource)
                outputText = headerText;
            else
                outputText = results.Trim().Replace('\n'.ToString(), _g1397._g1402);

            _g882._g886(fileName, outputText, new UTF8Encoding(_g150._g162));

            if (writeHeaderAndSource)
            {
                // This assumes fileName ends in a two-character extension such as ".h", which the
                // dialog's default extension provides.
                string sourceFileName = fileName.Substring(0, fileName.Length - 2) + ".cpp";

                if (File.Exists(sourceFileName))
                {
                    if (!File.Exists(sourceFileName + ".bak"))
                        File.Move(sourceFileName, sourceFileName + ".bak");
                    else
                    {
                        int sourceBackupIndex = 1;
                        while (File.Exists(sourceFileName + ".bak" + sourceBackupIndex.ToString()))
                            sourceBackupIndex++;

                        File.Move(sourceFileName, sourceFileName + ".bak" + sourceBackupIndex.ToString());
                    }
                }

                _g882._g886(sourceFileName, sourceText, new UTF8Encoding(_g150._g162));
            }

            // In console mode, the app writes the status text and exits after saving.
            if (_g20._g26)
            {
                Console.WriteLine(_g1075._g1110);
                Application.Exit();
            }
        }

        internal static string _g229(string typeText)
        {
            typeText = typeText.Trim();

            string typeName;
            string genericArguments;
            string arraySpecifier;
            _g1664._g1672(typeText, out typeName, out genericArguments, out arraySpecifier);

            string convertedArguments;
            bool isGeneric;
            if (genericArguments.Length > 0)
            {
                isGeneric = true;
                if (typeName != _g2121._g2124 && typeName != "dynamic_cast" && typeName != "safe_cast")
                    convertedArguments = _g1993._g2017(genericArguments);
                else
                    convertedArguments = genericArguments;
            }
            else
            {
                isGeneric = false;
                convertedArguments = "";
            }

            string convertedType = _g1993._g2016(typeName);
            if (arraySpecifier.Length > 0)
            {
                string pointerSymbol = _g220(convertedType, false);
                return _g224(convertedType, arraySpecifier, convertedArguments, pointerSymbol) + "^";
            }

            if (_g1382._g1384(convertedType, '^'))
                return convertedType.Replace(".", "::");
            else if (isGeneric)
            {
                if (_g307._g317 && _g1382._g1385(convertedType, "std::"))
                    return convertedType.Replace(".", "::") + convertedArguments;
                else
                    return convertedType.Replace(".", "::") + convertedArguments + "^";
            }
            else
                return convertedType.Replace(".", "::") + _g220(convertedType, false);
        }

        /// <summary>
        /// Returns the file's folder relative to rootFolder, with forward slashes and a trailing
        /// '/'. For example, root C:\a and a file in C:\a\b\c give "b/c/". It returns "" when the
        /// file sits at the root or is not under it.
        /// </summary>
        internal static string _g172(string filePath, string rootFolder)
        {
            string folder = _g882._g900(filePath);
            if (folder.Length > rootFolder.Length)
            {
                string relativeFolder = folder.Substring(rootFolder.Length);
                return relativeFolder.TrimStart(new char[1] { '\\' }).Replace("\\", "/") + "/";
            }
            return "";
        }

        internal static string _g232
        {
            get 
            {
                if (_g307._g319) 
                    return "DisposeObject";

                if(_g1993._g1999 == _g1.JavaCode)
                    return "dispose";

                return "Dispose"; 
            }
        }

        internal static void _g233(ref string line)
        {
            bool isDisposeCall = false;

            if (_g1993._g1999 == _g1.VBCode)
            {
                if (_g1397._g1414(line, "Dispose(True)", false, false) || _g1397._g1414(line, "Dispose(False)", false, false))
                    isDisposeCall = true;
            }

            if (!isDisposeCall && _g1993._g1999 == _g1.JavaCode)
            {
                if (_g1397._g1414(line, "dispose(true);", false, true) || _g1397._g1414(line, "dispose(false);", false, true))
                    isDisposeCall = true;
            }

            if (!isDisposeCall)
            {
                if (_g1397._g1414(line, "Dispose(true);", false, true) || _g1397._g1414(line, "Dispose(false);", false, true))
                    isDisposeCall = true;
            }
            
            // A Dispose(bool) call is renamed only in classes flagged by _g197.
            if (isDisposeCall && _g199)
            {
                if (_g1993._g1999 == _g1.JavaCode)
                {
                    _g1397._g1440(ref line, "dispose", _g232);
                    _g1397._g1440(ref line, "this.dispose", "this->" + _g232);
                    return;
                }

                _g1397._g1440(ref line, "Dispose", _g232);
                _g1397._g1440(ref line, "this.Dispose", "this->" + _g232);
            }
        }

        /// <summary>
        /// A base-class Dispose call is turned into a commented line and a note is added. The
        /// method returns true when that happens.
        /// </summary>
        internal static bool _g234(ref string line)
        {
            if (_g1993._g1999 == _g1.JavaCode)
            {
                int superIndex = _g1397._g1448(line, "super.dispose(", 0, false, true);
                if (superIndex > -1)
                {
                    _g1075._g1093(_g1074.NoCallToBaseClassDispose);
                    line = _g1664._g1683(line);
                    return true;
                }
            }
            else
            {
                int baseIndex = _g1397._g1448(line, "base.Dispose(", 0, false, true);
                if (baseIndex > -1)
                {
                    _g1075._g1093(_g1074.NoCallToBaseClassDispose);
                    line = _g1664._g1683(line);
                    return true;
                }
            }

            return false;
        }

        internal static void _g235(ref string line, bool isNested, bool suppressFirstLevel, bool suppressSecondLevel, bool skipAccessLabel, int depth, bool keepPreviousAccess, bool forceAccessLabel, StringBuilder output, ref string lastAccess)
        {
            string accessModifier = _g221(line);
            if (accessModifier.Length > 0)
            {
                bool writeLabel;

                int baseDepth;
                if (isNested)
                    baseDepth = 1;
                else
                    baseDepth = 0;

                // Depth is counted from the enclosing class: a nested class starts at 1, so its
                // first and second levels map to the same suppress flags as a top-level class at 0
                // and 1.
                if (depth <= baseDepth)
                    writeLabel = !suppressFirstLevel;
                else if (depth == baseDepth + 1)
                    writeLabel = !suppressSecondLevel;
                else
                    writeLabel = true;

                if (writeLabel)
                {
                    string label;
                    if (_g307._g317)
                        label = _g1176._g1195(accessModifier);
                    else
                        label = accessModifier;

                    if (!skipAccessLabel)
                    {
                        // A label is written when it differs from the last one written, so
                        // consecutive members with the same access share one label;
                        // suppressFirstLevel, keepPreviousAccess and forceAccessLabel each force
                        // it out.
                        if (suppressFirstLevel || label != lastAccess || keepPreviousAccess || forceAccessLabel)
                        {
                            // Clearing lastAccess under suppressFirstLevel makes the next label
                            // always print; keepPreviousAccess leaves the remembered label
                            // untouched.
                            if (suppressFirstLevel)
                                lastAccess = "";
                            else if (!keepPreviousAccess)
                                lastAccess = label;

                            string indent = _g1397._g1407(line);
                            // The label is outdented by one indent unit relative to the member
                            // line, but only when the line is indented at least that much.
                            if (indent.Length >= _g1800._g1822.Length)
                                indent = indent.Substring(_g1800._g1822.Length);

                            output.Append(_g1397._g1402 + indent + label + ":");
                        }
                    }

                    _g1397._g1438(ref line, accessModifier + " ", "", false, false, true);
                }
            }
        }

        internal static void _g236(ref string line, string indentPrefix, int indentLevel, int extraLevel)
        {
            if (indentPrefix.Length > 0)
            {
                if (_g1382._g1385(line, indentPrefix))
                    line = line.Substring(indentPrefix.Length);

                if (indentLevel > 0 && !_g256._g292)
                    line = _g1397._g1497(indentLevel + extraLevel) + line;
            }
        }

        /// <summary>
        /// Returns the names of the current class's members for which _g1872 is false and _g2249 is
        /// true. It returns an empty list when the class has none.
        /// </summary>
        internal static List<string> _g237(Dictionary<string, List<_g2242>> membersByClass)
        {
            List<string> names = new List<string>();

            if (membersByClass.Count > 0)
            {
                string currentClass = _g1259._g1298;

                if (membersByClass.ContainsKey(currentClass))
                {
                    List<_g2242> members = membersByClass[currentClass];
                    for (int index = 0; index < members.Count; index++)
                    {
                        if (!members[index]._g1872 && members[index]._g2249)
                            names.Add(members[index]._g760);
                    }
                }
            }

            return names;
        }

        internal static string _g238(string expression, string delegateType, string genericArguments)
        {
            genericArguments = _g1993._g2017(genericArguments);

            if (delegateType == "EventHandler")
            {
                delegateType = "System::EventHandler";
                _g1397._g1440(ref expression, "eventhandler", "System::EventHandler", false, false, false);
            }

            string trimmed = expression.Trim();
            string methodName;
            if (_g1993._g1999 == _g1.CSharpCode)
            {
                if (_g1382._g1385(trimmed, _g2121._g2162 + " "))
                {
                    int afterNewIndex = _g2121._g2162.Length + 1;
                    string createdType = _g1397._g1483(expression.Substring(afterNewIndex));

                    if (createdType == delegateType || _g1664._g1690(createdType) == _g1664._g1690(delegateType))
                    {
                        int openParen = _g1382._g1392(expression, '(', 0);

                        string arguments = _g1397._g1488(expression, openParen, _g1381.Round).Trim();

                        // Only a single-argument "new D(method)" is unwrapped. Anything else
                        // returns the expression unchanged.
                        if (arguments.Length > 0 && _g1397._g1446(arguments, ',').Length == 1)
                            methodName = arguments;
                        else
                            methodName = "";
                    }
                    else
                        methodName = "";
                }
                else
                    methodName = _g1397._g1483(expression);

                if (methodName.Length > 0 && (_g1382._g1385(methodName, "AnonymousMethod") || _g2318._g1607(methodName)))
                {
                    string className = _g1259._g1291();
                    // Free functions, or code outside a class, use the single-argument delegate
                    // form. Members bind "this" and take the method address qualified by the
                    // class.
                    if (className.Length == 0 || _g2318._g1652(methodName))
                        return _g2121._g2162 + " " + delegateType + genericArguments + "(&" + methodName + ")";
                    else
                    {
                        string shortName = _g1397._g1485(methodName);
                        return _g2121._g2162 + " " + delegateType + genericArguments + "(" + _g2121._g2184 + ", &" + className + "::" + shortName + ")";
                    }
                }
            }
            else if (_g1993._g1999 == _g1.VBCode)
            {
                bool isDelegateCreation = false;
                if (_g1382._g1385(trimmed, _g2121._g2162 + " "))
                {
                    int typeStart = _g2121._g2162.Length + 1;
                    string newType = _g1397._g1483(expression.Substring(typeStart));

                    if (newType == delegateType || _g1664._g1690(newType) == _g1664._g1690(delegateType))
                    {
                        if (_g1397._g1412(trimmed, _g2121._g2162 + " " + newType + genericArguments + "(addressof ", false, false))
                            isDelegateCreation = true;
                    }
                }

                if (isDelegateCreation || _g1397._g1412(trimmed, "addressof ", false, false))
                {
                    int addressOfIndex = _g1397._g1448(expression, "addressof", 0, false, false);
                    string target = _g1397._g1483(expression.Substring(addressOfIndex + "addressof".Length));
                    string currentClass = _g1259._g1291();

                    if (currentClass.Length > 0 && !_g2318._g1652(target))
                    {
                        string qualifiedTarget;
                        if (_g1382._g1385(target, _g2121._g2184 + "."))
                            qualifiedTarget = currentClass + "::" + target.Substring(_g2121._g2184.Length + ".".Length);
                        else if (_g1382._g1392(target, '.') == -1 && _g1382._g1387(target, "::") == -1)
                            qualifiedTarget = currentClass + "::" + target;
                        else
                            qualifiedTarget = target;

                        return _g2121._g2162 + " " + delegateType.Replace(".", "::") + genericArguments + "(" + _g2121._g2184 + ", &" + qualifiedTarget + ")";
                    }
                    else
                        return _g2121._g2162 + " " + delegateType.Replace(".", "::") + genericArguments + "(&" + target + ")";
                }
            }

            return expression;
        }

        internal static bool _g239(string line)
        {
            if (_g1397._g1451(line, "DateTime", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Decimal", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "String", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Object", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Char", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Byte", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "SByte", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Int64", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "UInt16", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "UInt32", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "UInt64", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Array", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Convert", 0, false, true) > -1 && line.Contains("Convert::To"))
                return true;
            if (_g1397._g1451(line, "Environment::Exit", 0, false, true) > -1)
                return true;
            if (_g1397._g1451(line, "Math", 0, false, true) > -1)
                return true;
            return false;
        }

        /// <summary>
        /// Managed output needs "using namespace System;". A blank line is added after it unless
        /// the content already begins with other using lines.
        /// </summary>
        internal static void _g240(ref string content)
        {
            if (!_g307._g317)
            {
                if (!content.Contains("using namespace System;"))
                {
                    if (_g1382._g1385(content.TrimStart(new char[0]), "using "))
                        content = "using namespace System;" + _g1397._g1402 + content;
                    else
                        content = "using namespace System;" + _g1397._g1402 + _g1397._g1402 + content;
                }
            }
        }

        internal static void _g241(ref string line)
        {
            if (_g307._g317)
                return;

            _g1397._g1440(ref line, "Byte", "System::Byte", true);
            _g1397._g1440(ref line, "SByte", "System::SByte", true);
            _g1397._g1440(ref line, "Single", "System::Single", true);
            _g1397._g1440(ref line, "Double", "System::Double", true);
            _g1397._g1440(ref line, "String", "System::String", true);
            _g1397._g1440(ref line, "Decimal", "System::Decimal", true);
            _g1397._g1440(ref line, "Object", "System::Object", true);
            _g1397._g1440(ref line, "Char", "System::Char", true);
            _g1397._g1440(ref line, "Int32", "System::Int32", true);
            _g1397._g1440(ref line, "Int64", "System::Int64", true);
            _g1397._g1440(ref line, "Int16", "System::Int16", true);
            _g1397._g1440(ref line, "UInt32", "System::UInt32", true);
            _g1397._g1440(ref line, "UInt64", "System::UInt64", true);
            _g1397._g1440(ref line, "UInt16", "System::UInt16", true);
        }

        internal static void _g242(ref string line)
        {
            int newIndex = -1;

            // Wraps "new T(...)" in parentheses when a member access follows, so that the access
            // applies to the new object. The search resumes one place later to cover the inserted
            // '('.
            while ((newIndex = _g1397._g1451(line, _g2121._g2162, newIndex + 1, false, true)) > -1)
            {
                int afterNew = newIndex + _g2121._g2162.Length;
                if (afterNew == line.Length)
                    return;

                string typeName = _g1397._g1483(line.Substring(afterNew));

                if (typeName.Length == 0)
                    continue;

                int typeIndex = _g1382._g1387(line, typeName, afterNew);
                int typeEnd = typeIndex + typeName.Length;
                if (typeEnd == line.Length)
                    return;

                int openParen = -1;
                if (_g1397._g1477(line, typeEnd) == '<')
                {
                    int openAngle = _g1382._g1392(line, '<', typeEnd);
                    int closeAngle = _g1397._g1503(line, openAngle);

                    if (closeAngle == -1)
                        return;
                    if (closeAngle == line.Length - 1)
                        return;

                    if (_g1397._g1477(line, closeAngle + 1) == '(')
                        openParen = _g1382._g1392(line, '(', closeAngle + 1);
                }
                else if (_g1397._g1477(line, typeEnd) == '(')
                    openParen = _g1382._g1392(line, '(', typeEnd);

                if (openParen > -1)
                {
                    int closeParen = _g1397._g1457(line, openParen, _g1381.Round);

                    if (closeParen == -1)
                        return;
                    if (closeParen == line.Length - 1)
                        return;

                    if (line[closeParen + 1] == '.')
                    {
                        line = line.Insert(closeParen + 1, ")");
                        line = line.Insert(newIndex, "(");
                        newIndex++;
                    }
                }
            }
        }

        internal static void _g243(List<string> lines, int classIndex)
        {
            // Hoisting runs only when the matching option is on.
            if (!_g256._g290)
                return;

            bool foundOtherMember = false;
            int movedCount = 0;
            int braceDepth = 0;

            for (int index = classIndex + 1; index < lines.Count; index++)
            {
                string trimmed = lines[index].Trim();
                if (trimmed.Length == 0)
                    continue;
                if (_g1382._g1385(trimmed, _g1993._g1997))
                    continue;

                string comment;
                _g1664._g1695(ref trimmed, out comment);
                if (trimmed == "{")
                    braceDepth++;
                else if (_g468._g481(trimmed))
                {
                    braceDepth--;
                    // Reaching the closing brace that matches the class's opening brace ends the
                    // scan.
                    if (braceDepth <= 0)
                        return;
                }
                else
                {
                    int blockStart;
                    if (_g468._g479(trimmed, lines, index, out blockStart))
                    {
                        bool isTypeDeclaration = _g367._g372(trimmed) || _g367._g373(trimmed) || _g367._g375(trimmed) || _g367._g374(trimmed);

                        if (isTypeDeclaration)
                        {
                            int blockEnd = _g468._g482(lines, blockStart);

                            if (blockEnd == -1)
                                return;

                            // Nested type declarations are hoisted above the class's other members
                            // only once a non-type member has been seen; types already at the top
                            // stay where they are.
                            if (foundOtherMember)
                            {
                                int inserted = 0;
                                // Each RemoveAt at moveIndex is paired with an Insert before
                                // moveIndex, so the next source line slides back to moveIndex + 1
                                // and the loop keeps reading the right line. Example: classIndex
                                // 10, block at 20..22, nothing moved yet: lines 20, 21, 22 land at
                                // 11, 12, 13.
                                for (int moveIndex = index; moveIndex <= blockEnd; moveIndex++)
                                {
                                    string movedLine = lines[moveIndex];
                                    lines.RemoveAt(moveIndex);
                                    lines.Insert(classIndex + movedCount + inserted + 1, movedLine);
                                    inserted++;
                                }

                                // After the move, blockEnd + 1 holds the line that followed the
                                // block, so a blank separator there travels with the block.
                                if (blockEnd + 1 < lines.Count)
                                {
                                    if (lines[blockEnd + 1].Trim().Length == 0)
                                    {
                                        lines.RemoveAt(blockEnd + 1);
                                        lines.Insert(classIndex + movedCount + inserted + 1, "");
                                        inserted++;
                                    }
                                }

                                // The moved lines now sit above index, so index advances by the
                                // count minus one, since the loop adds one more.
                                index = index + inserted - 1;
                                movedCount = movedCount + inserted;
                            }
                            else
                            {
                                if (blockEnd > -1)
                                    index = blockEnd;
                            }
                        }
                        else
                        {
                            foundOtherMember = true;

                            int memberEnd = _g468._g482(lines, blockStart);
                            if (memberEnd > -1)
                                index = memberEnd;
                        }
                    }
                    else
                        foundOtherMember = true;
                }
            }
        }

        internal static void _g244(string name, bool isParameter, _g177 renameReason)
        {
            _g177 reason = renameReason;
            if (reason != _g177.SameNameAsUserType)
                return;

            if (isParameter)
                _g1075._g1093(_g1066.Note, "The parameter " + name + " was renamed since it is named the same as a user-defined type:");
            else
                _g1075._g1093(_g1066.Note, "The variable " + name + " was renamed since it is named the same as a user-defined type:");
        }

        /// <summary>
        /// requiresSecond follows the type's own flag or forced, and otherwise falls back to
        /// defaultValue. requiresFirst never becomes true when suppressed is set, and defaultValue
        /// turns it on only when allowDefault is also set.
        /// </summary>
        internal static void _g245(string typeName, bool forced, bool defaultValue, bool suppressed, bool allowDefault, out bool requiresFirst, out bool requiresSecond)
        {
            requiresFirst = false;
            bool firstFlag = false;
            bool secondFlag = false;

            foreach (_g338 typeInfo in _g344._g345)
            {
                if (typeInfo._g339 == typeName || (_g1382._g1392(typeInfo._g339, '.') > -1 && _g1341._g1345(typeName, typeInfo._g339)))
                {
                    firstFlag = typeInfo._g341;
                    secondFlag = typeInfo._g342;
                    break;
                }
            }

            if (!suppressed)
            {
                if (firstFlag || forced)
                    requiresFirst = true;
                else if (defaultValue)
                {
                    if (allowDefault)
                        requiresFirst = true;
                }
            }

            requiresSecond = (secondFlag || forced) ? true : defaultValue;
        }

        internal static void _g246(ref string line, string memberName, string className)
        {
            _g1397._g1440(ref line, _g2121._g2181 + " ", "", false, false, true);
            _g1397._g1440(ref line, _g2121._g2159 + " ", _g2121._g2131 + " ", false, false, true);

            string qualifiedClass;
            if (className.Length > 0)
            {
                qualifiedClass = _g1259._g1292;
                _g1397._g1440(ref line, memberName, qualifiedClass.Replace(".", "::") + "::" + memberName);
            }
            else
                _g1397._g1440(ref line, memberName, _g247 + "::" + memberName);

            string modifier = _g221(line);

            if (modifier.Length > 0)
                _g1397._g1440(ref line, modifier + " ", "", false, false, true);
        }

        internal static string _g247
        {
            get { return "<missing_class_definition>"; }
        }

        internal static void _g248(string namespaceName)
        {
            if (_g256._g292 && !_namespacesToStrip.ContainsKey(namespaceName))
                _namespacesToStrip.Add(namespaceName, null);
        }

        internal static void _g249(ref string line)
        {
            if (!_g256._g292)
                return;

            foreach (string namespaceName in _namespacesToStrip.Keys)
            {
                _g1397._g1440(ref line, namespaceName.Replace(".", "::") + "::", "", true);
                _g1397._g1440(ref line, namespaceName + ".", "", true);
            }
        }

        internal static void _g250(StringBuilder output)
        {
            string condition = _g1300._g1310;
            if (condition.Length > 0)
            {
                if (_g1397._g1451(condition, _g179, 0, false, true) > -1)
                    output.Append(_g1397._g1402 + "#define " + _g179);
                output.Append(_g1397._g1402 + "#if " + condition);
            }
        }

        internal static void _g251(StringBuilder output)
        {
            if (_g1300._g1310.Length > 0)
                output.Append(_g1397._g1402 + "#endif");
        }

        /// <summary>
        /// Closes any open #if and opens the current condition. _TRUE_ is defined first when the
        /// condition refers to it.
        /// </summary>
        internal static void _g252(ref string currentCondition, StringBuilder output)
        {
            if (currentCondition.Length > 0)
                output.Append(_g1397._g1402 + "#endif");

            currentCondition = _g1300._g1310;
            if (currentCondition.Length > 0)
            {
                if (_g1397._g1451(currentCondition, _g179, 0, false, true) > -1)
                    output.Append(_g1397._g1402 + "#define _TRUE_");
                output.Append(_g1397._g1402 + "#if " + currentCondition);
            }
        }

        /// <summary>
        /// Ends the conditional region. A new #if is opened only when the condition has changed.
        /// </summary>
        internal static void _g253(ref string currentCondition, StringBuilder output)
        {
            if (currentCondition.Length > 0)
            {
                string condition = _g1300._g1310;

                if (condition != currentCondition)
                {
                    output.Append(_g1397._g1402 + "#endif");
                    if (condition.Length > 0)
                        output.Append(_g1397._g1402 + "#if " + condition);
                }

                currentCondition = "";
            }
        }

        internal static bool _g254(ref string line, List<string> lines, ref int lineIndex, ref int lambdaCount, Dictionary<string, string[]> lambdaBodies, Dictionary<string, string> lambdaIndents)
        {
            // A line ending in "=>" has its body on the following lines, and this method does not
            // handle that form.
            if (_g1382._g1386(line, "=>"))
                return false;

            bool replaced = false;
            int arrowIndex = -1;

            while ((arrowIndex = _g1397._g1448(line, "=>", arrowIndex + 1, false, true)) > -1)
            {
                bool hasBlockBody = false;

                if (_g1397._g1477(line, arrowIndex + "=>".Length) == '{')
                {
                    int openBrace = _g1382._g1392(line, '{', arrowIndex);
                    int closeBrace = _g1397._g1457(line, openBrace, _g1381.Curly);

                    if (closeBrace > -1)
                    {
                        hasBlockBody = true;
                        string body = _g1397._g1488(line, openBrace, _g1381.Curly).Trim();
                        int convertedCount;
                        string convertedBody = _g353._g355(body, out convertedCount, true, false, false, "");
                        convertedBody = _g2069._g2071(convertedBody);
                        convertedBody = "{" + _g1397._g1402 + convertedBody + _g1397._g1402 + "}";
                        string[] bodyLines = _g1397._g1409(convertedBody);
                        lambdaCount = lambdaCount + 1;
                        // Each block body is swapped for a numbered placeholder, and its lines and
                        // indent are saved under that key so the caller can expand them later; the
                        // counter keeps keys unique across calls.
                        string placeholder = "dorbevoinnerlambda" + lambdaCount;
                        lambdaBodies.Add(placeholder, bodyLines);
                        _g1397._g1437(ref line, openBrace, 1 + closeBrace - openBrace, placeholder);
                        lambdaIndents.Add(placeholder, _g1397._g1407(line));
                        replaced = true;
                    }
                    else
                        return false;
                }
                else
                {
                    int expressionEnd = line.Length - 1;
                    int parenDepth = 0;
                    // The expression body ends at the first ';' or at the ')' that closes a paren
                    // opened before the lambda, so in "f(x => x + 1)" the closing ')' of f is left
                    // out.
                    for (int position = arrowIndex + 2; position < line.Length; position++)
                    {
                        if (line[position] == ';')
                        {
                            expressionEnd = position;
                            break;
                        }
                        else if (line[position] == '(')
                            parenDepth++;
                        else if (line[position] == ')')
                        {
                            parenDepth--;

                            if (parenDepth < 0)
                            {
                                expressionEnd = position - 1;
                                break;
                            }
                        }
                    }

                    // Example: arrowIndex 5 and expressionEnd 12 give Substring(7, 6), the
                    // characters 7..12, from just after "=>" through expressionEnd.
                    string expression = line.Substring(arrowIndex + 2, expressionEnd - arrowIndex - 1);

                    int expressionIndex = _g1382._g1387(line, expression);

                    string remainder;
                    if (expressionIndex + expression.Length < line.Length)
                        remainder = line.Substring(expressionIndex + expression.Length);
                    else
                        remainder = "";

                    if (!_g1382._g1384(expression, ';'))
                        expression = expression + ";";

                    string indent = _g1397._g1408;

                    // The expression body is turned into a block on new lines after the current
                    // one; lineIndex moves with each insert so the caller resumes after them.
                    lineIndex = lineIndex + 1;
                    lines.Insert(lineIndex, indent + "{");

                    lineIndex = lineIndex + 1;
                    lines.Insert(lineIndex, indent + _g1800._g1822 + expression.TrimStart(new char[0]));

                    // When text follows the lambda, such as the closing ')' of a call, the block
                    // closes with "}" and that text goes on its own line; otherwise the block ends
                    // with "};" as the end of a statement.
                    if (remainder.Trim().Length > 0)
                    {
                        lineIndex = lineIndex + 1;
                        lines.Insert(lineIndex, indent + "}");

                        lineIndex = lineIndex + 1;
                        lines.Insert(lineIndex, indent + remainder.TrimStart(new char[0]));
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        lines.Insert(lineIndex, indent + "};");
                    }
                }

                // Parenthesized parameters become a "[&] (...)" capture list. For an expression
                // body the line is cut at the parameters, because the body now lives on the
                // inserted lines.
                if (_g1397._g1479(line, arrowIndex - 1) == ')')
                {
                    int closeParen = _g1382._g1390(line, ")", arrowIndex);
                    int openParen = _g1397._g1458(line, closeParen, _g1381.Round);

                    if (openParen > -1)
                    {
                        string parameters = _g1397._g1488(line, openParen, _g1381.Round).Trim();
                        string convertedParameters;
                        int parameterCount;
                        string unusedText = "";
                        _g1938._g1953(parameters, out convertedParameters, out parameterCount, false, false, ref unusedText, false, false, false, null, null, false, "");

                        if (hasBlockBody)
                            _g1397._g1437(ref line, openParen, 1 + arrowIndex + "=>".Length - openParen, "[&] (" + convertedParameters + ")");
                        else
                        {
                            line = line.Substring(0, openParen) + "[&] (" + convertedParameters + ")";
                            return true;
                        }
                    }
                }
                else
                {
                    // A single parameter with no parentheses takes the type from _g2165 plus a
                    // handle symbol, placed according to _g219.
                    string parameterName = _g1397._g1486(line.Substring(0, arrowIndex));
                    int parameterIndex = _g1382._g1390(line, parameterName, arrowIndex);

                    if (hasBlockBody)
                        _g1397._g1437(ref line, parameterIndex, 1 + arrowIndex + "=>".Length - parameterIndex, "[&] (" + _g1397._g1425(_g2121._g2165) + _g219("^") + parameterName + ")");
                    else
                    {
                        line = line.Substring(0, parameterIndex) + "[&] (" + _g1397._g1425(_g2121._g2165) + _g219("^") + parameterName + ")";
                        return true;
                    }
                }
            }

            return replaced;
        }

        /// <summary>
        /// Handles a lambda that ends the line; only the first "=&gt;" is converted and the text
        /// after it is dropped, so the body is expected on later lines.
        /// </summary>
        internal static bool _g255(ref string line)
        {
            if (_g1382._g1386(line, "=>"))
            {
                int arrowIndex = _g1382._g1390(line, "=>");

                if (_g1397._g1479(line, arrowIndex - 1) == ')')
                {
                    // This uses the first ')' in the line rather than the one just before the
                    // arrow.
                    int closeParen = _g1382._g1390(line, ")");
                    int openParen = _g1397._g1458(line, closeParen, _g1381.Round);

                    if (openParen > -1)
                    {
                        string parameters = _g1397._g1488(line, openParen, _g1381.Round).Trim();

                        string convertedParameters;
                        int parameterCount;
                        string unusedText = "";
                        _g1938._g1953(parameters, out convertedParameters, out parameterCount, false, false, ref unusedText, false, false, false, null, null, false, "");

                        line = line.Substring(0, openParen) + "[&] (" + convertedParameters + ")";
                        return true;
                    }
                }
                else
                {
                    string parameterName = _g1397._g1486(line.Substring(0, arrowIndex));
                    int parameterIndex = _g1382._g1390(line, parameterName, arrowIndex);
                    line = line.Substring(0, parameterIndex) + "[&] (" + _g2121._g2165 + _g219("^") + parameterName + ")";
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Private Static Methods

        private static void InitializeInstanceMemberNames()
        {
            _instanceMemberNames.Add("Activate", null);
            _instanceMemberNames.Add("Add", null);
            _instanceMemberNames.Add("AddFirst", null);
            _instanceMemberNames.Add("AddLast", null);
            _instanceMemberNames.Add("AddRange", null);
            _instanceMemberNames.Add("Append", null);
            _instanceMemberNames.Add("BackColor", null);
            _instanceMemberNames.Add("BeginUpdate", null);
            _instanceMemberNames.Add("Capacity", null);
            _instanceMemberNames.Add("Checked", null);
            _instanceMemberNames.Add("Clear", null);
            _instanceMemberNames.Add("Clone", null);
            _instanceMemberNames.Add("Close", null);
            _instanceMemberNames.Add("CompareTo", null);
            _instanceMemberNames.Add("Contains", null);
            _instanceMemberNames.Add("ContainsKey", null);
            _instanceMemberNames.Add("ContainsValue", null);
            _instanceMemberNames.Add("CopyTo", null);
            _instanceMemberNames.Add("Count", null);
            _instanceMemberNames.Add("Enabled", null);
            _instanceMemberNames.Add("EndsWith", null);
            _instanceMemberNames.Add("EndUpdate", null);
            _instanceMemberNames.Add("Equals", null);
            _instanceMemberNames.Add("Focus", null);
            _instanceMemberNames.Add("ForeColor", null);
            _instanceMemberNames.Add("FullName", null);
            _instanceMemberNames.Add("GetEnumerator", null);
            _instanceMemberNames.Add("GetHashCode", null);
            _instanceMemberNames.Add("GetLength", null);
            _instanceMemberNames.Add("GetLowerBound", null);
            _instanceMemberNames.Add("GetType", null);
            _instanceMemberNames.Add("GetTypeCode", null);
            _instanceMemberNames.Add("GetUpperBound", null);
            _instanceMemberNames.Add("Handle", null);
            _instanceMemberNames.Add("Height", null);
            _instanceMemberNames.Add("Hide", null);
            _instanceMemberNames.Add("IndexOf", null);
            _instanceMemberNames.Add("IndexOfAny", null);
            _instanceMemberNames.Add("Initialize", null);
            _instanceMemberNames.Add("Insert", null);
            _instanceMemberNames.Add("Keys", null);
            _instanceMemberNames.Add("LastIndexOf", null);
            _instanceMemberNames.Add("LastIndexOfAny", null);
            _instanceMemberNames.Add("Left", null);
            _instanceMemberNames.Add("Length", null);
            _instanceMemberNames.Add("MaxLength", null);
            _instanceMemberNames.Add("MinLength", null);
            _instanceMemberNames.Add("Name", null);
            _instanceMemberNames.Add("MemberwiseClone", null);
            _instanceMemberNames.Add("MoveNext", null);
            _instanceMemberNames.Add("Open", null);
            _instanceMemberNames.Add("Peek", null);
            _instanceMemberNames.Add("Pop", null);
            _instanceMemberNames.Add("Push", null);
            _instanceMemberNames.Add("Refresh", null);
            _instanceMemberNames.Add("Remove", null);
            _instanceMemberNames.Add("RemoveAt", null);
            _instanceMemberNames.Add("RemoveFirst", null);
            _instanceMemberNames.Add("RemoveLast", null);
            _instanceMemberNames.Add("Replace", null);
            _instanceMemberNames.Add("Reset", null);
            _instanceMemberNames.Add("Select", null);
            _instanceMemberNames.Add("SelectAll", null);
            _instanceMemberNames.Add("ShowDialog", null);
            _instanceMemberNames.Add("Split", null);
            _instanceMemberNames.Add("StartsWith", null);
            _instanceMemberNames.Add("Substring", null);
            _instanceMemberNames.Add("Tag", null);
            _instanceMemberNames.Add("Text", null);
            _instanceMemberNames.Add("ToArray", null);
            _instanceMemberNames.Add("ToLower", null);
            _instanceMemberNames.Add("Top", null);
            _instanceMemberNames.Add("ToString", null);
            _instanceMemberNames.Add("ToUpper", null);
            _instanceMemberNames.Add("Trim", null);
            _instanceMemberNames.Add("TrimEnd", null);
            _instanceMemberNames.Add("TrimStart", null);
            _instanceMemberNames.Add("Update", null);
            _instanceMemberNames.Add("Value", null);
            _instanceMemberNames.Add("Values", null);
            _instanceMemberNames.Add("Visible", null);
            _instanceMemberNames.Add("Width", null);
        }

        private static bool IsInstanceMemberName(string memberName)
        {
            return _instanceMemberNames.ContainsKey(memberName);
        }

        private static bool ContainsTopLevelArrow(string expression)
        {
            // Scans "->" occurrences from right to left, skipping any inside parentheses or
            // brackets.
            int arrowIndex = expression.Length;

            while ((arrowIndex = _g1397._g1447(expression, "->", arrowIndex - 1, false, true)) > -1)
            {
                if (!_g1397._g1471(expression, arrowIndex, _g1381.Round) && !_g1397._g1471(expression, arrowIndex, _g1381.Square))
                    return true;
            }

            return false;
        }

        private static bool IsFollowedByAssignment(string line, int dotIndex, string memberName)
        {
            if (dotIndex + 1 >= line.Length)
                return false;
            if (dotIndex + memberName.Length + 1 >= line.Length)
                return false;

            // Looks for '=' immediately after the member name, with no space in between.
            if (_g1397._g1477(line, dotIndex + memberName.Length + 1) == '=')
                return true;

            return false;
        }

        /// <summary>
        /// Wraps a literal in a std::string or std::wstring constructor when it is joined by '+',
        /// "+=" or "&lt;&lt;" on either side, so native output concatenates string objects rather
        /// than raw char arrays.
        /// </summary>
        private static bool WrapStringLiteralForConcatenation(ref string line, ref int startIndex, ref int endIndex)
        {
            if (_g353._g357(line))
                return false;

            if (_g307._g317)
            {
                if (_g256._g266 || _g256._g265)
                {
                    char nextChar;
                    if (endIndex + 1 < line.Length)
                        nextChar = _g1397._g1477(line, endIndex + 1);
                    else
                        nextChar = new char();

                    // A literal followed by '.' is left for the member-call handling in the
                    // caller.
                    if (nextChar == '.')
                        return false;

                    bool isConcatenation = false;

                    if (startIndex > 0)
                    {
                        if (_g1397._g1479(line, startIndex - 1) == '+' || _g1382._g1386(line.Substring(0, startIndex).TrimEnd(new char[0]), "+="))
                            isConcatenation = true;
                        else if (_g1382._g1386(line.Substring(0, startIndex).TrimEnd(new char[0]), "<<"))
                            isConcatenation = true;
                    }

                    if (!isConcatenation)
                    {
                        if (endIndex + 1 < line.Length)
                        {
                            if (nextChar == '+' || _g1382._g1385(line.Substring(endIndex + 1).TrimStart(new char[0]), "<<"))
                                isConcatenation = true;
                        }
                    }

                    if (isConcatenation)
                    {
                        // The closing ')' goes in first so that inserting at startIndex does not
                        // shift endIndex.
                        line = line.Insert(endIndex + 1, ")");

                        string stringType;
                        if (_g256._g266)
                            stringType = "std::string";
                        else if (_g256._g265)
                            stringType = "std::wstring";
                        else
                            stringType = "";

                        line = line.Insert(startIndex, stringType + "(");

                        // startIndex moves past the inserted "type(" so that it again points at
                        // the opening quote.
                        startIndex = startIndex + (stringType.Length + 1);
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// One statement for an initializer method, together with the preprocessor condition that
        /// was active when it was recorded.
        /// </summary>
        private class InitializerLine
        {

            #region Fields;

            internal string Text;
            internal string Condition;

            #endregion

            #region Constructors

            internal InitializerLine(string text)
            {
                Text = text;
                Condition = _g1300._g1310;
            }

            #endregion
        }

        /// <summary>
        /// A member-initializer entry. Expression is built once as "name(value)".
        /// </summary>
        private class MemberInitializer
        {

            #region Fields;

            internal string Name;
            internal string Value;
            internal string Expression;
            internal string Condition;

            #endregion

            #region Constructors

            internal MemberInitializer(string name, string value)
            {
                Name = name;
                Value = value;
                Condition = _g1300._g1310;
                Expression = Name + "(" + Value + ")";
            }

            #endregion
        }

        #endregion
    }
}

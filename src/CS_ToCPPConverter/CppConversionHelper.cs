/*
 * Rewrites lines of C#, VB or Java source into C++ text, using C++/CLI handles or, when
 * ConversionController.IsNative is set, native forms, and keeps the bookkeeping those rewrites
 * need. Most state sits in static dictionaries keyed by DeclarationScope.QualifiedTypeName.
 * Recorders such as AddFieldAssignment or RecordDisposeMethod and readers such as
 * WriteInitializerMethod or HasDisposeMethod must therefore run while the scope names the same
 * type. Reset clears that state between runs but keeps the known types and the member-name table
 * built by the static constructor. SaveResults writes the text to a .h file, or to a .h and .cpp
 * pair, after backing up existing files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Language;
using TypeOverride = Language.TypeOverride;
using ConvertCSharpToCPlusPlus;
using CSharpToCPlusPlus;
using CSToCPlusPlus;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

namespace CS_ToCPPConverter
{
    /// <summary>
    /// All members are static, so any two conversions in the same process share what is recorded
    /// here unless Reset runs between them.
    /// </summary>
    static class CppConversionHelper
    {
        /// <summary>
        /// When the tracker's current preprocessor condition mentions this symbol,
        /// AppendConditionStart and SwitchCondition write a #define for it just before the #if
        /// line, so the condition refers to a defined macro.
        /// </summary>
        internal const string TrueSymbol = "_TRUE_";
        internal const string _g180 = "^^";
        internal const string _g181 = "%%";

        #region Private Static Fields

        /// <summary>
        /// Used as a set of member names whose values are always null. ConvertMemberAccessOperators
        /// treats these names as instance members and turns their '.' into '-&gt;'. The static
        /// constructor fills it once, and Reset leaves it untouched.
        /// </summary>
        private static Dictionary<string, string> _instanceMemberNames;
        /// <summary>
        /// Set of namespace names, with null values, that StripNamespaces removes from lines.
        /// AddNamespaceToStrip only fills it while ConverterSettings.OmitNamespaces is on.
        /// </summary>
        private static Dictionary<string, string> _namespacesToStrip;
        /// <summary>
        /// Records registered through AddKnownType, with empty file and namespace parts. Reset does
        /// not clear this list. FindTypeNamespace searches it, ahead of the user types, only when
        /// asked to.
        /// </summary>
        private static List<KnownTypeRecord> _knownTypes;
        /// <summary>
        /// Records registered through AddUserType. Reset clears this list, and FindTypeNamespace
        /// searches it on every call.
        /// </summary>
        private static List<KnownTypeRecord> _userTypes;
        /// <summary>
        /// For each type, the statements that WriteInitializerMethod emits as the body of the
        /// generated initializer method. They are kept in recording order, and each carries the
        /// preprocessor condition that was active when it was recorded.
        /// </summary>
        private static Dictionary<string, List<InitializerLine>> _fieldInitializers;
        /// <summary>
        /// Set of types, with null values, whose initializer method has already been written;
        /// InitializerMethodWritten reads it.
        /// </summary>
        private static Dictionary<string, string> _classesWithInitializerMethod;
        /// <summary>
        /// For each type, the field/value entries that FieldInitializerList joins into a
        /// constructor initializer list.
        /// </summary>
        private static Dictionary<string, List<MemberInitializer>> _memberInitializers;
        /// <summary>
        /// Set of types for which RecordDisposeMethod was called. Only the presence of a key
        /// matters; the stored value is always true.
        /// </summary>
        private static Dictionary<string, bool> _flaggedClasses;
        /// <summary>
        /// Same shape, filled by RecordDisposeBoolMethod and read by HasDisposeBoolMethod, which
        /// gates the renaming in RenameDisposeCalls.
        /// </summary>
        private static Dictionary<string, bool> _disposingClasses;
        /// <summary>
        /// Same shape, filled by RecordDestructor and read by HasDestructor.
        /// </summary>
        private static Dictionary<string, bool> _markedClasses;
        /// <summary>
        /// Backing store of CurrentFileName. Reset sets it to an empty string, not to null.
        /// </summary>
        private static string _storedText;

        #endregion

        #region Internal Static Properties

        /// <summary>
        /// Returns the live list rather than a copy. Callers therefore see later AddUserType calls,
        /// and they see the entries disappear when Reset clears the list.
        /// </summary>
        internal static List<KnownTypeRecord> UserTypes
        {
            get { return _userTypes; }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Plain get/set over _storedText; nothing else in this class reads it.
        /// </summary>
        internal static string CurrentFileName
        {
            get { return _storedText; }
            set { _storedText = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per process, before the first member access. The collections are created only
        /// here. Reset clears them in place instead of replacing them, so the list handed out by
        /// UserTypes stays the same object.
        /// </summary>
        static CppConversionHelper()
        {
            _instanceMemberNames = new Dictionary<string, string>();
            _namespacesToStrip = new Dictionary<string, string>();
            _knownTypes = new List<KnownTypeRecord>();
            _userTypes = new List<KnownTypeRecord>();
            _fieldInitializers = new Dictionary<string, List<InitializerLine>>();
            _classesWithInitializerMethod = new Dictionary<string, string>();
            _memberInitializers = new Dictionary<string, List<MemberInitializer>>();
            _flaggedClasses = new Dictionary<string, bool>();
            _disposingClasses = new Dictionary<string, bool>();
            _markedClasses = new Dictionary<string, bool>();

            // This must run only once, because the table is filled with Dictionary.Add, which
            // throws on a name that is already present.
            InitializeInstanceMemberNames();
        }

        #endregion

        #region Private Static Properties

        /// <summary>
        /// Looked up by the DeclarationScope.QualifiedTypeName current at call time. Returns null,
        /// not an empty list, when nothing was recorded for that type; WriteInitializerMethod
        /// checks for that null.
        /// </summary>
        private static List<InitializerLine> CurrentFieldInitializers
        {
            get
            {
                if (_fieldInitializers.ContainsKey(DeclarationScope.QualifiedTypeName))
                    return _fieldInitializers[DeclarationScope.QualifiedTypeName];

                return null;
            }
        }

        /// <summary>
        /// Same lookup as CurrentFieldInitializers but over _memberInitializers; it is also null
        /// for a type with no entry.
        /// </summary>
        private static List<MemberInitializer> CurrentMemberInitializers
        {
            get
            {
                if (_memberInitializers.ContainsKey(DeclarationScope.QualifiedTypeName))
                    return _memberInitializers[DeclarationScope.QualifiedTypeName];

                return null;
            }
        }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Clears every per-run dictionary and list and empties the current file name. _knownTypes
        /// and _instanceMemberNames are kept, so known types added once stay searchable by
        /// FindTypeNamespace in later runs. Without a Reset between runs, dispose flags, destructor
        /// flags and initializers recorded under a qualified type name would be seen again by a
        /// later type with the same name.
        /// </summary>
        internal static void Reset()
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

        /// <summary>
        /// Runs the checks in order: arithmetic types per DataTypeExtension, then bool and wchar_t,
        /// then two fixed names, then CSharpSource.IsValueType. The first check that passes returns
        /// true. For example, 'wchar_t' returns true at the second check without consulting
        /// CSharpSource.
        /// </summary>
        internal static bool IsValueTypeName(string typeName)
        {
            if (DataTypeExtension.IsArithmeticType(typeName))
                return true;

            if (typeName == "bool" || typeName == "wchar_t")
                return true;

            if (typeName == "DorbevoTempchar" || typeName == "DorbevoTempunsignedchar")
                return true;

            if (CSharpSource.IsValueType(typeName))
                return true;

            return false;
        }

        /// <summary>
        /// Marks the type currently in scope. Calling it again for the same type changes nothing,
        /// because the ContainsKey guard keeps Add from throwing on a duplicate key. The two Record
        /// methods below follow the same pattern.
        /// </summary>
        internal static void RecordDestructor()
        {
            var currentClass = DeclarationScope.QualifiedTypeName;
            if (!_markedClasses.ContainsKey(currentClass))
                _markedClasses.Add(currentClass, true);
        }

        /// <summary>
        /// Must be called while DeclarationScope names the class that owns the Dispose method. The
        /// flag is stored under that name, and HasDisposeMethod later reads it the same way.
        /// </summary>
        internal static void RecordDisposeMethod()
        {
            var currentClass = DeclarationScope.QualifiedTypeName;
            if (!_flaggedClasses.ContainsKey(currentClass))
                _flaggedClasses.Add(currentClass, true);
        }

        /// <summary>
        /// Recording a Dispose(bool) overload here is what allows RenameDisposeCalls to rewrite the
        /// boolean Dispose calls of this class.
        /// </summary>
        internal static void RecordDisposeBoolMethod()
        {
            var currentClass = DeclarationScope.QualifiedTypeName;
            if (!_disposingClasses.ContainsKey(currentClass))
                _disposingClasses.Add(currentClass, true);
        }

        /// <summary>
        /// Answers for whatever type is in scope when read, not for the type that was in scope when
        /// the flag was set.
        /// </summary>
        internal static bool HasDisposeMethod
        {
            get { return _flaggedClasses.ContainsKey(DeclarationScope.QualifiedTypeName); }
        }

        internal static bool HasDisposeBoolMethod
        {
            get { return _disposingClasses.ContainsKey(DeclarationScope.QualifiedTypeName); }
        }

        internal static bool HasDestructor
        {
            get { return _markedClasses.ContainsKey(DeclarationScope.QualifiedTypeName); }
        }

        /// <summary>
        /// Removes definition-only keywords from a declaration line, and the placement of the space
        /// decides what matches. override, sealed and new are searched with a leading space, so
        /// such a keyword at the very start of the line is left in place. virtual and static are
        /// searched with a trailing space. For Java source, new is kept. Example: 'public override
        /// void Draw()' becomes 'public void Draw()'.
        /// </summary>
        internal static void RemoveDefinitionModifiers(ref string line)
        {
            StringFunctions.ReplaceUnqualified(ref line, " " + CSharpKeywords.Override, "", false, false, true);
            StringFunctions.ReplaceUnqualified(ref line, " " + CSharpKeywords.Sealed, "", false, false, true);

            if (CSharpSource.SourceCodeType != CodeLanguage.JavaCode)
                StringFunctions.ReplaceUnqualified(ref line, " " + CSharpKeywords.New, "", false, false, true);

            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Virtual + " ", "", false, false, true);
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Static + " ", "", false, false, true);
        }

        /// <summary>
        /// In native output the attribute text is dropped, and an AttributeForNativeOutput warning
        /// is attached to the existing output instead. Otherwise the attribute goes on a new line
        /// indented like the source line. For example, a line indented by four spaces places the
        /// attribute after a newline and four spaces.
        /// </summary>
        internal static void AppendAttribute(StringBuilder output, string line, string attributeText, string attributeTarget)
        {
            if (ConversionController.IsNative)
            {
                ConverterWarningsNotes.AddCommentToExisting(output, CodeCommentWarning.AttributeForNativeOutput);
                return;
            }

            output.Append(StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + attributeText);
        }

        internal static void WarnIfCppKeyword(string identifier)
        {
            if (CppReservedWords.IsReserved(identifier))
                ConverterWarningsNotes.AddComment(CommentKind.ToDo, identifier + " is a keyword in C++. Change the name:");
        }

        /// <summary>
        /// Rewrites uses of the base-access keyword into a C++ scope prefix. The qualifier is the
        /// base class name with dots turned into '::', or '__super' when no name is given. The
        /// indexer, '.', '-&gt;' and bare forms are replaced in that order, because each longer
        /// pattern contains the bare keyword. Replacing the bare form first would leave nothing for
        /// the others to match. If the keyword is base and the base class is 'Ns.Shape',
        /// 'base.Draw()' becomes 'Ns::Shape::Draw()' and 'base[i]' becomes 'Ns::Shape::default[i]'.
        /// </summary>
        internal static void ConvertBaseReferences(ref string line, string baseClassName)
        {
            string qualifier;
            if (baseClassName.Length > 0)
                qualifier = baseClassName.Replace(".", "::");
            else
                qualifier = "__super";

            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.BaseAccess + "[", qualifier + "::default[", true);
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.BaseAccess + ".", qualifier + "::", true);
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.BaseAccess + "->", qualifier + "::", true);
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.BaseAccess, qualifier, true);
        }

        /// <summary>
        /// Records one field's initial value for the current type. It is emitted later either as a
        /// constructor member initializer (when useMemberInitializer is set) or as a statement in
        /// the generated initializer method. Nothing is recorded when in-class initialization is
        /// allowed or when no type is in scope.
        /// </summary>
        internal static void AddFieldAssignment(string fieldName, string declaration, bool useMemberInitializer, string typeName, string typeSuffix, string arraySuffix)
        {
            if (ConverterSettings.AllowInClassInitialization)
                return;

            string currentClass = DeclarationScope.QualifiedTypeName;
            if (currentClass.Length == 0)
                return;

            // In native output, 'x = nullptr' becomes 'x = ""' for string-typed fields and 'x = 0'
            // for all others. Both the '= nullptr' and '=nullptr' spellings are handled, and the
            // rewrite applies to both recording paths below.
            if (ConversionController.IsNative)
            {
                #region Fix assignments

                if (DataTypeExtension.GetVarType(typeName) == BasicType.String)
                {
                    StringFunctions.ReplaceOutsideLiterals(ref declaration, "= nullptr", "= \"\"", false, false, true);
                    StringFunctions.ReplaceOutsideLiterals(ref declaration, "=nullptr", "= \"\"", false, false, true);
                }
                else
                {
                    StringFunctions.ReplaceOutsideLiterals(ref declaration, "= nullptr", "= 0", false, false, true);
                    StringFunctions.ReplaceOutsideLiterals(ref declaration, "=nullptr", "= 0", false, false, true);
                }
            
                #endregion
            }

            // Member-initializer path. The list for the type is created before the '=' check. A
            // declaration without '=' therefore still makes FieldAssignmentsExist true for this
            // type, while adding no entry.
            if (useMemberInitializer)
            {
                if (!_memberInitializers.ContainsKey(currentClass))
                    _memberInitializers.Add(currentClass, new List<MemberInitializer>());

                int equalsIndex = OrdinalStringExtensions.IndexOfChar(declaration, '=');
                if (equalsIndex == -1)
                    return;

                // Takes everything after the first '=' and strips trailing semicolons. For
                // example, 'count = 5;' gives the value '5' and later the expression 'count(5)'.
                // Any further '=' stays inside the value, because only the first one splits.
                string value = declaration.Substring(equalsIndex + 1).Trim().TrimEnd(new char[1] { ';' });

                _memberInitializers[currentClass].Add(new MemberInitializer(fieldName, value));
                return;
            }

            // Statement path. Each entry is emitted verbatim as one line of the initializer method
            // body, so it must end with a semicolon.
            if (!_fieldInitializers.ContainsKey(currentClass))
                _fieldInitializers.Add(currentClass, new List<InitializerLine>());

            if (!OrdinalStringExtensions.EndsWithChar(declaration, ';'))
                declaration += ";";

            #region Convert arrays

            // In native output, an array field initialized with a brace list is rewritten into a
            // local temporary array that takes the braces, plus a loop that copies each element
            // into the field.
            if (ConversionController.IsNative && arraySuffix.Length > 0)
            {
                int assignIndex = OrdinalStringExtensions.IndexOfChar(declaration, '=');

                if (assignIndex > -1 && StringFunctions.NextNonWhitespaceChar(declaration, assignIndex + 1) == '{')
                {
                    // Example: field 'data', type 'int', arraySuffix '[]' and declaration 'data =
                    // {1, 2};' yield 'int[] temp_data = {1, 2};'. Then comes a for loop bounded by
                    // sizeof(temp_data) / sizeof(temp_data[0]), with the indented body
                    // 'data[element] = temp_data[element];'.
                    string indent = StringFunctions.GetLeadingWhitespace(declaration);
                    string tempName = "temp_" + fieldName;
                    string declarationLine = indent + typeName + typeSuffix + arraySuffix + " " + tempName + " " + declaration.Substring(assignIndex);
                    string loopLine = indent + "for (int element = 0; element < sizeof(" + tempName + ") / sizeof(" + tempName + "[0]); element++)";
                    string copyLine = indent + CommonUtilities.Indentation + fieldName + "[element] = " + tempName + "[element];";

                    // The three lines are added in order, and each captures the current
                    // preprocessor condition, so they land in the same #if group.
                    _fieldInitializers[currentClass].Add(new InitializerLine(declarationLine));
                    _fieldInitializers[currentClass].Add(new InitializerLine(loopLine));
                    _fieldInitializers[currentClass].Add(new InitializerLine(copyLine));
                    return;
                } 
            }

            #endregion

            // All managed declarations, and native ones without a brace-list array initializer,
            // are stored as a single statement.
            _fieldInitializers[currentClass].Add(new InitializerLine(declaration));
        }

        /// <summary>
        /// Reports whether the statement path has recorded anything for the type in scope.
        /// </summary>
        internal static bool FieldInitializersExist
        {
            get { return _fieldInitializers.ContainsKey(DeclarationScope.QualifiedTypeName); }
        }

        /// <summary>
        /// Reports whether the member-initializer path has created a list for the type in scope.
        /// That list may be empty when the recorded declaration had no '='.
        /// </summary>
        internal static bool FieldAssignmentsExist
        {
            get { return _memberInitializers.ContainsKey(DeclarationScope.QualifiedTypeName); }
        }

        /// <summary>
        /// Assumes the current class has member initializers (FieldAssignmentsExist). Otherwise the foreach runs
        /// over null.
        /// </summary>
        internal static string FieldInitializerList
        {
            get
            {
                // Joins each recorded Expression with ', ' in recording order. For example,
                // entries count(5) and name(0) give 'count(5), name(0)'. The per-entry Condition
                // is not used here.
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

        /// <summary>
        /// Becomes true only after WriteInitializerMethod has emitted the method for the type in
        /// scope.
        /// </summary>
        internal static bool InitializerMethodWritten
        {
            get
            {
                if (_classesWithInitializerMethod.ContainsKey(DeclarationScope.QualifiedTypeName))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Emits the private initializer method for the type in scope and does nothing when no
        /// statements were recorded. The header gets a 'private:' label at the line's indent and
        /// the declaration one indent level deeper. With separateFiles, the header gets only a ';'
        /// prototype and the body goes to sourceOutput at sourceIndent, qualified by classPrefix.
        /// Otherwise the body follows the declaration inline in the header.
        /// </summary>
        internal static void WriteInitializerMethod(string line, StringBuilder headerOutput, StringBuilder sourceOutput, bool separateFiles, string classPrefix, string sourceIndent)
        {
            List<InitializerLine> initializers = CurrentFieldInitializers;
            if (initializers != null && initializers.Count > 0)
            {
                string currentClass = DeclarationScope.QualifiedTypeName;
                // Marked before writing, so InitializerMethodWritten reports true for this type
                // from now on. The guard keeps Add from throwing if the method is written again.
                if (!_classesWithInitializerMethod.ContainsKey(currentClass))
                    _classesWithInitializerMethod.Add(currentClass, null);

                string memberIndent = StringFunctions.GetLeadingWhitespace(line) + CommonUtilities.Indentation;
                string bodyIndent;
                if (separateFiles)
                    bodyIndent = sourceIndent;
                else
                    bodyIndent = memberIndent;

                headerOutput.Append(StringFunctions.NewLine + StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + CSharpKeywords.Private + ":" + StringFunctions.NewLine +
                    memberIndent + CSharpKeywords.Void + " " + CommonUtilities.InitializeInstanceFieldsMethodName + "()");

                if (separateFiles)
                {
                    headerOutput.Append(";");
                    sourceOutput.Append(StringFunctions.NewLine + StringFunctions.NewLine + bodyIndent + CSharpKeywords.Void + " " + classPrefix + CommonUtilities.InitializeInstanceFieldsMethodName + "()");
                }

                string statementIndent = bodyIndent + CommonUtilities.Indentation;

                StringBuilder target;
                if (separateFiles)
                    target = sourceOutput;
                else
                    target = headerOutput;

                target.Append(StringFunctions.NewLine + bodyIndent + "{");

                // Groups consecutive statements that share a preprocessor condition. A change of
                // condition closes the previous #if with #endif and opens a new #if when the new
                // condition is not empty. Example: the conditions '', 'DEBUG', 'DEBUG', '' produce
                // stmt1, #if DEBUG, stmt2, stmt3, #endif, stmt4. Directive lines carry no
                // indentation.
                string previousCondition = "";
                StringBuilder body = new StringBuilder();
                foreach (InitializerLine initializer in initializers)
                {
                    if (initializer.Condition != previousCondition)
                    {
                        if (previousCondition.Length > 0)
                            body.Append(StringFunctions.NewLine + "#endif");

                        if (initializer.Condition.Length > 0)
                            body.Append(StringFunctions.NewLine + "#if " + initializer.Condition);
                    }

                    previousCondition = initializer.Condition;
                    body.Append(StringFunctions.NewLine + statementIndent + initializer.Text);
                }

                // Closes the group that is still open after the last statement.
                if (previousCondition.Length > 0)
                    body.Append(StringFunctions.NewLine + "#endif");

                // The whole body, directives included, goes through ConvertFragment in one call.
                // The warning-notes state is then reset before the closing brace is written.
                string formattedBody = ConversionPasses.ConvertFragment(body.ToString());
                target.Append(StringFunctions.NewLine + formattedBody);
                ConverterWarningsNotes.ResetState();
                target.Append(StringFunctions.NewLine + bodyIndent + "}");
            }
        }

        /// <summary>
        /// Known types carry only the name, the qualified name and the value-type flag; the file
        /// and namespace arguments are passed as empty strings.
        /// </summary>
        internal static void AddKnownType(string qualifiedName, string typeName, bool isValueType)
        {
            _knownTypes.Add(new KnownTypeRecord(typeName, "", "", qualifiedName, "", isValueType));
        }

        /// <summary>
        /// Unlike AddKnownType, this also records the namespace, file name and file path. The list
        /// is cleared by Reset.
        /// </summary>
        internal static void AddUserType(string qualifiedName, string namespaceName, string typeName, string fileName, string filePath, bool isValueType)
        {
            _userTypes.Add(new KnownTypeRecord(typeName, fileName, filePath, qualifiedName, namespaceName, isValueType));
        }

        /// <summary>
        /// Builds the guard name from the file name up to its first dot, upper-cased, placed
        /// between the configured prefix and suffix. It then wraps content in #ifndef/#define ...
        /// #endif with a blank line on each side. Example: 'widget.h' gives prefix + 'WIDGET' +
        /// suffix, and 'my.types.h' stops at the first dot and gives 'MY'.
        /// </summary>
        internal static string AddHeaderGuard(string content, string fileName)
        {
            int dotIndex = OrdinalStringExtensions.IndexOfChar(fileName, '.');
            string baseName;
            if (dotIndex == -1)
                baseName = fileName;
            else
                baseName = fileName.Substring(0, dotIndex);

            string guard = ConverterSettings.IncludeGuardPrefix + baseName.ToUpper() + ConverterSettings.IncludeGuardSuffix;

            return "#ifndef " + guard + StringFunctions.NewLine +
                "#define " + guard + StringFunctions.NewLine +
                StringFunctions.NewLine +
                content + StringFunctions.NewLine +
                StringFunctions.NewLine +
                "#endif\t//#ifndef " + guard + StringFunctions.NewLine;
        }

        /// <summary>
        /// Adds '.0' to integer literals that carry an F suffix, so they read as floating-point.
        /// For example, 'x = 5F;' becomes 'x = 5.0F;'. Each digit 0-9 is tried as the character
        /// before F, and every match is judged on the number that ends at that digit.
        /// </summary>
        internal static void FixFloatLiterals(ref string line)
        {
            for (int digit = 0; digit <= 9; digit++)
            {
                string suffix = digit.ToString() + "F";
                int position = -1;

                while ((position = StringFunctions.IndexOfOutsideLiterals(line, suffix, position + 1, true, false)) > -1)
                {
                    // GetTrailingNumber takes the number ending at the digit, and start is where
                    // that number begins in the line. A number at the very start of the line
                    // (start 0) is skipped.
                    string literal = StringFunctions.GetTrailingNumber(line.Substring(0, position + 1));
                    int start = position + 1 - literal.Length;
                    if (start > 0)
                    {
                        // A number preceded by an underscore, or by a letter unless it begins with
                        // a sign, is treated as part of an identifier such as 'item5F' and left
                        // alone.
                        if (line[start - 1] != '_')
                        {
                            if (line[start] == '-' || line[start] == '+' || !StringFunctions.IsLetter(line[start - 1]))
                            {
                                // Hex literals and numbers that already contain a decimal point
                                // are left unchanged. Re-scanning after an insert therefore
                                // changes nothing more: in '5.0F' the later pass for digit 0 finds
                                // '0F', but the number ending there already has a dot.
                                bool isHex = OrdinalStringExtensions.StartsWithOrdinal(literal, "0x") || OrdinalStringExtensions.StartsWithOrdinal(literal, "0X");
                                if (!isHex && !literal.Contains("."))
                                    line = line.Insert(position + 1, ".0");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the namespace qualifier recorded for a type name and reports through found whether
        /// any record matched. When includeKnownTypes is set, known types are searched before user
        /// types, and the first matching record decides the result.
        /// </summary>
        internal static string FindTypeNamespace(string typeName, bool includeKnownTypes, out bool found)
        {
            List<KnownTypeRecord>[] typeLists;

            if (includeKnownTypes)
                typeLists = new List<KnownTypeRecord>[2] { _knownTypes, _userTypes };
            else
                typeLists = new List<KnownTypeRecord>[1] { _userTypes };


            foreach (List<KnownTypeRecord> list in typeLists)
            {
                foreach (KnownTypeRecord type in list)
                {
                    // A record matches when the name equals its TypeName exactly, or when the name
                    // ends with '::' plus that TypeName. A dotted name such as 'Ns.Widget' matches
                    // only by exact equality.
                    int matchIndex;
                    if (typeName == type.TypeName)
                        matchIndex = 0;
                    else if (!OrdinalStringExtensions.EndsWithOrdinal(typeName, "::" + type.TypeName))
                        continue;
                    else
                        matchIndex = OrdinalStringExtensions.LastIndexOfOrdinal(typeName, type.TypeName);


                    if (matchIndex > -1)
                    {
                        bool isQualified = StringFunctions.IsPrecededByMemberOperator(typeName, matchIndex);

                        // The qualifier is whatever precedes the matched type name, with trailing
                        // dots and colons removed. For example, 'Ns::Widget' against TypeName
                        // 'Widget' gives 'Ns'.
                        string qualifier;
                        if (isQualified)
                            qualifier = typeName.Substring(0, matchIndex).TrimEnd(new char[] { '.', ':' });
                        else
                            qualifier = "";

                        // A record without a qualifier matches only an unqualified use; in that
                        // case the result is an empty namespace with found set to true. A
                        // qualified use skips such a record and keeps searching.
                        if (type.Qualifier.Length == 0)
                        {
                            if (isQualified)
                                continue;

                            found = true;
                            return "";
                        }

                        // Otherwise the record's own Qualifier is returned when the written
                        // qualifier equals it exactly, or when NameMatching.CompareNames accepts
                        // the pair. For 'Ns::Widget' against a record Widget with qualifier Ns,
                        // the exact test succeeds and 'Ns' is returned.
                        if (isQualified && qualifier == type.Qualifier)
                        {
                            found = true;
                            return type.Qualifier;
                        }

                        if (NameMatching.CompareNames(qualifier, type.Qualifier))
                        {
                            found = true;
                            return type.Qualifier;
                        }
                    }
                }
            }

            // No record matched, so this returns an empty string with found set to false. Callers
            // must check found to tell this apart from a match in the global namespace.
            found = false;
            return "";
        }

        /// <summary>
        /// Qualifies the type at the start of a declaration line with the namespace of the matching
        /// user type. It leaves the line alone when it starts with void or the Array keyword, when
        /// DataTypeExtension knows the name, when no type is in scope, or when the name is not a
        /// user type.
        /// </summary>
        internal static void QualifyUserTypeDeclaration(ref string line)
        {
            if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[0]), CSharpKeywords.Void + " "))
                return;
            if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[0]), CSharpKeywords.Array + "<"))
                return;
            string typeName = StringFunctions.FirstQualifiedIdentifier(line.TrimStart(new char[0]));
            if (typeName.Length == 0)
                return;
            if (DataTypeExtension.IsKnownType(typeName))
                return;

            if (DeclarationScope.QualifiedTypeName.Length == 0)
                return;

            bool found;
            // Only user types are searched here (includeKnownTypes is false). An empty namespace
            // means the type is global, so nothing is added.
            string namespaceName = FindTypeNamespace(typeName, false, out found);

            if (!found)
                return;
            if (namespaceName.Length == 0)
                return;

            string shortName = CodeLineHelper.GetUnqualifiedName(typeName);
            if (shortName.Length == 0)
                return;

            // If the name, relative to the current namespace, already equals what was written, the
            // line is left as is. Example: with namespace 'App.Models' found and current namespace
            // 'App', a written 'Models::Item' gives the relative name 'Models::Item', so nothing
            // changes. A written 'Item' is replaced with the full 'App::Models::Item'.
            string qualifiedName = namespaceName.Replace(".", "::") + "::" + shortName;

            string currentNamespace = DeclarationScope.NamespaceName;
            if (OrdinalStringExtensions.StartsWithOrdinal(qualifiedName, currentNamespace + "::"))
                qualifiedName = qualifiedName.Substring(currentNamespace.Length + "::".Length);

            if (qualifiedName == typeName)
                return;

            StringFunctions.ReplaceUnqualified(ref line, typeName, namespaceName.Replace(".", "::") + "::" + shortName, false, false, true);
        }

        /// <summary>
        /// Returns true when an unqualified new appears before the first '=' and before the first
        /// ':' of the line, or when those characters are absent. Examples: 'Foo(new Bar())' is
        /// true. 'x = new Bar();' is false. 'Ctor() : Base(new Bar())' is false because the colon
        /// comes first.
        /// </summary>
        internal static bool ContainsNewBeforeAssignment(string line)
        {
            int newIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.New, 0, false, true);
            if (newIndex > -1)
            {
                int equalsIndex = OrdinalStringExtensions.IndexOfChar(line, '=');

                if (equalsIndex == -1 || newIndex < equalsIndex)
                {
                    int colonIndex = OrdinalStringExtensions.IndexOfChar(line, ':');

                    if (colonIndex == -1 || newIndex < colonIndex)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fixed text used for a null pointer in emitted code, for both native and managed output.
        /// </summary>
        internal static string NullPointer
        {
            get { return "nullptr"; }
        }

        /// <summary>
        /// Places the handle or pointer symbol next to the type or next to the name, depending on
        /// ConverterSettings.PointerCharAfterType. With it on, 'Object' + result + 'x' reads
        /// 'Object^ x'; otherwise it reads 'Object ^x'.
        /// </summary>
        internal static string AttachPointerSymbol(string pointerSymbol)
        {
            if (ConverterSettings.PointerCharAfterType)
                return pointerSymbol + " ";

            return " " + pointerSymbol;
        }

        /// <summary>
        /// Chooses the C++/CLI suffix for a type reference. Generic arguments are dropped first, so
        /// 'List&lt;int&gt;' is judged as 'List'. By reference, framework types and type parameters
        /// get '%' and everything else gets '^%'. By value, these get no suffix: framework types,
        /// delegate types in native output, auto, var and type parameters. Everything else gets
        /// '^'. Example: 'Widget' gives '^', or '^%' by reference.
        /// </summary>
        internal static string GetHandleSuffix(string typeName, bool byReference)
        {
            if (OrdinalStringExtensions.EndsWithChar(typeName, '>'))
            {
                int openAngle = StringFunctions.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Angle);
                if (openAngle > -1)
                    typeName = typeName.Substring(0, openAngle).TrimEnd(new char[0]);
            }

            if (byReference)
            {
                if (CSharpSource.IsFrameworkType(typeName))
                    return "%";
                if (DeclarationScope.IsTypeParameter(typeName) || ConversionPasses.IsGenericTypeParameter(typeName))
                    return "%";
                return "^%";
            }
            
            if (CSharpSource.IsFrameworkType(typeName))
                return "";
            if (ConversionController.IsNative && CSharpSource.IsDelegateType(typeName, 0))
                return "";
            if (typeName == "auto")
                return "";
            if (typeName == "var")
                return "";
            if (DeclarationScope.IsTypeParameter(typeName) || ConversionPasses.IsGenericTypeParameter(typeName))
                return "";
            return "^";
        }

        /// <summary>
        /// Returns the first access modifier found in the line, checked in a fixed order. The
        /// two-word combinations come first, so a combined modifier is not reported as just its
        /// public or private part. Returns an empty string when no modifier is found.
        /// </summary>
        internal static string GetAccessSpecifier(string line)
        {
            string modifier = CSharpKeywords.Public + " " + CSharpKeywords.Protected;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = CSharpKeywords.Private + " " + CSharpKeywords.Protected;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = CSharpKeywords.Public;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = CSharpKeywords.Private;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = CSharpKeywords.Protected;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            modifier = CSharpKeywords.Internal;
            if (StringFunctions.IndexOfUnqualified(line, modifier, 0, false, true) > -1)
                return modifier;

            return "";
        }

        /// <summary>
        /// Recognises only whole lines that, after trimming, are exactly one of six labels. A label
        /// with a space before the colon, or one followed by a comment, is not recognised.
        /// </summary>
        internal static bool IsAccessLabel(string line)
        {
            if (line.Trim() == CSharpKeywords.Public + ":")
                return true;

            if (line.Trim() == CSharpKeywords.Private + ":")
                return true;

            if (line.Trim() == CSharpKeywords.Internal + ":")
                return true;

            if (line.Trim() == CSharpKeywords.Public + " " + CSharpKeywords.Protected + ":")
                return true;

            if (line.Trim() == CSharpKeywords.Protected + ":")
                return true;

            if (line.Trim() == CSharpKeywords.Private + " " + CSharpKeywords.Protected + ":")
                return true;

            return false;
        }

        /// <summary>
        /// Puts '*' before each unqualified this that is not followed by '.' or '-'. So 'Foo(this)'
        /// becomes 'Foo(*this)', while 'this.x' and 'this-&gt;x' stay as they are. A this at the
        /// very end of the line is not changed. The index is advanced past the inserted '*' because
        /// the keyword moved one place right; without that, the next search would find the same
        /// this again and loop forever.
        /// </summary>
        internal static void DereferenceThis(ref string line)
        {
            int thisIndex = -1;
            while ((thisIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.This, thisIndex + 1, false, true)) > -1)
            {
                if (thisIndex + CSharpKeywords.This.Length < line.Length)
                {
                    if (line[thisIndex + CSharpKeywords.This.Length] != '.')
                    {
                        if (line[thisIndex + CSharpKeywords.This.Length] != '-')
                        {
                            line = line.Insert(thisIndex, "*");
                            thisIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds nested Array type text from an element type and an array specifier; VB specifiers
        /// use parentheses, the others square brackets. Generic arguments on the element type are
        /// dropped, and genericArguments is appended in their place. rank is the number of bracket
        /// groups, and a rank of 0 yields an empty string.
        /// </summary>
        internal static string BuildArrayTypeName(string elementType, string arraySpecifier, string genericArguments, string pointerSymbol)
        {
            if (OrdinalStringExtensions.EndsWithChar(elementType, '>'))
            {
                int openAngle = StringFunctions.FindOpeningBracket(elementType, elementType.Length - 1, BracketType.Angle);
                if (openAngle > -1)
                    elementType = elementType.Substring(0, openAngle).TrimEnd(new char[0]);
            }

            int rank;
            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                rank = StringFunctions.CountBracketGroups(arraySpecifier, BracketType.Round);
            else
                rank = StringFunctions.CountBracketGroups(arraySpecifier, BracketType.Square);

            if (rank == 0)
                return "";
            // With one group, its comma count gives the number of dimensions. For element 'int',
            // '[]' gives Array<int> and '[,]' gives Array<int, 2>, where Array stands for the
            // Array keyword text.
            if (rank == 1)
            {
                int dimensions;
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                    dimensions = StringFunctions.SplitOutsideNesting(arraySpecifier.Replace("(", ""), ',').Length;
                else
                    dimensions = StringFunctions.SplitOutsideNesting(arraySpecifier.Replace("[", ""), ',').Length;

                if (dimensions == 1)
                    return CSharpKeywords.Array + "<" + elementType.Replace(".", "::") + genericArguments + pointerSymbol + ">";

                return CSharpKeywords.Array + "<" + elementType.Replace(".", "::") + genericArguments + pointerSymbol + ", " + dimensions.ToString() + ">";
            }

            // Several groups (a jagged array) nest one Array per group, with the first group
            // outermost. Example: '[][,]' with element 'int' and no pointer symbol. Level 1 reads
            // the last group '[,]' and adds ', 2>'. Level 2 reads '[]' and adds '^>'. The result
            // is Array<Array<int, 2>^>.
            List<string> arraySpecifiers;
            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                arraySpecifiers = StringFunctions.GetBracketGroups(arraySpecifier, BracketType.Round);
            else
                arraySpecifiers = StringFunctions.GetBracketGroups(arraySpecifier, BracketType.Square);

            string prefix = "";
            string suffix = "";

            for (int level = 1; level <= rank; level++)
            {
                prefix = prefix + CSharpKeywords.Array + "<";

                if (level > 1)
                    suffix += "^";

                int levelDimensions;
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                    levelDimensions = StringFunctions.SplitOutsideNesting(arraySpecifiers[rank - level].Replace("(", ""), ',').Length;
                else
                    levelDimensions = StringFunctions.SplitOutsideNesting(arraySpecifiers[rank - level].Replace("[", ""), ',').Length;

                if (levelDimensions > 1)
                    suffix = suffix + ", " + levelDimensions.ToString();
                suffix += ">";
            }

            return prefix + elementType.Replace(".", "::") + genericArguments + pointerSymbol + suffix;
        }

        /// <summary>
        /// Handles each string literal in the line. A literal used in a native std::string
        /// concatenation is wrapped by WrapStringLiteralForConcatenation. A literal followed
        /// directly by '.' either loses a trailing '.ToString()' or is wrapped in a new string
        /// object, so the member call works. For example, '"abc".Length' becomes '(new
        /// String("abc")).Length' in managed output.
        /// </summary>
        internal static void ConvertStringLiterals(ref string line, ConvertStringReferences convertReferences)
        {
            int quoteIndex = -1;

            while ((quoteIndex = StringFunctions.IndexOfOutsideLiterals(line, "\"", quoteIndex + 1, false, true)) > -1)
            {
                int endQuote = StringFunctions.FindStringLiteralEnd(line, quoteIndex);

                if (!WrapStringLiteralForConcatenation(ref line, ref quoteIndex, ref endQuote))
                {
                    if (endQuote + 1 < line.Length && line[endQuote + 1] == '.')
                    {
                        if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endQuote + 1), ".ToString()"))
                        {
                            line = line.Remove(endQuote + 1, ".ToString()".Length);
                            // The search does not advance here, since the text after the literal
                            // has changed.
                            continue;
                        }

                        string literal = line.Substring(quoteIndex, 1 + endQuote - quoteIndex);

                        if (ConversionController.IsNative)
                        {
                            // Native path. The literal is first swapped for the token
                            // 'uniquetempvar', and the caller's convertReferences delegate
                            // processes the line using that token and its span. Afterwards the
                            // token is replaced by a std::wstring created from the literal.
                            StringFunctions.ReplaceRange(ref line, quoteIndex, literal.Length, "uniquetempvar");
                            int placeholderEnd = quoteIndex + "uniquetempvar".Length;
                            int placeholderStart = quoteIndex;
                            convertReferences(ref line, "uniquetempvar", ref placeholderStart, ref placeholderEnd);
                            string nativeReplacement = "(new std::wstring(" + literal + "))";
                            StringFunctions.ReplaceUnqualified(ref line, "uniquetempvar", nativeReplacement, true);
                        }
                        else
                        {
                            string managedReplacement = "(new String(" + literal + "))";
                            StringFunctions.ReplaceRange(ref line, quoteIndex, literal.Length, managedReplacement);
                        }
                    }

                    // Continues the search after this literal's closing quote.
                    quoteIndex = endQuote;
                }
            }
        }

        /// <summary>
        /// For each '.' found, decides whether it becomes '-&gt;' (instance access through a handle
        /// or pointer), '::' (type, namespace or static access) or stays '.'. The tests run in a
        /// fixed order and the first one that applies wins. Most branches replace the dot and move
        /// on to the next one.
        /// </summary>
        internal static void ConvertMemberAccessOperators(ref string line)
        {
            int dotIndex = -1;

            while ((dotIndex = StringFunctions.IndexOfOutsideLiterals(line, '.', dotIndex + 1)) > -1)
            {
                if (dotIndex != 0)
                {
                    // A dot right after '>' follows generic arguments, so 'List<int>.Empty'
                    // becomes 'List<int>::Empty'.
                    if (dotIndex > 0 && line[dotIndex - 1] == '>')
                        StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                    else
                    {
                        string qualifier = CodeLineHelper.GetLeftOperand(line, dotIndex, false).Trim();
                        if (qualifier.Length != 0)
                        {
                            // A leading parenthesized part followed by an identifier, as in the
                            // cast '(Widget)item', is dropped, so the qualifier tested is 'item'.
                            if (qualifier[0] == '(')
                            {
                                int closeIndex = StringFunctions.FindClosingBracket(qualifier, 0, BracketType.Round);
                                if (closeIndex > -1)
                                {
                                    if (closeIndex < qualifier.Length - 1)
                                    {
                                        char nextChar = StringFunctions.NextNonWhitespaceChar(qualifier, closeIndex + 1);
                                        if (StringFunctions.IsIdentifierStartChar(nextChar))
                                            qualifier = qualifier.Substring(closeIndex + 1).TrimStart(new char[0]);
                                    }
                                }
                            }

                            // Numeric qualifiers, such as the 1 in '1.5', are skipped entirely. A
                            // leading 'new ' is removed from the qualifier before the checks
                            // below.
                            if (!Dorbevo.NumericConverter.IsNumeric(qualifier))
                            {
                                if (qualifier[0] == 'n' && OrdinalStringExtensions.StartsWithOrdinal(qualifier, "new "))
                                    qualifier = qualifier.Substring("new ".Length);
                                
                                // this gets '->' and the base keyword gets '::'. The Microsoft
                                // root, System, and names starting with System::Windows also get
                                // '::', since they name namespaces.
                                if (qualifier == CSharpKeywords.This)
                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                else if (qualifier == CSharpKeywords.BaseAccess)
                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                else if (qualifier[0] == 'M' && qualifier == "Microsoft")
                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                else if (qualifier[0] == 'S' && OrdinalStringExtensions.StartsWithOrdinal(qualifier, "System") && (qualifier == "System" || OrdinalStringExtensions.StartsWithOrdinal(qualifier, "System::Windows")))
                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                else
                                {
                                    // The member analysis below runs only when the text after the
                                    // dot is an identifier that CodeLineHelper accepts as a
                                    // variable name; otherwise the dot stays.
                                    string memberText = StringFunctions.FirstIdentifier(line.Substring(dotIndex + 1));
                                    if (memberText.Length != 0 && CodeLineHelper.IsVariableName(memberText))
                                    {
                                        string memberName = StringFunctions.FirstIdentifier(memberText);
                                        string baseExpression;
                                        bool isIndexed = false;
                                        bool isCall = false;

                                        // Classifies the qualifier. One ending in ']' is an
                                        // indexed access whose base is the text before the bracket
                                        // chain. One ending in ')' is a call, unless the whole
                                        // qualifier starts with '('. Anything else is a plain
                                        // name.
                                        if (OrdinalStringExtensions.EndsWithChar(qualifier, ']'))
                                        {
                                            int openBracket = StringFunctions.FindStartOfBracketChain(qualifier, qualifier.Length - 1, BracketType.Square);
                                            baseExpression = qualifier.Substring(0, openBracket).TrimEnd(new char[0]);
                                            isIndexed = true;
                                        }
                                        else if (OrdinalStringExtensions.EndsWithChar(qualifier, ')'))
                                        {
                                            if (!OrdinalStringExtensions.StartsWithChar(qualifier, '('))
                                                isCall = true;

                                            baseExpression = qualifier;
                                        }
                                        else
                                        {
                                            baseExpression = qualifier;

                                            // A qualifier ending in '::typeid' gets '->'. A plain
                                            // name that the registries know as a namespace, class,
                                            // static class or basic type gets '::'. The exception
                                            // is a name that is also a variable, or a property
                                            // with matching arguments. If Math is registered as a
                                            // static class, 'Math.Max' becomes 'Math::Max'.
                                            if (OrdinalStringExtensions.EndsWithOrdinal(qualifier, "::typeid"))
                                            {
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                continue;
                                            }

                                            bool isTypeName = false;

                                            if (ListRemover.NamespaceMapHasName(qualifier))
                                                isTypeName = true;
                                            else if (SourceDeclarationRegistry.ClassEntryExists(qualifier))
                                                isTypeName = true;
                                            else if (CSharpSource.IsStaticClass(qualifier))
                                                isTypeName = true;
                                            else if (DataTypeExtension.GetVarType(qualifier) != default(BasicType))
                                                isTypeName = true;
                                            
                                            if (isTypeName && !SourceDeclarationRegistry.IsVariable(qualifier) && !SourceDeclarationRegistry.IsPropertyWithMatchingArguments(qualifier))
                                            {
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                                continue;
                                            }
                                        }

                                        string baseName = StringFunctions.LastIdentifier(baseExpression);
                                        string propertyType = "";
                                        string methodType = "";
                                        bool isReference = true;
                                        bool isStatic = false;
                                        string declaredType = "";
                                        bool isArray = false;
                                        string memberType = "";
                                        bool isKnownMember = false;

                                        // Asks the declaration registry about the member first as
                                        // a variable or property. If that fails, it asks about a
                                        // method, using the full call text with its argument list.
                                        // For example, 'list.Add(x)' is looked up as
                                        // 'list.Add(x)'.
                                        if (SourceDeclarationRegistry.IsVariable(qualifier + "." + memberName, out propertyType, out isReference, out isStatic, out declaredType, out isArray))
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
                                                char afterChar = StringFunctions.NextNonWhitespaceChar(line, afterIndex);

                                                if (afterChar == '(')
                                                {
                                                    int openParen = OrdinalStringExtensions.IndexOfChar(line, '(', afterIndex);
                                                    int closeParen = StringFunctions.FindClosingBracket(line, openParen, BracketType.Round);

                                                    if (closeParen > -1)
                                                        callText = memberText + line.Substring(openParen, 1 + closeParen - openParen);
                                                }
                                            }

                                            if (callText.Length == 0)
                                                callText = memberText;

                                            if (SourceDeclarationRegistry.GetMethodInfo(qualifier + "." + callText, out methodType, out isReference, out isStatic, out declaredType))
                                            {
                                                isKnownMember = true;
                                                memberType = methodType;
                                            }
                                        }

                                        // A registered member decides the result directly. A
                                        // static member gives '::'. An instance member gives '->',
                                        // unless its type is a framework type, in which case the
                                        // dot stays.
                                        if (isKnownMember)
                                        {
                                            if (isStatic)
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                            else if (!CSharpSource.IsFrameworkType(memberType))
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                        }
                                        else
                                        {
                                            string genericPart;
                                            string arrayPart;

                                            // In native output a variable's type is taken in its converted form (std::wstring,
                                            // std::vector ...), the form CSharpSource.IsFrameworkType knows as stack-allocated.
                                            if (!(ConversionController.IsNative && SourceDeclarationRegistry.GetConvertedVariableType(qualifier, out declaredType, out genericPart, out arrayPart)))
                                                DataTypeExtension.GetNameAndArrayPart(qualifier, true, out declaredType, out genericPart, out arrayPart);

                                            // For an unregistered member, the declared type of the
                                            // qualifier decides; native output prefers the
                                            // converted type. Arrays and non-framework types are
                                            // handles, so the dot becomes '->'. Value types get
                                            // '::' unless the qualifier is a registered variable,
                                            // or the member is Equals, CompareTo or ToString.
                                            if (declaredType.Length > 0)
                                            {
                                                isReference = arrayPart.Length > 0 || !CSharpSource.IsFrameworkType(declaredType);

                                                if (isArray && memberText == "Length")
                                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                else if (isReference)
                                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                else if (CSharpSource.IsValueType(declaredType) && !SourceDeclarationRegistry.IsVariable(qualifier) && memberName != "Equals" && memberName != "CompareTo" && memberName != "ToString")
                                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                            }
                                            else if (!isCall && !isIndexed && ListRemover.NamespaceMapHasName(qualifier + "." + memberName))
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
                                            else if (ConversionController.IsNative && line.Contains("::const_iterator") && (memberName == "begin" || memberName == "end")) { }
                                            else if (IsFollowedByAssignment(line, dotIndex, memberName))
                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                            else
                                            {
                                                // Reached when no declared type is known and none of
                                                // the earlier fallbacks applied. Those fallbacks
                                                // were: qualifier.member naming a namespace (giving
                                                // '::'), native const_iterator begin/end (kept), and
                                                // an '=' after the member (giving '->').
                                                if (!isIndexed)
                                                {
                                                    // A call whose function name is a sealed class, or a
                                                    // plain base name that is a delegate, gets '->'.
                                                    if (isCall)
                                                    {
                                                        int callOpenParen = StringFunctions.FindOpeningBracket(qualifier, qualifier.Length - 1, BracketType.Round);

                                                        if (callOpenParen > -1)
                                                        {
                                                            string functionName = StringFunctions.LastIdentifier(qualifier.Substring(0, callOpenParen).TrimEnd(new char[0]));
                                                            if (functionName.Length > 0 && CSharpSource.IsSealedClass(functionName))
                                                            {
                                                                StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                                continue;
                                                            }
                                                        }
                                                    }
                                                    else if (CSharpSource.IsDelegate(baseName))
                                                    {
                                                        StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                        continue;
                                                    }
                                                }

                                                // Last resort. A call ending in GetType() gets '->',
                                                // and names in _instanceMemberNames get '->', except
                                                // ToString, which keeps its dot. Otherwise a
                                                // qualifier that is not indexed, not a call, has no
                                                // top-level '->' and no ')' before the dot is taken
                                                // as a type and gets '::'. All remaining cases keep
                                                // '.'.
                                                if (isCall && StringFunctions.EndsWithText(qualifier, "GetType()", false, !(CSharpSource.SourceCodeType == CodeLanguage.VBCode)))
                                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                else if (IsInstanceMemberName(memberName))
                                                {
                                                    if (memberName != "ToString")
                                                        StringFunctions.ReplaceRange(ref line, dotIndex, 1, "->");
                                                }
                                                else if (memberName != "HasValue" && !isIndexed && !isCall && !ContainsTopLevelArrow(qualifier) && line[dotIndex - 1] != ')')
                                                    StringFunctions.ReplaceRange(ref line, dotIndex, 1, "::");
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

        internal static void BuildMemberInitializerList(ref string constructorLine, List<string> lines, int startIndex, int endIndex, out string initializerList)
        {
            initializerList = "";

            if (ConversionController.IsNative)
            {
                List<string> memberNames = SourceDeclarationRegistry.InitializableFieldNames;

                foreach (string memberName in memberNames)
                {
                    int lineIndex;
                    if (CodeLineHelper.FindLine(lines, memberName + " = ", startIndex, endIndex - startIndex, false, true, out lineIndex) || CodeLineHelper.FindLine(lines, "this." + memberName + " = ", startIndex, endIndex - startIndex, false, true, out lineIndex))
                    {
                        if (initializerList.Length > 0)
                            initializerList = initializerList + ", ";

                        string assignment = lines[lineIndex].Trim();
                        assignment = ConversionPasses.ConvertFragment(assignment);

                        string comment;
                        CodeLineHelper.SplitComment(ref assignment, out comment);
                        int equalsIndex = OrdinalStringExtensions.IndexOfChar(assignment, '=');
                        // The value is everything after the first '=', with trailing semicolons
                        // and spaces removed. For example, 'ok = a == b;' gives 'ok(a == b)'.
                        string value = assignment.Substring(equalsIndex + 1).TrimStart(new char[0]);
                        string initializer = memberName + "(" + value.TrimEnd(new char[2] { ';', ' ' }) + ")";

                        initializerList = initializerList + initializer;

                        if (comment.Length > 0)
                            initializerList = initializerList + "/* " + comment.Trim() + " */";

                        // The source line is replaced by 'ignore', so the assignment is not also
                        // emitted as a body statement.
                        lines[lineIndex] = "ignore";
                    }
                }
            }
        }

        /// <summary>
        /// Writes conversion results to disk. Empty results only produce a notice: through
        /// _g20._g28 when _g20._g26 is set, otherwise in a message box. In header/source mode the
        /// source is converted again with the chosen header name. The written files then come from
        /// that second conversion rather than from results.
        /// </summary>
        internal static void SaveResults(string fileName, string source, string results, bool singleFile)
        {
            bool writeHeaderAndSource = !singleFile;

            if (results.Trim().Length == 0)
            {
                if (_g20._g26)
                {
                    _g20._g28("There are no conversion results to save at this time");
                    return;
                }
                MessageBox.Show(_g20._g36, "There are no conversion results to save at this time", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (fileName.Length == 0)
            {
                // Asked only when no file name was passed; cancelling returns without writing
                // anything. The dialog appends .h when the user omits an extension and prompts
                // before overwriting.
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

                if (HistoryManager.LastSnippetFolder.Length > 0 && Directory.Exists(HistoryManager.LastSnippetFolder))
                    dialog.InitialDirectory = HistoryManager.LastSnippetFolder;

                if (dialog.ShowDialog(_g20._g36) == DialogResult.OK)
                    fileName = dialog.FileName;
                else
                    return;
            }

            // Backups never overwrite each other. 'out.h' is moved to 'out.h.bak', or, if that
            // exists, to the first free name among 'out.h.bak1', 'out.h.bak2' and so on.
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

            // Remembers the folder, so the next save dialog opens there.
            HistoryManager.LastSnippetFolder = Path.GetDirectoryName(fileName);

            string headerText = "";
            string sourceText = "";
            if (writeHeaderAndSource)
            {
                string headerName = FileHelper.GetLastPathPart(fileName);

                // ConversionSupport.ResetAll runs first; the conversion then produces header and
                // source text separately.
                ConversionSupport.ResetAll();
                ConversionPasses.ConvertSource(source, false, headerName, "", true, out headerText, out sourceText);

                // Tagged comment blocks in the source text are converted only when a header was
                // produced and a comment tag is configured.
                if (headerText.Length > 0 && OptionsManager.CommentTag.Length > 0)
                    sourceText = CommonUtilities.ConvertTaggedCommentBlocks(sourceText, OptionsManager.CommentTag, ConversionPasses.ConvertToHeader);
            }

            // Single-file mode writes results trimmed, with each '\n' replaced by
            // StringFunctions.NewLine.
            string outputText;
            if (writeHeaderAndSource)
                outputText = headerText;
            else
                outputText = results.Trim().Replace('\n'.ToString(), StringFunctions.NewLine);

            // The UTF-8 byte order mark is written only when OptionsManager.IncludeUTF8BOM is set.
            FileHelper.WriteFile(fileName, outputText, new UTF8Encoding(OptionsManager.IncludeUTF8BOM));

            if (writeHeaderAndSource)
            {
                // The .cpp name drops the last two characters of the header name, so 'out.h'
                // becomes 'out.cpp'. The same backup scheme then applies to it.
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

                FileHelper.WriteFile(sourceFileName, sourceText, new UTF8Encoding(OptionsManager.IncludeUTF8BOM));
            }

            // When _g20._g26 is set, completion is reported on the console and the application
            // exits after saving.
            if (_g20._g26)
            {
                Console.WriteLine(ConverterWarningsNotes.Done);
                Application.Exit();
            }
        }

        /// <summary>
        /// Converts one type reference to C++ text. Generic arguments are converted, except after
        /// the Array keyword, dynamic_cast and safe_cast, whose arguments stay as written. The name
        /// is mapped by CSharpSource.GetFrameworkTypeName, then dots are turned into '::' and a
        /// handle suffix is added.
        /// </summary>
        internal static string ConvertTypeReference(string typeText)
        {
            typeText = typeText.Trim();

            string typeName;
            string genericArguments;
            string arraySpecifier;
            CodeLineHelper.SplitAngleTypeParameters(typeText, out typeName, out genericArguments, out arraySpecifier);

            string convertedArguments;
            bool isGeneric;
            if (genericArguments.Length > 0)
            {
                isGeneric = true;
                if (typeName != CSharpKeywords.Array && typeName != "dynamic_cast" && typeName != "safe_cast")
                    convertedArguments = CSharpSource.ConvertTypeArguments(genericArguments);
                else
                    convertedArguments = genericArguments;
            }
            else
            {
                isGeneric = false;
                convertedArguments = "";
            }

            string convertedType = CSharpSource.GetFrameworkTypeName(typeName);
            // Array types are built by BuildArrayTypeName, with the element's own handle suffix,
            // and the whole array then takes '^'. For example, 'Widget[]' gives Array<Widget^>^
            // when Widget maps to itself and is not a framework type.
            if (arraySpecifier.Length > 0)
            {
                string pointerSymbol = GetHandleSuffix(convertedType, false);
                return BuildArrayTypeName(convertedType, arraySpecifier, convertedArguments, pointerSymbol) + "^";
            }

            // A name already ending in '^' is used as is. Generic names get '^', except native
            // std:: types, which are value types. Other names get GetHandleSuffix's choice.
            if (OrdinalStringExtensions.EndsWithChar(convertedType, '^'))
                return convertedType.Replace(".", "::");
            else if (isGeneric)
            {
                if (ConversionController.IsNative && OrdinalStringExtensions.StartsWithOrdinal(convertedType, "std::"))
                    return convertedType.Replace(".", "::") + convertedArguments;
                else
                    return convertedType.Replace(".", "::") + convertedArguments + "^";
            }
            else
                return convertedType.Replace(".", "::") + GetHandleSuffix(convertedType, false);
        }

        internal static string GetRelativeFolder(string filePath, string rootFolder)
        {
            string folder = FileHelper.RemoveLastPathPart(filePath);
            if (folder.Length > rootFolder.Length)
            {
                string relativeFolder = folder.Substring(rootFolder.Length);
                return relativeFolder.TrimStart(new char[1] { '\\' }).Replace("\\", "/") + "/";
            }
            return "";
        }

        /// <summary>
        /// CLI output is checked first, so it gets DisposeObject even for Java source. Otherwise
        /// Java gets dispose and every other language gets Dispose.
        /// </summary>
        internal static string DisposeMethodName
        {
            get 
            {
                if (ConversionController.IsCLI) 
                    return "DisposeObject";

                if(CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
                    return "dispose";

                return "Dispose"; 
            }
        }

        /// <summary>
        /// Detects a line that ends in a Dispose call with a boolean argument. The recognised
        /// endings are: for VB, 'Dispose(True)' or 'Dispose(False)'; for Java, 'dispose(true);' or
        /// 'dispose(false);'; for any language, 'Dispose(true);' or 'Dispose(false);'. Any text
        /// after the call, such as a trailing comment, prevents recognition.
        /// </summary>
        internal static void RenameDisposeCalls(ref string line)
        {
            bool isDisposeCall = false;

            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
            {
                if (StringFunctions.EndsWithText(line, "Dispose(True)", false, false) || StringFunctions.EndsWithText(line, "Dispose(False)", false, false))
                    isDisposeCall = true;
            }

            if (!isDisposeCall && CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
            {
                if (StringFunctions.EndsWithText(line, "dispose(true);", false, true) || StringFunctions.EndsWithText(line, "dispose(false);", false, true))
                    isDisposeCall = true;
            }

            if (!isDisposeCall)
            {
                if (StringFunctions.EndsWithText(line, "Dispose(true);", false, true) || StringFunctions.EndsWithText(line, "Dispose(false);", false, true))
                    isDisposeCall = true;
            }
            
            // A Dispose(bool) call is renamed only in classes flagged by RecordDisposeBoolMethod.
            if (isDisposeCall && HasDisposeBoolMethod)
            {
                if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
                {
                    StringFunctions.ReplaceUnqualified(ref line, "dispose", DisposeMethodName);
                    StringFunctions.ReplaceUnqualified(ref line, "this.dispose", "this->" + DisposeMethodName);
                    return;
                }

                // The plain name is replaced first, and 'this.Dispose' then gets '->'. When
                // DisposeMethodName is plain Dispose, the first replacement leaves the text as it
                // was.
                StringFunctions.ReplaceUnqualified(ref line, "Dispose", DisposeMethodName);
                StringFunctions.ReplaceUnqualified(ref line, "this.Dispose", "this->" + DisposeMethodName);
            }
        }

        /// <summary>
        /// Comments out a line that calls the base class Dispose, attaches a
        /// NoCallToBaseClassDispose warning and returns true. Java lines are checked for
        /// super.dispose( and all others for base.Dispose(. Other lines are left unchanged and
        /// false is returned.
        /// </summary>
        internal static bool CommentOutBaseDispose(ref string line)
        {
            if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
            {
                int superIndex = StringFunctions.IndexOfOutsideLiterals(line, "super.dispose(", 0, false, true);
                if (superIndex > -1)
                {
                    ConverterWarningsNotes.AddComment(CodeCommentWarning.NoCallToBaseClassDispose);
                    line = CodeLineHelper.CommentOut(line);
                    return true;
                }
            }
            else
            {
                int baseIndex = StringFunctions.IndexOfOutsideLiterals(line, "base.Dispose(", 0, false, true);
                if (baseIndex > -1)
                {
                    ConverterWarningsNotes.AddComment(CodeCommentWarning.NoCallToBaseClassDispose);
                    line = CodeLineHelper.CommentOut(line);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the access modifier on a member line into a C++ access label written to output,
        /// and removes the modifier from the line. depth is measured from the class level;
        /// baseDepth is 1 for nested types and 0 otherwise.
        /// </summary>
        internal static void WriteAccessLabel(ref string line, bool isNested, bool suppressFirstLevel, bool suppressSecondLevel, bool skipAccessLabel, int depth, bool keepPreviousAccess, bool forceAccessLabel, StringBuilder output, ref string lastAccess)
        {
            string accessModifier = GetAccessSpecifier(line);
            if (accessModifier.Length > 0)
            {
                bool writeLabel;

                int baseDepth;
                if (isNested)
                    baseDepth = 1;
                else
                    baseDepth = 0;

                // At or above baseDepth the label is written unless suppressFirstLevel is set. One
                // level deeper, it is written unless suppressSecondLevel is set. Deeper levels
                // always get it. When no label is decided here, the modifier also stays in the
                // line.
                if (depth <= baseDepth)
                    writeLabel = !suppressFirstLevel;
                else if (depth == baseDepth + 1)
                    writeLabel = !suppressSecondLevel;
                else
                    writeLabel = true;

                if (writeLabel)
                {
                    string label;
                    if (ConversionController.IsNative)
                        label = FrameworkConversionMethods.GetNonConflictingAccessSpecifier(accessModifier);
                    else
                        label = accessModifier;

                    // A label is emitted only when it differs from lastAccess, unless
                    // suppressFirstLevel, keepPreviousAccess or forceAccessLabel require one.
                    // Example: lastAccess 'public' and line '    public int x;' emit nothing, and
                    // the line becomes '    int x;'. With skipAccessLabel the modifier is still
                    // removed, but no label is written.
                    if (!skipAccessLabel)
                    {
                        if (suppressFirstLevel || label != lastAccess || keepPreviousAccess || forceAccessLabel)
                        {
                            // Under suppressFirstLevel, lastAccess is cleared, so the next member
                            // writes its label again. Under keepPreviousAccess it is left
                            // unchanged.
                            if (suppressFirstLevel)
                                lastAccess = "";
                            else if (!keepPreviousAccess)
                                lastAccess = label;

                            // The label sits one indentation unit to the left of the member when
                            // the line is indented at least that much.
                            string indent = StringFunctions.GetLeadingWhitespace(line);
                            if (indent.Length >= CommonUtilities.Indentation.Length)
                                indent = indent.Substring(CommonUtilities.Indentation.Length);

                            output.Append(StringFunctions.NewLine + indent + label + ":");
                        }
                    }

                    StringFunctions.ReplaceOutsideLiterals(ref line, accessModifier + " ", "", false, false, true);
                }
            }
        }

        /// <summary>
        /// Acts only when indentPrefix is not empty. It strips the prefix from the start of the
        /// line, then prepends indentation for indentLevel + extraLevel, unless indentLevel is 0 or
        /// namespaces are omitted. Example: with a prefix of four spaces, level 1 and extra 1, a
        /// line loses four spaces and gains GetIndent(2).
        /// </summary>
        internal static void AdjustIndentation(ref string line, string indentPrefix, int indentLevel, int extraLevel)
        {
            if (indentPrefix.Length > 0)
            {
                if (OrdinalStringExtensions.StartsWithOrdinal(line, indentPrefix))
                    line = line.Substring(indentPrefix.Length);

                if (indentLevel > 0 && !ConverterSettings.OmitNamespaces)
                    line = StringFunctions.GetIndent(indentLevel + extraLevel) + line;
            }
        }

        /// <summary>
        /// Returns the names of the current class's members for which IsStatic is false and IsReadOnly is
        /// true. It returns an empty list when the class has none.
        /// </summary>
        internal static List<string> GetInitializableFields(Dictionary<string, List<VariableDeclarationRecord>> membersByClass)
        {
            List<string> names = new List<string>();

            if (membersByClass.Count > 0)
            {
                string currentClass = DeclarationScope.QualifiedTypeName;

                if (membersByClass.ContainsKey(currentClass))
                {
                    List<VariableDeclarationRecord> members = membersByClass[currentClass];
                    // Keeps declaration order; members are selected by their isStatic and
                    // IsReadOnly flags only.
                    for (int index = 0; index < members.Count; index++)
                    {
                        if (!members[index].isStatic && members[index].IsReadOnly)
                            names.Add(members[index].name);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// Rewrites a delegate creation into C++ syntax that passes a function address. For C#, the
        /// method is the single argument of 'new D(M)' when D matches delegateType by full or
        /// unqualified name, or else the leading name of a bare expression. For VB, the target
        /// after addressof is used. Any other shape, a C# name that is neither an anonymous method
        /// nor a class method, or any other language leaves the expression unchanged.
        /// </summary>
        internal static string ConvertDelegateCreation(string expression, string delegateType, string genericArguments)
        {
            genericArguments = CSharpSource.ConvertTypeArguments(genericArguments);

            // EventHandler is spelled System::EventHandler, both in the result and inside the
            // expression.
            if (delegateType == "EventHandler")
            {
                delegateType = "System::EventHandler";
                StringFunctions.ReplaceUnqualified(ref expression, "eventhandler", "System::EventHandler", false, false, false);
            }

            string trimmed = expression.Trim();
            string methodName;
            if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
            {
                if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpKeywords.New + " "))
                {
                    int afterNewIndex = CSharpKeywords.New.Length + 1;
                    string createdType = StringFunctions.FirstQualifiedIdentifier(expression.Substring(afterNewIndex));

                    if (createdType == delegateType || CodeLineHelper.GetUnqualifiedName(createdType) == CodeLineHelper.GetUnqualifiedName(delegateType))
                    {
                        int openParen = OrdinalStringExtensions.IndexOfChar(expression, '(', 0);

                        string arguments = StringFunctions.GetBracketContents(expression, openParen, BracketType.Round).Trim();

                        if (arguments.Length > 0 && StringFunctions.SplitOutsideNesting(arguments, ',').Length == 1)
                            methodName = arguments;
                        else
                            methodName = "";
                    }
                    else
                        methodName = "";
                }
                else
                    methodName = StringFunctions.FirstQualifiedIdentifier(expression);

                // Static methods, and code outside any type, get just '&Method'. Instance methods
                // get this plus '&Class::Name', using the innermost type. Example: inside Form1,
                // with instance method OnClick, 'new EventHandler(OnClick)' gives the New keyword
                // text followed by ' System::EventHandler(this, &Form1::OnClick)'.
                if (methodName.Length > 0 && (OrdinalStringExtensions.StartsWithOrdinal(methodName, "AnonymousMethod") || SourceDeclarationRegistry.IsClassMethod(methodName)))
                {
                    string className = DeclarationScope.GetInnermostTypeName();
                    if (className.Length == 0 || SourceDeclarationRegistry.IsStaticMethod(methodName))
                        return CSharpKeywords.New + " " + delegateType + genericArguments + "(&" + methodName + ")";
                    else
                    {
                        string shortName = StringFunctions.LastIdentifier(methodName);
                        return CSharpKeywords.New + " " + delegateType + genericArguments + "(" + CSharpKeywords.This + ", &" + className + "::" + shortName + ")";
                    }
                }
            }
            else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
            {
                bool isDelegateCreation = false;
                if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpKeywords.New + " "))
                {
                    int typeStart = CSharpKeywords.New.Length + 1;
                    string newType = StringFunctions.FirstQualifiedIdentifier(expression.Substring(typeStart));

                    if (newType == delegateType || CodeLineHelper.GetUnqualifiedName(newType) == CodeLineHelper.GetUnqualifiedName(delegateType))
                    {
                        if (StringFunctions.StartsWithText(trimmed, CSharpKeywords.New + " " + newType + genericArguments + "(addressof ", false, false))
                            isDelegateCreation = true;
                    }
                }

                if (isDelegateCreation || StringFunctions.StartsWithText(trimmed, "addressof ", false, false))
                {
                    int addressOfIndex = StringFunctions.IndexOfOutsideLiterals(expression, "addressof", 0, false, false);
                    string target = StringFunctions.FirstQualifiedIdentifier(expression.Substring(addressOfIndex + "addressof".Length));
                    string currentClass = DeclarationScope.GetInnermostTypeName();

                    // Instance targets are qualified with the innermost type: 'this.Foo' and a
                    // bare 'Foo' both become 'Class::Foo'. A name that already contains '.' or
                    // '::' is used as written. Static targets, and code outside a type, get only
                    // '&target'.
                    if (currentClass.Length > 0 && !SourceDeclarationRegistry.IsStaticMethod(target))
                    {
                        string qualifiedTarget;
                        if (OrdinalStringExtensions.StartsWithOrdinal(target, CSharpKeywords.This + "."))
                            qualifiedTarget = currentClass + "::" + target.Substring(CSharpKeywords.This.Length + ".".Length);
                        else if (OrdinalStringExtensions.IndexOfChar(target, '.') == -1 && OrdinalStringExtensions.IndexOfOrdinal(target, "::") == -1)
                            qualifiedTarget = currentClass + "::" + target;
                        else
                            qualifiedTarget = target;

                        return CSharpKeywords.New + " " + delegateType.Replace(".", "::") + genericArguments + "(" + CSharpKeywords.This + ", &" + qualifiedTarget + ")";
                    }
                    else
                        return CSharpKeywords.New + " " + delegateType.Replace(".", "::") + genericArguments + "(&" + target + ")";
                }
            }

            return expression;
        }

        /// <summary>
        /// Returns true when the line mentions any of the listed framework type names unqualified,
        /// or mentions Environment::Exit or Math. Convert counts only when the line also contains
        /// 'Convert::To'.
        /// </summary>
        internal static bool ReferencesSystemTypes(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, "DateTime", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Decimal", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "String", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Object", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Char", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Byte", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "SByte", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Int64", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "UInt16", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "UInt32", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "UInt64", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Array", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Convert", 0, false, true) > -1 && line.Contains("Convert::To"))
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Environment::Exit", 0, false, true) > -1)
                return true;
            if (StringFunctions.IndexOfUnqualified(line, "Math", 0, false, true) > -1)
                return true;
            return false;
        }

        /// <summary>
        /// Managed output only, and only once: an existing 'using namespace System;' anywhere in
        /// content prevents a second one. When content already starts with a using line, the new
        /// line goes directly above it; otherwise a blank line separates it from the rest.
        /// </summary>
        internal static void AddUsingNamespaceSystem(ref string content)
        {
            if (!ConversionController.IsNative)
            {
                if (!content.Contains("using namespace System;"))
                {
                    if (OrdinalStringExtensions.StartsWithOrdinal(content.TrimStart(new char[0]), "using "))
                        content = "using namespace System;" + StringFunctions.NewLine + content;
                    else
                        content = "using namespace System;" + StringFunctions.NewLine + StringFunctions.NewLine + content;
                }
            }
        }

        /// <summary>
        /// Managed output only: prefixes each listed framework type name with System::, one pass
        /// per name in the order listed. Native output returns before any change.
        /// </summary>
        internal static void QualifySystemTypes(ref string line)
        {
            if (ConversionController.IsNative)
                return;

            StringFunctions.ReplaceUnqualified(ref line, "Byte", "System::Byte", true);
            StringFunctions.ReplaceUnqualified(ref line, "SByte", "System::SByte", true);
            StringFunctions.ReplaceUnqualified(ref line, "Single", "System::Single", true);
            StringFunctions.ReplaceUnqualified(ref line, "Double", "System::Double", true);
            StringFunctions.ReplaceUnqualified(ref line, "String", "System::String", true);
            StringFunctions.ReplaceUnqualified(ref line, "Decimal", "System::Decimal", true);
            StringFunctions.ReplaceUnqualified(ref line, "Object", "System::Object", true);
            StringFunctions.ReplaceUnqualified(ref line, "Char", "System::Char", true);
            StringFunctions.ReplaceUnqualified(ref line, "Int32", "System::Int32", true);
            StringFunctions.ReplaceUnqualified(ref line, "Int64", "System::Int64", true);
            StringFunctions.ReplaceUnqualified(ref line, "Int16", "System::Int16", true);
            StringFunctions.ReplaceUnqualified(ref line, "UInt32", "System::UInt32", true);
            StringFunctions.ReplaceUnqualified(ref line, "UInt64", "System::UInt64", true);
            StringFunctions.ReplaceUnqualified(ref line, "UInt16", "System::UInt16", true);
        }

        /// <summary>
        /// Wraps an object creation in parentheses when a member is accessed directly on it. For
        /// example, 'new Foo().Bar()' becomes '(new Foo()).Bar()', and 'new
        /// List&lt;int&gt;().Count' is handled the same way through its generic argument list. The
        /// scan of the whole line ends at the first creation that reaches the end of the line or
        /// has unbalanced brackets.
        /// </summary>
        internal static void ParenthesizeNewExpressions(ref string line)
        {
            int newIndex = -1;

            while ((newIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.New, newIndex + 1, false, true)) > -1)
            {
                int afterNew = newIndex + CSharpKeywords.New.Length;
                if (afterNew == line.Length)
                    return;

                string typeName = StringFunctions.FirstQualifiedIdentifier(line.Substring(afterNew));

                if (typeName.Length == 0)
                    continue;

                int typeIndex = OrdinalStringExtensions.IndexOfOrdinal(line, typeName, afterNew);
                int typeEnd = typeIndex + typeName.Length;
                if (typeEnd == line.Length)
                    return;

                int openParen = -1;
                if (StringFunctions.NextNonWhitespaceChar(line, typeEnd) == '<')
                {
                    int openAngle = OrdinalStringExtensions.IndexOfChar(line, '<', typeEnd);
                    int closeAngle = StringFunctions.FindGenericClose(line, openAngle);

                    if (closeAngle == -1)
                        return;
                    if (closeAngle == line.Length - 1)
                        return;

                    if (StringFunctions.NextNonWhitespaceChar(line, closeAngle + 1) == '(')
                        openParen = OrdinalStringExtensions.IndexOfChar(line, '(', closeAngle + 1);
                }
                else if (StringFunctions.NextNonWhitespaceChar(line, typeEnd) == '(')
                    openParen = OrdinalStringExtensions.IndexOfChar(line, '(', typeEnd);

                if (openParen > -1)
                {
                    int closeParen = StringFunctions.FindClosingBracket(line, openParen, BracketType.Round);

                    if (closeParen == -1)
                        return;
                    if (closeParen == line.Length - 1)
                        return;

                    // The ')' goes in first, so closeParen is still correct when it is used;
                    // inserting '(' first would shift it by one. newIndex is then advanced past
                    // the inserted '('. Only a '.' directly after ')' triggers the wrap.
                    if (line[closeParen + 1] == '.')
                    {
                        line = line.Insert(closeParen + 1, ")");
                        line = line.Insert(newIndex, "(");
                        newIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// When ConverterSettings.MoveNestedTypesToBeginningOfClass is set, moves nested class,
        /// struct, enum and interface blocks that appear after some other member up to the start of
        /// the class body. Scanning starts after classIndex, tracks braces, skips blank and comment
        /// lines, and stops at the brace that closes the class. Nested types seen before any other
        /// member stay where they are, and their bodies are skipped.
        /// </summary>
        internal static void MoveNestedTypesToClassStart(List<string> lines, int classIndex)
        {
            if (!ConverterSettings.MoveNestedTypesToBeginningOfClass)
                return;

            bool foundOtherMember = false;
            int movedCount = 0;
            int braceDepth = 0;

            for (int index = classIndex + 1; index < lines.Count; index++)
            {
                string trimmed = lines[index].Trim();
                if (trimmed.Length == 0)
                    continue;
                if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
                    continue;

                string comment;
                CodeLineHelper.SplitComment(ref trimmed, out comment);
                if (trimmed == "{")
                    braceDepth++;
                else if (BlockLineHelper.IsClosingCurlyBracketLine(trimmed))
                {
                    braceDepth--;
                    // A braceDepth of 0 or below means the class's own closing brace has been
                    // reached, so the scan ends there.
                    if (braceDepth <= 0)
                        return;
                }
                else
                {
                    int blockStart;
                    if (BlockLineHelper.HasOpenCurlyBracket(trimmed, lines, index, out blockStart))
                    {
                        bool isTypeDeclaration = CSharpConverter.IsClassDeclaration(trimmed) || CSharpConverter.IsStructureDeclaration(trimmed) || CSharpConverter.IsEnumDeclaration(trimmed) || CSharpConverter.IsInterfaceDeclaration(trimmed);

                        if (isTypeDeclaration)
                        {
                            int blockEnd = BlockLineHelper.FindBlockEnd(lines, blockStart);

                            // An unterminated nested block stops the whole move.
                            if (blockEnd == -1)
                                return;

                            // Lines are moved one by one to position classIndex + 1 + movedCount +
                            // inserted, so moved blocks keep their source order at the top.
                            // Removing a line and inserting it earlier leaves the block's next
                            // line at moveIndex + 1, so the loop still walks the block in order.
                            if (foundOtherMember)
                            {
                                int inserted = 0;
                                for (int moveIndex = index; moveIndex <= blockEnd; moveIndex++)
                                {
                                    string movedLine = lines[moveIndex];
                                    lines.RemoveAt(moveIndex);
                                    lines.Insert(classIndex + movedCount + inserted + 1, movedLine);
                                    inserted++;
                                }

                                // A blank line directly after the moved block moves with it.
                                if (blockEnd + 1 < lines.Count)
                                {
                                    if (lines[blockEnd + 1].Trim().Length == 0)
                                    {
                                        lines.RemoveAt(blockEnd + 1);
                                        lines.Insert(classIndex + movedCount + inserted + 1, "");
                                        inserted++;
                                    }
                                }

                                // All moved lines now sit earlier, so the line that followed the
                                // block keeps its old index: blockEnd + 1, or blockEnd + 2 if a
                                // blank line moved. Setting index to index + inserted - 1 makes
                                // the loop resume exactly there.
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
                            // Any other braced member, such as a method or property, records that
                            // a non-type member has been seen, and its body is skipped. A line
                            // without a brace block, such as a field, counts the same way.
                            foundOtherMember = true;

                            int memberEnd = BlockLineHelper.FindBlockEnd(lines, blockStart);
                            if (memberEnd > -1)
                                index = memberEnd;
                        }
                    }
                    else
                        foundOtherMember = true;
                }
            }
        }

        /// <summary>
        /// Adds a note only for renames caused by a clash with a user-defined type; any other
        /// reason returns without a note.
        /// </summary>
        internal static void AddRenameNote(string name, bool isParameter, RenameReason renameReason)
        {
            RenameReason reason = renameReason;
            if (reason != RenameReason.SameNameAsUserType)
                return;

            if (isParameter)
                ConverterWarningsNotes.AddComment(CommentKind.Note, "The parameter " + name + " was renamed since it is named the same as a user-defined type:");
            else
                ConverterWarningsNotes.AddComment(CommentKind.Note, "The variable " + name + " was renamed since it is named the same as a user-defined type:");
        }

        /// <summary>
        /// Reads the two flags of the first TypeOverrides entry whose name equals typeName, or, for
        /// a dotted override name, that NameMatching.CompareNames accepts. requiresFirst is false
        /// when suppressed. Otherwise it is true for the first flag or forced, or for defaultValue
        /// when allowDefault is set. requiresSecond ignores suppressed and allowDefault: it is true
        /// for the second flag or forced, and defaultValue otherwise. Example: no override, forced
        /// false, defaultValue true and allowDefault false give requiresFirst false and
        /// requiresSecond true.
        /// </summary>
        internal static void CheckTypeUsage(string typeName, bool forced, bool defaultValue, bool suppressed, bool allowDefault, out bool requiresFirst, out bool requiresSecond)
        {
            requiresFirst = false;
            bool firstFlag = false;
            bool secondFlag = false;

            foreach (TypeOverride typeInfo in TypeOverrides.Overrides)
            {
                if (typeInfo.TypeName == typeName || (OrdinalStringExtensions.IndexOfChar(typeInfo.TypeName, '.') > -1 && NameMatching.CompareNames(typeName, typeInfo.TypeName)))
                {
                    firstFlag = typeInfo.ConstNonRefParameters;
                    secondFlag = typeInfo.AlwaysReferenceParameters;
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

        /// <summary>
        /// Prepares an out-of-class member definition. It drops static, turns the Literal keyword
        /// into the Const keyword, and qualifies memberName with DeclarationScope.TypeName in '::'
        /// form. It then removes the first access modifier. className is only tested for emptiness;
        /// when it is empty, MissingClassName is used instead. Example with TypeName 'Ns.Widget':
        /// 'public static int count = 0;' becomes 'int Ns::Widget::count = 0;'.
        /// </summary>
        internal static void QualifyMemberDefinition(ref string line, string memberName, string className)
        {
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Static + " ", "", false, false, true);
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Literal + " ", CSharpKeywords.Const + " ", false, false, true);

            string qualifiedClass;
            if (className.Length > 0)
            {
                qualifiedClass = DeclarationScope.TypeName;
                StringFunctions.ReplaceUnqualified(ref line, memberName, qualifiedClass.Replace(".", "::") + "::" + memberName);
            }
            else
                StringFunctions.ReplaceUnqualified(ref line, memberName, MissingClassName + "::" + memberName);

            string modifier = GetAccessSpecifier(line);

            if (modifier.Length > 0)
                StringFunctions.ReplaceUnqualified(ref line, modifier + " ", "", false, false, true);
        }

        /// <summary>
        /// Qualifier text that QualifyMemberDefinition writes when className is empty.
        /// </summary>
        internal static string MissingClassName
        {
            get { return "<missing_class_definition>"; }
        }

        /// <summary>
        /// Records a namespace for StripNamespaces only while ConverterSettings.OmitNamespaces is
        /// on; repeated names are ignored.
        /// </summary>
        internal static void AddNamespaceToStrip(string namespaceName)
        {
            if (ConverterSettings.OmitNamespaces && !_namespacesToStrip.ContainsKey(namespaceName))
                _namespacesToStrip.Add(namespaceName, null);
        }

        /// <summary>
        /// Removes every recorded namespace prefix, in both '::' and dotted form. For example,
        /// 'App.Models' removes 'App::Models::' and 'App.Models.', so 'App::Models::Item' reads
        /// 'Item'.
        /// </summary>
        internal static void StripNamespaces(ref string line)
        {
            if (!ConverterSettings.OmitNamespaces)
                return;

            foreach (string namespaceName in _namespacesToStrip.Keys)
            {
                StringFunctions.ReplaceUnqualified(ref line, namespaceName.Replace(".", "::") + "::", "", true);
                StringFunctions.ReplaceUnqualified(ref line, namespaceName + ".", "", true);
            }
        }

        /// <summary>
        /// Opens an #if for the tracker's current condition, preceded by a #define of TrueSymbol
        /// when the condition mentions it. AppendConditionEnd closes the group by reading the
        /// tracker again. The condition must therefore stay the same between the two calls, or the
        /// #endif is missing or unmatched.
        /// </summary>
        internal static void AppendConditionStart(StringBuilder output)
        {
            string condition = PreprocessorConditionTracker.CurrentCondition;
            if (condition.Length > 0)
            {
                if (StringFunctions.IndexOfUnqualified(condition, TrueSymbol, 0, false, true) > -1)
                    output.Append(StringFunctions.NewLine + "#define " + TrueSymbol);
                output.Append(StringFunctions.NewLine + "#if " + condition);
            }
        }

        internal static void AppendConditionEnd(StringBuilder output)
        {
            if (PreprocessorConditionTracker.CurrentCondition.Length > 0)
                output.Append(StringFunctions.NewLine + "#endif");
        }

        /// <summary>
        /// Moves output from the open #if group, if any, to the tracker's current condition.
        /// currentCondition is the caller's record of which group is open, and it is updated to the
        /// new condition. An empty new condition leaves no group open. The #define line uses the
        /// same text as TrueSymbol.
        /// </summary>
        internal static void SwitchCondition(ref string currentCondition, StringBuilder output)
        {
            if (currentCondition.Length > 0)
                output.Append(StringFunctions.NewLine + "#endif");

            currentCondition = PreprocessorConditionTracker.CurrentCondition;
            if (currentCondition.Length > 0)
            {
                if (StringFunctions.IndexOfUnqualified(currentCondition, TrueSymbol, 0, false, true) > -1)
                    output.Append(StringFunctions.NewLine + "#define _TRUE_");
                output.Append(StringFunctions.NewLine + "#if " + currentCondition);
            }
        }

        /// <summary>
        /// Ends the caller's group. When the tracker now reports a different condition, the group
        /// is closed and, if that condition is not empty, a new #if is opened for it. When the
        /// condition is unchanged, nothing is written. currentCondition is cleared in either case
        /// whenever a group was open.
        /// </summary>
        internal static void EndCondition(ref string currentCondition, StringBuilder output)
        {
            if (currentCondition.Length > 0)
            {
                string condition = PreprocessorConditionTracker.CurrentCondition;

                if (condition != currentCondition)
                {
                    output.Append(StringFunctions.NewLine + "#endif");
                    if (condition.Length > 0)
                        output.Append(StringFunctions.NewLine + "#if " + condition);
                }

                currentCondition = "";
            }
        }

        /// <summary>
        /// Converts lambdas in the middle of a line; lines ending in '=&gt;' are left for
        /// ConvertTrailingLambda. A block body on the same line is converted and stored in
        /// lambdaBodies under a numbered name, with its indent in lambdaIndents. It is replaced in
        /// the line by that name, and the search continues. An expression body moves to new lines
        /// inserted after lineIndex, and the method returns once the parameters are rewritten. An
        /// unbalanced block body returns false.
        /// </summary>
        internal static bool ConvertInlineLambdas(ref string line, List<string> lines, ref int lineIndex, ref int lambdaCount, Dictionary<string, string[]> lambdaBodies, Dictionary<string, string> lambdaIndents)
        {
            if (OrdinalStringExtensions.EndsWithOrdinal(line, "=>"))
                return false;

            bool replaced = false;
            int arrowIndex = -1;

            while ((arrowIndex = StringFunctions.IndexOfOutsideLiterals(line, "=>", arrowIndex + 1, false, true)) > -1)
            {
                bool hasBlockBody = false;

                if (StringFunctions.NextNonWhitespaceChar(line, arrowIndex + "=>".Length) == '{')
                {
                    int openBrace = OrdinalStringExtensions.IndexOfChar(line, '{', arrowIndex);
                    int closeBrace = StringFunctions.FindClosingBracket(line, openBrace, BracketType.Curly);

                    if (closeBrace > -1)
                    {
                        hasBlockBody = true;
                        string body = StringFunctions.GetBracketContents(line, openBrace, BracketType.Curly).Trim();
                        int convertedCount;
                        // The body goes through _g353._g355 and then
                        // ConversionPasses.ConvertFragment. lambdaCount is shared with the caller,
                        // so each name is a fixed prefix plus the next count. It must keep
                        // increasing, because lambdaBodies.Add throws on a repeated name.
                        string convertedBody = _g353._g355(body, out convertedCount, true, false, false, "");
                        convertedBody = ConversionPasses.ConvertFragment(convertedBody);
                        convertedBody = "{" + StringFunctions.NewLine + convertedBody + StringFunctions.NewLine + "}";
                        string[] bodyLines = StringFunctions.SplitLines(convertedBody);
                        lambdaCount = lambdaCount + 1;
                        string placeholder = "dorbevoinnerlambda" + lambdaCount;
                        lambdaBodies.Add(placeholder, bodyLines);
                        StringFunctions.ReplaceRange(ref line, openBrace, 1 + closeBrace - openBrace, placeholder);
                        lambdaIndents.Add(placeholder, StringFunctions.GetLeadingWhitespace(line));
                        replaced = true;
                    }
                    else
                        return false;
                }
                else
                {
                    // The expression ends at the first ';', or just before a ')' that closes a
                    // bracket opened before the lambda, or at the end of the line. Example:
                    // 'list.ForEach(x => Print(x));' gives the expression ' Print(x)' and the
                    // remainder ');'.
                    int expressionEnd = line.Length - 1;
                    int parenDepth = 0;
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

                    string expression = line.Substring(arrowIndex + 2, expressionEnd - arrowIndex - 1);

                    // The remainder is taken after the first occurrence of the expression text in
                    // the line.
                    int expressionIndex = OrdinalStringExtensions.IndexOfOrdinal(line, expression);

                    string remainder;
                    if (expressionIndex + expression.Length < line.Length)
                        remainder = line.Substring(expressionIndex + expression.Length);
                    else
                        remainder = "";

                    if (!OrdinalStringExtensions.EndsWithChar(expression, ';'))
                        expression = expression + ";";

                    // Indentation comes from StringFunctions.SavedText, not from this line. For
                    // the example, the inserted lines are '{', then 'Print(x);' one level in, then
                    // '}' and ');'. With no remainder, a single '};' closes the body instead.
                    // lineIndex ends on the last inserted line.
                    string indent = StringFunctions.SavedText;

                    lineIndex = lineIndex + 1;
                    lines.Insert(lineIndex, indent + "{");

                    lineIndex = lineIndex + 1;
                    lines.Insert(lineIndex, indent + CommonUtilities.Indentation + expression.TrimStart(new char[0]));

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

                // A parenthesized parameter list is converted by
                // DeclarationConverter.ConvertParameterList and placed in a capture-all header
                // '[&] (...)'. For a block body, the header replaces the span from '(' through
                // '=>' in place. For an expression body, the line is cut after the header, because
                // the body already sits on the inserted lines.
                if (StringFunctions.PreviousNonWhitespaceChar(line, arrowIndex - 1) == ')')
                {
                    int closeParen = OrdinalStringExtensions.LastIndexOfOrdinal(line, ")", arrowIndex);
                    int openParen = StringFunctions.FindOpeningBracket(line, closeParen, BracketType.Round);

                    if (openParen > -1)
                    {
                        string parameters = StringFunctions.GetBracketContents(line, openParen, BracketType.Round).Trim();
                        string convertedParameters;
                        int parameterCount;
                        string unusedText = "";
                        DeclarationConverter.ConvertParameterList(parameters, out convertedParameters, out parameterCount, false, false, ref unusedText, false, false, false, null, null, false, "");

                        if (hasBlockBody)
                            StringFunctions.ReplaceRange(ref line, openParen, 1 + arrowIndex + "=>".Length - openParen, "[&] (" + convertedParameters + ")");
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
                    // handle symbol, placed according to AttachPointerSymbol.
                    string parameterName = StringFunctions.LastQualifiedIdentifier(line.Substring(0, arrowIndex));
                    // Continuing the example, parameter 'x' with PointerCharAfterType on turns the
                    // line into 'list.ForEach([&] (Object^ x)', provided the Object keyword
                    // capitalizes to 'Object'.
                    int parameterIndex = OrdinalStringExtensions.LastIndexOfOrdinal(line, parameterName, arrowIndex);

                    if (hasBlockBody)
                        StringFunctions.ReplaceRange(ref line, parameterIndex, 1 + arrowIndex + "=>".Length - parameterIndex, "[&] (" + StringFunctions.CapitalizeFirst(CSharpKeywords.Object) + AttachPointerSymbol("^") + parameterName + ")");
                    else
                    {
                        line = line.Substring(0, parameterIndex) + "[&] (" + StringFunctions.CapitalizeFirst(CSharpKeywords.Object) + AttachPointerSymbol("^") + parameterName + ")";
                        return true;
                    }
                }
            }

            return replaced;
        }

        /// <summary>
        /// Handles a line ending in '=&gt;' whose body follows on later lines. The parameters and
        /// arrow are replaced by a '[&amp;] (...)' header. Parenthesized lists are converted by
        /// ConvertParameterList, and a single name gets the Object keyword plus
        /// AttachPointerSymbol("^"). Here the keyword is used without CapitalizeFirst. Returns
        /// false when the line does not end in '=&gt;' or when the opening bracket of the list is
        /// not found.
        /// </summary>
        internal static bool ConvertTrailingLambda(ref string line)
        {
            if (OrdinalStringExtensions.EndsWithOrdinal(line, "=>"))
            {
                int arrowIndex = OrdinalStringExtensions.LastIndexOfOrdinal(line, "=>");

                if (StringFunctions.PreviousNonWhitespaceChar(line, arrowIndex - 1) == ')')
                {
                    int closeParen = OrdinalStringExtensions.LastIndexOfOrdinal(line, ")");
                    int openParen = StringFunctions.FindOpeningBracket(line, closeParen, BracketType.Round);

                    if (openParen > -1)
                    {
                        string parameters = StringFunctions.GetBracketContents(line, openParen, BracketType.Round).Trim();

                        string convertedParameters;
                        int parameterCount;
                        string unusedText = "";
                        DeclarationConverter.ConvertParameterList(parameters, out convertedParameters, out parameterCount, false, false, ref unusedText, false, false, false, null, null, false, "");

                        line = line.Substring(0, openParen) + "[&] (" + convertedParameters + ")";
                        return true;
                    }
                }
                else
                {
                    string parameterName = StringFunctions.LastQualifiedIdentifier(line.Substring(0, arrowIndex));
                    int parameterIndex = OrdinalStringExtensions.LastIndexOfOrdinal(line, parameterName, arrowIndex);
                    line = line.Substring(0, parameterIndex) + "[&] (" + CSharpKeywords.Object + AttachPointerSymbol("^") + parameterName + ")";
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Fills the names that ConvertMemberAccessOperators treats as instance members when
        /// nothing else identifies the qualifier. Each name must appear only once, since
        /// Dictionary.Add throws on a duplicate.
        /// </summary>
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

        /// <summary>
        /// Exact, case-sensitive match through the dictionary's default string comparer, so 'count'
        /// does not match 'Count'.
        /// </summary>
        private static bool IsInstanceMemberName(string memberName)
        {
            return _instanceMemberNames.ContainsKey(memberName);
        }

        /// <summary>
        /// Scans the '-&gt;' occurrences from the end of the expression backwards and returns true
        /// at the first one that is inside neither round nor square brackets. Examples: 'a-&gt;b'
        /// gives true; 'f(a-&gt;b)' and 'v[p-&gt;i]' give false.
        /// </summary>
        private static bool ContainsTopLevelArrow(string expression)
        {
            int arrowIndex = expression.Length;

            while ((arrowIndex = StringFunctions.LastIndexOfOutsideLiterals(expression, "->", arrowIndex - 1, false, true)) > -1)
            {
                if (!StringFunctions.IsInsideBrackets(expression, arrowIndex, BracketType.Round) && !StringFunctions.IsInsideBrackets(expression, arrowIndex, BracketType.Square))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the first non-space character after the member name is '=', as in 'p.x
        /// = 1' for member 'x'. Returns false when the member name reaches the end of the line.
        /// </summary>
        private static bool IsFollowedByAssignment(string line, int dotIndex, string memberName)
        {
            if (dotIndex + 1 >= line.Length)
                return false;
            if (dotIndex + memberName.Length + 1 >= line.Length)
                return false;

            if (StringFunctions.NextNonWhitespaceChar(line, dotIndex + memberName.Length + 1) == '=')
                return true;

            return false;
        }

        /// <summary>
        /// Used for native output with std::string or std::wstring selected. It wraps a literal
        /// that takes part in concatenation in that string type, so 'a + "x"' becomes 'a +
        /// std::string("x")'. A literal counts as concatenation when '+', '+=' or '&lt;&lt;' comes
        /// before it, or '+' or '&lt;&lt;' comes after it. Returns false without changes for
        /// managed output, when _g353.ContainsVerbatimMarker is true for the line, or when '.'
        /// follows the literal.
        /// </summary>
        private static bool WrapStringLiteralForConcatenation(ref string line, ref int startIndex, ref int endIndex)
        {
            if (_g353.ContainsVerbatimMarker(line))
                return false;

            if (ConversionController.IsNative)
            {
                if (ConverterSettings.UseStdStringForNative || ConverterSettings.UseWStringForNative)
                {
                    char nextChar;
                    if (endIndex + 1 < line.Length)
                        nextChar = StringFunctions.NextNonWhitespaceChar(line, endIndex + 1);
                    else
                        nextChar = new char();

                    if (nextChar == '.')
                        return false;

                    bool isConcatenation = false;

                    if (startIndex > 0)
                    {
                        if (StringFunctions.PreviousNonWhitespaceChar(line, startIndex - 1) == '+' || OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, startIndex).TrimEnd(new char[0]), "+="))
                            isConcatenation = true;
                        else if (OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, startIndex).TrimEnd(new char[0]), "<<"))
                            isConcatenation = true;
                    }

                    if (!isConcatenation)
                    {
                        if (endIndex + 1 < line.Length)
                        {
                            if (nextChar == '+' || OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex + 1).TrimStart(new char[0]), "<<"))
                                isConcatenation = true;
                        }
                    }

                    // The ')' is inserted after the literal before the type name goes in front, so
                    // endIndex still points at the closing quote when it is used. startIndex is
                    // then moved forward by the inserted prefix, so it points at the opening quote
                    // again for the caller. std::string wins when both settings are on.
                    if (isConcatenation)
                    {
                        line = line.Insert(endIndex + 1, ")");

                        string stringType;
                        if (ConverterSettings.UseStdStringForNative)
                            stringType = "std::string";
                        else if (ConverterSettings.UseWStringForNative)
                            stringType = "std::wstring";
                        else
                            stringType = "";

                        line = line.Insert(startIndex, stringType + "(");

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
        /// One statement of the generated initializer method. The constructor captures
        /// PreprocessorConditionTracker.CurrentCondition, so each instance must be created while
        /// the tracker holds the condition in force for that field.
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
                Condition = PreprocessorConditionTracker.CurrentCondition;
            }

            #endregion
        }

        /// <summary>
        /// One constructor initializer entry. Expression is fixed at construction as Name(Value);
        /// for example, 'count' and '5' give 'count(5)'. The captured Condition is stored, but
        /// FieldInitializerList does not read it.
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
                Condition = PreprocessorConditionTracker.CurrentCondition;
                Expression = Name + "(" + Value + ")";
            }

            #endregion
        }

        #endregion
    }
}

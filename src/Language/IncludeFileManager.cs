/*
 * Collects, for each converted file, the #include lines and forward declarations that the C++
 * output needs, then renders them as text for the header and source files. Three lists hold header
 * includes, source includes and forward declarations. included_types holds unqualified names that
 * are written as Name.h, and referenced_types_by_file holds, under
 * CppConversionHelper.CurrentFileName, names that were referenced but not yet included.
 * AddReferencedType and AddIncludedType fill the name tables, CollectIncludes scans converted code
 * against the known user types to fill the lists, and GetHeaderIncludes, GetSourceIncludes and
 * ForwardDeclarations read everything back.
 */
using cs2cpp;
using Language;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CS_ToCPPConverter;
using CSToCPlusPlus;

namespace Language
{
    static class IncludeFileManager
    {
        /// <summary>
        /// All state here is static and shared. The lists keep insertion order, which becomes the
        /// order of the emitted lines.
        /// </summary>
        private static List<string> header_include_list = new List<string>(), source_include_list = new List<string>(), forward_declaration_list = new List<string>();
        /// <summary>
        /// The inner dictionary values are always null, so each inner dictionary acts as a set of
        /// unqualified type names for one file.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> referenced_types_by_file = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Also used as a set of unqualified names; every value is null.
        /// </summary>
        private static Dictionary<string, string> included_types = new Dictionary<string, string>();
        #region Internal Methods
        /// <summary>
        /// referenced_types_by_file is not cleared here, so its entries persist across calls until
        /// ClearReferencedTypes runs.
        /// </summary>
        internal static void ClearFileIncludes()
        {
            header_include_list.Clear();
            source_include_list.Clear();
            forward_declaration_list.Clear();
            included_types.Clear();
        }

        internal static void ClearReferencedTypes()
        {
            referenced_types_by_file.Clear();
        }

        /// <summary>
        /// Does nothing unless AddIncludesForAddedTypes is on. It skips framework types, types in
        /// the source declaration registry, names already included and names already recorded for
        /// the current file. It also skips reserved words, system type names, var, and static
        /// classes from the Visual Basic type table. A name that passes every check is recorded
        /// under the current file, and that file's table is created on first use. The earlier
        /// ContainsKey checks keep Dictionary.Add from throwing on a duplicate.
        /// </summary>
        internal static void AddReferencedType(string type_name)
        {
            if (ConverterSettings.AddIncludesForAddedTypes)
            {
                if (CSharpSource.IsFrameworkType(type_name))
                    return;
                if (SourceDeclarationRegistry.ClassEntryExists(type_name))
                    return;
                string name_to_look_for = CodeLineHelper.GetUnqualifiedName(type_name);
                if (name_to_look_for.Length > 0)
                {
                    if (!included_types.ContainsKey(name_to_look_for))
                    {
                        if (!referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName)
                            || !referenced_types_by_file[CppConversionHelper.CurrentFileName].ContainsKey(name_to_look_for))
                        {
                            if (!CppReservedWords.IsReserved(name_to_look_for)
                                && DataTypeExtension.GetSystemTypeName(type_name).Length == 0
                                && type_name != "var"
                                && !LibraryTypeTables.VisualBasicTypes.IsStaticClass(type_name.Replace("::", ".")))
                            {
                                if (!referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName))
                                    referenced_types_by_file.Add(CppConversionHelper.CurrentFileName, new Dictionary<string, string>());
                                referenced_types_by_file[CppConversionHelper.CurrentFileName].Add(name_to_look_for, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a name from referenced to included. It is first removed from the current file's
        /// referenced set, then added to included_types unless already present or excluded by the
        /// reserved-word, system-type and static-class checks. The removal happens even when those
        /// later checks exclude the name. Registry types and names starting with the temp prefix,
        /// unknown:: or std:: are ignored.
        /// </summary>
        internal static void AddIncludedType(string type_name)
        {
            if (ConverterSettings.AddIncludesForAddedTypes)
            {
                if (SourceDeclarationRegistry.ClassEntryExists(type_name))
                    return;
                if (OrdinalStringExtensions.StartsWithOrdinal(type_name, "DorbevoTemp") || OrdinalStringExtensions.StartsWithOrdinal(type_name, "unknown::") || OrdinalStringExtensions.StartsWithOrdinal(type_name, "std::"))
                    return;
                string name_to_look_for = CodeLineHelper.GetUnqualifiedName(type_name);
                if (name_to_look_for.Length > 0)
                {
                    if (referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName)
                        && referenced_types_by_file[CppConversionHelper.CurrentFileName].ContainsKey(name_to_look_for))
                        referenced_types_by_file[CppConversionHelper.CurrentFileName].Remove(name_to_look_for);
                    if (!included_types.ContainsKey(name_to_look_for)
                        && !CppReservedWords.IsReserved(name_to_look_for)
                        && DataTypeExtension.GetSystemTypeName(type_name).Length == 0
                        && !LibraryTypeTables.VisualBasicTypes.IsStaticClass(type_name.Replace("::", ".")))
                        included_types.Add(name_to_look_for, null);
                }
            }
        }

        /// <summary>
        /// For each user type not in excluded_types, decides whether an #include may be written and
        /// then examines only the first occurrence of the type name outside literals. The type
        /// counts as used when the qualifier before that occurrence matches its own qualifier. A
        /// type with no qualifier counts only when its occurrence is not preceded by a member
        /// operator.
        /// </summary>
        internal static void CollectIncludes(string code, string header_file_name, bool separate_header, bool include_in_source, bool no_includes, List<string> excluded_types)
        {
            bool write_include_in_cs_file;
            int i1, iFound, wb_first_char;
	        bool bUse;
	        string sFoundInstanceQualifier;
	        bool bHasChar;

	        foreach (KnownTypeRecord type in CppConversionHelper.UserTypes)
	        {
                if (!excluded_types.Contains(type.QualifiedName))
                {
                    // An include is never written for a type without a header file, one already in
                    // the header list, or one whose header is this file's own header. no_includes
                    // suppresses include writing but the scan still runs, so forward declarations
                    // can still be collected.
                    if (no_includes)
                        write_include_in_cs_file = false;
                    else
                        if (type.HeaderFileName.Length == 0 || header_include_list.Contains(type.IncludePath + type.HeaderFileName) || type.HeaderFileName == header_file_name)
                            write_include_in_cs_file = false;
                        else
                            write_include_in_cs_file = true;
		
                    // A result of -1 means the name does not occur, and the type contributes
                    // nothing.
                    i1 = StringFunctions.IndexOfOutsideLiterals(code, type.TypeName, 0, false, true);
                    if (i1 > -1)
                    {
                        // iFound is the position of the member operator, and the identifier chain
                        // before it is the qualifier compared below.
                        bool foundType = StringFunctions.IsPrecededByMemberOperator(code, i1, out iFound);
                        if (foundType)
                            sFoundInstanceQualifier = StringFunctions.LastQualifiedIdentifier(code.Substring(0, iFound));
                        else
                            sFoundInstanceQualifier = "";
                        bool writeInstance = false;
                        if (type.Qualifier.Length == 0)
                        {
                            if (foundType)
                                continue;
                            else
                                writeInstance = true;
                        }
                        else if (foundType && sFoundInstanceQualifier == type.Qualifier)
                            writeInstance = true;
                        else if (NameMatching.CompareNames(sFoundInstanceQualifier, type.Qualifier))
                            writeInstance = true;

                        if (writeInstance)
                        {
                            // For a reference type with text after its name, the next
                            // non-whitespace character decides pointer use: * or ^ counts, as in
                            // "Widget *w". Otherwise the IsInsideBrackets check with
                            // BracketType.Angle decides. Value types, and a name that ends the
                            // code, are never treated as used by pointer.
                            if (i1 + type.TypeName.Length < code.Length && !type.IsValueType)
                            {
                                wb_first_char = StringFunctions.NextNonWhitespaceChar(code, i1 + type.TypeName.Length);
                                if (wb_first_char == '*' || wb_first_char == '^')
                                    bUse = true;
                                else
                                    bUse = StringFunctions.IsInsideBrackets(code, i1, BracketType.Angle);
                                bHasChar = bUse;
                            }
                            else
                                bHasChar = false;
                            // bHasChar is passed on as used_by_pointer.
                            AddInclude(separate_header, include_in_source, type, code, bHasChar,
                                write_include_in_cs_file);
                        }
		            }
                }
	        }
        }

        /// <summary>
        /// Without a separate header, or with forward class declarations off, the include goes to
        /// the source list when include_in_source is set and to the header list otherwise. With
        /// both on and include_in_source set, only a source include is added. In the remaining case
        /// a forward declaration is built: a reference type used by pointer gets a source include
        /// plus that declaration, and any other use gets the full header include.
        /// </summary>
        private static void AddInclude(bool separate_header, bool include_in_source, KnownTypeRecord type,
            string code, bool used_by_pointer, bool write_include)
        {
            if (separate_header)
            {
                if (ConverterSettings.UseForwardClassDeclarations)
                {
                    if (include_in_source)
                    {
                        if (write_include)
                            AddSourceInclude(type);
                    }
                    else
                    {
                        string forward_declaration = "";
                        // A managed target declares its classes as ref classes and its interfaces
                        // as interface classes, and a forward declaration must match that. A
                        // delegate has no forward declaration there, so its header is included.
                        string class_keyword = ConversionController.IsNative ? "class " : (SourceDeclarationRegistry.IsInterface(type.TypeName) ? "interface class " : "ref class ");
                        if (!ConversionController.IsNative && CodeDetails.IsDelegate(type.TypeName, 0))
                            used_by_pointer = false;
                        // Value types get no forward declaration, so forward_declaration stays
                        // empty and they always take the header-include branch below.
                        if (!type.IsValueType)
                        {
                            if (type.NamespaceName.Length == 0)
                                forward_declaration = class_keyword + type.TypeName + ";";
                            else
                            {
                                // We need a forward declare with namespace designations pushed out.
                                forward_declaration = "";
                                // When namespaces are omitted, the declaration is a single line
                                // with no namespace wrapping.
                                if (ConverterSettings.OmitNamespaces)
                                    forward_declaration = class_keyword + type.TypeName + ";" + StringFunctions.NewLine;
                                else
                                {
                                    // Namespaces are opened one per level with growing
                                    // indentation, the declaration sits one level deeper than the
                                    // innermost namespace, and the braces close in reverse order.
                                    // Example for NamespaceName "A.B" and TypeName Widget on a
                                    // native target: "namespace A", "{", then an indented
                                    // "namespace B" and "{", then "class Widget;" at two indents,
                                    // then the two closing braces.
                                    string[] namespace_names = type.NamespaceName.Split('.');
                                    for (int i2 = 0; i2 < namespace_names.Length; i2++)
                                    {
                                        string tab;
                                        if (i2 != 0)
                                            tab = StringFunctions.Repeat(i2, CommonUtilities.Indentation);
                                        else
                                            tab = "";
                                        forward_declaration += tab + "namespace " + namespace_names[i2].Trim() + StringFunctions.NewLine;
                                        forward_declaration += tab + "{" + StringFunctions.NewLine;
                                    }
                                    forward_declaration += StringFunctions.Repeat(namespace_names.Length, CommonUtilities.Indentation) + class_keyword + type.TypeName + ";" + StringFunctions.NewLine;
                                    for (int i3 = namespace_names.Length - 1; i3 >= 0; i3--)
                                    {
                                        string tab;
                                        if (i3 != 0)
                                            tab = StringFunctions.Repeat(i3, CommonUtilities.Indentation);
                                        else
                                            tab = "";
                                        forward_declaration += tab + "}" + StringFunctions.NewLine;
                                    }
                                }
                            }
                        }

                        if (used_by_pointer && !type.IsValueType)
                        {
                            if (write_include)
                                AddSourceInclude(type);
                            // The whole declaration text is the duplicate key, so the same
                            // declaration is stored at most once until the list is cleared.
                            if (forward_declaration.Length > 0
                                && !forward_declaration_list.Contains(forward_declaration))
                                forward_declaration_list.Add(forward_declaration);
                        }
                        else
                        {
                            if (write_include)
                                AddHeaderInclude(type, forward_declaration);
                        }
                    }
                }
                else
                {
                    if (write_include)
                    {
                        if (include_in_source)
                            AddSourceInclude(type);
                        else
                            AddHeaderInclude(type, "");
                    }
                }
            }
            else
            {
                if (write_include)
                {
                    if (include_in_source)
                        AddSourceInclude(type);
                    else
                        AddHeaderInclude(type, "");
                }
            }
        }

        /// <summary>
        /// The include path is IncludePath plus HeaderFileName, and duplicates are found by exact
        /// string comparison.
        /// </summary>
        private static void AddSourceInclude(KnownTypeRecord type)
        {
            string include = type.IncludePath + type.HeaderFileName;
            if (!source_include_list.Contains(include))
                source_include_list.Add(include);
        }

        /// <summary>
        /// A header include replaces the source include and the forward declaration for the same
        /// type, so a type that needs the full header is not also listed in those two lists at that
        /// point.
        /// </summary>
        private static void AddHeaderInclude(KnownTypeRecord type, string forward_declaration)
        {
            string include = type.IncludePath + type.HeaderFileName;
            if (source_include_list.Contains(include))
                source_include_list.Remove(include);
            if (!type.IsValueType && forward_declaration.Length > 0 && forward_declaration_list.Contains(forward_declaration))
                forward_declaration_list.Remove(forward_declaration);
            if (!header_include_list.Contains(include))
                header_include_list.Add(include);
        }

        /// <summary>
        /// Builds the header's include block in a fixed order. The math define comes first, because
        /// it must precede any include of cmath to take effect. Next come the collected header
        /// includes, with paths made relative to include_root, then Name.h for each included type.
        /// Standard library and Boost headers follow only for a native target.
        /// </summary>
        internal static string GetHeaderIncludes(bool no_includes, string include_root, bool uses_string, bool uses_map, bool uses_unordered_map, bool uses_vector, bool uses_list, bool uses_queue, bool uses_stack, bool uses_set, bool uses_algorithm, bool uses_iostream, bool uses_iomanip, bool uses_cmath, bool uses_math_defines, bool uses_limits, bool uses_cctype, bool uses_stdexcept, bool uses_boost_foreach, bool uses_tchar, bool uses_string_converter, bool uses_vector_helper, bool separate_header)
        {
            string result = "";

            if (uses_math_defines)
                result += "#define _USE_MATH_DEFINES" + StringFunctions.NewLine;

            // Include special include file or files.
            if (header_include_list.Count > 0)
            {
                string listed_path;
                foreach (string include in header_include_list)
                {
                    listed_path = GetIncludePath(include, include_root);
                    result += "#include \"" + listed_path + "\"" + StringFunctions.NewLine;
                }
            }
            // Included type names become Name.h with no include_root adjustment.
            if (ConverterSettings.AddIncludesForAddedTypes)
            {
                foreach (string include in included_types.Keys)
                    result += "#include \"" + include + ".h\"" + StringFunctions.NewLine;
                // Names that were referenced but not included are written as includes here only
                // when forward declarations are off or there is no separate header. Otherwise
                // GetSourceIncludes and ForwardDeclarations emit them.
                if (!ConverterSettings.UseForwardClassDeclarations || !separate_header)
                    // In the .h file, declare any referenced types that was
                    // not defined in the .h file that may have been referenced in the .cs
                    // class derivations.
                    if (referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName))
                        foreach (string include in referenced_types_by_file[CppConversionHelper.CurrentFileName].Keys)
                            result += "#include \"" + include + ".h\"" + StringFunctions.NewLine;
	        }

            if (ConversionController.IsNative)
            {
                if (uses_string && !ConverterSettings.UseCStringForNative)
                {
                    result += "#include <string>" + StringFunctions.NewLine;
                }

                if (uses_map)
                    result += "#include <map>" + StringFunctions.NewLine;

                if (uses_unordered_map)
                    result += "#include <unordered_map>" + StringFunctions.NewLine;

                if (uses_vector)
                    result += "#include <vector>" + StringFunctions.NewLine;

                if (uses_list)
                    result += "#include <list>" + StringFunctions.NewLine;

                if (uses_queue)
                    result += "#include <queue>" + StringFunctions.NewLine;

                if (uses_stack)
                    result += "#include <stack>" + StringFunctions.NewLine;

                if (uses_set)
                    result += "#include <set>" + StringFunctions.NewLine;

                if (uses_algorithm)
                    result += "#include <algorithm>" + StringFunctions.NewLine;

                if (uses_iostream)
                    result += "#include <iostream>" + StringFunctions.NewLine;

                if (uses_iomanip)
                    result += "#include <iomanip>" + StringFunctions.NewLine;

                if (uses_cmath)
                    result += "#include <cmath>" + StringFunctions.NewLine;

                if (uses_limits)
                    result += "#include <limits>" + StringFunctions.NewLine;

                if (uses_cctype)
                    result += "#include <cctype>" + StringFunctions.NewLine;

                if (uses_stdexcept)
                    result += "#include <stdexcept>" + StringFunctions.NewLine;

                if (uses_boost_foreach)
                    result += "#include <boost/foreach.hpp>" + StringFunctions.NewLine;

                if (uses_tchar)
                    result += "#include <tchar.h>" + StringFunctions.NewLine;

                // The Boost smart-pointer headers take precedence over <memory> when both settings
                // are on.
                if (ConverterSettings.UseBoostSmartPointers)
                {
                    result += "#include <boost/shared_ptr.hpp>" + StringFunctions.NewLine;
                    result += "#include <boost/make_shared.hpp>" + StringFunctions.NewLine;
                }
                else if (ConverterSettings.UseNativeSmartPtr)
                    result += "#include <memory>" + StringFunctions.NewLine;

                if (uses_string_converter)
                    result += "#include \"" + CPlusTargetHelperClasses.StringHelperClassFileName + "\"" + StringFunctions.NewLine;

                if (uses_vector_helper)
                    result += "#include \"" + CPlusTargetHelperClasses.VectorHelperClassFileName + "\"" + StringFunctions.NewLine;
            }
            // A blank line separates the block from what follows, but only when something was
            // written.
            if (result.Length > 0)
                result += StringFunctions.NewLine;

            return result;
        }

        /// <summary>
        /// With no root, the path is returned unchanged. A path under the root loses the root
        /// prefix; for example, root "inc/" with "inc/a/B.h" gives "a/B.h". Any other path is
        /// prefixed with one "../" per slash in the root; for example, root "src/core/" with
        /// "x/Y.h" gives "../../x/Y.h".
        /// </summary>
        private static string GetIncludePath(string include, string include_root)
        {
            if (include_root.Length > 0)
            {
                if (StringFunctions.StartsWithText(include, include_root, false, false))
                    return include.Substring(include_root.Length);
                else
                    return StringFunctions.Repeat(StringFunctions.CountOccurrences(include_root, '/', false), "../") + include;
            }
            else
                return include;
        }

        /// <summary>
        /// The order is: stdafx.h when that setting is on and includes are allowed, the file's own
        /// header when a name is given, the collected source includes relative to include_root,
        /// then Name.h for each name the current file still references but has not included.
        /// </summary>
        internal static string GetSourceIncludes(string header_file_name, bool no_includes, string include_root)
        {
            string result = "";
            if (ConverterSettings.AddIncludeStdAfx && !no_includes)
                result += "#include \"stdafx.h\"" + StringFunctions.NewLine;
            if (header_file_name.Length > 0)
                result += "#include \"" + header_file_name + "\"" + StringFunctions.NewLine;
	        // Include special include file or files.
            if (source_include_list.Count > 0)
            {
                string listed_path;
                foreach (string include in source_include_list)
                {
                    listed_path = GetIncludePath(include, include_root);
                    result += "#include \"" + listed_path + "\"" + StringFunctions.NewLine;
                }
            }
            if (ConverterSettings.AddIncludesForAddedTypes)
                if (referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName))
                    foreach (string include in referenced_types_by_file[CppConversionHelper.CurrentFileName].Keys)
                        result += "#include \"" + include + ".h\"" + StringFunctions.NewLine;
            if (result.Length > 0)
                result += StringFunctions.NewLine;
            return result;
        }

        /// <summary>
        /// Empty whenever forward class declarations are off. Otherwise it lists each collected
        /// declaration on its own line, then a plain "class Name;" line for every name the current
        /// file still references. One blank line follows if anything was written.
        /// </summary>
        internal static string ForwardDeclarations
        {
            get
            {
                if (!ConverterSettings.UseForwardClassDeclarations)
                    return "";
                string result = "";
                if (forward_declaration_list.Count > 0)
                    foreach (string forward_declaration_line in forward_declaration_list)
                        result += forward_declaration_line + StringFunctions.NewLine;
                if (ConverterSettings.AddIncludesForAddedTypes)
                    if (referenced_types_by_file.ContainsKey(CppConversionHelper.CurrentFileName))
                        foreach (string include in referenced_types_by_file[CppConversionHelper.CurrentFileName].Keys)
                            result += "class " + include + ";" + StringFunctions.NewLine;
                if (result.Length > 0)
                    result += StringFunctions.NewLine;
                return result;
            }
        }
        #endregion
    }
}

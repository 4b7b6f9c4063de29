/*
 * Gathers declaration facts from C# source lines into static registries that later conversion
 * steps query. AcquireCodeDetailsPass walks the lines once per call and counts braces so that
 * DeclarationScope tracks the current namespace, type and method. What it records depends on the
 * LookupCategory passed: type, delegate, enum and interface entries, base-class inheritance, or
 * members, events, fields and alias use. The query methods then answer from those registries, and
 * several of them answer relative to the type DeclarationScope names when they are called. All
 * state is static and is shared between files until Clear empties it.
 */
using System;
using System.Collections.Generic;
using ConversionController = Language.ConversionController;
using ConverterSettings = CSToCPlusPlus.ConverterSettings;
using CSharpConverter = ConvertCSharpToCPlusPlus.CSharpConverter;
using DeclarationConverter = CSharpToCPlusPlus.DeclarationConverter;
using APIDeclarationType = CSharpToVBConverter.Entity.Enums.APIDeclarationType;

/// <summary>
/// Keeps all its state in static collections, so every caller reads and writes one shared set of
/// records. Only usedAliasesByFile is keyed by file; the other maps are keyed by type scope or by
/// name.
/// </summary>
internal static class CodeDetails
{
    /// <summary>
    /// Cleared together with the other registries by Clear; no method shown here adds to it.
    /// </summary>
    internal static Dictionary<string, int> ConversionCounters = new Dictionary<string, int>();

    /// <summary>
    /// Maps an enclosing type's qualified name to the simple names of types declared inside it.
    /// AddScopedType adds to it while DeclarationScope still names the enclosing type, before the
    /// scan enters the nested one.
    /// </summary>
    private static Dictionary<string, List<string>> typesByScope = new Dictionary<string, List<string>>();

    private static HashSet<string> enumNames = new HashSet<string>(); // Holds fully qualified names

    /// <summary>
    /// Underlying type of each enum registered through AddEnum, keyed by the same qualified name as
    /// enumNames; only the first registration of a name is kept.
    /// </summary>
    private static Dictionary<string, PrimitiveTypeCode> enumTypes = new Dictionary<string, PrimitiveTypeCode>();

    /// <summary>
    /// Simple names of enums that are private, or that have no access modifier inside a type, keyed
    /// by the qualified name of the enclosing type. A name read twice in one scope appears twice in
    /// its list.
    /// </summary>
    private static Dictionary<string, List<string>> nestedEnumNames = new Dictionary<string, List<string>>();

    /// <summary>
    /// Underlying types of the enums in nestedEnumNames, keyed first by enclosing scope and then by
    /// simple name; the first type registered for a name wins.
    /// </summary>
    private static Dictionary<string, Dictionary<string, PrimitiveTypeCode>> nestedEnumTypes = new Dictionary<string, Dictionary<string, PrimitiveTypeCode>>();

    /// <summary>
    /// Qualified names of enums that carried a Flags attribute, added by both AddEnum and
    /// AddNestedEnum, so IsFlagsEnum checks nested and non-nested flags enums in one place.
    /// </summary>
    private static HashSet<string> flagsEnumNames = new HashSet<string>();

    /// <summary>
    /// Delegates searched after the scope-specific ones in FindDelegate. Both delegate maps are
    /// handed to SourceDeclarationRegistry.AddDelegate, which decides what goes where.
    /// </summary>
    private static Dictionary<DelegateTypeKey, DelegateDefinition> delegatesByQualifier = new Dictionary<DelegateTypeKey, DelegateDefinition>();

    /// <summary>
    /// Delegates keyed by the qualified name of a type scope; FindDelegate looks only at the entry
    /// for the current DeclarationScope.QualifiedTypeName.
    /// </summary>
    private static Dictionary<string, Dictionary<DelegateTypeKey, DelegateDefinition>> delegatesByScope = new Dictionary<string, Dictionary<DelegateTypeKey, DelegateDefinition>>();

    /// <summary>
    /// The names of all delegate types declared in the source; only the keys are used.
    /// </summary>
    private static Dictionary<string, string> delegateNames = new Dictionary<string, string>();

    /// <summary>
    /// Names of short-hand properties that stay properties in native mode, keyed by the qualified
    /// name of their type. Filled only during the Members pass and read through
    /// ShortHandProperties.
    /// </summary>
    private static Dictionary<string, List<string>> shortHandPropertiesByScope = new Dictionary<string, List<string>>();

    /// <summary>
    /// Alias values found in declaration lines, listed per source file name. A value is appended
    /// each time a line uses it, so a list can hold repeats.
    /// </summary>
    private static Dictionary<string, List<string>> usedAliasesByFile = new Dictionary<string, List<string>>();

    /// <summary>
    /// Returns the live set, not a copy, so callers see later additions and can change its
    /// contents.
    /// </summary>
    internal static HashSet<string> EnumNames
    {
        get
        {
            return enumNames;
        }
    }

    /// <summary>
    /// Returns the live dictionary; its keys are enclosing type names and its values are the simple
    /// enum names declared there.
    /// </summary>
    internal static Dictionary<string, List<string>> NestedEnumNames
    {
        get
        {
            return nestedEnumNames;
        }
    }

    /// <summary>
    /// Empties every registry in this class, including ConversionCounters, so that records from an
    /// earlier run cannot answer lookups in the next one. DeclarationScope and the other helpers
    /// keep their own state and are not reset here.
    /// </summary>
    internal static void Clear()
    {
        ConversionCounters.Clear();
        typesByScope.Clear();
        enumNames.Clear();
        nestedEnumNames.Clear();
        nestedEnumTypes.Clear();
        flagsEnumNames.Clear();
        enumTypes.Clear();

        delegatesByQualifier.Clear();
        delegatesByScope.Clear();
        delegateNames.Clear();

        shortHandPropertiesByScope.Clear();
        usedAliasesByFile.Clear();
    }

    /// <summary>
    /// Records a nested type under the current scope. Callers invoke it before entering the new
    /// type, so for struct Inner declared in class Outer the entry is Outer to Inner.
    /// </summary>
    private static void AddScopedType(string name)
    {
        var scope = DeclarationScope.QualifiedTypeName;
        // The list is created on the first nested type of a scope; later names are appended
        // without a duplicate check.
        if (!typesByScope.ContainsKey(scope))
        {
            typesByScope.Add(scope, new List<string>());
        }
        typesByScope[scope].Add(name);
    }

    /// <summary>
    /// Delegates the name matching to SyntaxIdentification.FindType over typesByScope, and reports
    /// true only when that call yields a list.
    /// </summary>
    internal static bool TryGetScopedTypes(string name, out List<string> types)
    {
        types = SyntaxIdentification.FindType<List<string>>(name, typesByScope);

        return types != null;
    }

    /// <summary>
    /// Delegates declared in the current scope are searched before those declared outside any
    /// class scope.
    /// </summary>
    private static DelegateDefinition FindDelegate(string name, int index)
    {
        // Skips the scoped search entirely while no delegate has been registered under any type.
        if (delegatesByScope.Count > 0)
        {
            var scope = DeclarationScope.QualifiedTypeName;
            if (delegatesByScope.ContainsKey(scope))
            {
                // Copies the scope's delegates into a new list on every call and lets FindType
                // choose among them, with name and index passed through unchanged.
                var found = SyntaxIdentification.FindType<DelegateDefinition>(name, index, new List<DelegateDefinition>(delegatesByScope[scope].Values));
               
                if (found != null)
                {
                    return found;
                }
            }
        }


        // Falls back to delegatesByQualifier when the current scope has no entry or nothing in it
        // matched.
        if (delegatesByQualifier.Count > 0)
        {
            var found = SyntaxIdentification.FindType<DelegateDefinition>(name, index, new List<DelegateDefinition>(delegatesByQualifier.Values));
            
            if (found != null)
            {
                return found;
            }
        }

        // Null means no delegate matched in either map; every public wrapper below tests for it.
        return null;
    }

    /// <summary>
    /// Shorthand for the overload below, for callers that do not need the delegate's full name.
    /// </summary>
    internal static bool IsDelegate(string name, int index)
    {
        string delegateValue;
        return IsDelegate(name, index, out delegateValue);
    }

    /// <summary>
    /// Always sets delegateValue: to the matching delegate's FullName with true, or to an empty
    /// string with false when FindDelegate finds nothing.
    /// </summary>
    internal static bool IsDelegate(string name, int index, out string delegateValue)
    {
        var found = FindDelegate(name, index);
        if (found != null)
        {
            delegateValue = found.FullName;
            return true;
        }

        delegateValue = "";
        return false;
    }

    /// <summary>
    /// Returns the full record, or null when nothing matches, using the same scope-first search as
    /// IsDelegate.
    /// </summary>
    internal static DelegateDefinition GetDelegate(string name, int index)
    {
        return FindDelegate(name, index);
    }

    /// <summary>
    /// Gives the matched delegate's ReturnType text, or an empty string when no delegate matches,
    /// so a missing delegate and an empty return type look the same to the caller.
    /// </summary>
    internal static string GetDelegateText(string name, int index)
    {
        var found = FindDelegate(name, index);
        if (found != null)
        {
            return found.ReturnType;
        }

        return "";
    }

    /// <summary>
    /// Registers an enum under its qualified name. For example, scope App.Colors and name Tone give
    /// App.Colors.Tone; at top level the key is just Tone.
    /// </summary>
    private static void AddEnum(string name, PrimitiveTypeCode type, bool isFlags)
    {
        var scope = DeclarationScope.QualifiedTypeName;
        String FullyQualifiedName;
        if (scope.Length > 0)
            FullyQualifiedName = scope + "." + name;
        else
            FullyQualifiedName = name;

        // A qualified name that is already registered is ignored entirely, so its first underlying
        // type and its first Flags state are the ones that stay.
        if (!enumNames.Contains(FullyQualifiedName))
        {
            enumNames.Add(FullyQualifiedName);

            if (!enumTypes.ContainsKey(FullyQualifiedName))
            {
                enumTypes.Add(FullyQualifiedName, type);
            }

            // Flags state is recorded only on the first registration of the name, because this
            // check sits inside the duplicate test.
            if (isFlags)
            {
                flagsEnumNames.Add(FullyQualifiedName);
            }
        }
    }

    /// <summary>
    /// Registers an enum as nested. The simple name goes into the current scope's lists, while the
    /// Flags entry uses the qualified form: scope Shape and name Kind give Shape.Kind, which is the
    /// form AddEnum stores.
    /// </summary>
    private static void AddNestedEnum(string name, PrimitiveTypeCode type, bool isFlags)
    {
        var scope = DeclarationScope.QualifiedTypeName;
        if (!nestedEnumNames.ContainsKey(scope))
        {
            nestedEnumNames.Add(scope, new List<string>());
        }
        // Appended without a duplicate check, unlike the type map below.
        nestedEnumNames[scope].Add(name);
        if (isFlags)
        {
            flagsEnumNames.Add(scope.Length > 0 ? scope + "." + name : name);
        }

        if (!nestedEnumTypes.ContainsKey(scope))
        {
            nestedEnumTypes.Add(scope, new Dictionary<string, PrimitiveTypeCode>());
        }
        // Keeps the first underlying type seen for a name within this scope.
        if (!nestedEnumTypes[scope].ContainsKey(name))
        {
            nestedEnumTypes[scope].Add(name, type);
        }
    }

    /// <summary>
    /// Checks first the enums nested in the type DeclarationScope currently names, by exact simple
    /// name, so a nested enum shadows a top-level one of the same name. Only then does
    /// SyntaxIdentification.FindType match name against enumTypes.
    /// </summary>
    internal static PrimitiveTypeCode GetEnumUnderlyingType(string name)
    {
        if (nestedEnumTypes.Count > 0)
        {
            var scope = DeclarationScope.QualifiedTypeName;
            if (nestedEnumTypes.ContainsKey(scope))
            {
                // Linear search over the scope's entries; the == comparison on strings is ordinal
                // and case-sensitive.
                foreach (KeyValuePair<string, PrimitiveTypeCode> kvp in nestedEnumTypes[scope])
                {
                    if (kvp.Key == name)
                    {
                        return kvp.Value;
                    }
                }
            }
        }

        return SyntaxIdentification.FindType<PrimitiveTypeCode>(name, enumTypes);
    }

    /// <summary>
    /// Text that is not a plain identifier returns false without touching the class cache.
    /// Otherwise a cached entry for name must exist and have the struct kind.
    /// </summary>
    internal static bool IsStruct(string name)
    {
        if (!IdentifierHelper.IsIdentifier(name))
        {
            return false;
        }

        ClassCacheEntry typeInfo;
        return cs2cpp_ClassesStructsInterfaces.ClassEntryExists(name, out typeInfo) && typeInfo.Kind == TypeKind.StructType;
    }

    /// <summary>
    /// Same test as IsStruct, against the enum kind. The EnumHeader case of AcquireCodeDetailsPass
    /// caches every enum it registers, so those enums answer true here.
    /// </summary>
    internal static bool IsEnum(string name)
    {
        if (!IdentifierHelper.IsIdentifier(name))
        {
            return false;
        }

        ClassCacheEntry typeInfo;
        return cs2cpp_ClassesStructsInterfaces.ClassEntryExists(name, out typeInfo) && typeInfo.Kind == TypeKind.EnumType;
    }

    /// <summary>
    /// Rejects non-identifiers first. An exact hit in flagsEnumNames then answers at once, and only
    /// on a miss does the loop try SyntaxIdentification.TypeNamesMatch against each stored
    /// qualified name.
    /// </summary>
    internal static bool IsFlagsEnum(string name)
    {
        if (!IdentifierHelper.IsIdentifier(name))
        {
            return false;
        }

        if (flagsEnumNames.Contains(name))
            return true;

        foreach (string flagsEnumName in flagsEnumNames)
        {
            if (SyntaxIdentification.TypeNamesMatch(name, flagsEnumName))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true as soon as any identifier's name is found in line by
    /// StringFunctions.IndexOfUnqualified; an empty list gives false.
    /// </summary>
    internal static bool ContainsAnyIdentifier(string line, List<VariableDeclarationRecord> identifiers)
    {
        for (var index = 0; index < identifiers.Count; index++)
        {
            if (StringFunctions.IndexOfUnqualified(line, identifiers[index].name, 0, false, true, false) > -1) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Appends to found each identifier whose name occurs in line and that found does not already
    /// hold, so repeated calls over several lines collect each record once.
    /// </summary>
    internal static void AddContainedIdentifiers(string line, List<VariableDeclarationRecord> identifiers, List<VariableDeclarationRecord> found)
    {
        for (var index = 0; index < identifiers.Count; index++)
        {
            if (StringFunctions.IndexOfUnqualified(line, identifiers[index].name, 0, false, true, false) > -1 && !found.Contains(identifiers[index]) ) { found.Add(identifiers[index]); }
        }
    }

    /// <summary>
    /// A member that has the same name as a user type answers to that name, except that one named
    /// after the class it belongs to, inside that class, is "this" when the text does not use the
    /// class name itself.
    /// </summary>
    internal static string ResolveMemberName(string text, VariableDeclarationRecord member, string className, string unused)
    {
        // Members without a converted name return their name unchanged.
        if (member.hasConvertedName)
        {
            // All three conditions must hold. For example, member Widget, class Widget,
            // simpleClassName Widget and the text "return Count;" give CSharpKeywords.This, while
            // the text "Widget.Create()" keeps Widget because IndexOfWord finds the class name.
            if (member.name == className && StringFunctions.IndexOfWord(text, className, 0, false, true) == -1 && member.simpleClassName == className)
            {
                return CSharpKeywords.This;
            }
            return member.name;
        }
        return member.name;
    }

    /// <summary>
    /// Scans the lines once for the given pass. It keeps its own brace counters for types, methods,
    /// interfaces and namespaces, so DeclarationScope reflects the context enclosing each line.
    /// Passing insideMethod as true starts the scan as if already inside a method body.
    /// </summary>
    internal static void AcquireCodeDetailsPass(List<string> lines, LookupCategory pass, bool insideMethod, string fileName, string sourcePath)
    {
        // Start time for the elapsed ticks that the finally block reports to
        // CodeDetailsDiagnostics.
        var startTicks = Environment.TickCount;
        // Each scan starts from an empty scope; IsAcquiringCodeDetails stays true until the
        // finally block clears it.
        DeclarationScope.Reset();
        DeclarationScope.IsAcquiringCodeDetails = true;
        // Holds one brace counter per open class or struct. A header pushes a counter, and the
        // counter is popped with DeclarationScope.ExitType when it returns to zero.
        var typeStack = new Stack<TypeBraceInfo>();
        var inMethod = insideMethod;
        // When the text is already inside a method, the counter starts at 1, so the body's final
        // closing brace brings it to 0 and ends method mode.
        var Curly = inMethod ? 1 : 0;
        // Filled by using directives during this scan. Both maps qualify later lines, and the
        // alias values are also tracked for use.
        var imports = new Dictionary<string, string>();
        var aliases = new Dictionary<string, string>();

        var inEnum = false;
        var enumName = "";
        // Set when a Flags attribute stands alone on a line, so that the enum header on the next
        // code line still sees it.
        var enumFlagsPending = false;
        var namespaceStack = new Stack<NamespaceBraceInfo>();

        // Interfaces get their own brace counter instead of a typeStack entry.
        var inInterface = false;
        var interfaceCurly = 0;
        var interfaceName = "";
        var fullyQualifiedInterfaceName = "";
        // The key under which the registry (SourceDeclarationRegistry.AddInterface) recorded the current interface, or ""
        // when it recorded none.
        var interfaceKey = "";
        // Passed to GetInterfaceName and AddInterfaceMethod, and cleared when the interface
        // closes.
        var interfaceLines = new List<string>();

        ConverterWarningsNotes.SuppressWarningNoteTodoTasks = true;
        _g613.Clear();

        // Conditional-compilation tracking restarts with each scan; the "#" branch below feeds
        // directives to it.
        PreprocessorConditionTracker.Reset();
        try
        {
            for (var index = 0; index < lines.Count; index++)
            {
                // Stops as soon as cancellation is requested, unless _g20._g26 is set; the finally
                // block still runs.
                if (!_g20._g26 && App.CancelRequested) { return; }

                var Line = lines[index];
                // Removes only trailing carriage returns, so CRLF input passes the same checks as
                // LF input.
                var self = Line.TrimEnd('\r');
                // Each line has its own try, so an exception abandons only that line and the scan
                // continues with the next one.
                try
                {
                    // A line exactly equal to "ignore" is skipped before diagnostics record it.
                    if (self == "ignore") { continue; }

                    CodeDetailsDiagnostics.RecordLine(self, "AcquireCodeDetailsPass(" + pass.ToString() + ")", fileName, false);
                    // Blank lines, and lines whose trimmed text starts with the comment prefix,
                    // are skipped after diagnostics record them.
                    if (self.Trim().Length == 0 || OrdinalStringExtensions.StartsWithOrdinal(self.TrimStart(), CSharpSource.CommentPrefix)) { continue; }
                    ConverterWarningsNotes.ResetState();

                    string lineComment;
                    // Splits off any trailing comment so the tests below see code only;
                    // OriginalCodeText then holds just the code part.
                    CodeLineHelper.SplitComment(ref self, out lineComment);
                    ConverterWarningsNotes.OriginalCodeText = self;

                    var clean = self.Trim();
                    // Skips lines made only of ")" and ";" characters, such as ");" left after a
                    // multi-line call.
                    if (clean.Trim(')', ';').Length == 0) { continue; }

                    // A Flags attribute on a line of its own is carried to the next line.
                    var isEnumFlags = enumFlagsPending;
                    // The carried flag applies to this line only; it is set again below only when
                    // this line also holds nothing but an attribute.
                    enumFlagsPending = false;
                    // On a line starting with "[", a mention of Flags or FlagsAttribute marks a
                    // following enum header as flags. The bracketed text is then cleared by
                    // ClearArrayBrackets and the rest is trimmed again for the checks below.
                    if (OrdinalStringExtensions.StartsWithChar(clean, '['))
                    {
                        isEnumFlags = isEnumFlags || StringFunctions.IndexOfUnqualified(clean, "Flags", 0, false, true, false) > -1 ||
                                      StringFunctions.IndexOfUnqualified(clean, "FlagsAttribute", 0, false, true, false) > -1;
                        BlockLineHelper.ClearArrayBrackets(ref self);
                        clean = self.Trim();

                        // When nothing remains, as with "[Flags]" alone on its line, the flag
                        // waits for the next code line.
                        if (clean.Length == 0) { enumFlagsPending = isEnumFlags; continue; }
                    }
                    else if (OrdinalStringExtensions.StartsWithChar(clean, '#'))
                    {
                        // Preprocessor lines update the condition tracker and are never parsed as
                        // declarations.
                        PreprocessorConditionTracker.ProcessDirective(self);
                        continue;
                    }

                    // A lone "{" raises every open counter at once: the innermost type, the
                    // method, the interface and the innermost namespace. Braces inside a method
                    // therefore also count toward the enclosing type, which keeps that type's
                    // count in step with its closing lines.
                    if (clean == "{")
                    {
                        if (typeStack.Count > 0) { typeStack.Peek().OpenBraces++; }
                        if (inMethod) { Curly++; }
                        if (inInterface) { interfaceCurly++; }
                        if (namespaceStack.Count > 0) { namespaceStack.Peek().OpenBraces++; }
                        continue;
                    }
                    else if (BlockLineHelper.IsClosingCurlyBracketLine(clean))
                    {
                        // Any closing line ends enum mode, so an enum body is taken to end at its
                        // first closing line.
                        if (inEnum) { inEnum = false; enumName = ""; }

                        // Trace for the lines "class A", "{", "void M()", "{", "}", "}": the
                        // header pushes 0 and the first "{" makes it 1. M sets Curly to 0; the
                        // second "{" makes the type count 2 and Curly 1. The first "}" gives type
                        // 1 and Curly 0, ending method mode, and the last "}" drops the type to 0,
                        // which pops it and leaves its scope.
                        if (typeStack.Count > 0)
                        {
                            if (--typeStack.Peek().OpenBraces == 0)
                            {
                                typeStack.Pop();
                                DeclarationScope.ExitType();
                            }
                        }

                        if (inMethod)
                        {
                            if (--Curly == 0)
                            { inMethod = false; }
                        }

                        // At zero the interface is left and all per-interface state is reset,
                        // including the registry key, so a following interface starts clean.
                        if (inInterface)
                        {
                            if (--interfaceCurly == 0)
                            {
                                inInterface = false;

                                interfaceName = "";
                                DeclarationScope.ExitType();
                                fullyQualifiedInterfaceName = "";
                                interfaceKey = "";
                                interfaceLines.Clear();
                            }
                        }

                        // Namespace counters are touched only while DeclarationScope reports an
                        // open namespace. At zero the namespace is left and its counter popped.
                        if (DeclarationScope.NamespaceDepth > 0)
                        {
                            if (--namespaceStack.Peek().OpenBraces == 0)
                            {
                                DeclarationScope.ExitNamespace();
                                namespaceStack.Pop();
                            }
                        }

                        continue;
                    }

                    // Rewrites names in the line using the import and alias maps built from
                    // earlier using directives, so the tests below see the replaced names. Imports
                    // are applied before aliases.
                    cs2cpp_ClassesStructsInterfaces.QualifyWithNamespaceNameReplacement(ref self, imports);
                    cs2cpp_ClassesStructsInterfaces.QualifyWithNamespaceNameReplacement(ref self, aliases);

                    // May join a following single-statement block onto this line, adjusting
                    // lineComment along with it.
                    StatementConversions.JoinSingleStatementBlock(ref self, lines, index, ref lineComment);

                    // Enum body lines are always consumed here and never reach the switch below;
                    // only the Members pass looks at their contents.
                    if (inEnum)
                    {
                        if (pass == LookupCategory.Members && enumName.Length > 0 && self.Trim().Length > 0 && self.Trim() != "{")
                        {
                            bool insideString;
                            StatementConversions.RemoveCheckedUnchecked(ref self, out insideString);

                            // Each comma-separated member, with the trailing comma dropped, is
                            // registered as a static reference to the enum. For example, "Red = 1,
                            // Green," yields Red and Green, both under the enum's qualified name.
                            foreach (var member in StringFunctions.SplitOutsideNesting(self.TrimEnd(',', ' '), ','))
                            {
                                var enumMember = member.Trim();
                                // A leading attribute on a member is cleared before the name is
                                // taken.
                                if (OrdinalStringExtensions.StartsWithChar(enumMember, '['))
                                {
                                    string attribute;
                                    BlockLineHelper.ClearArrayBrackets(ref enumMember, out attribute);
                                }

                                string qualifiedEnumName;
                                if (DeclarationScope.QualifiedTypeName.Length > 0)
                                {
                                    qualifiedEnumName = DeclarationScope.QualifiedTypeName + "." + enumName;
                                }
                                else
                                {
                                    qualifiedEnumName = enumName;
                                }

                                // The name is the text before the first "="; a member without an
                                // initializer is used as it stands.
                                var equalsIndex = enumMember.IndexOf('=');
                                var memberName = equalsIndex > -1 ? enumMember.Substring(0, equalsIndex).Trim() : enumMember;
                                SourceDeclarationRegistry.AddStaticClassReference(memberName, qualifiedEnumName);
                            }
                        }
                        continue;
                    }

                    // Inside an interface body, every line that is not an event is treated as a
                    // method header.
                    var isMethodHeader = false;
                    var isEventDeclaration = false;
                    if (inInterface)
                    {
                        if (DeclarationLineParser.IsEventDeclaration(self))
                        {
                            isEventDeclaration = true;
                            // In this pass, interface events and methods go to the registry under
                            // interfaceKey and the line goes no further. Other passes fall through
                            // with the flags set.
                            if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                            {
                                SourceDeclarationRegistry.AddInterfaceMember(self, interfaceKey);
                                continue;
                            }
                        }
                        else
                        {
                            isMethodHeader = true;
                            if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                            {
                                // Members matched by _g483 or IsRefReturnMember are not
                                // registered. EnterMethod and ExitMethod wrap the registration so
                                // the scope names the member while the registry reads it.
                                if (!DeclarationLineParser.IsRefReturnMember(self) && !DeclarationLineParser._g483(self))
                                {
                                    DeclarationScope.EnterMethod(self);
                                    SourceDeclarationRegistry.AddInterfaceMethod(ref self, interfaceKey, interfaceLines);
                                    DeclarationScope.ExitMethod();
                                }
                                continue;
                            }
                        }

                        // In the Members pass, alias use is recorded for interface lines before
                        // the line is classified.
                        if (pass == LookupCategory.Members)
                        {
                            RecordUsedAliases(self, aliases, fileName);
                        }
                    }

                    var isExpressionBodied = false;
                    var isMultiLineStatement = false;
                    LineType kind;
                    // Inside a method body every line is Other, so only the lock handling below
                    // can act on it. Interface lines keep the kind chosen above.
                    if (inMethod)
                    {
                        kind = LineType.Other;
                    }
                    else if (isMethodHeader)
                    {
                        kind = LineType.MethodHeader;
                    }
                    else if (isEventDeclaration)
                    {
                        kind = LineType.EventDeclaration;
                    }
                    else
                    {
                        // Outside methods, DeclarationLineParser.GetLineType classifies the line;
                        // it is told whether a brace block follows and the name of the innermost
                        // type.
                        isMultiLineStatement = BlockLineHelper.HasOpenCurlyBracket(self, lines, index);

                        // A line ending in "=>" with a block following is treated as a field or
                        // event. Method mode is then entered with Curly at 0, so the body lines
                        // that follow are handled as Other.
                        isExpressionBodied = isMultiLineStatement && OrdinalStringExtensions.EndsWithOrdinal(self, "=>");

                        if (isExpressionBodied)
                        {
                            kind = DeclarationLineParser.IsEventDeclaration(self) ? LineType.EventDeclaration : LineType.FieldDeclaration;
                            inMethod = true;
                            Curly = 0;
                        }
                        else
                        {
                            kind = DeclarationLineParser.GetLineType(self, isMultiLineStatement, DeclarationScope.GetInnermostTypeName());

                            // In native mode, a short-hand property is made a plain declaration
                            // when the setting asks for it and neither accessor is private.
                            // ConvertEmptyBodyToDeclaration may change kind, and the switch then
                            // acts on the new kind.
                            if (kind == LineType.ShortHandProperty && ConversionController.IsNative)
                            {
                                if (ConverterSettings.ConvertAutomaticPropertiesToFields && OrdinalStringExtensions.IndexOfOrdinal(self, "private set") == -1  &&
                                    OrdinalStringExtensions.IndexOfOrdinal(self, "private get") == -1)
                                {
                                    StatementRewrites.ConvertEmptyBodyToDeclaration(ref self, ref kind, null);
                                }
                                else if (pass == LookupCategory.Members)
                                {
                                    // Otherwise, in the Members pass, the property's name is kept
                                    // for its type; properties outside any type are not recorded.
                                    if (DeclarationScope.QualifiedTypeName.Length > 0)
                                    {
                                        if (!shortHandPropertiesByScope.ContainsKey(DeclarationScope.QualifiedTypeName)) { shortHandPropertiesByScope.Add(DeclarationScope.QualifiedTypeName, new List<string>()); }
                                        shortHandPropertiesByScope[DeclarationScope.QualifiedTypeName].Add(GetShortHandPropertyName(self));
                                    }
                                }
                            }
                        }
                    }

                    switch (kind)
                    {
                        // Members pass only; the registry receives the full line list and the
                        // index along with the line.
                        case LineType.ShortHandProperty:
                            if (pass == LookupCategory.Members)
                            {
                                SourceDeclarationRegistry.AddShortHandPropertyDeclaration(self, lines, index);
                            }
                            break;
                        case LineType.DelegateDeclaration:
                            // Delegates are registered in the types pass only, and only when a
                            // name can be parsed. The registry also receives typeStack,
                            // delegateNames and both delegate maps.
                            var delegateName = DeclarationLineParser.GetMethodName(self);
                            if (delegateName.Length > 0 && pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                            {
                                // _g1808 records the name only when DeclarationScope._g1267 is
                                // set, the same guard used for every type name recorded below.
                                if (DeclarationScope._g1267) { _g1808.RecordTypeName(delegateName); }

                                DeclarationScope.EnterMethod(self);
                                SourceDeclarationRegistry.AddDelegate(self, delegateName, typeStack, fileName, sourcePath, delegateNames, delegatesByScope, delegatesByQualifier);
                                DeclarationScope.ExitMethod();
                            }
                            break;
                        case LineType.AbstractMethodHeader:
                        case LineType.MethodHeader:
                            // Members matched by _g483 or IsRefReturnMember are not registered and
                            // do not enter method mode. For a concrete header, leading comments
                            // are removed when a block follows; otherwise the line is commented
                            // out.
                            if (DeclarationLineParser._g483(self) || DeclarationLineParser.IsRefReturnMember(self))
                            {
                                if (kind == LineType.MethodHeader)
                                {
                                    if (isMultiLineStatement)
                                    {
                                        BlockLineHelper.RemoveLeadingComments(ref self, lines, index);
                                    }
                                    else
                                    {
                                        self = CodeLineHelper.CommentOut(self);
                                    }
                                }
                            }
                            else
                            {
                                // Every other header is entered as a method for this branch's work
                                // and left again at its end.
                                DeclarationScope.EnterMethod(self);

                                // Only a concrete method header outside an interface starts method
                                // mode; abstract headers and interface members have no body to
                                // pass over.
                                if (kind == LineType.MethodHeader && !inInterface)
                                {
                                    inMethod = true;
                                    Curly = 0;
                                }

                                if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                {
                                    var memberName = DeclarationLineParser.GetMemberName(self);

                                    // A non-private indexer is recorded with its parameter counts
                                    // and declared type, provided a "]" and its matching "[" are
                                    // found.
                                    if (!DeclarationLineParser.IsPrivateOrUnspecified(self) && DeclarationLineParser.IsIndexer(self))
                                    {
                                        var closingBracket = self.LastIndexOf(']');
                                        if (closingBracket > -1)
                                        {
                                            var openingBracket = StringFunctions.FindOpeningBracket(self, closingBracket, BracketType.Square);
                                            if (openingBracket > -1)
                                            {
                                                int parameterCount, requiredParameterCount;
                                                DeclarationLineParser.CountParameters(self, true, out parameterCount, out requiredParameterCount);
                                                string attributeString = DeclarationLineParser.GetDeclaredType(self);
                                                IndexerRecorder.RecordIndexer(parameterCount, requiredParameterCount, memberName, attributeString, false);
                                            }
                                        }
                                    }

                                    // A static member is sent to RecordStaticMethod unless its
                                    // name equals the innermost type name, which marks a
                                    // constructor.
                                    var isStatic = StringFunctions.IndexOfUnqualified(self, CSharpKeywords.Static, 0, false, true, false) > -1;
                                    if (isStatic)
                                    {
                                        var isConstructor = memberName == DeclarationScope.GetInnermostTypeName();
                                        if (!isConstructor)
                                        {
                                            // In native mode, a static operator in a cached type
                                            // adds the text between the operator keyword and the
                                            // parameter list to the type's ExtendedTypes when that
                                            // text is not an identifier. The list is created on
                                            // first use, and GetExtendedTypes reads it back.
                                            if (ConversionController.IsNative && DeclarationLineParser.IsOperator(self))
                                            {
                                                var currentType = cs2cpp_ClassesStructsInterfaces.CurrentClassType;
                                                if (currentType != null)
                                                {
                                                    var parameterEnd = DeclarationLineParser.FindParameterListOpenParen(self);
                                                    if (parameterEnd > -1)
                                                    {
                                                        var keywordIndex = StringFunctions.IndexOfUnqualified(self, CSharpKeywords.Operator, 0, false, true, false);
                                                        if (keywordIndex > -1)
                                                        {
                                                            var typeStart = keywordIndex + CSharpKeywords.Operator.Length;
                                                            var extendedType = self.Substring(typeStart, parameterEnd - typeStart).Trim();
                                                            if (!IdentifierHelper.IsIdentifier(extendedType))
                                                            {
                                                                if (currentType.ExtendedTypes == null)
                                                                    currentType.ExtendedTypes = new List<string>();
                                                                currentType.ExtendedTypes.Add(extendedType);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The flags passed describe the line: whether it
                                            // starts with the private keyword, whether a declared
                                            // type was found, the parameter counts, and whether
                                            // the declared type ends with "]".
                                            var startsWithModifier = OrdinalStringExtensions.StartsWithOrdinal(self.TrimStart(), CSharpKeywords.Private);

                                            var attributeString2 = DeclarationLineParser.GetDeclaredType(self);
                                            int parameterCount2, requiredParameterCount2;
                                            DeclarationLineParser.CountParameters(self, false, out parameterCount2, out requiredParameterCount2);
                                            DeclaredClassRecords.RecordStaticMethod(memberName, DeclarationScope.QualifiedTypeName, false, false, (attributeString2.Length > 0), parameterCount2, requiredParameterCount2, startsWithModifier, OrdinalStringExtensions.EndsWithChar(attributeString2, ']'));
                                        }
                                    }
                                }
                                else if (pass == LookupCategory.Members)
                                {
                                    // The method is registered together with its interface
                                    // context; the cast carries kind's numeric value over to
                                    // APIDeclarationType.
                                    RecordUsedAliases(self, aliases, fileName);
                                    SourceDeclarationRegistry.AddMethodDeclaration(self, inInterface, interfaceName, lines, index, (APIDeclarationType)kind);
                                }

                                DeclarationScope.ExitMethod();
                            }
                            break;
                        case LineType.ClassHeader:
                            // The class is pushed and entered in every pass, even when no name is
                            // parsed, so its closing brace always has a typeStack entry to pop.
                            var className = DeclarationLineParser.GetClassName(self);
                            List<string> classGenericParameters; Dictionary<string, List<string>> classGenericConstraints;
                            CSharpConverter.GetGenericParametersAndConstraints(self, out classGenericParameters, out classGenericConstraints);
                            // In the types pass the class becomes a user type under the current
                            // namespace and the enclosing type, recorded before EnterType.
                            if (className.Length > 0 && pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                            {
                                CS_ToCPPConverter.CppConversionHelper.AddUserType(DeclarationScope.NamespaceName, DeclarationScope.TypeName, className, fileName, sourcePath, false);
                                RecordUsedAliases(self, aliases, fileName);
                            }

                            // TypeName still names the enclosing type here, so only nested classes
                            // are added to typesByScope.
                            if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers && DeclarationScope.TypeName.Length > 0)
                            {
                                AddScopedType(className);
                            }

                            typeStack.Push(new TypeBraceInfo());
                            DeclarationScope.EnterType(className, classGenericParameters, classGenericConstraints);

                            string LHS, RHS;
                            List<BaseTypeEntry> baseTypes;
                            List<string> typeArguments, interfaceNames;
                            // LHS receives the base class when the list has one, and
                            // interfaceNames receives the interfaces.
                            DeclarationLineParser.ParseBaseList(self, TypeKind.ClassType, out LHS, out baseTypes, out RHS, out typeArguments, out interfaceNames);
                            if (className.Length > 0)
                            {
                                // Interfaces are first set with an empty base name, from a copy of
                                // the list. When a base class exists, SetBaseTypes is called again
                                // with it.
                                if (interfaceNames != null)
                                {
                                    var temp = new List<string>();
                                    foreach (var iface in interfaceNames)
                                    {
                                        temp.Add(iface);
                                    }
                                    DeclarationScope.SetBaseTypes("", temp);
                                }

                                if (LHS.Length > 0)
                                {
                                    // The number of type arguments counted in RHS is passed to the
                                    // assembly lookups as generic_index.
                                    int generic_index = GenericsHelper.CountTypeArguments(RHS);

                                    DeclarationScope.SetBaseTypes(LHS, interfaceNames);
                                    var baseQualifier = CodeLineHelper.GetUnqualifiedName(LHS);
                                    // Each pass does one kind of inheritance work. Exceptions from
                                    // it are caught so the rest of the class header is still
                                    // processed.
                                    if (pass == LookupCategory.UserBaseClassMembers)
                                    {
                                        try
                                        {
                                            SourceDeclarationRegistry.InheritMembersFromBaseClass(LHS, baseQualifier, RHS);
                                        }
                                        catch
                                        { 
                                        }
                                    }
                                    else if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                    {
                                        try
                                        {
                                            DeclarationScope.CurrentBaseTypeArguments = typeArguments;
                                            AssemblyTypeHelper.CoreAssemblyTypes.InheritBaseTypeMembers(LHS, baseQualifier, className, generic_index);
                                            AssemblyTypeHelper.ReferencedAssemblyTypes.InheritBaseTypeMembers(LHS, baseQualifier, className, generic_index);
                                        }
                                        catch
                                        { 
                                        }
                                    }
                                    else if (pass == LookupCategory.BaseClasses && LHS.Length > 0)
                                    {
                                        // In the base classes pass, member variables are
                                        // registered and the base recorded only when the current
                                        // cached entry is a class.
                                        var baseClassInfo = cs2cpp_ClassesStructsInterfaces.CurrentClassType;
                                        if (baseClassInfo != null && baseClassInfo.Kind == TypeKind.ClassType)
                                        {
                                            AssemblyTypeHelper.RegisterMemberVariables(LHS, RHS);
                                            DeclaredClassRecords.RecordBaseClass(DeclarationScope.QualifiedTypeName, LHS);
                                        }
                                    }
                                }

                                // After EnterType the scope includes the class itself, for example
                                // Outer.Inner for a nested Inner.
                                var scope = DeclarationScope.QualifiedTypeName;
                                if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                {
                                    if (DeclarationScope._g1267) 
                                    {
                                        _g1808.RecordTypeName(className);
                                    }
                                    var classStartsWithModifier = OrdinalStringExtensions.StartsWithOrdinal(self.TrimStart(), CSharpKeywords.Private);
                                    DeclaredClassRecords.RecordClass(scope, classStartsWithModifier);
                                    var classInfo = cs2cpp_ClassesStructsInterfaces.CurrentClassType;
                                    // A cache entry is created, keyed by the simple name, only
                                    // when none is current.
                                    if (classInfo == null)
                                    {
                                        classInfo = new ClassCacheEntry(className, scope, TypeKind.ClassType, CSharpConverter.GetGenericParameters(self));
                                        cs2cpp_ClassesStructsInterfaces.StoreCachedClassEntry(className, classInfo);
                                    }

                                    _g613.AddType(DeclarationScope.NamespaceName, className, "");
                                }
                                else if (pass == LookupCategory.BaseClasses)
                                {
                                    var derivedClassInfo = cs2cpp_ClassesStructsInterfaces.CurrentClassType;
                                    if (derivedClassInfo != null)
                                    {
                                        // In the base classes pass, the cached entry takes the
                                        // parsed base types. When there is a base class, it also
                                        // gets a reference whose qualified name is looked up with
                                        // the type-argument count, or with 0 when there are none.
                                        derivedClassInfo.BaseInterfaces = baseTypes;

                                        if (LHS.Length > 0)
                                        {
                                            string RHSFullyQualified;
                                            if (typeArguments != null)
                                            {
                                                RHSFullyQualified = SyntaxIdentification.GetQualifiedTypeName(LHS, typeArguments.Count);
                                            }
                                            else
                                            {
                                                RHSFullyQualified = SyntaxIdentification.GetQualifiedTypeName(LHS, 0);
                                            }
                                            derivedClassInfo.BaseClassReference = new BaseTypeEntry(CodeLineHelper.GetUnqualifiedName(LHS), LHS, RHSFullyQualified, RHS);
                                            if (DeclarationScope._g1267) 
                                            {
                                                _g1808.RecordTypeName(LHS);
                                                if (baseTypes != null)
                                                    foreach (var baseType in baseTypes)
                                                    {
                                                        _g1808.RecordTypeName(baseType.UnqualifiedName);
                                                    }
                                            }
                                        }
                                    }
                                }
                                else if (pass == LookupCategory.Members)
                                {
                                    // In the Members pass, a non-static class declares "this" of
                                    // its own type. When it has a base class, it also declares
                                    // "base", typed as the framework name of that class.
                                    var isStaticClass = StringFunctions.IndexOfUnqualified(self, CSharpKeywords.Static, 0, false, true, false) > -1;
                                    if (!isStaticClass)
                                    {
                                        SourceDeclarationRegistry.AddVariable("this", true, true, className, className, false, 0, false, false, false, "", "", false, false, false, false, false, false, className);
                                        if (LHS.Length > 0)
                                        {
                                            var baseTypeName = CSharpSource.GetFrameworkTypeName(LHS);
                                            SourceDeclarationRegistry.AddVariable("base", true, true, className, baseTypeName, false, 0, false, false, false, "", "", false, false, false, false, false, false, LHS);
                                        }
                                    }
                                }
                            }
                            break;

                        case LineType.StructureHeader:
                            var structName = DeclarationLineParser.GetStructName(self);
                            // Unlike a class, a struct whose name cannot be parsed pushes no
                            // typeStack entry and is not entered.
                            if (structName.Length > 0)
                            {
                                List<string> structGenericParameters; Dictionary<string, List<string>> structGenericConstraints;
                                CSharpConverter.GetGenericParametersAndConstraints(self, out structGenericParameters, out structGenericConstraints);
                                if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                {
                                    if (DeclarationScope._g1267) 
                                    {
                                        _g1808.RecordTypeName(structName);
                                    }
                                    CS_ToCPPConverter.CppConversionHelper.AddUserType(DeclarationScope.NamespaceName, DeclarationScope.TypeName, structName, fileName, sourcePath, false);
                                    RecordUsedAliases(self, aliases, fileName);
                                    // The qualified name is built before EnterType; for example,
                                    // scope Geometry and name Point give Geometry.Point. The cache
                                    // is searched for exactly that name before a new entry is
                                    // stored.
                                    var structScope = DeclarationScope.QualifiedTypeName;
                                    var qualifiedStructName = (structScope.Length > 0 ? structScope + "." : "") + structName;
                                    var structInfo = cs2cpp_ClassesStructsInterfaces.CachedClassEntryExactMatch(qualifiedStructName);
                                    if (structInfo == null)
                                    {
                                        structInfo = new ClassCacheEntry(structName, qualifiedStructName, TypeKind.StructType, CSharpConverter.GetGenericParameters(self));
                                        cs2cpp_ClassesStructsInterfaces.StoreCachedClassEntry(structName, structInfo);
                                    }

                                    var structStartsWithModifier = OrdinalStringExtensions.StartsWithOrdinal(self.TrimStart(), CSharpKeywords.Private);
                                    DeclaredClassRecords.RecordClass(qualifiedStructName, structStartsWithModifier);

                                    _g613.AddType(DeclarationScope.NamespaceName, structName, "");
                                    if (DeclarationScope.TypeName.Length > 0) { AddScopedType(structName); }
                                }
                                typeStack.Push(new TypeBraceInfo());
                                DeclarationScope.EnterType(structName, structGenericParameters, structGenericConstraints);
                                // In the Members pass a struct declares only "this"; it gets no
                                // "base" variable.
                                if (pass == LookupCategory.Members)
                                {
                                    SourceDeclarationRegistry.AddVariable("this", true, true, structName, structName, false, 0, false, false, false, "", "", false, false, false, false, false, false, structName);
                                }
                            }

                            break;
                        case LineType.InterfaceHeader:
                            // Interface mode starts even when no name is parsed, and the interface
                            // brace counter then decides where it ends.
                            inInterface = true;

                            bool interfaceFlag;
                            interfaceName = DeclarationLineParser.GetInterfaceName(self, out interfaceFlag, interfaceLines);
                            if (interfaceName.Length > 0)
                            {
                                var interfaceScope = DeclarationScope.QualifiedTypeName;
                                fullyQualifiedInterfaceName = (interfaceScope.Length > 0 ? interfaceScope + "." : "") + interfaceName;

                                List<string> interfaceGenericParameters; Dictionary<string, List<string>> interfaceGenericConstraints;
                                CSharpConverter.GetGenericParametersAndConstraints(self, out interfaceGenericParameters, out interfaceGenericConstraints);
                                if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                {
                                    if (DeclarationScope._g1267) 
                                    {
                                        _g1808.RecordTypeName(interfaceName);
                                    }
                                    // interfaceKey is reset before AddInterface, so it stays empty
                                    // unless the registry sets it.
                                    interfaceKey = "";
                                    SourceDeclarationRegistry.AddInterface(self, interfaceName, fullyQualifiedInterfaceName, interfaceFlag, typeStack, fileName, sourcePath, ref interfaceKey);
                                    RecordUsedAliases(self, aliases, fileName);
                                    if (DeclarationScope.TypeName.Length > 0) { AddScopedType(interfaceName); }
                                }
                                DeclarationScope.EnterType(interfaceName, interfaceGenericParameters, interfaceGenericConstraints);

                                // The base interfaces are parsed in three passes, each doing its
                                // own work per base. Exceptions are caught so that a failing base
                                // does not stop the rest.
                                if (pass == LookupCategory.UserBaseClassMembers || pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers || pass == LookupCategory.BaseClasses)
                                {
                                    string interfaceBaseName, interfaceBaseExpression;
                                    List<BaseTypeEntry> interfaceBaseTypes;
                                    List<string> interfaceTypeArguments, interfaceInterfaces;
                                    DeclarationLineParser.ParseBaseList(self, TypeKind.InterfaceType, out interfaceBaseName, out interfaceBaseTypes, out interfaceBaseExpression, out interfaceTypeArguments, out interfaceInterfaces);
                                    if (interfaceBaseTypes != null)
                                    {
                                        foreach (var baseInterface in interfaceBaseTypes)
                                        {
                                            if (pass == LookupCategory.UserBaseClassMembers)
                                            {
                                                try
                                                {
                                                    SourceDeclarationRegistry.InheritMembersFromBaseInterface(baseInterface.WrittenName, baseInterface.UnqualifiedName, baseInterface.TypeArguments);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                                            {
                                                try
                                                {
                                                    AssemblyTypeHelper.ReferencedAssemblyTypes.InheritBaseTypeMembers(baseInterface.WrittenName, baseInterface.UnqualifiedName, interfaceName, baseInterface.TypeArgumentCount);
                                                }
                                                catch
                                                { 
                                                }
                                            }
                                            else if (pass == LookupCategory.BaseClasses)
                                            {
                                                // In the base classes pass, a copy of each base
                                                // entry is appended to the BaseInterfaces of the
                                                // current cached type.
                                                var baseInterfaceCopy = new BaseTypeEntry(baseInterface.UnqualifiedName, baseInterface.WrittenName, baseInterface.QualifiedName, baseInterface.TypeArguments);
                                                var interfaceInfo = cs2cpp_ClassesStructsInterfaces.CurrentClassType;
                                                if (interfaceInfo != null)
                                                {
                                                    interfaceInfo.BaseInterfaces.Add(baseInterfaceCopy);
                                                }
                                                if (DeclarationScope._g1267) 
                                                {
                                                    _g1808.RecordTypeName(baseInterface.UnqualifiedName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case LineType.EnumHeader:
                            // Enum mode starts whatever the pass, so the inEnum branch consumes
                            // the body lines.
                            inEnum = true;
                            enumName = DeclarationLineParser.GetEnumName(self);
                            if (enumName.Length > 0 && pass == LookupCategory.TypesIndexersAndAssemblyBaseClassMembers)
                            {
                                if (DeclarationScope._g1267) { _g1808.RecordTypeName(enumName); }
                                // The underlying type is whatever follows the first ":"; for
                                // example, "enum Level : byte" passes "byte" to
                                // GetPrimitiveTypeCode. Without a colon the type is Int.
                                var colonIndex = self.IndexOf(':');
                                PrimitiveTypeCode enumType;
                                if (colonIndex > -1)
                                {
                                    enumType = SyntaxIdentification.GetPrimitiveTypeCode(self.Substring(colonIndex + 1).Trim());
                                }
                                else
                                {
                                    enumType = PrimitiveTypeCode.Int;
                                }

                                // Private enums, and enums inside a type with no access modifier,
                                // are stored as nested under their simple name; all others are
                                // stored under their qualified name.
                                if (DeclarationLineParser.GetAccessModifier(self) == CSharpKeywords.Private
                                    || (typeStack.Count > 0 && !DeclarationLineParser.HasAccessModifier(self)))
                                {
                                    AddNestedEnum(enumName, enumType, isEnumFlags);
                                }
                                else
                                {
                                    AddEnum(enumName, enumType, isEnumFlags);
                                }

                                var enumScope = DeclarationScope.QualifiedTypeName;
                                string qualified_Type;
                                if (enumScope.Length > 0)
                                {
                                    qualified_Type = enumScope + "." + enumName;
                                }
                                else
                                {
                                    qualified_Type = enumName;
                                }
                                // Every enum gets a cache entry of enum kind with no generic
                                // parameters, which lets IsEnum find it.
                                var enumInfo = new ClassCacheEntry(enumName, qualified_Type, TypeKind.EnumType, null);
                                cs2cpp_ClassesStructsInterfaces.StoreCachedClassEntry(enumName, enumInfo);

                                if (DeclarationScope.TypeName.Length > 0) { AddScopedType(enumName); }

                                _g613.AddType(DeclarationScope.NamespaceName, enumName, "");
                                // AddUserType gets true as its last argument here, where classes
                                // and structs pass false.
                                CS_ToCPPConverter.CppConversionHelper.AddUserType(DeclarationScope.NamespaceName, DeclarationScope.TypeName, enumName, fileName, sourcePath, true);
                            }
                            break;
                        case LineType.EventDeclaration:
                        case LineType.ExplicitEventHeader:
                            // An explicit event header has accessor bodies, so method mode is
                            // entered to pass over them.
                            if (kind == LineType.ExplicitEventHeader)
                            {
                                inMethod = true;
                                Curly = 0;
                            }
                            if (pass == LookupCategory.Members)
                            {
                                string eventName, eventType;
                                DeclarationLineParser.ParseEventDeclaration(self, out eventName, out eventType);
                                if (eventName.Length > 0)
                                {
                                    var eventModifier = DeclarationLineParser.GetAccessModifier(self);
                                    // The registry keeps the event's delegate type and its type
                                    // arguments apart.
                                    string eventTypeName, eventTypeArguments;
                                    GenericsHelper.SplitGenericType(eventType, out eventTypeName, out eventTypeArguments);
                                    // Static is detected by the keyword appearing unqualified
                                    // anywhere in the line. An event with no modifier counts as
                                    // private.
                                    SourceDeclarationRegistry.AddEvent(eventName, DeclarationScope.QualifiedTypeName, StringFunctions.IndexOfUnqualified(self, CSharpKeywords.Static, 0, false, true, false) > -1, eventTypeName, eventTypeArguments, eventModifier == CSharpKeywords.Private || eventModifier.Length == 0, eventModifier == CSharpKeywords.Protected);
                                }
                            }

                            break;
                        case LineType.FieldDeclaration:
                            // In the Members pass, alias use is recorded and the line is then
                            // passed to ConvertFieldDeclaration with the innermost type name.
                            if (pass == LookupCategory.Members)
                            {
                                RecordUsedAliases(self, aliases, fileName);
                                string fieldInfo;
                                DeclarationConverter.ConvertFieldDeclaration(ref self, DeclarationScope.GetInnermostTypeName(), true, false, false, out fieldInfo);
                            }
                            break;
                        case LineType.UsingStatement:
                            bool usingFlag1;
                            string usingText1;
                            // Using directives are processed in every pass, filling imports and
                            // aliases for the lines that follow.
                            DeclarationConverter.ConvertUsingDirective(ref self, imports, aliases, out usingText1, out usingFlag1);
                            break;
                        case LineType.NamespaceStatement:
                            // Opens a namespace with its own brace counter, which the next "{"
                            // raises and closing lines lower.
                            var namespaceName = DeclarationLineParser.GetNamespaceName(self);
                            DeclarationScope.EnterNamespace(namespaceName);
                            namespaceStack.Push(new NamespaceBraceInfo());
                            break;
                        case LineType.Other:
                            // In the Members pass in native mode, a lock statement's expression
                            // inside its first parentheses is recorded as a declared name, unless
                            // that expression is the this keyword itself.
                            if (pass == LookupCategory.Members && ConversionController.IsNative && StringFunctions.StartsWithText(self.TrimStart(), CSharpKeywords.Lock, false, true))
                            {
                                var openParen = self.IndexOf('(');
                                var closeParen = StringFunctions.FindClosingBracket(self, openParen, BracketType.Round);
                                if (closeParen > -1)
                                {
                                    var RHS3 = StringFunctions.GetBracketContents(self, openParen, closeParen).Trim();
                                    if (RHS3 != CSharpKeywords.This)
                                    {
                                        // Only the first matching prefix is removed: "this.gate"
                                        // gives gate, and so does "Cache.gate" inside class Cache.
                                        if (OrdinalStringExtensions.StartsWithOrdinal(RHS3, CSharpKeywords.This + "."))
                                        {
                                            RHS3 = RHS3.Substring((CSharpKeywords.This + ".").Length);
                                        }
                                        else if (OrdinalStringExtensions.StartsWithOrdinal(RHS3, DeclarationScope.GetInnermostTypeName() + "."))
                                        {
                                            RHS3 = RHS3.Substring((DeclarationScope.GetInnermostTypeName() + ".").Length);
                                        }
                                        else if (OrdinalStringExtensions.StartsWithOrdinal(RHS3, DeclarationScope.QualifiedTypeName + "."))
                                        {
                                            RHS3 = RHS3.Substring((DeclarationScope.QualifiedTypeName + ".").Length);
                                        }
                                        SourceDeclarationRegistry.AddDeclaredName(RHS3);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch
                {
                }
            }
        }
        finally
        {
            // Runs on normal completion, cancellation and exceptions alike; "snippet" is reported
            // when no file name was given.
            ConverterWarningsNotes.SuppressWarningNoteTodoTasks = false;
            DeclarationScope.IsAcquiringCodeDetails = false;

            CodeDetailsDiagnostics.EndScan(fileName.Length > 0 ? fileName : "snippet", (Environment.TickCount - startTicks), "ACD");
        }
    }

    internal static List<string> ShortHandProperties
    {
        get
        {
            // Lists the short-hand properties of the type DeclarationScope names at the time of
            // the call, or returns null when none were recorded for it.
            if (shortHandPropertiesByScope.ContainsKey(DeclarationScope.QualifiedTypeName))
            {
                return shortHandPropertiesByScope[DeclarationScope.QualifiedTypeName];
            }

            return null;
        }
    }

    /// <summary>
    /// Gives the name of a short-hand property, the identifier before its accessor block:
    /// "public int Count { get; set; }" gives "Count".
    /// </summary>
    private static string GetShortHandPropertyName(string line)
    {
        // Without a "{" the whole line is searched for its trailing identifier.
        var braceIndex = line.IndexOf('{');
        return IdentifierHelper.GetTrailingIdentifier(braceIndex > -1 ? line.Substring(0, braceIndex) : line);
    }

    internal static void RemoveShortHandProperties()
    {
        // Drops the current type's list, so ShortHandProperties returns null for that type
        // afterwards.
        if (shortHandPropertiesByScope.ContainsKey(DeclarationScope.QualifiedTypeName))
        {
            shortHandPropertiesByScope.Remove(DeclarationScope.QualifiedTypeName);
        }
    }

    private static void RecordUsedAliases(string line, Dictionary<string, string> aliases, string fileName)
    {
        // Checks each alias value (aliases[key]) against the line, not the keys, and records every
        // value found under fileName.
        foreach (string key in aliases.Keys)
        {
            if (StringFunctions.IndexOfUnqualified(line, aliases[key], 0, false, true, false) > -1)
            {
                if (!usedAliasesByFile.ContainsKey(fileName))
                {
                    usedAliasesByFile.Add(fileName, new List<string>());
                }
                usedAliasesByFile[fileName].Add(aliases[key]);
            }
        }
    }

    internal static bool IsAliasUsed(string alias, string fileName)
    {
        // False for a file with no recorded aliases; otherwise a plain search of that file's list.
        return usedAliasesByFile.ContainsKey(fileName) && usedAliasesByFile[fileName].Contains(alias);
    }

    internal static List<string> GetExtendedTypes(string name)
    {
        // Looks up the class cache by exact name. Returns null when there is no entry; otherwise
        // returns ExtendedTypes, which stays null until a native static operator adds to it.
        var typeInfo = cs2cpp_ClassesStructsInterfaces.CachedClassEntryExactMatch(name);
        if (typeInfo != null)
        {
            return typeInfo.ExtendedTypes;
        }
        return null;
    }

    /// <summary>
    /// Being a class lets Peek().OpenBraces++ change the counter held in the stack itself.
    /// </summary>
    internal class TypeBraceInfo
    {
        internal int OpenBraces;
    }

    /// <summary>
    /// Plays the same role for namespaces: it is popped when its count returns to zero.
    /// </summary>
    internal class NamespaceBraceInfo
    {
        internal int OpenBraces;
    }
}

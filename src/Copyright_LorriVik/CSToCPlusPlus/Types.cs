/*
 * Describes one type referenced in source being converted to C++, and uses that description to
 * rewrite text expressions of that type inside a line. The constructor resolves the name through
 * the type registry unless lookup is skipped. It collects replacement rules, turns arrays into
 * std::vector when settings ask for it, and sets classification flags such as reference, nullable,
 * enum, string, iterator and collection kind. It may also build nested Types for the first type
 * argument or the first base type. ConvertUsage takes a span in a line, stretches it over indexers
 * to follow those nested types, and hands it to the replacement, rename, initializer, nullable,
 * enum and standard-library handlers. These handlers edit the line and the span indices through
 * ref parameters, so each insertion must keep the indices in step.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Copyright_LorriVik.CSToCPlusPlus
{
    /// <summary>
    /// After construction an instance is only read, except that ConvertUsage passes IteratorState
    /// by ref to the iterator handler, which may change it on whichever instance the walk reached.
    /// </summary>
    internal class Types
    {
        /// <summary>
        /// Rules from TypeReplacementHandler for the original name or for every expanded candidate
        /// name. ConvertUsage tries them before any other handler and stops as soon as one applies.
        /// </summary>
        internal List<TypeReplacement> Replacements;
        internal bool IsArray;
        /// <summary>
        /// When true, a ".Length" following an array expression is left as written instead of being
        /// turned into a length expression.
        /// </summary>
        internal bool SkipArrayLength;
        /// <summary>
        /// Number of dimensions taken from the square-bracket suffix. ConvertUsage only widens the
        /// span over an index whose rank matches this value.
        /// </summary>
        internal int ArrayRank;
        /// <summary>
        /// True when UserType or LibraryType was found. The lookup only runs for types with no base
        /// types that are neither enums nor nullable.
        /// </summary>
        internal bool HasGenericTypeInfo;
        internal UserTypeInfo UserType;
        internal LibraryTypeInfo LibraryType;
        internal bool IsReferenceType;
        internal bool IsNullable;
        internal bool IsEnum;
        internal bool IsComplex;
        internal bool IsString;
        internal bool IsStringBuilder;
        /// <summary>
        /// Filled only when the registry found the type and the standard library is in use;
        /// ConvertUsage passes it to ApplyMemberRenames.
        /// </summary>
        internal List<string> MemberRenames;
        internal bool IsWString;
        internal bool IsException;
        internal bool IsMap;
        internal bool IsVector;
        internal bool IsArrayAsVector;
        internal bool IsList;
        internal bool IsDeque;
        internal bool IsStack;
        internal bool IsSet;
        internal bool IsUnorderedSet;
        internal bool IsTuple;
        internal bool IsIterator;
        /// <summary>
        /// Holds the isIterator argument exactly as it was given. IsIterator can also become true
        /// from name suffixes, so the two flags can differ.
        /// </summary>
        internal bool IsIteratorDeclaration;
        /// <summary>
        /// An index of -1 means "none". When an array becomes a vector, the constructor moves an
        /// index into its Saved slot and sets the live one to -1.
        /// </summary>
        internal TypeModifiers Modifiers;
        internal bool HasBaseTypes;
        /// <summary>
        /// Built only for types without type arguments, from the first entry of BaseTypes.
        /// </summary>
        internal Types BaseType;
        /// <summary>
        /// Kept so that nested element and base types are built with the same lookup mode as this
        /// one.
        /// </summary>
        private bool skipLookup;
        internal bool HasElementType;
        internal Types ElementType;
        /// <summary>
        /// Static and shared by every constructor call. While it is true, a nested constructor
        /// skips building its own base type. This stops the chain when a base maps to the same
        /// unqualified name as the type being built.
        /// </summary>
        private static bool creatingBaseType;
        /// <summary>
        /// These start as empty strings so later Length checks still work when the constructor
        /// returns early on an empty name.
        /// </summary>
        internal string Name = "";
        internal string OriginalName = "";
        internal string TypeArguments = "";
        internal string OriginalTypeArguments = "";
        internal string ArraySuffix = "";
        internal string NullableUnderlyingType = "";
        /// <summary>
        /// Stays OtherType unless the iterator branch of the constructor picks a more specific
        /// kind.
        /// </summary>
        internal CollectionKind IteratorKind = CollectionKind.OtherType;
        /// <summary>
        /// Passed by ref to ConvertIteratorUsage, so state written during one call is seen by the
        /// next call on the same instance.
        /// </summary>
        internal string IteratorState = "";
        /// <summary>
        /// Copies of base type info from the framework tables or from declared types. Only the
        /// first entry is used to build BaseType.
        /// </summary>
        internal List<BaseTypeInfo> BaseTypes = new List<BaseTypeInfo>();

        /// <summary>
        /// typeName is the already mapped name and originalTypeName is the name as it appears in
        /// the source. Callers below pass TypeMapper.MapType(x) and x respectively. The modifiers
        /// value is stored and may have its array or nullable index moved.
        /// </summary>
        internal Types(string typeName, string typeArguments, string arraySuffix, bool skipArrayLength, string originalTypeName, bool isIterator, bool isKeyCollection, bool isValueCollection, TypeModifiers modifiers, bool skipLookup)
        {
            // An empty name leaves every flag false, every string empty, and Replacements null.
            if (typeName.Length == 0)
                return;

            bool found = false;
            TypeEntry entry = null;
            TypeDeclaration declaration = null;

            // This arity is used for the registry, generic-info and usage-tracker lookups. It is
            // computed from the arguments as passed, before any array-to-vector rewrapping.
            int typeArgumentCount = GenericTypeHelper.CountTypeArguments(typeArguments);

            if (skipLookup)
                Name = typeName;
            else {
                // A hit supplies the full name, the declaration used by replacements and
                // unknown-type handling, and the declaration kind used later to decide enum and
                // struct status.
                found = TypeRegistry.TryFindType(typeName, typeArgumentCount, out entry);
                if (found) {
                    Name = entry.FullName;

                    if (ConversionOptions.UseStandardLibrary)
                        MemberRenames = UserTypeRegistry.GetMemberRenames(entry.FullName);

                    declaration = entry.Declaration;
                }
                else
                    Name = typeName;
            }

            OriginalName = originalTypeName;

            if (typeArguments.Length > 0) {
                // Two forms are kept: a dotted form for source-side lookups and a
                // formatter-converted form for output text.
                OriginalTypeArguments = typeArguments.Replace("::", ".");
                TypeArguments = typeArguments;
                TypeNameFormatter.ConvertTypeArguments(ref TypeArguments);
            }

            this.skipLookup = skipLookup;

            // Direct lookup queries replacements for the original name only. Otherwise,
            // replacements for every candidate name from the expander are concatenated in
            // candidate order, with a fallback to the original name when the expander yields none.
            if (ConversionContext.UseDirectLookup) {
                Replacements = TypeReplacementHandler.GetReplacements(OriginalName, typeArguments, declaration);
            }
            else {
                List<string> candidateNames = TypeNameExpander.GetCandidateNames(OriginalName, OriginalTypeArguments);
                if (candidateNames.Count > 0) {
                    Replacements = new List<TypeReplacement>();
                    foreach (string candidateName in candidateNames) {
                        List<TypeReplacement> candidateReplacements = TypeReplacementHandler.GetReplacements(candidateName, typeArguments, declaration);
                        Replacements.AddRange(candidateReplacements);
                    }
                }
                else
                    Replacements = TypeReplacementHandler.GetReplacements(OriginalName, typeArguments, declaration);
            }

            Modifiers = modifiers;

            if (arraySuffix.Length > 0) {
                if (ConverterSettings.ConvertArraysToVectors && ConversionOptions.UseStandardLibrary) {
                    // Only one index is saved: ArrayIndex takes priority over NullableIndex.
                    // Clearing ArrayIndex also lets the type reach the usage tracker below, which
                    // skips types with an array index.
                    if (Modifiers.ArrayIndex > -1) {
                        Modifiers.SavedArrayIndex = Modifiers.ArrayIndex;
                        Modifiers.ArrayIndex = -1;
                    }
                    else if (Modifiers.NullableIndex > -1) {
                        Modifiers.SavedNullableIndex = Modifiers.NullableIndex;
                        Modifiers.NullableIndex = -1;
                    }

                    // Counts '[' characters. For example, a jagged suffix "[][]" gives 2 on a Name
                    // of "int", which produces TypeArguments "<std::vector<int>>" and
                    // OriginalTypeArguments "<List<int>>".
                    int dimensions = StringFunctions.CountOccurrences(arraySuffix, '[', false);

                    IsArrayAsVector = true;

                    if (dimensions == 1) {
                        TypeArguments = "<" + Name + TypeArguments + ">";
                        OriginalTypeArguments = "<" + OriginalName + OriginalTypeArguments + ">";
                    }
                    else {
                        TypeArguments = "<" + StringFunctions.Repeat(dimensions - 1, "std::vector<") + Name + TypeArguments + StringFunctions.Repeat(dimensions - 1, ">") + ">";
                        OriginalTypeArguments = "<" + StringFunctions.Repeat(dimensions - 1, "List<") + OriginalName + OriginalTypeArguments + StringFunctions.Repeat(dimensions - 1, ">") + ">";
                    }

                    // From here on the type is treated as a vector in both the target and the
                    // source form.
                    Name = "std::vector";
                    OriginalName = "System.Collections.Generic.List";
                    // Reassigning the parameter makes the later iterator-suffix checks look at the
                    // wrapped List form instead of the original arguments.
                    typeArguments = OriginalTypeArguments;
                }
                else {
                    // With the vector conversion off, the type stays an array and keeps its suffix
                    // and rank for indexing in ConvertUsage.
                    IsArray = true;
                    ArraySuffix = arraySuffix;
                    ArrayRank = BracketHelper.GetRank(arraySuffix, BracketType.Square);
                }
            }

            SkipArrayLength = skipArrayLength;

            bool isSystemType = false;
            string systemTypeName;

            // A name counts as a system type only when the registry did not find it and it starts
            // with "System.".
            if (found)
                systemTypeName = "";
            else if (StringMatching.StartsWithOrdinal(Name, "System.")) {
                systemTypeName = Name;
                isSystemType = true;
            }
            else
                systemTypeName = "";

            if (isSystemType) {
                // System types take their enum, value-type and base-type facts from the framework
                // library tables. An enum is never a reference type, and its base types are not
                // collected.
                IsNullable = systemTypeName == "System.Nullable";
                IsEnum = LibraryTypes.Framework.IsEnum(systemTypeName);

                if (IsEnum) {
                    IsReferenceType = false;
                }
                else {
                    IsReferenceType = !BuiltInTypes.IsValueType(systemTypeName) && !LibraryTypes.Framework.IsValueType(systemTypeName);

                    List<BaseTypeInfo> libraryBaseTypes = LibraryTypes.Framework.GetBaseTypes(systemTypeName);
                    if (libraryBaseTypes != null && libraryBaseTypes.Count > 0) {
                        HasBaseTypes = true;
                        foreach (BaseTypeInfo baseType in libraryBaseTypes)
                            BaseTypes.Add(new BaseTypeInfo(baseType.Name, baseType.Namespace, baseType.IsInterface, baseType.FullName, baseType.Position, baseType.IsGeneric));
                    }
                }
            }
            else {
                // Non-system types take enum status from the declaration kind when found, and
                // otherwise from TypeMapper.
                if (found)
                    IsEnum = entry.Kind == DeclarationKind.EnumType;
                else
                    IsEnum = TypeMapper.IsEnum(OriginalName);

                // Reference type unless it is an enum, a found struct declaration, or a name
                // TypeMapper calls a value type. For example, a found StructType gives false.
                IsReferenceType = !IsEnum && (!found || entry.Kind != DeclarationKind.StructType) && !TypeMapper.IsValueType(Name);

                IsNullable = BuiltInTypes.IsNullableType(OriginalName);

                List<BaseTypeInfo> declaredBaseTypes = TypeMapper.GetBaseTypes(OriginalName);
                if (declaredBaseTypes != null && declaredBaseTypes.Count > 0) {
                    HasBaseTypes = true;
                    foreach (BaseTypeInfo baseType in declaredBaseTypes)
                        BaseTypes.Add(new BaseTypeInfo(baseType.Name, baseType.Namespace, baseType.IsInterface, baseType.FullName, baseType.Position, baseType.IsGeneric));
                }
            }

            // Generic info is searched only when the type has no base types and is neither an enum
            // nor nullable. System names search the framework table alone. Other names search the
            // user registry, then the extensions table, then the framework table, and stop at the
            // first hit.
            if (HasBaseTypes == false && IsEnum == false && IsNullable == false) {
                if (isSystemType) {
                    LibraryType = LibraryTypes.Framework.FindGenericType(systemTypeName, typeArgumentCount);
                    HasGenericTypeInfo = (LibraryType != null);
                }
                else {
                    UserType = UserTypeRegistry.FindType(OriginalName, typeArgumentCount);
                    HasGenericTypeInfo = (UserType != null);
                    if (HasGenericTypeInfo == false) {
                        LibraryType = LibraryTypes.Extensions.FindGenericType(OriginalName, typeArgumentCount);
                        HasGenericTypeInfo = (LibraryType != null);
                        if (HasGenericTypeInfo == false)
                        {
                            LibraryType = LibraryTypes.Framework.FindGenericType(OriginalName, typeArgumentCount);
                            HasGenericTypeInfo = (LibraryType != null);
                        }
                    }
                }
            }

            // The underlying type is the mapped contents of the angle brackets at the start of
            // TypeArguments. A nullable with no type arguments is demoted to non-nullable.
            if (IsNullable) {
                if (TypeArguments.Length > 0) {
                    string underlyingType = BracketHelper.GetContents(TypeArguments, 0, BracketType.Angle);
                    NullableUnderlyingType = TypeMapper.MapTypeWithArguments(underlyingType, "");
                }
                else
                    IsNullable = false;
            }

            // Only non-system types with no array index are recorded, and names listed in
            // NonTrackedTypes are skipped. The arity recorded is 0 when there are no type
            // arguments.
            if (!isSystemType && Modifiers.ArrayIndex == -1 && !NonTrackedTypes.Contains(Name)) {
                if (TypeArguments.Length > 0)
                    TypeUsageTracker.Register(Name, typeArgumentCount);
                else
                    TypeUsageTracker.Register(Name, 0);
            }

            IsIteratorDeclaration = isIterator;

            // String, iterator and collection classification runs only for types that are not
            // nullable, have no generic info and are not enums. Without the standard library only
            // IsString can be set here.
            if (!IsNullable && !HasGenericTypeInfo && !IsEnum) {
                if (!ConversionOptions.UseStandardLibrary) {
                    IsString = !IsArray && BuiltInTypes.GetCategory(OriginalName) == BuiltInCategory.String;
                }

                if (ConversionOptions.UseStandardLibrary) {
                    // An iterator is recognized from the isIterator argument, from a
                    // "::const_iterator" suffix on the name or arguments, or from an ".Enumerator"
                    // suffix on the arguments.
                    IsIterator = isIterator || StringMatching.EndsWithOrdinal(Name, "::const_iterator") || StringMatching.EndsWithOrdinal(typeArguments, "::const_iterator") || StringMatching.EndsWithOrdinal(typeArguments, ".Enumerator");

                    // Checks run in this order and the first match wins. If none matches, the kind
                    // stays OtherType.
                    if (IsIterator) {
                        if (Name == "std::vector")
                            IteratorKind = CollectionKind.GenericList;
                        else if (isKeyCollection)
                            IteratorKind = CollectionKind.DictionaryKeyCollectionType;
                        else if (isValueCollection)
                            IteratorKind = CollectionKind.DictionaryValueCollectionType;
                        else if (isIterator && (Name == "KeyValuePair" || Name == "System.Collections.Generic.KeyValuePair"))
                            IteratorKind = CollectionKind.DictionaryType;
                        else if (StringMatching.StartsWithOrdinal(Name, "std::map") || StringMatching.StartsWithOrdinal(Name, "std::unordered_map"))
                            IteratorKind = CollectionKind.DictionaryType;
                    }
                    else if (OriginalTypeArguments.Length > 0 && (Name == "KeyValuePair" || Name == "System.Collections.Generic.KeyValuePair")) {
                        // A KeyValuePair with type arguments is treated as a dictionary iterator
                        // even when it was not declared as one.
                        IsIterator = true;
                        IteratorKind = CollectionKind.DictionaryType;
                    }

                    if (IsIterator == false) {
                        // Names written with '.' or '::' separators both match. A wide string sets
                        // IsString as well, so string checks elsewhere still see it.
                        if (Name.Replace(".", "::") == "std::wstring") {
                            IsWString = true;
                            IsString = true;
                        }
                        else if (Name == "StringBuilder")
                            IsStringBuilder = true;
                        else {
                            // Names that are neither system types nor std:: types are passed on to
                            // UnknownTypeHandler together with this instance, so that handler can
                            // set more state.
                            SetCollectionFlags(Name);
                            if (isSystemType == false && StringMatching.StartsWithOrdinal(Name, "std::") == false)
                                UnknownTypeHandler.Handle(declaration, Name, this, typeArgumentCount, found);
                        }
                    }
                }
            }

            // Only wrapper or collection-wrapper names with type arguments get an element type.
            // Iterator-typed arguments and an empty first argument are excluded.
            if (TypeArguments.Length > 0) {
                HasElementType = WrapperTypes.IsElementWrapper(OriginalName) || WrapperTypes.IsCollectionWrapper(OriginalName);
                if (HasElementType) {
                    if (StringMatching.EndsWithOrdinal(TypeArguments, "::iterator") || StringMatching.EndsWithOrdinal(TypeArguments, "::const_iterator"))
                        HasElementType = false;
                    else {
                        string firstTypeArgument = GenericTypeHelper.GetFirstTypeArgument(OriginalTypeArguments);
                        if (firstTypeArgument.Length == 0)
                            HasElementType = false;
                        else {
                            // HasBaseTypes is set here as well, so the later base-type branch is
                            // never reached for this type.
                            HasBaseTypes = true;
                            string elementName, elementTypeArguments, elementArraySuffix;
                            ExpressionParser.SplitTypeName(firstTypeArgument, out elementName, out elementTypeArguments, out elementArraySuffix);
                            string mappedElementName = TypeMapper.MapType(elementName);
                            // The element type is built recursively from the first type argument
                            // with fresh modifiers. For example, List<List<int>> yields element
                            // List<int>, whose element is int.
                            ElementType = new Types(mappedElementName, elementTypeArguments, elementArraySuffix, false, elementName, false, false, false, new TypeModifiers(), this.skipLookup);
                        }
                    }
                }
            }
            else if (HasBaseTypes && !creatingBaseType) {
                // Reached only for types without type arguments, and only when no outer
                // constructor is building a self-named base.
                string baseName, baseTypeArguments, baseArraySuffix;
                ExpressionParser.SplitTypeName(BaseTypes[0].FullName, out baseName, out baseTypeArguments, out baseArraySuffix);
                string unqualifiedName = ExpressionParser.GetUnqualifiedName(Name);
                string mappedBaseName = TypeMapper.MapType(baseName);
                // For example, Name "Foo" with base "Bar.Foo" sets the flag, so the nested
                // constructor for Bar.Foo builds no further base. Any other base lets the chain
                // continue through its own base.
                creatingBaseType = mappedBaseName == unqualifiedName || StringMatching.EndsWithOrdinal(mappedBaseName, "." + unqualifiedName);
                try {
                    BaseType = new Types(mappedBaseName, baseTypeArguments, baseArraySuffix, false, baseName, false, false, false, new TypeModifiers(), this.skipLookup);
                }
                finally {
                    // Reset in finally so a throwing nested constructor cannot leave later types
                    // unable to build base types.
                    creatingBaseType = false;
                }
            }
        }

        /// <summary>
        /// Sets at most one flag, and unknown names set nothing. It can be called from outside the
        /// constructor, where it only adds flags and never clears them.
        /// </summary>
        internal void SetCollectionFlags(string typeName)
        {
            // Dots are turned into '::' so both "std.map" and "std::map" match.
            switch (typeName.Replace(".", "::"))
            {
                case "std::exception":
                case "std::invalid_argument":
                case "std::overflow_error":
                case "std::out_of_range":
                    IsException = true;
                    break;
                case "std::map":
                case "std::unordered_map":
                    IsMap = true;
                    break;
                case "std::vector":
                    IsVector = true;
                    break;
                case "std::list":
                    IsList = true;
                    break;
                case "std::deque":
                    IsDeque = true;
                    break;
                case "std::stack":
                    IsStack = true;
                    break;
                case "std::set":
                    IsSet = true;
                    break;
                case "std::unordered_set":
                    IsUnorderedSet = true;
                    break;
                case "std::complex":
                    IsComplex = true;
                    break;
                case "std::tuple":
                    IsTuple = true;
                    break;
            }
        }

        /// <summary>
        /// The span [start, end) marks the expression within line, with end exclusive as the
        /// Substring call shows. Handlers may rewrite the line and move the span. A negative
        /// lineCounter disables replacement rules. lines, lineIndex and output are passed through
        /// to handlers that need neighbouring lines or extra output.
        /// </summary>
        internal void ConvertUsage(ref string line, string memberName, ref int start, ref int end, string containerName, List<string> lines, int lineIndex, ref int lineCounter, StringBuilder output, ConversionScope scope = null)
        {
            string originalName = OriginalName;
            string originalTypeArguments = OriginalTypeArguments;
            string arraySuffix = ArraySuffix;
            Types type;

            // When memberName is a type parameter of containerName that resolves to a concrete
            // type, a fresh Types with registry lookup is built for that type and used instead of
            // this one.
            if (GenericTypeHelper.TryResolveTypeParameter(true, containerName, Modifiers, memberName, ref originalName, ref originalTypeArguments, ref arraySuffix)) {
                string mappedName = TypeMapper.MapType(originalName);
                type = new Types(mappedName, originalTypeArguments, arraySuffix, false, originalName, false, false, false, new TypeModifiers(), false);
            }
            else
                type = this;

            // A parenthesized expression has its span widened by one on each side, so "(x)" is
            // handled as a unit. The finally block narrows it back.
            bool parenthesized = ExpressionParser.IsParenthesized(line, start, end);
            if (parenthesized) {
                end = end + 1;
                start = start - 1;
            }

            try {
                string expression = line.Substring(start, end - start);

                int castStart, castEnd, castOperandEnd, foundIndex;
                // If the expression is the operand of a cast, the whole cast is converted first by
                // a recursive call with no member name. The expression is then searched for again
                // from start. If it no longer sits at start, the span moves to where it was found,
                // if anywhere, and this call ends.
                if (CastHandler.TryGetCastOperand(line, start, end, out castStart, out castEnd))
                {
                    castOperandEnd = castEnd + 1;
                    ConvertUsage(ref line, "", ref castStart, ref castOperandEnd, containerName, lines, lineIndex, ref lineCounter, output, scope);
                    foundIndex = StringFunctions.IndexOfWord(line, expression, start, false, true);
                    if (foundIndex != start) {
                        if (foundIndex > -1) {
                            start = foundIndex;
                            end = start + expression.Length;
                        }

                        return;
                    }
                }

                // The first pass handles the type itself. Each later pass steps to the element
                // type, or else to the base type, and only continues when an indexer follows the
                // span. For example, "items[i]" on a List<T> moves on to T with the span covering
                // "items[i]".
                bool firstPass = true;

                // The loop ends when the current type has neither an element type nor a base type,
                // or at any break.
                while (firstPass || (type.HasElementType || type.BaseType != null)) {
                    if (firstPass)
                        firstPass = false;
                    else if (type.HasElementType) {
                        if (type.ElementType == null)
                            break;

                        type = type.ElementType;

                        // Without an indexer, member access applies to the collection itself,
                        // which the earlier pass already handled.
                        if (end >= line.Length || StringFunctions.NextNonSpaceChar(line, end) != '[')
                            break;

                        int openIndex = StringMatching.IndexOfChar(line, '[', end);
                        int closeIndex = BracketHelper.GetMatchingCloseIndex(line, openIndex, BracketType.Square);
                        if (closeIndex <= -1)
                            break;

                        expression = expression + line.Substring(end, 1 + closeIndex - end);
                        end = closeIndex + 1;
                    }
                    else if (type.BaseType != null) {
                        type = type.BaseType;

                        if (end >= line.Length || StringFunctions.NextNonSpaceChar(line, end) != '[')
                            break;

                        int openIndex = StringMatching.IndexOfChar(line, '[', end);
                        // An empty "[]" is not an index, so the walk stops there.
                        if (StringFunctions.NextNonSpaceChar(line, openIndex + 1) == ']')
                            break;

                        int closeIndex = BracketHelper.GetMatchingCloseIndex(line, openIndex, BracketType.Square);
                        if (closeIndex <= -1)
                            break;

                        expression = expression + line.Substring(end, 1 + closeIndex - end);
                        end = closeIndex + 1;
                    }

                    // For arrays, an index with the matching rank widens the span to the element
                    // access. Without an index, only length-style members are handled and the loop
                    // always stops.
                    if (type.IsArray) {
                        if (end >= line.Length)
                            break;

                        if (StringFunctions.NextNonSpaceChar(line, end) == '[') {
                            int openIndex = StringMatching.IndexOfChar(line, '[', end);
                            if (StringFunctions.NextNonSpaceChar(line, openIndex + 1) == ']')
                                break;

                            int rank;
                            // The rank reported for the bracket must equal ArrayRank, so a partial
                            // index into a multi-dimensional array stops the walk.
                            int closeIndex = BracketHelper.GetMatchingCloseIndex(line, openIndex, BracketType.Square, type.ArrayRank, out rank);
                            if (closeIndex <= -1 || rank != type.ArrayRank)
                                break;

                            end = closeIndex + 1;
                            expression = expression + line.Substring(openIndex, 1 + closeIndex - openIndex);
                        }
                        else {
                            if (!ConversionOptions.UseStandardLibrary)
                                break;

                            // For example, for "arr.Length" with start 0 and end 3, the text
                            // "arr.Length" is replaced by the converter's length expression and
                            // end moves to that expression's end.
                            if (!type.SkipArrayLength && end < line.Length + 1 && StringMatching.StartsWithOrdinal(line.Substring(end), ".Length")) {
                                string lengthExpression = ArrayLengthConverter.GetLengthExpression(expression);
                                StringFunctions.ReplaceRange(ref line, start, end + ".Length".Length - start, lengthExpression);
                                end = start + lengthExpression.Length;
                            }

                            if (end >= line.Length + 1)
                                break;

                            // These calls are not rewritten. A note is recorded for the maintainer
                            // of the converted output instead.
                            if (StringMatching.StartsWithOrdinal(line.Substring(end), ".GetLength") || StringMatching.StartsWithOrdinal(line.Substring(end), ".GetUpperBound"))
                            {
                                ConversionNotes.Add(NoteKind.ArrayUpperBound);
                                break;
                            }

                            if (!StringMatching.StartsWithOrdinal(line.Substring(end), ".GetLowerBound"))
                                break;

                            ConversionNotes.Add(NoteKind.ArrayLowerBound);
                            break;
                        }
                    }

                    // A replacement rule that applies ends the call, so none of the handlers below
                    // run for that expression.
                    if (type.Replacements != null && lineCounter > -1 && TypeReplacementHandler.TryApply(ref line, type.Replacements, expression, ref start, ref end, lines, ref lineCounter, output))
                        return;

                    ExpressionConverter.ApplyMemberRenames(ref line, type.MemberRenames, expression, ref start, ref end);

                    // Only assignments are affected, and the initializer rewrite happens after
                    // end, so the span does not need updating.
                    if (type.HasGenericTypeInfo)
                        ConvertAssignment(ref line, expression, type.UserType, type.LibraryType, type.Name, type.TypeArguments, lines, lineIndex, start, end);

                    if (type.IsNullable)
                        ConvertNullableUsage(ref line, expression, type.TypeArguments, type.NullableUnderlyingType, ref start, ref end);

                    if (type.IsEnum)
                        ConvertEnumComparison(ref line, type.Name, ref start, ref end);

                    // Exactly one branch of this chain runs. When both IsArrayAsVector and
                    // IsVector are set, the array-as-vector handler wins because it comes first.
                    if (ConversionOptions.UseStandardLibrary)
                    {
                        // A StringBuilder also registers its helper class, so the helper is
                        // emitted with the output.
                        if (type.IsWString)
                            StandardLibraryWriter.ConvertStringUsage(ref line, expression, ref start, ref end);
                        else if (type.IsStringBuilder) {
                            StandardLibraryWriter.ConvertStringBuilderUsage(ref line, expression, ref start, ref end);
                            HelperClasses.Require(HelperClass.StringBuilderHelper);
                        }
                        else if (type.IsException)
                            StandardLibraryWriter.ConvertExceptionUsage(ref line, expression, ref start, ref end);
                        else if (type.IsMap)
                            StandardLibraryWriter.ConvertMapUsage(ref line, expression, type.TypeArguments, lines, lineIndex, output, scope, ref start, ref end);
                        else if (type.IsArrayAsVector)
                            StandardLibraryWriter.ConvertArrayAsVectorUsage(ref line, expression, start, end);
                        else if (type.IsVector)
                            StandardLibraryWriter.ConvertVectorUsage(ref line, expression, ref start, ref end);
                        else if (type.IsList)
                            StandardLibraryWriter.ConvertListUsage(ref line, expression, ref start, ref end);
                        else if (type.IsDeque)
                            StandardLibraryWriter.ConvertDequeUsage(ref line, expression, ref start, ref end);
                        else if (type.IsStack)
                            StandardLibraryWriter.ConvertStackUsage(ref line, expression, ref start, ref end);
                        else if (type.IsSet)
                            StandardLibraryWriter.ConvertSetUsage(ref line, expression, ref start, ref end);
                        else if (type.IsUnorderedSet)
                            StandardLibraryWriter.ConvertUnorderedSetUsage(ref line, expression, ref start, ref end);
                        else if (type.IsIterator)
                            StandardLibraryWriter.ConvertIteratorUsage(ref line, expression, type.IteratorKind, ref type.IteratorState, ref start, ref end, type.IsIteratorDeclaration);
                        else if (type.IsComplex)
                            StandardLibraryWriter.ConvertComplexUsage(ref line, expression, ref start, ref end);
                        else if (type.IsTuple)
                            StandardLibraryWriter.ConvertTupleUsage(ref line, expression, ref start, ref end);

                        // With smart pointers, a whole statement "x = nullptr;" (whitespace
                        // ignored) on a reference type becomes "x.smartpointerreset();" with the
                        // original indentation, and the call ends.
                        if (type.IsReferenceType && ConverterSettings.UseSmartPointers && StringMatching.RemoveWhitespace(line) == expression + "=nullptr;")
                        {
                            line = StringFunctions.GetIndentation(line) + expression + ".smartpointerreset();";
                            return;
                        }
                    }
                }
            }
            finally
            {
                // This runs on every exit, including early returns, and undoes the parenthesis
                // widening on whatever span is current.
                if (parenthesized) {
                    start = start + 1;
                    end = end - 1;
                }
            }
        }

        /// <summary>
        /// Inserts an enum cast before a literal 0 that is compared to or assigned to the
        /// expression. For example, with enum Color, "c == 0" becomes "c == (Color)0" and "c = 0"
        /// becomes "c = (Color)0". The insertion lies after end, so the span stays valid.
        /// </summary>
        private static void ConvertEnumComparison(ref string line, string enumTypeName, ref int start, ref int end)
        {
            if (end < line.Length) {
                char nextChar = StringFunctions.NextNonSpaceChar(line, end);
                if (nextChar == '!' || nextChar == '=') {
                    // Whitespace is trimmed first, so "c  ==0" still matches. A '!' that does not
                    // start "!=" matches neither branch, and nothing changes.
                    bool isEquality = StringMatching.StartsWithOrdinal(line.Substring(end).TrimStart(), "==");
                    bool isInequality = !isEquality && StringMatching.StartsWithOrdinal(line.Substring(end).TrimStart(), "!=");
                    int operatorIndex = StringMatching.IndexOfChar(line, nextChar, end);

                    if (isEquality || isInequality) {
                        // The literal is looked for two characters past the operator for
                        // comparisons, and one past it for a plain assignment.
                        if (StringFunctions.NextNonSpaceChar(line, operatorIndex + 2) == '0') {
                            int zeroIndex = StringMatching.IndexOfChar(line, '0', operatorIndex + 2);
                            string cast = "(" + enumTypeName + ")";
                            line = line.Insert(zeroIndex, cast);
                        }
                    }
                    else if (nextChar == '=' && StringFunctions.NextNonSpaceChar(line, operatorIndex + 1) == '0') {
                        int zeroIndex = StringMatching.IndexOfChar(line, '0', operatorIndex + 1);
                        string cast = "(" + enumTypeName + ")";
                        line = line.Insert(zeroIndex, cast);
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes the text, puts a space after '=' before the null-pointer keyword, and then
        /// rewrites nullable usage either as std::optional or as the Nullable helper type,
        /// depending on settings.
        /// </summary>
        private static void ConvertNullableUsage(ref string line, string expression, string typeArguments, string underlyingType, ref int start, ref int end)
        {
            ExpressionParser.NormalizeNullableUsage(ref line, expression);
            StringFunctions.ReplaceAll(ref line, "=" + Keywords.NullPointer, "= " + Keywords.NullPointer, true, false, true);

            // With the standard library, only the std::optional conversion is done, and only when
            // enabled. Otherwise the method does nothing further.
            if (ConversionOptions.UseStandardLibrary) {
                if (ConverterSettings.UseStdOptional)
                    StandardLibraryWriter.ConvertOptionalUsage(ref line, expression, underlyingType, ref start, ref end);
            }
            else {
                // An assignment of null becomes a default-constructed Nullable of the same type
                // arguments, and nothing else is done to the line.
                if (end < line.Length && StringMatching.StartsWithOrdinal(line.Substring(end), " = " + Keywords.NullPointer))
                {
                    StringFunctions.ReplaceRange(ref line, end, " = ".Length + Keywords.NullPointer.Length, " = Nullable" + typeArguments + "()");
                    return;
                }

                // Comparisons against non-literal operands are turned into Equals calls first. The
                // checks below then see the already rewritten text.
                ConvertNullableComparisons(ref line, expression, ref start, ref end);

                // For example, "x == 5" and "x != 5" keep their literal operand through the
                // comparison step, and then become "x.GetValueOrDefault() == 5" and
                // "x.GetValueOrDefault() != 5".
                if (end < line.Length) {
                    char nextChar = StringFunctions.NextNonSpaceChar(line, end);
                    int nextIndex = StringMatching.IndexOfChar(line, nextChar, end);

                    // A single '|' or '&' is bitwise, which is not converted and only produces a
                    // note; '||' and '&&' are let through.
                    if ((nextChar == '|' && line[nextIndex + 1] != '|') || (nextChar == '&' && line[nextIndex + 1] != '&'))
                    {
                        ConversionNotes.Add(NoteKind.UsageOfBitwiseOperatorsOnNullableTypes);
                    }
                    else if (nextChar == '=') {
                        if (StringMatching.StartsWithOrdinal(line.Substring(end).TrimStart(), "=="))
                            line = line.Insert(end, ".GetValueOrDefault()");
                    }
                    else {
                        // "!x.Equals(nullptr)" becomes "x.HasValue" with the span found again, and
                        // "x.Equals(nullptr)" becomes "! x.HasValue".
                        if (StringMatching.StartsWithOrdinal(line.Substring(end), ".Equals(nullptr)")) {
                            if (start > 0 && StringFunctions.PreviousNonSpaceChar(line, start - 1) == '!') {
                                int notIndex = StringMatching.LastIndexOfOrdinal(line, "!", start);
                                StringFunctions.ReplaceRange(ref line, notIndex, end - notIndex + ".Equals(nullptr)".Length, expression + ".HasValue");
                                start = StringFunctions.IndexOfWord(line, expression, notIndex, false, true);
                                end = start + expression.Length;
                            }
                            else
                                StringFunctions.ReplaceRange(ref line, start, expression.Length + ".Equals(nullptr)".Length, "! " + expression + ".HasValue");
                        }
                        else if (nextChar == '!')
                            line = line.Insert(end, ".GetValueOrDefault()");
                        else {
                            // This handles the expression as a right-hand operand. For example, "5
                            // == x" becomes "5 == x.GetValueOrDefault()". A following '.' means
                            // the expression is only the start of a member access and is left
                            // alone.
                            if (start > 0 && nextChar != '.') {
                                char previousChar = StringFunctions.PreviousNonSpaceChar(line, start - 1);
                                int previousIndex = StringMatching.LastIndexOfChar(line, previousChar, start - 1);

                                if ((previousChar == '|' && line[previousIndex - 1] != '|') || (previousChar == '&' && line[previousIndex - 1] != '&'))
                                {
                                    ConversionNotes.Add(NoteKind.UsageOfBitwiseOperatorsOnNullableTypes);
                                }
                                else if (previousChar == '=') {
                                    if (StringMatching.EndsWithOrdinal(line.Substring(0, start).TrimEnd(), "==") || StringMatching.EndsWithOrdinal(line.Substring(0, start).TrimEnd(), "!="))
                                        line = line.Insert(end, ".GetValueOrDefault()");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For "expr = initializer", converts the text after '=' with the generic parameter info of
        /// the user type, else the library type, else none. start and end are by value because the
        /// edit lies after end.
        /// </summary>
        private static void ConvertAssignment(ref string line, string expression, UserTypeInfo userType, LibraryTypeInfo libraryType, string typeName, string typeArguments, List<string> lines, int lineIndex, int start, int end)
        {
            // At least three characters must follow end, and the next non-space one must be '='. A
            // following '=' means a comparison, which is skipped.
            if (line.Length > end + 2 && StringFunctions.NextNonSpaceChar(line, end) == '=') {
                int equalsIndex = StringMatching.IndexOfChar(line, '=', end);

                if (equalsIndex > 0 && line[equalsIndex + 1] != '=') {
                    string initializer = line.Substring(equalsIndex + 1).TrimStart();
                    string convertedInitializer;

                    // A user type takes precedence over a library type when both are present.
                    if (userType != null)
                        convertedInitializer = ExpressionConverter.ConvertInitializer(initializer, true, typeName, userType.TypeParameterList, userType.IsGeneric, userType.TypeParameters, typeArguments);
                    else if (libraryType != null)
                        convertedInitializer = ExpressionConverter.ConvertInitializer(initializer, true, typeName, libraryType.TypeParameterList, libraryType.IsGeneric, libraryType.TypeParameters, typeArguments);
                    else
                        convertedInitializer = ExpressionConverter.ConvertInitializer(initializer, false, typeName, "", false, null, typeArguments);

                    // Unchanged initializers leave the line untouched. Otherwise the line is cut
                    // after '=' and rebuilt with one space and the converted text, with ';'
                    // appended if the line has none.
                    if (convertedInitializer != initializer) {
                        line = line.Substring(0, equalsIndex + 1) + " " + convertedInitializer;
                        if (!StringMatching.ContainsChar(line, ';'))
                            line = line + ";";
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once when the line has neither operator, which skips the copy-and-restore
        /// work in ConvertComparison.
        /// </summary>
        private static void ConvertNullableComparisons(ref string line, string expression, ref int start, ref int end)
        {
            // Both operators are tried in turn on the same line and span, "==" first.
            if (StringMatching.IndexOfOrdinal(line, "==") == -1 && StringMatching.IndexOfOrdinal(line, "!=") == -1)
                return;

            ConvertComparison(ref line, expression, "==", "Equals", ref start, ref end);
            ConvertComparison(ref line, expression, "!=", "Equals", ref start, ref end);
        }

        /// <summary>
        /// Rewrites "a == b" as "a.Equals(b)" and "a != b" as "! a.Equals(b)", with the expression
        /// as either operand. It skips literal other operands and keeps start and end on the
        /// expression. Any change is rolled back unless a conversion completed.
        /// </summary>
        private static void ConvertComparison(ref string line, string expression, string comparisonOperator, string methodName, ref int start, ref int end)
        {
            int operatorLength = comparisonOperator.Length;
            string originalLine = line;
            bool converted = false;
            int originalStart = start;
            int originalEnd = end;

            try {
                // First case: the expression is the left operand. Spaces are forced around the
                // operator so that the four characters " == " can later be replaced in one
                // fixed-size step.
                if (end < line.Length && StringMatching.StartsWithOrdinal(line.Substring(end).TrimStart(), comparisonOperator)) {
                    int operatorIndex = StringMatching.IndexOfOrdinal(line, comparisonOperator, end);
                    if (line[operatorIndex - 1] != ' ') {
                        line = line.Insert(operatorIndex, " ");
                        operatorIndex = operatorIndex + 1;
                    }

                    if (operatorIndex < line.Length - operatorLength && line[operatorIndex + operatorLength] != ' ')
                        line = line.Insert(operatorIndex + operatorLength, " ");

                    // A literal right operand is kept as a comparison. For example, "x==5" gets
                    // spaces inserted and then returns, and the finally block restores "x==5".
                    string rightOperand = ExpressionParser.GetNextOperand(line, operatorIndex + operatorLength - 1, OperandOptions.None).Trim();
                    if (LiteralDetector.IsLiteral(rightOperand) || StringFunctions.IsStringLiteral(rightOperand))
                        return;

                    converted = true;
                    int operandIndex = StringMatching.IndexOfOrdinal(line, rightOperand, operatorIndex);
                    // Trace for "x == y" with x at 0: ")" is appended after y, giving "x == y)",
                    // and then " == " is replaced, giving "x.Equals(y)". The edits lie after end,
                    // so the span stays put.
                    StringFunctions.ReplaceRange(ref line, operandIndex, rightOperand.Length, rightOperand + ")");
                    StringFunctions.ReplaceRange(ref line, operatorIndex - 1, 4, "." + methodName + "(");

                    // The negation goes in front of the expression, so start and end move right by
                    // the two characters of "! ".
                    if (comparisonOperator == "!=") {
                        string negatedExpression = "! " + expression;
                        int shift = "! ".Length;

                        StringFunctions.ReplaceRange(ref line, start, expression.Length, negatedExpression);
                        start = start + shift;
                        end = end + shift;
                    }
                }

                // Second case: the expression is the right operand, recognized by the text before
                // start ending in the operator.
                if (StringMatching.EndsWithOrdinal(line.Substring(0, start).TrimEnd(), comparisonOperator))
                {
                    int operatorIndex = StringMatching.LastIndexOfOrdinal(line, comparisonOperator, start);

                    if (end < line.Length) {
                        // A following '.' or '[' means the expression is only part of the right
                        // operand, so it is not wrapped.
                        char nextChar = StringFunctions.NextNonSpaceChar(line, end);
                        if (nextChar == '.' || nextChar == '[')
                            return;
                    }

                    // The space inserted before the operator lies before start, so the span moves
                    // with it.
                    if (operatorIndex > 0 && line[operatorIndex - 1] != ' ') {
                        line = line.Insert(operatorIndex, " ");
                        operatorIndex = operatorIndex + 1;
                        start = start + 1;
                        end = end + 1;
                    }

                    // A literal left operand is left as a comparison. Any spaces inserted so far
                    // are rolled back by the finally block.
                    string leftOperand = ExpressionParser.GetPreviousOperand(line, operatorIndex - 1, OperandOptions.None).Trim();
                    if (LiteralDetector.IsLiteral(leftOperand))
                        return;

                    // This space also lies before start, so the span shifts again.
                    if (line[operatorIndex + operatorLength] != ' ') {
                        line = line.Insert(operatorIndex + operatorLength, " ");
                        start = start + 1;
                        end = end + 1;
                    }

                    converted = true;
                    int expressionIndex = StringMatching.IndexOfOrdinal(line, expression, operatorIndex);
                    StringFunctions.ReplaceRange(ref line, expressionIndex, expression.Length, expression + ")");

                    StringFunctions.ReplaceRange(ref line, operatorIndex - 1, 4, "." + methodName + "(");
                    // Replacing 4 characters with ".Equals(" (8 characters) moves later text by 4,
                    // which is 6 - 2 for "Equals". The ')' added just before follows the
                    // expression and does not move it.
                    int shift = methodName.Length - 2;
                    start = start + shift;
                    end = end + shift;

                    if (comparisonOperator == "!=") {
                        int leftIndex = StringFunctions.LastIndexOfWord(line, leftOperand, operatorIndex, false, true);
                        StringFunctions.ReplaceRange(ref line, leftIndex, leftOperand.Length, "! " + leftOperand);
                        shift = "! ".Length;
                        start = start + shift;
                        end = end + shift;
                    }
                }
            }
            finally
            {
                // Spaces inserted before an early return are undone here, so only a finished
                // conversion changes the line or the span.
                if (!converted) {
                    line = originalLine;
                    start = originalStart;
                    end = originalEnd;
                }
            }
        }
    }
}

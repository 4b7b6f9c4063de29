/*
 * Describes the type of a declared variable or member and rewrites expressions that use that
 * variable. The constructor resolves the type name against the declaration registry and records
 * both converted and source names with their type arguments. It gathers member replacement rules
 * and sets kind flags: array, enum, reference type, delegate, nullable, string and, for native
 * output, the standard container kinds. It also builds indexers and a dictionary value type or
 * element type as nested VariableTypeInfo objects. ConvertAccess takes one occurrence of the
 * variable in a line, steps through any indexing into nested types, and hands the line to the
 * rewriter matching the reached type's flags, moving startIndex and endIndex to follow the name as
 * the line changes.
 */
using System;
using System.Collections.Generic;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using CSharpToCPlusPlus;
using Language;
using LorriVik;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

internal class VariableTypeInfo
{
    /// <summary>
    /// Converted type name: the registry's name for a class it knows, otherwise dataType as given.
    /// It becomes "std::vector" when an array is turned into a vector, and ConvertedTypeName
    /// returns it.
    /// </summary>
    internal string _g784 = "";
    /// <summary>
    /// Source type name taken from originalDataType and returned by TypeName. Replacement lookups,
    /// the value-type, delegate, nullable and dictionary checks all read it.
    /// </summary>
    internal string _g2203 = "";
    /// <summary>
    /// Type arguments after ConvertToCliTypeNames, empty when there are none. Whether it is empty
    /// decides, at the end of the constructor, between ResolveDictionaryValueType and building an
    /// element type from the first indexer.
    /// </summary>
    internal string _g770 = "";
    /// <summary>
    /// Type arguments with every "::" turned into ".", returned by TypeArguments and read by
    /// ResolveDictionaryValueType.
    /// </summary>
    internal string _g2205 = "";
    /// <summary>
    /// Member replacement rules, which may stay null; ConvertAccess then skips the replacement
    /// step.
    /// </summary>
    internal List<MemberReplacement> Replacements = null;
    /// <summary>
    /// True only for an array that is kept as an array, not converted to a vector; IsArray returns
    /// it.
    /// </summary>
    internal bool _g2207 = false;
    /// <summary>
    /// The array suffix as written, set only when the array is kept as an array.
    /// </summary>
    internal string _g1784 = "";
    internal bool IsArrayPointer = false;
    /// <summary>
    /// Number of square-bracket groups in the suffix. In ConvertAccess an index closes exactly this
    /// many groups before it is taken into the accessed name.
    /// </summary>
    internal int ArrayBracketGroupCount = 0;
    internal bool IsDelegate = false;
    internal bool IsReferenceType = false;
    internal bool _g2213 = false;
    internal bool IsEnum = false;
    internal bool IsComplex = false;
    internal bool _g2216 = false;
    internal bool IsWideString = false;
    internal bool IsException = false;
    internal bool IsMap = false;
    internal bool IsVector = false;
    internal bool IsConvertedArray = false;
    internal bool IsLinkedList = false;
    internal bool IsQueue = false;
    internal bool IsStack = false;
    internal bool IsSet = false;
    internal bool IsIterator = false;
    internal bool IsEnumerator = false;
    internal CollectionKind ContainerKind = CollectionKind.OtherType;
    internal string IteratedContainerName = "";
    internal int TypeParameterIndex = -1;
    internal int MethodTypeParameterIndex = -1;
    internal List<IndexerInfo> Indexers = new List<IndexerInfo>();
    /// <summary>
    /// Set when indexers were found or the type arguments resolve to a dictionary; IsCollection
    /// returns it.
    /// </summary>
    internal bool _g2232 = false;
    /// <summary>
    /// Element type built from the first indexer's type name, returned by ElementType. It stays
    /// null when the type has type arguments or no indexers.
    /// </summary>
    internal VariableTypeInfo _g2234 = null;
    internal bool IsDotNetType = false;
    internal bool IsDictionary = false;
    internal VariableTypeInfo DictionaryValueType = null;
    /// <summary>
    /// Static so it reaches across the nested constructor call. While it is true, the nested
    /// constructor builds no element type of its own, so a container whose first indexer returns
    /// the container itself does not recurse without end.
    /// </summary>
    private static bool mbIsSelfReferencingKeyValueType = false;

    internal VariableTypeInfo() {}

    /// <summary>
    /// Order matters here. The names are set first, then the replacement rules, which read _g2203
    /// and _g770. Array handling may then rewrite dataType, genericArgs and the names into vector
    /// form, and the kind and iterator checks below see that form.
    /// </summary>
    internal VariableTypeInfo(string dataType, string genericArgs, string arraySuffix, bool isArrayPointer, string originalDataType, bool isEnumerator, bool isKeyCollection, bool isValueCollection, int typeIndex, int scopeIndex, bool isDotNetType)
    {
        bool lbIsKnownDotNetObject = false;
        string lsType = "";
        TypeKind leKnownDotNetObject = TypeKind.None;
        // A .NET type keeps dataType as its converted name. Otherwise a registry hit replaces it
        // with the registry's type name and reports the type's kind, which the enum and struct
        // checks below use.
        if (isDotNetType)
        {
            this._g784 = dataType;
        }
        else
        {
            lbIsKnownDotNetObject = SourceDeclarationRegistry.ClassEntryExists(dataType, out lsType, out leKnownDotNetObject);
            if (lbIsKnownDotNetObject)
            {
                //Type is supported in .NET as a known object.
                this._g784 = lsType;
            }
            else
            {
                this._g784 = dataType;
            }
        }
        this._g2203 = originalDataType;
        if (genericArgs.Length > 0)
        {
            this._g2205 = genericArgs.Replace("::", ".");

            this._g770 = genericArgs;
            // _g770 is passed by ref and converted in place, while _g2205 keeps the argument text
            // with only "::" changed.
            DeclarationConverter.ConvertToCliTypeNames(ref this._g770);
        }
        this.IsDotNetType = isDotNetType;
        // While code details are being gathered, replacements come straight from the source type.
        // Afterwards, the source types that TypeReplacementDictionary maps to this type contribute
        // their combined rules, and the direct lookup is used only when none map.
        if (DeclarationScope.IsAcquiringCodeDetails)
        {
            this.Replacements = MemberReplacements.Find(this._g2203, genericArgs);
        }
        else
        {
            List<string> lstIndirectContainerTypeNames = TypeReplacementDictionary.FindCSharpKeysByValue(this._g2203, this._g770);
            if (lstIndirectContainerTypeNames.Count > 0)
            {
                this.Replacements = new List<MemberReplacement>();

                foreach (string lsIndirectContainerType in lstIndirectContainerTypeNames)
                {
                    // Find gives null for a type without replacement rules; such a type adds none.
                    List<MemberReplacement> lstContainerTypeData = MemberReplacements.Find(lsIndirectContainerType, genericArgs) ?? new List<MemberReplacement>();
                    this.Replacements.AddRange(lstContainerTypeData);
                }
            }
            else
            {
                this.Replacements = MemberReplacements.Find(this._g2203, genericArgs);
            }
        }
        this.TypeParameterIndex = typeIndex;
        this.MethodTypeParameterIndex = scopeIndex;
        if (arraySuffix.Length > 0)
        {
            // With array-to-vector conversion on native output, the array becomes nested vectors,
            // one std::vector per '[' in the suffix. Example: source type int with suffix "[][]"
            // counts 2, so _g770 becomes "<std::vector<int>>", _g2205 becomes "<List<int>>", and
            // the type itself becomes std::vector.
            if(ConverterSettings.ConvertArraysToVectors && ConversionController.IsNative)
            {
                int liArrayCount = StringFunctions.CountOccurrences(arraySuffix, '[', false);
                this.IsConvertedArray = true;
                if (liArrayCount == 1)
                {
                    this._g770 = '<' + this._g784 + '>';
                    this._g2205 = '<' + this._g2203 + '>';
                }
                else
                {
                    this._g770 = '<' + StringFunctions.Repeat(liArrayCount - 1, "std::vector<") + this._g784 + StringFunctions.Repeat(liArrayCount - 1, ">") + '>';
                    this._g2205 = '<' + StringFunctions.Repeat(liArrayCount - 1, "List<") + this._g2203 + StringFunctions.Repeat(liArrayCount - 1, ">") + '>';
                }
                this._g784 = "std::vector";
                // dataType and genericArgs are overwritten too, so the iterator and container
                // checks below see the vector form instead of the element type.
                dataType = "std::vector";
                this._g2203 = "System.Collections.Generic.List";
                arraySuffix = "";
                genericArgs = this._g2205;
            }
            else
            {
                // Otherwise the array stays an array, and the suffix and its bracket-group count
                // are kept for matching element accesses in ConvertAccess.
                this._g2207 = true;
                this._g1784 = arraySuffix;
                this.ArrayBracketGroupCount = StringFunctions.CountBracketGroups(arraySuffix, BracketType.Square);
            }
        }
        this.IsArrayPointer = isArrayPointer;
        bool lbIsANetDictionary = false;
        string lsDictionaryName;
        // These names go through the library tables: any .NET type, and any name starting with
        // "System." that the registry did not resolve. All other names go through the
        // source-declaration checks in the else branch.
        if (IsDotNetType)
        {
            lsDictionaryName = this._g784;
            lbIsANetDictionary = true;
        }
        else if (!lbIsKnownDotNetObject && OrdinalStringExtensions.StartsWithOrdinal(this._g784, "System."))
        {
            lsDictionaryName = this._g784;
            lbIsANetDictionary = true;
        }
        else
        {
            lsDictionaryName = "";
        }
        if (lbIsANetDictionary)
        {
            // Only the exact name System.Nullable counts as nullable on this path.
            this._g2213 = lsDictionaryName == "System.Nullable";
            this.IsEnum = LibraryTypeTables.VisualBasicTypes.IsEnum(lsDictionaryName);
            // An enum type never gets the IsIntegral flag set.
            if (this.IsEnum)
            {
                this.IsReferenceType = false;
            }
            else
            {
                // A type that is neither a number type nor a structure in the library tables is
                // treated as a reference type.
                this.IsReferenceType = !DataTypeExtension.IsNumType(lsDictionaryName) && !LibraryTypeTables.VisualBasicTypes.IsStructure(lsDictionaryName);
                if (LibraryTypeTables.VisualBasicTypes.IsDelegateType(lsDictionaryName))
                {
                    this.IsDelegate = true;
                }
                else
                {
                    // Indexers are read only for non-delegate types. Each one is added as a new
                    // IndexerInfo built from the table entry's values.
                    List<IndexerInfo> lstDictionaryKeyValueDataTypes = LibraryTypeTables.VisualBasicTypes.GetIndexers(lsDictionaryName);
                    if (lstDictionaryKeyValueDataTypes != null && lstDictionaryKeyValueDataTypes.Count > 0)
                    {
                        this._g2232 = true;
                        foreach (IndexerInfo loKeyValueDataType in lstDictionaryKeyValueDataTypes)
                        {
                            this.Indexers.Add(new IndexerInfo(loKeyValueDataType.Name, loKeyValueDataType.MinArgumentCount, loKeyValueDataType.MaxArgumentCount, loKeyValueDataType.TypeName, loKeyValueDataType.TypeArgumentPosition, loKeyValueDataType.HasParamArray));
                        }
                    }
                }
            }
        }
        else
        {
            if(lbIsKnownDotNetObject)
            {
                // A registry hit takes its enum status from the reported kind. Other names count
                // as enum when the source calls them a value type, unless they are written in
                // nullable notation.
                this.IsEnum = leKnownDotNetObject == TypeKind.EnumType;
            }
            else
            {
                this.IsEnum = CSharpSource.IsValueType(this._g2203) && !DataTypeExtension.IsNullableNotation(this._g2203);
            }
            // Reference type unless it is an enum, a struct known to the registry, or a framework
            // type.
            this.IsReferenceType = !this.IsEnum && !(lbIsKnownDotNetObject && leKnownDotNetObject == TypeKind.StructType) && !CSharpSource.IsFrameworkType(this._g2203);
            this.IsDelegate = !this.IsEnum && CSharpSource.IsDelegateType(this._g2203, CodeLineHelper.CountTypeParameters(genericArgs));
            this._g2213 = DataTypeExtension.IsNullableNotation(this._g2203);
            List<IndexerInfo> lstKeyValueDataTypes = CSharpSource.GetClassMembers(this._g2203);
            if (lstKeyValueDataTypes != null && lstKeyValueDataTypes.Count > 0)
            {
                this._g2232 = true;
                foreach (IndexerInfo loKeyValueDataType in lstKeyValueDataTypes)
                {
                    this.Indexers.Add(new IndexerInfo(loKeyValueDataType.Name, loKeyValueDataType.MinArgumentCount, loKeyValueDataType.MaxArgumentCount, loKeyValueDataType.TypeName, loKeyValueDataType.TypeArgumentPosition, loKeyValueDataType.HasParamArray));
                }
            }
        }
        // This call is skipped for .NET names, for types with a known index and for names that
        // ConversionPasses.IsGenericTypeParameter accepts.
        if(!lbIsANetDictionary && this.TypeParameterIndex == -1 && !ConversionPasses.IsGenericTypeParameter(this._g784))
        {
            IncludeFileManager.AddReferencedType(this._g784);
        }

        this.IsEnumerator = isEnumerator;
        // Native output only: iterator detection, container kind, and the string and container
        // flags.
        if (ConversionController.IsNative)
        {
            // A type is an iterator when isEnumerator is set, when dataType or genericArgs ends in
            // "::const_iterator", or when genericArgs ends in ".Enumerator". ContainerKind then
            // records what it iterates, tested in this order, and stays OtherType when no case
            // matches.
            this.IsIterator = isEnumerator || OrdinalStringExtensions.EndsWithOrdinal(dataType, "::const_iterator") || OrdinalStringExtensions.EndsWithOrdinal(genericArgs, "::const_iterator") || OrdinalStringExtensions.EndsWithOrdinal(genericArgs, ".Enumerator");
            if(this.IsIterator)
            {
                if (dataType == "std::vector")
                {
                    this.ContainerKind = CollectionKind.GenericList;
                }
                else if (isKeyCollection)
                {
                    this.ContainerKind = CollectionKind.DictionaryKeyCollectionType;
                }
                else if (isValueCollection)
                {
                    this.ContainerKind = CollectionKind.DictionaryValueCollectionType;
                }
                else if (isEnumerator && dataType == "KeyValuePair")
                {
                    //Dictionary enumerator.
                    this.ContainerKind = CollectionKind.DictionaryType;
                }
                else if (OrdinalStringExtensions.StartsWithOrdinal(dataType, "std::map") || OrdinalStringExtensions.StartsWithOrdinal(dataType, "std::unordered_map"))
                {
                    this.ContainerKind = CollectionKind.DictionaryType;
                }
            }
            string lsDataType;
            if(!this.IsIterator)
            {
                // When _g423.GetBaseClassName returns a name, the normalised form of that name is used in the
                // switch; otherwise the raw dataType is used.
                string lsNonConstPointerDataType = SourceDeclarationRegistry.GetBaseClassName(dataType);
                if(lsNonConstPointerDataType.Length > 0)
                {
                    lsDataType = CSharpSource.GetFrameworkTypeName(lsNonConstPointerDataType);
                }
                else
                {
                    lsDataType = dataType;
                }
                // At most one of these flags is set, and a name not listed sets none, so
                // ConvertAccess runs no container rewriter for it.
                switch(lsDataType)
                {
                    // A wide string sets both the string flag and the IsWideString flag.
                    case "std::wstring":
                        this.IsWideString = true;
                        this._g2216 = true;
                        break;
                    case "std::exception":
                        this.IsException = true;
                        break;
                    case "std::map":
                    case "std::unordered_map":
                        this.IsMap = true;
                        break;
                    case "std::vector":
                        this.IsVector = true;
                        break;
                    case "std::list":
                        this.IsLinkedList = true;
                        break;
                    case "std::queue":
                        this.IsQueue = true;
                        break;
                    case "std::stack":
                        this.IsStack = true;
                        break;
                    case "std::set":
                        this.IsSet = true;
                        break;
                    case "std::complex":
                        this.IsComplex = true;
                        break;
                }
            }
        }
        else
        {
            // For other output, string status comes from the source type's basic type, and is
            // never set for an array kept as an array.
            this._g2216 = !this._g2207 && DataTypeExtension.GetVarType(originalDataType) == BasicType.String;
        }
        // With type arguments, only the dictionary value type is resolved, and a dictionary also
        // counts as a collection. Without them, a type with indexers gets an element type built
        // from its first indexer.
        if (this._g770.Length > 0)
        {
            ResolveDictionaryValueType();

            if (this.IsDictionary)
            {
                this._g2232 = true;
            }
        }
        else if (this._g2232 && !mbIsSelfReferencingKeyValueType)
        {
            string lsFirstKeyValueDataType, lsFirstKeyValueDataTypeKeyName, lsFirstKeyValueDataTypeKeyIteratorMethodSuffix;
            // The first indexer's type name is split into three parts, which become the nested
            // type's data type, type arguments and array suffix.
            CodeLineHelper.SplitAngleTypeParameters(this.Indexers[0].TypeName, out lsFirstKeyValueDataType, out lsFirstKeyValueDataTypeKeyName, out lsFirstKeyValueDataTypeKeyIteratorMethodSuffix);
            string lsContainerName = CodeLineHelper.GetUnqualifiedName(this._g784);
            string lsFirstKeyValueDataTypeNormalised = CSharpSource.GetFrameworkTypeName(lsFirstKeyValueDataType);
            // True when the normalised indexer type equals the container's unqualified name, or
            // ends with '.' followed by it.
            mbIsSelfReferencingKeyValueType = lsFirstKeyValueDataTypeNormalised == lsContainerName || OrdinalStringExtensions.EndsWithOrdinal(lsFirstKeyValueDataTypeNormalised, '.' + lsContainerName);
            this._g2234 = new VariableTypeInfo(lsFirstKeyValueDataTypeNormalised, lsFirstKeyValueDataTypeKeyName, lsFirstKeyValueDataTypeKeyIteratorMethodSuffix, false, lsFirstKeyValueDataType, false, false, false, -1, -1, this.IsDotNetType);
            // Reset so that later, unrelated constructions build their element types again.
            mbIsSelfReferencingKeyValueType = false;
        }
    }

    /// <summary>
    /// Clears IsDictionary and returns early for iterator generic arguments or an empty container name,
    /// so DictionaryValueType stays null in those cases.
    /// </summary>
    internal void ResolveDictionaryValueType()
    {
        // IsDictionary is first set from the source name alone. The value type is then taken from
        // the last type parameter in _g2205.
        this.IsDictionary = AssemblyTypeHelper.IsDictionaryTypeName(this._g2203);
        if (this.IsDictionary)
        {
            if (OrdinalStringExtensions.EndsWithOrdinal(this._g770, "::iterator") || OrdinalStringExtensions.EndsWithOrdinal(this._g770, "::const_iterator"))
            {
                this.IsDictionary = false;
                return;
            }
            string lsContainerTypeName = CodeLineHelper.GetLastTypeParameter(this._g2205);
            if (lsContainerTypeName.Length == 0)
            {
                this.IsDictionary = false;
                return;
            }
            string lsIndirectContainerType, lsIndirectContainerTypeKeyName, lsIndirectContainerIteratorMethodSuffix;
            CodeLineHelper.SplitAngleTypeParameters(lsContainerTypeName, out lsIndirectContainerType, out lsIndirectContainerTypeKeyName, out lsIndirectContainerIteratorMethodSuffix);
            string lsIndirectContainerTypeNormalised = CSharpSource.GetFrameworkTypeName(lsIndirectContainerType);
            // Nested description of the value type. ConvertAccess steps into it when the variable
            // is followed by an index.
            this.DictionaryValueType = new VariableTypeInfo(lsIndirectContainerTypeNormalised, lsIndirectContainerTypeKeyName, lsIndirectContainerIteratorMethodSuffix, false, lsIndirectContainerType, false, false, false, -1, -1, this.IsDotNetType);
            // An inner vector that came from converting an array is marked as a converted array
            // instead of a plain vector, so that it uses the array rewriter in ConvertAccess.
            if (ConverterSettings.ConvertArraysToVectors && ConversionController.IsNative && this.DictionaryValueType.IsVector && this.IsConvertedArray && lsIndirectContainerTypeKeyName.Length > 0)
            {
                this.DictionaryValueType.IsVector = false;
                this.DictionaryValueType.IsConvertedArray = true;
            }
        }
    }


    /// <summary>
    /// Rewrites one use of the variable spanning line from startIndex up to endIndex. It may change
    /// the line, both indices and lineIndex, and callers read the indices back to find the name
    /// afterwards. It returns early once a replacement rule or a nullptr rewrite has taken over the
    /// statement.
    /// </summary>
    internal void ConvertAccess
    (
        ref string line,
        string qualifier,
        ref int startIndex,
        ref int endIndex,
        string contextName,
        List<string> lines,
        ref int lineIndex,
        System.Text.StringBuilder output
    )
    {
        string lsClassName = this._g784;
        string lsClassName_GenericArg = this._g770;
        string lsContainerLib_GenericParamArg = this._g1784;
        // When TryGetSignatureParts reports success, it has rewritten the three names passed by
        // ref. A new VariableTypeInfo built from them then describes this access in place of this
        // object.
        bool lbConstructorBlockSelect = CommonUtilities.TryGetSignatureParts(true, contextName, "", this.MethodTypeParameterIndex, qualifier, this.TypeParameterIndex, ref lsClassName, ref lsClassName_GenericArg, ref lsContainerLib_GenericParamArg);
        VariableTypeInfo io;
        if (lbConstructorBlockSelect)
        {
            string lsReferenceClassQualifiedName = CSharpSource.GetFrameworkTypeName(lsClassName);
            io = new VariableTypeInfo(lsReferenceClassQualifiedName, lsClassName_GenericArg, lsContainerLib_GenericParamArg, false, lsClassName, false, false, false, -1, -1, false);
        }
        else
        {
            io = this;
        }
        // A name wrapped in grouping parentheses has its span widened by one on each side to
        // include them. The finally block narrows it again on every exit, including the early
        // returns.
        bool lbIsMemberAccess = CodeLineHelper.IsInGroupingParentheses(line, startIndex, endIndex);
        if (lbIsMemberAccess)
        {
            endIndex++;
            startIndex--;
        }
        try
        {
            // Text of the accessed expression, which grows below as index brackets are consumed.
            // Rewriters and the "=nullptr;" checks match against it.
            string objectAndClassVariableName = line.Substring(startIndex, endIndex - startIndex);
            int liVariableAccessRVariableDefinitionArrayStart, liVariableAccessRVariableDefinitionArrayEnd, liCharsUntilArrayStart;
            // For a parenthesised assignment, the inner part is converted first by a recursive
            // call. If that call moved the expression away from startIndex, the indices no longer
            // fit it and the method stops.
            if (BlockLineHelper.IsParenthesizedAssignment(line, startIndex, endIndex, out liVariableAccessRVariableDefinitionArrayStart, out liVariableAccessRVariableDefinitionArrayEnd))
            {
                liCharsUntilArrayStart = liVariableAccessRVariableDefinitionArrayEnd + 1;
                ConvertAccess(ref line, "", ref liVariableAccessRVariableDefinitionArrayStart, ref liCharsUntilArrayStart, contextName, lines, ref lineIndex, output);
                if (OrdinalStringExtensions.IndexOfOrdinal(line, objectAndClassVariableName, startIndex) != startIndex)
                {
                    return;
                }
            }
            // The first pass handles the variable itself. Further passes run only while the
            // reached type has a dictionary value type or an element type to step into, each
            // consuming one following index.
            bool lbComplexVariableAccess = true;

            while (lbComplexVariableAccess || (io.IsDictionary || io._g2234 != null))
            {
                if (lbComplexVariableAccess)
                {
                    lbComplexVariableAccess = false;
                }
                else if (io.IsDictionary)
                {
                    if (io.DictionaryValueType == null)
                    {
                        break;//while
                    }
                    // io moves to the value type before the '[' check, so when no index follows,
                    // the loop ends without a rewrite.
                    io = io.DictionaryValueType;
                    //Container(s) of the current container.
                    if (endIndex >= line.Length || StringFunctions.NextNonWhitespaceChar(line, endIndex) != '[')
                    {
                        break;
                    }
                    int liNameArrayStart = OrdinalStringExtensions.IndexOfChar(line, '[', endIndex);
                    int liNameArrayEnd = StringFunctions.FindClosingBracket(line, liNameArrayStart, BracketType.Square);
                    if (liNameArrayEnd <= -1)
                    {
                        break;//while
                    }
                    // Example: for "map[key]" the span grows from "map" to "map[key]", and
                    // endIndex moves just past ']'.
                    objectAndClassVariableName += line.Substring(endIndex, 1 + liNameArrayEnd - endIndex);
                    endIndex = liNameArrayEnd + 1;
                }
                else if (io._g2234 != null)
                {
                    io = io._g2234;
                    if (endIndex >= line.Length || StringFunctions.NextNonWhitespaceChar(line, endIndex) != '[')
                    {
                        break;//while
                    }
                    int liValueArrayStart = OrdinalStringExtensions.IndexOfChar(line, '[', endIndex);
                    // An empty "[]" is not an element access, so stepping stops here.
                    if (StringFunctions.NextNonWhitespaceChar(line, liValueArrayStart + 1) == ']')
                    {
                        break;//while
                    }
                    int liValueArrayEnd = StringFunctions.FindClosingBracket(line, liValueArrayStart, BracketType.Square);
                    if (liValueArrayEnd <= -1)
                    {
                        break;//while
                    }
                    objectAndClassVariableName += line.Substring(endIndex, 1 + liValueArrayEnd - endIndex);
                    endIndex = liValueArrayEnd + 1;
                }
                // For an array kept as an array, an index that closes exactly
                // ArrayBracketGroupCount groups is consumed into the name, for example "a[i][j]"
                // for two groups. Without an index, native output gets the checks below, and every
                // path of that branch ends the loop.
                if (io._g2207)
                {
                    if (endIndex >= line.Length)
                    {
                        break;
                    }
                    if (StringFunctions.NextNonWhitespaceChar(line, endIndex) == '[')
                    {
                        //Array access or set.
                        int liArrayAccessorStartIndex = OrdinalStringExtensions.IndexOfChar(line, '[', endIndex);
                        if (StringFunctions.NextNonWhitespaceChar(line, liArrayAccessorStartIndex + 1) == ']')
                        {
                            break;//while
                        }
                        int liArrayDimensions;
                        int liArrayAccessorEndIndex = CodeLineHelper.FindClosingBrackets(line, liArrayAccessorStartIndex, BracketType.Square, io.ArrayBracketGroupCount, out liArrayDimensions);
                        // A wrong group count, for example "a[i]" on a two-group array, leaves the
                        // access untouched.
                        if (liArrayAccessorEndIndex <= -1 || liArrayDimensions != io.ArrayBracketGroupCount)
                        {
                            break;//while
                        }
                        endIndex = liArrayAccessorEndIndex + 1;
                        objectAndClassVariableName += line.Substring(liArrayAccessorStartIndex, 1 + liArrayAccessorEndIndex - liArrayAccessorStartIndex);
                    }
                    else
                    {
                        if (!(ConversionController.IsNative))
                        {
                            break;//while
                        }
                        // An array pointer assigned nullptr on its own becomes "delete[] name;"
                        // with a memory warning comment, and the indices are moved onto the name
                        // in the new line.
                        if (io.IsArrayPointer)
                        {
                            string lsObjectDeclarationAssignmentStatementCheck = line.Trim().Replace(" ", "");
                            if (lsObjectDeclarationAssignmentStatementCheck == objectAndClassVariableName + "=nullptr;")
                            {
                                ConverterWarningsNotes.AddComment(CodeCommentWarning.MemoryAllocationDelete);
                                line = StringFunctions.GetLeadingWhitespace(line) + "delete[] " + objectAndClassVariableName + ";";
                                startIndex = StringFunctions.IndexOfUnqualified(line, objectAndClassVariableName, 0, false, true);
                                endIndex = startIndex + objectAndClassVariableName.Length;
                                return;
                            }
                        }
                        else
                        {
                            // ".Length" right after the name is replaced, together with the name,
                            // by the expression from GetExpressionEquivalentToSizeOf, and the
                            // indices are then found again in the new text.
                            if (endIndex < line.Length + 1 && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), ".Length"))
                            {
                                string lsComplexArraySize = FrameworkConversionMethods.GetExpressionEquivalentToSizeOf(objectAndClassVariableName);
                                StringFunctions.ReplaceRange(ref line, startIndex, endIndex + ".Length".Length - startIndex, lsComplexArraySize);
                                startIndex = StringFunctions.IndexOfUnqualified(line, objectAndClassVariableName, startIndex, false, true);
                                endIndex = startIndex + objectAndClassVariableName.Length;
                            }
                        }
                        if (endIndex >= line.Length + 1)
                        {
                            break;
                        }
                        // Bound calls are not rewritten and only add a warning comment: GetLength
                        // and GetUpperBound add one kind, GetLowerBound another.
                        if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), ".GetLength") || OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), ".GetUpperBound"))
                        {
                            ConverterWarningsNotes.AddComment(CodeCommentWarning.ArrayUpperBound);
                            break;
                        }
                        if (!OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), ".GetLowerBound"))
                        {
                            break;
                        }
                        ConverterWarningsNotes.AddComment(CodeCommentWarning.ArrayLowerBound);
                        break;
                    }
                }
                // Replacement rules get the first chance. When ReplaceInstanceUsage reports that
                // it handled the use, nothing else runs. The step is skipped when lineIndex is
                // negative.
                if (io.Replacements != null && lineIndex > -1 && MemberReplacements.ReplaceInstanceUsage(ref line, io.Replacements, objectAndClassVariableName, ref startIndex, ref endIndex, lines, ref lineIndex, output))
                {
                    return;
                }
                // For a delegate type, the right-hand side of a plain assignment goes through
                // ConvertDelegateCreation.
                if (io.IsDelegate)
                {
                    //Dictionary.
                    HandleDictionaryAssignment(ref line, objectAndClassVariableName, io._g784, io._g770, startIndex, endIndex);
                }

                if (io._g2213)
                {
                    //Nullable types.
                    HandleNullableType(ref line, objectAndClassVariableName, io._g770, ref startIndex, ref endIndex);
                }

                if (io.IsEnum)
                {
                    // For an enum, a comparison with or assignment of the literal 0 gets a cast to
                    // the enum type.
                    HandleEnumType(ref line, io._g784, ref startIndex, ref endIndex);
                }

                // Only one container rewriter runs, taken in this order. A vector that came from
                // an array is caught by the IsConvertedArray branch, which comes before the plain vector
                // branch.
                if (ConversionController.IsNative)
                {
                    if (io.IsWideString)
                    {
                        NativeTypeConversion.ConvertStringMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsException)
                    {
                        NativeTypeConversion.ConvertExceptionMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsMap)
                    {
                        NativeTypeConversion.ConvertDictionaryMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsConvertedArray)
                    {
                        NativeTypeConversion.ConvertArrayMember(ref line, objectAndClassVariableName, startIndex, endIndex);
                    }
                    else if (io.IsVector && !(io.IsConvertedArray))
                    {
                        NativeTypeConversion.ConvertListMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsLinkedList)
                    {
                        NativeTypeConversion.ConvertLinkedListMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsQueue)
                    {
                        NativeTypeConversion.ConvertQueueMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsStack)
                    {
                        NativeTypeConversion.ConvertStackMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsSet)
                    {
                        NativeTypeConversion.ConvertSetMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }
                    else if (io.IsIterator)
                    {
                        NativeTypeConversion.ConvertEnumeratorMember(ref line, objectAndClassVariableName, io.ContainerKind, ref io.IteratedContainerName, ref startIndex, ref endIndex, io.IsEnumerator);
                    }
                    else if (io.IsComplex)
                    {
                        NativeTypeConversion.ConvertComplexMember(ref line, objectAndClassVariableName, ref startIndex, ref endIndex);
                    }

                    // Separately from the container rewriters, a reference-type variable assigned
                    // nullptr on its own becomes a smart-pointer reset or "delete name;" with a
                    // warning, and the method returns.
                    if (io.IsReferenceType)
                    {
                        string lsObjectDeclarationAssignmentStatementCheck = line.Trim().Replace(" ", "");
                        if (lsObjectDeclarationAssignmentStatementCheck == objectAndClassVariableName + "=nullptr;")
                        {
                            if (ConverterSettings.UseBoostSmartPointers || ConverterSettings.UseStdSmartPointers)
                            {
                                line = StringFunctions.GetLeadingWhitespace(line) + objectAndClassVariableName + ".smartpointerreset();";
                            }
                            else
                            {
                                ConverterWarningsNotes.AddComment(CodeCommentWarning.MemoryAllocationDelete);
                                line = StringFunctions.GetLeadingWhitespace(line) + "delete " + objectAndClassVariableName + ';';
                                startIndex = StringFunctions.IndexOfUnqualified(line, objectAndClassVariableName, 0, false, true);
                                endIndex = startIndex + objectAndClassVariableName.Length;
                            }
                            return;
                        }
                    }
                }
            }
        }
        finally
        {
            if (lbIsMemberAccess)
            {
                startIndex = startIndex + 1;
                endIndex = endIndex - 1;
            }
        }
    }

    /// <summary>
    /// When the name is followed by "==", "!=" or a single "=" and then the literal 0, "(" plus the
    /// enum type plus ")" is inserted before the 0. Example: "e == 0" with enum type Color becomes
    /// "e == (Color)0". A '!' without a following '=' changes nothing.
    /// </summary>
    private static void HandleEnumType(ref string line, string enumTypeName, ref int startIndex, ref int endIndex)
    {
        if (endIndex < line.Length)
        {
            char lcCharAfterEndIndex = StringFunctions.NextNonWhitespaceChar(line, endIndex);
            if (lcCharAfterEndIndex == '!' || lcCharAfterEndIndex == '=')
            {
                bool lbIsEquals = OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex).TrimStart(), "==");
                bool lbIsNotEquals = !(lbIsEquals) && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex).TrimStart(), "!=");

                int liExclamationIndex = OrdinalStringExtensions.IndexOfChar(line, lcCharAfterEndIndex, endIndex);

                if (lbIsEquals || lbIsNotEquals)
                {
                    // The check starts two characters after the first operator character, skipping
                    // both characters of "==" or "!=".
                    if (StringFunctions.NextNonWhitespaceChar(line, liExclamationIndex + 2) == '0')
                    {
                        int liZeroIndex = OrdinalStringExtensions.IndexOfChar(line, '0', liExclamationIndex + 2);
                        string appendStr = '(' + enumTypeName + ')';
                        line = line.Insert(liZeroIndex, appendStr);
                        startIndex += appendStr.Length;
                        endIndex += appendStr.Length;
                    }
                }
                else if (lcCharAfterEndIndex == '=' && StringFunctions.NextNonWhitespaceChar(line, liExclamationIndex + 1) == '0')
                {
                    int liZeroIndex = OrdinalStringExtensions.IndexOfChar(line, '0', liExclamationIndex + 1);
                    string appendStr = '(' + enumTypeName + ')';
                    line = line.Insert(liZeroIndex, appendStr);
                    startIndex = startIndex + appendStr.Length;
                    endIndex = endIndex + appendStr.Length;
                }
            }
        }
    }

    /// <summary>
    /// Normalises "=nullptr" spacing, turns an assignment of nullptr into a default Nullable, and
    /// converts the equality operators. It then unwraps the value with GetValueOrDefault where the
    /// name takes part in a comparison, or turns Equals(nullptr) into a HasValue test. A single |
    /// or &amp; next to the name only adds a warning comment.
    /// </summary>
    private static void HandleNullableType(ref string line, string variableName, string genericArgs, ref int startIndex, ref int endIndex)
    {
        CodeLineHelper.AddAssignmentSpacing(ref line, variableName);
        StringFunctions.ReplaceOutsideLiterals(ref line, "=" + CSharpKeywords.Nullptr, "= " + CSharpKeywords.Nullptr, true, false, true);
        if (endIndex < line.Length && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), " = " + CSharpKeywords.Nullptr))
        {
            // Example: with type arguments "<int>", "x = nullptr" becomes "x = Nullable<int>()".
            StringFunctions.ReplaceRange(ref line, endIndex, " = ".Length + CSharpKeywords.Nullptr.Length, " = Nullable" + genericArgs + "()");
        }
        ConversionSupport.ConvertEqualityOperators(ref line, variableName, ref startIndex, ref endIndex);
        if (endIndex < line.Length)
        {
            char lcCharAfterEndIndex = StringFunctions.NextNonWhitespaceChar(line, endIndex);
            // A single | or & after the name, including one at the very end of the line, is
            // treated as a bitwise operator.
            if (lcCharAfterEndIndex == '|' && (endIndex + 1 >= line.Length || line[endIndex + 1] != '|') || lcCharAfterEndIndex == '&' && (endIndex + 1 >= line.Length || line[endIndex + 1] != '&'))
            {
                //Bitwise operator on nullable type.
                ConverterWarningsNotes.AddComment(CodeCommentWarning.UsageOfBitwiseOperatorsOnNullableTypes);
                return;
            }
            else if (lcCharAfterEndIndex == '=')
            {
                if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex).TrimStart(), "=="))
                {
                    // Example: "x == y" becomes "x.GetValueOrDefault() == y".
                    line = line.Insert(endIndex, ".GetValueOrDefault()");
                }
            }
            else
            {
                if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(endIndex), ".Equals(nullptr)"))
                {
                    // "!x.Equals(nullptr)" becomes "x.HasValue", and the indices are found again.
                    // Without the '!', "x.Equals(nullptr)" becomes "! x.HasValue".
                    if (startIndex > 0 && StringFunctions.PreviousNonWhitespaceChar(line, startIndex - 1) == '!')
                    {
                        int liExclamationIndex = OrdinalStringExtensions.LastIndexOfOrdinal(line, "!", startIndex);
                        StringFunctions.ReplaceRange(ref line, liExclamationIndex, endIndex - liExclamationIndex + ".Equals(nullptr)".Length, variableName + ".HasValue");
                        startIndex = StringFunctions.IndexOfUnqualified(line, variableName, liExclamationIndex, false, true);
                        endIndex = startIndex + variableName.Length;
                        return;
                    }
                    StringFunctions.ReplaceRange(ref line, startIndex, variableName.Length + ".Equals(nullptr)".Length, "! " + variableName + ".HasValue");
                    return;
                }
                else if (lcCharAfterEndIndex == '!')
                {
                    line = line.Insert(endIndex, ".GetValueOrDefault()");
                }
                else if (startIndex > 0 && lcCharAfterEndIndex != '.')
                {
                    char lcCharBeforeIndex = StringFunctions.PreviousNonWhitespaceChar(line, startIndex - 1);
                    int liStatementStartIndex = OrdinalStringExtensions.LastIndexOfChar(line, lcCharBeforeIndex, startIndex - 1);
                    if (lcCharBeforeIndex == '|' && line[liStatementStartIndex - 1] != '|' || lcCharBeforeIndex == '&' && line[liStatementStartIndex - 1] != '&')
                    {
                        //Bitwise operator on nullable type.
                        ConverterWarningsNotes.AddComment(CodeCommentWarning.UsageOfBitwiseOperatorsOnNullableTypes);
                        return;
                    }
                    else if (lcCharBeforeIndex == '=')
                    {
                        if (OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, startIndex).TrimEnd(), "==") || OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, startIndex).TrimEnd(), "!="))
                        {
                            line = line.Insert(endIndex, ".GetValueOrDefault()");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For a plain assignment, where the '=' after the name is not followed by another '=', the
    /// right-hand side is passed to ConvertDelegateCreation. If that changed it, the line is
    /// rebuilt as everything through '=', a space and the new text, with a ';' added when missing.
    /// </summary>
    private static void HandleDictionaryAssignment(ref string line, string variableName, string className, string genericArgs, int startIndex, int endIndex)
    {
        if (line.Length > endIndex + 2 && StringFunctions.NextNonWhitespaceChar(line, endIndex) == '=')
        {
            int liEqualsChar = OrdinalStringExtensions.IndexOfChar(line, '=', endIndex);
            if (liEqualsChar > 0 && line[liEqualsChar + 1] != '=')
            {
                string setVal = line.Substring(liEqualsChar + 1).TrimStart();
                string newDictionaryStr = CppConversionHelper.ConvertDelegateCreation(setVal, className, genericArgs);
                if (newDictionaryStr != setVal)
                {
                    line = line.Substring(0, liEqualsChar + 1) + " " + newDictionaryStr;
                    if (!OrdinalStringExtensions.EndsWithChar(line, ';'))
                    {
                        line = line + ';';
                    }
                }
            }
        }
    }

    /// <summary>
    /// The type as written in the source (the original name and its type arguments) and as
    /// converted, as the type cache (cs2cpp_ClassesStructsInterfaces) reads it.
    /// </summary>
    internal string TypeName
    {
        get { return this._g2203; }
    }

    internal string TypeArguments
    {
        get { return this._g2205; }
    }

    internal string ConvertedTypeName
    {
        get { return this._g784; }
    }

    internal string ConvertedTypeArguments
    {
        get { return this._g770; }
    }

    internal string ArraySuffix
    {
        get { return this._g1784; }
    }

    /// <summary>
    /// True only for an array kept as an array; an array turned into a vector reports
    /// IsConvertedArray instead.
    /// </summary>
    internal bool IsArray
    {
        get { return this._g2207; }
    }

    internal bool IsString
    {
        get { return this._g2216; }
    }

    internal bool IsNullable
    {
        get { return this._g2213; }
    }

    /// <summary>
    /// A collection whose key and value types are known; ElementType is the first of them.
    /// </summary>
    internal bool IsCollection
    {
        get { return this._g2232; }
    }

    internal VariableTypeInfo ElementType
    {
        get { return this._g2234; }
    }

    /// <summary>
    /// Where the type is a generic parameter: its position among the class's own type parameters
    /// (TypeParameterIndex) and among the method's (MethodTypeParameterIndex), -1 for neither.
    /// </summary>
    internal GenericConstraintsVerifier GenericFlags
    {
        get { return new GenericConstraintsVerifier(this.TypeParameterIndex, -1, this.MethodTypeParameterIndex, -1); }
    }

}

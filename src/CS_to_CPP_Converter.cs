/// <summary>
/// Declares int-backed enumerations and one get-only interface, with no logic or state of their
/// own. Every member has an explicit number, so each name keeps a fixed value even if members are
/// reordered in source. Where None or Undefined is not 0, an unassigned field or default(T) holds
/// the first listed member instead. Here default(CodeLanguage) is VBCode, not Undefined (4). Two
/// enums give a second name, Nothing, to an existing value 0.
/// </summary>
internal enum CodeLanguage : int
{
    VBCode = 0,
    CPlusCode = 1,
    JavaCode = 2,
    CSharpCode = 3,
    Undefined = 4,
}

/// <summary>
/// Members run 0 to 8 in the listed order with None highest, so comparing two members numerically
/// follows that order. default(OperatorPrecedence) is UnaryOps, not None.
/// </summary>
internal enum OperatorPrecedence : int
{
    UnaryOps = 0,
    MultiplicativeOrHigher = 1,
    AdditiveOrHigher = 2,
    BitShiftsOrHigher = 3,
    RelationalOrHigher = 4,
    EqualityOrHigher = 5,
    BitwiseOrHigher = 6,
    LogicalOrHigher = 7,
    None = 8,
}

/// <summary>
/// None is 0, so an unassigned MemberCategory field or default(MemberCategory) reads as None.
/// </summary>
internal enum MemberCategory : int
{
    None = 0,
    Fields = 1,
    Methods = 2,
    Properties = 3,
}

/// <summary>
/// None (0) is the only member. A C# enum cast does not check range, so (ReservedOption)5 is still
/// accepted at run time.
/// </summary>
internal enum ReservedOption : int
{
    None = 0,
}

internal enum FileSystemOption : int
{
    None = 0,
    BoostFileSystem = 1,
    StdFileSystem = 2,
}

/// <summary>
/// Other is 0, so an unclassified or default LineType is Other. The remaining 16 members run 1 to
/// 16 without gaps.
/// </summary>
internal enum LineType : int
{
    Other = 0,
    AbstractMethodHeader = 1,
    PartialMethodDefinition = 2,
    ShortHandProperty = 3,
    APIDeclaration = 4,
    DelegateDeclaration = 5,
    MethodHeader = 6,
    ClassHeader = 7,
    StructureHeader = 8,
    InterfaceHeader = 9,
    EnumHeader = 10,
    EventDeclaration = 11,
    ExplicitEventHeader = 12,
    FieldDeclaration = 13,
    UsingStatement = 14,
    NamespaceStatement = 15,
    PreservedMultilineStringFieldInitializer = 16,
}

/// <summary>
/// Nothing and HeaderState share 0, so one switch cannot list both as case labels (a duplicate case
/// value does not compile). Enum.ToString on 0 may return either name.
/// </summary>
internal enum HeaderParseState : int
{
    HeaderState = 0,
    WaitingForClosingBrace = 1,
    /// <summary>
    /// The state of a block whose header has been read and nothing after it yet: the same value
    /// as HeaderState (the default of a new block).
    /// </summary>
    Nothing = HeaderState,
    /// <summary>
    /// A block without a brace that waits for its single statement.
    /// </summary>
    WaitingForStatement = 2,
}

/// <summary>
/// EOF is 14, one past VariableDeclarations (13), so the values below EOF cover exactly the 14
/// samples 0 to 13.
/// </summary>
internal enum Sample : int
{
    Arrays = 0,
    Casting = 1,
    Collections = 2,
    ConditionalCompilation = 3,
    Enums = 4,
    EventsAndDelegates = 5,
    Inheritance = 6,
    GenericClasses = 7,
    GenericMethods = 8,
    Interfaces = 9,
    OperatorOverloading = 10,
    Properties = 11,
    TryCatchFinally = 12,
    VariableDeclarations = 13,
    EOF = 14,
}

/// <summary>
/// Values 0 to 5 have no gaps, so (int)item is a valid index into a six-element array.
/// </summary>
internal enum SnippetColorItem : int
{
    KeywordItems = 0,
    TypeItems = 1,
    CommentItems = 2,
    PreprocessorTermItems = 3,
    StringLiteralItems = 4,
    IncludeFileItems = 5,
}

internal enum CodeOrigin : int
{
    UserCode = 0,
    CustomAssemblyCode = 1,
    SystemAssemblyCode = 2,
}

internal enum CommentKind : int
{
    Note = 0,
    Warning = 1,
    ToDo = 2,
}

/// <summary>
/// Numbered 0 to 92 without gaps, 93 members in all. An array of length 93 indexed by (int)issue
/// therefore has one slot per issue. Appending a new member as 93 keeps that true, while inserting
/// one would change stored numbers.
/// </summary>
internal enum ConversionIssue : int
{
    InvalidSyntax = 0,
    ComparisonInvolvingNullableTypeInstancesCLITarget = 1,
    ComparisonInvolvingNullableTypeInstancesNativeTarget = 2,
    ArithmeticOperationInvolvingNullableTypeInstances = 3,
    BitwiseOperationInvolvingNullableTypeInstances = 4,
    StatementInterruptedByPreprocessor = 5,
    DeconstructionDeclarations = 6,
    DeconstructionAssignments = 7,
    ThrowExpression = 8,
    RefReturnLocalOrMethodCall = 9,
    LocalFunction = 10,
    OutVariable = 11,
    CaseWhenClause = 12,
    CasePatternVariable = 13,
    IsOperatorPatternVariable = 14,
    InParameter = 15,
    PrivateProtectedAccess = 16,
    ReadOnlyStruct = 17,
    RefStruct = 18,
    CSharpUnsafeCode = 19,
    CoalesceOperator = 20,
    NoEquivalentToChecked = 21,
    NoEquivalentToUnchecked = 22,
    ReturnTypeOfAnonymousMethodNotDetermined = 23,
    EndOfCheckedBlock = 24,
    EndOfUnCheckedBlock = 25,
    EndOfFixedBlock = 26,
    TupleVariable = 27,
    TupleReturningMethod = 28,
    ImplicitTyping = 29,
    GenericCovarianceContravariance = 30,
    NoEquivalentToAwait = 31,
    NoEquivalentToAsync = 32,
    MultipleUsesOfIncrementOrDecrementOperatorsOnProperties = 33,
    IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements = 34,
    CatchFilter = 35,
    ObjectInitializerHasNoEquivalent = 36,
    StandardExceptionConstructorHasNoParameters = 37,
    StandardExceptionConstructorRequiresAnArgument = 38,
    StandardExceptionConstructorRequiresOnlyOneArgument = 39,
    NoEquivalentToCompareParameterOfSort = 40,
    RectangularVectorInitialization = 41,
    ClassFieldInitialization = 42,
    ArrayConvertedToPointer = 43,
    Finalizer = 44,
    NoEquivalentToThisGenericConstraint = 45,
    NoEquivalentToFinallyClause = 46,
    CantUseSharedThisPointerInConstructor = 47,
    ForwardClassDeclarations = 48,
    OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType = 49,
    NoEquivalentToTheGenericStructConstraint = 50,
    PragmaWarning = 51,
    AttributeForNativeOutput = 52,
    StringCompareNotConverted = 53,
    CannotSpecifySeparateIndexerSetLogic = 54,
    NoEquivalentToConvertClassMethod = 55,
    NoEquivalentToToString = 56,
    NoNativeEquivalentForStringInsertUnlessAssigningToString = 57,
    NoNativeEquivalentForStringRemoveUnlessAssigningToString = 58,
    NoEquivalentToDotNetStringMethod = 59,
    NoGarbageCollector = 60,
    DllImportConversion = 61,
    ArrayUpperBound = 62,
    ArrayLowerBound = 63,
    CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType = 64,
    DecompositionDeclarationRequiresCPlus17 = 65,
    NoEquivalentToVolatileVariables = 66,
    EventCannotBeConvertedToCPlus = 67,
    DynamicKeyword = 68,
    UsingBlockReplaced = 69,
    LockBlockToCLI = 70,
    DestructorOutsideOfClass = 71,
    ConstructorOutsideOfClass = 72,
    NoEquivalentToOverloadingTrueOperator = 73,
    NoEquivalentToOverloadingFalseOperator = 74,
    NoBaseClassDetermined = 75,
    NoCurrentClassDetermined = 76,
    CallsToSameClassConstructor = 77,
    ArgListKeyword = 78,
    OptionalParametersNotConvertedToCLI = 79,
    CouldNotResolveNamedParameters = 80,
    NoCallToBaseClassDestructor = 81,
    LambdaExpressionsCouldNotBeConverted = 82,
    NoFixedBlockEquivalent = 83,
    NoExternAlias = 84,
    PartialMethods = 85,
    SwitchOnString = 86,
    MultithreadLocking = 87,
    MultithreadLockingOnThis = 88,
    StackAllocKeyword = 89,
    YieldKeyword = 90,
    LambdaExpressionsNotConvertedIfLocalsReferenced = 91,
    UsingStaticCannotBeConverted = 92,
}

/// <summary>
/// default(CollectionKind) is GenericList, because OtherType is 4 rather than 0.
/// </summary>
internal enum CollectionKind : int
{
    GenericList = 0,
    DictionaryType = 1,
    DictionaryKeyCollectionType = 2,
    DictionaryValueCollectionType = 3,
    OtherType = 4,
}

/// <summary>
/// Four members, 0 to 3. An unset BracketType reads as Round.
/// </summary>
internal enum BracketType : int
{
    Round = 0,
    Square = 1,
    Curly = 2,
    Angle = 3,
}

/// <summary>
/// Numeric order does not follow version order. Version4p5 is 5, above None (4), so a test such as
/// value &gt;= Version4 also accepts None. default(FrameworkVersion) is Version2.
/// </summary>
internal enum FrameworkVersion : int
{
    Version2 = 0,
    Version3 = 1,
    Version3p5 = 2,
    Version4 = 3,
    None = 4,
    /// <summary>
    /// Any 4.x framework after 4.0 (4.5 to 4.8).
    /// </summary>
    Version4p5 = 5,
}

/// <summary>
/// Projects is 0, so an unset SourceGrouping reads as Projects.
/// </summary>
internal enum SourceGrouping : int
{
    Projects = 0,
    Folders = 1,
}

/// <summary>
/// Values 0 to 3 without gaps. The default is TypesIndexersAndAssemblyBaseClassMembers.
/// </summary>
internal enum LookupCategory : int
{
    TypesIndexersAndAssemblyBaseClassMembers = 0,
    BaseClasses = 1,
    Members = 2,
    UserBaseClassMembers = 3,
}

/// <summary>
/// None is 4, so default(TypeKind) is ClassType, not None. An unset field cannot be told apart from
/// a real class kind.
/// </summary>
internal enum TypeKind : int
{
    ClassType = 0,
    StructType = 1,
    InterfaceType = 2,
    EnumType = 3,
    None = 4,
}

/// <summary>
/// NoBlock is 0, so an unset ControlBlockType reads as NoBlock.
/// </summary>
internal enum ControlBlockType : int
{
    NoBlock = 0,
    IfBlock = 1,
    ElseIfBlock = 2,
    ForBlock = 3,
    WhileBlock = 4,
    DoWhileBlock = 5,
    SwitchBlock = 6,
    OtherBlock = 7,
}

/// <summary>
/// None is 3, so default(IndexerSupport) is ArrayTypeTraits rather than None.
/// </summary>
internal enum IndexerSupport : int
{
    ArrayTypeTraits = 0,
    GenericTypeWithIndexer = 1,
    NonGenericTypeWithIndexer = 2,
    None = 3,
}

/// <summary>
/// None is 0 and the other 18 members run 1 to 18 without gaps. An unset BasicType reads as None.
/// </summary>
internal enum BasicType : int
{
    None = 0,
    Int = 1,
    Long = 2,
    Short = 3,
    Byte = 4,
    SByte = 5,
    Double = 6,
    Float = 7,
    Decimal = 8,
    Char = 9,
    String = 10,
    Boolean = 11,
    Date = 12,
    Object = 13,
    UnsignedInt = 14,
    UnsignedLong = 15,
    UnsignedShort = 16,
    IntPtr = 17,
    UIntPtr = 18,
}

/// <summary>
/// Two views, OriginalCode 0 and ConvertedCode 1. The default is OriginalCode.
/// </summary>
internal enum CodeView : int
{
    OriginalCode = 0,
    ConvertedCode = 1,
}

internal enum ContainerType : int
{
    ListType = 0,
    DictionaryType = 1,
    ArrayType = 2,
}

/// <summary>
/// Has only getters, so code holding an ITypeInfo can read both values but cannot set them through
/// this interface.
/// </summary>
internal interface ITypeInfo
{
    int TypeParams
    {
        get;
    }

    string FullyQualifiedName
    {
        get;
    }
}

/// <summary>
/// Values rise from Local (0) to Global (2) in the listed order. The default is Local.
/// </summary>
internal enum VariableScope : int
{
    Local = 0,
    ClassLevel = 1,
    Global = 2,
}

/// <summary>
/// Values 0 to 31 run without gaps. As with HeaderParseState, Nothing repeats 0, so it and
/// UnknownBlock cannot both be case labels in one switch.
/// </summary>
internal enum BlockType : int
{
    UnknownBlock = 0,
    CheckedBlock = 1,
    UncheckedBlock = 2,
    FixedBlock = 3,
    LockBlock = 4,
    UsingBlock = 5,
    NamespaceBlock = 6,
    ClassBlock = 7,
    StructBlock = 8,
    EnumBlock = 9,
    InterfaceBlock = 10,
    MethodBlock = 11,
    PropertyBlock = 12,
    OperatorBlock = 13,
    ExplicitEventBlock = 14,
    EventAddHandlerBlock = 15,
    EventRemoveHandlerBlock = 16,
    IfBlock = 17,
    ElseIfBlock = 18,
    ElseBlock = 19,
    SwitchBlock = 20,
    DoWhileBlock = 21,
    WhileBlock = 22,
    ForBlock = 23,
    ForEachBlock = 24,
    GetBlock = 25,
    SetBlock = 26,
    TryBlock = 27,
    CatchBlock = 28,
    FinallyBlock = 29,
    UnsafeBlock = 30,
    FieldLambdaBlock = 31,
    /// <summary>
    /// No real block: the same value as UnknownBlock (an anonymous brace scope).
    /// </summary>
    Nothing = UnknownBlock,
}

/// <summary>
/// StdSmartPtr is 0, so it is the value of any unset SmartPointerOption.
/// </summary>
internal enum SmartPointerOption : int
{
    StdSmartPtr = 0,
    BoostSmartPtr = 1,
}

/// <summary>
/// None is 0, so an unset LockOption reads as None.
/// </summary>
internal enum LockOption : int
{
    None = 0,
    BoostScopedLock = 1,
    StdLockGuard = 2,
}

/// <summary>
/// None is 0, so an unset StringLiteralMacro reads as None.
/// </summary>
internal enum StringLiteralMacro : int
{
    None = 0,
    UnderscoreTMacro = 1,
    UnderscoreTEXTMacro = 2,
    TEXTMacro = 3,
}

/// <summary>
/// There is no None member. An unset RegionHandling holds CommentRegion (0).
/// </summary>
internal enum RegionHandling : int
{
    CommentRegion = 0,
    RemoveRegion = 1,
    ConvertToVisualCPlusFormat = 2,
    ConvertToIfNDefBlock = 3,
}

/// <summary>
/// LowerCaseGetSet is 0 and therefore the default, while Unchanged is 3.
/// </summary>
internal enum PropertyAccessorNaming : int
{
    LowerCaseGetSet = 0,
    UnderscoreLowerCaseGetSet = 1,
    UpperCaseGetSet = 2,
    Unchanged = 3,
}

/// <summary>
/// SampleLocation is 0, so an unset SourceLocation reads as SampleLocation.
/// </summary>
internal enum SourceLocation : int
{
    SampleLocation = 0,
    FileLocation = 1,
}

/// <summary>
/// CLI is 0, so an unset TargetPlatform reads as CLI rather than Native.
/// </summary>
internal enum TargetPlatform : int
{
    CLI = 0,
    Native = 1,
}

/// <summary>
/// None is 0 and the seven other members run 1 to 7 without gaps. An unset HelperClass reads as
/// None.
/// </summary>
internal enum HelperClass : int
{
    None = 0,
    CSharpToCPlusEventSimulation = 1,
    StringHelper = 2,
    StringBuilderHelper = 3,
    FileSystem = 4,
    ExceptionHelper = 5,
    FloatingPointToIntegerHelper = 6,
    VectorHelper = 7,
}

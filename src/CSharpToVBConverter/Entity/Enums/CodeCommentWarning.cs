/*
 * Names the kinds of conversion warning as one flat enum of 99 members, numbered by position from
 * 0 (ThrowExpression) to 98 (VarArgs). Blank lines and the comment lines between groups do not
 * affect the numbering. No member has an explicit value, so each value depends on everything
 * declared before it. Inserting, removing or reordering a member therefore shifts the number of
 * every member after it.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    /// <summary>
    /// A default-valued field of this type reads as ThrowExpression, since no None member sits at
    /// 0.
    /// </summary>
    internal enum CodeCommentWarning
    {
        ThrowExpression,
        RefReturnLocalOrMethodCall,
        LocalFunction,
        TupleReturningMethod,
        ConstraintNotFound,
        CaseWhenClause,
        CasePatternVariable,
        IsOperatorPatternVariable,
        CSharpUnsafeCode,
        CoalesceOperator,
        NoEquivalentToChecked,
        NoEquivalentToUnchecked,
        ReturnTypeOfAnonymousMethodNotDetermined,
        EndOfCheckedBlock,
        EndOfUnCheckedBlock,
        EndOfFixedBlock,
        ImplicitTyping,
        GenericCovarianceContravariance,
        NoEquivalentToAwait,
        NoEquivalentToAsync,
        MultipleUsesOfIncrementOrDecrementOperatorsOnProperties,
        IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements,
        CatchFilter,
        ObjectInitializerHasNoEquivalent,
        StandardExceptionConstructorHasNoParameters,
        StandardExceptionConstructorRequiresAnArgument,
        StandardExceptionConstructorRequiresOnlyOneArgument,
        NoEquivalentToCompareParameterOfSort,
        RectangularVectorInitialization,
        ClassFieldInitialization,
        ArrayConvertedToPointer,
        Finalizer,
        NoEquivalentToThisGenericConstraint,
        NoEquivalentToFinallyClause,
        CantUseSharedThisPointerInConstructor,
        ForwardClassDeclarations,
        OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType,
        NoEquivalentToTheGenericStructConstraint,
        PragmaWarning,
        AttributeForNativeOutput,
        StringCompareNotConverted,

        /// <summary>
        /// This is 41, one after StringCompareNotConverted at 40; the blank line above changes
        /// nothing.
        /// </summary>
        CannotSpecifySeparateIndexerSetLogic,

        NoEquivalentToConvertClassMethod,
        NoEquivalentToToString,
        NoNativeEquivalentForStringInsertUnlessAssigningToString,
        NoNativeEquivalentForStringRemoveUnlessAssigningToString,

        NoEquivalentToDotNetStringMethod,

        NoGarbageCollector,
        DllImportConversion,

        ArrayUpperBound,
        ArrayLowerBound,
        CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType,
        NoEquivalentToVolatileVariables,
        EventCannotBeConvertedToCPlus,
        DynamicKeyword,
        UsingBlockReplaced,
        /// <summary>
        /// This warning kind is 56, while BlockType.LockBlock is 4, and a cast between the two
        /// enums maps by number, not by name.
        /// </summary>
        LockBlock,

        DestructorOutsideOfClass,
        ConstructorOutsideOfClass,
        NoEquivalentToOverloadingTrueOperator,
        NoEquivalentToOverloadingFalseOperator,

        NoBaseClassDetermined,
        NoCurrentClassDetermined,
        CallsToSameClassConstructor,

        ArgListKeyword,
        OptionalParametersNotConvertedToCLI,
        NamedParameters,
        NoCallToBaseClassDestructor,

        LambdaExpressionsCouldNotBeConverted,

        NoFixedBlockEquivalent,

        NoExternAlias,
        PartialMethods,
        SwitchOnString,

        MultithreadLocking,
        MultithreadLockingOnThis,

        StackAllocKeyword,
        YieldKeyword,
        LambdaExpressionsNotConvertedIfLocalsReferenced,
        UsageOfBitwiseOperatorsOnNullableTypes,

        /// <summary>
        /// This is 79, the end of the first run of members, and the groups below start at 80.
        /// </summary>
        UsingStaticCannotBeConverted,

        // Used by the converter's own notes and by the App_Initialization table; appended so the
        // members above keep their values.
        EndOfUnsafeBlock,
        /// <summary>
        /// This follows EndOfUnsafeBlock at 80, so it is 81, and the group runs to TupleVariable at
        /// 93.
        /// </summary>
        MemoryAllocationDelete,
        NoCallToBaseClassDispose,
        NoEvents,
        NoMultithreading,
        DeconstructionAssignments,
        DeconstructionDeclarations,
        InParameter,
        PrivateProtectedAccess,
        ReadOnlyStruct,
        RefReturnMethod,
        RefStruct,
        StatementInterruptedByPreprocessor,
        TupleVariable,

        // Notes on nullable values in comparisons and arithmetic (SyntaxIdentification.
        // AddNullableOperationNotes); the bitwise case is UsageOfBitwiseOperatorsOnNullableTypes.
        ComparisonInvolvingNullableTypeInstancesCLITarget,
        /// <summary>
        /// This is 95, one after the CLI comparison note at 94, and the arithmetic note follows at
        /// 96.
        /// </summary>
        ComparisonInvolvingNullableTypeInstancesNativeTarget,
        ArithmeticOperationInvolvingNullableTypeInstances,

        // Notes of the declaration converter (DeclarationConverter): a static constructor in
        // native output, and a native 'params' parameter written as a C variable argument list.
        StaticConstructor,
        /// <summary>
        /// This is the last member, at 98, with StaticConstructor at 97; adding members after it
        /// leaves every existing number unchanged.
        /// </summary>
        VarArgs
    }
}

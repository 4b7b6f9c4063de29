internal static class ConvertTypesToCpp
{

	/// <summary>
	/// Entries are added with Dictionary.Add, so the dictionary must not already hold any of these
	/// 24 keys. Calling this twice on one dictionary, or after the same kind was registered
	/// elsewhere, throws an ArgumentException at the first duplicate and keeps only the entries
	/// added before it. A null dictionary throws on the first Add.
	/// </summary>
	internal static void AddCommentsForUnconvertedCode(System.Collections.Generic.Dictionary<UnconvertedCode, UnconvertedCodeInfo> unconvertedCodeList)
	{
		// Each message is concatenated when this method runs, so TargetLanguage.Name and
		// App.ProductName are read at that moment and the stored strings do not change later.
		unconvertedCodeList.Add(UnconvertedCode.CoalesceOperator, new UnconvertedCodeInfo(TargetLanguage.Name + " has no equivalent to the C# '??' operator:", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.NoEquivalentToChecked, new UnconvertedCodeInfo("There is no " + TargetLanguage.Name + " equivalent to 'checked' in this context:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.NoEquivalentToUnchecked, new UnconvertedCodeInfo("There is no " + TargetLanguage.Name + " equivalent to 'unchecked' in this context:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.RefReturnLocalOrMethodCall, new UnconvertedCodeInfo("'ref locals' are not converted by " + App.ProductName + ":", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.RefReturnMethod, new UnconvertedCodeInfo("'ref return' methods are not converted by " + App.ProductName + ":", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.ThrowExpression, new UnconvertedCodeInfo("Throw expressions are not converted by " + App.ProductName + ":", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.LocalFunction, new UnconvertedCodeInfo("Local functions are not converted by " + App.ProductName + ":", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.TupleReturningMethod, new UnconvertedCodeInfo("Methods returning tuples are not converted by " + App.ProductName + ":", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.CaseWhenClause, new UnconvertedCodeInfo(TargetLanguage.Name + " has no equivalent to the C# 'when' clause in 'case' statements:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.CasePatternVariable, new UnconvertedCodeInfo(TargetLanguage.Name + " has no equivalent to C# pattern variables in 'case' statements:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.IsOperatorPatternVariable, new UnconvertedCodeInfo(TargetLanguage.Name + " has no equivalent to C# pattern variables in 'is' expressions:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.ReturnTypeOfAnonymousMethodNotDetermined, new UnconvertedCodeInfo("The return type of this anonymous method could not be determined by " + App.ProductName + ":", Todo.ToDo, false));
		// The three end-of-block entries end with a period, while the messages that introduce a
		// construct end with a colon.
		unconvertedCodeList.Add(UnconvertedCode.EndOfCheckedBlock, new UnconvertedCodeInfo("End of the original C# 'checked' block.", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.EndOfUnCheckedBlock, new UnconvertedCodeInfo("End of the original C# 'unchecked' block.", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.EndOfFixedBlock, new UnconvertedCodeInfo("End of the original C# 'fixed' block.", Todo.Note, false));
		unconvertedCodeList.Add(UnconvertedCode.CSharpUnsafeCode, new UnconvertedCodeInfo("C# 'unsafe' code is not converted by " + App.ProductName + ":", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.LambdaExpressionsNotConvertedIfLocalsReferenced, new UnconvertedCodeInfo("Lambda expressions and anonymous methods are not converted by " + App.ProductName + " if local variables of the outer method are referenced within the anonymous method:", Todo.ToDo, false));
		// This text names C++ and C++11 directly rather than using TargetLanguage.Name, so it
		// stays the same whatever that name returns.
		unconvertedCodeList.Add(UnconvertedCode.ImplicitTyping, new UnconvertedCodeInfo("There is no equivalent to implicit typing in C++ unless the C++11 inferred typing option is selected:", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.GenericCovarianceContravariance, new UnconvertedCodeInfo(TargetLanguage.Name + " does not allow specifying covariance or contravariance in a generic type list:", Todo.ToDo, true));
		unconvertedCodeList.Add(UnconvertedCode.NoEquivalentToAwait, new UnconvertedCodeInfo("There is no equivalent to 'await' in " + TargetLanguage.Name + ":", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.NoEquivalentToAsync, new UnconvertedCodeInfo("There is no equivalent in " + TargetLanguage.Name + " to the 'async' keyword:", Todo.ToDo, true));
		// Increment and decrement on properties are split into two kinds, repeated uses here and
		// uses inside some control statements next, each with its own message.
		unconvertedCodeList.Add(UnconvertedCode.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties, new UnconvertedCodeInfo("Multiple uses of increment or decrement operators on properties must be converted manually:", Todo.ToDo, false));
		unconvertedCodeList.Add(UnconvertedCode.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements, new UnconvertedCodeInfo("Increment or decrement operators on properties within some control statements must be converted manually:", Todo.ToDo, false));
		// This last entry passes false, like most entries; only nine of the 24 entries pass true.
		unconvertedCodeList.Add(UnconvertedCode.CatchFilter, new UnconvertedCodeInfo("Catch filters are not available in " + TargetLanguage.Name + ":", Todo.ToDo, false));
	}
}

/*
 * Registers conversion messages for expression constructs in a dictionary that the caller
 * supplies, keyed by ErrorCode. Each text is built by joining strings with
 * ConversionTarget.LanguageName or Application.ProductName at the time of the call, so whatever
 * those properties return then is fixed into the stored messages. Entries go in through
 * Dictionary.Add, so the dictionary passed in must not yet hold any of these codes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


internal static class InternalForErrorHelperStrings
{
	/// <summary>
	/// Dictionary.Add throws ArgumentException when a code is already present, so a second call on
	/// the same dictionary fails at the first entry and adds nothing more.
	/// </summary>
	internal static void AddExpressionMessages(Dictionary<ErrorCode, ErrorMessage> errorMessages)
	{
		errorMessages.Add(ErrorCode.CoalesceOperator, new ErrorMessage(ConversionTarget.LanguageName + " has no equivalent to the C# '??' operator:", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.NoEquivalentToChecked, new ErrorMessage("There is no " + ConversionTarget.LanguageName + " equivalent to 'checked' in this context:", ErrorLevel.ToDo, true, true));
		errorMessages.Add(ErrorCode.NoEquivalentToUnchecked, new ErrorMessage("There is no " + ConversionTarget.LanguageName + " equivalent to 'unchecked' in this context:", ErrorLevel.ToDo, true, true));
		// Application.ProductName comes from Windows Forms and is read from the running
		// application's assembly attributes, so these two texts name the host application, not the
		// target language.
		errorMessages.Add(ErrorCode.ReturnTypeOfAnonymousMethodNotDetermined, new ErrorMessage("The return type of this anonymous method could not be determined by " + Application.ProductName + ":", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.EndOfCheckedBlock, new ErrorMessage("End of the original C# 'checked' block.", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.EndOfUnCheckedBlock, new ErrorMessage("End of the original C# 'unchecked' block.", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.EndOfUnsafeBlock, new ErrorMessage("End of the original C# 'unsafe' block.", ErrorLevel.Note, true, false));
		errorMessages.Add(ErrorCode.EndOfFixedBlock, new ErrorMessage("End of the original C# 'fixed' block.", ErrorLevel.Note, true, false));
		errorMessages.Add(ErrorCode.LambdaExpressionsNotConvertedIfLocalsReferenced, new ErrorMessage("Lambda expressions and anonymous methods are not converted by " + Application.ProductName + " if local variables of the outer method are referenced within the anonymous method:", ErrorLevel.ToDo, true, false));
		// This text names C++ directly instead of using ConversionTarget.LanguageName.
		errorMessages.Add(ErrorCode.ImplicitTyping, new ErrorMessage("There is no equivalent to implicit typing in C++ unless the C++11 inferred typing option is selected:", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.GenericCovarianceContravariance, new ErrorMessage(ConversionTarget.LanguageName + " does not allow specifying covariance or contravariance in a generic type list:", ErrorLevel.ToDo, true, true));
		errorMessages.Add(ErrorCode.NoEquivalentToAwait, new ErrorMessage("There is no equivalent to 'await' in " + ConversionTarget.LanguageName + ":", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.NoEquivalentToAsync, new ErrorMessage("There is no equivalent in " + ConversionTarget.LanguageName + " to the 'async' keyword:", ErrorLevel.ToDo, true, true));
		errorMessages.Add(ErrorCode.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties, new ErrorMessage("Multiple uses of increment or decrement operators on properties must be converted manually:", ErrorLevel.ToDo, true, false));
		errorMessages.Add(ErrorCode.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements, new ErrorMessage("Increment or decrement operators on properties within some control statements must be converted manually:", ErrorLevel.ToDo, true, false));
	}
}

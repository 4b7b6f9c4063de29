/*
 * Builds the lookup table of conversion notices, mapping each CodeCommentWarning value to a
 * ConversionNoteOption that holds the message text, a CommentKind category and one or two boolean
 * flags. The single method only fills a dictionary the caller supplies; it reads nothing from it.
 * Texts that mention the tool or target language are built by concatenating App.ProductName and
 * App.ToName when the method runs, so both must already hold their values at that point.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Notification = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using Comment = ConversionNoteOption;
using Category = CommentKind;

/// <summary>
/// Static holder for the table setup; it has no fields, so the only state involved is the
/// dictionary passed in.
/// </summary>
internal static class App_Initialization
{
    /// <summary>
    /// Adds 33 entries, one per listed warning. Dictionary.Add throws ArgumentException on a key
    /// that is already present, so calling this twice on the same dictionary, or on one that
    /// already holds any of these keys, fails at the first duplicate. Entries added before that
    /// point stay in the dictionary. A null dictionary fails on the first Add.
    /// </summary>
    internal static void Converter_Notifications(Dictionary<Notification, Comment> comments)
    {
        comments.Add(Notification.StatementInterruptedByPreprocessor, new Comment("Statements that are interrupted by preprocessor statements are not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.DeconstructionDeclarations, new Comment(App.ToName + " has no equivalent to C# deconstruction declarations:", Category.ToDo, false));
        comments.Add(Notification.DeconstructionAssignments, new Comment(App.ToName + " has no equivalent to the C# deconstruction assignments:", Category.ToDo, false));
        comments.Add(Notification.CoalesceOperator, new Comment(App.ToName + " has no equivalent to the C# '??' operator:", Category.ToDo, false));
        comments.Add(Notification.NoEquivalentToChecked, new Comment("There is no " + App.ToName + " equivalent to 'checked' in this context:", Category.ToDo, true));
        comments.Add(Notification.NoEquivalentToUnchecked, new Comment("There is no " + App.ToName + " equivalent to 'unchecked' in this context:", Category.ToDo, true));
        comments.Add(Notification.RefReturnLocalOrMethodCall, new Comment("'ref locals' are not converted by " + App.ProductName + ":", Category.ToDo, true));
        comments.Add(Notification.RefReturnMethod, new Comment("'ref return' methods are not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.ThrowExpression, new Comment("Throw expressions are not converted by " + App.ProductName + ":", Category.ToDo, true));
        comments.Add(Notification.LocalFunction, new Comment("Local functions are not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.CaseWhenClause, new Comment(App.ToName + " has no equivalent to the C# 'when' clause in 'case' statements:", Category.ToDo, true));
        comments.Add(Notification.CasePatternVariable, new Comment(App.ToName + " has no equivalent to C# pattern variables in 'case' statements:", Category.ToDo, true));
        comments.Add(Notification.IsOperatorPatternVariable, new Comment(App.ToName + " has no equivalent to C# pattern variables in 'is' expressions:", Category.ToDo, true));
        // These four consecutive entries, 'in' parameters through ref struct, are the only ones
        // filed under Warning. The 'in' text also states the replacement behaviour: such
        // parameters convert the same as 'ref'.
        comments.Add(Notification.InParameter, new Comment(App.ToName + " has no equivalent to C# 'in' parameters, so they will convert the same as 'ref' parameters:", Category.Warning, true));
        comments.Add(Notification.PrivateProtectedAccess, new Comment(App.ToName + " has no equivalent to C# 'private protected' access:", Category.Warning, true));
        comments.Add(Notification.ReadOnlyStruct, new Comment(App.ToName + " has no equivalent to the C# readonly struct:", Category.Warning, true));
        comments.Add(Notification.RefStruct, new Comment(App.ToName + " has no equivalent to the C# ref struct:", Category.Warning, true));
        comments.Add(Notification.ReturnTypeOfAnonymousMethodNotDetermined, new Comment("The return type of this anonymous method could not be determined by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.EndOfCheckedBlock, new Comment("End of the original C# 'checked' block.", Category.ToDo, false));
        comments.Add(Notification.EndOfUnCheckedBlock, new Comment("End of the original C# 'unchecked' block.", Category.ToDo, false));
        comments.Add(Notification.EndOfFixedBlock, new Comment("End of the original C# 'fixed' block.", Category.Note, false));
        comments.Add(Notification.CSharpUnsafeCode, new Comment("C# 'unsafe' code is not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.LambdaExpressionsNotConvertedIfLocalsReferenced, new Comment("Lambda expressions and anonymous methods are not converted by " + App.ProductName + " if local variables of the outer method are referenced within the anonymous method:", Category.ToDo, false));
        // Fixed text that names C++ directly instead of using App.ToName, so it does not change
        // with the target name.
        comments.Add(Notification.ImplicitTyping, new Comment("There is no equivalent to implicit typing in C++ unless the C++11 inferred typing option is selected:", Category.ToDo, false));
        comments.Add(Notification.TupleVariable, new Comment("Tuple variables are not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.TupleReturningMethod, new Comment("Methods returning tuples are not converted by " + App.ProductName + ":", Category.ToDo, false));
        comments.Add(Notification.GenericCovarianceContravariance, new Comment(App.ToName + " does not allow specifying covariance or contravariance in a generic type list:", Category.ToDo, true));
        comments.Add(Notification.NoEquivalentToAwait, new Comment("There is no equivalent to 'await' in " + App.ToName + ":", Category.ToDo, false));
        comments.Add(Notification.NoEquivalentToAsync, new Comment("There is no equivalent in " + App.ToName + " to the 'async' keyword:", Category.ToDo, true));
        comments.Add(Notification.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties, new Comment("Multiple uses of increment or decrement operators on properties must be converted manually:", Category.ToDo, false));
        comments.Add(Notification.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements, new Comment("Increment or decrement operators on properties within some control statements must be converted manually:", Category.ToDo, false));
        comments.Add(Notification.CatchFilter, new Comment("Catch filters are not available in " + App.ToName + ":", Category.ToDo, false));
        // The only entry built with a fourth constructor argument; every other entry passes three.
        comments.Add(Notification.EndOfUnsafeBlock, new Comment("End of the original C# 'unsafe' block.", Category.Note, true, false));
    }
}

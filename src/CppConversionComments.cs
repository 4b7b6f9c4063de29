using System;
using System.Collections.Generic;
using Microsoft.Win32;

using System.Windows.Forms;

    /// <summary>
    /// Registers the fixed wording, category and flag for each note the converter can insert where
    /// a C# construct has no direct C++ counterpart.
    /// </summary>
    static class CppConversionComments
    {
        /// <summary>
        /// Each kind may be added only once: Dictionary.Add throws ArgumentException on a duplicate
        /// key, so calling this twice on the same dictionary fails.
        /// </summary>
        internal static void AddComments(Dictionary<CommentKind, CommentDefinition> comments)
        {
            comments.Add(CommentKind.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType, new CommentDefinition("Operator overloads are only converted if the first parameter type is the same as the enclosing type:", CommentCategory.ToDo, false));
            comments.Add(CommentKind.StandardExceptionConstructorHasNoParameters, new CommentDefinition("The std::exception constructor has no parameters:", CommentCategory.ToDo, true));
            comments.Add(CommentKind.StandardExceptionConstructorRequiresAnArgument, new CommentDefinition("This exception's constructor requires an argument:", CommentCategory.ToDo, true));
            comments.Add(CommentKind.StandardExceptionConstructorRequiresOnlyOneArgument, new CommentDefinition("This exception's constructor requires only one argument:", CommentCategory.ToDo, true));
            comments.Add(CommentKind.NoEquivalentToCompareParameterOfSort, new CommentDefinition("The 'Compare' parameter of std::sort produces a boolean value, while the .NET Comparison parameter produces a tri-state result:", CommentCategory.ToDo, true));
            comments.Add(CommentKind.NoEquivalentToTheGenericStructConstraint, new CommentDefinition("There is no native C++ template equivalent to the generic 'struct' constraint:", CommentCategory.ToDo, true));
            // The source language name is read when this runs, so the text reflects the value App
            // holds at that moment, not a later change.
            comments.Add(CommentKind.Finalizer, new CommentDefinition("Unlike " + App.SourceLanguageName + ", there is no automatic call to this finalizer method in native C++:", CommentCategory.Warning, false));
            comments.Add(CommentKind.ClassFieldInitialization, new CommentDefinition("Native C++ does not allow initialization of static non-const/integral fields in their declarations - choose the conversion option for separate .h and .cpp files:", CommentCategory.ToDo, false));
            // The product name is built into the message at registration time, just like the
            // source language name.
            comments.Add(CommentKind.ArrayConvertedToPointer, new CommentDefinition(App.ProductName + " has converted this array to a pointer. You will need to call 'delete[]' where appropriate:", CommentCategory.Warning, true));
            comments.Add(CommentKind.NoEquivalentToFinallyClause, new CommentDefinition("There is no native C++ equivalent to the exception 'finally' clause:", CommentCategory.ToDo, false));
            comments.Add(CommentKind.CantUseSharedThisPointerInConstructor, new CommentDefinition("You cannot use 'shared_from_this' in a constructor:", CommentCategory.ToDo, false));
            comments.Add(CommentKind.ForwardClassDeclarations, new CommentDefinition("Forward class declarations:", CommentCategory.Note, false));
            comments.Add(CommentKind.RectangularVectorInitialization, new CommentDefinition("The following call to the 'RectangularVectors' helper class reproduces the rectangular array initialization that is automatic in " + App.SourceLanguageName + ":", CommentCategory.Note, true));
        }
    }

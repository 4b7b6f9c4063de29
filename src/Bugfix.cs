/*
 * Fills a map that the caller supplies, taking each converter warning kind to the WarningInfo that
 * holds its message text and severity. The four form classes add their entries first, and then the
 * converter's own construct warnings are added directly. Dictionary.Add throws ArgumentException
 * on a key already present. So each warning kind may be registered only once across all five
 * sources, and calling the method twice on the same map fails.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

/// <summary>
/// This class only holds the registration method and keeps no state of its own, so every entry
/// lands in the map the caller passes.
/// </summary>
static class Bugfix
{
    /// <summary>
    /// warningToBugfixInfo must not be null, and entries already in it stay. If any step below adds
    /// a key that is already present, Add throws and the map keeps the entries added before the
    /// failing one.
    /// </summary>
    internal static void AddToDotNetToCPlusPlusConversions(Dictionary<DotNetToCPlusPlusConverter.Warning, WarningInfo> warningToBugfixInfo)
    {
        // The forms add their entries before the converter's. A form key that clashes with one
        // added below therefore throws at the later Add in this method.
        OutputWindowForm.AddToDotNetToCPlusPlusConversions(warningToBugfixInfo);
        AsyncForm.AddToDotNetToCPlusPlusConversions(warningToBugfixInfo);
        MagicDiagnosticsForm.AddToDotNetToCPlusPlusConversions(warningToBugfixInfo);
        OptionsForm.AddToDotNetToCPlusPlusConversions(warningToBugfixInfo);

        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.DynamicKeyword, new WarningInfo("There is no C++ equivalent to the C# 'dynamic' keyword:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.UsingBlock, new WarningInfo("The following 'using' block is replaced by its C++ equivalent:", WarningInfo.Severity.Note, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.LockBlock, new WarningInfo("The following 'lock' block is replaced by its C++ equivalent:", WarningInfo.Severity.Note, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.DestructorOutsideOfClass, new WarningInfo("This method is a C++ destructor, but the class cannot be determined:", WarningInfo.Severity.ToDo, true, false));
        // This is the only entry here with Severity.Warning. It is also one of two, with
        // CallsToSameClassConstructor, that pass true as the second flag.
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.ConstructorOutsideOfClass, new WarningInfo("The following constructor is declared outside of its associated class:", WarningInfo.Severity.Warning, true, true));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.StaticConstructor, new WarningInfo("Static constructors are not allowed in native C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoEquivalentToOverloadingTrueOperator, new WarningInfo("There is no equivalent to overloading the 'true' operator in C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoEquivalentToOverloadingFalseOperator, new WarningInfo("There is no equivalent to overloading the 'false' operator in C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoBaseClassDetermined, new WarningInfo("No base class can be determined:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoCurrentClassDetermined, new WarningInfo("No current class can be determined:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.CallsToSameClassConstructor, new WarningInfo("Calls to same-class constructors are not supported in C++ prior to C++11:", WarningInfo.Severity.ToDo, true, true));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.ArgListKeyword, new WarningInfo("There is no equivalent to the undocumented C# '__arglist' keyword in C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.OptionalParametersNotConvertedToCLI, new WarningInfo("C# optional parameters are not converted to C++/CLI:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NamedParameters, new WarningInfo("C# to C++ Converter does not resolve named parameters in method calls:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoCallToBaseClassDispose, new WarningInfo("There is no explicit call to the base class destructor in C++:", WarningInfo.Severity.Note, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.LambdaExpressionsNotConvertedUnlessOptionSelected, new WarningInfo("Lambda expressions and anonymous methods are not converted to native C++ unless the option to convert to C++11 lambdas is selected:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoFixedBlockEquivalent, new WarningInfo("There is no direct C++ equivalent to 'fixed' blocks, but the 'pin_ptr' keyword may be helpful:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoExternAlias, new WarningInfo("There is no equivalent to 'extern alias' in C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.PartialMethods, new WarningInfo("C++ does not support 'partial' methods:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.SwitchOnString, new WarningInfo("The following 'switch' operated on a string variable and was converted to C++ 'if-else' logic:", WarningInfo.Severity.Note, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.NoMultithreading, new WarningInfo("There is no built-in support for multithreading in native C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.StackAllocKeyword, new WarningInfo("There is no equivalent to 'stackalloc' in C++:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.YieldKeyword, new WarningInfo("C++ does not have an equivalent to the C# 'yield' keyword:", WarningInfo.Severity.ToDo, true, false));
        warningToBugfixInfo.Add(DotNetToCPlusPlusConverter.Warning.UsageOfBitwiseOperatorsOnNullableTypes, new WarningInfo("C++ does not support usage of the bitwise operators on nullable types:", WarningInfo.Severity.ToDo, true, false));
    }
}

/*
 * Classifies single lines of C# source text and pulls names, generic lists, inheritance lists,
 * parameter parts and event-handler targets out of them, mostly with the literal- and
 * nesting-aware index searches in StringFunctions. GetDeclarationType is the central dispatcher
 * and calls the Is… predicates in a fixed order, so an earlier test wins when a line would match
 * several. The two lookup methods at the top resolve a member against a caller-supplied dictionary
 * of known interface lists, then fall back to base interfaces through SourceDeclarationRegistry
 * and the library type tables. Side effects are limited to LineIncludesLambdaExpression, which
 * records conversion warnings, and a few methods read the global source-language setting to handle
 * VB "(Of …)" generic syntax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ConvertCSharpToCPlusPlus
{
    using DeclarationType = CSharpToVBConverter.Entity.Enums.APIDeclarationType;
    using GroupingSymbol = BracketType;
    using BlockKind = BlockType;
    using BlockInfo = ConversionContext;
    using ConversionError = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
    using LanguageKind = CodeLanguage;

    static internal class CSharpConverter
    {
        /// <summary>
        /// Maps a type name that may or may not be qualified to the candidate full keys. The lookup
        /// methods try these keys in the order returned and skip empty ones and ones missing from
        /// the known-interface dictionary.
        /// </summary>
        public delegate List<string> InterfaceKeysForPossiblyUnqualifiedName(string objectName);

        /// <summary>
        /// Removes the generic argument lists from an expression in place, so that their brackets
        /// are not taken for call or initializer syntax.
        /// </summary>
        public delegate void RemoveGenericListMethod(ref string expression);

        /// <summary>
        /// Handler text beginning with this marker is accepted unchanged as the handler in the bare
        /// "+=" and "-=" forms of IsAddEventLine and IsRemoveEventLine.
        /// </summary>
        public const string AnonymousMethod = "AnonymousMethod";

        /// <summary>
        /// Looks up a method by a composite key built as memberName + parameterTotal + a signature
        /// string + variableName. In the signature string, each parameter type that is one of the
        /// current type's generic arguments is replaced by "T". For example, with generic arguments
        /// "K, V", arrayTypes ["K","V"], member "Add" and 2 parameters, the first key tried is
        /// "Add2TT" and the second is "Add2TTValue". If neither key is found, each base interface
        /// is searched through the source registry and then the C# and VB library tables. Only the
        /// first candidate key that succeeds decides the outputs.
        /// </summary>
        static public bool InterfaceOrClassVariableIsListed(bool followDerivationsInClasses, string currentTypeName, string currentTypeGenericTypes, string memberName, int parameterTotal, List<string> arrayTypes, string variableName, out string interfaceOrClassName, out string interfaceOrClassGenericTypes, bool ignoreCurrentTypeName, InterfaceKeysForPossiblyUnqualifiedName interfaceKeysForPossiblyUnqualifiedName, Dictionary<string, KnownInterfaceList> knownInterfaceLists)
        {
            List<string> interfaceKeys = interfaceKeysForPossiblyUnqualifiedName(currentTypeName);

            foreach (string fullInterfaceName in interfaceKeys)
            {
                if ((fullInterfaceName.Length > 0) && knownInterfaceLists.ContainsKey(fullInterfaceName))
                {
                    // Each generic argument of the current type, split at top-level commas, is
                    // rebuilt from SplitAngleTypeParameters' parts with only its main part passed
                    // through GetUnqualifiedName. This lets it be compared with the parameter type
                    // names in arrayTypes.
                    List<string> knownGenericList = new List<string>();

                    if (currentTypeGenericTypes.Trim().Length > 0)
                    {
                        string[] split = StringFunctions.SplitOutsideNesting(currentTypeGenericTypes, ',');

                        foreach (string s in split)
                        {
                            string usingAliasFree = s.Trim();
                            string main, pre, post;
                            CodeLineHelper.SplitAngleTypeParameters(usingAliasFree, out main, out pre, out post);
                            knownGenericList.Add(CodeLineHelper.GetUnqualifiedName(main) + pre + post);
                        }
                    }

                    // Two keys are built side by side. The merge variant spells a later matched
                    // generic argument as "TValue" rather than "T", so a signature stored in
                    // either form can be found.
                    string arrayTypeKey = "";
                    string arrayTypeKey_MergeValues = "";

                    foreach (string arrayType in arrayTypes)
                    {
                        if (knownGenericList.Count > 0)
                        {
                            bool matched = false;
                            
                            foreach (string genericParameter in knownGenericList)
                            {
                                // A "KeyValuePair`" parameter always counts as a single "T" (or
                                // "T[]" for an array) in both keys. This is tested inside the
                                // loop, so it applies on the first generic argument whenever the
                                // list is non-empty.
                                if (arrayType == "KeyValuePair`")
                                {
                                    arrayTypeKey += "T";
                                    arrayTypeKey_MergeValues += "T";
                                    matched = true;
                                    break;
                                }
                                else if (arrayType == "KeyValuePair`[]")
                                {
                                    arrayTypeKey += "T[]";
                                    arrayTypeKey_MergeValues += "T[]";
                                    matched = true;
                                    break;
                                }
                                else if ((arrayType == genericParameter) || genericParameter.EndsWith("." + arrayType, StringComparison.Ordinal))
                                {
                                    arrayTypeKey += "T";
                                    
                                    // The merge key gets "T" only while nothing has been appended
                                    // to it yet. Any later match, even after an unmatched literal
                                    // type, gets "TValue".
                                    if (arrayTypeKey_MergeValues.Length == 0)
                                    {
                                        arrayTypeKey_MergeValues += "T";
                                    }
                                    else
                                    {
                                        arrayTypeKey_MergeValues += "TValue";
                                    }
                                    
                                    matched = true;
                                    break;
                                }
                            }

                            // A parameter type that matches no generic argument goes into both
                            // keys verbatim.
                            if (!matched)
                            {
                                arrayTypeKey += arrayType;
                                arrayTypeKey_MergeValues += arrayType;
                            }
                        }
                        else
                        {
                            // With no generic arguments only the main key grows. The merge key
                            // stays empty, so the second lookup below is skipped.
                            arrayTypeKey += arrayType;
                        }
                    }

                    if (knownGenericList.Count > 0)
                    {
                        // If variableName names one of the generic arguments, the matching
                        // argument text in it is replaced with "T", and the search stops at the
                        // first matching argument.
                        foreach (string item in knownGenericList)
                        {
                            if ((variableName == item) || item.EndsWith("." + variableName, StringComparison.Ordinal))
                            {
                                variableName = variableName.Replace(item, "T");
                                break;
                            }
                        }
                    }

                    // parameterTotal is joined as decimal text, so 2 parameters and key "TT" give
                    // "Add2TT".
                    bool found = knownInterfaceLists[fullInterfaceName].MemberNameKeyed.ContainsKey((memberName + parameterTotal.ToString() + arrayTypeKey + variableName));

                    if (!found)
                    {
                        // The merge key is tried only when it exists and differs from the main
                        // key, which avoids repeating the same lookup.
                        if ((arrayTypeKey_MergeValues.Length > 0) && (arrayTypeKey_MergeValues != arrayTypeKey))
                        {
                            found = knownInterfaceLists[fullInterfaceName].MemberNameKeyed.ContainsKey((memberName + parameterTotal.ToString() + arrayTypeKey_MergeValues + variableName));
                        }
                    }

                    // A direct hit reports the listed type itself with empty generic types. Only
                    // matches found through a base interface report generic types.
                    if (found)
                    {
                        interfaceOrClassName = fullInterfaceName;
                        interfaceOrClassGenericTypes = "";
                        return true;
                    }

                    foreach (var baseInterface in knownInterfaceLists[fullInterfaceName].BaseInterfaceList)
                    {
                        // With ignoreCurrentTypeName set, a base interface with the same full name
                        // as the current type is skipped, so the type is not searched again
                        // through itself.
                        if (ignoreCurrentTypeName && (currentTypeName == baseInterface.FullName))
                        {
                            continue;
                        }
                        else
                        {
                            string derivatedTypeGenericTypes;

                            // The base interface's own generic arguments, such as "<int>" in ":
                            // IList<int>", take precedence. Otherwise the current type's arguments
                            // are passed down unchanged.
                            if (baseInterface.GenericTypes.Length > 0)
                            {
                                derivatedTypeGenericTypes = baseInterface.GenericTypes;
                            }
                            else
                            {
                                derivatedTypeGenericTypes = currentTypeGenericTypes;
                            }

                            // Source declarations are followed only when
                            // followDerivationsInClasses is set. The library tables are tried
                            // regardless, C# first and then VB. On success the generic-types
                            // output is overwritten with the base interface's arguments.
                            if ((followDerivationsInClasses) && SourceDeclarationRegistry.FindInterfaceMethod(baseInterface.FullName, derivatedTypeGenericTypes, memberName, parameterTotal, arrayTypes, variableName, out interfaceOrClassName, out interfaceOrClassGenericTypes, true))
                            {
                                interfaceOrClassGenericTypes = baseInterface.GenericTypes;
                                return true;
                            }

                            if ((LibraryTypeTables.CSharpTypes.HasMethod(baseInterface.FullName, derivatedTypeGenericTypes, memberName, parameterTotal, arrayTypes, variableName, out interfaceOrClassName, out interfaceOrClassGenericTypes, true) || LibraryTypeTables.VisualBasicTypes.HasMethod(baseInterface.FullName, derivatedTypeGenericTypes, memberName, parameterTotal, arrayTypes, variableName, out interfaceOrClassName, out interfaceOrClassGenericTypes, true)))
                            {
                                interfaceOrClassGenericTypes = baseInterface.GenericTypes;
                                return true;
                            }
                        }
                    }
                }
            }

            // Reached when no candidate key, base interface or library table matched; both outputs
            // are cleared.
            interfaceOrClassName = "";
            interfaceOrClassGenericTypes = "";
            return false;
        }

        /// <summary>
        /// The property, field and event counterpart of InterfaceOrClassVariableIsListed. It keys
        /// the known list's MemberName dictionary by the bare name, with no parameter or signature
        /// parts, and then searches base interfaces the same way.
        /// </summary>
        static public bool TypeIsListed(bool followDerivationsInClasses, string currentTypeName, string variableName, out string interfaceOrClassName, bool ignoreCurrentTypeName, InterfaceKeysForPossiblyUnqualifiedName interfaceKeysForPossiblyUnqualifiedName, Dictionary<string, KnownInterfaceList> knownInterfaceLists)
        {
            List<string> interfaceKeys = interfaceKeysForPossiblyUnqualifiedName(currentTypeName);

            foreach (string fullInterfaceName in interfaceKeys)
            {
                if ((fullInterfaceName.Length > 0) && knownInterfaceLists.ContainsKey(fullInterfaceName))
                {
                    if (knownInterfaceLists[fullInterfaceName].MemberName.ContainsKey(variableName))
                    {
                        interfaceOrClassName = fullInterfaceName;
                        return true;
                    }

                    foreach (var baseInterface in knownInterfaceLists[fullInterfaceName].BaseInterfaceList)
                    {
                        if (ignoreCurrentTypeName && (currentTypeName == baseInterface.FullName))
                        {
                            continue;
                        }
                        else
                        {
                            if ((followDerivationsInClasses) && SourceDeclarationRegistry.FindInterfaceMember(baseInterface.FullName, variableName, out interfaceOrClassName, true))
                            {
                                return true;
                            }

                            if ((LibraryTypeTables.CSharpTypes.HasPropertyFieldOrEvent(baseInterface.FullName, variableName, out interfaceOrClassName, true) || LibraryTypeTables.VisualBasicTypes.HasPropertyFieldOrEvent(baseInterface.FullName, variableName, out interfaceOrClassName, true)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            interfaceOrClassName = "";

            return false;
        }

        /// <summary>
        /// Scans a member's header text line by line and returns as soon as a line settles the
        /// question. Attributes, access modifiers, static or readonly field declarations, and any
        /// recognised declaration other than Other give false. A line ending in "=&gt;" or a
        /// control statement gives true. If no line decides, the result is true. For example,
        /// "public int x;" returns false at the access-modifier test.
        /// </summary>
        static public bool NonGenericVariableNotOverriden(string header, string variableName)
        {
            List<string> lines = new List<string>();

            lines.AddRange(StringFunctions.SplitLines(header));
            
            for (int headerLineIndex = 0; headerLineIndex < lines.Count; headerLineIndex++)
            {
                string headerLine = lines[headerLineIndex];
       
                string comment;

                string trimmedHeaderLine = headerLine.TrimEnd('\r').Trim();

                // Blank and one-character lines are skipped so that the first-character tests
                // below are safe.
                if (trimmedHeaderLine.Length > 1)
                {
                    if (trimmedHeaderLine[0] == '#')
                    {
                        // A preprocessor line returns false only if it begins with the
                        // variableName text itself. Any other '#' line is passed over.
                        if (trimmedHeaderLine.StartsWith(variableName, StringComparison.Ordinal))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (trimmedHeaderLine[0] == '[')
                        {
                            return false;
                        }
                        else if (!trimmedHeaderLine.StartsWith("//", StringComparison.Ordinal))
                        {
                            // This check comes before the access-modifier test. An
                            // expression-bodied line such as "public int X =>" therefore returns
                            // true even though it carries "public".
                            if (trimmedHeaderLine.EndsWith("=>", StringComparison.Ordinal))
                            {
                                return true;
                            }
                            
                            if (CSharpConverter.HasAccessModifier(trimmedHeaderLine))
                            {
                                return false;
                            }

                            if (CSharpConverter.IsControlStatement(trimmedHeaderLine))
                            {
                                return true;
                            }

                            // A trailing comment is removed before classification so that words
                            // inside it cannot match keywords.
                            CodeLineHelper.SplitComment(ref trimmedHeaderLine, out comment);

                            // Whether an opening curly bracket follows decides which branch of
                            // GetDeclarationType is used: header forms, or field and statement
                            // forms.
                            DeclarationType headerLineType = CSharpConverter.GetDeclarationType(trimmedHeaderLine, BlockLineHelper.HasOpenCurlyBracket(trimmedHeaderLine, lines, headerLineIndex), "");

                            if (headerLineType == DeclarationType.FileLevelDeclaration)
                            {
                                if (StringFunctions.IndexOfUnqualified(trimmedHeaderLine, CSharpKeywords.Static, 0, false, true) > -1)
                                {
                                    return false;
                                }

                                if (StringFunctions.IndexOfUnqualified(trimmedHeaderLine, CSharpKeywords.Readonly, 0, false, true) > -1)
                                {
                                    return false;
                                }
                            }
                            else if (headerLineType != DeclarationType.Other)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Classifies a line as one kind of declaration. Generic argument lists are removed first
        /// so that their commas, brackets and "=&gt;" cannot mislead the tests. Lines followed by a
        /// brace body are tested as type, event, enum, namespace or method headers. Other lines are
        /// tested as abstract, partial, shorthand-property, extern, event, delegate or using lines,
        /// and then as fields or statements. Because the tests run in order, "public event
        /// EventHandler E" is an ExplicitEventHeader when a body follows and an EventDeclaration
        /// when it does not.
        /// </summary>
        static public DeclarationType GetDeclarationType(string line, bool isFoldedMethodCall, string methodNameToTest)
        {
            CodeLineHelper.RemoveTypeArguments(ref line);

            if (isFoldedMethodCall)
            {
                if (CSharpConverter.IsClassDeclaration(line))
                {
                    return DeclarationType.ClassHeader;
                }
                else if (CSharpConverter.IsStructureDeclaration(line))
                {
                    return DeclarationType.StructureHeader;
                }
                else if (CSharpConverter.IsInterfaceDeclaration(line))
                {
                    return DeclarationType.InterfaceHeader;
                }
                else if (CSharpConverter.IsEventDeclaration(line))
                {
                    return DeclarationType.ExplicitEventHeader;
                }
                else if(CSharpConverter.IsEnumDeclaration(line))
                {
                    return DeclarationType.EnumHeader;
                }
                else if (line.Trim().StartsWith(CSharpKeywords.Namespace + " ", StringComparison.Ordinal))
                {
                    return DeclarationType.NamespaceStatement;
                }
                else if (CSharpConverter.IsMethodHeader(line, methodNameToTest))
                {
                    return DeclarationType.MethodHeader;
                }
                else if (line.EndsWith("=>", StringComparison.Ordinal))
                {
                    return DeclarationType.FileLevelDeclaration;
                }
            }
            else
            {
                if (CSharpConverter.IsAbstractMethodDeclaration(line))
                {
                    return DeclarationType.AbstractMethodHeader;
                }
                else if (CSharpConverter.IsPartialMethodHeader(line))
                {
                    return DeclarationType.PartialMethodDefinition;
                }
                else if (CSharpConverter.IsShortHandProperty(line))
                {
                    return DeclarationType.ShortHandProperty;
                }
                else if (CSharpConverter.IsApiDeclaration(line))
                {
                    return DeclarationType.APIDeclaration;
                }
                else if (CSharpConverter.IsEventDeclaration(line))
                {
                    return DeclarationType.EventDeclaration;
                }
                else if (CSharpConverter.IsDelegateDeclaration(line))
                {
                    return DeclarationType.DelegateDeclaration;
                }
                else if (line.Trim().StartsWith("using ", StringComparison.Ordinal))
                {
                    return DeclarationType.UsingStatement;
                }

                // When the text before the first '=' is a single, possibly dotted, identifier, the
                // line is an assignment such as "obj.X = 5", not a declaration. "int x = 5" fails
                // this test because "int x" is not one identifier.
                int indexOfEqualsSign = StringFunctions.IndexOfOutsideLiterals(line, '=', 0);
                if (indexOfEqualsSign > -1 && StringFunctions.LastQualifiedIdentifier(line.Substring(0, indexOfEqualsSign).Trim()) == line.Substring(0, indexOfEqualsSign).Trim())
                {
                    return DeclarationType.Other;
                }

                int indexOfLParenFileLevel = StringFunctions.IndexOfOutsideLiterals(line, '(', 0);

                // With no '(' outside literals, the line is a field declaration such as "int x;"
                // or "int x = 5".
                if (indexOfLParenFileLevel == -1)
                {
                    return DeclarationType.FileLevelDeclaration;
                }
                else if (indexOfEqualsSign > -1 && indexOfEqualsSign < indexOfLParenFileLevel)
                {
                    return DeclarationType.FileLevelDeclaration;
                }
            }

            // Also the result for a header line that none of the header tests recognised.
            return DeclarationType.Other;
        }

        /// <summary>
        /// Only type-defining headers count: class, struct, interface and enum. Delegates, events
        /// and namespaces do not.
        /// </summary>
        static public bool IsDotNetClassDeclaration(DeclarationType declarationType)
        {
            switch (declarationType)
            {
                case DeclarationType.ClassHeader:
                case DeclarationType.StructureHeader:
                case DeclarationType.InterfaceHeader:
                case DeclarationType.EnumHeader:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The keyword must appear as an unqualified word. It is rejected when the previous
        /// non-blank character is ':', which is the "where T : class" constraint form rather than a
        /// declaration.
        /// </summary>
        static public bool IsClassDeclaration(string line)
        {
            int foundIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true);
            
            if (foundIndex > -1)
            {
                if (foundIndex == 0 || StringFunctions.PreviousNonWhitespaceChar(line, foundIndex - 1) != ':')
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same colon rule as IsClassDeclaration, so "where T : struct" is not taken for a
        /// struct header.
        /// </summary>
        static public bool IsStructureDeclaration(string line)
        {
            int foundIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct, 0, false, true);
            
            if (foundIndex > -1)
            {
                if (foundIndex == 0 || StringFunctions.PreviousNonWhitespaceChar(line, foundIndex - 1) != ':')
                {
                    return true;
                }
            }

            return false;
        } 

        /// <summary>
        /// Any unqualified occurrence of the keyword anywhere in the line counts. There is no check
        /// of position or of the surrounding syntax.
        /// </summary>
        static public bool IsInterfaceDeclaration(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface, 0, false, true) > -1)
            {
                return true;
            }

            return false;
        } 

        static public bool IsEnumDeclaration(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Enum, 0, false, true) > -1)
            {
                return true;
            }

            return false;
        }

        static public bool IsEventDeclaration(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Event, 0, false, true) > -1)
            {
                return true;
            }

            return false;
        } 

        static public bool IsDelegateDeclaration(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Delegate, 0, false, true) > -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An "abstract" line counts as an abstract method only when it has no "class" keyword, or
        /// when that keyword is a ": class" constraint. This keeps "abstract class Foo" out.
        /// </summary>
        static private bool IsAbstractMethodDeclaration(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Abstract, 0, false, true) > -1)
            {
                int indexOfClassOrStruct = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true);
                
                if (indexOfClassOrStruct == -1 || StringFunctions.PreviousNonWhitespaceChar(line, indexOfClassOrStruct - 1) == ':')
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any "partial" line without a "class" keyword is taken for a partial method.
        /// </summary>
        static private bool IsPartialMethodHeader(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Partial, 0, false, true) > -1)
            {
                if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true) == -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An extern declaration is recognised by a '(' that follows the "extern" keyword in the
        /// same line.
        /// </summary>
        static private bool IsApiDeclaration(string line)
        {
            int indexOfExtern = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Extern, 0, false, true);

            if (indexOfExtern > -1)
            {
                int indexOfLParenAPI = StringFunctions.IndexOfOutsideLiterals(line, '(', indexOfExtern);

                if (indexOfLParenAPI > indexOfExtern)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides from the text before the first '(' outside literals, and requires that
        /// parenthesis to be closed on the line. A single word is a constructor or destructor name.
        /// It is checked against methodNameToTest when one is given; without one, any single word
        /// except a control keyword is accepted. Several words count as a method header unless they
        /// are "else if", contain "delegate", or contain '=' without "operator". For example, "x =
        /// Foo(" is rejected while "bool operator ==(" is kept.
        /// </summary>
        static private bool IsMethodHeader(string line, string methodNameToTest)
        {
            int indexOfOpenFileLevel = StringFunctions.IndexOfOutsideLiterals(line, '(', 0);

            if (indexOfOpenFileLevel > -1)
            {
                int indexOfCloseFileLevel = StringFunctions.FindClosingBracket(line, indexOfOpenFileLevel, GroupingSymbol.Round);

                if (indexOfCloseFileLevel == -1)
                {
                    return false;
                }

                string beforeParen = line.Substring(0, indexOfOpenFileLevel).Trim();

                int indexOfNotSpace = beforeParen.IndexOf(' ');

                if (indexOfNotSpace == -1)
                {
                    if (methodNameToTest.Length > 0)
                    {
                        if (beforeParen == methodNameToTest)
                        {
                            return true;
                        }

                        // A destructor may be written with or without a space after the tilde, so
                        // both spellings are accepted.
                        if ((beforeParen == "~" + methodNameToTest) || (beforeParen == "~ " + methodNameToTest))
                        {
                            return true;
                        }

                        return false;
                    }
                    else
                    {
                        if (beforeParen.StartsWithChar('~'))
                        {
                            return true;
                        }
                        else if (IsControlStatement(line))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    if (beforeParen == CSharpKeywords.ElseIf)
                    {
                        return false;
                    }
                    else if (StringFunctions.IndexOfUnqualified(beforeParen, CSharpKeywords.Delegate, 0, false, true) > -1)
                    {
                        return false;
                    }
                    else if (beforeParen.IndexOf('=') > -1 && beforeParen.IndexOf(CSharpKeywords.Operator, StringComparison.Ordinal) == -1)
                    {
                        return false;
                    }

                    return true;
                }
            }

            // Without any parenthesis, a line of at least two words is still accepted as a header.
            // A single word is not.
            if (line.Trim().IndexOf(' ') == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An indexer is recognised by "this[" appearing as an unqualified token.
        /// </summary>
        static public bool IsIndexerDeclaration(string line)
        {
            return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.This + "[", 0, false, true) > -1;
        }

        /// <summary>
        /// The result depends only on whether an unqualified "void" appears somewhere in the line.
        /// </summary>
        static public bool HasReturnValue(string line)
        {
            return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Void, 0, false, true) == -1;
        }

        /// <summary>
        /// Spaces are removed before the suffix test, so "public int X { get; set; }" becomes
        /// "publicintX{get;set;}" and matches on "set;}". Abstract lines are excluded first.
        /// </summary>
        static private bool IsShortHandProperty(string line)
        {
            bool found = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Abstract, 0, false, true) == -1;
        
            if (found)
            {
                string temp = line.Trim().Replace(" ", "");

                return temp.EndsWith(CSharpKeywords.Get + ";}", StringComparison.Ordinal) || temp.EndsWith(CSharpKeywords.Set + ";}", StringComparison.Ordinal);
            }

            return false;
        }

        static public bool IsOperatorDeclaration(string line)
        {
            return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Operator, 0, false, true) > -1;
        }

        /// <summary>
        /// Returns the first modifier found, in a fixed order. "protected internal" is tested
        /// before "protected" so that the two-word form is returned whole. The result is "" when
        /// none of the five tests match.
        /// </summary>
        static public string GetVisibilityIfExists(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Public, 0, false, true) > -1)
            { 
                return CSharpKeywords.Public;
            }
            else if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, 0, false, true) > -1)
            {
                return CSharpKeywords.Protected + " " + CSharpKeywords.Internal;
            }
            else if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected, 0, false, true) > -1)
            {
                return CSharpKeywords.Protected;
            }
            else if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Internal, 0, false, true) > -1)
            {
                return CSharpKeywords.Internal;
            }
            else if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Private, 0, false, true) > -1)
            {
                return CSharpKeywords.Private;
            }

            return "";
        }

        /// <summary>
        /// In C#, a member written without an access modifier is private, so both no modifier and
        /// an explicit "private" give true.
        /// </summary>
        static public bool IsDefaultPrivateVisibility(string line)
        {
            string visibility = CSharpConverter.GetVisibilityIfExists(line);

            if (visibility.Length == 0)
            {
                return true;
            }
            else if (visibility == CSharpKeywords.Private)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first ':' that starts the inheritance list, skipping ':'
        /// characters that belong to constraints. A colon is accepted when the identifier before it
        /// has no dot and the word before that identifier is not "where". For "class A : B where T
        /// : C" the first colon is returned. For "class A&lt;T&gt; where T : C" every colon is
        /// skipped and the result is -1.
        /// </summary>
        static public int IndexOfColonForInheritanceListInClassDeclaration(string line)
        {
            int indexOfNextColon = -1;

            while ((indexOfNextColon = line.IndexOf(':', indexOfNextColon + 1)) > -1)
            {
                string name = StringFunctions.LastQualifiedIdentifier(line.Substring(0, indexOfNextColon));

                if (name.IndexOf('.') == -1 && StringFunctions.LastIdentifier(line.Substring(0, indexOfNextColon - name.Length - 1)) != CSharpKeywords.Where)
                {
                    break;
                }
            }

            return indexOfNextColon;
        }

        /// <summary>
        /// With an initialiser, the name is the last identifier before the '='. Otherwise trailing
        /// semicolons are dropped and the last identifier is taken.
        /// </summary>
        static public string GetDefaultPropertyNewModifierName(string line)
        {
            int indexOfEquals = StringFunctions.IndexOfOutsideLiterals(line, '=', 0);

            if (indexOfEquals > -1)
            {
                return StringFunctions.LastIdentifier(line.Substring(0, indexOfEquals));
            }

            string temp = line;

            temp = temp.TrimEnd(';');

            return StringFunctions.LastIdentifier(temp);
        }

        /// <summary>
        /// Takes the leading identifier right after "class " and returns "" when that word is
        /// absent. The trailing space in the search text keeps "classes" from matching.
        /// </summary>
        static public string GetClassSimpleClassName(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class + " ", 0, false, true) > -1)
            {
                int index = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class + " ", 0, false, true) + CSharpKeywords.Class.Length + 1;

                return IdentifierHelper.GetLeadingIdentifier(line.Substring(index));
            }

            return "";
        }

        /// <summary>
        /// Struct counterpart of GetClassSimpleClassName, with the same rules.
        /// </summary>
        static public string GetStructSimpleClassName(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct + " ", 0, false, true) > -1)
            {
                int index = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct + " ", 0, false, true) + CSharpKeywords.Struct.Length + 1;

                return IdentifierHelper.GetLeadingIdentifier(line.Substring(index));
            }

            return "";
        }

        /// <summary>
        /// Interface counterpart of GetClassSimpleClassName, with the same rules.
        /// </summary>
        static public string GetInterfaceSimpleClassName(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) > -1)
            {
                int index = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) + CSharpKeywords.Interface.Length + 1;

                return IdentifierHelper.GetLeadingIdentifier(line.Substring(index));
            }

            return "";
        }

        /// <summary>
        /// Also reports whether a '&lt;' follows the name directly. For example, "interface
        /// IFoo&lt;T&gt;" gives "IFoo" and true; "interface IFoo &lt;T&gt;" gives false because of
        /// the space.
        /// </summary>
        static public string GetInterfaceSimpleClassName(string line, out bool afterNameIsGeneric)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) > -1)
            {
                int index = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) + CSharpKeywords.Interface.Length + 1;

                string name = IdentifierHelper.GetLeadingIdentifier(line.Substring(index));

                if (line.ElementAtOrDefault(index + name.Length) == '<')
                {
                    afterNameIsGeneric = true;
                }
                else
                {
                    afterNameIsGeneric = false;
                }

                return name;
            }

            afterNameIsGeneric = false;

            return "";
        }

        /// <summary>
        /// Like the two-argument overload, but it also appends each trimmed generic parameter to
        /// the caller's list. The list is not cleared first. "interface IMap&lt;K, V&gt;" adds "K"
        /// and "V".
        /// </summary>
        static public string GetInterfaceSimpleClassName(string line, out bool afterNameIsGeneric, List<string> genericTypes)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) > -1)
            {
                int index = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true) + CSharpKeywords.Interface.Length + 1;

                string name = IdentifierHelper.GetLeadingIdentifier(line.Substring(index));

                if (line.ElementAtOrDefault(index + name.Length) == '<')
                {
                    afterNameIsGeneric = true;

                    int indexOfLAngle = line.IndexOf('<', index + name.Length);
                    string genericList = StringFunctions.GetBracketContents(line, indexOfLAngle, GroupingSymbol.Angle).Trim();

                    if (genericList.Length > 0)
                    {
                        string[] split = StringFunctions.SplitOutsideNesting(genericList, ',');
                        foreach (string item in split)
                        {
                            genericTypes.Add(item.Trim());
                        }
                    }
                }
                else
                {
                    afterNameIsGeneric = false;
                }

                return name;
            }

            afterNameIsGeneric = false;

            return "";
        }

        /// <summary>
        /// Returns the last identifier before the first ':' outside literals. Without a colon, the
        /// line's last identifier is returned.
        /// </summary>
        static public string GetNameBeforeColon(string line)
        {
            int index = StringFunctions.IndexOfOutsideLiterals(line, ':', 0);

            if (index > -1)
            {
                return StringFunctions.LastIdentifier(line.Substring(0, index));
            }

            return StringFunctions.LastIdentifier(line);
        }

        /// <summary>
        /// Uses the last ')' in the line and its matching '(' so that the final parameter list is
        /// located even when earlier parentheses exist. If a generic method list sits before it,
        /// the name is taken before the '&lt;'. For example, "public T Get&lt;T&gt;(int i)" gives
        /// "Get".
        /// </summary>
        static public string GetMethodName(string line)
        {
            int indexOfLastRParen = line.LastIndexOf(')');

            if (indexOfLastRParen == -1)
            {
                return "";
            }

            int indexOfLParen = StringFunctions.FindOpeningBracket(line, indexOfLastRParen, GroupingSymbol.Round);

            if (StringFunctions.PreviousNonWhitespaceChar(line, indexOfLParen - 1) == '>')
            {
                int indexOfRAngle = line.LastIndexOf('>', indexOfLParen - 1);

                int indexOfLAngle = StringFunctions.FindOpeningBracket(line, indexOfRAngle, GroupingSymbol.Angle);

                return StringFunctions.LastQualifiedIdentifier(line.Substring(0, indexOfLAngle));
            }

            return StringFunctions.LastQualifiedIdentifier(line.Substring(0, indexOfLParen));
        }

        /// <summary>
        /// Same bracket walk as GetMethodName, but returns the type-parameter list itself with its
        /// angle brackets, for example "&lt;T&gt;". It returns "" for a non-generic method or a
        /// line without ')'.
        /// </summary>
        static public string GetMethodTypeParameters(string line)
        {
            int indexOfLastRParen = line.LastIndexOf(')');

            if (indexOfLastRParen == -1)
            {
                return "";
            }

            int indexOfLParen = StringFunctions.FindOpeningBracket(line, indexOfLastRParen, GroupingSymbol.Round);

            if (StringFunctions.PreviousNonWhitespaceChar(line, indexOfLParen - 1) == '>')
            {
                int indexOfRAngle = line.LastIndexOf('>', indexOfLParen - 1);

                int indexOfLAngle = StringFunctions.FindOpeningBracket(line, indexOfRAngle, GroupingSymbol.Angle);

                return line.Substring(indexOfLAngle, 1 + indexOfRAngle - indexOfLAngle);
            }

            return "";
        }

        /// <summary>
        /// True when any of public, protected, internal or private appears as an unqualified word.
        /// </summary>
        static public bool HasAccessModifier(string line)
        {
            return (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Public, 0, false, true) > -1) || (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected, 0, false, true) > -1) || (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Internal, 0, false, true) > -1) || (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Private, 0, false, true) > -1);
        }

        /// <summary>
        /// A line counts as the body of a brace-less control statement when the nearest previous
        /// code line is a control statement. That line's leading whitespace is handed back so that
        /// the body can be indented relative to it.
        /// </summary>
        static public bool IsControlStatementBody(List<string> lines, int lineIndex, out string controlStatementIndentation)
        {
            controlStatementIndentation = "";

            if (lineIndex > 0)
            {
                int previous = CodeLineHelper.FindPreviousCodeLine(lines, lineIndex - 1);

                if (previous > -1)
                {
                    string previousLine = lines[previous].Trim();

                    if (previousLine.Length > 1 && IsControlStatement(previousLine))
                    {
                        controlStatementIndentation = StringFunctions.GetLeadingWhitespace(lines[previous]);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Two kinds of lines count. One is a keyword that stands alone before the first '(' (if,
        /// for, while, switch, catch and so on). The other is a line that starts with a block
        /// keyword such as do, else, try, finally, get, set, add or remove, or that equals exactly
        /// checked, unchecked or unsafe.
        /// </summary>
        static public bool IsControlStatement(string line)
        {
            int indexOfLParen = line.IndexOf('(');

            if (indexOfLParen > -1)
            {
                string beforeParen = line.Substring(0, indexOfLParen).Trim();

                switch (beforeParen)
                {
                    case "if":
                    case "else if":
                    case "for":
                    case "foreach":
                    case "while":
                    case "switch":
                    case "catch":
                    case "using":
                    case "lock":
                    case "fixed":
                        return true;
                }
            }

            string trimmedLine = line.Trim();

            if (trimmedLine.Length < 2)
            {
                return false;
            }

            // An auto-property accessor "get;" has no body, so it is not treated as a block
            // header. A "get" followed by anything else is.
            if (StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Get, false, true))
            {
                return !StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Get + ";", false, true);
            }

            if (StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Set, false, true))
            {
                return !StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Set + ";", false, true);
            }

            if (StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Do, false, true) || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Else, false, true) || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Try, false, true) || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Catch, false, true) || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Finally, false, true) || trimmedLine == "checked" || trimmedLine == "unchecked" || trimmedLine == "unsafe" || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Add, false, true) || StringFunctions.StartsWithText(trimmedLine, CSharpKeywords.Remove, false, true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Convenience overload that discards the handler name and the form flag.
        /// </summary>
        static public bool IsAddEventLine(string line, bool acceptSingleArgument)
        {
            bool isWithoutNew;
            string nameToOutput;

            return CSharpConverter.IsAddEventLine(line, acceptSingleArgument, out isWithoutNew, out nameToOutput);
        }

        /// <summary>
        /// Recognises an event subscription and reports the handler in nameToOutput. In the "new"
        /// form the handler is the text inside new's parentheses, and it is accepted in one of two
        /// cases. The first is when acceptSingleArgument is set and there is one argument. The
        /// second is when the delegate type is a known delegate with that many type parameters,
        /// ends with "EventHandler", or wraps a class method. For example, "b.Click += new
        /// EventHandler(OnClick);" gives "OnClick". Otherwise the bare form "+= Method" is checked.
        /// </summary>
        static public bool IsAddEventLine(string line, bool acceptSingleArgument, out bool isWithoutNew, out string nameToOutput)
        {
            isWithoutNew = false;
            nameToOutput = "";

            if (StringFunctions.IndexOfOutsideLiterals(line, "+=", 0, false, true) == -1)
            {
                return false;
            }

            // Four spacings of "+= new" are tried, with and without a space and with and without
            // an enclosing parenthesis. The first one found is used.
            int indexOfAddNew = StringFunctions.IndexOfOutsideLiterals(line, "+= " + CSharpKeywords.NewOperator, 0, false, true);

            if (indexOfAddNew == -1)
            {
                indexOfAddNew = StringFunctions.IndexOfOutsideLiterals(line, "+=" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfAddNew == -1)
            {
                indexOfAddNew = StringFunctions.IndexOfOutsideLiterals(line, "+= (" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfAddNew == -1)
            {
                indexOfAddNew = StringFunctions.IndexOfOutsideLiterals(line, "+=(" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfAddNew > -1)
            {
                int indexOfNew = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.NewOperator, indexOfAddNew, false, true);

                int indexOfLParenEvent = line.IndexOf('(', indexOfNew);

                if (indexOfLParenEvent > -1)
                {
                    string grouped = StringFunctions.GetBracketContents(line, indexOfLParenEvent, GroupingSymbol.Round).Trim();

                    if (grouped.Length > 0)
                    {
                        if (acceptSingleArgument && StringFunctions.SplitOutsideNesting(grouped, ',').Length == 1)
                        {
                            nameToOutput = grouped;

                            return true;
                        }

                        // The delegate type name is read from just after the "new" keyword.
                        int dispIndex = indexOfNew + CSharpKeywords.New.Length;

                        string dispName = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(dispIndex));

                        string delegateType = "";

                        int nameIndex = line.IndexOf(dispName, dispIndex, StringComparison.Ordinal);

                        int indexAfterName = nameIndex + dispName.Length;

                        // A generic delegate's angle list is captured only to count its type
                        // parameters for the IsDelegate lookup.
                        if (line.ElementAtOrDefault(indexAfterName) == '<')
                        {
                            int indexOfLAngle = line.IndexOf('<', indexAfterName);

                            int indexOfRAngle = StringFunctions.FindGenericClose(line, indexOfLAngle);

                            if (indexOfRAngle > -1)
                            {
                                delegateType = line.Substring(indexOfLAngle, 1 + indexOfRAngle - indexOfLAngle);
                            }
                        }

                        if (CodeDetails.IsDelegate(dispName, CodeLineHelper.CountTypeParameters(delegateType)) || dispName.EndsWith("EventHandler", StringComparison.Ordinal))
                        {
                            nameToOutput = grouped;

                            return true;
                        }

                        if (SourceDeclarationRegistry.IsClassMethod(grouped))
                        {
                            nameToOutput = grouped;

                            return true;
                        }
                    }
                }
            }
            else
            {
                // Set as soon as no "new" form is present, so it is true even when the method
                // later returns false.
                isWithoutNew = true;

                int indexOfAdd = StringFunctions.IndexOfOutsideLiterals(line, "+=", 0, false, true);

                if (indexOfAdd > -1 && indexOfAdd + 2 < line.Length)
                {
                    // A line where an '=' appears before the "+=" operator is rejected.
                    if (line.IndexOf('=') < indexOfAdd + 1)
                    {
                        return false;
                    }

                    string handler = line.Substring(indexOfAdd + 2).Trim();

                    if (handler.StartsWith(AnonymousMethod, StringComparison.Ordinal))
                    {
                        nameToOutput = handler;

                        return true;
                    }

                    string handlerName = IdentifierHelper.GetLeadingQualifiedIdentifier(handler);

                    if (handlerName.Length > 0)
                    {
                        // The handler must be a single qualified identifier, apart from trailing
                        // ';', ' ' or ')'. It must be a known class method and not a variable.
                        // nameToOutput keeps the untrimmed handler text.
                        if (handlerName == handler.TrimEnd(';', ' ', ')') && SourceDeclarationRegistry.IsClassMethod(handlerName) && !SourceDeclarationRegistry.IsVariable(handlerName))
                        {
                            nameToOutput = handler;

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Convenience overload that discards the handler name and the form flag.
        /// </summary>
        static public bool IsRemoveEventLine(string line)
        {
            bool isWithoutNew;
            string nameToOutput;

            return CSharpConverter.IsRemoveEventLine(line, out isWithoutNew, out nameToOutput);
        }

        /// <summary>
        /// Mirror of IsAddEventLine for "-=". It has no single-argument option and does not trim or
        /// empty-check the text in the parentheses before the delegate test.
        /// </summary>
        static public bool IsRemoveEventLine(string line, out bool isWithoutNew, out string nameToOutput)
        {
            isWithoutNew = false;
            nameToOutput = "";

            if (StringFunctions.IndexOfOutsideLiterals(line, "-=", 0, false, true) == -1)
            {
                return false;
            }

            int indexOfRemoveNew = StringFunctions.IndexOfOutsideLiterals(line, "-= " + CSharpKeywords.NewOperator, 0, false, true);

            if (indexOfRemoveNew == -1)
            {
                indexOfRemoveNew = StringFunctions.IndexOfOutsideLiterals(line, "-=" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfRemoveNew == -1)
            {
                indexOfRemoveNew = StringFunctions.IndexOfOutsideLiterals(line, "-= (" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfRemoveNew == -1)
            {
                indexOfRemoveNew = StringFunctions.IndexOfOutsideLiterals(line, "-=(" + CSharpKeywords.NewOperator, 0, false, true);
            }

            if (indexOfRemoveNew > -1)
            {
                int indexOfNew = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.NewOperator, indexOfRemoveNew, false, true);

                int indexOfLParenEvent = line.IndexOf('(', indexOfNew);

                if (indexOfLParenEvent > -1)
                {
                    string grouped = StringFunctions.GetBracketContents(line, indexOfLParenEvent, GroupingSymbol.Round);

                    int dispIndex = indexOfNew + CSharpKeywords.New.Length;

                    string dispName = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(dispIndex));

                    string delegateType = "";

                    int nameIndex = line.IndexOf(dispName, dispIndex, StringComparison.Ordinal);

                    int indexAfterName = nameIndex + dispName.Length;

                    if (line.ElementAtOrDefault(indexAfterName) == '<')
                    {
                        int indexOfLAngle = line.IndexOf('<', indexAfterName);

                        int indexOfRAngle = StringFunctions.FindGenericClose(line, indexOfLAngle);

                        if (indexOfRAngle > -1)
                        {
                            delegateType = line.Substring(indexOfLAngle, 1 + indexOfRAngle - indexOfLAngle);
                        }
                    }

                    if (CodeDetails.IsDelegate(dispName, CodeLineHelper.CountTypeParameters(delegateType)) || dispName.EndsWith("EventHandler", StringComparison.Ordinal))
                    {
                        nameToOutput = grouped;

                        return true;
                    }

                    if (SourceDeclarationRegistry.IsClassMethod(grouped))
                    {
                        nameToOutput = grouped;

                        return true;
                    }
                }
            }
            else
            {
                // Set as soon as no "new" form is present, even when the method later returns
                // false.
                isWithoutNew = true;

                int indexOfRemove = StringFunctions.IndexOfOutsideLiterals(line, "-=", 0, false, true);

                if (indexOfRemove > -1 && indexOfRemove + 2 < line.Length)
                {
                    // A line where an '=' appears before the "-=" operator is rejected.
                    if (line.IndexOf('=') < indexOfRemove + 1)
                    {
                        return false;
                    }

                    string handler = line.Substring(indexOfRemove + 2).Trim();

                    if (handler.StartsWith(AnonymousMethod, StringComparison.Ordinal))
                    {
                        nameToOutput = handler;

                        return true;
                    }

                    string handlerName = IdentifierHelper.GetLeadingQualifiedIdentifier(handler);

                    if (handlerName.Length > 0)
                    {
                        if (handlerName == handler.TrimEnd(';', ' ', ')') && SourceDeclarationRegistry.IsClassMethod(handlerName) && !SourceDeclarationRegistry.IsVariable(handlerName))
                        {
                            nameToOutput = handler;

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first '(' outside literals that is not inside curly brackets. For VB source,
        /// "(Of …)" generic lists are skipped by jumping to their closing parenthesis before
        /// searching on. The result is -1 when no parenthesis qualifies.
        /// </summary>
        static public int GetBaseMethodCallNameLParen(string line)
        {
            int indexOfLParen = -1;

            while ((indexOfLParen = StringFunctions.IndexOfOutsideLiterals(line, '(', indexOfLParen + 1)) > -1)
            {
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && StringFunctions.IndexOfOutsideLiterals(line, "(Of ", indexOfLParen, false, true) == indexOfLParen)
                {
                    indexOfLParen = StringFunctions.FindClosingBracket(line, indexOfLParen, GroupingSymbol.Round);
                }
                else if (!StringFunctions.IsInsideBrackets(line, indexOfLParen, GroupingSymbol.Curly))
                {
                    break;
                }
            }

            return indexOfLParen;
        }

        /// <summary>
        /// Returns the trimmed contents of the first qualifying parenthesis group. It returns ""
        /// when there is none or when the group is unclosed.
        /// </summary>
        static public string GetBaseMethodCallName(string line)
        {
            int indexOfFirstOpenParen = CSharpConverter.GetBaseMethodCallNameLParen(line);

            if (indexOfFirstOpenParen > -1)
            {
                int indexOfMatchingRParen = StringFunctions.FindClosingBracket(line, indexOfFirstOpenParen, GroupingSymbol.Round);

                if (indexOfMatchingRParen > -1)
                {
                    return StringFunctions.GetBracketContents(line, indexOfFirstOpenParen, indexOfMatchingRParen).Trim();
                }
            }

            return "";
        }

        /// <summary>
        /// Counts the arguments of a call or of an indexer access, "this[…]" when
        /// isBracedParameterList is set. Items are split at top-level commas, and items without '='
        /// are counted as unnamed. For example, "(a, x = 1)" gives 2 parameters and 1 unnamed.
        /// "__arglist" is counted as one unnamed parameter.
        /// </summary>
        static public void GetMethodCallFormatInfo(string statement, bool isBracedParameterList, out int parametersTotal, out int unnamedParametersTotal)
        {
            parametersTotal = 0;
            unnamedParametersTotal = 0;

            string grouping = "";

            if (isBracedParameterList)
            {
                int indexOfIndexerStart = statement.IndexOf("this[", StringComparison.Ordinal);

                if (indexOfIndexerStart > -1)
                {
                    // The bracket search starts at the '[' right after "this".
                    int indexOfLParen = indexOfIndexerStart + "this".Length;

                    if (indexOfLParen > -1)
                    {
                        grouping = StringFunctions.GetBracketContents(statement, indexOfLParen, GroupingSymbol.Square).Trim();
                    }
                }
            }
            else
            {
                int indexOfLParen = statement.IndexOf('(');

                if (indexOfLParen > -1)
                {
                    grouping = StringFunctions.GetBracketContents(statement, indexOfLParen, GroupingSymbol.Round).Trim();
                }
            }

            if (grouping.Length > 0)
            {
                if (grouping == "__arglist")
                {
                    parametersTotal = 1;
                    unnamedParametersTotal = 1;
                    return;
                }

                if (StringFunctions.IndexOfOutsideLiterals(grouping, ",", 0, false, true) > -1)
                {
                    string[] split = StringFunctions.SplitOutsideNesting(grouping, ',');

                    parametersTotal = split.Length;

                    for (int i = 0; i < split.Length; i++)
                    {
                        // An item starting with '[' is passed through
                        // BlockLineHelper.ClearArrayBrackets before its '=' is looked for.
                        if (split[i].Trim().StartsWithChar('['))
                        {
                            BlockLineHelper.ClearArrayBrackets(ref split[i]);
                        }

                        if (split[i].IndexOf('=') == -1)
                        {
                            unnamedParametersTotal++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the block that starts after the property line for "get" and "set" lines. The
        /// flags and line indexes come straight from BlockLineHelper.FindLineInBlock.
        /// </summary>
        static public void FindPropertyAccessorLines(List<string> lines, int lineIndex, out bool hasGetter, out bool hasSetter, out int getterLineIndex, out int setterLineIndex)
        {
            if (BlockLineHelper.FindLineInBlock(lines, CSharpKeywords.Get, lineIndex + 1, false, false, out getterLineIndex, "", false))
            {
                hasGetter = true;
            }
            else
            {
                hasGetter = false;
            }

            if (BlockLineHelper.FindLineInBlock(lines, CSharpKeywords.Set, lineIndex + 1, false, false, out setterLineIndex, "", false))
            {
                hasSetter = true;
            }
            else
            {
                hasSetter = false;
            }
        }

        static public bool StartsWithControlKeyword(string line)
        {
            // Each keyword counts only as a whole word; "foreach" counts as well as "for".
            if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.If, false))
            {
                return true;
            }

            if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.Else, false))
            {
                return true;
            }

            if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.While, false))
            {
                return true;
            }

            if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.Do, false))
            {
                return true;
            }

            if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.For, false) || StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.For + CSharpKeywords.Each, false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports whether a line holds a lambda or an anonymous delegate, and records the matching
        /// warning as a side effect. "=&gt;" counts only when the setting for lambdas with
        /// by-reference locals is off. "delegate" counts when it is followed directly by '(', '{'
        /// or the end of the line, and the warning chosen depends on that setting. Callers that
        /// test a line twice get the warning twice.
        /// </summary>
        static public bool LineIncludesLambdaExpression(string line)
        {
            if (StringFunctions.IndexOfOutsideLiterals(line, "=>", 0, false, true) > -1 && !CSToCPlusPlus.ConverterSettings.LambdasImplementedWithLocalsPassedByReference)
            {
                ConverterWarningsNotes.AddComment(ConversionError.LambdaExpressionsCouldNotBeConverted);

                return true;
            }

            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Delegate, 0, false, true) > -1)
            {
                int indexOfDelegate = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Delegate, 0, false, true);

                char nextChar = line.ElementAtOrDefault(indexOfDelegate + CSharpKeywords.Delegate.Length);

                if ((nextChar == '(') || (nextChar == '{') || (nextChar == '\0'))
                {
                    if (CSToCPlusPlus.ConverterSettings.LambdasImplementedWithLocalsPassedByReference)
                    {
                        ConverterWarningsNotes.AddComment(ConversionError.LambdaExpressionsNotConvertedIfLocalsReferenced);
                    }
                    else
                    {
                        ConverterWarningsNotes.AddComment(ConversionError.LambdaExpressionsCouldNotBeConverted);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the declared type text of a member line after leading modifiers, including any
        /// generic list and array brackets. For example, "public static List&lt;int&gt;[] items;"
        /// gives "List&lt;int&gt;[]". It returns "" for void or operator lines, destructors, and
        /// lines where '(' follows the name directly, as in constructors and calls.
        /// </summary>
        static public string GetDeclaredTypeName(string line)
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Void, 0, false, true) > -1 || StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Operator, 0, false, true) > -1)
            {
                return "";
            }

            bool found = true;

            string replaceString = CSharpKeywords.New;

            string[] ignoreStrings = new string[]
            { 
                CSharpKeywords.Public,
                CSharpKeywords.Private,
                CSharpKeywords.Internal,
                CSharpKeywords.Protected,
                CSharpKeywords.Static,
                CSharpKeywords.Virtual,
                CSharpKeywords.Override,
                CSharpKeywords.Abstract,
                CSharpKeywords.Sealed,
                replaceString
            };

            int trimmedCount = StringFunctions.GetLeadingWhitespace(line).Length;

            // Each pass strips every listed modifier found at the current position and steps past
            // it plus one separator character. The loop repeats until a pass strips none, so the
            // order of modifiers does not matter.
            while (found)
            {
                found = false;

                for (int i = 0; i < ignoreStrings.Length; i++)
                {
                    if ((line.Substring(trimmedCount).StartsWith(ignoreStrings[i], StringComparison.Ordinal)))
                    {
                        trimmedCount += ignoreStrings[i].Length + 1;

                        found = true;
                    }
                }
            }

            if (line.ElementAtOrDefault(trimmedCount) == '~')
            {
                return "";
            }

            string nameInLine = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(trimmedCount));

            int indexOfName = line.IndexOf(nameInLine, trimmedCount, StringComparison.Ordinal);

            int indexAfterName = indexOfName + nameInLine.Length;

            // A generic type's angle list is kept as part of the type. If the list is unclosed,
            // only the bare name is returned.
            if (line.ElementAtOrDefault(indexAfterName) == '<')
            {
                int indexOfLAngle = line.IndexOf('<', indexOfName);

                int indexOfRAngle = StringFunctions.FindGenericClose(line, indexOfLAngle);

                if (indexOfRAngle > -1)
                {
                    indexAfterName = indexOfRAngle + 1;
                }
                else
                {
                    return line.Substring(indexOfName, indexAfterName - indexOfName).Trim();
                }
            }

            // For VB source, an "(Of …)" list is part of the type name, not a parameter list.
            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && line.Substring(indexAfterName).TrimStart(new char[0]).StartsWith("(Of ", StringComparison.Ordinal))
            {
                int indexOfOf = line.IndexOf("(Of ", indexAfterName, StringComparison.Ordinal);

                int indexOfRParen = StringFunctions.FindClosingBracket(line, indexOfOf, GroupingSymbol.Round);

                if (indexOfRParen > -1)
                {
                    indexAfterName = indexOfRParen + 1;
                }
                else
                {
                    return line.Substring(indexOfName, indexAfterName - indexOfName).Trim();
                }
            }
            else if (line.ElementAtOrDefault(indexAfterName) == '(')
            {
                return "";
            }

            // Array brackets after the type are included, for example "int[,]". If they are
            // unclosed, the text up to the name is returned.
            if (line.Substring(indexAfterName).TrimStart(new char[0]).StartsWithChar('['))
            {
                int indexOfLBracket = line.IndexOf('[', indexAfterName);

                int indexOfRBracket = StringFunctions.FindClosingBracket(line, indexOfLBracket, GroupingSymbol.Square);

                if (indexOfRBracket > -1)
                {
                    indexAfterName = indexOfRBracket + 1;
                }
                else
                {
                    return line.Substring(indexOfName, indexAfterName - indexOfName).Trim();
                }
            }

            return line.Substring(indexOfName, indexAfterName - indexOfName).Trim();
        }

        /// <summary>
        /// Checks the getter first and returns at once when it is missing, so at most one flag is
        /// set. "{ get; }" gives lacksSetter; "{ set; }" gives lacksGetter only.
        /// </summary>
        static public void CheckAutoPropertyAccessors(string property, out bool lacksSetter, out bool lacksGetter)
        {
            lacksSetter = false;
            lacksGetter = false;

            string withoutSpaces = property.Replace(" ", "");

            if (!withoutSpaces.Contains(CSharpKeywords.Get + ";"))
            {
                lacksGetter = true;
                return;
            }

            if (!withoutSpaces.Contains(CSharpKeywords.Set + ";"))
            {
                lacksSetter = true;
            }
        }

        /// <summary>
        /// Assumes the trimmed line starts with the namespace keyword and returns the rest,
        /// trimmed.
        /// </summary>
        static public string GetNamespaceName(string line)
        {
            return line.Trim().Substring(CSharpKeywords.Namespace.Length).Trim();
        }

        /// <summary>
        /// Convenience overload that discards the qualification flag.
        /// </summary>
        static public string GetAccessedMemberName(string expression, RemoveGenericListMethod removeGenericList)
        {
            bool isQualified;

            return CSharpConverter.GetAccessedMemberName(expression, out isQualified, removeGenericList);
        }

        /// <summary>
        /// Finds the member an expression accesses, after the caller's delegate has removed generic
        /// lists. A call that comes before any brace gives the name before '('. A trailing brace
        /// initializer gives the name before its '{', or "this" when a ']' precedes it. A trailing
        /// ']' gives "this". isQualified is true when the name is reached through a dot, so
        /// "obj.Items.Add(x)" gives "Add" and true.
        /// </summary>
        static public string GetAccessedMemberName(string expression, out bool isQualified, RemoveGenericListMethod removeGenericList)
        {
            removeGenericList(ref expression);

            int indexOfLParen = expression.IndexOf('(');
            int indexOfLBrace = expression.IndexOf('{');

            if (indexOfLParen > -1)
            {
                if (indexOfLBrace == -1 || indexOfLParen < indexOfLBrace)
                {
                    string simpleName = StringFunctions.LastIdentifier(expression.Substring(0, indexOfLParen));
                    string qualifiedName = StringFunctions.LastQualifiedIdentifier(expression.Substring(0, indexOfLParen));

                    isQualified = simpleName != qualifiedName;

                    return simpleName;
                }
            }

            if (expression.EndsWithChar('}'))
            {
                int indexOfOpenBrace = StringFunctions.FindOpeningBracket(expression, expression.Length - 1, GroupingSymbol.Curly);

                isQualified = false;

                if (expression.Substring(0, indexOfOpenBrace).TrimEnd().EndsWithChar(']'))
                {
                    return CSharpKeywords.This;
                }

                return StringFunctions.LastIdentifier(expression.Substring(0, indexOfOpenBrace));
            }

            if (expression.EndsWithChar(']'))
            {
                // An indexer access counts as qualified only when it is written as ".this[".
                isQualified = StringFunctions.IndexOfOutsideLiterals(expression, ".this[", 0, true, true) > -1;

                return CSharpKeywords.This;
            }

            string lastSimpleName = StringFunctions.LastIdentifier(expression);
            string lastQualifiedName = StringFunctions.LastQualifiedIdentifier(expression);

            isQualified = lastSimpleName != lastQualifiedName;

            return lastSimpleName;
        }

        /// <summary>
        /// Stack&lt;T&gt;.ToArray lists items from top to bottom, so the first loop block found is
        /// the innermost one. The result is null for a null or empty stack or when no loop is open.
        /// </summary>
        static public BlockInfo FindInnermostLoopBlock(Stack<BlockInfo> blocks)
        {
            if (blocks != null && blocks.Count > 0)
            {
                BlockInfo[] blockArray = blocks.ToArray();

                for (int i = 0; i < blockArray.Length; i++)
                {
                    switch (blockArray[i].Owner)
                    {
                        case BlockKind.DoWhileBlock:
                        case BlockKind.WhileBlock:
                        case BlockKind.ForBlock:
                        case BlockKind.ForEachBlock:
                            return blockArray[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Like FindInnermostLoopBlock but also stops at a switch, since a break can leave either
        /// kind of block.
        /// </summary>
        static public BlockInfo FindInnermostBreakableBlock(Stack<BlockInfo> blocks)
        {
            if (blocks != null && blocks.Count > 0)
            {
                BlockInfo[] blockArray = blocks.ToArray();

                for (int i = 0; i < blockArray.Length; i++)
                {
                    switch (blockArray[i].Owner)
                    {
                        case BlockKind.SwitchBlock:
                        case BlockKind.DoWhileBlock:
                        case BlockKind.WhileBlock:
                        case BlockKind.ForBlock:
                        case BlockKind.ForEachBlock:
                            return blockArray[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a type header into the text before its generic list, the generic list with
        /// brackets, the inheritance list and any "where" constraints. For example, "class
        /// Foo&lt;T&gt; : Base, IBar where T : new()" gives name "class Foo", generics "&lt;T&gt;",
        /// inheritance "Base, IBar" and constraints "where T : new()". The name keeps every word
        /// before the generic list or the colon.
        /// </summary>
        static public void SplitClassHeader(string header, out string name, out string genericParameters, out string inheritanceList, out string constraints)
        {
            name = header;
            genericParameters = "";
            inheritanceList = "";
            constraints = "";

            int indexOfColon = CSharpConverter.IndexOfColonForInheritanceListInClassDeclaration(header);

            if (indexOfColon > -1)
            {
                int indexOfWhere = StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Where, indexOfColon, false, true);

                if (indexOfWhere > -1)
                {
                    inheritanceList = header.Substring(indexOfColon + 1, indexOfWhere - indexOfColon - 1).Trim();
                    constraints = header.Substring(indexOfWhere).Trim();
                }
                else
                {
                    inheritanceList = header.Substring(indexOfColon + 1).Trim();
                }

                // The generic list is found only when it ends right before the inheritance colon.
                if (StringFunctions.PreviousNonWhitespaceChar(header, indexOfColon - 1) == '>')
                {
                    int indexOfRAngle = header.LastIndexOf('>', indexOfColon);

                    int indexOfLAngle = StringFunctions.FindOpeningBracket(header, indexOfRAngle, GroupingSymbol.Angle);

                    if (indexOfLAngle > -1)
                    {
                        genericParameters = header.Substring(indexOfLAngle, 1 + indexOfRAngle - indexOfLAngle);
                        name = header.Substring(0, indexOfLAngle).TrimEnd();
                    }
                }
                else
                {
                    name = header.Substring(0, indexOfColon).TrimEnd();
                }
            }
            else
            {
                // Without an inheritance colon, the first '<' starts the generic list. Anything
                // after its closing '>' is taken as constraints.
                int indexOfLAngle = header.IndexOf('<');

                if (indexOfLAngle > -1)
                {
                    int indexOfRAngle = StringFunctions.FindGenericClose(header, indexOfLAngle);

                    if (indexOfRAngle > -1)
                    {
                        genericParameters = header.Substring(indexOfLAngle, 1 + indexOfRAngle - indexOfLAngle);

                        if (indexOfRAngle < header.Length - 1)
                        {
                            name = header.Substring(0, indexOfLAngle).TrimEnd();
                            constraints = header.Substring(indexOfRAngle + 1).Trim();
                        }
                        else
                        {
                            name = header.Substring(0, indexOfLAngle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits a type header's inheritance list into a base class and a list of inherited
        /// interfaces. For C# source, each item before the first known interface is taken as the
        /// base class, and a generic item is looked up by its backtick key. For other languages
        /// every item becomes an interface. interfaces stays null when there is no inheritance
        /// list, and the generic-parameter list stays null for a non-generic base class.
        /// </summary>
        static public void GetInheritanceInfo(string header, LanguageKind language, out string baseClassName, out List<InheritedInterface> interfaces, out string baseClassGenericArguments, out List<string> baseClassGenericParameters)
        {
            baseClassName = "";
            interfaces = null;
            baseClassGenericArguments = "";
            baseClassGenericParameters = null;

            string name, genericParameters, inheritanceList, constraints;

            CSharpConverter.SplitClassHeader(header, out name, out genericParameters, out inheritanceList, out constraints);

            if (inheritanceList.Length > 0)
            {
                interfaces = new List<InheritedInterface>();

                string[] split = StringFunctions.SplitOutsideNesting(inheritanceList, ',');

                bool baseClassChecked = false;

                foreach (string item in split)
                {
                    string trimmedItem = item.Trim();

                    if (language == CodeLanguage.CSharpCode && !baseClassChecked)
                    {
                        string lookupName = trimmedItem;

                        if (lookupName.EndsWithChar('>'))
                        {
                            int indexOfLAngle = StringFunctions.FindOpeningBracket(lookupName, lookupName.Length - 1, GroupingSymbol.Angle);

                            if (indexOfLAngle > -1)
                            {
                                // For example, "Base<int>" is looked up as "Base`" and its
                                // arguments "<int>" are kept.
                                baseClassGenericArguments = lookupName.Substring(indexOfLAngle);
                                lookupName = lookupName.Substring(0, indexOfLAngle) + "`";
                            }
                        }

                        if (!CSharpSource.IsInterface(lookupName))
                        {
                            int indexOfGeneric = trimmedItem.IndexOf('<');

                            if (indexOfGeneric > -1)
                            {
                                baseClassGenericParameters = CSharpConverter.GetGenericParameters(trimmedItem);
                                baseClassName = trimmedItem.Substring(0, indexOfGeneric).TrimEnd();
                                continue;
                            }

                            baseClassName = trimmedItem;
                            continue;
                        }

                        baseClassChecked = true;
                    }

                    string genericTypes;
                    string typeName;

                    // A generic interface is split into its qualified name and its angle list, so
                    // "IList<int>" gives "IList" and "<int>".
                    if (trimmedItem.EndsWithChar('>'))
                    {
                        int indexOfLAngle = StringFunctions.FindOpeningBracket(trimmedItem, trimmedItem.Length - 1, GroupingSymbol.Angle);

                        genericTypes = trimmedItem.Substring(indexOfLAngle);
                        typeName = StringFunctions.LastQualifiedIdentifier(trimmedItem.Substring(0, indexOfLAngle));
                    }
                    else
                    {
                        genericTypes = "";
                        typeName = trimmedItem;
                    }

                    string fullName = CodeLineHelper.GetUnqualifiedName(typeName);
                    // Generic interfaces get the backtick key form, matching the lookup keys used
                    // elsewhere.
                    string typeKey = GetTypeKey(typeName, (genericTypes.Length > 0));

                    interfaces.Add(new InheritedInterface(fullName, typeName, typeKey, genericTypes));
                }
            }
        }

        /// <summary>
        /// Splits one parameter declaration into its parts. The default value is split off at an
        /// '=' not inside parentheses and keeps a leading space, as in " = null". The name is the
        /// last qualified identifier. A generic list is moved out of the type into parameterList.
        /// For example, "List&lt;int&gt; items = null" gives name "items", parameterList
        /// "&lt;int&gt;" and signature type "List".
        /// </summary>
        static public void DropParameterTypesHandleParameterModifiers(string token, out string name, out string parameterList, out string signatureType, out string identifierModifiers, out string pointerModifiers, out bool isArray, out string defaultValue, out bool parameterListOnly)
        {
            int indexOfEquals = token.IndexOf('=');
            if (indexOfEquals > -1 && !StringFunctions.IsInsideBrackets(token, indexOfEquals, GroupingSymbol.Round))
            {
                defaultValue = " " + token.Substring(indexOfEquals).Trim();
                token = token.Substring(0, indexOfEquals).TrimEnd(new char[0]);
            }
            else
            {
                defaultValue = "";
            }

            name = StringFunctions.LastQualifiedIdentifier(token);

            // An "__arglist" parameter has no type; it is reported through parameterListOnly with
            // every other part empty.
            if (name == "__arglist")
            {
                parameterListOnly = true;
                signatureType = "__arglist";
                parameterList = "";
                identifierModifiers = "";
                pointerModifiers = "";
                isArray = false;
            }
            else
            {
                parameterListOnly = false;

                string modifiedName = token.Substring(0, token.Length - name.Length).Trim();

                int indexOfOpenAngle = StringFunctions.IndexOfOutsideLiterals(modifiedName, '<', 0);

                if (indexOfOpenAngle > -1)
                {
                    int indexOfCloseAngle = StringFunctions.FindGenericClose(modifiedName, indexOfOpenAngle);

                    parameterList = modifiedName.Substring(indexOfOpenAngle, 1 + indexOfCloseAngle - indexOfOpenAngle);

                    // The angle list is cut out of the middle of the type text, so any suffix such
                    // as "[]" stays attached to the type.
                    if (indexOfCloseAngle != modifiedName.Length - 1)
                    {
                        modifiedName = modifiedName.Substring(0, indexOfOpenAngle) + modifiedName.Substring(indexOfCloseAngle + 1);
                    }
                    else
                    {
                        modifiedName = modifiedName.Substring(0, indexOfOpenAngle);
                    }
                }
                else
                {
                    parameterList = "";
                }

                // A "void*" parameter, with spaces ignored, is mapped to a capitalised object type
                // and flagged as an array.
                if (modifiedName.Replace(" ", "") == CSharpKeywords.Void + "*")
                {
                    signatureType = StringFunctions.CapitalizeFirst(CSharpKeywords.Object);
                    identifierModifiers = "";
                    isArray = true;
                    pointerModifiers = "";
                    return;
                }

                string nameModifierList = BlockLineHelper.SimplifyTypeName(modifiedName);

                int indexOfFirstOpenSquare = nameModifierList.IndexOf('[');

                // Array brackets, from the first '[', are split off into identifierModifiers, so
                // "int[]" gives type "int" and modifiers "[]".
                if (indexOfFirstOpenSquare > -1)
                {
                    identifierModifiers = nameModifierList.Substring(indexOfFirstOpenSquare);
                    signatureType = nameModifierList.Substring(0, indexOfFirstOpenSquare).Trim();
                }
                else
                {
                    identifierModifiers = "";
                    signatureType = nameModifierList;
                }

                isArray = false;

                // The pointer modifiers are the leading text that SimplifyTypeName removed from
                // the type.
                pointerModifiers = modifiedName.Substring(0, modifiedName.Length - nameModifierList.Length).Trim();
            }
        }

        /// <summary>
        /// Returns the generic parameter names of a declaration with "in"/"out" variance removed.
        /// For example, "interface IConv&lt;in T, out U&gt; : IBase" gives ["T","U"]. The result is
        /// null when there is no '&lt;', when the first '&lt;' comes after the first ':' (so
        /// generics appear only in the base list), or when the list is unclosed.
        /// </summary>
        static public List<string> GetGenericParameters(string declaration)
        {
            int indexOfLAngle = StringFunctions.IndexOfOutsideLiterals(declaration, '<', 0);

            if (indexOfLAngle == -1)
            {
                return null;
            }

            int indexOfColon = declaration.IndexOf(':');

            if (indexOfColon > -1 && indexOfLAngle > indexOfColon)
            {
                return null;
            }

            int indexOfRAngle = StringFunctions.FindGenericClose(declaration, indexOfLAngle);

            if (indexOfRAngle == -1)
            {
                return null;
            }

            List<string> genericParameters = new List<string>();

            string genericList = StringFunctions.GetBracketContents(declaration, indexOfLAngle, indexOfRAngle);

            foreach (string item in StringFunctions.SplitOutsideNesting(genericList, ','))
            {
                string genericParameter = item.Trim();

                if (genericParameter.StartsWith("out ", StringComparison.Ordinal))
                {
                    genericParameter = genericParameter.Substring("out ".Length);
                }
                else if (genericParameter.StartsWith("in ", StringComparison.Ordinal))
                {
                    genericParameter = genericParameter.Substring("in ".Length);
                }

                genericParameters.Add(genericParameter);
            }

            return genericParameters;
        }

        /// <summary>
        /// Returns the generic parameters and, for each one, its constraints from "where X : …".
        /// The constraint list runs to the next "where" or to the end of the line. The class,
        /// struct and new() constraints are dropped, and a parameter left with no constraints has
        /// no dictionary entry. For example, "where T : class, IComparable&lt;T&gt;" gives T →
        /// ["IComparable&lt;T&gt;"]. Both outputs are null for a non-generic declaration.
        /// </summary>
        static public void GetGenericParametersAndConstraints(string declaration, out List<string> genericParameters, out Dictionary<string, List<string>> constraints)
        {
            genericParameters = CSharpConverter.GetGenericParameters(declaration);

            if (genericParameters == null)
            {
                constraints = null;
                return;
            }

            constraints = new Dictionary<string, List<string>>();

            foreach (string genericParameter in genericParameters)
            {
                int indexOfWhere = StringFunctions.IndexOfUnqualified(declaration, CSharpKeywords.Where + " " + genericParameter, 0, false, true);

                if (indexOfWhere > -1)
                {
                    int indexOfColon = declaration.IndexOf(':', indexOfWhere);

                    if (indexOfColon > -1)
                    {
                        string constraintList;

                        int indexOfNextWhere = StringFunctions.IndexOfUnqualified(declaration, CSharpKeywords.Where, indexOfColon, false, true);

                        if (indexOfNextWhere > -1)
                        {
                            constraintList = declaration.Substring(indexOfColon + 1, indexOfNextWhere - indexOfColon - 1).Trim();
                        }
                        else
                        {
                            constraintList = declaration.Substring(indexOfColon + 1).Trim();
                        }

                        if (constraintList.Length > 0)
                        {
                            foreach (string item in StringFunctions.SplitOutsideNesting(constraintList, ','))
                            {
                                string constraint = item.Trim();

                                if (constraint != "class" && constraint != "new()" && constraint != "struct")
                                {
                                    if (!constraints.ContainsKey(genericParameter))
                                    {
                                        constraints.Add(genericParameter, new List<string>());
                                    }

                                    constraints[genericParameter].Add(constraint);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The lookup key of a type name: generic types are keyed by their name plus a backtick,
        /// for example "List`".
        /// </summary>
        static private string GetTypeKey(string typeName, bool isGeneric)
        {
            return isGeneric ? typeName + "`" : typeName;
        }

        /// <summary>
        /// Tells the await keyword apart from an identifier named await. It is a keyword when the
        /// following character cannot be part of an identifier. A following '(' counts only when
        /// "new " comes next inside it. At the end of the line the result is false.
        /// </summary>
        static public bool IsAwaitKeyword(string line, int indexOfAwait)
        {
            int indexAfterAwait = indexOfAwait + "await".Length;

            if (indexAfterAwait < line.Length)
            {
                char nextChar = line.ElementAtOrDefault(indexAfterAwait);

                if (nextChar == '(')
                {
                    int indexOfLParen = line.IndexOf('(', indexAfterAwait);

                    if (indexOfLParen + 1 < line.Length && line.Substring(indexOfLParen + 1).TrimStart(new char[0]).StartsWith("new ", StringComparison.Ordinal))
                    {
                        return true;
                    }
                }
                else if (!StringFunctions.IsIdentifierChar(nextChar))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

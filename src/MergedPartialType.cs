using System.Collections.Generic;
using System.Text;

/// <summary>
/// One partial class, struct or interface gathered by _g353.ExtractPartialTypes from the files of a folder: the
/// declaration of its first part, the using lines and other header lines of the files it came
/// from, and the body lines of every part, in the order the parts were read.
/// </summary>
internal class MergedPartialType
{
    internal TypeKind Kind;
    internal string Header;
    internal string GenericParameters;
    internal string Constraints;
    internal List<string> HeaderLines = new List<string>();
    internal string LeadingComments;
    internal List<string> BaseTypes = new List<string>();
    internal List<string> BodyLines = new List<string>();
    internal string Namespace;
    internal string Directory;
    internal Encoding FileEncoding;

    /// <summary>
    /// The lists given are copied, since the caller reuses them for the next type.
    /// </summary>
    internal MergedPartialType(TypeKind kind, string header, string genericParameters, string constraints, List<string> headerLines, string leadingComments, string baseTypes, List<string> bodyLines, Stack<string> namespaces, string directory, Encoding encoding)
    {
        Kind = kind;
        Header = header;
        GenericParameters = genericParameters;
        Constraints = "";
        LeadingComments = "";
        Namespace = NameMatching.JoinStack(namespaces);
        Directory = directory;
        FileEncoding = encoding;
        AddPart(header, genericParameters, constraints, headerLines, leadingComments, baseTypes, bodyLines);
    }

    /// <summary>
    /// Adds a further part of the type: header lines and base types not yet held, the constraints
    /// when none are held yet, and the part's body lines after those already held.
    /// </summary>
    internal void AddPart(string header, string genericParameters, string constraints, List<string> headerLines, string leadingComments, string baseTypes, List<string> bodyLines)
    {
        if (Constraints.Length == 0 && constraints != null)
        {
            Constraints = constraints;
        }
        if (leadingComments != null && leadingComments.Length > 0)
        {
            LeadingComments += leadingComments;
        }
        foreach (string headerLine in headerLines)
        {
            if (headerLine.Trim().Length == 0 || !HeaderLines.Contains(headerLine))
            {
                HeaderLines.Add(headerLine);
            }
        }
        if (baseTypes != null)
        {
            foreach (string baseType in StringFunctions.SplitOutsideNesting(baseTypes, ','))
            {
                string name = baseType.Trim();
                if (name.Length > 0 && !BaseTypes.Contains(name))
                {
                    BaseTypes.Add(name);
                }
            }
        }
        BodyLines.AddRange(bodyLines);
    }
}

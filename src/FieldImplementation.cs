/*
 * Holds one field's name, value, access text and static flag. At construction it also builds three
 * derived strings: a template or generic header from the argument names, a dotted namespace
 * reference from typeChange and namespaceName, and a qualified name from that reference plus the
 * field name. All values are read-only after construction.
 */
using System.Collections.Generic;

internal class FieldImplementation
{
    private string _fieldName;
    private string _fieldValue;
    private string _access;
    private string _typeChange;
    private bool _isStatic;
    private string _templateText = "";

    internal FieldImplementation(string fieldName, string fieldValue, string access, string typeChange, string namespaceName, bool isStatic, List<string> templateArgs)
    {
        _fieldName = fieldName;
        _fieldValue = fieldValue;
        _access = access;
        _typeChange = typeChange;
        _isStatic = isStatic;
        // A null list leaves the header empty, but an empty non-null list still yields
        // "template<>" or "generic<>". For ["T", "U"] the result is "template<typename T, typename
        // U>".
        if (templateArgs != null)
        {
            if (Options.UseTypeNameInTemplateDeclarations)
                _templateText = "template<";
            else
                _templateText = "generic<";
            for (int i = 0; i < templateArgs.Count; i++)
            {
                if (i > 0)
                    _templateText += ", ";
                _templateText += "typename " + templateArgs[i];
            }
            _templateText += ">";
        }
        // Both strings must be non-null, since their Length is read. The dot is added only when
        // both parts are non-empty: "Outer" and "NS" give "Outer.NS", while "" and "NS" give "NS".
        _namespaceRef = _typeChange + (_typeChange.Length > 0 && namespaceName.Length > 0 ? "." : "") + namespaceName;
        // With the reference "Outer.NS" and the field "x" this is "Outer.NS.x"; an empty reference
        // gives just "x".
        _qualifiedName = (_namespaceRef.Length > 0 ? _namespaceRef + "." : "") + _fieldName;
    }

    internal string FieldName
    {
        get { return _fieldName; }
    }

    internal string FieldValue
    {
        get { return _fieldValue; }
    }

    internal string Access
    {
        get { return _access; }
    }

    internal string TypeChange
    {
        get { return _typeChange; }
    }

    string _qualifiedName;
    internal string QualifiedName
    {
        get { return _qualifiedName; }
    }

    string _namespaceRef;
    internal string NamespaceRef
    {
        get { return _namespaceRef; }
    }

    internal bool IsStatic
    {
        get { return _isStatic; }
    }

    internal string TemplateText
    {
        get { return _templateText; }
    }
}

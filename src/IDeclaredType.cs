using System;

/// <summary>
/// A declared type or delegate as the type lookups see it: its fully qualified name and the number
/// of its type parameters, so "List" and "List&lt;T&gt;" can be told apart.
/// </summary>
internal interface IDeclaredType
{
    int TypeParams { get; }

    String FullyQualifiedName { get; }
}

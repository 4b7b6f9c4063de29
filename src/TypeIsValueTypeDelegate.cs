/// <summary>
/// Tells whether a type name stands for a value type (for example CSharpSource.IsValueType).
/// </summary>
internal delegate bool TypeIsValueTypeDelegate(string typeName);

using System;
using System.Collections.Generic;

/// <summary>
/// One member of a library (assembly) type as the declarations registry takes it over into a
/// class that derives from the type (SourceDeclarationRegistry.AddLibraryMethod to AddLibraryField) and as the type registry
/// (TypeRegistry) looks it up: its kind, name, access and static flags, the declaring type, its
/// parameters and its type (name, type arguments and array suffix), the position of that type
/// among the type's generic parameters (-1 for none), and the alternate text TypeRegistry may use.
/// </summary>
internal class LibraryMemberEntry
{
    internal MemberCategory Category = MemberCategory.None;
    internal string Name = "";
    /// <summary>
    /// True for a member that is not public.
    /// </summary>
    internal bool IsNonPublic = false;
    internal bool IsStatic = false;
    /// <summary>
    /// The name of the declaring type.
    /// </summary>
    internal string DeclaringTypeName = "";
    /// <summary>
    /// True for a property with a setter.
    /// </summary>
    internal bool HasSetter = false;
    internal int ParameterCount = 0;
    internal List<MethodParameter> Parameters = null;
    internal string TypeName = "";
    internal string TypeArguments = "";
    internal string ArraySuffix = "";
    /// <summary>
    /// Whether the entry may be used for an alternate (looser) match, and its alternate text.
    /// </summary>
    internal bool AllowsAlternateMatch = false;
    internal string AlternateText = "";
    internal int TypeArgumentPosition = -1;
    /// <summary>
    /// The declaring type itself.
    /// </summary>
    internal Type DeclaringType = null;
}

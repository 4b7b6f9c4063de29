/// <summary>
/// Why a declared name would clash in the output: a local, field or parameter named like a type
/// declared in the source is renamed, and CppConversionHelper.AddRenameNote then adds a note.
/// </summary>
internal enum RenameReason
{
    NotApplicable,
    SameNameAsUserType
}

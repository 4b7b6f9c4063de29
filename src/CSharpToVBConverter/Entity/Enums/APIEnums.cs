/*
 * Three enums of API categories; each numbers its members by position from 0, so inserting a
 * member mid-list renumbers all after it.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum APIVisitorType
    {
        Projects = 0,
        Folders = 1
    }


    internal enum APIType
    {
        TypesIndexersAndAssemblyBaseClassMembers,
        BaseClasses,
        Members,        
        UserBaseClassMembers        
    }

    /// <summary>
    /// Other is 0, which is what an unset field of this type holds.
    /// </summary>
    internal enum APIDeclarationType
    {
        Other,
        AbstractMethodHeader,
        PartialMethodDefinition,
        ShortHandProperty,
        APIDeclaration,
        DelegateDeclaration,
        MethodHeader,
        ClassHeader,
        StructureHeader,
        InterfaceHeader,
        EnumHeader,
        EventDeclaration,
        ExplicitEventHeader,
        FileLevelDeclaration,
        UsingStatement,
        NamespaceStatement
    }
}

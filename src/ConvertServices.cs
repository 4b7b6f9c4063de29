/*
 * Declares an empty ConvertServices class and TypeValueParameter, a record of one type's details:
 * kind, name, base types, file, namespace, generic parameters, access modifier and a start and end
 * index. The constructor copies its arguments and derives two fields from them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using InfoAboutBaseType = BaseTypeEntry;

class ConvertServices
{
    internal ConvertServices()
    {
    }
}

class TypeValueParameter
{
    internal TypeKind typeKind;
    internal string typeValue;
    internal bool isStruct;
    internal bool isInterface;
    internal string filePath;
    internal bool hadGeneric;
    internal bool isUserType;
    /// <summary>
    /// Stays 0 when baseList is null. Otherwise it holds the list's count when the object is built
    /// and does not follow later changes to the list.
    /// </summary>
    internal int baseCount;
    internal List<InfoAboutBaseType> baseList;
    internal string baseTypeValue;
    internal string namespaceName;
    internal string genericParameters;
    internal bool isGeneric;
    internal string accessModifier;
    internal int startIndex;
    internal int endIndex;

    internal TypeValueParameter(TypeKind typeKind, string typeValue, string baseTypeValue, bool isStruct, bool isInterface, string filePath, bool hadGeneric, bool isUserType, string namespaceName, string genericParameters, string accessModifier, List<InfoAboutBaseType> baseList, int startIndex, int endIndex)
    {
        this.typeKind = typeKind;
        this.typeValue = typeValue;
        this.isStruct = isStruct;
        this.isInterface = isInterface;
        this.filePath = filePath;
        this.hadGeneric = hadGeneric;
        this.isUserType = isUserType;
        this.baseList = baseList;
        if (baseList != null)
        {
            baseCount = baseList.Count;
        }
        this.baseTypeValue = baseTypeValue;
        this.namespaceName = namespaceName;
        this.genericParameters = genericParameters;
        // genericParameters must not be null, because its Length is read here. An empty string
        // gives isGeneric false.
        isGeneric = this.genericParameters.Length > 0;
        this.accessModifier = accessModifier;
        this.startIndex = startIndex;
        this.endIndex = endIndex;
    }
}

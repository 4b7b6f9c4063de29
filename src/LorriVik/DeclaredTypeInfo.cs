/*
 * Stores facts about one declared type: its full name, type parameter count, whether it is a
 * struct, its outside qualifier text, its generic constraints and the bounds of its name. The
 * ITypeInfo alias also lets it be used as ITypeNameInfo.
 */
using System.Collections.Generic;
using ITypeNameInfo = ITypeInfo;
using FullNameTypeParams = ITypeInfo;

namespace LorriVik
{
    class DeclaredTypeInfo : ITypeNameInfo
    {
        internal string FullyQualifiedName;
        internal int TypeParams;
        internal bool IsStruct;
        internal string QualifierBlockForUseOutside;
        internal List<FullNameTypeParams> GenericConstraints;
        internal int NameStart;
        internal int NameEnd;
        internal DeclaredTypeInfo(string fullyQualifiedName, int typeParams, bool isStruct, string qualifierBlockForUseOutside, int nameStart, int nameEnd, List<FullNameTypeParams> genericConstraints)
        {
            this.FullyQualifiedName = fullyQualifiedName;
            this.TypeParams = typeParams;
            this.IsStruct = isStruct;
            this.QualifierBlockForUseOutside = qualifierBlockForUseOutside;
            this.GenericConstraints = genericConstraints;
            this.NameStart = nameStart;
            this.NameEnd = nameEnd;
        }
        /// <summary>
        /// These explicit implementations return the public fields, so reading through the
        /// interface or through the class gives the same values.
        /// </summary>
        int ITypeNameInfo.TypeParams
        {
            get
            {
                return this.TypeParams;
            }
        }
        string ITypeNameInfo.FullyQualifiedName
        {
            get
            {
                return this.FullyQualifiedName;
            }
        }
    }

}

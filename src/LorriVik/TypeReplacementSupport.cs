using System;
using System.Collections.Generic;

namespace LorriVik
{
    /// <summary>
    /// The kinds of built-in type TypeReplacementDictionary compares generic arguments by, so that
    /// "int" and "System.Int32" count as the same argument. NotType means no built-in type.
    /// </summary>
    internal enum CSharpTypes
    {
        NotType,
        Bool,
        Byte,
        SByte,
        Char,
        Short,
        UShort,
        Int,
        UInt,
        Long,
        ULong,
        Float,
        Double,
        Decimal,
        String,
        Object
    }

    /// <summary>
    /// Type-name checks used by TypeReplacementDictionary.
    /// </summary>
    internal static class Types
    {
        private static readonly Dictionary<string, LorriVik.CSharpTypes> builtInTypes = new Dictionary<string, LorriVik.CSharpTypes>();

        static Types()
        {
            Add(LorriVik.CSharpTypes.Bool, "bool", "Boolean");
            Add(LorriVik.CSharpTypes.Byte, "byte", "Byte");
            Add(LorriVik.CSharpTypes.SByte, "sbyte", "SByte");
            Add(LorriVik.CSharpTypes.Char, "char", "Char");
            Add(LorriVik.CSharpTypes.Short, "short", "Int16");
            Add(LorriVik.CSharpTypes.UShort, "ushort", "UInt16");
            Add(LorriVik.CSharpTypes.Int, "int", "Int32");
            Add(LorriVik.CSharpTypes.UInt, "uint", "UInt32");
            Add(LorriVik.CSharpTypes.Long, "long", "Int64");
            Add(LorriVik.CSharpTypes.ULong, "ulong", "UInt64");
            Add(LorriVik.CSharpTypes.Float, "float", "Single");
            Add(LorriVik.CSharpTypes.Double, "double", "Double");
            Add(LorriVik.CSharpTypes.Decimal, "decimal", "Decimal");
            Add(LorriVik.CSharpTypes.String, "string", "String");
            Add(LorriVik.CSharpTypes.Object, "object", "Object");
        }

        private static void Add(LorriVik.CSharpTypes kind, string keyword, string systemName)
        {
            builtInTypes.Add(keyword, kind);
            builtInTypes.Add(systemName, kind);
            builtInTypes.Add("System." + systemName, kind);
            builtInTypes.Add("System::" + systemName, kind);
        }

        /// <summary>
        /// The built-in kind of a C# type name, keyword or System name; NotType for any other name.
        /// </summary>
        internal static LorriVik.CSharpTypes CSharpTypes(string typeName)
        {
            LorriVik.CSharpTypes kind;

            if (builtInTypes.TryGetValue(typeName.Trim(), out kind))
            {
                return kind;
            }

            return LorriVik.CSharpTypes.NotType;
        }

        /// <summary>
        /// True when parentName is a known type that qualifies typeName, as "System.Environment"
        /// does the nested "System.Environment.SpecialFolder". A namespace such as "System.IO" for
        /// "System.IO.Path" is no parent type, so a replaced type does not rewrite its namespace.
        /// </summary>
        internal static bool IsParentType(string parentName, string typeName)
        {
            return parentName.Length > 0 && (typeName.StartsWith(parentName + ".", StringComparison.Ordinal) || typeName.StartsWith(parentName + "::", StringComparison.Ordinal)) && AssemblyTypeHelper.IsKnownType(parentName);
        }
    }

    /// <summary>
    /// Name parts used for nested type names.
    /// </summary>
    internal static class ConversionTypeNames
    {
        /// <summary>
        /// The qualifying part of a nested or qualified type name: "System.IO" for "System.IO.Path"
        /// and "A::B" for "A::B::C". A name without qualifier gives "".
        /// </summary>
        internal static string GetNestedTypeNone(string typeName)
        {
            int dot = typeName.LastIndexOf('.');
            int scope = typeName.LastIndexOf("::", StringComparison.Ordinal);

            if (dot == -1 && scope == -1)
            {
                return "";
            }

            return typeName.Substring(0, Math.Max(dot, scope));
        }
    }

    /// <summary>
    /// Boundary test for a type name found in code text.
    /// </summary>
    internal static class Replacements
    {
        /// <summary>
        /// True when the match of typeName at index stands alone: the characters on both sides
        /// are not identifier characters. wasNullableType reports a '?' right after the match.
        /// </summary>
        internal static bool ContainsUnidentifiedIdentifierCharacter(string text, int index, string typeName, string replacement, out bool wasNullableType)
        {
            int end = index + typeName.Length;

            wasNullableType = end < text.Length && text[end] == '?';

            if (index > 0 && StringFunctions.IsIdentifierChar(text[index - 1]))
            {
                return false;
            }

            return end >= text.Length || !StringFunctions.IsIdentifierChar(text[end]);
        }
    }

    /// <summary>
    /// A base type that names a framework delegate type, with the function-pointer name that
    /// replaces it and the state of that replacement.
    /// </summary>
    internal class BCLTypeNameForFunctionPtr
    {
        internal string Type;
        internal string DelegateName;
        internal int StartIndex;
        internal bool IsFunctionPointerHandled;
        internal bool IsFunctionPointerSkipped;
    }

    /// <summary>
    /// Stand-in: no table of framework delegate types with function-pointer names ships with this
    /// converter, so no type has any, and the function-pointer lists stay empty.
    /// </summary>
    internal static class BCLTypeNames
    {
        internal static List<BCLTypeNameForFunctionPtr> GetTypeNamesForFunctionPtr(string typeName, string genericType)
        {
            return null;
        }
    }
}

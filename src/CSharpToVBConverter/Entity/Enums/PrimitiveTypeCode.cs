/*
 * Codes for primitive type kinds, numbered 0 to 18 by position; None is 0, so an unset field reads
 * as None, and UIntPtr is 18.
 */
using System;

namespace CSharpToVBConverter.Entity.Enums
{
    internal enum PrimitiveTypeCode
    {
        None,
        Int,
        Long,
        Short,
        Byte,
        SByte,
        Double,
        Float,
        Decimal,
        Char,
        String,
        Boolean,
        Date,
        Object,
        UnsignedInt,
        UnsignedLong,
        UnsignedShort,
        IntPtr,
        UIntPtr
    }
}

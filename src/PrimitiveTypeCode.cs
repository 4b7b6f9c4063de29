/*
 * Lists the primitive types the converter tells apart; None means that no primitive type was
 * recognised.
 */
#region Using Directives

using System;

#endregion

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

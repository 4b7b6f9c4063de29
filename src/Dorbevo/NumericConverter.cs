/*
 * Recognises, classifies and converts numeric literals written in C#, VB or Java notation. Text is
 * judged through a chain: type-suffix detectors (L, D, F, M, U, UL/LU) find and measure a suffix,
 * the suffix is stripped, and the rest goes to IsNumber, which relies on the culture-aware parse
 * in GetDoubleFromNumber with its 0x/&H hex fallback. The Parse and Get...FromNumber methods turn
 * text into values and return 0 on any failure, and the range checks and
 * MakeOneSmaller/MakeOneGreater build on them. The literal rewriting and hex/octal helpers read
 * CSharpSource.TargetCodeType and SourceCodeType, so their results depend on that shared state
 * being set beforehand.
 */
using Globals = StringFunctions;
using StringHelper = OrdinalStringExtensions;
using NumberType = BasicType;
namespace Dorbevo
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    internal class NumericConverter
    {
        /// <summary>
        /// Operators that IsExpressionOutOfRange splits on, tried in this order.
        /// </summary>
        private static readonly char[] operatorCharacters = new char[] { '-', '+', '/', '*', '|', '&' };
        /// <summary>
        /// Lowercase hex digits whose pairing with a type letter the Replace methods search for;
        /// the uppercase forms are checked through char.ToUpper.
        /// </summary>
        private static char[] numericCharacters = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };

        /// <summary>
        /// Accepts any object whose trimmed ToString text parses as a number, zero and 0x/&amp;H
        /// hex included. Null and DBNull give false, and an exception from ToString or parsing is
        /// turned into false.
        /// </summary>
        internal static bool IsNumeral(object obj)
        {
            try
            {
                if ((obj == null) || Convert.IsDBNull(obj))
                {
                    return false;
                }
                return IsParsableNumber(obj.ToString().Trim());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Zero passes only when spelled exactly "0" or "0.0". Every other text is judged by
        /// GetDoubleFromNumber being non-zero, and that method also returns 0 for unparsable text,
        /// so "00" or "0.00" count as not a number.
        /// </summary>
        internal static bool IsNumber(string number)
        {
            return ((number == "0") || (number == "0.0")) || (GetDoubleFromNumber(number) != 0.0);
        }

        /// <summary>
        /// Tries the bare text first, then each suffix form in turn, stripping as many characters
        /// as the detector reports and rechecking the rest. The bare check must come first: "0x1D"
        /// already parses as hex 29, so its D is never taken as a suffix. Example "10UL": the L
        /// test fails because 'U' is a letter and the text is not hex, D and U fail, and the UL
        /// test strips two characters, leaving "10", which passes.
        /// </summary>
        internal static bool IsNumeric(string number)
        {
            if (IsNumber(number))
            {
                return true;
            }
            if (IsIntNumberWithTrailing_L(number) || IsFloatNumberWithTrailing_F(number))
            {
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            int index = 0;
            if (IsLongNumberWithTrailing_L(number, out index))
            {
                return IsNumber(number.Substring(0, number.Length - index));
            }
            if (IsFloatNumberWithTrailing_D(number))
            {
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            if (IsUIntNumberWith_U(number, out index))
            {
                return IsNumber(number.Substring(0, number.Length - index));
            }
            if (IsULongNumberWith_U(number, out index))
            {
                return IsNumber(number.Substring(0, number.Length - index));
            }
            return IsDecimalNumberWith_M(number) && IsNumber(number.Substring(0, number.Length - 1));
        }

        /// <summary>
        /// Same chain as the one-argument overload, but it reports which suffix matched. numberType
        /// stays None both for a bare number and for text that matches nothing, so only the return
        /// value separates those two cases.
        /// </summary>
        internal static bool IsNumeric(string number, out NumberType numberType)
        {
            numberType = NumberType.None;
            if (IsNumber(number))
            {
                return true;
            }
            if (IsIntNumberWithTrailing_L(number))
            {
                numberType = NumberType.Int;
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            int index = 0;
            if (IsLongNumberWithTrailing_L(number, out index))
            {
                numberType = NumberType.Long;
                return IsNumber(number.Substring(0, number.Length - index));
            }
            if (IsFloatNumberWithTrailing_D(number))
            {
                numberType = NumberType.Double;
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            if (IsFloatNumberWithTrailing_F(number))
            {
                numberType = NumberType.Float;
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            if (IsUIntNumberWith_U(number, out index))
            {
                numberType = NumberType.UnsignedInt;
                return IsNumber(number.Substring(0, number.Length - index));
            }
            if (IsULongNumberWith_U(number, out index))
            {
                numberType = NumberType.UnsignedLong;
                return IsNumber(number.Substring(0, number.Length - index));
            }
            if (IsDecimalNumberWith_M(number))
            {
                numberType = NumberType.Decimal;
                return IsNumber(number.Substring(0, number.Length - 1));
            }
            return false;
        }

        /// <summary>
        /// Requires an 'e' or 'E' found by Globals.IndexOfOutsideLiterals before parsing, so "1e5"
        /// passes and "100" does not. Because 'E' is also a hex digit, "0x1E" passes as well.
        /// </summary>
        internal static bool IsFloatNumberWithExponent(string number)
        {
            int index = Globals.IndexOfOutsideLiterals(number, 'e', 0);
            if (index == -1)
            {
                index = Globals.IndexOfOutsideLiterals(number, 'E', 0);
                if (index == -1)
                {
                    return false;
                }
            }
            return IsParsableNumber(number);
        }

        /// <summary>
        /// Checks against the int range. Decimal text goes through int.TryParse with the default
        /// integer style, and text with a 0x or &amp;H prefix goes through the HexNumber style,
        /// where eight digits read as two's complement, so "0xFFFFFFFF" is accepted as -1.
        /// </summary>
        private static bool IsIntValue(string number)
        {
            if ((number.Length == 1) && (number == "0"))
            {
                return true;
            }
            int result;
            if (int.TryParse(number, out result))
            {
                return true;
            }
            if (((number.Length > 2) && HasHexPrefix(number)) && int.TryParse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The final IsHexNotationCorrect test also accepts well-formed 0x literals that int cannot
        /// hold, such as "0x1FFFFFFFF". It likewise accepts ones whose type suffix is erased first,
        /// such as "0xFFL".
        /// </summary>
        internal static bool IsIntNumber(string number)
        {
            if (IsIntValue(number))
            {
                return true;
            }
            if (IsIntNumberWithTrailing_L(number))
            {
                return IsIntValue(number.Substring(0, number.Length - 1));
            }
            if (IsHexNotationCorrect(number))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same tests as IsIntValue at 64 bits. Sixteen hex digits wrap, so "0xFFFFFFFFFFFFFFFF" is
        /// accepted as -1, which is what lets IsNumericOutOfRange flag it for Long.
        /// </summary>
        private static bool IsLongValue(string number)
        {
            if ((number.Length == 1) && (number == "0"))
            {
                return true;
            }
            long result;
            if (long.TryParse(number, out result))
            {
                return true;
            }
            if (((number.Length > 2) && HasHexPrefix(number)) && long.TryParse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts a bare long, or one followed by an L that IsLongNumberWithTrailing_L accepts.
        /// "5L" strips to "5" and passes, while "5 L" fails because white space precedes the
        /// suffix.
        /// </summary>
        internal static bool IsLongNumber(string number)
        {
            if (IsLongValue(number))
            {
                return true;
            }
            int suffixLength;
            return IsLongNumberWithTrailing_L(number, out suffixLength) && IsLongValue(number.Substring(0, number.Length - suffixLength));
        }

        /// <summary>
        /// Unsigned 64-bit variant. Decimal values above long.MaxValue, such as
        /// "18446744073709551615", pass here though IsLongValue rejects them, and hex reads as
        /// unsigned without wrapping.
        /// </summary>
        private static bool IsULongValue(string number)
        {
            if ((number.Length == 1) && (number == "0"))
            {
                return true;
            }
            ulong result;
            if (ulong.TryParse(number, out result))
            {
                return true;
            }
            if (((number.Length > 2) && HasHexPrefix(number)) && ulong.TryParse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts a bare ulong or one with a two-letter UL/LU suffix; a lone U is not stripped
        /// here.
        /// </summary>
        internal static bool IsULongNumber(string number)
        {
            if (IsULongValue(number))
            {
                return true;
            }
            int suffixLength;
            return IsULongNumberWith_U(number, out suffixLength) && IsULongValue(number.Substring(0, number.Length - suffixLength));
        }

        /// <summary>
        /// Answers whether a literal cannot be stored in the given integral type. One pair of
        /// enclosing parentheses and the surrounding space are removed first. Text that fits in
        /// long is compared with the target range: "0xFFFFFFFF" reads as 4294967295, too large for
        /// Int but within UnsignedInt. Text that long cannot hold falls to the ulong branch, and
        /// target types not listed give false.
        /// </summary>
        internal static bool IsNumericOutOfRange(string number, NumberType type)
        {
            string str;
            if (Globals.IsFullyParenthesized(number))
            {
                str = number.Substring(1, number.Length - 2).Trim();
            }
            else
            {
                str = number.Trim();
            }
            if (IsLongNumber(str))
            {
                long longFromNumber = GetLongFromNumber(str);
                if (type == NumberType.SByte)
                {
                    if ((longFromNumber > 0x7fL) || (longFromNumber < -128L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Byte)
                {
                    if ((longFromNumber > 0xffL) || (longFromNumber < 0L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Short)
                {
                    if ((longFromNumber > 0x7fffL) || (longFromNumber < -32768L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.UnsignedShort)
                {
                    if ((longFromNumber > 0xffffL) || (longFromNumber < 0L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Int)
                {
                    if ((longFromNumber > 0x7fffffffL) || (longFromNumber < -2147483648L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.UnsignedInt)
                {
                    if ((longFromNumber > 0xffffffffL) || (longFromNumber < 0L))
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Long)
                {
                    // A long-sized literal only overflows Long when it is hex and wrapped to a
                    // negative value. "0xFFFFFFFFFFFFFFFF" parses as -1 and is reported, while a
                    // decimal "-1" is not.
                    if ((longFromNumber < 0L) && IsHexLiteral(number))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else if (IsULongNumber(number))
            {
                // Reached for text that long cannot parse, such as values above long.MaxValue or
                // ones with a UL/LU suffix. "10UL" reads as 10 and fits every listed type, while
                // "9223372036854775808" exceeds every one of them, Long included.
                ulong uLongFromNumber = GetULongFromNumber(str);
                if (type == NumberType.SByte)
                {
                    if (uLongFromNumber > 0x7fUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Byte)
                {
                    if (uLongFromNumber > 0xffUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Short)
                {
                    if (uLongFromNumber > 0x7fffUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.UnsignedShort)
                {
                    if (uLongFromNumber > 0xffffUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Int)
                {
                    if (uLongFromNumber > 0x7fffffffUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.UnsignedInt)
                {
                    if (uLongFromNumber > 0xffffffffUL)
                    {
                        return true;
                    }
                }
                else if (type == NumberType.Long)
                {
                    if (uLongFromNumber > 0x7fffffffffffffffUL)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// A literal is checked directly first. Otherwise the expression, stripped of one pair of
        /// enclosing parentheses, is split on each operator and every operand is checked
        /// recursively with the same type.
        /// </summary>
        internal static bool IsExpressionOutOfRange(string value, NumberType type)
        {
            if (IsNumericOutOfRange(value, type))
            {
                return true;
            }
            string str;
            if (Globals.IsFullyParenthesized(value))
            {
                str = value.Substring(1, value.Length - 2).Trim();
            }
            else
            {
                str = value.Trim();
            }
            string[] strArray = null;
            foreach (char ch in operatorCharacters)
            {
                // The split is only tried when the operator's first occurrence is past index 0, so
                // a leading sign as in "-5" is not treated as an operator.
                if (StringHelper.IndexOfChar(str, ch) > 0)
                {
                    strArray = Globals.SplitOutsideNesting(str, ch);
                    if (strArray.Length > 1)
                    {
                        // For Byte, "(300 + 1)" loses its parentheses and is split on '+'. If the
                        // split gives the operand "300", that alone reports out of range because
                        // it exceeds 255.
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            if (IsExpressionOutOfRange(strArray[i].Trim(), type))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Zero spelled "0" or "0.0" passes directly, and anything else must be parsable; unlike
        /// IsNumber, zero values are not rejected.
        /// </summary>
        private static bool IsFloatValue(string number)
        {
            if ((number == "0") || (number == "0.0"))
            {
                return true;
            }
            return IsParsableNumber(number);
        }

        /// <summary>
        /// Accepts any parsable number, or one with a D suffix, so "1.5d" strips to "1.5". F and M
        /// suffixes are not accepted here.
        /// </summary>
        internal static bool IsFloatNumber(string number)
        {
            if (IsFloatValue(number))
            {
                return true;
            }
            return IsFloatNumberWithTrailing_D(number) && IsFloatValue(number.Substring(0, number.Length - 1));
        }

        /// <summary>
        /// Recognises the 0x and &amp;H hex prefixes with either case of the x or h; the remaining
        /// digits are parsed by the callers.
        /// </summary>
        private static bool HasHexPrefix(string number)
        {
            return StringHelper.StartsWithOrdinal(number, "0x") || StringHelper.StartsWithOrdinal(number, "0X") || StringHelper.StartsWithOrdinal(number, "&H") || StringHelper.StartsWithOrdinal(number, "&h");
        }

        /// <summary>
        /// Makes three attempts. First a culture-aware double parse with NumberStyles.Any; then, if
        /// the text holds a '.', the same parse with every '.' changed to ','; finally a long hex
        /// parse when a 0x/&amp;H prefix is present. Zero counts as parsable.
        /// </summary>
        private static bool IsParsableNumber(string number)
        {
            double num;
            if (double.TryParse(number, NumberStyles.Any, CultureInfo.CurrentCulture, out num))
            {
                return true;
            }
            if ((number.IndexOf('.') > -1) && double.TryParse(number.Replace('.', ','), NumberStyles.Any, CultureInfo.CurrentCulture, out num))
            {
                return true;
            }
            long num3;
            if (((number.Length > 2) && HasHexPrefix(number)) && long.TryParse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out num3))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for null, unparsable or overflowing text alike, so a 0 result does not tell
        /// zero from failure. ParseInt does the trimming and the hex fallback.
        /// </summary>
        internal static int GetIntFromNumber(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0;
                }
                if (IsIntNumberWithTrailing_L(value))
                {
                    return ParseInt(value.Substring(0, value.Length - 1));
                }
                return ParseInt(value);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Strips one L suffix as judged by IsLongNumberWithTrailing_L before parsing, so "42L"
        /// gives 42. "0xFFL" gives 255 when the target uses 0x notation. Any failure gives 0.
        /// </summary>
        internal static long GetLongFromNumber(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0L;
                }
                int num;
                if (IsLongNumberWithTrailing_L(value, out num))
                {
                    return ParseLong(value.Substring(0, value.Length - num));
                }
                return ParseLong(value);
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// Strips a two-letter UL or LU suffix before parsing, so "10UL" gives 10; any failure
        /// gives 0.
        /// </summary>
        internal static ulong GetULongFromNumber(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0UL;
                }
                int num;
                if (IsULongNumberWith_U(value, out num))
                {
                    return ParseULong(value.Substring(0, value.Length - num));
                }
                return ParseULong(value);
            }
            catch
            {
                return 0UL;
            }
        }

        /// <summary>
        /// A trailing D or d counts as a suffix only in text longer than one character where the
        /// character before it is neither white space nor a letter. "2d" qualifies, while "id" and
        /// "2 d" do not.
        /// </summary>
        private static bool IsFloatNumberWithTrailing_D(string number)
        {
            if (number.Length > 1)
            {
                if (StringHelper.EndsWithChar(number, 'D') || StringHelper.EndsWithChar(number, 'd'))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 2]) && !Globals.IsLetter(number[number.Length - 2]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule for F or f: "1.5f" qualifies and "if" does not.
        /// </summary>
        private static bool IsFloatNumberWithTrailing_F(string number)
        {
            if (number.Length > 1)
            {
                if (StringHelper.EndsWithChar(number, 'F') || StringHelper.EndsWithChar(number, 'f'))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 2]) && !Globals.IsLetter(number[number.Length - 2]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule for M or m: "9.99m" qualifies and "sum" does not.
        /// </summary>
        internal static bool IsDecimalNumberWith_M(string number)
        {
            if (number.Length > 1)
            {
                if (StringHelper.EndsWithChar(number, 'M') || StringHelper.EndsWithChar(number, 'm'))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 2]) && !Globals.IsLetter(number[number.Length - 2]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A letter before the L is allowed only when the whole text is a hex literal in the
        /// target's notation, as in "0xFFL". Every accepted case reports a suffix length of 1.
        /// </summary>
        private static bool IsLongNumberWithTrailing_L(string number, out int suffixLength)
        {
            suffixLength = 0;
            if (number.Length > 1)
            {
                if (StringHelper.EndsWithChar(number, 'L') || StringHelper.EndsWithChar(number, 'l'))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 2]))
                    {
                        if (!Globals.IsLetter(number[number.Length - 2]))
                        {
                            suffixLength = 1;
                            return true;
                        }
                        if (IsHexLiteral(number))
                        {
                            suffixLength = 1;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static bool IsIntNumberWithTrailing_L(string number)
        {
            return false;
        }

        /// <summary>
        /// Single U or u with the same preceding-character rule. "10UL" fails here because it ends
        /// in L, and IsULongNumberWith_U takes it instead.
        /// </summary>
        private static bool IsUIntNumberWith_U(string number, out int suffixLength)
        {
            suffixLength = 0;
            if (number.Length > 1)
            {
                if (StringHelper.EndsWithChar(number, 'U') || StringHelper.EndsWithChar(number, 'u'))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 2]) && !Globals.IsLetter(number[number.Length - 2]))
                    {
                        suffixLength = 1;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Needs at least three characters and checks the character before the two-letter suffix.
        /// Only the spellings UL, ul, LU and lu match, so "10Ul" does not.
        /// </summary>
        private static bool IsULongNumberWith_U(string number, out int suffixLength)
        {
            suffixLength = 0;
            if (number.Length > 2)
            {
                if (StringHelper.EndsWithOrdinal(number, "UL") || StringHelper.EndsWithOrdinal(number, "ul") || StringHelper.EndsWithOrdinal(number, "LU") || StringHelper.EndsWithOrdinal(number, "lu"))
                {
                    if (!char.IsWhiteSpace(number[number.Length - 3]) && !Globals.IsLetter(number[number.Length - 3]))
                    {
                        suffixLength = 2;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// DebuggerHidden keeps the debugger from stepping into or breaking inside this method. The
        /// trimmed text is parsed with NumberStyles.Any in the current culture, so "(5)" gives -5.
        /// A 0x/&amp;H prefix falls back to a hex parse in which "0xFFFFFFFF" wraps to -1, and null
        /// or failing input returns 0.
        /// </summary>
        [DebuggerHidden]
        internal static int ParseInt(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0;
                }
                string trimmed = value.Trim();
                int result;
                if (int.TryParse(trimmed, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                if (((trimmed.Length > 2) && HasHexPrefix(trimmed)) && int.TryParse(trimmed.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 64-bit form of ParseInt: sixteen hex digits wrap, so "0xFFFFFFFFFFFFFFFF" gives -1, and
        /// any failure gives 0.
        /// </summary>
        internal static long ParseLong(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0L;
                }
                string trimmed = value.Trim();
                long result;
                if (long.TryParse(trimmed, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                if (((trimmed.Length > 2) && HasHexPrefix(trimmed)) && long.TryParse(trimmed.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                return 0L;
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// Unsigned form of ParseLong: "0xFFFFFFFFFFFFFFFF" gives 18446744073709551615 rather than
        /// wrapping, and any failure gives 0.
        /// </summary>
        internal static ulong ParseULong(string value)
        {
            try
            {
                if (value == null)
                {
                    return 0UL;
                }
                string trimmed = value.Trim();
                ulong result;
                if (ulong.TryParse(trimmed, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                if (((trimmed.Length > 2) && HasHexPrefix(trimmed)) && ulong.TryParse(trimmed.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                return 0UL;
            }
            catch
            {
                return 0UL;
            }
        }

        /// <summary>
        /// Same three attempts as IsParsableNumber, but returns the value. Hex text goes through
        /// long, so "&amp;HFF" gives 255.0, and a failed parse gives 0.0, which IsNumber reads as
        /// not a number.
        /// </summary>
        internal static double GetDoubleFromNumber(string value)
        {
            double num;
            try
            {
                if (value == null)
                {
                    return 0.0;
                }
                string trimmed = value.Trim();
                if (double.TryParse(trimmed, NumberStyles.Any, CultureInfo.CurrentCulture, out num))
                {
                    return num;
                }
                if ((trimmed.IndexOf('.') > -1) && double.TryParse(trimmed.Replace('.', ','), NumberStyles.Any, CultureInfo.CurrentCulture, out num))
                {
                    return num;
                }
                long num3 = 0L;
                if (((trimmed.Length > 2) && HasHexPrefix(trimmed)) && long.TryParse(trimmed.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out num3))
                {
                    return num3;
                }
                return 0.0;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Finds each digit immediately followed by the letter and removes the letter or puts the
        /// replacement in its place. Operand tokens preceded by '_' are skipped, and so are tokens
        /// that begin like an identifier (a letter, '_' or a keyword's '@'), unless the token is hex or
        /// starts with a sign.
        /// </summary>
        internal static void ReplaceLetterFloat_D(ref string value, string letter, string replacement)
        {
            foreach (char digit in numericCharacters)
            {
                // A digit that occurs nowhere in the text, in either case, is skipped before the
                // pattern search.
                if ((StringHelper.IndexOfChar(value, digit) != -1) || (StringHelper.IndexOfChar(value, char.ToUpper(digit)) != -1))
                {
                    string str = digit.ToString() + letter;
                    int index = -1;
                    // Each search restarts just past the previous hit. After a removal or
                    // replacement, index + 1 still points at the character that followed the
                    // digit.
                    while ((index = Globals.IndexOfOutsideLiterals(value, str, index + 1, true, false)) > -1)
                    {
                        // str2, the text Globals.LastQualifiedToken returns for everything up to
                        // and including the digit, is taken as the token ending at the digit. num2
                        // is where it starts: with the digit at index 5 and a token "10", num2 = 6
                        // - 2 = 4.
                        string str2 = Globals.LastQualifiedToken(value.Substring(0, index + 1));
                        int num2 = (index + 1) - str2.Length;
                        // A positive num2 lets value[num2 - 1] be read; a token directly after '_'
                        // is left alone.
                        if ((num2 > 0) && (value[num2 - 1] != '_'))
                        {
                            // flag1 marks a token that starts like an identifier or is a member
                            // access such as ".x". flag marks a hex token in 0x notation.
                            bool flag1 = Globals.IsIdentifierStartChar(value[num2]) || (value[num2] == '.' && Globals.IsLetter(value[num2 + 1]));
                            bool flag = StringHelper.StartsWithOrdinal(str2, "0x") || StringHelper.StartsWithOrdinal(str2, "0X");
                            // In a hex token, a letter that is itself a hex digit, such as D in
                            // "0x1D", belongs to the number and stays.
                            if (!flag || (StringHelper.IndexOfChar(CurrentHexNumericValue, letter[0]) <= -1))
                            {
                                if ((flag || !flag1) || ((value[num2] == '-') || (value[num2] == '+')))
                                {
                                    if (replacement.Length == 0)
                                    {
                                        // For a Java target, a C# M or a VB D suffix marks a
                                        // decimal value, so 0, 1 and 10 become the BigDecimal
                                        // constants. The token and its one-letter suffix are
                                        // replaced together, and the loop moves on to the next
                                        // hit.
                                        if ((CSharpSource.TargetCodeType == CodeLanguage.JavaCode) && (((CSharpSource.SourceCodeType == CodeLanguage.CSharpCode) && (letter == "M")) || ((CSharpSource.SourceCodeType == CodeLanguage.VBCode) && (letter == "D"))))
                                        {
                                            string str3 = value.Substring(num2, (index + 1) - num2);
                                            if (str3 == "0")
                                            {
                                                Globals.ReplaceRange(ref value, num2, (index + 2) - num2, "java.math.BigDecimal.ZERO");
                                                continue;
                                            }
                                            if ((str3 == "1") || (str3 == "1.0"))
                                            {
                                                Globals.ReplaceRange(ref value, num2, (index + 2) - num2, "java.math.BigDecimal.ONE");
                                                continue;
                                            }
                                            if ((str3 == "10") || (str3 == "10.0"))
                                            {
                                                // For "x = 10M" with letter "M", num2 = 4 and index
                                                // = 5, so (index + 2) - num2 = 3 characters, "10M",
                                                // are replaced by java.math.BigDecimal.TEN.
                                                Globals.ReplaceRange(ref value, num2, (index + 2) - num2, "java.math.BigDecimal.TEN");
                                                continue;
                                            }
                                            // Other decimal values just lose the suffix letter.
                                            value = value.Remove(index + 1, letter.Length);
                                        }
                                        else
                                        {
                                            value = value.Remove(index + 1, letter.Length);
                                        }
                                    }
                                    else
                                    {
                                        // Only the letter is swapped, and the digits before it
                                        // stay as they are.
                                        Globals.ReplaceRange(ref value, index + 1, letter.Length, replacement);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ReplaceLetterFloat_D for &amp;H notation: finds each digit directly
        /// followed by the letter and swaps the letter for replacement. Skipped are tokens after
        /// '_', tokens preceded by a letter unless hex or signed, and &amp;H tokens where the
        /// letter is itself a hex digit.
        /// </summary>
        internal static void ReplaceLetterHex(ref string value, string letter, string replacement)
        {
            foreach (char digit in numericCharacters)
            {
                if ((StringHelper.IndexOfChar(value, digit) != -1) || (StringHelper.IndexOfChar(value, char.ToUpper(digit)) != -1))
                {
                    string str = digit.ToString() + letter;
                    int startIndex = -1;
                    while ((startIndex = Globals.IndexOfOutsideLiterals(value, str, startIndex + 1, true, false)) > -1)
                    {
                        // With letter "U", a hit followed by L is skipped, so a UL suffix stays
                        // whole.
                        if (((letter != "U") || (startIndex + 2 >= value.Length)) || (char.ToUpper(value[startIndex + 2]) != 'L'))
                        {
                            string str2 = Globals.LastQualifiedToken(value.Substring(0, startIndex + 1));
                            int num2 = (startIndex + 1) - str2.Length;
                            if ((num2 > 0) && (value[num2 - 1] != '_'))
                            {
                                // Unlike ReplaceLetterFloat_D, flag1 looks at the character before
                                // the token, and flag marks an &H hex token.
                                bool flag1 = Globals.IsLetter(value[num2 - 1]);
                                bool flag = StringHelper.StartsWithOrdinal(str2, "&H");
                                if (!flag || (StringHelper.IndexOfChar(CurrentHexNumericValue, letter[0]) <= -1))
                                {
                                    if ((flag || !flag1) || ((value[num2] == '-') || (value[num2] == '+')))
                                    {
                                        Globals.ReplaceRange(ref value, startIndex + 1, letter.Length, replacement);
                                        // When the new suffix is D and a sign follows it directly,
                                        // a space is inserted after the D. With letter "R" and
                                        // replacement "D", "x = 5R-1" becomes "x = 5D -1".
                                        if ((replacement == "D") && ((startIndex + 2) < value.Length))
                                        {
                                            char ch2 = value[startIndex + 2];
                                            if ((ch2 == '-') || (ch2 == '+'))
                                            {
                                                value = value.Insert(startIndex + 2, " ");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces text for the value one less, folding the change into the text where it can. The
        /// numeric checks come first, so "7" gives "6", "0xFF" comes back in decimal as "254", and
        /// "-1" gives "-2" instead of matching the trailing "-1" rule. "n + 1" gives "n", "n - 1"
        /// gives "n - 2", and other text gets " - 1", wrapped in parentheses first when
        /// Globals.IsSignedExpression holds.
        /// </summary>
        internal static string MakeOneSmaller(string number)
        {
            number = number.Trim();
            if (IsIntNumber(number))
            {
                return (GetIntFromNumber(number) - 1).ToString();
            }
            if (IsLongNumber(number))
            {
                return (GetLongFromNumber(number) - 1L).ToString();
            }
            if (StringHelper.EndsWithOrdinal(number, "+ 1") || StringHelper.EndsWithOrdinal(number, "+1"))
            {
                int index = StringHelper.LastIndexOfChar(number, '+');
                // An empty array makes TrimEnd remove trailing white space, so "n + 1" yields "n"
                // and not "n ".
                return number.Substring(0, index).TrimEnd(new char[0]);
            }
            if (StringHelper.EndsWithOrdinal(number, "- 1") || StringHelper.EndsWithOrdinal(number, "-1"))
            {
                int num2 = StringHelper.LastIndexOfChar(number, '-');
                return (number.Substring(0, num2).TrimEnd(new char[0]) + " - 2");
            }
            if (Globals.IsSignedExpression(number))
            {
                return ("(" + number + ") - 1");
            }
            return (number + " - 1");
        }

        /// <summary>
        /// Mirror of MakeOneSmaller: "7" gives "8", "-1" gives "0", "n - 1" gives "n", "n + 1"
        /// gives "n + 2", and other text gets " + 1".
        /// </summary>
        internal static string MakeOneGreater(string number)
        {
            number = number.Trim();
            if (IsIntNumber(number))
            {
                return (GetIntFromNumber(number) + 1).ToString();
            }
            if (IsLongNumber(number))
            {
                return (GetLongFromNumber(number) + 1L).ToString();
            }
            if (StringHelper.EndsWithOrdinal(number, "- 1") || StringHelper.EndsWithOrdinal(number, "-1"))
            {
                int index = StringHelper.LastIndexOfChar(number, '-');
                return number.Substring(0, index).TrimEnd(new char[0]);
            }
            if (StringHelper.EndsWithOrdinal(number, "+ 1") || StringHelper.EndsWithOrdinal(number, "+1"))
            {
                int num2 = StringHelper.LastIndexOfChar(number, '+');
                return (number.Substring(0, num2).TrimEnd(new char[0]) + " + 2");
            }
            if (Globals.IsSignedExpression(number))
            {
                return ("(" + number + ") + 1");
            }
            return (number + " + 1");
        }

        /// <summary>
        /// Picks the hex notation of the target language: &amp;H for VB targets and 0x for every
        /// other target.
        /// </summary>
        internal static bool IsHexLiteral(string number)
        {
            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
            {
                return IsHex(number);
            }
            return IsHexNotationCorrect(number);
        }

        /// <summary>
        /// VB targets use &amp;O, and C# targets give false because C# has no octal literal. Any
        /// other target falls to IsOctalNotationCorrect.
        /// </summary>
        internal static bool IsOctalLiteral(string number)
        {
            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
            {
                return IsOctal(number);
            }
            if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
            {
                return false;
            }
            return IsOctalNotationCorrect(number);
        }

        /// <summary>
        /// Removes at most one type suffix, testing the two-letter forms before the single letters,
        /// so "10UL" loses both letters rather than just L. "10L" and "10I" both give "10". None of
        /// the suffix letters is a hex digit, so a hex body is never shortened.
        /// </summary>
        internal static void EraseLastCharacterSignifyingNumericType(ref string original)
        {
            if (Globals.EndsWithText(original, "LU", true, false))
            {
                original = original.Remove(original.Length - 2);
            }
            else if (Globals.EndsWithText(original, "UL", true, false))
            {
                original = original.Remove(original.Length - 2);
            }
            else if (Globals.EndsWithText(original, "UI", true, false))
            {
                original = original.Remove(original.Length - 2);
            }
            else if (Globals.EndsWithText(original, "US", true, false))
            {
                original = original.Remove(original.Length - 2);
            }
            else if (Globals.EndsWithText(original, "LL", true, false))
            {
                original = original.Remove(original.Length - 2);
            }
            else if (Globals.EndsWithText(original, "L", true, false))
            {
                original = original.Remove(original.Length - 1);
            }
            else if (Globals.EndsWithText(original, "U", true, false))
            {
                original = original.Remove(original.Length - 1);
            }
            else if (Globals.EndsWithText(original, "I", true, false))
            {
                original = original.Remove(original.Length - 1);
            }
        }

        /// <summary>
        /// Characters allowed in a hex body, in both letter cases. It is also used to tell whether
        /// a type letter could be a hex digit.
        /// </summary>
        internal static string CurrentHexNumericValue
        {
            get
            {
                return "0123456789abcdefABCDEF";
            }
        }

        internal static string CurrentOctalNumericValue
        {
            get
            {
                return "01234567";
            }
        }

        /// <summary>
        /// Converts octal digit text to uppercase hex with no prefix: each digit becomes three
        /// bits, leading zero bits are removed, and the bits are left-padded to a multiple of four
        /// and read in groups of four. "777" gives nine bits, padded to "000111111111", which reads
        /// as "1FF". Characters other than 0–7 add no bits, empty input gives "", and all-zero
        /// input gives "0".
        /// </summary>
        internal static string ConvertOctalToHex(string octal)
        {
            if (octal.Length == 0)
            {
                return "";
            }
            string binary = "";
            int i;
            for (i = 0; i < octal.Length; i++)
            {
                switch (octal[i])
                {
                    case '0':
                        binary += "000";
                        break;

                    case '1':
                        binary += "001";
                        break;

                    case '2':
                        binary += "010";
                        break;

                    case '3':
                        binary += "011";
                        break;

                    case '4':
                        binary += "100";
                        break;

                    case '5':
                        binary += "101";
                        break;

                    case '6':
                        binary += "110";
                        break;

                    case '7':
                        binary += "111";
                        break;
                }
            }
            // Stripping leading zero bits keeps leading zeros out of the result: "017" gives
            // "000001111", then "1111", then "F", not "0F".
            binary = binary.TrimStart(new char[] { '0' });
            if (binary.Length == 0)
            {
                return "0";
            }
            // Nine bits leave a remainder of 1, so 4 - 1 = 3 zeros are prepended.
            int remainder = binary.Length % 4;
            if (remainder != 0)
            {
                int appendCount = 4 - remainder;
                binary = Globals.Repeat(appendCount, "0") + binary;
                if ((binary.Length % 4) != 0)
                {
                    return octal;
                }
            }
            string newHex = "";
            for (i = 0; i < binary.Length; i += 4)
            {
                string binaryChunk = binary.Substring(i, 4);
                switch (binaryChunk)
                {
                    case "0000":
                        newHex += "0";
                        break;

                    case "0001":
                        newHex += "1";
                        break;

                    case "0010":
                        newHex += "2";
                        break;

                    case "0011":
                        newHex += "3";
                        break;

                    case "0100":
                        newHex += "4";
                        break;

                    case "0101":
                        newHex += "5";
                        break;

                    case "0110":
                        newHex += "6";
                        break;

                    case "0111":
                        newHex += "7";
                        break;

                    case "1000":
                        newHex += "8";
                        break;

                    case "1001":
                        newHex += "9";
                        break;

                    case "1010":
                        newHex += "A";
                        break;

                    case "1011":
                        newHex += "B";
                        break;

                    case "1100":
                        newHex += "C";
                        break;

                    case "1101":
                        newHex += "D";
                        break;

                    case "1110":
                        newHex += "E";
                        break;

                    case "1111":
                        newHex += "F";
                        break;
                }
            }
            return newHex;
        }

        internal static bool IsOctalDigit(char current)
        {
            // Accepts a digit as judged by char.IsDigit unless it is 8 or 9.
            return (char.IsDigit(current) && (current != '8')) && (current != '9');
        }

        internal static bool IsStartOfSignedNumber(string value, int i)
        {
            // Decides whether the sign at i starts a signed literal rather than acting as a binary
            // operator. The next character must be a digit, and the one before must not be a
            // letter, digit, '.' or '_'. With i at the '-', "x = -5" gives true and "a-5" gives
            // false. value[i - 1] is read, so i must be at least 1.
            if ((((i < (value.Length - 1)) && char.IsDigit(value[i + 1])) && (!Globals.IsLetter(value[i - 1]) && !char.IsDigit(value[i - 1]))) && ((((value[i - 1] != '.') && (value[i - 1] != '_')) && !StringHelper.EndsWithOrdinal(value.Substring(0, i), "e+")) && !StringHelper.EndsWithOrdinal(value.Substring(0, i), "e-")))
            {
                return true;
            }
            return false;
        }

        internal static bool IsHex(string value)
        {
            // Accepts &H text whose body, after one type suffix is erased, holds only hex digits:
            // "&HFFL" becomes "&HFF" and passes, while "&HFG" fails. The erasure works on the
            // parameter copy, so the caller's string is unchanged.
            if ((value.Length > 2) && (value.StartsWith("&h") || value.StartsWith("&H")))
            {
                EraseLastCharacterSignifyingNumericType(ref value);
                if (Globals.ContainsCharNotIn(value.Substring(2), CurrentHexNumericValue))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        internal static bool IsOctal(string value)
        {
            // &O counterpart of IsHex: "&O17" passes and "&O18" fails.
            if ((value.Length > 2) && (value.StartsWith("&o") || value.StartsWith("&O")))
            {
                EraseLastCharacterSignifyingNumericType(ref value);
                if (Globals.ContainsCharNotIn(value.Substring(2), CurrentOctalNumericValue))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        internal static bool IsHexNotationCorrect(string value)
        {
            // 0x counterpart of IsHex: "0x1FU" becomes "0x1F" and passes.
            if ((value.Length > 2) && (value.StartsWith("0x") || value.StartsWith("0X")))
            {
                EraseLastCharacterSignifyingNumericType(ref value);
                if (Globals.ContainsCharNotIn(value.Substring(2), CurrentHexNumericValue))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        internal static bool IsOctalNotationCorrect(string value)
        {
            // Accepts unprefixed text of one to three characters, all 0–7 after one type suffix is
            // erased, except the single "0". "017" and "7" pass, while "0", "08" and "0177" fail.
            if (value.Length <= 0)
            {
                return false;
            }
            EraseLastCharacterSignifyingNumericType(ref value);
            if (value.Length == 0)
            {
                return false;
            }
            if (value == "0")
            {
                return false;
            }
            if (value.Length > 3)
            {
                return false;
            }
            if (Globals.ContainsCharNotIn(value, CurrentOctalNumericValue))
            {
                return false;
            }
            return true;
        }

        internal static bool IsNegativeHexNumber(string value)
        {
            // Needs a valid 0x literal of at least ten characters whose first hex digit is 8 or
            // above. "0x80000000", eight digits with the top bit set, gives true, and "0x7FFFFFFF"
            // gives false.
            return ((IsHexNotationCorrect(value) && (value.Length >= 10)) && Globals.ContainsCharNotIn(value[2].ToString(), "01234567"));
        }

        internal static int CountHexDigitsAfter(string value, int index)
        {
            // index is where a two-character prefix starts, and hex characters are counted from
            // index + 2 to the first non-hex one or the end. "x=0x1Fz" with index 2 gives 2.
            for (int i = index + 2; i < value.Length; i++)
            {
                if (StringHelper.IndexOfChar(CurrentHexNumericValue, value[i]) == -1)
                {
                    return (i - index) - 2;
                }
            }
            return ((value.Length - index) - 2);
        }

        internal static bool IsNegativeHexNumberAt(string value, int i)
        {
            // True when the literal at i has a first digit of 8 or above and, measured by the
            // helper for the target's notation, spans exactly ten characters: a prefix and eight
            // digits with nothing after them. "0x80000000" gives true; "0x800000000" and
            // "0x80000000L" give false.
            if ((i + 2) < value.Length)
            {
                switch (value[i + 2])
                {
                    case '8':
                    case '9':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        {
                            int num;
                            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                            {
                                num = IndexOfLastDigitHexadecimalNumeralOrAmpersand(value.Substring(i));
                            }
                            else
                            {
                                num = IndexOfLastDigitHexadecimalNumeralOrZeroX(value.Substring(i));
                            }
                            if (num == 10)
                            {
                                return true;
                            }
                            break;
                        }
                }
            }
            return false;
        }

        internal static int IndexOfLastDigitHexadecimalNumeralOrZeroX(string value)
        {
            // Returns the index just past a 0x literal, counting any run of letters right after
            // the hex digits, such as a type suffix. Text not starting with 0x gives 0. "0xFFUL+1"
            // gives 6, and "0x80000000" gives 10.
            if (!value.StartsWith("0X") && !value.StartsWith("0x"))
            {
                return 0;
            }
            for (int i = 2; i < value.Length; i++)
            {
                if (StringHelper.IndexOfChar(CurrentHexNumericValue, value[i]) == -1)
                {
                    int num2 = 0;
                    for (int j = i; j < value.Length; j++)
                    {
                        if (!Globals.IsLetter(value[j]))
                        {
                            break;
                        }
                        num2++;
                    }
                    return (i + num2);
                }
            }
            return value.Length;
        }

        internal static int IndexOfLastDigitHexadecimalNumeralOrAmpersand(string value)
        {
            // &H variant that also counts a '&' type character ending the digits as part of the
            // literal: "&HFF&" gives 5 and "&HFFUL" gives 6.
            if (!value.StartsWith("&H") && !value.StartsWith("&h"))
            {
                return 0;
            }
            for (int i = 2; i < value.Length; i++)
            {
                if (StringHelper.IndexOfChar(CurrentHexNumericValue, value[i]) == -1)
                {
                    if (value[i] == '&')
                    {
                        return (i + 1);
                    }
                    int num2 = 0;
                    for (int j = i; j < value.Length; j++)
                    {
                        if (!Globals.IsLetter(value[j]))
                        {
                            break;
                        }
                        num2++;
                    }
                    return (i + num2);
                }
            }
            return value.Length;
        }

        internal static int IndexOfLastDigitOctalNumeralOrAmpersand(string value)
        {
            // Same as the &H variant for &O text with octal digits, so "&O17&" gives 5.
            if (!value.StartsWith("&O") && !value.StartsWith("&o"))
            {
                return 0;
            }
            for (int i = 2; i < value.Length; i++)
            {
                if (StringHelper.IndexOfChar(CurrentOctalNumericValue, value[i]) == -1)
                {
                    if (value[i] == '&')
                    {
                        return (i + 1);
                    }
                    int num2 = 0;
                    for (int j = i; j < value.Length; j++)
                    {
                        if (!Globals.IsLetter(value[j]))
                        {
                            break;
                        }
                        num2++;
                    }
                    return (i + num2);
                }
            }
            return value.Length;
        }

        internal static bool IsHexDigit(char value)
        {
            // A digit as judged by char.IsDigit, or A–F in either case.
            if (char.IsDigit(value))
            {
                return true;
            }
            return IsHexLetter(value);
        }

        internal static bool IsHexLetter(char value)
        {
            char ch = value;
            switch (ch)
            {
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                case 'a':
                case 'b':
                case 'c':
                case 'd':
                case 'e':
                case 'f':
                    return true;
            }
            return false;
        }
    }
}

/*
 * MNum holds one number and changes it in place, as a signed integer, a fraction or a double. For
 * Integer and Flaction values the magnitude sits unsigned in Numerator[0] and Denominator[0], and
 * the sign sits in sign. Decimal values keep a signed double in DecimalValue[0]. The string
 * constructor parses decimal, fraction and integer text. OperateAdd, OperateMul and OperateMod
 * combine this value with an argument: they stay exact while both sides are Integer or Flaction
 * and switch to Decimal once either side is Decimal, and many fraction results pass through
 * Reduce. OperateTri and OperateLog go through GetDouble and store the double back as Integer or
 * Decimal, depending on its printed form.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Mumed
{
    //データ種別
    [Flags]
    public enum NumDef : byte
    {
        /// <summary>
        /// Numerator[0] holds the magnitude; Denominator[0] is 1 wherever the shown code sets this
        /// type.
        /// </summary>
        Integer = 1,
        /// <summary>
        /// Numerator[0] over Denominator[0], both unsigned, with the sign kept in MNum.sign.
        /// </summary>
        Flaction = 2,
        /// <summary>
        /// The value is held as a signed double in DecimalValue[0].
        /// </summary>
        Decimal = 4
    }

    //三角関係種別
    public enum TrigFunction : byte
    {
        /// <summary>
        /// OperateTri maps each member to the System.Math function of the same name, so angles are
        /// in radians.
        /// </summary>
        Sin = 1,
        Cos = 2,
        Tan = 3,
        Asin = 4,
        Acos = 5,
        Atan = 6,
        Sinh = 7,
        Cosh = 8,
        Tanh = 9
    }
	
	//数値オブジェクト
    public class MNum : ICloneable
    {
        /// <summary>
        /// Selects which fields hold the value: Numerator and Denominator for Integer and Flaction,
        /// and DecimalValue for Decimal.
        /// </summary>
        public NumDef type;
        /// <summary>
        /// True for zero or positive. Integer and Flaction magnitudes are unsigned, so this flag is
        /// their only sign. For Decimal, DecimalValue[0] is signed itself, and the operations reset
        /// this flag from it.
        /// </summary>
        public bool sign;
        /// <summary>
        /// Only element 0 is read or written; it holds the integer magnitude or the fraction's
        /// numerator.
        /// </summary>
        public ulong[] Numerator;
        /// <summary>
        /// Only element 0 is used; it holds the fraction's denominator.
        /// </summary>
        public ulong[] Denominator;
        /// <summary>
        /// Signed double, read only while type is Decimal.
        /// </summary>
        public double[] DecimalValue;

        #region コンストラクタ
        /// <summary>
        /// Starts as Integer 0 with sign true; the string constructor keeps these values for text
        /// that matches none of its patterns.
        /// </summary>
        public MNum()
        {
            type = NumDef.Integer;
            Numerator = new ulong[]{0};
            Denominator = new ulong[]{1};
            DecimalValue = new double[]{0.0};
            sign = true;
        }

        public MNum(string str) : this()
        {
            // A leading '-' is read once here, and every branch below uses it.
            Regex arp = new Regex("^-");
            sign = !arp.IsMatch(str);
            //小数点表記の場合
            Regex dp = new Regex("^(-?)(([0-9]+)[.]([0-9]+))$");
            // Regex.Split puts captured groups into its result, so a match yields six parts. For
            // "-1.5" these are "", "-", "1.5", "1", "5", "", and part 2 is the unsigned number.
            string[] ret1 = dp.Split(str);
            if (ret1.Length == 6)
            {
                type = NumDef.Decimal;
                DecimalValue[0] = Math.Abs(double.Parse(ret1[2], CultureInfo.InvariantCulture));
                // Applying sign keeps DecimalValue[0] signed and in step with the flag: "-1.5"
                // gives -1.5 with sign false.
                DecimalValue[0] *= sign ? 1 : -1;
                return;
            }
            //分数表記の場合
            Regex frp = new Regex("^(-?)([0-9]+)/([0-9]+)$");
            // A fraction match splits into five parts; for "-3/6" these are "", "-", "3", "6", "".
            // Digits beyond ulong range make ulong.Parse throw OverflowException.
            string[] ret2 = frp.Split(str);
            if (ret2.Length == 5)
            {
                type = NumDef.Flaction;
                Numerator[0] = ulong.Parse(ret2[2]);
                Denominator[0] = ulong.Parse(ret2[3]);
                if (Denominator[0] == 0)
                {
                    throw new DivideByZeroException();
                }
                // "-3/6" becomes 1/2 with sign false, and "4/2" becomes Integer 2.
                Reduce();
                return;
            }
            //整数の場合
            Regex ip = new Regex("^(-?)([0-9]+)$");
            // An integer match gives four parts: "42" splits into "", "", "42", "". Text matching
            // none of the three patterns splits into one part, so the value stays the default 0,
            // though sign is still false if the text began with '-'.
            string[] ret3 = ip.Split(str);
            if (ret3.Length >= 3)
            {
                type = NumDef.Integer;
                Numerator[0] = ulong.Parse(ret3[2]);
                return;
            }
        }
        #endregion

        #region クローン＆文字列化＆数値取得
        /// <summary>
        /// Copies each array, because the operations write into the arrays in place and would
        /// otherwise change both objects.
        /// </summary>
        public object Clone()
        {
            MNum num = new MNum();
            num.type = type;
            num.sign = sign;
            num.Numerator = (ulong[])Numerator.Clone();
            num.Denominator = (ulong[])Denominator.Clone();
            num.DecimalValue = (double[])DecimalValue.Clone();
            return num;
        }

        /// <summary>
        /// Integer and Flaction print the sign flag before the magnitude. Decimal prints the signed
        /// double as it stands, formatted with the current culture, so its decimal separator may
        /// differ from the '.' the constructor expects.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            switch (type)
            {
                case NumDef.Integer:
                    if (!sign)
                    {
                        sb.Append('-');
                    }
                    sb.Append(Numerator[0]);
                    break;
                case NumDef.Flaction:
                    if (!sign)
                    {
                        sb.Append('-');
                    }
                    sb.Append(Numerator[0]);
                    sb.Append("/");
                    sb.Append(Denominator[0]);
                    break;
                case NumDef.Decimal:
                    sb.Append(DecimalValue[0]);
                    break;
                default:
                    break;
            }
            return sb.ToString();
        }

        public bool isZero()
        {
            // Only an Integer counts, so a Decimal 0.0 is not zero here. Sign is not checked, so
            // an Integer parsed from "-0" also counts.
            return type == NumDef.Integer && Numerator[0] == 0;
        }

        public bool isOne()
        {
           // Integer only and sign-blind, so -1 also returns true.
           return type == NumDef.Integer && Numerator[0] == 1;
        }

        public bool isMinus()
        {
            return !sign;
        }

        public double GetDouble()
        {
            // Integer and Flaction apply sign to the unsigned magnitude, while Decimal is already
            // signed. For example, 3/4 with sign false gives -0.75.
            switch (type)
            {
                case NumDef.Integer:
                    return (double)Numerator[0] * (sign ? 1 : -1);
                case NumDef.Flaction:
                    return (Numerator[0] / (double)Denominator[0]) * (sign ? 1 : -1);
                case NumDef.Decimal:
                    return DecimalValue[0];
                default:
                    return 0.0;
            }
        }
        #endregion

        #region 約分
        //約分
        public void Reduce()
        {
            // Only Flaction values change, and sign is left as it is.
            if (type == NumDef.Flaction)
            {
                // 0/d becomes Integer 0 with denominator 1.
                if (Numerator[0] == 0)
                {
                    Denominator[0] = 1;
                    type = NumDef.Integer;
                    return;
                }

                // Euclid's algorithm leaves the greatest common divisor in a. For 6/4 the pairs
                // run (6,4), (4,2), (2,0), so a is 2 and the result is 3/2.
                ulong a = Numerator[0];
                ulong b = Denominator[0];
                while (b != 0)
                {
                    ulong t = a % b;
                    a = b;
                    b = t;
                }
                Numerator[0] /= a;
                Denominator[0] /= a;
                // For example, 4/2 reduces to 2/1 and becomes Integer 2.
                if (Denominator[0] == 1)
                {
                    type = NumDef.Integer;
                }
            }
        }
        #endregion

        #region 逆数
        //逆数
        public void Inverse()
        {
            // Works in place by swapping Numerator[0] and Denominator[0]; sign is untouched.
            switch (type)
            {
                case NumDef.Integer:
                    // An Integer n is treated as n over its Denominator[0], normally 1. So 4
                    // becomes 1/4, and 1 stays Integer 1.
                    ulong b = Numerator[0];
                    type = b == 1 ? NumDef.Integer : NumDef.Flaction;
                    Numerator[0] = Denominator[0];
                    Denominator[0] = b;
                    break;
                case NumDef.Flaction:
                    ulong a = Numerator[0];
                    Numerator[0] = Denominator[0];
                    Denominator[0] = a;
                    // A numerator of 1 before the swap leaves a denominator of 1, so 1/3 becomes
                    // Integer 3.
                    if (Denominator[0] == 1)
                    {
                        type = NumDef.Integer;
                    }
                    break;
                case NumDef.Decimal:
                    // Decimal 0 gives infinity here rather than an exception.
                    DecimalValue[0] = 1 / DecimalValue[0];
                    break;
            }
            // Checked after the swap for every type, so an Integer or Flaction zero has already
            // been changed when DivideByZeroException is thrown.
            if(Denominator[0] == 0)
            {
                throw new DivideByZeroException();
            }
        }
        #endregion
        #region 加算
        //足し算
        public void OperateAdd(MNum arg)
        {
            // Adds arg into this value and only reads arg. Integer and Flaction sums use
            // sign-magnitude arithmetic on the unsigned fields. A Decimal on either side makes the
            // result Decimal, with sign taken from the double.
            double af = 0;
            switch (type)
            {
                case NumDef.Integer:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            if (sign != arg.sign)
                            {
                                // With unlike signs the magnitudes are subtracted as ulong, and
                                // the wrapped result is read as long, so a negative difference
                                // means arg's magnitude was larger. For 3 + (-5), 3 - 5 reads as
                                // -2, the magnitude becomes 2 and sign flips to false, giving -2.
                                long ret1 = (long)(Numerator[0] - arg.Numerator[0]);
                                Numerator[0] = (ulong)Math.Abs(ret1);
                                if (ret1 < 0)
                                {
                                    sign = !sign;
                                }
                                // Equal magnitudes give 0, which is never negative.
                                sign |= ret1 == 0;
                            }
                            else
                            {
                                // With like signs the magnitudes add; checked throws
                                // OverflowException past ulong range.
                                Numerator[0] = checked(Numerator[0] + arg.Numerator[0]);
                            }
                            break;
                        case NumDef.Flaction:
                            if (sign != arg.sign)
                            {
                                // The Integer is put over arg's denominator. For 1 + (-1/3), 1*3 -
                                // 1 = 2 gives 2/3, positive. For 0 + (-1/3), the difference is -1,
                                // so sign flips and the result is -1/3.
                                long ret2 = (long)(checked(Numerator[0] * arg.Denominator[0]) - arg.Numerator[0]);
                                Numerator[0] = (ulong)Math.Abs(ret2);
                                Denominator[0] = arg.Denominator[0];
                                if (ret2 < 0)
                                {
                                    sign = !sign;
                                }
                            }
                            else
                            {
                                Numerator[0] = checked(Numerator[0] * arg.Denominator[0]);
                                Numerator[0] = checked(Numerator[0] + arg.Numerator[0]);
                                // No Reduce follows. If arg is in lowest terms, n*d plus or minus
                                // a shares no factor with d, so the sum is in lowest terms too.
                                Denominator[0] = arg.Denominator[0];
                            }
                            type = NumDef.Flaction;
                            break;
                        case NumDef.Decimal:
                            // This value becomes a signed double and the sum is stored as Decimal;
                            // -2 + 0.5 gives -1.5 with sign false.
                            af = Numerator[0];
                            af *= sign ? 1 : -1;
                            DecimalValue[0] = af +arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Flaction:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            if (sign != arg.sign)
                            {
                                // arg's integer is scaled to this denominator, which stays
                                // unchanged. For 1/2 + (-1), 1 - 2 reads as -1, so the result is
                                // 1/2 with sign flipped, that is -1/2.
                                long ret3 = (long)(Numerator[0] - checked(arg.Numerator[0] * Denominator[0]));
                                Numerator[0] = (ulong)Math.Abs(ret3);
                                if (ret3 < 0)
                                {
                                    sign = !sign;
                                }
                            }
                            else
                            {
                                Numerator[0] = checked(Numerator[0] + arg.Numerator[0] * Denominator[0]);
                            }
                            break;
                        case NumDef.Flaction:
                            if (sign != arg.sign)
                            {
                                // Cross-multiplied over the product of the denominators. For 1/2 +
                                // (-1/3), 3 - 2 = 1 over 6, positive, giving 1/6.
                                long ret4 = (long)(checked(Numerator[0] * arg.Denominator[0]) - checked(arg.Numerator[0] * Denominator[0]));
                                Numerator[0] = (ulong)Math.Abs(ret4);
                                Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                                if (ret4 < 0)
                                {
                                    sign = !sign;
                                }
                                // Equal magnitudes give 0 with sign true, and Reduce then turns
                                // 0/d into Integer 0.
                                sign |= ret4 == 0;
                            }
                            else
                            {
                                Numerator[0] = checked(Numerator[0] * arg.Denominator[0]);
                                Numerator[0] = checked(Numerator[0] + arg.Numerator[0] * Denominator[0]);
                                Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                            }
                            Reduce();
                            break;
                        case NumDef.Decimal:
                            af = Numerator[0] / (double)Denominator[0];
                            af *= sign ? 1 : -1;
                            DecimalValue[0] = af + arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Decimal:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            // A Decimal stays Decimal: arg becomes a signed double, and sign is
                            // recomputed from the sum.
                            af = arg.Numerator[0];
                            af *= arg.sign ? 1 : -1;
                            DecimalValue[0] += af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Flaction:
                            af = arg.Numerator[0] / (double)arg.Denominator[0];
                            af *= arg.sign ? 1 : -1;
                            DecimalValue[0] += af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Decimal:
                            DecimalValue[0] += arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            break;
                    }
                    break;
            }

        }
        #endregion 加算

        #region 乗算
        //掛け算
        public void OperateMul(MNum arg)
        {
            // Multiplies this value by arg in place and only reads arg. Magnitudes multiply under
            // checked, so a product past ulong range throws OverflowException.
            double af = 0;
            switch (type)
            {
                case NumDef.Integer:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            Numerator[0] = checked(Numerator[0] * arg.Numerator[0]);
                            // Flips sign only when arg is negative: -2 * -3 gives false ^ true =
                            // true, so the result is 6.
                            sign ^= !arg.sign;
                            break;
                        case NumDef.Flaction:
                            type = NumDef.Flaction;
                            Numerator[0] = checked(Numerator[0] * arg.Numerator[0]);
                            // An Integer's Denominator[0] is 1, so the result takes arg's
                            // denominator: 4 * 3/8 gives 12/8, reduced to 3/2.
                            Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                            sign ^= !arg.sign;
                            Reduce();
                            break;
                        case NumDef.Decimal:
                            // Mixed with a Decimal, the result is the signed double product, and
                            // sign is read back from it.
                            af = Numerator[0];
                            af *= sign ? 1 : -1;
                            DecimalValue[0] = af * arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Flaction:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            // The denominator is unchanged: 1/6 * 3 gives 3/6, reduced to 1/2.
                            Numerator[0] = checked(Numerator[0] * arg.Numerator[0]);
                            sign ^= !arg.sign;
                            Reduce();
                            break;
                        case NumDef.Flaction:
                            // For example, 2/3 * 3/4 gives 6/12, reduced to 1/2.
                            Numerator[0] = checked(Numerator[0] * arg.Numerator[0]);
                            Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                            sign ^= !arg.sign;
                            Reduce();
                            break;
                        case NumDef.Decimal:
                            af = Numerator[0] / (double)Denominator[0];
                            af *= sign ? 1 : -1;
                            DecimalValue[0] = af * arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Decimal:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            af = arg.Numerator[0];
                            af *= arg.sign ? 1 : -1;
                            DecimalValue[0] *= af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Flaction:
                            af = arg.Numerator[0] / (double)arg.Denominator[0];
                            af *= arg.sign ? 1 : -1;
                            DecimalValue[0] *= af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Decimal:
                            DecimalValue[0] *= arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            break;
                    }
                    break;

            }
        }
        #endregion 乗算

        #region 剰余算
        //余り算
        public void OperateMod(MNum arg)
        {
            // Replaces this value with the remainder of dividing it by arg. For Integer and
            // Flaction results only magnitudes take part, and this value's sign is kept whatever
            // arg's sign is. Decimal results use the double % operator, whose result takes the
            // sign of the dividend.
            double af = 0;
            switch (type)
            {
                case NumDef.Integer:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            // A zero magnitude in arg makes ulong % throw DivideByZeroException.
                            // For -7 mod 3, 7 % 3 = 1 with sign still false, giving -1.
                            Numerator[0] %= arg.Numerator[0];
                            break;
                        case NumDef.Flaction:
                            type = NumDef.Flaction;
                            // Both sides go over arg's denominator: 3 mod 2/3 treats 3 as 9/3, and
                            // 9 % 2 = 1 gives 1/3.
                            Numerator[0] = checked(Numerator[0] * arg.Denominator[0]);
                            Numerator[0] %= arg.Numerator[0];
                            Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                            Reduce();
                            break;
                        case NumDef.Decimal:
                            af = Numerator[0];
                            af *= sign ? 1 : -1;
                            // Remainder of signed doubles: -7 mod 2.5 gives -2 as a Decimal with
                            // sign false. A zero divisor gives NaN rather than an exception, and
                            // sign then ends false.
                            DecimalValue[0] = af % arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Flaction:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            // arg's numerator is scaled to this denominator without changing arg.
                            // For example, 7/2 mod 3 scales 3 to 6, and 7 % 6 = 1 gives 1/2.
                            Numerator[0] %= checked(arg.Numerator[0] * Denominator[0]);
                            Reduce();
                            break;
                        case NumDef.Flaction:
                            // Both numerators are put over the common denominator; arg itself is
                            // not changed. For example, 7/2 mod 2/3 gives 21 % 4 = 1 over 6, so
                            // 1/6.
                            Numerator[0] = checked(Numerator[0] * arg.Denominator[0]);
                            Numerator[0] %= checked(arg.Numerator[0] * Denominator[0]);
                            Denominator[0] = checked(Denominator[0] * arg.Denominator[0]);
                            Reduce();
                            break;
                        case NumDef.Decimal:
                            af = Numerator[0] / (double)Denominator[0];
                            af *= sign ? 1 : -1;
                            DecimalValue[0] = af % arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            type = NumDef.Decimal;
                            break;
                    }
                    break;
                case NumDef.Decimal:
                    switch (arg.type)
                    {
                        case NumDef.Integer:
                            af = arg.Numerator[0];
                            af *= arg.sign ? 1 : -1;
                            // arg's sign is applied before %, but the remainder takes this value's
                            // sign, so 7.5 mod -2 gives 1.5.
                            DecimalValue[0] %= af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Flaction:
                            af = arg.Numerator[0] / (double)arg.Denominator[0];
                            af *= arg.sign ? 1 : -1;
                            DecimalValue[0] %= af;
                            sign = DecimalValue[0] >= 0;
                            break;
                        case NumDef.Decimal:
                            DecimalValue[0] %= arg.DecimalValue[0];
                            sign = DecimalValue[0] >= 0;
                            break;
                    }
                    break;
            }
        }
        #endregion 剰余算

        #region 三角関数演算
        public void OperateTri(TrigFunction func)
        {
            // Works on the signed double from GetDouble, so an exact value becomes approximate
            // first.
            double db = GetDouble();
            double dc = 0;
            switch (func)
            {
                case TrigFunction.Sin:
                    dc = Math.Sin(db);
                    break;
                case TrigFunction.Cos:
                    dc = Math.Cos(db);
                    break;
                case TrigFunction.Tan:
                    dc = Math.Tan(db);
                    break;
                case TrigFunction.Asin:
                    // Outside [-1, 1], Asin and Acos are not called and dc stays 0, so the value
                    // becomes Integer 0.
                    if (-1 <= db && db <= 1)
                    {
                        dc = Math.Asin(db);
                    }
                    break;
                case TrigFunction.Acos:
                    if (-1 <= db && db <= 1)
                    {
                        dc = Math.Acos(db);
                    }
                    break;
                case TrigFunction.Atan:
                    dc = Math.Atan(db);
                    break;
                case TrigFunction.Sinh:
                    dc = Math.Sinh(db);
                    break;
                case TrigFunction.Cosh:
                    dc = Math.Cosh(db);
                    break;
                case TrigFunction.Tanh:
                    dc = Math.Tanh(db);
                    break;
            }
            // The result type depends on whether the printed double contains a ".": a result
            // printed without it, such as 0, is stored as an Integer holding the absolute value.
            // An infinite or NaN result has no "." and stays a Decimal.
            if (dc.ToString(CultureInfo.InvariantCulture).IndexOf(".") > 0 || double.IsInfinity(dc) || double.IsNaN(dc))
            {
                DecimalValue[0] = dc;
                type = NumDef.Decimal;
            }
            else
            {
                // For example, Cos of Integer 0 gives 1.0, which prints as "1", so the value
                // becomes Integer 1. A negative whole result keeps its magnitude here and its sign
                // in sign below.
                Numerator[0] = (ulong)Math.Abs(dc);
                Denominator[0] = 1;
                type = NumDef.Integer;
            }
            // A NaN result fails this comparison, so sign becomes false.
            sign = dc >= 0;
        }
        #endregion 三角関数演算

        #region 対数演算
        public void OperateLog(double d)
        {
            // Takes the logarithm of this value in base d. For a base above 1, a value of 0 gives
            // -Infinity, and a negative value gives NaN; both are kept as Decimal.
            double da = GetDouble();
            double dc = Math.Log(da, d);
            // Same storing rule as OperateTri: a value of 1 gives 0 in any valid base, stored as
            // Integer 0. Whether a whole-number logarithm becomes an Integer depends on the double
            // printing without a '.'.
            if (dc.ToString(CultureInfo.InvariantCulture).IndexOf(".") > 0 || double.IsInfinity(dc) || double.IsNaN(dc))
            {
                DecimalValue[0] = dc;
                type = NumDef.Decimal;
            }
            else
            {
                Numerator[0] = (ulong)Math.Abs(dc);
                this.Denominator[0] = 1;
                type = NumDef.Integer;
            }
            sign = dc >= 0;
        }

        public void OperateLog()
        {
            // Natural logarithm, using base e.
            OperateLog(Math.E);
        }
        #endregion
    }
}

/*
 * Checks the Lisp-style calculator by evaluating single lines and comparing the printed result.
 * Exact fractions, decimals, complex numbers, nested lists and named functions are covered. One
 * test switches the thread culture, so decimal output is checked where a comma separates the
 * decimals. Another checks that taking a remainder does not change the divisor object.
 */
using System.Globalization;
using Xunit;

namespace Mumed.Tests
{
    public class MCalcTests
    {
        /// <summary>
        /// Remainders take the dividend's sign, and `\` truncates toward zero. Example: (% 7/2 2/3)
        /// puts both over 6 as 21/6 and 4/6, and 21 mod 4 leaves 1/6. Also, (\ -7 2) gives -3, not
        /// -4. An unknown head such as foo is expected to give its first argument.
        /// </summary>
        [Theory]
        [InlineData("(+ 1/2 1/3)", "5/6")]
        [InlineData("(- 1/2 1/3)", "1/6")]
        [InlineData("(* 2/3 3/4)", "1/2")]
        [InlineData("(/ 1/2 1/4)", "2")]
        [InlineData("(\\ -7 2)", "-3")]
        [InlineData("(% 7/2 2/3)", "1/6")]
        [InlineData("(% 7 -3)", "1")]
        [InlineData("(% -7 3)", "-1")]
        [InlineData("(% -7 -3)", "-1")]
        [InlineData("(% 7/2 -3)", "1/2")]
        [InlineData("(+ 1.5 2)", "3.5")]
        [InlineData("(* 1+2i 3-i)", "5+5i")]
        [InlineData("(/ 1+2i 1-i)", "-1/2+3/2i")]
        [InlineData("(* i -i)", "1")]
        [InlineData("(abs 3+4i)", "5")]
        [InlineData("(ln -1)", "3.14159265358979i")]
        [InlineData("(ln 0)", "-Infinity")]
        [InlineData("(sinh 1000)", "Infinity")]
        [InlineData("(log 1000)", "3")]
        [InlineData("(log 8 2)", "3")]
        [InlineData("(sin 0)", "0")]
        [InlineData("(cos 1)", "0.54030230586814")]
        [InlineData("(floor -7/2)", "-4")]
        [InlineData("(floor -2.5)", "-3")]
        [InlineData("(tri 4)", "10")]
        [InlineData("(square 1/2)", "1/4")]
        [InlineData("(cube -2)", "-8")]
        [InlineData("(+ 1 (* 2 (- 5 3)))", "5")]
        [InlineData("(foo 5 6)", "5")]
        public void TheLineGivesItsValue(string line, string value)
        {
            // AnalysisLisp returns an object whose ToString already carries the ";Value : "
            // prefix.
            Assert.Equal(";Value : " + value, MCalc.AnalysisLisp(line).ToString());
        }

        [Fact]
        public void DecimalsKeepTheirValueWhereTheCultureWritesADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // The de-DE culture writes 2.5 as 2,5, but the input line still uses a point.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(";Value : 2,5", MCalc.AnalysisLisp("(+ 2.5 0)").ToString());
                Assert.Equal(";Value : 0,54030230586814", MCalc.AnalysisLisp("(cos 1)").ToString());
                Assert.Equal(";Value : 3", MCalc.AnalysisLisp("(log 1000)").ToString());
                Assert.Equal(";Value : 1,4142135623731", MCalc.AnalysisLisp("(abs 1+i)").ToString());
                Assert.Equal(";Value : 3,14159265358979i", MCalc.AnalysisLisp("(ln -1)").ToString());
            }
            finally
            {
                // Restored in finally so that a failed assertion cannot leave the comma culture
                // set for later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ARemainderOfAFractionLeavesTheDivisorAsItWas()
        {
            // Each dividend is built fresh. Only the divisors are reused and printed afterwards,
            // to show that OperateMod left them unchanged.
            MNum integer = new MNum("3"), fraction = new MNum("2/3");
            new MNum("7/2").OperateMod(integer);
            new MNum("7/2").OperateMod(fraction);
            Assert.Equal("3 2/3", integer + " " + fraction);
        }
    }
}

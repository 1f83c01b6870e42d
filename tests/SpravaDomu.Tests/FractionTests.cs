/*
 * Tests the Fraction type used for shares and votes: parsing text, which inputs throw, arithmetic,
 * conversion of decimal quorums, and the vote and owner-line helpers built on it. Results are
 * compared through ToString, so the expected strings also fix when a result is reduced and when it
 * is not.
 */
using SVJManazer.Data;
using Xunit;

namespace SpravaDomu.Tests
{
    public class FractionTests
    {
        /// <summary>
        /// Spaces around the parts are trimmed, a bare integer gets denominator 1, and the minus
        /// sign stays on the numerator.
        /// </summary>
        [Theory]
        [InlineData("1/40", 1, 40)]
        [InlineData(" 25 / 1000 ", 25, 1000)]
        [InlineData("1", 1, 1)]
        [InlineData("-3/4", -3, 4)]
        public void Text_SeCteJakoZlomek(string text, long citatel, long jmenovatel)
        {
            var zlomek = new Fraction(text);
            Assert.Equal(citatel, zlomek.Numerator);
            Assert.Equal(jmenovatel, zlomek.Denominator);
        }

        /// <summary>
        /// Empty text, null, a zero denominator, words and a decimal comma all throw from the
        /// constructor.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData(null)]
        [InlineData("1/0")]
        [InlineData("jedna")]
        [InlineData("1,5")]
        public void NeplatnyText_VyhodiFractionException(string text)
        {
            Assert.Throws<FractionException>(() => new Fraction(text));
        }

        [Fact]
        public void NeplatnyPodil_SeCteJakoNula()
        {
            // Unlike the constructor, this helper gives zero for unreadable text and also accepts
            // a backslash as the separator.
            Assert.Equal(0, SVJManazer.ObecneStatickeMetody.ParsujStringNaFraction("x").ToDouble());
            Assert.Equal(new Fraction(1, 4), SVJManazer.ObecneStatickeMetody.ParsujStringNaFraction("1\\4"));
        }

        [Fact]
        public void SoucetPodilu_PonechaSpolecnehoJmenovatele()
        {
            // Forty additions of 25/1000 must give 1000/1000 rather than 1/1, so equal
            // denominators stay unreduced; 1/2 + 1/3 still reaches 5/6.
            Fraction soucet = new Fraction("0/1");
            for (int i = 0; i < 40; i++)
            {
                soucet += new Fraction("25/1000");
            }
            Assert.Equal("1000/1000", soucet.ToString());
            Assert.True(soucet == 1);
            Assert.Equal("5/6", (new Fraction("1/2") + new Fraction("1/3")).ToString());
        }

        [Fact]
        public void SoucinAPodil_SeKrati()
        {
            // Products and quotients are reduced: 1/2 times 1/40 is 1/80, and 1/2 divided by 2 is
            // 1/4.
            Fraction podilNaDome = new Fraction("1/2") * new Fraction("1/40");
            Assert.Equal("1/80", podilNaDome.ToString());
            Assert.Equal("1/4", (new Fraction("1/2") / 2).ToString());
            Assert.Equal(1.5, (double)(3.0 * new Fraction("1/2")));
        }

        [Fact]
        public void DeleniNulou_DaNulu()
        {
            // A new Hlasy has nothing cast, so this divides zero by zero, and the expected result
            // is zero, not an exception.
            var hlasy = new Hlasy();
            Assert.Equal(0, (hlasy.Ano / hlasy.VsechnyOdevzdane).ToDouble());
        }

        /// <summary>
        /// 0.6f is not exact in binary, yet the cast must still give 3/5.
        /// </summary>
        [Theory]
        [InlineData(0.5f, "1/2")]
        [InlineData(0.6f, "3/5")]
        [InlineData(0.75, "3/4")]
        [InlineData(1.0, "1/1")]
        public void DesetinneKvorum_DaPresnyZlomek(double kvorum, string ocekavany)
        {
            Assert.Equal(ocekavany, ((Fraction)kvorum).ToString());
        }

        [Fact]
        public void Hlasovani_RozhodujePodilNadKvorem()
        {
            // With 3/5 voting yes, a 0.75 quorum gives Neplatný and 0.5 gives Pro; the same votes
            // are quorate at 0.5 but not at 0.8.
            var hlasy = new Hlasy { Ano = new Fraction("3/5"), Ne = new Fraction("1/5") };
            Assert.Equal(EnumHlas.Neplatný, hlasy.VysledekHlasovani((Fraction)0.75f));
            Assert.Equal(EnumHlas.Pro, hlasy.VysledekHlasovani((Fraction)0.5f));
            Assert.True(hlasy.Usnasenischopni((Fraction)0.5f));
            Assert.False(hlasy.Usnasenischopni((Fraction)0.8f));
        }

        [Fact]
        public void ZlomekVRadkuVlastnika_SeOddeli()
        {
            // A fraction ending the last part is cut off as the share; otherwise the separate text
            // is parsed after trimming, and if neither holds a fraction the share is 1/1.
            string[] casti = Fraction.VyjmiZlomekZPosledniCasti(new[] { "Novák Jan", "Dlouhá 5", "11000 Praha 1 1/2" }, "", out Fraction podil);
            Assert.Equal("1/2", podil.ToString());
            Assert.Equal(new[] { "Novák Jan", "Dlouhá 5", "11000 Praha 1" }, casti);

            casti = Fraction.VyjmiZlomekZPosledniCasti(new[] { "Nováková Eva", "Dlouhá 5" }, "  3/8 ", out podil);
            Assert.Equal("3/8", podil.ToString());
            Assert.Equal(2, casti.Length);

            Fraction.VyjmiZlomekZPosledniCasti(new[] { "Novák Petr", "11000 Praha 1" }, "Dvořák Jan, Dlouhá 1", out podil);
            Assert.Equal("1/1", podil.ToString());
        }
    }
}

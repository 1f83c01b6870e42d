/*
 * Tests two static helpers: the birth number check, which returns the birth date or
 * DateTime.MinValue, and the upgrade of an old enabled-module code string.
 */
using System;
using SVJManazer;
using SVJManazer.Properties;
using Xunit;

namespace SpravaDomu.Tests
{
    public class ObecneStatickeMetodyTests
    {
        /// <summary>
        /// A month of 51 still gives January, 04 becomes 2004 in a ten-digit number, and a
        /// nine-digit number is accepted for 1953.
        /// </summary>
        [Theory]
        [InlineData("8501011233", 1985, 1, 1)]
        [InlineData("8551011238", 1985, 1, 1)]
        [InlineData("0453150016", 2004, 3, 15)]
        [InlineData("8501010090", 1985, 1, 1)]
        [InlineData("530101123", 1953, 1, 1)]
        public void PlatneRodneCislo_VratiDatumNarozeni(string rc, int rok, int mesic, int den)
        {
            Assert.Equal(new DateTime(rok, mesic, den), ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(rc));
        }

        /// <summary>
        /// Rejected: a changed last digit, month 13, a slash, a nine-digit number dated 1954, 30
        /// February, a letter and null.
        /// </summary>
        [Theory]
        [InlineData("8501011234")]
        [InlineData("8513011233")]
        [InlineData("850101/1233")]
        [InlineData("540101123")]
        [InlineData("8502301233")]
        [InlineData("850101123x")]
        [InlineData(null)]
        public void NeplatneRodneCislo_VratiMinValue(string rc)
        {
            Assert.Equal(DateTime.MinValue, ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(rc));
        }

        [Fact]
        public void StaryKodZaklad_PovoliCtyriModuly()
        {
            // The old base code must gain the svj, jednotky and novyzaklad codes and keep the
            // persons code exactly once; a second run changes nothing, and other codes pass
            // through unchanged.
            string moduly = ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(Resources.Kod_modulu_zaklad + Resources.Kod_modulu_osoby);
            Assert.Contains(Resources.Kod_modulu_svj, moduly);
            Assert.Contains(Resources.Kod_modulu_jednotky, moduly);
            Assert.Contains(Resources.Kod_modulu_novyzaklad, moduly);
            Assert.Equal(moduly.Length - Resources.Kod_modulu_osoby.Length, moduly.Replace(Resources.Kod_modulu_osoby, "").Length);
            Assert.Equal(moduly, ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(moduly));
            Assert.Equal(Resources.Kod_modulu_revize, ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(Resources.Kod_modulu_revize));
        }
    }
}

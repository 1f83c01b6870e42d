/*
 * Checks the KNPomocneMetody text helpers that take apart a comma-split KN ownership line: cutting
 * off a company name, reading surnames and given names, dropping leading parts before the address,
 * and stripping header lines from copied text. Each case splits the line with Casti, runs one
 * helper and joins the remaining parts with ", ", so the expected rest can be written as one
 * string.
 */
using System;
using SVJManazer.ExterniKontroly;
using Xunit;

namespace SpravaDomu.Tests
{
    public class KNPomocneMetodyTests
    {
        // A KN ownership line is split into parts as KN.NactiOsobyJednotkyZHtml does it.
        private static string[] Casti(string radek) => radek.Split(new[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries);

        // The text rules read no page.
        private readonly KNPomocneMetody _pomocneMetody = new KNPomocneMetody(() => null);

        /// <summary>
        /// A company name may itself contain commas, so parts such as a legal form or "v likvidaci"
        /// stay with the name and the rest starts at the street part. The last case shows that a
        /// name with no legal form is also taken as a company.
        /// </summary>
        [Theory]
        [InlineData("Alfa s.r.o., Dlouhá 5, 11000 Praha 1", "Alfa s.r.o.", "Dlouhá 5, 11000 Praha 1")]
        [InlineData("Beta, spol. s r.o., v likvidaci, Krátká 3, 60200 Brno", "Beta, spol. s r.o., v likvidaci", "Krátká 3, 60200 Brno")]
        [InlineData("Gama, a.s., Nádražní 10, 70200 Ostrava", "Gama, a.s.", "Nádražní 10, 70200 Ostrava")]
        [InlineData("Hlavní město Praha, Mariánské náměstí 2/2, Staré Město, 11000 Praha 1", "Hlavní město Praha", "Mariánské náměstí 2/2, Staré Město, 11000 Praha 1")]
        public void Firma_SeVyjmeIsPravniFormouZaCarkou(string radek, string ocekavanaFirma, string ocekavanyZbytek)
        {
            string[] zbytek = _pomocneMetody.VyjmiFirmu(Casti(radek), out string firma);
            Assert.Equal(ocekavanaFirma, firma);
            Assert.Equal(ocekavanyZbytek, string.Join(", ", zbytek));
        }

        /// <summary>
        /// Person lines, even one whose second part is a title, must give an empty company and
        /// return all parts unchanged.
        /// </summary>
        [Theory]
        [InlineData("Novák Jan, Dlouhá 5, Staré Město, 11000 Praha 1")]
        [InlineData("Krajíček Petr, Obecní 4, 12000 Praha 2")]
        [InlineData("Nováková Eva, Ph.D., Dlouhá 5, 11000 Praha 1")]
        public void Osoba_NeniFirma(string radek)
        {
            string[] zbytek = _pomocneMetody.VyjmiFirmu(Casti(radek), out string firma);
            Assert.Equal("", firma);
            Assert.Equal(Casti(radek), zbytek);
        }

        /// <summary>
        /// Two owners joined by "a" give matching arrays of surnames and given names, a leading
        /// title such as Ing. is dropped, and several given names stay together.
        /// </summary>
        [Theory]
        [InlineData("Novák Jan, Dlouhá 5, 11000 Praha 1", "Novák", "Jan", "Dlouhá 5, 11000 Praha 1")]
        [InlineData("Novák Petr a Nováková Eva, Krátká 1, 12000 Praha 2", "Novák|Nováková", "Petr|Eva", "Krátká 1, 12000 Praha 2")]
        [InlineData("Ing. Dvořák Karel Josef, Polní 7, 25001 Brandýs nad Labem", "Dvořák", "Karel Josef", "Polní 7, 25001 Brandýs nad Labem")]
        public void PrijmeniAJmena_SeVyjmouZPrvniCasti(string radek, string ocekavanaPrijmeni, string ocekavanaJmena, string ocekavanyZbytek)
        {
            string[] zbytek = _pomocneMetody.VyjmiPrijmeniJmenaOsob(Casti(radek), out string[] prijmeni, out string[] jmena);
            Assert.Equal(ocekavanaPrijmeni.Split('|'), prijmeni);
            Assert.Equal(ocekavanaJmena.Split('|'), jmena);
            Assert.Equal(ocekavanyZbytek, string.Join(", ", zbytek));
        }

        /// <summary>
        /// Leading parts without a digit, such as titles, are dropped up to the first part that has
        /// one; a line already starting with a number is kept whole.
        /// </summary>
        [Theory]
        [InlineData("Ph.D., Dlouhá 5, 11000 Praha 1", "Dlouhá 5, 11000 Praha 1")]
        [InlineData("MBA, CSc., č.p. 12, 25001 Lhota", "č.p. 12, 25001 Lhota")]
        [InlineData("Dlouhá 5, Staré Město, 11000 Praha 1", "Dlouhá 5, Staré Město, 11000 Praha 1")]
        public void Adresa_ZacinaPrvniCastiSCislem(string casti, string ocekavanaAdresa)
        {
            Assert.Equal(ocekavanaAdresa, string.Join(", ", _pomocneMetody.VyjmiPrvniCastiPokudNeobsahujiCislo(Casti(casti))));
        }

        /// <summary>
        /// Both \r\n and \n end a line, removing the only line leaves an empty string, and a count
        /// of zero returns the text unchanged.
        /// </summary>
        [Theory]
        [InlineData("Typ\tOprávnění\r\nZástavní právo smluvní\tBanka a.s.\r\nPředkupní právo\tNovák Jan", 1, "Zástavní právo smluvní\tBanka a.s.\r\nPředkupní právo\tNovák Jan")]
        [InlineData("Typ\nZástavní právo smluvní\nPředkupní právo", 2, "Předkupní právo")]
        [InlineData("Typ předmětu řízení", 1, "")]
        [InlineData("Typ\r\nZástavní právo smluvní", 0, "Typ\r\nZástavní právo smluvní")]
        public void PrvniRadky_SeOdstrani(string text, int pocet, string ocekavanyText)
        {
            Assert.Equal(ocekavanyText, _pomocneMetody.OdstranPrvnichNRadku(text, pocet));
        }
    }
}

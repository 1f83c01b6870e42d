using System;
using System.IO;
using System.Linq;
using SVJManazer.Data;
using Xunit;

namespace SpravaDomu.Tests
{
    /// <summary>
    /// Registration and login through the users file that XmlRepository writes, in a fresh
    /// working directory (the program's files are relative to it).
    /// </summary>
    [Collection("PracovniSlozka")]
    public class UzivateleTests : IDisposable
    {
        private readonly string _puvodniSlozka = Directory.GetCurrentDirectory();
        private readonly string _slozka = Path.Combine(Path.GetTempPath(), "SpravaDomuTest" + Guid.NewGuid().ToString("N"));

        public UzivateleTests()
        {
            Directory.CreateDirectory(_slozka);
            Directory.SetCurrentDirectory(_slozka);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_puvodniSlozka);
            Directory.Delete(_slozka, true);
        }

        /// <summary>
        /// Registration and login as Prihlaseni runs them, short of Uzivatele.UlozUzivatele and
        /// NajdiAOverUzivatele themselves: those hold WPF message boxes, which Mono cannot compile
        /// without WPF, so their steps (duplicate check, add and save, password check) are taken
        /// one by one.
        /// </summary>
        [Fact]
        public void RegistrovanyUzivatelSeZeSouboruPrihlasi()
        {
            var repozitar = new XmlRepository();
            Assert.Null(repozitar.NactiXmlUzivatele());

            Databaze.Uzivatele = new Uzivatele();
            var uzivatel = new Uzivatel { Login = "spravce" };
            uzivatel.NastavHeslo("tajne heslo");
            uzivatel.PridejPravo(Uzivatel.PRAVO_MENIT_NASTAVENI);
            Assert.False(Databaze.Uzivatele.ExistujeStejny(uzivatel.Login));
            Databaze.Uzivatele.VsichniUzivatele.Add(uzivatel);
            Databaze.UlozDataDoUzivatele();

            Uzivatele nactene = repozitar.NactiXmlUzivatele();
            Assert.True(nactene.ExistujeStejny("SPRAVCE"));
            Uzivatel prihlaseny = nactene.VsichniUzivatele.Single(u => u.Login == "spravce");
            Assert.True(prihlaseny.PorovnejHeslo("tajne heslo"));
            Assert.False(prihlaseny.PorovnejHeslo("jine heslo"));
            Assert.True(prihlaseny.MaPravo(Uzivatel.PRAVO_MENIT_NASTAVENI));
            Assert.False(prihlaseny.MaPravo(Uzivatel.PRAVO_CIST_SOUKROME_UDAJE));
        }

        [Fact]
        public void ZapisUzivatelu_PonechaPredchoziSouborJakoZalohu()
        {
            var repozitar = new XmlRepository();
            var uzivatele = new Uzivatele();
            uzivatele.VsichniUzivatele.Add(new Uzivatel { Login = "prvni" });
            repozitar.ZapisXmlUzivatele(uzivatele);
            uzivatele.VsichniUzivatele.Add(new Uzivatel { Login = "druhy" });
            repozitar.ZapisXmlUzivatele(uzivatele);

            string soubor = SVJManazer.Properties.Adresy.CestaKSouboruUzivatele;
            string zaloha = SVJManazer.ObecneStatickeMetody.VratBackupSouborPokudExistuje(soubor);
            Assert.NotEqual(string.Empty, zaloha);
            Assert.Contains("prvni", File.ReadAllText(zaloha));
            Assert.DoesNotContain("druhy", File.ReadAllText(zaloha));
            Assert.Equal(2, repozitar.NactiXmlUzivatele().VsichniUzivatele.Count);
        }
    }
}

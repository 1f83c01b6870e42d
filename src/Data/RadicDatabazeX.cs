namespace SVJManazer.Data
{
    /// <summary>
    /// Radič databáze
    /// Zajišťuje načtení dat z databáze a připojení na databázi.
    /// Funkcionalitu doplňět zde aby se hlavní okno zabývalo pouze funkcionalitou programu.
    /// </summary>
    public static class RadicDatabazeX

    {
        private static readonly XmlRepository Repository;

        static RadicDatabazeX()
        {
            Repository = new XmlRepository();
        }

        /// <summary>
        /// Načíst data z databáze
        /// </summary>
        public static void NactiDataZDatabaze()
        {
            // A missing codebook file is replaced by the default codebooks, which are written back
            // at once so the next start loads them from the file.
            var ciselnik = Repository.NactiXmlCiselniku();
            if (ciselnik == null)
            {
                Databaze.Ciselniky = new Ciselniky();
                Databaze.Ciselniky.NadefinujZakladniCiselniky();

                Repository.ZapisXmlCiselniky(Databaze.Ciselniky);
            }
            else
            {
                Databaze.Ciselniky = ciselnik;
            }


            #region Uzivatele

            var uzivatele = Repository.NactiXmlUzivatele();
            // A missing user file starts with an empty user set and is not written until
            // UlozDataDoUzivatele is called.
            if (uzivatele == null)
            {
                Databaze.Uzivatele = new Uzivatele();
            }
            else
            {
                Databaze.Uzivatele = uzivatele;
            }
            #endregion
        }

        public static void ZaktualizujDataZDatabaze(string nazev = "")
        {
        }

        public static void UlozDataDoDatabaze()
        {
        }

        /// <summary>
        /// Uložit databázi uživatelů
        /// </summary>
        public static void UlozDataDoUzivatele()
        {
            Repository.ZapisXmlUzivatele(Databaze.Uzivatele);
        }

        public static void ZazalohujDatabazi()
        {
        }
    }
}

using System.Xml.Serialization;

using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit;
using System.Windows;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace SVJManazer.Data
{
    /// <summary>
    /// Třída představující SVJ dům v evidenci
    /// </summary>
    public class Dum : ObecnyObjekt
    {
        /// <summary>
        /// Every collection and Pokladna is created here, so a new building, or one read from XML
        /// without those elements, starts with empty lists instead of null.
        /// </summary>
        public Dum() : base()
        {
            Jednotky = new List<Jednotka>();
            Rizeni = new List<Rizeni>();
            Vchody = new List<Vchod>();
            Patra = new List<Patro>();
            Pokladna = new Pokladna();
            Revize = new List<Revize>();
            Ukoly = new List<Ukol>();
            Majetek = new List<Majetek>();
        }

        /// <summary>
        /// Seznam jednotek v SVJ, které patří do tohoto SVJ
        /// </summary>
        public List<Jednotka> Jednotky { get; set; }
        /// <summary>
        /// Seznam rozhodnutí a výročních schůzí SVJ.
        /// </summary>
        public List<Rizeni> Rizeni { get; set; }
        /// <summary>
        /// Seznam proběhnuších revizí a kontrol.
        /// </summary>
        public List<Revize> Revize { get; set; }
        /// <summary>
        /// Seznam majetků a zařízení ve společných částech SVJ.
        /// </summary>
        public List<Majetek> Majetek { get; set; }
        /// <summary>
        /// Seznam plánů na rozvoj SVJ a plánovaných revizí nebo údržby, které zatím nejsou aktivní.
        /// </summary>
        public List<Ukol> Ukoly { get; set; }
        /// <summary>
        /// Seznam vchodů domu.
        /// </summary>
        public List<Vchod> Vchody { get; set; }
        /// <summary>
        /// Seznam pater domu.
        /// </summary>
        public List<Patro> Patra { get; set; }

        /// <summary>
        /// List vlastnictví
        /// </summary>
        public string ListVlastnictvi { get; set; }
        /// <summary>
        /// Parcela
        /// </summary>
        public string Parcela { get; set; }
        /// <summary>
        /// Zastavěná plocha
        /// </summary>
        public double ZastavenaPlocha { get; set; }
        /// <summary>
        /// Celkový počet podílů 100%
        /// </summary>
        public int CelekPodilu { get; set; }
        /// <summary>
        /// Datum dokončení SVJ stavby.
        /// </summary>
        public DateTime DatumDokonceni { get; set; }
        /// <summary>
        /// Adresa domu.
        /// </summary>
        public string Adresa { get; set; }
        /// <summary>
        /// Cesta k obrázku domu
        /// </summary>
        public string CestaKObrazku { get; set; }
        /// <summary>
        /// Licenční klíč
        /// </summary>
        public string LicencniKlic { get; set; }
        /// <summary>
        /// Název SVJ
        /// </summary>
        public string NazevSVJ { get; set; }
        /// <summary>
        /// IČO SVJ
        /// </summary>
        public string IcoSVJ { get; set; }
        /// <summary>
        /// Účet SVJ
        /// </summary>
        public string CUSVJ { get; set; }
        /// <summary>
        /// Sídlo SVJ.
        /// </summary>
        public string SidloSJV { get; set; }
        /// <summary>
        /// Identif. údaje, jméno a příjmení předsedy SVJ
        /// </summary>
        public string PredsedaSVJ { get; set; }
        /// <summary>
        /// Identif. údaje, jméno a příjmení členů výboru kromě předsedy SVJ
        /// </summary>
        public string VyborSVJ { get; set; }
        /// <summary>
        /// Nepovinné: Správce domu
        /// </summary>
        public string Spravce { get; set; }

        /// <summary>
        /// Platnost aktuální licence.
        /// </summary>
        public DateTime PlatnostLicenceDo { get; set; }
        /// <summary>
        /// Kódy modulů povolených licencí.
        /// </summary>
        public string PovoleneModuly { get; set; }
        /// <summary>
        /// Poslední kontrola SVJ na Katastru.
        /// </summary>
        public DateTime DatumPosledniKontrolyKN { get; set; }
        /// <summary>
        /// Poslední kontrola v insolvenčním rejstříku.
        /// </summary>
        public DateTime DatumPosledniKontrolyIR { get; set; }
        /// <summary>
        /// URL odkaz na výpis z Rejstříku SVJ.
        /// </summary>
        public string UrlVypisZRejstrikuSvj { get; set; }
        /// <summary>
        /// URL odkaz na Sbírku listin
        /// </summary>
        public string UrlSbirkaListin { get; set; }
        /// <summary>
        /// URL odkaz na výpis z KN ohledně detailu objektu.
        /// </summary>
        public string UrlDetailObjektuKN { get; set; }
        /// <summary>
        /// URL odkaz na výpis z KN ohledně vlastnictví.
        /// </summary>
        public string UrlVlastnictviKN { get; set; }
        /// <summary>
        /// URL odkaz na mapu v KN.
        /// </summary>
        public string UrlMapaKN { get; set; }
        /// <summary>
        /// Ulice nemovitosti pro vyhledavac
        /// </summary>
        public string UliceVKN { get; set; }
        /// <summary>
        /// Město nemovitosti pro vyhledavac
        /// </summary>
        public string MestoVKN { get; set; }
        /// <summary>
        /// Část města nemovitosti pro vyhledavac
        /// </summary>
        public string CastMestaVKN { get; set; }
        /// <summary>
        /// Typ stavby nemovitosti pro vyhledavac (rodinny, bytovy)
        /// </summary>
        public string TypStavbyVKN { get; set; }
        /// <summary>
        /// Číslo domu nemovitosti pro vyhledavac
        /// </summary>
        public string CisloDomuVKN { get; set; }
        /// <summary>
        /// Informace o účtu a příjmech/výdajích SVJ.
        /// </summary>
        public Pokladna Pokladna { get; set; }
        /// <summary>
        /// True pokud jsou data zdrojena z katastru nemovitostí.
        /// </summary>
        public bool JeNactenZKN { get; set; }
        /// <summary>
        /// Podlahová plocha
        /// </summary>
        public double PodlahovaPlocha { get; set; }


        /// <summary>
        /// Pouze k zobrazení
        /// </summary>
        [XmlIgnore]
        public string VchodyString
        {
            get
            {
                // Each entrance is shown through its own ToString, joined by commas.
                if (Vchody != null)
                    return string.Join(", ", Vchody);
                else
                    return string.Empty;
            }
        }


        /// <summary>
        /// Pouze k zobrazení
        /// </summary>
        [XmlIgnore]
        public string PatraString
        {
            get
            {
                if (Patra != null)
                    return string.Join(", ", Patra);
                else
                    return string.Empty;
            }
        }


        /// <summary>
        /// Pouze k zobrazení
        /// </summary>
        [XmlIgnore]
        public string PovoleneModulyString
        {
            get
            {
                return VratPovoleneModulyString(PovoleneModuly);
            }
        }

        /// <summary>
        /// Možnost zjistit počet dní do vypršení licence.
        /// </summary>
        [XmlIgnore]
        public int LicenceVyprsiZa
        {
            // Counts whole days from today, and the value is negative once the licence has
            // expired. Example: valid until the 10th and today is the 3rd gives 7.
            get { return (PlatnostLicenceDo - DateTime.Today).Days; }
        }
        /// <summary>
        /// Náhledový sloupec, aby hlavní stránka věděla, zda vyskakovat okno oznamující 
        /// končící licenci
        /// </summary>
        [XmlIgnore]
        public bool UpozornitNaVyprseniLicence
        {
            get
            {
                // Also true after expiry, because the difference is then negative. Example: 30
                // days left gives true, 31 days gives false.
                if ((PlatnostLicenceDo - DateTime.Today) < TimeSpan.FromDays(31))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Vrátí všechny jednotky daného SVJ domu. 
        /// </summary>
        /// <returns></returns>
        public List<Jednotka> VratJednotky()
        {
            return Jednotky;
        }

        /// <summary>
        /// Vrátí jednotku daného SVJ domu podle ID. 
        /// </summary>
        /// <returns></returns>
        public Jednotka VratJednotku(Guid id)
        {
            return FiltryJednotek.VyfiltrujPodleId(Jednotky, id);
        }

        /// <summary>
        /// Uloží jednotku
        /// </summary>
        /// <param name="jednotka"></param>
        public void UlozJednotku(Jednotka jednotka)
        {
            // A known id copies the new values onto the stored unit, so references to it stay the
            // same. A new id is checked with Equals, and the user chooses whether to merge or keep
            // the units separate.
            Jednotka puvodniJednotka = VratJednotku(jednotka.Id);

            if (puvodniJednotka != null)
            {
                FiltryJednotek.CopyFrom(puvodniJednotka, jednotka);
            }
            else
            {
                Jednotka duplicita = Jednotky.Where(j => j.Equals(jednotka)).FirstOrDefault();
                if (duplicita != null)
                {
                    Style yesButtonStyle = new Style();
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.YesButtonContentProperty, " A) Sloučit do jedné "));
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.NoButtonContentProperty, " B) Ponechat odděleně "));

                    string textReseni = VytvorTextUpozornujiciNaJizExistujiciJednotku(jednotka, duplicita);

                    var vysledek = MessageBox.Show(string.Format(textReseni),
                        "Nalezena podobná jednotka", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, yesButtonStyle);


                    if (vysledek == MessageBoxResult.Yes)
                    {
                        FiltryJednotek.CopyFrom(duplicita, jednotka);
                    }
                    else
                    {
                        Jednotky.Add(jednotka);
                    }
                }
                else
                {
                    Jednotky.Add(jednotka);
                }
            }
        }

        private string VytvorTextUpozornujiciNaJizExistujiciJednotku(Jednotka novaJednotka, Jednotka existujiciPodobna)
        {
            return "Pozor, již existuje podobná jednotka!" + System.Environment.NewLine + System.Environment.NewLine +
                existujiciPodobna.ToString() + System.Environment.NewLine + System.Environment.NewLine +
                "Vyberte jednu z možností:" + System.Environment.NewLine +
                "A) Sloučit existující podobnou jednotku s nově vytvářenou jednotkou do jedné." + System.Environment.NewLine +
                "B) Ponechat existující podobnou jednotku a uložit nově vytvářenou jednotkou samostatně. (Pokud si nejste jistí, je druhá možnost bezpečnější.)";
        }

        /// <summary>
        /// Smaže jednotku
        /// </summary>
        /// <param name="idJednotky">ID jednotky</param>
        public void SmazJednotku(Guid idJednotky)
        {
            // Links of the unit are removed from the shared link list before the unit, so no link
            // is left pointing at a deleted unit.
            var vazbyJednotky = FiltryVazeb.VyfiltrujPodleIdJednotky(Databaze.VratVazby(), idJednotky);
            Databaze.VratVazby().RemoveAll(v => vazbyJednotky.Contains(v));

            Jednotky.RemoveAll(j => j.Id == idJednotky);
        }

        /// <summary>
        /// Uloží určité řízení rozhodovací jednotky osob.
        /// </summary>
        /// <param name="rizeni"></param>
        public void UlozRizeni(Rizeni rizeni)
        {
            // Proceedings are matched by name, not by id. Saving one under an existing name
            // overwrites that entry, and only a newly added one gets Nove set to true.
            Rizeni puvodni = FiltryRizeni.VyfiltrujPodleNazvu(Rizeni, rizeni.Nazev);
            if (puvodni == null)
            {
                rizeni.Nove = true;
                Rizeni.Add(rizeni);
            }
            else
            {
                FiltryRizeni.CopyFrom(puvodni, rizeni);
            }
        }

        /// <summary>
        /// Smaže určité řízení rozhodovací jednotky osob.
        /// </summary>
        /// <param name="idRizeni">ID Řízení</param>
        public void SmazRizeni(Guid idRizeni)
        {
            Rizeni.RemoveAll(j => j.Id == idRizeni);
        }


        /// <summary>
        /// Uloží konkrétní revizi objektů SVJ domu.
        /// </summary>
        /// <param name="revize"></param>
        public void UlozRevize(Revize revize)
        {
            // Inspections are matched by id.
            Revize puvodni = FiltryRevizi.VyfiltrujPodleId(Revize, revize.Id);
            if (puvodni == null)
            {
                Revize.Add(revize);
            }
            else
            {
                FiltryRevizi.CopyFrom(puvodni, revize);
            }
        }

        public void SmazRevize(Guid idRevize)
        {
            Revize.RemoveAll(j => j.Id == idRevize);
        }


        public void UlozUkol(Ukol ukol)
        {
            // Tasks are matched by name, like proceedings, so two tasks with the same name cannot
            // coexist.
            Ukol puvodni = FiltryUkolu.VyfiltrujPodleNazvu(Ukoly, ukol.Nazev);
            if (puvodni == null)
            {
                Ukoly.Add(ukol);
            }
            else
            {
                FiltryUkolu.CopyFrom(puvodni, ukol);
            }
        }

        public void SmazUkol(Guid idUkolu)
        {
            Ukoly.RemoveAll(j => j.Id == idUkolu);
        }

        /// <summary>
        /// Vrátí veškerý majetek tohoto SVJ domu. 
        /// </summary>
        /// <returns></returns>
        public List<Majetek> VratMajetekVybranehoDomu()
        {
            return Majetek;
        }

        public Majetek VratMajetek(Guid id)
        {
            return FiltryMajetku.VyfiltrujPodleId(Majetek, id);
        }

        /// <summary>
        /// Uloží určitý majetek.
        /// </summary>
        /// <param name="majetek"></param>
        public void UlozMajetek(Majetek majetek)
        {
            // Assets are matched by id.
            Majetek puvodni = FiltryMajetku.VyfiltrujPodleId(Majetek, majetek.Id);
            if (puvodni == null)
            {
                Majetek.Add(majetek);
            }
            else
            {
                FiltryMajetku.CopyFrom(puvodni, majetek);
            }
        }

        /// <summary>
        /// Smaže určitý majetek.
        /// </summary>
        /// <param name="idMajetek">ID majetku</param>
        public void SmazMajetek(Guid idMajetek)
        {
            Majetek.RemoveAll(j => j.Id == idMajetek);
        }

        public void UpravPatra(List<string> strPatra)
        {
            // Names are assigned by position, so the existing Patro objects keep their identity.
            // Example: with 3 floors, a list of 2 renames the first two and removes the third,
            // while a list of 4 renames three and appends a fourth. An empty list removes all
            // floors.
            for (int i = 0; i < strPatra.Count; i++)
            {
                if (Patra.Count > i)
                {
                    Patra[i].Nazev = strPatra[i];
                }
                else
                {
                    Patra.Add(new Patro { Nazev = strPatra[i] });
                }
            }

            if (strPatra.Count < Patra.Count)
            {
                Patra.RemoveRange(strPatra.Count, Patra.Count - strPatra.Count);
            }
        }

        public void UpravVchody(List<string> strVchody)
        {
            // The same positional rule applies to entrances: rename in place, append extras, trim
            // from the end.
            for (int i = 0; i < strVchody.Count; i++)
            {
                if (Vchody.Count > i)
                {
                    Vchody[i].Nazev = strVchody[i];
                }
                else
                {
                    Vchody.Add(new Vchod { Nazev = strVchody[i] });
                }
            }

            if (strVchody.Count < Vchody.Count)
            {
                Vchody.RemoveRange(strVchody.Count, Vchody.Count - strVchody.Count);
            }
        }

        /// <summary>
        /// The decrypted key is split on '#'. Field 0 is the IČO, 1 the SVJ name, 8 the expiry date
        /// in d.M.yyyy with spaces removed, and 9 the module codes, normalised as on activation.
        /// All of these must equal the stored properties, and the date must not be before today. An empty decryption gives
        /// false.
        /// </summary>
        public bool MaPlatnouLicenci()
        {
            string decrypted = EncryptorDecryptor.Decrypt(LicencniKlic);
            if (string.IsNullOrEmpty(decrypted))
            {
                return false;
            }

            string[] parts = decrypted.Split(new char[] { '#' });
            if (parts.Count() < 4)
            {
                return false;
            }
            // A date that does not parse, or a key with too few fields for index 8 or 9, ends in
            // this catch. It shows an error and returns false.
            try
            {
                string nazevSvj = parts[1];
                string ico = parts[0];
                DateTime datumPlatnosti = DateTime.ParseExact(parts[8].Replace(" ",""), "d.M.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                string povoleneModuly = parts[9];
                if (nazevSvj != NazevSVJ || ico != IcoSVJ || PlatnostLicenceDo != datumPlatnosti || PovoleneModuly != ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(povoleneModuly) || datumPlatnosti < DateTime.Today)
                {
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                // The message shows the raw key and field 8 when it exists, so the failing date
                // text can be seen.
                System.Windows.MessageBox.Show("Neznámá chyba při načítání licenčního klíče.\r\n" + this.LicencniKlic + "\r\n" + ex.Message + "\r\n" + (parts.Length > 8 ? parts[8] : string.Empty), "Chyba licenčního klíče", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public bool JeModulPovoleny(string kodModulu)
        {
            // Old module flags are first normalised, then the code is tested as a substring of the
            // result.
            return ObecneStatickeMetody.OpravStaryPriznakPovolenehoModuluZaklad(PovoleneModuly).Contains(kodModulu);
        }

        /// <summary>
        /// The argument must not be null. Each code is tested as a substring, and the names are
        /// joined with ", " in this fixed order, not in the order of the stored string. An empty
        /// string gives an empty result.
        /// </summary>
        public string VratPovoleneModulyString(string povoleneModuly)
        {
            string povolenePrehled = string.Empty;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_zaklad))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_zaklad;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_revize))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_revize;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_zavady))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_zavady;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_pokladna))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_pokladna;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_shromazdeni))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_shromazdeni;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_kontrola_kn))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_kontrola_kn;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_sluzby))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_sluzby;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_majetek))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_majetek;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_mapky_pater))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_mapky_pater;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_integrace_ir))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_integrace_ir;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_soudy))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_soudy;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_tisk))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_tisk;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_svj))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_svj;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_jednotky))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_jednotky;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_osoby))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_osoby;
            if (povoleneModuly.Contains(Properties.Resources.Kod_modulu_novyzaklad))
                povolenePrehled = povolenePrehled + (string.IsNullOrEmpty(povolenePrehled) ? "" : ", ") + Properties.Resources.Nazev_modulu_novyzaklad;
            return povolenePrehled;
        }

        /// <summary>
        /// Vrací název domu.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Nazev;
        }

    }
}

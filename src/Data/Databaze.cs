/*
 * Holds the application's data in static state and is the one place where it is loaded, saved and
 * edited. NactiDataZDatabaze must run first: it loads the code lists, the users and the main data
 * through the XML repository. Until then, Data is null and every member that reads it throws. The
 * settings properties read and write the loaded data directly. Houses, persons, services and links
 * are edited in place in the loaded lists and are only persisted by a later UlozDataDoDatabaze.
 * The selected house is kept as an id and looked up again on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit;
using SVJManazer.Data.Hlasovani;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace SVJManazer.Data
{
    /// <summary>
    /// Hromadná třída obsahující všechna jednotlivá data z aplikace "SVJ Manažer".
    /// </summary>
    public static class Databaze
    {
        #region Třídní proměnné a metody pro zprostředkování dat

        /// <summary>
        /// One repository instance serves every load, save and backup call below.
        /// </summary>
        [XmlIgnore]
        static readonly XmlRepository Repository = new XmlRepository();

        /// <summary>
        /// Only the id is kept, so VybranyDum returns null if a reload or deletion leaves no house
        /// with this id.
        /// </summary>
        static Guid IdVybranehoDomu;

        /// <summary>
        /// Private so callers reach it only through the pass-through properties and the methods
        /// here. ZaktualizujDataZDatabaze can replace the whole object at any time.
        /// </summary>
        static Data Data { get; set; }
        public static Ciselniky Ciselniky { get; set; }
        public static Uzivatele Uzivatele { get; set; }
        public static string BarevneTema { get { return Data.BarevneTema; } set { Data.BarevneTema = value; } }
        public static int CetnostZalohovani { get { return Data.CetnostZalohovani; } set { Data.CetnostZalohovani = value; } }
        public static DateTime PosledniProvedenaZaloha { get { return Data.PosledniProvedenaZaloha; } set { Data.PosledniProvedenaZaloha = value; } }
        public static DateTime PosledniZmena { get { return Data.PosledniZmena; } set { Data.PosledniZmena = value; } }
        public static string NaposledyZmenil { get { return Data.NaposledyZmenil; } set { Data.NaposledyZmenil = value; } }

        public static bool LogovatZmeny { get { return Data.LogovatZmeny; } set { Data.LogovatZmeny = value; } }

        /// <summary>
        /// The getter searches the house list on every access. Assigning null is ignored, so the
        /// selection can only be moved to another house, never cleared.
        /// </summary>
        public static Dum VybranyDum { get { return VratDum(IdVybranehoDomu); } set { if (value != null) IdVybranehoDomu = value.Id; } }

        public static HlasovaciData VybranaHlasovaciData { get; set; }

        /// <summary>
        /// The order matters. If the repository returns null for the code lists, the defaults are
        /// built and written back at once, so the next start finds them. Missing users are replaced
        /// by an empty, unsaved collection. The main data is loaded last with an empty name.
        /// </summary>
        public static void NactiDataZDatabaze()
        {
            Ciselniky ciselniky = Repository.NactiXmlCiselniku();
            if (ciselniky == null)
            {
                Ciselniky = new Ciselniky();
                Ciselniky.NadefinujZakladniCiselniky();
                Repository.ZapisXmlCiselniky(Ciselniky);
            }
            else
            {
                Ciselniky = ciselniky;
            }
            Uzivatele uzivatele = Repository.NactiXmlUzivatele();
            if (uzivatele == null)
            {
                // This empty collection reaches the repository only when UlozDataDoUzivatele is
                // called.
                Uzivatele = new Uzivatele();
            }
            else
            {
                Uzivatele = uzivatele;
            }
            Data = Repository.NactiXmlDatabaze("");
        }

        /// <summary>
        /// Replaces the data object as a whole. Lists obtained earlier from VratDomy, VratOsoby and
        /// similar calls still point at the old data, while the stored house id is resolved against
        /// the new data.
        /// </summary>
        public static void ZaktualizujDataZDatabaze(string nazev = "")
        {
            Data = Repository.NactiXmlDatabaze(nazev);
        }

        /// <summary>
        /// Stamps the change time and, when a user with a login is selected, that login before
        /// writing. Without a selected user, the previous NaposledyZmenil value is written
        /// unchanged.
        /// </summary>
        public static void UlozDataDoDatabaze()
        {
            Data.PosledniZmena = DateTime.Now;
            if (Uzivatele != null && Uzivatele.VybranyUzivatel != null && Uzivatele.VybranyUzivatel.Login != null)
            {
                Data.NaposledyZmenil = Uzivatele.VybranyUzivatel.Login;
            }
            Repository.ZapisXmlDatabaze(Data, false);
        }

        public static void UlozDataDoUzivatele()
        {
            Repository.ZapisXmlUzivatele(Uzivatele);
        }

        public static void ZazalohujDatabazi()
        {
            // The backup time is set on the data before it is written, so the copy written with
            // the true flag already carries it. PosledniZmena is left untouched.
            PosledniProvedenaZaloha = DateTime.Now;
            Repository.ZapisXmlDatabaze(Data, true);
        }

        #endregion

        #region Domy

        public static Dum VratDum(Guid id)
        {
            return Data.Domy.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's Add or Remove changes the data directly.
        /// </summary>
        public static List<Dum> VratDomy()
        {
            return Data.Domy;
        }

        public static List<Dum> VratDomyPodleAbecedy()
        {
            // OrderBy builds a new list, so this sorting never reorders the stored houses.
            return Data.Domy.OrderBy(d => d.Nazev).ToList();
        }

        /// <summary>
        /// A house whose id is already stored is left as it is, and no values are copied from the
        /// argument. Only a new id extends the list.
        /// </summary>
        public static void UlozDum(Dum dum)
        {
            if (VratDum(dum.Id) == null)
            {
                Data.Domy.Add(dum);
            }
            else
            {
                return;
            }
        }

        public static void SmazDum(Guid id)
        {
            // The links are collected before anything is removed, so no link is left referring to
            // a house that no longer exists.
            var vazbyKeSmazani = FiltryVazeb.VyfiltrujPodleDomu(Data.Vazby, id);
            Data.Vazby.RemoveAll(v => vazbyKeSmazani.Contains(v));
            Data.Domy.RemoveAll(d => d.Id == id);
        }

        #endregion

        #region Osoby

        public static List<Osoba> VratOsoby()
        {
            return Data.Osoby;
        }

        public static Osoba VratOsobu(Guid id)
        {
            return Data.Osoby.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// With a stored id, the stored person takes the new values. With a new id, an Equals match
        /// triggers the merge question. For example, with a match and neptatSe false, Yes copies
        /// into the match and adds nothing, while No adds the person as a second entry. With
        /// neptatSe true, the person is always added, even when a match exists.
        /// </summary>
        public static void UlozOsobu(Osoba osoba, bool neptatSe = false)
        {
            Osoba puvodni = FiltryOsob.VyfiltrujPodleId(Data.Osoby, osoba.Id);
            if (puvodni != null)
            {
                FiltryOsob.CopyFrom(puvodni, osoba);
            }
            else
            {
                Osoba duplicita = Data.Osoby.Where(o => o.Equals(osoba)).FirstOrDefault();
                if (duplicita != null && neptatSe == false)
                {
                    // The style relabels the Xceed dialog's Yes and No buttons as options A and B.
                    // Yes is also passed as the default result.
                    Style yesButtonStyle = new Style();
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.YesButtonContentProperty, " A) Sloučit do jedné "));
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.NoButtonContentProperty, " B) Ponechat odděleně "));

                    string textReseni = VytvorTextUpozornujiciNaJizExistujiciOsobu(osoba, duplicita);

                    var vysledek = MessageBox.Show(string.Format(textReseni),
                        Properties.Texty.MessageBox_NalezenaPodobnaOsoba, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, yesButtonStyle);

                    if (vysledek == MessageBoxResult.Yes)
                    {
                        FiltryOsob.CopyFrom(duplicita, osoba);
                    }
                    else
                    {
                        Data.Osoby.Add(osoba);
                    }
                }
                else
                {
                    Data.Osoby.Add(osoba);
                }
            }
        }

        private static string VytvorTextUpozornujiciNaJizExistujiciOsobu(Osoba novaOsoba, Osoba existujiciPodobna)
        {
            return "Pozor, již existuje podobná osoba!" + System.Environment.NewLine + System.Environment.NewLine +
                existujiciPodobna.ToStringSAdresou + System.Environment.NewLine + System.Environment.NewLine +
                "Vyberte jednu z možností:" + System.Environment.NewLine +
                "A) Sloučit existující podobnou osobu s nově vytvářenou osobou do jedné." + System.Environment.NewLine +
                "B) Ponechat existující podobnou osobu a uložit nově vytvářenou osobu samostatně. (Pokud si nejste jistí, je druhá možnost bezpečnější.)";
        }

        public static void SmazOsobu(Guid idOsoby)
        {
            // Links are removed before the person so none is left pointing at a deleted person.
            var vazbyNaOsobu = FiltryVazeb.VyfiltrujPodleIdOsoby(Data.Vazby, idOsoby);
            Data.Vazby.RemoveAll(v => vazbyNaOsobu.Contains(v));
            Data.Osoby.RemoveAll(o => o.Id == idOsoby);
        }

        /// <summary>
        /// Skips records flagged as services and the record with the same id. Any one rule below is
        /// enough for a match. Names and company are compared case-insensitively. For example,
        /// Prijmeni "Novák", Jmeno "Jan" with no company matches a stored "NOVÁK", "jan" with no
        /// company, because two null values compare equal. Ico and RodneCislo must match exactly
        /// and count only when the searched value is non-empty.
        /// </summary>
        public static Osoba NajdiDuplicitu(Osoba osoba)
        {
            return Data.Osoby
                        .Where(o => o.JeSluzba == false)
                        .FirstOrDefault(o =>
                        ((string.IsNullOrEmpty(osoba.Prijmeni) == false && o.Prijmeni?.ToLower() == osoba.Prijmeni?.ToLower() && o.Jmeno?.ToLower() == osoba.Jmeno?.ToLower() && o.Firma?.ToLower() == osoba.Firma?.ToLower()) ||
                        (string.IsNullOrEmpty(osoba.Firma) == false && o.Firma?.ToLower() == osoba.Firma?.ToLower()) ||
                        (string.IsNullOrEmpty(osoba.Ico) == false && o.Ico == osoba.Ico) ||
                        (string.IsNullOrEmpty(osoba.RodneCislo) == false && o.RodneCislo == osoba.RodneCislo))
                        && o.Id != osoba.Id);
        }


        #endregion

        #region Služby

        public static List<Sluzba> VratSluzby()
        {
            return Data.Sluzby;
        }

        public static Sluzba VratSluzbu(Guid id)
        {
            return Data.Sluzby.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// Same flow as UlozOsobu. A stored id takes the new values, and with a new id an Equals
        /// match leads to the A/B question unless neptatSe is true. In that case, the service is
        /// added alongside the match.
        /// </summary>
        public static void UlozSluzbu(Sluzba sluzba, bool neptatSe = false)
        {
            Sluzba puvodni = FiltrySluzeb.VyfiltrujPodleId(Data.Sluzby, sluzba.Id);
            if (puvodni != null)
            {
                FiltrySluzeb.CopyFrom(puvodni, sluzba);
            }
            else
            {
                Sluzba duplicita = Data.Sluzby.Where(o => o.Equals(sluzba)).FirstOrDefault();
                if (duplicita != null && neptatSe == false)
                {
                    Style yesButtonStyle = new Style();
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.YesButtonContentProperty, " A) Sloučit do jedné "));
                    yesButtonStyle.Setters.Add(new Setter(MessageBox.NoButtonContentProperty, " B) Ponechat odděleně "));

                    string textReseni = VytvorTextUpozornujiciNaJizExistujiciSluzbu(sluzba, duplicita);

                    var vysledek = MessageBox.Show(string.Format(textReseni),
                        "Nalezena podobná osoba", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, yesButtonStyle);


                    if (vysledek == MessageBoxResult.Yes)
                    {
                        FiltrySluzeb.CopyFrom(duplicita, sluzba);
                    }
                    else
                    {
                        Data.Sluzby.Add(sluzba);
                    }
                }
                else
                {
                    Data.Sluzby.Add(sluzba);
                }
            }
        }

        private static string VytvorTextUpozornujiciNaJizExistujiciSluzbu(Sluzba novaSluzba, Osoba existujiciPodobna)
        {
            return "Pozor, již existuje podobná služba!" + System.Environment.NewLine + System.Environment.NewLine +
                existujiciPodobna.ToStringSAdresou + System.Environment.NewLine + System.Environment.NewLine +
                "Vyberte jednu z možností:" + System.Environment.NewLine +
                "A) Sloučit existující podobnou službu s nově vytvářenou službou do jedné." + System.Environment.NewLine +
                "B) Ponechat existující podobnou službu a uložit nově vytvářenou službu samostatně. (Pokud si nejste jistí, je druhá možnost bezpečnější.)";
        }

        /// <summary>
        /// Only the service itself is removed; links are not searched here.
        /// </summary>
        public static void SmazSluzbu(Guid idSluzby)
        {
            Data.Sluzby.RemoveAll(o => o.Id == idSluzby);
        }


        #endregion

        #region Vazby

        public static List<Vazba> VratVazby()
        {
            return Data.Vazby;
        }

        public static Vazba VratVazbu(Guid id)
        {
            return Data.Vazby.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// A link with a new id is added without any duplicate check. The Equals check and the
        /// merge question apply only when the id is already stored. With neptatSe true, a found
        /// duplicate is merged without asking. With no duplicate, or the answer No, the stored link
        /// with that id takes the new values, so no second link with the same id is added.
        /// </summary>
        public static void UlozVazbu(Vazba vazba, bool neptatSe = false)
        {
            Vazba puvodni = FiltryVazeb.VyfiltrujPodleId(Data.Vazby, vazba.Id);
            if (puvodni == null)
            {
                Data.Vazby.Add(vazba);
            }
            else
            {
                Vazba duplicita = Data.Vazby.Where(o => o.Equals(vazba)).FirstOrDefault();
                if (duplicita != null)
                {
                    if (neptatSe)
                    {
                        FiltryVazeb.CopyFrom(duplicita, vazba);
                    }
                    else if (System.Windows.MessageBox.Show(string.Format(Properties.Texty.MessageBox_NalezenaPodobnaVazba_Text,
                        System.Environment.NewLine, duplicita.Osoba.PrijemniJmenoAFirma, duplicita.Jednotka.Nazev, duplicita.PlatnostOd, duplicita.VKNOd)
                        , Properties.Texty.MessageBox_NalezenaPodobnaVazba, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        FiltryVazeb.CopyFrom(duplicita, vazba);
                    }
                    else
                    {
                        FiltryVazeb.CopyFrom(puvodni, vazba);
                    }
                }
                else
                {
                    FiltryVazeb.CopyFrom(puvodni, vazba);
                }
            }
        }

        public static void SmazVazbu(Guid id)
        {
            // Removes by id only; no Equals-based matching applies here.
            Data.Vazby.RemoveAll(v => v.Id == id);
        }

        #endregion

        #region Metody pro zprostředkování dat aktuálně zvoleného SVJ domu

        /// <summary>
        /// With no selected house, a fresh empty list is returned. Items added to it are stored
        /// nowhere.
        /// </summary>
        public static List<Jednotka> VratJednotkyVybranehoDomu()
        {
            if (VybranyDum != null)
                return VybranyDum.Jednotky;
            else
                return new List<Jednotka>();
        }

        /// <summary>
        /// Returns a new, unsaved Jednotka instead of null when there is no selected house or its
        /// unit list is null. Callers therefore cannot use null to tell that case apart.
        /// </summary>
        public static Jednotka VratJednotku(Guid id)
        {
            if (VybranyDum != null && VybranyDum.Jednotky != null)
                return FiltryJednotek.VyfiltrujPodleId(VybranyDum.Jednotky, id);
            else
                return new Jednotka();
        }

        /// <summary>
        /// Does nothing without a selected house. Otherwise Dum.UlozJednotku either updates by id,
        /// or asks about an Equals duplicate before adding.
        /// </summary>
        public static void UlozJednotku(Jednotka jednotka)
        {
            if (VybranyDum != null)
                VybranyDum.UlozJednotku(jednotka);
        }

        public static List<Majetek> VratMajetekVybranehoDomu()
        {
            // Same rule as for units: the house's own list when a house is selected, otherwise a
            // throwaway empty list.
            if (VybranyDum != null)
            {
                return VybranyDum.Majetek;
            }
            else
                return new List<Majetek>();
        }

        public static Majetek VratMajetek(Guid id)
        {
            // Like VratJednotku, this yields a new empty object rather than null when no house is
            // selected or its list is null.
            if (VybranyDum != null && VybranyDum.Majetek != null)
                return FiltryMajetku.VyfiltrujPodleId(VybranyDum.Majetek, id);
            else
                return new Majetek();
        }

        public static void UlozMajetek(Majetek majetek)
        {
            // Dum.UlozMajetek adds by id or copies onto the stored item with that id, without any
            // duplicate question.
            if (VybranyDum != null)
                VybranyDum.UlozMajetek(majetek);
        }

        #endregion
    }
}

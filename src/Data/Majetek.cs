/*
 * Models an asset with purchase and disposal dates, a warranty length split into years, months and
 * days, and a list of repairs. Computed, XML-ignored properties derive the warranty end date, the
 * days remaining, a warning flag and Czech display text from the stored fields and today's date.
 * The repair methods keep Opravy keyed by Id. When repairs are read, each repair's OsobaString is
 * filled from Databaze.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Tato třída slouží jako evidence majetku
    /// </summary>
    public class Majetek : ObecnyObjekt
    {
        public Majetek()
        {
            // Starting with an empty list lets UlozOpravu and VratOpravy run on a new asset
            // without null checks.
            Opravy = new List<Oprava>();
        }

        //Seznam oprav konkrétního majetku
        public List<Oprava> Opravy { get; set; }

        // Datum pořízení
        public DateTime? DatumPorizeni { get; set; }
        // Datum vyřazení z evidence
        public DateTime? DatumVyrazeni { get; set; }
        // Příznak, zda je majetek již vyřazen
        public bool Vyrazeno { get; set; }

        #region Záruka

        // Roky záruky
        public int ZarukaRoky { get; set; }
        // Měsíce záruky
        public int ZarukaMesice { get; set; }
        // Dny záruky
        public int ZarukaDny { get; set; }

        // Počet dní před vypršením do kdy je potřeba na vyprození záruky upozornit
        public int PocetDniPredemUpozornit { get; set; }

        // Stav záruky (v záruce/po záruce dle pouhého datumu)
        [XmlIgnore]
        public string KonecZarukyOrientacne
        {
            get
            {
                // A disposed asset reports Vyřazené regardless of dates. With no purchase date,
                // the comparison below is false, so the result is V záruce.
                if (Vyrazeno)
                    return "Vyřazené";
                // Expiry is the purchase date plus years, then months, then days. AddMonths clamps
                // to a month's last day, so the order of these steps affects the result.
                if (DatumVyprseniZaruky < DateTime.Today)
                    return "Po záruce";
                return "V záruce";
            }
        }

        // Datum, kdy vyprší záruka
        [XmlIgnore]
        public DateTime? DatumVyprseniZaruky => DatumPorizeni?.AddYears(ZarukaRoky).AddMonths(ZarukaMesice).AddDays(ZarukaDny);

        // Příznak, zda na vyprší záruky potřeba upozornit podle nastaveného intervalu
        [XmlIgnore]
        public bool UpozornitNaVyprseniZaruky
        {
            get
            {
                // Returns true when there is no expiry date, or when at most
                // PocetDniPredemUpozornit days remain, which includes warranties that have already
                // expired. For example, 10 days left with a 14-day setting gives true, while 20
                // days left gives false.
                if (!DatumVyprseniZaruky.HasValue || DatumVyprseniZaruky.Value - DateTime.Today <= new TimeSpan(PocetDniPredemUpozornit, 0, 0, 0))
                    return true;
                return false;
            }
        }

        // Počet dní do vypršení záruky
        [XmlIgnore]
        public int ZarukaVyprsiZa
        {
            get
            {
                // Counts whole days between today and expiry, which turns negative once the
                // warranty has expired. Without a purchase date it returns 0, which
                // ZarukaVyprsiZaSlovy then shows as dnes.
                if (DatumVyprseniZaruky.HasValue)
                    return (DatumVyprseniZaruky.Value- DateTime.Today).Days;
                return 0;
            }
        }

        // Textově zobrazení do kolika dní vyprší záruka
        [XmlIgnore]
        public string ZarukaVyprsiZaSlovy
        {
            get 
            {
                if (ZarukaVyprsiZa > 0)
                    return $"za {ZarukaVyprsiZa} dnů";
                if (ZarukaVyprsiZa == 0)
                    return $"dnes";
                return $"po záruce";
            }
        }

        // String dat o délce záruky
        [XmlIgnore]
        public string ZarukaString 
        { 
            get 
            {
                // Builds Czech text and picks the word form by count: 1, 2–4, and 5 or more each
                // take a different form. Zero or negative parts are left out, and the remaining
                // parts are joined by a comma. For example, 2 years, 0 months and 5 days give 2
                // roky, 5 dnů, and all zeros give an empty string.
                string retval = string.Empty;

                if (ZarukaRoky == 1)
                    retval = $"1 rok";
                else if (ZarukaRoky > 1 && ZarukaRoky < 5)
                    retval = $"{ZarukaRoky} roky";
                else if (ZarukaRoky > 4)
                    retval = $"{ZarukaRoky} let";

                if (ZarukaMesice == 1)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"1 měsíc";
                }
                else if (ZarukaMesice > 1 && ZarukaMesice < 5)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"{ZarukaMesice} měsíce";
                }
                else if (ZarukaMesice > 4)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"{ZarukaMesice} měsíců";
                }

                if (ZarukaDny == 1)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"1 den";
                }
                else if (ZarukaDny > 1 && ZarukaDny < 5)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"{ZarukaDny} dny";
                }
                else if (ZarukaDny > 4)
                {
                    if (!string.IsNullOrEmpty(retval))
                        retval += ", ";
                    retval += $"{ZarukaDny} dnů";
                }
                return retval;
            }
        }
        #endregion

        #region Zobrazení na mřížce

        // Právě pro účely DataGridu
        [XmlIgnore]
        public string DatumPorizeniString
        {
            get
            {
                // DateTime.MinValue is treated like a missing date and shown as an empty cell.
                if (DatumPorizeni.HasValue && DatumPorizeni != DateTime.MinValue)
                    return DatumPorizeni.Value.ToShortDateString();
                return string.Empty;
            }
        }

        [XmlIgnore]
        public string DatumVyrazeniString
        {
            get
            {
                if (DatumVyrazeni.HasValue && DatumVyrazeni != DateTime.MinValue)
                    return DatumVyrazeni.Value.ToShortDateString(); 
                return string.Empty;
            }
        }
        #endregion

        #region Metody


        public void UlozOpravu(Oprava oprava)
        {
            // Adds the repair only when no repair has the same Id. An existing entry with that Id
            // is left as it is.
            if (VratOpravu(oprava.Id) == null)
                Opravy.Add(oprava);
        }

        /// <summary>
        /// Goes through VratOpravy, so each lookup also refreshes OsobaString on the stored
        /// repairs. Returns null when the Id is absent.
        /// </summary>
        public Oprava VratOpravu(Guid id) => VratOpravy().FirstOrDefault(c => c.Id == id);
        public List<Oprava> VratOpravy(Guid? id = null)
        {
            List<Oprava> opravy = new List<Oprava>();

            // The result is a new list, so adding or removing entries in it does not change
            // Opravy, though the repair objects themselves are shared.
            if (id != null)
            {
                opravy.AddRange(Opravy.Where(c => c.Id == id));
            }
            else
                opravy.AddRange(Opravy);

            // Runs over all of Opravy, not just the filtered repairs. OsobaString is set only when
            // Databaze.VratOsobu finds the person; otherwise the previous text stays.
            foreach (Oprava oprava in Opravy)
            {
                Osoba osobaProOpravu = Databaze.VratOsobu(oprava.IdOsoby);

                if (osobaProOpravu != null)
                {
                    oprava.OsobaString = osobaProOpravu.PrijemniJmenoAFirma;
                }
            }


            return opravy;
        }

        public void SmazOpravu(Guid id)
        {
            // Removes every repair with this Id. An unknown Id does nothing.
            Opravy.RemoveAll(r => r.Id == id);
        }
        #endregion

        /// <summary>
        /// Přepsaná metoda ToString aby vypisovala název místo přetypovaného názvu třídy
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Nazev;

    }
}

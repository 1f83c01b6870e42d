/*
 * Models a recurring inspection or maintenance item that keeps a list of its past executions and
 * works out when the next one is due. The type and category are stored only as Guid ids and are
 * looked up through Databaze.Ciselniky on every read. The XmlIgnore properties are not serialized.
 * They are computed from the latest execution date plus the year, month and day interval. The
 * due-date, countdown, warning and summary texts all flow from DatumPoslednihoProvedeni through
 * DatumPristihoProvedeni, so changing the execution list changes every one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class Revize : ObecnyObjekt
    {
        public Revize()
        {
            ProvedeneRevize = new List<ProvedeniRevize>();
            // New instances default to the first type and the first category the code lists
            // return; only their ids are kept.
            IdTypRevize = Databaze.Ciselniky.VratVsechnyTypyRevizi().FirstOrDefault().Id;
            IdKategorieRevize = Databaze.Ciselniky.VratVsechnyKategorieRevize().FirstOrDefault().Id;
        }

        public Guid IdTypRevize { get; set; }
        public Guid IdKategorieRevize { get; set; }
        public string Predmet { get; set; }

        public List<ProvedeniRevize> ProvedeneRevize { get; set; }
        
        public int IntervalRoky { get; set; }
        public int IntervalMesice { get; set; }
        public int IntervalDny { get; set; }
        
        /// <summary>
        /// Warning lead time in days, compared with the gap to the next due date in
        /// UpozornitNaPristiRevizi.
        /// </summary>
        public int PocetDniPredemUpozornit { get; set; }

        [XmlIgnore] public string PristiProvedeniOrientacne
        {
            get
            {
                // The checks run from nearest to farthest, so the first matching bucket wins: with
                // the next date five days ahead, the first two checks fail and "Do týdne" is
                // returned. A null date fails every lifted comparison and falls through to
                // "Neznámo".
                if (DatumPristihoProvedeni is { } datumProvedeni && datumProvedeni < DateTime.Today)
                {
                    return "Po termínu";
                }

                if (DatumPristihoProvedeni == DateTime.Today)
                {
                    return "Dnes";
                }

                if (DatumPristihoProvedeni <= DateTime.Today.AddDays(7))
                {
                    return "Do týdne";
                }

                if (DatumPristihoProvedeni <= DateTime.Today.AddMonths(1))
                {
                    return "Do měsíce";
                }

                if (DatumPristihoProvedeni <= DateTime.Today.AddYears(1))
                {
                    return "Do roka";
                }

                // Dates more than fifty years ahead also fall through to "Neznámo".
                if (DatumPristihoProvedeni <= DateTime.Today.AddYears(50))
                {
                    return "V dalších letech";
                }

                return "Neznámo";
            }
        }

        [XmlIgnore] public TypRevize TypRevize
        {
            // Only the id is stored, so the getter returns whatever the code list currently holds
            // for that id.
            get { return Databaze.Ciselniky.VratTypRevize(IdTypRevize); }
            set { IdTypRevize = value.Id; }
        }

        [XmlIgnore]
        public KategorieRevize KategorieRevize
        {
            get { return Databaze.Ciselniky.VratKategoriiRevize(IdKategorieRevize); }
            set { IdKategorieRevize = value.Id; }
        }
        
        [XmlIgnore]
        public string KategorieString
        {
            // Reads the name of the category looked up from IdKategorieRevize.
            get { return KategorieRevize.Nazev; }
        }

        [XmlIgnore]
        public DateTime? DatumPoslednihoProvedeni
        {
            get
            {
                // OrderBy is stable, so among executions sharing the latest date, the one added to
                // the list last is returned; an empty list gives null.
                var posledniProvedeni = ProvedeneRevize.OrderBy(p => p.DatumProvedeniRevize).LastOrDefault();
                if (posledniProvedeni != null)
                {
                    return posledniProvedeni.DatumProvedeniRevize;
                }

                return null;
            }
        }

        /// <summary>
        /// Adds years, then months, then days to the latest execution, so an interval of 1 year and
        /// 6 months gives a date eighteen months later. AddMonths clamps to the last day of a
        /// shorter month. The result is null while nothing has been executed.
        /// </summary>
        [XmlIgnore] public DateTime? DatumPristihoProvedeni => DatumPoslednihoProvedeni?.AddYears(IntervalRoky).AddMonths(IntervalMesice).AddDays(IntervalDny);

        [XmlIgnore]
        public bool UpozornitNaPristiRevizi
        {
            get
            {
                // A missing date counts as needing a warning, as does any gap up to the lead time,
                // overdue negative gaps included: with the next date 10 days away and a lead of
                // 14, 10 ≤ 14 gives true.
                if (!DatumPristihoProvedeni.HasValue || DatumPristihoProvedeni.Value - DateTime.Today <= TimeSpan.FromDays(PocetDniPredemUpozornit))
                {
                    return true;
                }

                return false;
            }
        }

        [XmlIgnore]
        public int PristiRevizeZa
        {
            get
            {
                if (DatumPristihoProvedeni.HasValue)
                    return (DatumPristihoProvedeni.Value - DateTime.Today).Days;
                // With no execution yet this returns 0, which PravyTextPolozkyVSouhrnu shows as
                // "dnes".
                return 0;
            }
        }

        [XmlIgnore]
        public string IntervalString
        {
            get
            {
                var interval = "";

                // Each part picks the Czech form for 1, for 2 to 4, or for 5 and more. Zero or
                // negative parts are left out and the rest are joined with ", ", so 1 year and 6
                // months gives "1 rok, 6 měsíců" and an all-zero interval gives an empty string.
                if (IntervalRoky == 1)
                {
                    interval = "1 rok";
                }
                else if (IntervalRoky is > 1 and < 5)
                {
                    interval = $"{IntervalRoky} roky";
                }
                else if (IntervalRoky > 4)
                {
                    interval = $"{IntervalRoky} let";
                }

                if (IntervalMesice == 1)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"1 měsíc";
                }
                else if (IntervalMesice is > 1 and < 5)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"{IntervalMesice} měsíce";
                }
                else if (IntervalMesice > 4)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"{IntervalMesice} měsíců";
                }

                if (IntervalDny == 1)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"1 den";
                }
                else if (IntervalDny is > 1 and < 5)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"{IntervalDny} dny";
                }
                else if (IntervalDny > 4)
                {
                    if (!string.IsNullOrEmpty(interval))
                        interval += ", ";
                    interval += $"{IntervalDny} dnů";
                }

                return interval;
            }
        }

        [XmlIgnore]
        public string TypPolozkyVSouhrnu
        {
            // Capitalizes the first letter of the looked-up type name for the summary list.
            get { return ObecneStatickeMetody.ZmenPrvniPismenoNaVelka(TypRevize.Nazev); }
        }


        [XmlIgnore]
        public string PravyTextPolozkyVSouhrnu
        {
            get
            {
                // Positive counts show as days ahead, zero as today, and negative counts as
                // overdue.
                if (PristiRevizeZa > 0)
                {
                    return $"za {PristiRevizeZa} dnů";
                }

                if (PristiRevizeZa == 0)
                {
                    return $"dnes";
                }

                return $"po termínu";
            }
        }

        [XmlIgnore] public object StavUkolu => null;

        /// <summary>
        /// Uloží provedení revize
        /// </summary>
        /// <param name="provedeniRevize"></param>
        public void UlozProvedeniRevize(ProvedeniRevize provedeniRevize)
        {
            // Adds the execution only when none with the same id exists; an existing entry is
            // kept, not replaced by the passed object.
            if (VratProvedeniRevize(provedeniRevize.Id) == null)
                ProvedeneRevize.Add(provedeniRevize);
        }

        /// <summary>
        /// Vrátí konkrétní provedení revize
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ProvedeniRevize VratProvedeniRevize(Guid id)
        {
            // Goes through VratProvedeneRevize, so every lookup also refreshes OsobaString on the
            // stored executions.
            return VratProvedeneRevize().FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Vrátí provedení revize
        /// </summary>
        /// <param name="id">Může být null, vrátí potom všechny provedené revize</param>
        /// <returns></returns>
        public List<ProvedeniRevize> VratProvedeneRevize(Guid? id = null)
        {
            var vysledek = new List<ProvedeniRevize>();
            // A non-null id keeps only matching executions. The result is a new list, so adding to
            // it or removing from it leaves ProvedeneRevize unchanged.
            if (id != null)
            {
                vysledek.AddRange(ProvedeneRevize.Where(c => c.Id == id));
            }
            else
            {
                vysledek.AddRange(ProvedeneRevize);
            }
            
            // doplníme jméno osoby z evidence osob
            foreach (var prov in ProvedeneRevize)
            {
                // The loop walks the whole stored list, not only the returned subset; when no
                // person is found, OsobaString keeps its previous value.
                var osoba = Databaze.VratOsobu(prov.IdOsoby);
                if (osoba != null)
                    prov.OsobaString = osoba.PrijemniJmenoAFirma;
            }

            return vysledek;
        }

        /// <summary>
        /// Smaže konkrétní provedení revize
        /// </summary>
        /// <param name="id"></param>
        public void SmazProvedeniRevize(Guid id)
        {
            // Removes every execution with that id; no match leaves the list unchanged.
            ProvedeneRevize.RemoveAll(r => r.Id == id);
        }
        
        public override string ToString()
        {
            return Nazev;
        }
    }
}

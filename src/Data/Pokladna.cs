/*
 * Keeps the association's cash-box entries together with a list of closed years. It offers lookup,
 * insert-or-update, delete and per-year listing over them. Lookups also refresh each entry's
 * OsobaString from the person list in Databaze, so the shown names follow the current person
 * records. Entries are matched by Id throughout, and saving relies on the lookup to choose between
 * adding and updating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje pokladnu SVJ.
    /// </summary>
    public class Pokladna : ObecnyObjekt
    {
        public Pokladna()
        {
            UzavreneRoky = new List<int>();
            PokladniVydajePrijmy = new List<PokladniVydajPrijem>();
        }

        public List<int> UzavreneRoky { get; set; }

        public List<PokladniVydajPrijem> PokladniVydajePrijmy { get; set; }

        /// <summary>
        /// Returns a new list holding either every entry or only those whose Id equals id, and an
        /// empty list when the entry list is null.
        /// </summary>
        public List<PokladniVydajPrijem> VratPokladniVydajPrijem(Guid? id = null)
        {
            List<PokladniVydajPrijem> polozky = new List<PokladniVydajPrijem>();
            if (this.PokladniVydajePrijmy != null)
            {
                if (id != null)
                {
                    polozky.AddRange(PokladniVydajePrijmy.Where(c => c.Id == id));
                }
                else
                {
                    polozky.AddRange(PokladniVydajePrijmy);
                }
                // Names are refreshed on every stored entry, not only on the returned ones; an
                // entry whose person is not found keeps its previous OsobaString.
                foreach (PokladniVydajPrijem pokladniVydajPrijem in PokladniVydajePrijmy)
                {
                    Osoba osoba = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), pokladniVydajPrijem.IdOsoby);
                    if (osoba != null) pokladniVydajPrijem.OsobaString = osoba.PrijemniJmenoAFirma;
                }
            }
            return polozky;
        }

        public List<PokladniVydajPrijem> VratPokladniVydajePrijmyZaRok()
        {
            return VratPokladniVydajePrijmyZaRok(0);
        }

        /// <summary>
        /// A rok of 0, which the parameterless overload passes, returns all entries; any other
        /// value keeps only entries whose Datum.Year equals it, in stored order.
        /// </summary>
        public List<PokladniVydajPrijem> VratPokladniVydajePrijmyZaRok(int rok)
        {
            List<PokladniVydajPrijem> pokladniVydajePrijmy = new List<PokladniVydajPrijem>();
            foreach (PokladniVydajPrijem pokladniVydejPrijem in this.PokladniVydajePrijmy)
            {
                if (rok != 0 && pokladniVydejPrijem.Datum.Year != rok)
                {
                    continue;
                }

                pokladniVydajePrijmy.Add(pokladniVydejPrijem);
            }

            return pokladniVydajePrijmy;
        }

        public void UlozPokladniVydajPrijem(PokladniVydajPrijem pokladniVydajPrijem)
        {
            PokladniVydajPrijem polozka = VratPokladniVydajPrijem(pokladniVydajPrijem.Id).FirstOrDefault();
            // If no entry has this Id yet, the new one is appended; otherwise the stored entry and
            // the incoming one are passed to FiltryPokladna.CopyFrom, and no second entry with the
            // same Id is added.
            if (polozka == null)
            {
                this.PokladniVydajePrijmy.Add(pokladniVydajPrijem);
            }
            else
            {
                FiltryPokladna.CopyFrom(polozka, pokladniVydajPrijem);
            }
        }

        /// <summary>
        /// Removes every entry with the given Id; nothing happens when the list is null or empty.
        /// </summary>
        public void SmazPokladniVydajPrijem(Guid id)
        {
            if (this.PokladniVydajePrijmy != null && this.PokladniVydajePrijmy.Count > 0)
            {
                this.PokladniVydajePrijmy.RemoveAll(r => r.Id == id);
            }
        }

        /// <summary>
        /// Closed years are added only when items exist, and only those not already listed, so
        /// each year appears once.
        /// </summary>
        public List<int> VratRokySPolozkami(bool takeUzavrene = false)
        {
            List<int> roky = new List<int>();
            if (this.PokladniVydajePrijmy != null && this.PokladniVydajePrijmy.Count > 0)
            {
                foreach (PokladniVydajPrijem polozka in this.PokladniVydajePrijmy)
                {
                    if (!roky.Contains(polozka.Datum.Year))
                    {
                        roky.Add(polozka.Datum.Year);
                    }
                }
                
                if (takeUzavrene)
                {
                    roky.AddRange(this.UzavreneRoky.Except(roky).ToList());
                }
            }
            // Years come back newest first; with no entries the result is empty even if closed
            // years exist.
            return roky.OrderByDescending(r => r).ToList();
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}

/*
 * Models one task with a state, a priority, report, resolution and reminder dates, a task type and
 * a list of PovereniUkolem assignments. The type is stored only as IdTypUkolu and is resolved
 * through Databaze.Ciselniky on every read, so serialization keeps the Id while the TypUkolu
 * property is ignored. Assignment lookups refresh each assignment's OsobaString from the person
 * list, and saving adds an assignment only when its Id is new.
 */
using SVJManazer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje úkol z knihy úřadu.
    /// </summary>
    public class Ukol : ObecnyObjekt
    {
        /// <summary>
        /// The type is the first entry of the code list; if that list is empty the type id stays
        /// empty.
        /// </summary>
        public Ukol()
        {
            StavUkolu = StavUkoluEnum.nevyřešeno;
            PrioritaUkolu = PrioritaUkoluEnum.normální;
            this.TypUkolu = Databaze.Ciselniky.TypyUkolu.FirstOrDefault();
            this.PovereniUkolem = new List<PovereniUkolem>();
        }

        public StavUkoluEnum StavUkolu { get; set; }

        public PrioritaUkoluEnum PrioritaUkolu { get; set; }

        public DateTime DatumNahlaseni { get; set; }

        public DateTime DatumVyreseni { get; set; }

        public DateTime DatumPripomenuti { get; set; }

        public Guid IdTypUkolu { get; set; }

        public List<PovereniUkolem> PovereniUkolem { get; set; }

        [XmlIgnore]
        public TypUkolu TypUkolu
        {
            get => Databaze.Ciselniky.VratTypUkolu(this.IdTypUkolu);
            // A null type clears the Id to Guid.Empty, and the getter then asks VratTypUkolu for
            // that Id.
            set => this.IdTypUkolu = value?.Id ?? Guid.Empty;
        }

        [XmlIgnore]
        public string DatumNahlaseniString => this.DatumNahlaseni != DateTime.MinValue ? this.DatumNahlaseni.ToString("g") : string.Empty;

        [XmlIgnore]
        public string DatumVyreseniString => this.DatumVyreseni != DateTime.MinValue ? this.DatumVyreseni.ToString("g") : string.Empty;

        [XmlIgnore]
        public string DatumPripomenutiString => this.DatumPripomenuti != DateTime.MinValue ? this.DatumPripomenuti.ToString("g") : string.Empty;

        /// <summary>
        /// Reads the resolved type's Nazev, so it relies on IdTypUkolu matching an entry in the
        /// code list.
        /// </summary>
        [XmlIgnore]
        public string TypPolozkyVSouhrnu => ObecneStatickeMetody.ZmenPrvniPismenoNaVelka(this.TypUkolu.Nazev);

        [XmlIgnore]
        public string PravyTextPolozkyVSouhrnu => this.DatumNahlaseni.ToShortDateString();

        /// <summary>
        /// Always false for tasks.
        /// </summary>
        [XmlIgnore]
        public bool UpozornitNaPristiRevizi => false;

        /// <summary>
        /// An assignment whose Id already exists is not replaced or updated; only new Ids are
        /// appended.
        /// </summary>
        public void UlozPovereniUkolem(PovereniUkolem povereniUkolem)
        {
            PovereniUkolem polozka = VratPovereniUkolem(povereniUkolem.Id).FirstOrDefault();
            if (polozka == null)
            {
                this.PovereniUkolem.Add(povereniUkolem);
            }
        }

        public PovereniUkolem VratPovereniUkolemPodleId(Guid id)
        {
            // Fetches all assignments, which also refreshes their names, then returns the first
            // with the given Id, or null.
            return VratPovereniUkolem(null).FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Returns a new list holding either all assignments or only those with a matching Id.
        /// Names are refreshed on every assignment, and one whose person is not found keeps its old
        /// OsobaString.
        /// </summary>
        public List<PovereniUkolem> VratPovereniUkolem(Guid? id = null)
        {
            List<PovereniUkolem> povereniUkolem = new List<PovereniUkolem>();
            if (id != null)
            {
                povereniUkolem.AddRange(this.PovereniUkolem.Where(c => c.Id == id));
            }
            else
            {
                povereniUkolem.AddRange(this.PovereniUkolem);
            }
            foreach (PovereniUkolem povereni in this.PovereniUkolem)
            {
                Osoba osoba = FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), povereni.IdOsoby);
                if (osoba != null) povereni.OsobaString = osoba.PrijemniJmenoAFirma;
            }
            return povereniUkolem;
        }

        public void SmazPovereniUkolem(Guid id)
        {
            // Removes every assignment with this Id; an unknown Id changes nothing.
            this.PovereniUkolem.RemoveAll(r => r.Id == id);
        }

        public override string ToString()
        {
            return Nazev;
        }

        /// <summary>
        /// Reprezentuje priority při nahlášení úkolu.
        /// </summary>
        public enum PrioritaUkoluEnum
        {
            /// <summary>
            /// Declaration order fixes the underlying values 0, 1 and 2, so vysoká sorts first.
            /// </summary>
            vysoká,
            normální,
            nízká
        }

        /// <summary>
        /// Reprezentuje stav úkolu od nahlášení do vyřešení.
        /// </summary>
        public enum StavUkoluEnum
        {
            /// <summary>
            /// nevyřešeno has value 0, the default, which the constructor also sets explicitly.
            /// </summary>
            nevyřešeno,
            probíhá,
            vyřešeno,
            zamítnuto,
            odloženo
        }
    }
}

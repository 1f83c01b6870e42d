using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SVJManazer.Data;

namespace SVJManazer.Data
{
    /// <summary>
    /// Místnost v domě
    /// </summary>
    public class Jednotka : ObecnyObjekt
    {
        /// <summary>
        /// Id typu jednotky
        /// </summary>
        public Guid IdTypJednotky { get; set; }

        /// <summary>
        /// Vytápěná plocha jednotky
        /// </summary>
        public double VytapenaPlocha { get; set; }

        /// <summary>
        /// Započtená plocha jednotky
        /// </summary>
        public double ZapoctenaPlocha { get; set; }

        /// <summary>
        /// List vlastnictví
        /// </summary>
        public string ListVlastnictvi { get; set; }

        /// <summary>
        /// Podíl na domě
        /// </summary>
        public string PodilNaDome { get; set; }

        /// <summary>
        /// Byt je pronajatý
        /// </summary>
        public bool JePronajata { get; set; }

        /// <summary>
        /// Počet osob
        /// </summary>
        public int PocetOsob { get; set; }

        /// <summary>
        /// Od kdy
        /// </summary>
        public DateTime PocetOsobOd { get; set; }

        /// <summary>
        /// Id osoby která reprezentuje vlastníky
        /// </summary>
        public Guid IdPoverenyZastupce { get; set; }

        /// <summary>
        /// Vlastnická práva dle výpisu z KN
        /// </summary>
        public string VlastnickaPravaVKN { get; set; }

        /// <summary>
        /// Správa majetku dle výpisu z KN
        /// </summary>
        public string SpravaMajetkuVKN { get; set; }

        /// <summary>
        /// Omezení vlastnického práva a jiné zápisy dle výpisu z KN
        /// </summary>
        public string OmezeniVlastPravaAJineZapisyVKN { get; set; }

        /// <summary>
        /// Běžící říjení podle výpisu z KN
        /// </summary>
        public string BeziciRizeniVKNString { get; set; }

        /// <summary>
        /// Exekuce evidovaná v KN
        /// </summary>
        public bool ExekuceVKN { get; set; }

        /// <summary>
        /// Patra jednotky
        /// </summary>
        public List<Guid> IdPatra { get; set; }

        /// <summary>
        /// Vchody jednotky
        /// </summary>
        public List<Guid> IdVchody { get; set; }

        public List<string> TlacitkaVMapce { get; set; }

        /// <summary>
        /// Podlahova plocha
        /// </summary>
        [XmlIgnore]
        public double PodlahovaPlocha
        {
            get
            {
                if (Databaze.VybranyDum == null)
                    return 0.0;
                
                // Floor area is the selected house's total floor area scaled by this unit's share,
                // e.g. a house total of 1200 and a share of 1/40 give 30. With no house selected
                // the result is 0.
                return (double)(Databaze.VybranyDum.PodlahovaPlocha * PodilNaDomeFrac);
            }
        }

        /// <summary>
        /// Typ jednotky
        /// </summary>
        [XmlIgnore]
        public TypJednotky TypJednotky
        {
            get { return Databaze.Ciselniky.VratTypJednotek(IdTypJednotky); }
            set { IdTypJednotky = value.Id; }
        }

        /// <summary>
        /// Patra jednotky
        /// </summary>
        [XmlIgnore]
        public List<Patro> Patra
        {
            get
            {
                if (IdPatra != null)
                {
                    // Resolves the stored floor ids against the floors of the selected house. Ids
                    // with no matching floor there are silently left out.
                    return Databaze.VybranyDum.Patra.Where(p => IdPatra.Contains(p.Id)).ToList();
                }
                return new List<Patro>();
            }
            // Only the ids are kept, and they are what gets serialized. The Patro objects are
            // looked up again on every read.
            set { IdPatra = value.Select(p => p.Id).ToList(); }
        }

        /// <summary>
        /// Patra jednotky v stringu
        /// </summary>
        [XmlIgnore]
        public string PatraString
        {
            get
            {
                if (IdPatra != null)
                {
                    return string.Join(", ", Databaze.VybranyDum.Patra.Where(p => IdPatra.Contains(p.Id)).Select(p => p.Nazev));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Vchody jednotky
        /// </summary>
        [XmlIgnore]
        public List<Vchod> Vchody
        {
            get
            {
                if (IdVchody != null)
                {
                    return Databaze.VybranyDum.Vchody.Where(v => IdVchody.Contains(v.Id)).ToList();
                }
                return new List<Vchod>();
            }
            set { IdVchody = value.Select(v => v.Id).ToList(); }
        }

        /// <summary>
        /// Vchody jednotky v stringu
        /// </summary>
        [XmlIgnore]
        public string VchodyString
        {
            get
            {
                if (IdVchody != null)
                {
                    return string.Join(", ", Databaze.VybranyDum.Vchody.Where(v => IdVchody.Contains(v.Id)).Select(v => v.Nazev));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Procenta na domě
        /// </summary>
        [XmlIgnore]
        public string ProcentoNaDome
        {
            // Formats the share as a percentage with two decimals, e.g. a share of 1/40 gives 2.50
            // %. An unparsable share shows 0.00 %.
            get { return PodilNaDomeFrac.ToDouble().ToString("P2"); }
        }

        /// <summary>
        /// Je rozebrané rozhodnutí, které nebylo vzato na vědomí v rámci VKN
        /// </summary>
        [XmlIgnore]
        public bool RizeniNevzataNaVedomiVKN
        {
            get { return FiltryRizeni.VyfiltrujPodleNazvuJednotky(FiltryRizeni.VyfiltrujPodleNevzatychNaVedomi(Databaze.VybranyDum.Rizeni), Nazev).Any(); }
        }

        /// <summary>
        /// Výpis vazeb jedné jednotky
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyJednotky
        {
            get
            {
                // Keeps the current links of this unit within the selected house, with primary
                // link types first. Links whose person no longer resolves are dropped.
                return FiltryVazeb.VyfiltrujPodleVybranehoDomu(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdJednotky(Databaze.VratVazby(), Id))).OrderByDescending(v => v.TypVazby?.JePrimarni)
                    .Where(v => v.Osoba != null);
            }
        }

        /// <summary>
        /// Vypište osoby odsebrané z údajú o hlasování. TEd je třeba vždy brát tolik vazeb, aby tam byl pouze jeden vlastník, aby nedošlo k double hlasování.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyJednotkyProHlasovani
        {
            get
            {
                // Only primary links are kept, so each unit contributes owners only and none of
                // its other relations. The sequence is re-evaluated on every enumeration.
                return FiltryVazeb.SetridDefaultne(FiltryVazeb.VyfiltrujPodlePrimarnich(FiltryVazeb.VyfiltrujPodleVybranehoDomu(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdJednotky(Databaze.VratVazby(), Id))))).Where(v => v.Osoba != null);
            }
        }

        /// <summary>
        /// Výpis osob vazeb
        /// </summary>
        [XmlIgnore]
        public string OsobyString
        {
            get
            {
                return string.Join(", ", VazbyJednotky.Select(j => ObecneStatickeMetody.DoplnSymbolVztahu(j) + j.Osoba.PrijemniJmenoAFirma));
            }
        }

        /// <summary>
        /// Výpis osob vazeb primárních
        /// </summary>
        [XmlIgnore]
        public string PrimarniOsobyString
        {
            get
            {
                return string.Join(", ", FiltryVazeb.VyfiltrujPodlePrimarnich(VazbyJednotky).Select(j => j.Osoba.PrijemniJmenoAFirma));
            }
        }

        /// <summary>
        /// Osoby primárnich vazeb
        /// </summary>
        [XmlIgnore]
        public List<Osoba> Vlastnici
        {
            get
            {
                return FiltryOsob.SetridDefaultne(FiltryVazeb.VyfiltrujPodlePrimarnich(VazbyJednotky).Select(v => v.Osoba)).ToList();
            }
        }

        /// <summary>
        /// Podíl na domě
        /// </summary>
        [XmlIgnore]
        public Fraction PodilNaDomeFrac
        {
            get
            {
                try
                {
                    // PodilNaDome is stored as text such as "1/40". Text that cannot be parsed
                    // (empty, null or malformed) falls back to 0/1, so every share-based value
                    // becomes zero instead of throwing.
                    return new Fraction(PodilNaDome);
                }
                catch (Exception)
                {
                    return new Fraction("0/1");
                }
            }
        }

        /// <summary>
        /// String získej toString pro pickbox
        /// </summary>
        [XmlIgnore]
        public string ToStringSOsobama
        {
            get
            {
                return $"{Nazev} ({PrimarniOsobyString})";
            }
        }

        /// <summary>
        ///  Zmenit označení I.II.III
        /// </summary>
        public void UpravPatra(List<Guid> idPater)
        {
            // Patra is rebuilt from IdPatra on every access, so the ids are replaced in IdPatra
            // itself and the house's Patro objects are left as they are.
            for (int i = 0; i < idPater.Count; i++)
            {
                if (IdPatra.Count > i)
                    IdPatra[i] = idPater[i];
                else
                    IdPatra.Add(idPater[i]);
            }
            // Trims the surplus ids so that the list ends up as long as idPater.
            if(idPater.Count < IdPatra.Count)
            {
                IdPatra.RemoveRange(idPater.Count,IdPatra.Count- idPater.Count);
            }
        }

        /// <summary>
        /// Vrátí ostatní spoluvlastníky jednotky kromě zadané osoby
        /// </summary>
        public string VratOstatniSpoluvlastniky(Osoba osoba, bool seSlovemSpoluvlastnici = true)
        {
            var spoluvlastniciString = string.Join(", ", Vlastnici.Where(o => o != osoba).Select(j => j.PrijemniJmenoAFirma));
            if (string.IsNullOrEmpty(spoluvlastniciString))
                return string.Empty;

            return $"{(seSlovemSpoluvlastnici ? "Spoluvlastníci: " : "")}{spoluvlastniciString}";
        }


        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var o = (Jednotka)other;

            // Two units count as equal either by Id or by the same name, share and ownership-sheet
            // text. GetHashCode uses only the name, so units equal by content hash alike.
            if (Id == o.Id || (Nazev == o.Nazev && PodilNaDome == o.PodilNaDome && ListVlastnictvi == o.ListVlastnictvi))
                return true;

            return false;
        }

        protected bool Equals(Jednotka other)
        {
            return base.Equals(other) && string.Equals(Nazev, other.Nazev) && string.Equals(ListVlastnictvi, other.ListVlastnictvi) && PodilNaDome == other.PodilNaDome;
        }

        public override int GetHashCode() => (Nazev ?? string.Empty).GetHashCode();

        /// <summary>
        /// Nazev - PrimarniOsobyString
        /// </summary>
        public override string ToString()
        {
            return $"{Nazev} - {PrimarniOsobyString}";
        }

        public Jednotka()
        {
            // Needs Databaze.Ciselniky to be loaded with at least one unit type. An empty list
            // makes FirstOrDefault return null, and reading its Id then throws.
            IdTypJednotky = Databaze.Ciselniky.TypyJednotek.FirstOrDefault().Id;
            IdPatra = new List<Guid>();
            IdVchody = new List<Guid>();
            TlacitkaVMapce = new List<string>();
            PodilNaDome = string.Empty;
        }
    }
}

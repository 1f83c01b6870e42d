using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SVJManazer.Data;

namespace SVJManazer.Data
{
    /// <summary>
    /// Osoba, která vlastní jednotku
    ///</summary>
    public class Osoba : ObecnyObjekt
    {
        /// <summary>
        /// Příjmení
        /// </summary>
        public string Prijmeni { get; set; }

        /// <summary>
        /// Jméno
        /// </summary>
        public string Jmeno { get; set; }

        /// <summary>
        /// Tituly opřed
        /// </summary>
        public string TitulyPred { get; set; }

        /// <summary>
        /// Tituly po
        /// </summary>
        public string TitulyZa { get; set; }

        ///<summary>
        /// Firma
        /// </summary>

        public string Firma { get; set; }

        /// <summary>
        /// Ičo
        /// </summary>
        public string Ico { get; set; }

        /// <summary>
        /// Dic
        /// </summary>
        public string Dic { get; set; }

        /// <summary>
        /// Číslo účtu
        /// </summary>
        public string CisloUctu { get; set; }

        /// <summary>
        /// Datová schránka
        /// </summary>
        public string DatovaSchranka { get; set; }

        /// <summary>
        /// Rodné číslo
        /// </summary>
        public string RodneCislo { get; set; }

        /// <summary>
        /// Osoba je v insolvenci
        /// </summary>
        public bool Insolvence { get; set; }

        /// <summary>
        /// Osoba je v likvidaci
        /// </summary>
        public bool Likvidace { get; set; }

        /// <summary>
        /// Osoba má dluh vůči spolku
        /// </summary>
        public bool Dluznik { get; set; }

        /// <summary>
        /// Poznámky k dluhu a insolvenci
        /// </summary>
        public string PoznamkyKDluhuAInsolvenci { get; set; }

        /// <summary>
        ///  Dlužná částka
        /// </summary>
        public string DluznaCastka { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public List<string> Emaily { get; set; }

        /// <summary>
        /// Telefony
        /// </summary>
        public List<string> Telefony { get; set; }

        /// <summary>
        /// Adresa
        /// </summary>
        public string Adresa { get; set; }

        /// <summary>
        /// Popis
        /// </summary>
        public string Popis { get; set; }

        /// <summary>
        /// Služba = nevlastník ale je rezident
        /// </summary>
        public bool JeSluzba { get; set; }

        /// <summary>
        /// Fotografie
        /// </summary>
        public string Fotografie { get; set; }


        /// <summary>
        /// Hodnocení osoby
        /// </summary>
        public EnumHodnoceni HodnoceniOsoby { get; set; }

        #region Priznaky
        public bool Priznak1 { get; set; }
        public bool Priznak2 { get; set; }
        public bool Priznak3 { get; set; }
        public bool Priznak4 { get; set; }
        public bool Priznak5 { get; set; }
        #endregion

        /// <summary>
        /// Vrací pro oslovení jméno a pokud existuje i firmu
        /// </summary>
        [XmlIgnore]
        public string PrijemniJmenoAFirma
        {
            get
            {
                // Builds "Firma (Příjmení Jméno)". The brackets appear only when a company and at
                // least one name part are both present, e.g. Firma "ABC" with Prijmeni "Novák"
                // gives "ABC (Novák)".
                var prijemniJmeno = Firma;
                if (!string.IsNullOrEmpty(Firma))
                {
                    if (!string.IsNullOrEmpty(Jmeno) || !string.IsNullOrEmpty(Prijmeni))
                        prijemniJmeno += " (";
                }
                prijemniJmeno += Prijmeni;
                if (!string.IsNullOrEmpty(Prijmeni) && !string.IsNullOrEmpty(Jmeno))
                    prijemniJmeno += " ";
                prijemniJmeno += Jmeno;

                if (!string.IsNullOrEmpty(Firma))
                {
                    if (!string.IsNullOrEmpty(Jmeno) || !string.IsNullOrEmpty(Prijmeni))
                        prijemniJmeno += ")";
                }
                return prijemniJmeno;
            }

        }

        /// <summary>
        /// Vrací pro oslovení jméno ale nevrací jméno pokud je vyplněná firma
        /// </summary>
        [XmlIgnore]
        public string PrijemniJmenoNeboFirma
        {
            get
            {
                // The company name takes precedence. The personal name is used only when Firma is
                // empty.
                var prijemniJmeno = Firma;
                if (!string.IsNullOrEmpty(Firma))
                {
                    return prijemniJmeno;
                }
                prijemniJmeno += Prijmeni;

                if (!string.IsNullOrEmpty(Prijmeni) && !string.IsNullOrEmpty(Jmeno))
                    prijemniJmeno += " ";
                prijemniJmeno += Jmeno;
                return prijemniJmeno;
            }
        }

        /// <summary>
        /// Vrátí toString s adresou
        /// </summary>
        [XmlIgnore]
        public string ToStringSAdresou
        {
            get
            {
                if (!string.IsNullOrEmpty(AdresaString))
                {
                    return ToString() + $" ({AdresaString})";
                }

                return ToString();
            }
        }

        /// <summary>
        /// Výpis emailu do pole v jednom stringu
        /// </summary>
        [XmlIgnore]
        public string EmailyString
        {
            get
            {
                if (Emaily != null)
                {
                    return string.Join(", ", Emaily);
                }

                return string.Empty;
            }
            set
            {
                Emaily.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Emails are split on spaces as well, so any value that contains a space is
                    // broken into several entries.
                    var tempEmaily = value.Split(new[] { " ", ",", ";", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    Emaily.AddRange(tempEmaily);
                }
            }
        }

        /// <summary>
        /// Výpis telefonu do pole v jednom stringu
        /// </summary>
        [XmlIgnore]
        public string TelefonyString
        {
            get
            {
                if (Telefony != null)
                {
                    return string.Join(", ", Telefony);
                }

                return string.Empty;
            }
            set
            {
                Telefony.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Spaces are removed before splitting, so "777 123 456" is stored as the
                    // single entry "777123456".
                    var tempTelefony = value.Replace(" ", "").Split(new[] { ",", ", ", ";", "; ", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    Telefony.AddRange(tempTelefony);
                }
            }
        }

        /// <summary>
        /// Výpis adresy do stringu
        /// </summary>
        [XmlIgnore]
        public string AdresaString
        {
            get
            {
                if (Adresa != null)
                {
                    return Adresa;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Výpis vazeb osoby
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyOsoby
        {
            get
            {
                return FiltryVazeb.VyfiltrujPodleVybranehoDomu(FiltryVazeb.VyfiltrujPodleAktualnich(FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), Id))).Where(v => v.Jednotka != null);
            }
        }

        /// <summary>
        /// Výpis vazeb osoby - včetně neaktuálních
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VsechnyVazbyOsoby
        {
            get
            {
                return FiltryVazeb.VyfiltrujPodleIdOsoby(Databaze.VratVazby(), Id).Where(v => v.Jednotka != null);
            }
        }

        /// <summary>
        /// Vrací byty osoby
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyOsobyByty
        {
            get { return VazbyOsoby.Where(v => v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeBytova); }
        }

        /// <summary>
        /// Výpis bytů s jejich vzthy
        /// </summary>
        [XmlIgnore]
        public string BytyString
        {
            get
            {
                return string.Join(", ", VazbyOsoby.Where(v => v.Jednotka != null && v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeBytova).Select(v => ObecneStatickeMetody.DoplnSymbolVztahu(v) + v.Jednotka.Nazev));
            }
        }

        /// <summary>
        /// Vrací nebytové jednotky osoby
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyOsobyNebyty
        {
            get { return VazbyOsoby.Where(v => v.Jednotka.TypJednotky != null && !v.Jednotka.TypJednotky.JeBytova && !v.Jednotka.TypJednotky.JeGaraz); }
        }

        /// <summary>
        /// Výpis nebytových jednotek s jejich vzthy
        /// </summary>
        [XmlIgnore]
        public string NebytyString
        {
            get
            {
                return string.Join(", ", VazbyOsoby.Where(v => v.Jednotka.TypJednotky != null && !v.Jednotka.TypJednotky.JeBytova && !v.Jednotka.TypJednotky.JeGaraz).Select(v => ObecneStatickeMetody.DoplnSymbolVztahu(v) + v.Jednotka.Nazev));
            }
        }

        /// <summary>
        /// Vrací garáže osoby
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Vazba> VazbyOsobyGaraze
        {
            get { return VazbyOsoby.Where(v => v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeGaraz); }
        }

        /// <summary>
        /// Výpis garáží osoby
        /// </summary>
        [XmlIgnore]
        public string GarazeString
        {
            get
            {
                return string.Join(", ", VazbyOsoby.Where(v => v.Jednotka.TypJednotky != null && v.Jednotka.TypJednotky.JeGaraz).Select(v => ObecneStatickeMetody.DoplnSymbolVztahu(v) + v.Jednotka.Nazev));
            }
        }

        /// <summary>
        /// Vlastník je primárním vlastníkem některého čísla jednotky
        /// </summary>
        [XmlIgnore]
        public bool JePrimarni
        {
            get
            {
                return VazbyOsoby.Any(v => v.TypVazby != null && v.TypVazby.JePrimarni);
            }
        }

        /// <summary>
        /// Vypíše podíl vlastnictví v rámci domu
        /// </summary>
        [XmlIgnore]
        public string PodilNaDome
        {
            get
            {
                var procenta = VratPodilNaDomeFrac();
                // A zero share yields an empty string rather than "0/1", so people who are not
                // owners show nothing.
                if (procenta.Numerator != 0)
                {
                    return procenta.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Vypíše procenta vlastnictví v rámci domu
        /// </summary>
        [XmlIgnore]
        public string ProcentoNaDome
        {
            get
            {
                var procenta = VratPodilNaDomeFrac();
                if (procenta.Numerator != 0)
                {
                    return procenta.ToDouble().ToString("P2");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Vypíše podíl a procenta vlastnictví v rámci domu
        /// </summary>
        [XmlIgnore]
        public string PodilAProcentoNaDome
        {
            get
            {
                return PodilNaDome + (string.IsNullOrEmpty(ProcentoNaDome) ? "" : $" ({ProcentoNaDome})");
            }
            // Assignments are ignored. The empty setter appears only to allow a two-way binding.
            set { return; }
        }

        /// <summary>
        /// Vrací fraction o podílu na domě
        /// </summary>
        private Fraction VratPodilNaDomeFrac()
        {
            var procenta = new Fraction("0/1");

            // The share in the house is summed over primary links only, as the link's share in the
            // unit times the unit's share in the house. For example 1/2 of a unit that holds 1/40
            // gives 1/80.
            foreach (var v in FiltryVazeb.VyfiltrujPodlePrimarnich(VazbyOsoby))
            {
                procenta += v.PodilNaJednotceFrac * v.Jednotka.PodilNaDomeFrac;
            }

            return procenta;
        }

        /// <summary>
        /// Podíl na jednortilvých vazbách - využíváme v zobrazení na přehhledu smluv. Pro generování smluv je potřeba v první vazbě hledat
        /// </summary>
        [XmlIgnore]
        public string PodilNaSvazaneJednotce { get; set; }


        /// <summary>
        /// Temporální číslo jednotky hlavní které se dané číslo váže - pro nároky vlastníků
        /// </summary>
        [XmlIgnore]
        public string TempSvazanaJednotka { get; set; }

        #region Komixy

        /// <summary>
        /// Číselný popis pro dlužníky atd...
        /// </summary>
        [XmlIgnore]
        public int DluzniciAInsolvenceProSetrizeni
        {
            get
            {
                // Sort key: insolvency 0, liquidation 1, debtor 2, none 3. A person with several
                // flags is ranked by the most severe one.
                if (Insolvence) return 0;
                if (Likvidace) return 1;
                if (Dluznik) return 2;
                return 3;
            }
        }

        /// <summary>
        /// Nádpis pro uplatnění odesílání souhrnu insolvencí, likvidací a dlužníka
        /// </summary>
        [XmlIgnore]
        public string NazevPolozkyVSouhrnu
        {
            get
            {
                if (Insolvence) return $"Insolvence: {PrijemniJmenoAFirma}";
                if (Likvidace) return $"Likvidace: {PrijemniJmenoAFirma}";
                if (Dluznik) return $"Dlužník: {PrijemniJmenoAFirma}";
                return null;
            }
        }

        /// <summary>
        /// Pravé číslo pro potenciální dlužníky atd pro uplatnění odesílání souhrnu insolvencí, likvidací a dlužníka
        /// </summary>
        [XmlIgnore]
        public string PravyTextPolozkyVSouhrnu
        {
            get
            {
                if (Insolvence || Dluznik || Likvidace) return DluznaCastka;
                return null;
            }
        }

        /// <summary>
        /// Podrobný popis položky
        /// </summary>
        [XmlIgnore]
        public string PodrobnyTextPolozkyVSouhrnu
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Podrobný dílčí výpis z položky - více bodový
        /// </summary>
        [XmlIgnore]
        public List<string> PodrobnyVycetPolozkyVSouhrnu
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Exekuce evidovaná v KN
        /// </summary>
        [XmlIgnore]
        public bool ExekuceVKN
        {
            get { return false; }
        }

        /// <summary>
        /// Je rozebrané rozhodnutí, které nebylo vzato na vědomí v rámci VKN
        /// </summary>
        [XmlIgnore]
        public bool RizeniNevzataNaVedomiVKN
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Vrací string o novějších a změněnýh věcech u osoby
        /// </summary>
        [XmlIgnore]
        public string NoveZmeneneString
        {
            get
            {
                return "";
            }
        }

        #endregion


        /// <summary>
        /// ToString doplněný o informaci, zda osoba není vlastníkem
        /// </summary>
        [XmlIgnore]
        public string ToStringPlusJeNeniVlastnik
        {
            get { return ToString() + (JePrimarni ? "" : " (není vlastník)"); }
        }

        /// <summary>
        /// Je jiná osoba shodná s touto osobou?
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var o = (Osoba)other;

            // People with different Ids are still equal when any one identifier matches: a
            // non-empty IČO, a non-empty birth number, a non-empty company, or both name parts
            // compared case-insensitively. Equality therefore is not transitive, and it does not
            // agree with the Id-only GetHashCode.
            if (Id != o.Id)
            {
                if ((string.IsNullOrEmpty(Ico) || Ico != o.Ico) && (string.IsNullOrEmpty(RodneCislo) || RodneCislo != o.RodneCislo) && (string.IsNullOrEmpty(Firma) || Firma != o.Firma) && (string.IsNullOrEmpty(Prijmeni)
                                                                                                                                                                              || string.IsNullOrEmpty(Jmeno) || (Prijmeni?.ToLower() != o.Prijmeni?.ToLower()) || (Jmeno?.ToLower() != o.Jmeno?.ToLower())))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Je jiná osoba shodná s touto osobou ve všech identifikačních údajích?
        /// </summary>
        public bool TotallyEquals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var o = (Osoba)other;

            if (Id != o.Id)
            {
                // Strict variant: with different Ids, every identifier has to match, with empty
                // values compared as ordinary values and names compared case-insensitively.
                if (Ico != o.Ico || RodneCislo != o.RodneCislo || Firma != o.Firma || (Prijmeni?.ToLower() != o.Prijmeni?.ToLower()) || (Jmeno?.ToLower() != o.Jmeno?.ToLower()))
                {
                    return false;
                }
            }

            return true;
        }

        protected bool Equals(Osoba other)
        {
            // Because && binds tighter than ||, matching IČO values alone make this true, and two
            // empty IČO strings count as a match.
            return base.Equals(other) && string.Equals(Prijmeni, other.Prijmeni) && string.Equals(Jmeno, other.Jmeno) && string.Equals(Firma, other.Firma) || string.Equals(Ico, other.Ico);
        }

        /// <summary>
        /// Vypíše jméno a pokud existuje i firmu
        /// </summary>
        public override string ToString()
        {
            var jmenoAFirma = Firma;
            if (!string.IsNullOrEmpty(Firma))
            {
                if (!string.IsNullOrEmpty(Jmeno) || !string.IsNullOrEmpty(Prijmeni))
                    jmenoAFirma += " (";
            }
            jmenoAFirma += Prijmeni;
            if (!string.IsNullOrEmpty(Prijmeni) && !string.IsNullOrEmpty(Jmeno))
                jmenoAFirma += " ";
            jmenoAFirma += Jmeno;

            if (!string.IsNullOrEmpty(Firma))
            {
                if (!string.IsNullOrEmpty(Jmeno) || !string.IsNullOrEmpty(Prijmeni))
                    jmenoAFirma += ")";
            }
            return jmenoAFirma;
        }

        public Osoba()
        {
            Emaily = new List<string>();
            Telefony = new List<string>();
            Ico = string.Empty;
            RodneCislo = string.Empty;
            Popis = string.Empty;
            HodnoceniOsoby = EnumHodnoceni.Neutrální;
        }
    }
}

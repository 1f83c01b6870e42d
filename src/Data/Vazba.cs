using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SVJManazer.Data
{
    /// <summary>
    /// Vazba rezprezentuje vazbu mezi jednotkou a osobou.
    /// </summary>
    public class Vazba : ObecnyObjekt
    {
        #region KONSTUKTORY
        /// <summary>
        /// Vytvori instanci tridy Vazba.
        /// </summary>
        public Vazba()
        {
            this.PodilNaJednotce = "0";
        }


        /// <summary>
        /// Vytvori instanci tridy Vazba.
        /// </summary>
        /// <param name="idJednotky">Id jednotky.</param>
        /// <param name="idOsoby">Id osoby.</param>
        /// <param name="idTypVazby">Id typu vazby.</param>
        /// <param name="platnostOd">Období platnosti od.</param>
        /// <param name="platnostDo">Období platnosti do.</param>
        /// <param name="vKNOd">Období od kdy je podílník vlastníkem dle VKN.</param>
        /// <param name="vKNDo">Období do kdy je podílník vlastníkem dle VKN.</param>
        public Vazba(Guid idJednotky, Guid idOsoby, Guid idTypVazby, DateTime? platnostOd, DateTime? platnostDo, DateTime? vKNOd, DateTime? vKNDo)
        {
            this.IdJednotky = idJednotky;
            this.IdOsoby = idOsoby;
            this.IdTypVazby = idTypVazby;
            this.PlatnostOd = platnostOd;
            this.PlatnostDo = platnostDo;
            this.VKNOd = vKNOd;
            this.VKNDo = vKNDo;
            this.PodilNaJednotce = "0";
        }
        #endregion


        #region PROPERTIES
        /// <summary>Id jednotky.</summary>
        public Guid IdJednotky { get; set; }

        /// <summary>Id osoby.</summary>
        public Guid IdOsoby { get; set; }

        /// <summary>Id typu vazby.</summary>
        public Guid IdTypVazby { get; set; }

        /// <summary>Období platnosti od.</summary>
        public DateTime? PlatnostOd { get; set; }

        /// <summary>Období platnosti do.</summary>
        public DateTime? PlatnostDo { get; set; }

        /// <summary>Období od kdy je podílník vlastníkem dle VKN.</summary>
        public DateTime? VKNOd { get; set; }

        /// <summary>Období do kdy je podílník vlastníkem dle VKN.</summary>
        public DateTime? VKNDo { get; set; }

        /// <summary> Podíl na jednotce.</summary>
        public string PodilNaJednotce { get; set; }

        /// <summary>Řetezec zastupce ktery ma povereni podepisovat (nebo vetovat) za tuto osobu, nebo '' pokud tato vazba nikoho nezastupuje. </summary>
        public string PoverenyZastupce { get; set; }

        /// <summary> Vlastnena cast, pokud je null, vypoce se do reportu standardne.</summary>
        public string VlastnenaCast { get; set; }

        /// <summary>Osoba s daným Id v rámci Dat.VybranyDum.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Osoba Osoba
        {
            get { return FiltryOsob.VyfiltrujPodleId(Databaze.VratOsoby(), IdOsoby); }
            // The setter stores only the Id; the getter looks the person up again on every read.
            set { IdOsoby = value.Id; }
        }

        /// <summary>Jednotka s daným Id v rámci Dat.VybranyDum.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Jednotka Jednotka
        {
            // Looks first in Databaze.VybranyDum, then falls back to every house from
            // Databaze.VratDomy, so a link whose unit sits in another house still resolves;
            // returns null when no house holds IdJednotky.
            get
            {
                Jednotka jednotka = null;
                Dum dum = Databaze.VybranyDum;
                if (dum != null) jednotka = FiltryJednotek.VyfiltrujPodleId(dum.Jednotky, IdJednotky);

                if (jednotka == null)
                {
                    List<Dum> domy = Databaze.VratDomy();

                    foreach (Dum d in domy)
                    {
                        jednotka = FiltryJednotek.VyfiltrujPodleId(d.Jednotky, IdJednotky);
                        if (jednotka != null) return jednotka;
                    }
                }

                return jednotka;
            }
            set { IdJednotky = value.Id; }
        }

        /// <summary>TypVazby s daným Id v rámci Dat.Ciselniky.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public TypVazby TypVazby
        {
            get { return Databaze.Ciselniky.VratTypVazby(IdTypVazby); }
            set { IdTypVazby = value.Id; }
        }

        /// <summary>Zjistí zda je vazba na dané jednotce platná v daný čas dle datumu  PlatnostOd PlatnostDo a dle datumu VKNOd a VKNDo </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool JeAktualni
        {
            get
            {
                // A link counts as current when either the usage period or the land-registry
                // period contains today, or when all four dates are null. Only the date part is
                // compared, so a PlatnostDo of today still counts as current all day.
                DateTime now = DateTime.Today;

                if (PlatnostOd != null && PlatnostOd <= now && PlatnostDo != null && now <= PlatnostDo) { return true; }
                // A missing start means open from the beginning; a missing end is handled by the
                // next check as open to the future.
                if (PlatnostOd == null && PlatnostDo != null && now <= PlatnostDo) { return true; }
                if (PlatnostOd != null && PlatnostOd <= now && PlatnostDo == null) { return true; }

                if (VKNOd != null && VKNOd <= now && VKNDo != null && now <= VKNDo) { return true; }
                if (VKNOd == null && VKNDo != null && now <= VKNDo) { return true; }
                if (VKNOd != null && VKNOd <= now && VKNDo == null) { return true; }

                // One period with both ends null does not make the link current on its own; only
                // all four being null does.
                if (PlatnostOd == null && PlatnostDo == null && VKNOd == null && VKNDo == null) { return true; }

                return false;
            }
        }

        /// <summary>Zjistí zda je vazba na dané jednotce platná v daný čas dle datumu  VKNOd a VKNDo </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool JeAktualniVKN
        {
            get
            {
                DateTime now = DateTime.Today;

                if (VKNOd != null && VKNOd <= now && VKNDo != null && now <= VKNDo) { return true; }
                if (VKNOd == null && VKNDo != null && now <= VKNDo) { return true; }
                if (VKNOd != null && VKNOd <= now && VKNDo == null) { return true; }

                // Unlike JeAktualni, an entirely empty registry period counts as current here.
                if (VKNOd == null && VKNDo == null) { return true; }

                return false;
            }
        }

        /// <summary>
        /// Same rule as JeAktualniVKN, but checked against the given date instead of today; the
        /// time of day in datum takes part in the comparison.
        /// </summary>
        public bool JeAktualniVKNKDatu(DateTime datum)
        {
            if (VKNOd != null && VKNOd <= datum && VKNDo != null && datum <= VKNDo) { return true; }
            if (VKNOd == null && VKNDo != null && datum <= VKNDo) { return true; }
            if (VKNOd != null && VKNOd <= datum && VKNDo == null) { return true; }

            if (VKNOd == null && VKNDo == null) { return true; }

            return false;
        }

        /// <summary>Zjistí zda je vazba na dané jednotce platná v daný čas dle datumu  PlatnostOd a PlatnostDo</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool JeAktualniPlatnost
        {
            get
            {
                DateTime now = DateTime.Today;

                if (PlatnostOd != null && PlatnostOd <= now && PlatnostDo != null && now <= PlatnostDo) { return true; }
                if (PlatnostOd == null && PlatnostDo != null && now <= PlatnostDo) { return true; }
                if (PlatnostOd != null && PlatnostOd <= now && PlatnostDo == null) { return true; }

                if (PlatnostOd == null && PlatnostDo == null) { return true; }

                return false;
            }
        }

        /// <summary>Podíl na jednotce převedený na Fraction.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Fraction PodilNaJednotceFrac
        {
            get
            {
                // Any value Fraction cannot parse falls back to zero instead of throwing, so
                // bindings never fail on bad text.
                try
                {
                    // This getter writes back to PodilNaJednotce: empty becomes "0" and "1/1"
                    // becomes "1", so reading the fraction can change the stored text.
                    if (string.IsNullOrEmpty(PodilNaJednotce)) PodilNaJednotce = "0";
                    if (PodilNaJednotce == "1/1") PodilNaJednotce = "1";
                    return new Fraction(PodilNaJednotce);
                }
                catch (Exception)
                {

                }
                return new Fraction("0/1");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string ProcentoNaJednotce
        {
            get
            {
                // P2 formats with the current culture, so 1/4 gives something like "25.00 %"; the
                // separator and spacing follow the culture.
                return PodilNaJednotceFrac.ToDouble().ToString("P2");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string ProcentoVlastneneCastiJednotkyNaDome
        {
            get
            {
                // The owner's share of the whole house is the product of the share in the unit and
                // the unit's share in the house, e.g. 1/2 of a unit holding 1/10 of the house
                // gives 1/20, shown as 5.00 %.
                return (PodilNaJednotceFrac * (Jednotka?.PodilNaDomeFrac ?? new Fraction("0/1"))).ToDouble().ToString("P2");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string PodilVlastneneCastiJednotkyNaDome
        {
            get
            {
                // Same product as ProcentoVlastneneCastiJednotkyNaDome, but returned as a fraction
                // string through Fraction's string conversion.
                return (string)(PodilNaJednotceFrac * (Jednotka?.PodilNaDomeFrac ?? new Fraction("0/1")));
            }
        }

        /// <summary>Ostatní spoluvlastníci jednotky této vazby kromě osoby vazby.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string SpoluvlastniciJednotky
        {
            get { return Jednotka?.VratOstatniSpoluvlastniky(Osoba, false); }
        }


        [System.Xml.Serialization.XmlIgnore]
        public string PodilAProcentoNaJednotce
        {
            // Shows the stored text and its percentage together, e.g. "1/2 (50.00 %)". The empty
            // setter lets two-way bindings accept edits that are thrown away.
            get { return $"{PodilNaJednotce} ({ProcentoNaJednotce})"; }
            set { }
        }

        /// <summary>Textové vyjádření platnosti -> <see cref = "PlatnostOd" />, <see cref = "PlatnostDo" />.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Platnost
        {
            get
            {
                // DateTime.MinValue and DateTime.MaxValue act as open ends; the setter stores them
                // for one-sided input, so here they are shown as if the date were missing.
                if (PlatnostOd != null && PlatnostDo != null && PlatnostOd.Value.Date != DateTime.MinValue.Date && PlatnostDo.Value.Date != DateTime.MaxValue.Date) return String.Format("{0} - {1}", PlatnostOd.Value.ToShortDateString(), PlatnostDo.Value.ToShortDateString());
                if (PlatnostOd != null && PlatnostOd.Value.Date != DateTime.MinValue.Date) return String.Format("{0} {1}", Properties.Texty.Vazba_PlatnostOd, PlatnostOd.Value.ToShortDateString());
                if (PlatnostDo != null && PlatnostDo.Value.Date != DateTime.MaxValue.Date) return String.Format("{0} {1}", Properties.Texty.Vazba_PlatnostDo, PlatnostDo.Value.ToShortDateString());
                return string.Empty;
            }
            set
            {
                DateTime datumOd = DateTime.MinValue; DateTime datumDo = DateTime.MaxValue;
                // Text like "od X do Y" is rewritten to "X - Y" so the range split below can
                // handle it.
                if (value.Contains(Properties.Texty.Vazba_PlatnostOd) && value.Contains(Properties.Texty.Vazba_PlatnostDo))
                    value = value.Replace(Properties.Texty.Vazba_PlatnostOd, "").Replace(Properties.Texty.Vazba_PlatnostDo, "-");
                // Splits on a hyphen and on an en dash. Dates that themselves contain a hyphen
                // split into more than two parts and fall through to the one-sided branches.
                string[] re = value.Split(new string[] { "-", "–" }, StringSplitOptions.RemoveEmptyEntries);
                // If the text does not parse, no branch matches and both dates stay as they were.
                if (re.Length == 2) { if (DateTime.TryParse(re[0].Trim(), out datumOd) && DateTime.TryParse(re[1].Trim(), out datumDo)) { PlatnostOd = datumOd; PlatnostDo = datumDo; return; } }
                else if (value.StartsWith(Properties.Texty.Vazba_PlatnostDo)) { if (DateTime.TryParse(value.Replace(Properties.Texty.Vazba_PlatnostDo, "").Trim(), out datumDo)) { PlatnostOd = DateTime.MinValue; PlatnostDo = datumDo; return; } }
                else if (DateTime.TryParse(value.Replace(Properties.Texty.Vazba_PlatnostOd, "").Trim(), out datumOd)) { PlatnostOd = datumOd; PlatnostDo = DateTime.MaxValue; return; }
            }
        }

        /// <summary>Textové vyjádření platnosti -> <see cref = "VKNOd" />, <see cref = "VKNDo" /></summary>
        [System.Xml.Serialization.XmlIgnore]
        public string VKN
        {
            get
            {
                // Same display rules as Platnost: MinValue and MaxValue count as open ends.
                if (VKNOd != null && VKNDo != null && VKNOd.Value.Date != DateTime.MinValue.Date && VKNDo.Value.Date != DateTime.MaxValue.Date) return String.Format("{0} - {1}", VKNOd.Value.ToShortDateString(), VKNDo.Value.ToShortDateString());
                if (VKNOd != null && VKNOd.Value.Date != DateTime.MinValue.Date) return String.Format("{0} {1}", Properties.Texty.Vazba_PlatnostOd, VKNOd.Value.ToShortDateString());
                if (VKNDo != null && VKNDo.Value.Date != DateTime.MaxValue.Date) return String.Format("{0} {1}", Properties.Texty.Vazba_PlatnostDo, VKNDo.Value.ToShortDateString());
                return string.Empty;
            }
            set
            {
                DateTime datumOd = DateTime.MinValue; DateTime datumDo = DateTime.MaxValue;
                // Same parsing rules as the Platnost setter, applied to the land-registry dates.
                if (value.Contains(Properties.Texty.Vazba_PlatnostOd) && value.Contains(Properties.Texty.Vazba_PlatnostDo))
                    value = value.Replace(Properties.Texty.Vazba_PlatnostOd, "").Replace(Properties.Texty.Vazba_PlatnostDo, "-");
                string[] re = value.Split(new string[] { "-", "–" }, StringSplitOptions.RemoveEmptyEntries);
                if (re.Length == 2) { if (DateTime.TryParse(re[0].Trim(), out datumOd) && DateTime.TryParse(re[1].Trim(), out datumDo)) { VKNOd = datumOd; VKNDo = datumDo; return; } }
                else if (value.StartsWith(Properties.Texty.Vazba_PlatnostDo)) { if (DateTime.TryParse(value.Replace(Properties.Texty.Vazba_PlatnostDo, "").Trim(), out datumDo)) { VKNOd = DateTime.MinValue; VKNDo = datumDo; return; } }
                else if (DateTime.TryParse(value.Replace(Properties.Texty.Vazba_PlatnostOd, "").Trim(), out datumOd)) { VKNOd = datumOd; VKNDo = DateTime.MaxValue; return; }
            }
        }

        /// <summary>Textové vyjádření KN a platnosti pro ToolTipy v coboxech</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string VKNaPlatnostToolTip
        {
            get
            {
                string ret = string.Empty;
                string kn = VKN;
                string platnost = Platnost;

                // The registry line comes first; a line break is added only when both parts are
                // present, and the result is empty when both are empty.
                if (!string.IsNullOrEmpty(kn)) ret = $"V KN: {kn}";
                if (!string.IsNullOrEmpty(platnost))
                {
                    if (!string.IsNullOrEmpty(ret)) ret += Environment.NewLine;
                    ret += $"Užívání: {platnost}";
                }

                return ret;
            }
        }


        /// <summary>Filtrovaný seznam jednotek simulující property Jednotky v <see cref="Databaze" />.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollection<Jednotka> Jednotky
        {
            get
            {
                // This getter needs Databaze.VybranyDum to be set; unlike the Jednotka getter it
                // does not fall back to the other houses.
                List<Jednotka> jednotky = Databaze.VybranyDum.Jednotky;
                List<Jednotka> filtrovaneJednotky = FiltryJednotek.SetridDefaultne(jednotky).ToList();                                                        //filtr VSECH -> seřazených defaultním filtrem
                // Each read builds a new collection from the default sort, so changes made to it
                // are not kept in the database lists.
                return new ObservableCollection<Jednotka>(filtrovaneJednotky);
            }
        }

        /// <summary>Filtrovaný seznam osob simulující property Osoby v <see cref="Databaze" />.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollection<Osoba> Osoby
        {
            get
            {
                List<Osoba> osoby = Databaze.VratOsoby();
                List<Osoba> filtrovaneOsoby = FiltryOsob.SetridDefaultne(osoby).ToList();                                                        //filtr VSECH -> seřazených defaultním filtrem
                return new ObservableCollection<Osoba>(filtrovaneOsoby);
            }
        }

        /// <summary>Seznam typů vazby simulující property TypyVazeb v <see cref="Databaze.Ciselniky" />.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollection<TypVazby> TypyVazeb
        {
            get
            {
                return new ObservableCollection<TypVazby>(Databaze.Ciselniky.TypyVazeb);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string TempHlas
        {
            get
            {
                // Finds the voting entry by this link's person, so it depends on both
                // VybranaHlasovaciData and Osoba being resolvable.
                return Databaze.VybranaHlasovaciData.VratHlasovaciEntituPodleHlasujiciOsoby(Osoba).Hlas.ToString();
            }
        }


        #endregion


        #region METHODS
        /// <summary>Porovná index Id.</summary>
        public override bool Equals(object other)
        {
            // Two links with different Ids still count as equal when they join the same unit and
            // person and share either the same PlatnostOd or the same VKNOd; a missing date on
            // both sides is no shared date.
            if (other == null || GetType() != other.GetType()) return false;
            Vazba vazba = (Vazba)other;
            if (Id != vazba.Id) {
                if (IdJednotky == vazba.IdJednotky && IdOsoby == vazba.IdOsoby)
                {
                    if ((PlatnostOd != null && PlatnostOd == vazba.PlatnostOd) || (VKNOd != null && VKNOd == vazba.VKNOd)) return true;
                }
                return false;
            };
            return true;
        }

        /// <summary>Porovná index Id.</summary>
        protected bool Equals(Vazba other)
        {
            // Unlike the override above, this also needs base equality to hold before the unit,
            // person and date checks.
            if (base.Equals(other) && IdJednotky == other.IdJednotky && IdOsoby == other.IdOsoby)
            {
                if (PlatnostOd == other.PlatnostOd || VKNOd == other.VKNOd) return true;
            }
            return false;
        }

        /// <summary>Vrací řetězec v podobě "Osoba.ToString() - Jednotka.ToString()"</summary>
        public override string ToString()
        {
            // The null-conditional operators let a link whose person or unit can no longer be
            // found still print, with an empty part on that side.
            return Osoba?.ToString() + " - " + Jednotka?.ToString();
        }
        #endregion
    }
}

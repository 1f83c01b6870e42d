/*
 * Stores one resolution's vote shares as Fraction values for yes, no, abstain and invalid. From
 * these it derives turnout, per-option percentages, the quorum check and the winning option. When
 * ZeVsechVlastniku is set, turnout is fixed at one, so every share is measured against all owners
 * rather than against the votes cast.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class Hlasy
    {
        public Hlasy()
        {
            Ano = new Fraction(0);
            Ne = new Fraction(0);
            Zdrzel = new Fraction(0);
            Neplatny = new Fraction(0);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so all four shares start at zero before the
        /// flag is set.
        /// </summary>
        public Hlasy(bool zeVsechVlastniku = false) : this()
        {
            ZeVsechVlastniku = zeVsechVlastniku;
        }

        public Fraction Ano { get; set; }
        public Fraction Ne { get; set; }
        public Fraction Zdrzel { get; set; }
        public Fraction Neplatny { get; set; }

        public Fraction VsechnyOdevzdane => !ZeVsechVlastniku ? Ano + Ne + Zdrzel + Neplatny : (Fraction)1;

        public bool ZeVsechVlastniku { get; set; }

        [XmlIgnore]
        public string ProcentaUcast => VsechnyOdevzdane.ToPercent(2);

        [XmlIgnore]
        public string ProcentaAno => (Ano / VsechnyOdevzdane).ToPercent(2);

        [XmlIgnore]
        public string ProcentaNe => (Ne / VsechnyOdevzdane).ToPercent(2);

        [XmlIgnore]
        public string ProcentaZdrzel => (Zdrzel / VsechnyOdevzdane).ToPercent(2);

        [XmlIgnore]
        public string ProcentaNeplatny => (Neplatny / VsechnyOdevzdane).ToPercent(2);

        public bool Usnasenischopni(Fraction kvorumUcasti)
        {
            // Quorum holds when every vote is in (turnout exactly 1) or when turnout is strictly
            // above the threshold; with a threshold of 1/2, turnout 1/2 fails and 0.51 passes.
            return VsechnyOdevzdane.ToDouble() == 1.0 || VsechnyOdevzdane.ToDouble() > kvorumUcasti.ToDouble();
        }

        public EnumHlas VysledekHlasovani(Fraction kvorumPrijeti, bool vcetneProtiZdrzel = false)
        {
            double procentaAnoDouble = (Ano / (ZeVsechVlastniku ? (Fraction)1 : VsechnyOdevzdane)).ToDouble();
            double procentaNeDouble = (Ne / (ZeVsechVlastniku ? (Fraction)1 : VsechnyOdevzdane)).ToDouble();
            double procentaZdrzelDouble = (Zdrzel / (ZeVsechVlastniku ? (Fraction)1 : VsechnyOdevzdane)).ToDouble();
            double kvorum = kvorumPrijeti.ToDouble();
            bool jeJedna = kvorum == 1;

            // A share strictly above the threshold wins, except that a threshold of 1 is met by
            // equality. Example: yes 3/10, no 1/10 and abstain 1/10 give cast 1/2 and a yes share
            // of 0.6, so threshold 1/2 yields Pro; with ZeVsechVlastniku the share is 0.3 and it
            // does not.
            if (procentaAnoDouble > kvorum || procentaAnoDouble == kvorum && jeJedna)
            {
                return EnumHlas.Pro;
            }

            if (vcetneProtiZdrzel)
            {
                if (procentaNeDouble > kvorum || procentaNeDouble == kvorum && jeJedna)
                {
                    return EnumHlas.Proti;
                }

                if (procentaZdrzelDouble > kvorum || procentaZdrzelDouble == kvorum && jeJedna)
                {
                    return EnumHlas.Zdržel;
                }
            }

            return EnumHlas.Neplatný;
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Tato třída slouží jako evidence opravy majetku
    /// </summary>
    public class Oprava : ObecnyObjekt
    {
        /// <summary>
        /// Id osoby (nebo služby), která prováděla opravu
        /// </summary>
        public Guid IdOsoby { get; set; }

        /// <summary>
        /// Datum kdy byla oprava provedena
        /// </summary>
        public DateTime DatumOpravy { get; set; }

        #region Zobrazení na mřížce
        // pomocné kvůli gridu
        [XmlIgnore]
        public string OsobaString { get; set; }
        #endregion

        #region Osoba

        [XmlIgnore]
        public Osoba Osoba
        {
            // The Id is looked up among people first and then among services.
            get => Databaze.VratOsobu(IdOsoby) ?? Databaze.VratSluzbu(IdOsoby);
            // Setting null stores Guid.Empty, which matches no person or service.
            set => IdOsoby = value != null ? value.Id : Guid.Empty;
        }

        [XmlIgnore]
        public ObservableCollection<Osoba> Osoby => new ObservableCollection<Osoba>(FiltrySluzeb.SetridDefaultne(FiltrySluzeb.VyfiltrujPodleVybranehoDomu(Databaze.VratSluzby())).Concat(FiltryOsob.SetridPodleAbecedyPodlePrijmeniAFirem(Databaze.VratOsoby()))); // vrací seznam služeb vybraného domu a osob

        #endregion

        /// <summary>
        /// Přepsaná metoda ToString aby vypisovala název místo přetypovaného názvu třídy
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Nazev;
    }
}

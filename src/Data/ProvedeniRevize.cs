using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje provedení revize.
    /// </summary>
    public class ProvedeniRevize : ObecnyObjekt
    {
        /// <summary>
        /// Id osoby které byla revize provedena.
        /// </summary>
        public Guid IdOsoby { get; set; }

        /// <summary>
        /// Datum provedení revize.
        /// </summary>
        public DateTime DatumProvedeniRevize { get; set; }

        /// <summary>
        /// Jméno osoby kterou je položka revize vázána.
        /// </summary>
        [XmlIgnore]
        public string OsobaString { get; set; }

        /// <summary>
        /// Osoba přiřazená k položce revize.
        /// </summary>
        [XmlIgnore]
        public Osoba Osoba
        {
            // Same lookup as in PovereniUkolem: people first, then services.
            get => Databaze.VratOsobu(IdOsoby) ?? Databaze.VratSluzbu(IdOsoby);
            set => IdOsoby = value != null ? value.Id : Guid.Empty;
        }

        /// <summary>
        /// Seznam všech dostupných osob a služeb, které je možno evidovat v položce revize v kompaktní podobě pro <see cref="ComboBox"/> nebo <see cref="DataGrid"/>.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Osoba> Osoby
        {
            // Rebuilt on each read: services of the selected house, then people sorted by surname
            // and company.
            get
            {
                List<Osoba> osobyASluzby = new List<Osoba>();
                osobyASluzby.AddRange(FiltrySluzeb.SetridDefaultne(FiltrySluzeb.VyfiltrujPodleVybranehoDomu(Databaze.VratSluzby())));
                osobyASluzby.AddRange(FiltryOsob.SetridPodleAbecedyPodlePrijmeniAFirem(Databaze.VratOsoby()));
                return new ObservableCollection<Osoba>(osobyASluzby);
            }
        }

        public override string ToString()
        {
            return this.Nazev;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentuje pověřeného a zmocněnce k vyřešení úkolu.
    /// </summary>
    public class PovereniUkolem : ObecnyObjekt
    {
        /// <summary>
        /// Id osoby které je úkol přiřazen.
        /// </summary>
        public Guid IdOsoby { get; set; }

        /// <summary>
        /// Datum změny.
        /// </summary>
        public DateTime Datum { get; set; }

        /// <summary>
        /// Jméno osoby přiřazené k úkolu.
        /// </summary>
        [XmlIgnore]
        public string OsobaString { get; set; }

        /// <summary>
        /// Osoba přiřazená k úkolu
        /// </summary>
        [XmlIgnore]
        public Osoba Osoba
        {
            // Looks among people first, then among services, using the same id.
            get => Databaze.VratOsobu(IdOsoby) ?? Databaze.VratSluzbu(IdOsoby);
            set => IdOsoby = value != null ? value.Id : Guid.Empty;
        }

        /// <summary>
        /// Seznam všech dostupných osob a služeb, které je možno evidovat v úkolu v kompaktní podobě pro <see cref="System.Windows.Controls.ComboBox"/> nebo <see cref="System.Windows.Controls.DataGrid"/>.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Osoba> Osoby
        {
            // A new collection is built on every read, with services of the selected house first
            // and people after them.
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
            return Nazev;
        }
    }
}

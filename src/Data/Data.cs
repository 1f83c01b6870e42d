/*
 * Data is the root container for the application's lists of houses, people, services and bindings,
 * plus settings and change metadata, with defaults set in the constructor.
 */
using System;
using System.Collections.Generic;

namespace SVJManazer.Data
{
    public class Data
    {
        public Data()
        {
            Domy = new List<Dum>();
            Osoby = new List<Osoba>();
            Sluzby = new List<Sluzba>();
            Vazby = new List<Vazba>();
            // The default colour theme is given as a resource path string.
            BarevneTema = "Resources/default.xaml";
            CetnostZalohovani = 7;
            // Starts at DateTime.MinValue, the earliest representable date, until a backup time is
            // set.
            PosledniProvedenaZaloha = DateTime.MinValue;
        }

        public List<Dum> Domy { get; set; }
        public List<Osoba> Osoby { get; set; }
        public List<Sluzba> Sluzby { get; set; }
        public List<Vazba> Vazby { get; set; }

        /// <summary>
        /// PosledniZmena and NaposledyZmenil are not set by the constructor, so they start as
        /// default(DateTime) and null.
        /// </summary>
        public DateTime PosledniZmena { get; set; }
        public string NaposledyZmenil { get; set; }

        public string BarevneTema { get; set; }

        public int CetnostZalohovani { get; set; }

        public DateTime PosledniProvedenaZaloha { get; set; }

        public bool LogovatZmeny { get; set; }

    }
}

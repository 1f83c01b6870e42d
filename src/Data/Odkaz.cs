using SVJManazer.Data;
using System;
using System.IO;
using System.Windows.Media;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    public class Odkaz
    {
        public const string TypOdkazuWeb = "web";
        public const string TypOdkazuNedostupnySoubor = "???";

        public Guid Id { get; set; }

        public Odkaz()
        {
        }

        public Odkaz(string nazev, string cesta)
        {
            Nazev = nazev;
            Cesta = cesta;
        }

        public Odkaz(string nazev, string cesta, Guid id)
        {
            Nazev = nazev;
            Cesta = cesta;
            Id = id;
        }

        public string Nazev { get; set; }
        public string Cesta { get; set; }

        /// <summary>
        /// An existing file yields its extension without the dot, e.g. "pdf".
        /// </summary>
        public string Typ
        {
            get
            {
                if (File.Exists(Cesta))
                {
                    return Path.GetExtension(Cesta).Replace(".", "");
                }

                // A missing path, or a colon that is not part of "http:" or "https:", is taken as
                // a local path that does not exist, such as "C:\\x"; everything else counts as web.
                if (Cesta == null || (Cesta.Contains(":") && !Cesta.Contains("tp:") && !Cesta.Contains("tps:")))
                {
                    return TypOdkazuNedostupnySoubor;
                }

                return TypOdkazuWeb;
            }
        }

        [XmlIgnore]
        public Brush Foreground => new SolidColorBrush(Colors.Black);

        public override string ToString()
        {
            return Nazev;
        }
    }
}

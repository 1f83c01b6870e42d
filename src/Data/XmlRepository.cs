using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using SVJManazer.Data.Hlasovani;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reads and writes the program's XML files, relative to the working directory: the code
    /// lists, the users, the database (with its backups in SlozkaZalohy) and one .hla file per
    /// vote. Every write first keeps the previous file as a .bkp copy beside it, and a file that
    /// cannot be read is restored from that copy.
    /// </summary>
    public class XmlRepository
    {
        private const string NazevLogu = "zmenyDatabaze.log";

        /// <summary>Null when the file does not exist yet.</summary>
        public Ciselniky NactiXmlCiselniku()
        {
            return Nacti<Ciselniky>(Properties.Adresy.CestaKSouboruCiselniku, Properties.Texty.MessageBox_ChybaCiselniku,
                Properties.Texty.MessageBox_ChybaNacitaniCiselniku_Poskozen_Text, Properties.Texty.MessageBox_ChybaNacitaniCiselniku_NelzeNacist_Text);
        }

        public void ZapisXmlCiselniky(Ciselniky ciselniky)
        {
            Zapis(ciselniky, Properties.Adresy.CestaKSouboruCiselniku);
        }

        /// <summary>Null when the file does not exist yet.</summary>
        public Uzivatele NactiXmlUzivatele()
        {
            return Nacti<Uzivatele>(Properties.Adresy.CestaKSouboruUzivatele, Properties.Texty.MessageBox_ChybaDatabaze,
                Properties.Texty.MessageBox_ChybaNacitaniUzivatelu_Text, Properties.Texty.MessageBox_ChybaNacitaniUzivatelu_Text);
        }

        public void ZapisXmlUzivatele(Uzivatele uzivatele)
        {
            Zapis(uzivatele, Properties.Adresy.CestaKSouboruUzivatele);
        }

        /// <summary>
        /// An empty name loads the main database file, any other name is the path of a backup.
        /// A missing file gives an empty database.
        /// </summary>
        public Data NactiXmlDatabaze(string nazev)
        {
            string cesta = string.IsNullOrEmpty(nazev) ? Properties.Adresy.CestaKSouboruDatabaze : nazev;
            return Nacti<Data>(cesta, Properties.Texty.MessageBox_ChybaDatabaze,
                Properties.Texty.MessageBox_ChybaNacitaniDatabaze_Text, Properties.Texty.MessageBox_ChybaNacitaniDatabaze_Text) ?? new Data();
        }

        /// <summary>
        /// zaloha writes a new time-stamped *bkp file into SlozkaZalohy instead of the main file.
        /// A save of the main file appends the time and the user to the change log when
        /// LogovatZmeny is set.
        /// </summary>
        public void ZapisXmlDatabaze(Data data, bool zaloha)
        {
            if (zaloha)
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Properties.Adresy.SlozkaZalohy);
                string nazevZalohy = $"{Path.GetFileNameWithoutExtension(Properties.Adresy.CestaKSouboruDatabaze)}_{DateTime.Now:yyyyMMdd_HHmmss}.bkp";
                Zapis(data, Path.Combine(Properties.Adresy.SlozkaZalohy, nazevZalohy));
                return;
            }

            if (Zapis(data, Properties.Adresy.CestaKSouboruDatabaze) && data.LogovatZmeny)
            {
                ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Properties.Adresy.SlozkaZalohy);
                string uzivatel = string.IsNullOrEmpty(data.NaposledyZmenil) ? Properties.Texty.RadicDatabaze_NeznamyUzivatel : data.NaposledyZmenil;
                File.AppendAllText(Path.Combine(Properties.Adresy.SlozkaZalohy, NazevLogu), $"{data.PosledniZmena:yyyy-MM-dd HH:mm:ss}\t{uzivatel}{Environment.NewLine}", Encoding.UTF8);
            }
        }

        public HlasovaciData NactiXmlHlasovani(string cesta)
        {
            return Nacti<HlasovaciData>(cesta, Properties.Texty.MessageBox_ChybaDatabaze,
                Properties.Texty.MessageBox_ChybaNacitaniDatabaze_Text, Properties.Texty.MessageBox_ChybaNacitaniDatabaze_Text) ?? new HlasovaciData();
        }

        /// <summary>
        /// nazevSouboru is a bare name without folder and extension; characters a file name cannot
        /// hold are replaced.
        /// </summary>
        public void ZapisXmlHlasovani(HlasovaciData hlasovaciData, string nazevSouboru)
        {
            ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Properties.Adresy.SlozkaHlasovani);
            Zapis(hlasovaciData, Path.Combine(Properties.Adresy.SlozkaHlasovani, ObecneStatickeMetody.ReplaceInvalidChars(nazevSouboru) + ".hla"));
        }

        /// <summary>
        /// A file that cannot be read is restored from its .bkp copy, if there is one, and read
        /// again; when that fails too, the user is told and the exception is passed on, so a
        /// damaged file is never overwritten by empty data.
        /// </summary>
        private static T Nacti<T>(string cesta, string titulek, string textObnoveno, string textNelzeNacist) where T : class
        {
            if (!ObecneStatickeMetody.ExistujeSoubor(cesta))
            {
                return null;
            }
            try
            {
                return Deserializuj<T>(cesta);
            }
            catch (Exception)
            {
                // Without a .bkp copy the read below fails again and tells the user.
                if (!string.IsNullOrEmpty(ObecneStatickeMetody.VratBackupSouborPokudExistuje(cesta)))
                {
                    ObecneStatickeMetody.ObnovSouborZeZalohy(cesta);
                    Oznam(textObnoveno, titulek, false);
                }
            }
            try
            {
                return Deserializuj<T>(cesta);
            }
            catch (Exception)
            {
                Oznam(textNelzeNacist + Environment.NewLine + Path.GetFullPath(cesta), titulek, true);
                throw;
            }
        }

        private static T Deserializuj<T>(string cesta)
        {
            using (var stream = File.OpenRead(cesta))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>False when the file could not be written; the user has been told.</summary>
        private static bool Zapis<T>(T objekt, string cesta)
        {
            try
            {
                string slozka = Path.GetDirectoryName(cesta);
                if (!string.IsNullOrEmpty(slozka))
                {
                    ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(slozka);
                }
                ObecneStatickeMetody.VytvorZalohuSouboru(cesta);
                using (var writer = new StreamWriter(cesta, false, Encoding.UTF8))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, objekt);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Oznam(Properties.Texty.MessageBox_ChybaUkladaniDatabaze_Text + Environment.NewLine + ex.Message, Properties.Texty.MessageBox_ChybaDatabaze, true);
                return false;
            }
        }

        /// <summary>
        /// Kept apart so that the methods above touch no WPF type until a message is shown.
        /// </summary>
        private static void Oznam(string text, string titulek, bool chyba)
        {
            MessageBox.Show(text, titulek, MessageBoxButton.OK, chyba ? MessageBoxImage.Error : MessageBoxImage.Warning);
        }
    }
}

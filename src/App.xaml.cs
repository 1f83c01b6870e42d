using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using SVJManazer.Data;

namespace SVJManazer
{
    public partial class App : Application
    {
        /// <summary>
        /// The data is loaded before any window reads Databaze; a file that cannot be read has
        /// already been reported by XmlRepository, and the program ends rather than start empty.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            try
            {
                Databaze.NactiDataZDatabaze();
            }
            catch (Exception)
            {
                Shutdown(1);
                return;
            }
            NactiBarevneTema();
            ZazalohujPodleCetnosti();
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// The automatic backup: once CetnostZalohovani days have passed since the last one (0
        /// turns it off). The main file is saved too, so that it keeps the new backup date.
        /// </summary>
        private static void ZazalohujPodleCetnosti()
        {
            if (Databaze.CetnostZalohovani > 0 && (DateTime.Now - Databaze.PosledniProvedenaZaloha).TotalDays >= Databaze.CetnostZalohovani)
            {
                Databaze.ZazalohujDatabazi();
                Databaze.UlozDataDoDatabaze();
            }
        }

        /// <summary>
        /// Merges the dictionaries the way Nastaveni rebuilds them: the base styles, then the
        /// stored theme, which is the compiled default or a file from the Barvy folder.
        /// </summary>
        private void NactiBarevneTema()
        {
            string tema = Databaze.BarevneTema;
            if (string.IsNullOrEmpty(tema) || tema == "Resources/default.xaml" || !File.Exists(tema))
            {
                return;
            }
            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("Resources.xaml", UriKind.Relative) });
            using (XmlReader reader = XmlReader.Create(tema))
            {
                Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(reader));
            }
        }
    }
}

/*
 * Steps through the selected house's units one at a time and shows only those whose bindings lack
 * ownership dates, so the user can fill them in a grid. The counter field marks the next unit to
 * check and persists between calls. Nacist loads the list and starts the walk. Save, Skip and
 * every clean unit all lead back into NactiDalsiJednotku. When the list runs out, it reports
 * completion, saves the database and closes the host window. Cancel closes the window instead and
 * sets both the Canceled and Ukoncit flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    public partial class KontrolaIntegrity 
    {
        public bool Canceled { get; set; }
        public bool Ukoncit { get; set; }
        public bool EditovatVsechno;

        public List<Data.Jednotka> Jednotky;
        /// <summary>
        /// Index of the next unit to inspect. Nacist does not reset it, so calling Nacist again
        /// continues from where the walk stopped rather than from the first unit.
        /// </summary>
        public int counter;
        public Data.Jednotka AktualniJednotka;
        public List<Data.Vazba> VadneVazbyKJednotce = new List<Data.Vazba>();

        public delegate void NactiDetailJednotkyVKNEventHandler(Data.Jednotka jednotka);
        public event NactiDetailJednotkyVKNEventHandler UdalostNactiDetailJednotkyVKN;

        public KontrolaIntegrity()
        {
            InitializeComponent();
            Ukoncit = false;

            Loaded += KontrolaIntegrity_Loaded;
        }

        public KontrolaIntegrity(bool editovatVsechno) : this()
        {
            EditovatVsechno = editovatVsechno;
        }


        private void KontrolaIntegrity_Loaded(object sender, RoutedEventArgs e)
        {
            Nacist();
        }

        public void Nacist()
        {
            Jednotky = Data.Databaze.VratJednotkyVybranehoDomu();
            NactiDalsiJednotku();
        }

        public void NactiDalsiJednotku()
        {
            if (Jednotky.Count > counter)
            {
                AktualniJednotka = Jednotky[counter];
                counter++;

                VadneVazbyKJednotce.Clear();

                var vazby = Data.FiltryVazeb.VyfiltrujPodleIdJednotky(Data.Databaze.VratVazby(), AktualniJednotka.Id);
                foreach (Data.Vazba vazba in vazby)
                {
                    // With EditovatVsechno, every primary binding and every binding whose type
                    // name contains "nezapsa" is listed, whatever its dates. Otherwise, primary
                    // bindings need VKNOd and "nezapsa" bindings need VKNDo. Because of the
                    // else-if order, a binding that is both is checked only for VKNOd.
                    if (EditovatVsechno && (vazba.TypVazby.JePrimarni || vazba.TypVazby.Nazev.Contains("nezapsa")))
                    {
                        VadneVazbyKJednotce.Add(vazba);
                    }
                    else if (vazba.TypVazby.JePrimarni && (vazba.VKNOd == null || vazba.VKNOd == DateTime.MinValue))
                    {
                        // DateTime.MinValue counts as missing and is turned into null, so the grid
                        // shows an empty date cell.
                        vazba.VKNOd = null;
                        VadneVazbyKJednotce.Add(vazba);
                    }
                    else if (vazba.TypVazby.Nazev.Contains("nezapsa") && (vazba.VKNDo == null || vazba.VKNDo == DateTime.MinValue))
                    {
                        vazba.VKNDo = null;
                        VadneVazbyKJednotce.Add(vazba);
                    }
                }

                if (VadneVazbyKJednotce.Count > 0)
                {
                    ZobrazNeintegrityJednotky();
                }
                else
                {
                    // A unit with nothing to fix is skipped by recursion, and each run of clean
                    // units adds another stack frame.
                    NactiDalsiJednotku();
                }
            }
            else
            {
                MessageBox.Show("Kontrola integrity jednotek dokončena.", "Kontrola dokončena", MessageBoxButton.OK, MessageBoxImage.Information);

                Data.Databaze.UlozDataDoDatabaze();

                Close();
            }
        }

        private void ZobrazNeintegrityJednotky()
        {
            /* Seznam jednotek s chybou integrity*/
            if (VadneVazbyKJednotce.Count > 1)
            {
                tbJednotka.Text = "U těchto vlastníků jednotky " + AktualniJednotka.Nazev + " doplňte chybějící datumy vlastnictví podle KN:";
            }
            else
            {
                tbJednotka.Text = "U tohoto vlastníka jednotky " + AktualniJednotka.Nazev + " doplňte chybějící datum vlastnictví podle KN:";
            }

            // The same list instance is reused, so the source is cleared first. Otherwise WPF
            // would not rebind to the refilled list.
            gwVazby.ItemsSource = null;
            gwVazby.ItemsSource = VadneVazbyKJednotce;
        }

        private void Ulozit()
        {
            Data.Databaze.UlozDataDoDatabaze();
            // Writes the database before moving on and loading the next unit's bindings.
            NactiDalsiJednotku();
        }
        private void Close()
        {
            // Closes only when this control is the direct content of a Window. In any other host
            // it does nothing.
            if (Parent is Window w) w.Close();
        }

        private void btnPreskocit_Click(object sender, RoutedEventArgs e)
        {
            NactiDalsiJednotku();
        }

        private void btnZrusit_Click(object sender, RoutedEventArgs e)
        {
            Ukoncit = true;
            Canceled = true;
            Close();
        }

        private void btnUlozit_Click(object sender, RoutedEventArgs e)
        {
            Ulozit();
        }

        private void btnDetailVKN_Click(object sender, RoutedEventArgs e)
        {
            // Hands the current unit to a subscriber, if there is one, which can show its detail.
            UdalostNactiDetailJednotkyVKN?.Invoke(AktualniJednotka);
        }
    }
}

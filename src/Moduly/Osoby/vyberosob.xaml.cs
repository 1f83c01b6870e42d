/*
 * Lets the user pick one or more persons from a grid and leaves the choice in VybraneOsoby for the
 * code that opened the window. Refresh loads the persons from Databaze, filters them by the
 * selected house and the search text, sorts them and selects the first row. Each selection change
 * then rebuilds VybraneOsoby and enables OK. OK closes the parent window and keeps the list, while
 * Cancel empties the list before closing. Inicializace sets the grid's selection mode from the
 * flag passed to the constructor.
 */
using SVJManazer.Data;
using SVJManazer.UserControly;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SVJManazer.Moduly.Osoby
{
    /// <summary>
    /// Interakční logika pro VyberOsob.xaml
    /// </summary>
    public partial class VyberOsob : ObecnyUserControl
    {
        /// <summary>
        /// Starts empty. It is replaced on each selection change that leaves a row selected, and
        /// emptied by Cancel.
        /// </summary>
        public List<Osoba> VybraneOsoby { get; set; }

        bool RezimVyberuViceOsob { get; set; }

        public VyberOsob(bool vyberViceOsob = true)
        {
            InitializeComponent();

            VybraneOsoby = new List<Osoba>();

            RezimVyberuViceOsob = vyberViceOsob;
        }

        public override void Inicializace()
        {
            // Extended allows Ctrl/Shift multi-selection, while Single limits VybraneOsoby to at
            // most one person.
            gwVsechnyOsoby.SelectionMode = RezimVyberuViceOsob ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
        }

        public override void Refresh()
        {
            // The search text is lower-cased before it reaches the text filter.
            string hledatText = tbHledaniOsoby.Text.ToLower();

            IEnumerable<Osoba> vyfiltrovaneOsoby = FiltryOsob.SetridDefaultne(FiltryOsob.VyfiltrujPodleHledanehoTextu(FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby()), hledatText));

            gwVsechnyOsoby.ItemsSource = vyfiltrovaneOsoby;

            if (vyfiltrovaneOsoby.Count() > 0)
            {
                // Setting index 0 raises SelectionChanged, which fills VybraneOsoby and enables
                // OK, so the first listed person is already chosen.
                gwVsechnyOsoby.SelectedIndex = 0;
            }
        }

        public override void NastavFunkcePodleLicence()
        {
                                
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            
        }

        #region  pomocné metody

        private void Close()
        {
            // Closing works only when this control is the direct content of a Window; otherwise
            // nothing happens.
            Window parentWindow = Parent as Window;

            if (parentWindow != null)
            {
                parentWindow.Close();
            }
        }

        #endregion


        #region události

        private void tbHledaniOsoby_KeyDown(object sender, KeyEventArgs e)
        {
            // The filter runs again only on Enter, not on every keystroke.
            if (e.Key == Key.Return)
            {
                Refresh();
            }
        }

        private void gwVsechnyOsoby_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection leaves the previous VybraneOsoby and the OK button state
            // unchanged.
            if (gwVsechnyOsoby.SelectedItem != null)
            {
                VybraneOsoby = new List<Osoba>();

                foreach (Osoba osoba in gwVsechnyOsoby.SelectedItems.OfType<Osoba>())
                {
                    VybraneOsoby.Add(osoba);
                }

                btnOk.IsEnabled = true;
            }
        }

        private void Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Emptying the list first means the caller sees no selection after Cancel.
            VybraneOsoby = new List<Osoba>();

            Close();
        }
        #endregion

    }
}

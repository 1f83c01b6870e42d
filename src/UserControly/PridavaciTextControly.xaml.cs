/*
 * Edits a list of ObecnyObjekt items set by the caller as a row of text entries, and VratTexty
 * returns their Nazev values. The list is bound to the items control only in Refresh, so Data must
 * be set and Refresh called before the buttons are used. Add appends an empty item and Delete
 * removes the last one. Both call Items.Refresh, because a plain List raises no change
 * notifications.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro PridavaciTextControly.xaml
    /// </summary>
    public partial class PridavaciTextControly : ObecnyUserControl
    {
        public PridavaciTextControly()
        {
            InitializeComponent();
        }

        public List<Data.ObecnyObjekt> Data { private get; set; }

        public override void Inicializace() { }

        public override void Refresh()
        {
            icTextControlyVnitrniEditace.ItemsSource = Data;
        }

        public override void NastavFunkcePodleLicence() { }

        public override void NabidkaTisku(Button btnTisk) { }

        public List<string> VratTexty()
        {
            return Data.Select(p => p.Nazev).ToList();
        }

        private void btnPridatTextControl_Click(object sender, RoutedEventArgs e)
        {
            Data.Add(new Data.ObecnyObjekt());
            icTextControlyVnitrniEditace.Items.Refresh();
        }

        private void btnSmazatTextControl_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Count > 0)
            {
                Data.RemoveAt(Data.Count - 1);
            }
            icTextControlyVnitrniEditace.Items.Refresh();
        }
    }
}

/*
 * Lets the user merge two person records, Osoba1 and Osoba2, one field at a time. Nacist puts each
 * record's value on a pair of radio buttons per field, hides the rows where nothing differs, and
 * then selects the whole Osoba1 column, so the edit boxes start out holding Osoba1's values.
 * Choosing a radio button copies that side's value into the field's edit box or toggle, where it
 * can still be edited. On merge, Sloucit writes the edit boxes back into Osoba1, saves it and
 * deletes Osoba2. The Canceled and Ukoncit flags tell the host which of the three buttons closed
 * the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;

namespace SVJManazer.UserControly
{
    public partial class SlouceniDuplicit : UserControl
    {
        /// <summary>
        /// The record that survives the merge: Sloucit overwrites its fields with the chosen values
        /// and saves it under its own Id. Nacist reads it without checks, so it must be non-null,
        /// with non-null Odkazy and VsechnyVazbyOsoby.
        /// </summary>
        public Osoba Osoba1 { get; set; }
        /// <summary>
        /// Supplies the alternative values for the radio buttons. A merge deletes it by Id through
        /// Databaze.SmazOsobu, after its values and relations have been copied.
        /// </summary>
        public Osoba Osoba2 { get; set; }

        /// <summary>
        /// True after Preskocit or Zrusit and false after Sloucit. It starts false and stays false
        /// if the window is closed any other way, so false alone does not prove that a merge ran.
        /// </summary>
        public bool Canceled { get; set; }
        /// <summary>
        /// Set only by Zrusit, together with Canceled. Preskocit leaves it false, which is how a
        /// caller can tell the two cancel buttons apart.
        /// </summary>
        public bool Ukoncit { get; set; }


        public SlouceniDuplicit(Osoba osoba1, Osoba osoba2)
        {
            // InitializeComponent must run before Nacist, because Nacist writes to the named
            // controls it creates. The two records must also be assigned first, since Nacist reads
            // them.
            InitializeComponent();
            Osoba1 = osoba1;
            Osoba2 = osoba2;
            Ukoncit = false;
            Nacist();
        }

        /// <summary>
        /// Fills the comparison grid. For each field, the two radio buttons show each record's
        /// value. The row's label, buttons and edit box are collapsed when the two values are
        /// equal, or both are null or empty. A collapsed edit box is still filled and still read by
        /// Sloucit, so hidden fields carry their common value into Osoba1. Nothing here sets
        /// Visibility back to Visible, so a repeat call would not reopen collapsed rows.
        /// </summary>
        public void Nacist()
        {
            chbxOsoba1.Content = Osoba1.PrijemniJmenoAFirma;
            chbxOsoba2.Content = Osoba2.PrijemniJmenoAFirma;

            chbxPrijmeni1.Content = Osoba1.Prijmeni;
            chbxPrijmeni2.Content = Osoba2.Prijmeni;
            // Null and empty count as equal. If Prijmeni is null on one side and "" on the other,
            // the first test fails but the second succeeds, so the row is hidden.
            if (Osoba1.Prijmeni == Osoba2.Prijmeni || string.IsNullOrEmpty(Osoba1.Prijmeni) && string.IsNullOrEmpty(Osoba2.Prijmeni))
            {
                tbPrijmeni.Visibility = chbxPrijmeni1.Visibility = chbxPrijmeni2.Visibility = tbxPrijmeni.Visibility = Visibility.Collapsed;
            }

            chbxJmeno1.Content = Osoba1.Jmeno;
            chbxJmeno2.Content = Osoba2.Jmeno;
            if (Osoba1.Jmeno == Osoba2.Jmeno || string.IsNullOrEmpty(Osoba1.Jmeno) && string.IsNullOrEmpty(Osoba2.Jmeno))
            {
                tbJmeno.Visibility = chbxJmeno1.Visibility = chbxJmeno2.Visibility = tbxJmeno.Visibility = Visibility.Collapsed;
            }

            chbxRodneCislo1.Content = Osoba1.RodneCislo;
            chbxRodneCislo2.Content = Osoba2.RodneCislo;
            if (Osoba1.RodneCislo == Osoba2.RodneCislo || string.IsNullOrEmpty(Osoba1.RodneCislo) && string.IsNullOrEmpty(Osoba2.RodneCislo))
            {
                tbRodneCislo.Visibility = chbxRodneCislo1.Visibility = chbxRodneCislo2.Visibility = tbxRodneCislo.Visibility = Visibility.Collapsed;
            }

            chbxFirma1.Content = Osoba1.Firma;
            chbxFirma2.Content = Osoba2.Firma;
            if (Osoba1.Firma == Osoba2.Firma || string.IsNullOrEmpty(Osoba1.Firma) && string.IsNullOrEmpty(Osoba2.Firma))
            {
                tbFirma.Visibility = chbxFirma1.Visibility = chbxFirma2.Visibility = tbxFirma.Visibility = Visibility.Collapsed;
            }

            chbxIco1.Content = Osoba1.Ico;
            chbxIco2.Content = Osoba2.Ico;
            if (Osoba1.Ico == Osoba2.Ico || string.IsNullOrEmpty(Osoba1.Ico) && string.IsNullOrEmpty(Osoba2.Ico))
            {
                tbIco.Visibility = chbxIco1.Visibility = chbxIco2.Visibility = tbxIco.Visibility = Visibility.Collapsed;
            }

            chbxCisloUctu1.Content = Osoba1.CisloUctu;
            chbxCisloUctu2.Content = Osoba2.CisloUctu;
            if (Osoba1.CisloUctu == Osoba2.CisloUctu || string.IsNullOrEmpty(Osoba1.CisloUctu) && string.IsNullOrEmpty(Osoba2.CisloUctu))
            {
                tbCisloUctu.Visibility = chbxCisloUctu1.Visibility = chbxCisloUctu2.Visibility = tbxCisloUctu.Visibility = Visibility.Collapsed;
            }

            chbxDatovaSchranka1.Content = Osoba1.DatovaSchranka;
            chbxDatovaSchranka2.Content = Osoba2.DatovaSchranka;
            if (Osoba1.DatovaSchranka == Osoba2.DatovaSchranka || string.IsNullOrEmpty(Osoba1.DatovaSchranka) && string.IsNullOrEmpty(Osoba2.DatovaSchranka))
            {
                tbDatovaSchranka.Visibility = chbxDatovaSchranka1.Visibility = chbxDatovaSchranka2.Visibility = tbxDatovaSchranka.Visibility = Visibility.Collapsed;
            }

            chbxEmaily1.Content = Osoba1.EmailyString;
            chbxEmaily2.Content = Osoba2.EmailyString;
            if (Osoba1.EmailyString == Osoba2.EmailyString || string.IsNullOrEmpty(Osoba1.EmailyString) && string.IsNullOrEmpty(Osoba2.EmailyString))
            {
                tbEmaily.Visibility = chbxEmaily1.Visibility = chbxEmaily2.Visibility = tbxEmaily.Visibility = Visibility.Collapsed;
            }

            chbxTelefony1.Content = Osoba1.TelefonyString;
            chbxTelefony2.Content = Osoba2.TelefonyString;
            if (Osoba1.TelefonyString == Osoba2.TelefonyString || string.IsNullOrEmpty(Osoba1.TelefonyString) && string.IsNullOrEmpty(Osoba2.TelefonyString))
            {
                tbTelefony.Visibility = chbxTelefony1.Visibility = chbxTelefony2.Visibility = tbxTelefony.Visibility = Visibility.Collapsed;
            }

            chbxAdresa1.Content = Osoba1.Adresa;
            chbxAdresa2.Content = Osoba2.Adresa;
            if (Osoba1.Adresa == Osoba2.Adresa || string.IsNullOrEmpty(Osoba1.Adresa) && string.IsNullOrEmpty(Osoba2.Adresa))
            {
                tbAdresa.Visibility = chbxAdresa1.Visibility = chbxAdresa2.Visibility = tbxAdresa.Visibility = Visibility.Collapsed;
            }

            // Flags are shown as "ano" or "ne" on the buttons, and the row is hidden whenever both
            // records hold the same flag value.
            chbxInsolvence1.Content = Osoba1.Insolvence ? "ano" : "ne";
            chbxInsolvence2.Content = Osoba2.Insolvence ? "ano" : "ne";
            if (Osoba1.Insolvence == Osoba2.Insolvence || (!Osoba1.Insolvence && !Osoba2.Insolvence))
            {
                tbInsolvence.Visibility = chbxInsolvence1.Visibility = chbxInsolvence2.Visibility = tbxInsolvence.Visibility = Visibility.Collapsed;
            }

            chbxLikvidace1.Content = Osoba1.Likvidace ? "ano" : "ne";
            chbxLikvidace2.Content = Osoba2.Likvidace ? "ano" : "ne";
            if (Osoba1.Likvidace == Osoba2.Likvidace || (!Osoba1.Likvidace && !Osoba2.Likvidace))
            {
                tbLikvidace.Visibility = chbxLikvidace1.Visibility = chbxLikvidace2.Visibility = tbxLikvidace.Visibility = Visibility.Collapsed;
            }

            chbxDluznik1.Content = Osoba1.Dluznik ? "ano" : "ne";
            chbxDluznik2.Content = Osoba2.Dluznik ? "ano" : "ne";
            if (Osoba1.Dluznik == Osoba2.Dluznik || (!Osoba1.Dluznik && !Osoba2.Dluznik))
            {
                tbDluznik.Visibility = chbxDluznik1.Visibility = chbxDluznik2.Visibility = tbxDluznik.Visibility = Visibility.Collapsed;
            }

            chbxDluznaCastka1.Content = Osoba1.DluznaCastka;
            chbxDluznaCastka2.Content = Osoba2.DluznaCastka;
            if (Osoba1.DluznaCastka == Osoba2.DluznaCastka || string.IsNullOrEmpty(Osoba1.DluznaCastka) && string.IsNullOrEmpty(Osoba2.DluznaCastka))
            {
                tbDluznaCastka.Visibility = chbxDluznaCastka1.Visibility = chbxDluznaCastka2.Visibility = tbxDluznaCastka.Visibility = Visibility.Collapsed;
            }

            chbxPoznamkyKDluhuAInsolvenci1.Content = Osoba1.PoznamkyKDluhuAInsolvenci;
            chbxPoznamkyKDluhuAInsolvenci2.Content = Osoba2.PoznamkyKDluhuAInsolvenci;
            if (Osoba1.PoznamkyKDluhuAInsolvenci == Osoba2.PoznamkyKDluhuAInsolvenci || string.IsNullOrEmpty(Osoba1.PoznamkyKDluhuAInsolvenci) && string.IsNullOrEmpty(Osoba2.PoznamkyKDluhuAInsolvenci))
            {
                tbPoznamkyKDluhuAInsolvenci.Visibility = chbxPoznamkyKDluhuAInsolvenci1.Visibility = chbxPoznamkyKDluhuAInsolvenci2.Visibility = tbxPoznamkyKDluhuAInsolvenci.Visibility = Visibility.Collapsed;
            }

            chbxPoznamky1.Content = Osoba1.Poznamky;
            chbxPoznamky2.Content = Osoba2.Poznamky;
            if (Osoba1.Poznamky == Osoba2.Poznamky || string.IsNullOrEmpty(Osoba1.Poznamky) && string.IsNullOrEmpty(Osoba2.Poznamky))
            {
                tbPoznamky.Visibility = chbxPoznamky1.Visibility = chbxPoznamky2.Visibility = tbxPoznamky.Visibility = Visibility.Collapsed;
            }

            // Links are shown as joined text, so the list {"a","b"} becomes "a, b". Content is
            // typed object, so the first test compares the two joined strings as references. The
            // second test hides the row when both lists are empty.
            chbxOdkazy1.Content = string.Join(", ", Osoba1.Odkazy);
            chbxOdkazy2.Content = string.Join(", ", Osoba2.Odkazy);
            if (chbxOdkazy1.Content == chbxOdkazy2.Content || (Osoba1.Odkazy.Count == 0 && Osoba2.Odkazy.Count == 0))
            {
                tbOdkazy.Visibility = chbxOdkazy1.Visibility = chbxOdkazy2.Visibility = tbxOdkazy.Visibility = Visibility.Collapsed;
            }

            // Relations are listed by the name of their unit. A relation without a unit yields
            // null, which string.Join writes as an empty entry, giving for example "A, , B".
            chbxVazby1.Content = string.Join(", ", Osoba1.VsechnyVazbyOsoby.Select(v => v.Jednotka?.Nazev));
            chbxVazby2.Content = string.Join(", ", Osoba2.VsechnyVazbyOsoby.Select(v => v.Jednotka?.Nazev));
            if (chbxVazby1.Content == chbxVazby2.Content || (Osoba1.VsechnyVazbyOsoby.Count() == 0 && Osoba2.VsechnyVazbyOsoby.Count() == 0))
            {
                tbVazby.Visibility = chbxVazby1.Visibility = chbxVazby2.Visibility = tbxVazby.Visibility = Visibility.Collapsed;
            }

            chbxFotografie1.Content = Osoba1.Fotografie;
            chbxFotografie2.Content = Osoba2.Fotografie;
            if (Osoba1.Fotografie == Osoba2.Fotografie || string.IsNullOrEmpty(Osoba1.Fotografie) && string.IsNullOrEmpty(Osoba2.Fotografie))
            {
                tbFotografie.Visibility = chbxFotografie1.Visibility = chbxFotografie2.Visibility = tbxFotografie.Visibility = Visibility.Collapsed;
            }

            // Selecting the Osoba1 column last makes every edit box start with Osoba1's value.
            // This includes boxes in collapsed rows, which Sloucit later reads.
            chbxOsoba1_Checked(null, null);
        }


        /// <summary>
        /// Closes the hosting window only when this control is the window's direct content.
        /// Otherwise Parent is not a Window and nothing happens, although the flags have already
        /// been set.
        /// </summary>
        private void Close()
        {
            (Parent as Window)?.Close();
        }

        /// <summary>
        /// Copies the edit-box state onto Osoba1 and persists the merge. It reads every edit box,
        /// including hidden ones, so those boxes must already have been filled through Nacist.
        /// </summary>
        private void Sloucit()
        {
            Osoba1.Prijmeni = tbxPrijmeni.Text;
            Osoba1.Jmeno = tbxJmeno.Text;
            Osoba1.RodneCislo = tbxRodneCislo.Text;
            Osoba1.Firma = tbxFirma.Text;
            Osoba1.Ico = tbxIco.Text;
            Osoba1.CisloUctu = tbxCisloUctu.Text;
            Osoba1.DatovaSchranka = tbxDatovaSchranka.Text;
            Osoba1.EmailyString = tbxEmaily.Text;
            Osoba1.TelefonyString = tbxTelefony.Text;
            Osoba1.Adresa = tbxAdresa.Text;
            // IsChecked is read with .Value, so these toggles must hold true or false. A null
            // (indeterminate) state would throw InvalidOperationException.
            Osoba1.Insolvence = tbxInsolvence.IsChecked.Value;
            Osoba1.Likvidace = tbxLikvidace.IsChecked.Value;
            Osoba1.Dluznik = tbxDluznik.IsChecked.Value;
            Osoba1.DluznaCastka = tbxDluznaCastka.Text;
            Osoba1.PoznamkyKDluhuAInsolvenci = tbxPoznamkyKDluhuAInsolvenci.Text;
            Osoba1.CisloUctu = tbxCisloUctu.Text;
            Osoba1.Poznamky = tbxPoznamky.Text;
            Osoba1.Fotografie = tbxFotografie.Text;

            // Links are taken from the radio choice, not from tbxOdkazy, whose text is never read.
            // Osoba2's links replace Osoba1's only when Osoba2's button is chosen; otherwise
            // Osoba1 keeps its own.
            if (chbxOdkazy2.IsChecked.Value)
            {
                Osoba1.Odkazy.Clear();
                Osoba1.Odkazy.AddRange(Osoba2.Odkazy);
            }

            if (chbxVazby2.IsChecked.Value)
            {
                // Osoba1's existing relations are removed before Osoba2's are copied. In the
                // reverse order, the fresh copies, which carry Osoba1.Id, would be removed as
                // well.
                Databaze.VratVazby().RemoveAll(v => v.IdOsoby == Osoba1.Id);
                // Osoba2's relations are copied as new Vazba objects bound to Osoba1.Id. Each copy
                // keeps the unit, relation type, validity dates, VKN dates and the share. Osoba2's
                // own relations are not touched in this loop.
                for (int i = 0; i < Osoba2.VsechnyVazbyOsoby.Count(); i++)
                {
                    Vazba vazba = Osoba2.VsechnyVazbyOsoby.ToList()[i];
                    Databaze.UlozVazbu(new Vazba(vazba.IdJednotky, Osoba1.Id, vazba.IdTypVazby, vazba.PlatnostOd, vazba.PlatnostDo, vazba.VKNOd, vazba.VKNDo) { PodilNaJednotce = vazba.PodilNaJednotce }, false);
                }
            }

            // Osoba1 is saved before Osoba2 is deleted, and UlozDataDoDatabaze runs only after
            // both, as the last step of the merge.
            Databaze.UlozOsobu(Osoba1, false);
            Databaze.SmazOsobu(Osoba2.Id);
            Databaze.UlozDataDoDatabaze();

        }

        /// <summary>
        /// Skips this pair: Canceled becomes true, Ukoncit keeps its value, and neither record is
        /// changed.
        /// </summary>
        private void btnPreskocit_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
            Close();
        }

        /// <summary>
        /// Canceled is cleared before the merge. If Sloucit throws, Close is not reached and the
        /// window stays open.
        /// </summary>
        private void btnSloucit_Click(object sender, RoutedEventArgs e)
        {
            Canceled = false;
            Sloucit();
            Close();
        }

        /// <summary>
        /// Selects the Osoba1 side of every row. It checks each radio button whose name ends in "1"
        /// and unchecks the rest, including chbxOsoba2. Only buttons that are direct children of
        /// grid are affected. Nacist also calls it directly with null arguments, which it does not
        /// use.
        /// </summary>
        private void chbxOsoba1_Checked(object sender, RoutedEventArgs e)
        {
            foreach (RadioButton chbx in grid.Children.OfType<RadioButton>())
            {
                // Setting IsChecked to true raises that button's Checked event. That event is how
                // the per-field handlers below fill the edit boxes with the chosen side's values.
                chbx.IsChecked = chbx.Name.EndsWith("1");
            }
        }
        /// <summary>
        /// Mirror of the Osoba1 selection: it checks every direct radio child of grid whose name
        /// ends in "2" and unchecks the others.
        /// </summary>
        private void chbxOsoba2_Checked(object sender, RoutedEventArgs e)
        {
            foreach (RadioButton chbx in grid.Children.OfType<RadioButton>())
            {
                chbx.IsChecked = chbx.Name.EndsWith("2");
            }
        }

        /// <summary>
        /// Each handler copies one field from the chosen record into the shared edit box. This
        /// overwrites any manual edit already made there.
        /// </summary>
        private void chbxPrijmeni1_Checked(object sender, RoutedEventArgs e)
        {
            tbxPrijmeni.Text = Osoba1.Prijmeni;
        }
        private void chbxPrijmeni2_Checked(object sender, RoutedEventArgs e)
        {
            tbxPrijmeni.Text = Osoba2.Prijmeni;
        }
        private void chbxJmeno1_Checked(object sender, RoutedEventArgs e)
        {
            tbxJmeno.Text = Osoba1.Jmeno;
        }
        private void chbxJmeno2_Checked(object sender, RoutedEventArgs e)
        {
            tbxJmeno.Text = Osoba2.Jmeno;
        }
        private void chbxRodneCislo1_Checked(object sender, RoutedEventArgs e)
        {
            tbxRodneCislo.Text = Osoba1.RodneCislo;
        }
        private void chbxRodneCislo2_Checked(object sender, RoutedEventArgs e)
        {
            tbxRodneCislo.Text = Osoba2.RodneCislo;
        }
        private void chbxFirma1_Checked(object sender, RoutedEventArgs e)
        {
            tbxFirma.Text = Osoba1.Firma;
        }
        private void chbxFirma2_Checked(object sender, RoutedEventArgs e)
        {
            tbxFirma.Text = Osoba2.Firma;
        }
        private void chbxIco1_Checked(object sender, RoutedEventArgs e)
        {
            tbxIco.Text = Osoba1.Ico;
        }
        private void chbxIco2_Checked(object sender, RoutedEventArgs e)
        {
            tbxIco.Text = Osoba2.Ico;
        }
        private void chbxCisloUctu1_Checked(object sender, RoutedEventArgs e)
        {
            tbxCisloUctu.Text = Osoba1.CisloUctu;
        }
        private void chbxCisloUctu2_Checked(object sender, RoutedEventArgs e)
        {
            tbxCisloUctu.Text = Osoba2.CisloUctu;
        }
        private void chbxDatovaSchranka1_Checked(object sender, RoutedEventArgs e)
        {
            tbxDatovaSchranka.Text = Osoba1.DatovaSchranka;
        }
        private void chbxDatovaSchranka2_Checked(object sender, RoutedEventArgs e)
        {
            tbxDatovaSchranka.Text = Osoba2.DatovaSchranka;
        }
        private void chbxEmaily1_Checked(object sender, RoutedEventArgs e)
        {
            tbxEmaily.Text = Osoba1.EmailyString;
        }
        private void chbxEmaily2_Checked(object sender, RoutedEventArgs e)
        {
            tbxEmaily.Text = Osoba2.EmailyString;
        }
        private void chbxTelefony1_Checked(object sender, RoutedEventArgs e)
        {
            tbxTelefony.Text = Osoba1.TelefonyString;
        }
        private void chbxTelefony2_Checked(object sender, RoutedEventArgs e)
        {
            tbxTelefony.Text = Osoba2.TelefonyString;
        }
        private void chbxAdresa1_Checked(object sender, RoutedEventArgs e)
        {
            tbxAdresa.Text = Osoba1.Adresa;
        }
        private void chbxAdresa2_Checked(object sender, RoutedEventArgs e)
        {
            tbxAdresa.Text = Osoba2.Adresa;
        }
        /// <summary>
        /// For flags, the radio choice sets the toggle's state rather than text. The toggle's own
        /// Checked handler then updates its caption.
        /// </summary>
        private void chbxInsolvence1_Checked(object sender, RoutedEventArgs e)
        {
            tbxInsolvence.IsChecked = Osoba1.Insolvence;
        }
        private void chbxInsolvence2_Checked(object sender, RoutedEventArgs e)
        {
            tbxInsolvence.IsChecked = Osoba2.Insolvence;
        }
        /// <summary>
        /// Keeps the toggle's caption in step with its state: "ano" when checked and "ne"
        /// otherwise.
        /// </summary>
        private void tbxInsolvence_Checked(object sender, RoutedEventArgs e)
        {
            tbxInsolvence.Content = tbxInsolvence.IsChecked.Value ? "ano" : "ne";
        }
        private void chbxLikvidace1_Checked(object sender, RoutedEventArgs e)
        {
            tbxLikvidace.IsChecked = Osoba1.Likvidace;
        }
        private void chbxLikvidace2_Checked(object sender, RoutedEventArgs e)
        {
            tbxLikvidace.IsChecked = Osoba2.Likvidace;
        }
        private void tbxLikvidace_Checked(object sender, RoutedEventArgs e)
        {
            tbxLikvidace.Content = tbxLikvidace.IsChecked.Value ? "ano" : "ne";
        }
        private void chbxDluznik1_Checked(object sender, RoutedEventArgs e)
        {
            tbxDluznik.IsChecked = Osoba1.Dluznik;
        }
        private void chbxDluznik2_Checked(object sender, RoutedEventArgs e)
        {
            tbxDluznik.IsChecked = Osoba2.Dluznik;
        }
        private void tbxDluznik_Checked(object sender, RoutedEventArgs e)
        {
            tbxDluznik.Content = tbxDluznik.IsChecked.Value ? "ano" : "ne";
        }
        private void chbxDluznaCastka1_Checked(object sender, RoutedEventArgs e)
        {
            tbxDluznaCastka.Text = Osoba1.DluznaCastka;
        }
        private void chbxDluznaCastka2_Checked(object sender, RoutedEventArgs e)
        {
            tbxDluznaCastka.Text = Osoba2.DluznaCastka;
        }
        private void chbxFotografie1_Checked(object sender, RoutedEventArgs e)
        {
            tbxFotografie.Text = Osoba1.Fotografie;
        }
        private void chbxFotografie2_Checked(object sender, RoutedEventArgs e)
        {
            tbxFotografie.Text = Osoba2.Fotografie;
        }
        private void chbxPoznamky1_Checked(object sender, RoutedEventArgs e)
        {
            tbxPoznamky.Text = Osoba1.Poznamky;
        }
        private void chbxPoznamky2_Checked(object sender, RoutedEventArgs e)
        {
            tbxPoznamky.Text = Osoba2.Poznamky;
        }
        private void chbxPoznamkyKDluhuAInsolvenci1_Checked(object sender, RoutedEventArgs e)
        {
            tbxPoznamkyKDluhuAInsolvenci.Text = Osoba1.PoznamkyKDluhuAInsolvenci;
        }
        private void chbxPoznamkyKDluhuAInsolvenci2_Checked(object sender, RoutedEventArgs e)
        {
            tbxPoznamkyKDluhuAInsolvenci.Text = Osoba2.PoznamkyKDluhuAInsolvenci;
        }
        /// <summary>
        /// Shows the chosen links in tbxOdkazy for reference only. Sloucit takes the links from the
        /// radio choice, not from this text.
        /// </summary>
        private void chbxOdkazy1_Checked(object sender, RoutedEventArgs e)
        {
            tbxOdkazy.Text = string.Join(", ", Osoba1.Odkazy);
        }
        private void chbxOdkazy2_Checked(object sender, RoutedEventArgs e)
        {
            tbxOdkazy.Text = string.Join(", ", Osoba2.Odkazy);
        }
        /// <summary>
        /// The text lists only unit names. Sloucit copies the relations themselves, and only when
        /// the Osoba2 button is chosen.
        /// </summary>
        private void chbxVazby1_Checked(object sender, RoutedEventArgs e)
        {
            tbxVazby.Text = string.Join(", ", Osoba1.VsechnyVazbyOsoby.Select(v => v.Jednotka?.Nazev));
        }
        private void chbxVazby2_Checked(object sender, RoutedEventArgs e)
        {
            tbxVazby.Text = string.Join(", ", Osoba2.VsechnyVazbyOsoby.Select(v => v.Jednotka?.Nazev));
        }

        /// <summary>
        /// Sets both flags, unlike Preskocit, which sets only Canceled. Neither record is changed.
        /// </summary>
        private void btnZrusit_Click(object sender, RoutedEventArgs e)
        {
            Ukoncit = true;
            Canceled = true;
            Close();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;
using SVJManazer.Data.Hlasovani;
using SVJManazer.ExportATisk;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.Moduly.Osoby;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Hlasovani
{
    /// <summary>
    /// Vote detail: name, date and quorums, the result, notes, links and the voters with their
    /// presence, vote and representation. Votes live in their own .hla files, not in the database,
    /// so every tile saves by writing the vote's file and nothing is reloaded from the database
    /// before editing.
    /// </summary>
    public partial class DetailHlasovani : ObecnyUserControl
    {
        /// <summary>
        /// The vote being shown. Edits change it in memory; the save of a tile writes it to its
        /// file.
        /// </summary>
        private HlasovaciData Data { get; set; }

        /// <summary>
        /// Null hlasovaciData means a new vote named nazev, whose voters are the current owners and
        /// the units' representatives. Inicializace then opens the first tile in edit mode, and its
        /// save writes the first file.
        /// </summary>
        public DetailHlasovani(HlasovaciData hlasovaciData, string nazev)
        {
            InitializeComponent();
            if (hlasovaciData == null)
            {
                hlasovaciData = new HlasovaciData { IdDomu = Databaze.VybranyDum.Id, Nazev = nazev, DatumACasHlasovani = DateTime.Now };
                hlasovaciData.InicializujHlasovaciData();
            }
            Data = hlasovaciData;
            // Subscribed here and not in Inicializace, which runs on every Loaded; a second
            // subscription would make one click enter edit mode and save at once.
            ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
            ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;
        }

        public override void Inicializace()
        {
            TlacitkaUserControlu = new List<Control> { btnEditaceHlasovani, btnEditaceHlasujicich, ucPoznamky.btnEditacePoznamky, ucOdkazy.BtnEditOdkazy };
            // A vote without a file is new, so its first tile opens straight in edit mode; a tile
            // already in edit mode is left as it is, since a second call would save it.
            if (!JeHlasovaniUlozeno() && icHlasovani.Tag as string != "edit")
            {
                AktivujEditaciPrvnihoGroupboxu();
            }
        }

        public override void Refresh()
        {
            // The overview export and Vazba.TempHlas read the shown vote from Databaze.
            Databaze.VybranaHlasovaciData = Data;

            tbNazev.Text = Data.Nazev;
            tbDatum.Text = Data.DatumACasHlasovani.ToString("d. M. yyyy HH:mm");
            dtpckrDatum.Value = Data.DatumACasHlasovani;
            // The quorums are stored as fractions from 0 to 1 and shown as percent.
            tbKvorumUcasti.Text = Data.KvorumUcasti.ToString("P2");
            tbKvorumPrijeti.Text = Data.KvorumPrijeti.ToString("P2");
            tbZeVsechVlastniku.Text = Data.KvorumPrijetiZeVsechVlastniku ? "ano" : "ne";
            cbZeVsechVlastniku.IsChecked = Data.KvorumPrijetiZeVsechVlastniku;

            ucPoznamky.TextPoznamky = Data.Poznamky;
            ucOdkazy.Odkazy = Data.Odkazy;
            ucOdkazy.Refresh();
            NactiHlasujici();
            ZobrazVysledek();
        }

        public override void NastavFunkcePodleLicence()
        {
            // During editing the buttons keep the visibility the edit mode gave them.
            if (JeVEditaci)
            {
                return;
            }

            bool maPrava = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            btnEditaceHlasovani.Visibility = btnEditaceHlasujicich.Visibility = maPrava ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            MenuItem polozkaExcel = new MenuItem { Header = "Exportovat hlasování (Excel)" };
            polozkaExcel.Click += btnPrehledHlasovaniDoExcelu_Click;
            btnTisk.ContextMenu.Items.Add(polozkaExcel);
        }

        #region Metody
        private bool JeHlasovaniUlozeno()
        {
            return !string.IsNullOrEmpty(Data.CestaKSouboru);
        }

        private void NactiHlasujici()
        {
            // A cell still being edited is committed first, since the grid cannot be rebound in
            // the middle of an edit. The selected voter is selected again afterwards.
            dgHlasujici.CommitEdit(DataGridEditingUnit.Row, true);
            HlasujiciOsoba vybrana = dgHlasujici.SelectedItem as HlasujiciOsoba;
            dgHlasujici.ItemsSource = null;
            dgHlasujici.ItemsSource = Data.HlasujiciOsoby;
            dgHlasujici.SelectedItem = vybrana;
            tbCountOfRows.Text = dgHlasujici.Items.Count.ToString();
            NactiZastoupeni();
        }

        /// <summary>
        /// Shows whom the selected voter represents: persons, each with the vote from their
        /// written ballot, and fully represented units.
        /// </summary>
        private void NactiZastoupeni()
        {
            dgZastoupeneOsoby.CommitEdit(DataGridEditingUnit.Row, true);
            HlasujiciOsoba vybrana = dgHlasujici.SelectedItem as HlasujiciOsoba;
            dgZastoupeneOsoby.ItemsSource = vybrana?.ZastoupeneOsoby;
            lbZastoupeneJednotky.ItemsSource = vybrana?.ZastoupeneJednotky;
        }

        private void ZobrazVysledek()
        {
            // The recalculation fills Hlasy, and the texts below throw until it has run.
            Data.SpocitejGlobalneZastoupeneJednotky();
            tbUcast.Text = Data.Hlasy.ProcentaUcast;
            tbAno.Text = Data.Hlasy.ProcentaAno;
            tbNe.Text = Data.Hlasy.ProcentaNe;
            tbZdrzel.Text = Data.Hlasy.ProcentaZdrzel;
            tbNeplatny.Text = Data.Hlasy.ProcentaNeplatny;
            tbVysledekSlovne.Text = Data.VysledekHlasovaniSlovne;
            tbVysledekCelouVetou.Text = Data.VysledekHlasovaniCelouVetou;
        }

        /// <summary>
        /// Reads a quorum typed in percent, such as "50", "50 %" or "66,67 %", as the fraction
        /// from 0 to 1 the vote stores.
        /// </summary>
        private static bool PrevedProcentaNaKvorum(string text, out float kvorum)
        {
            kvorum = 0;
            if (!double.TryParse(text.Replace("%", string.Empty).Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out double procenta) || procenta < 0 || procenta > 100)
            {
                return false;
            }
            kvorum = (float)(procenta / 100);
            return true;
        }

        /// <summary>
        /// Writes the vote as "Nazev (yyyyMMdd).hla", the naming the list uses for copies too. When
        /// the name or date changed, the file under the old name is removed, or the list would show
        /// the vote twice. Every save method of this page ends here.
        /// </summary>
        private bool UlozHlasovani()
        {
            string nazevSouboru = $"{Data.Nazev} ({Data.DatumACasHlasovani.ToString("yyyyMMdd")})";
            string cesta = Path.Combine(Adresy.SlozkaHlasovani, ObecneStatickeMetody.ReplaceInvalidChars(nazevSouboru) + ".hla");
            bool novySoubor = !JeHlasovaniUlozeno() || !string.Equals(Path.GetFullPath(cesta), Path.GetFullPath(Data.CestaKSouboru), StringComparison.OrdinalIgnoreCase);
            // A file of that name belongs to another vote with the same name and date, which would
            // be overwritten.
            if (novySoubor && ObecneStatickeMetody.ExistujeSoubor(cesta))
            {
                MessageBox.Show("Hlasování se stejným názvem a datem už existuje. Změňte název nebo datum.", "Hlasování již existuje", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            new XmlRepository().ZapisXmlHlasovani(Data, nazevSouboru);
            // XmlRepository reports a failed write itself; the old file is removed only once the
            // new one exists.
            if (!ObecneStatickeMetody.ExistujeSoubor(cesta))
            {
                return false;
            }
            if (novySoubor && JeHlasovaniUlozeno())
            {
                ObecneStatickeMetody.SmazSoubor(Data.CestaKSouboru);
            }
            Data.CestaKSouboru = cesta;
            return true;
        }

        /// <summary>
        /// The selected row of the voters grid; without one the user is told to pick it.
        /// </summary>
        private HlasujiciOsoba VratVybranehoHlasujiciho()
        {
            if (dgHlasujici.SelectedItem is HlasujiciOsoba hlasujici)
            {
                return hlasujici;
            }
            MessageBox.Show("Vyberte hlasujícího v tabulce.", "Není vybrán hlasující", MessageBoxButton.OK, MessageBoxImage.Information);
            return null;
        }

        /// <summary>
        /// The pickers keep their preselected first row when their window is closed with X, so a
        /// choice is taken only when their OK button was clicked; otherwise the list is empty.
        /// </summary>
        private List<Osoba> VyberOsobyVDialogu(string titulek)
        {
            VyberOsob vyberOsob = new VyberOsob(true);
            bool potvrzeno = false;
            vyberOsob.btnOk.Click += (s, a) => potvrzeno = true;
            ZobrazDialog(vyberOsob, titulek);
            return potvrzeno ? vyberOsob.VybraneOsoby : new List<Osoba>();
        }

        private List<Jednotka> VyberJednotkyVDialogu(string titulek)
        {
            VyberJednotky vyberJednotky = new VyberJednotky();
            bool potvrzeno = false;
            vyberJednotky.btnOk.Click += (s, a) => potvrzeno = true;
            ZobrazDialog(vyberJednotky, titulek);
            return potvrzeno ? vyberJednotky.VybraneJednotky : new List<Jednotka>();
        }

        private void ZobrazDialog(ObecnyUserControl obsah, string titulek)
        {
            ObecneStatickeMetody.ZobrazDialog(obsah, titulek, this, 400, 1000, 150);
        }
        #endregion Metody

        #region Udalosti
        private void AktivujEditaciPrvnihoGroupboxu()
        {
            EditTlacitkoKliknuto(icHlasovani, btnEditaceHlasovani, PripravitEditaciHlasovani, UlozitHlasovani, false);
        }

        private void PripravitEditaciHlasovani(bool editace)
        {
            tbDatum.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            dtpckrDatum.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            tbZeVsechVlastniku.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            cbZeVsechVlastniku.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool UlozitHlasovani()
        {
            string nazev = tbNazev.Text.Trim();
            // The name is part of the file name, so a vote without one is not saved.
            if (string.IsNullOrEmpty(nazev))
            {
                MessageBox.Show("Zadejte název hlasování.", "Chybí název", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (!PrevedProcentaNaKvorum(tbKvorumUcasti.Text, out float kvorumUcasti) || !PrevedProcentaNaKvorum(tbKvorumPrijeti.Text, out float kvorumPrijeti))
            {
                MessageBox.Show("Kvóra zadejte v procentech od 0 do 100, například 50 nebo 66,67.", "Neplatné kvórum", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            Data.Nazev = nazev;
            // A cleared picker keeps the stored date. The voters and represented persons hold
            // their own copy of it, which selects the ownership links current at the meeting.
            if (dtpckrDatum.Value.HasValue)
            {
                Data.DatumACasHlasovani = dtpckrDatum.Value.Value;
                Data.ZmenDatumHlasovani(Data.DatumACasHlasovani);
            }
            Data.KvorumUcasti = kvorumUcasti;
            // ZmenKvorumPrijeti sets only the voters' copies of the quorum.
            Data.KvorumPrijeti = kvorumPrijeti;
            Data.ZmenKvorumPrijeti(kvorumPrijeti);
            Data.KvorumPrijetiZeVsechVlastniku = cbZeVsechVlastniku.IsChecked == true;
            return UlozHlasovani();
        }

        private void PripravitEditaciHlasujicich(bool editace)
        {
            spHlasujiciTlacitka.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            dgHlasujici.IsReadOnly = dgZastoupeneOsoby.IsReadOnly = !editace;
        }

        private bool UlozitHlasujici()
        {
            // A cell still being edited is committed, so its change is saved too.
            dgHlasujici.CommitEdit(DataGridEditingUnit.Row, true);
            dgZastoupeneOsoby.CommitEdit(DataGridEditingUnit.Row, true);
            return UlozHlasovani();
        }

        private bool UlozitPoznamky()
        {
            Data.Poznamky = ucPoznamky.TextPoznamky;
            return UlozHlasovani();
        }

        private bool UlozitOdkazy()
        {
            Data.Odkazy = ucOdkazy.Odkazy;
            return UlozHlasovani();
        }
        #endregion Udalosti

        #region Události User Controlu
        private void UcPoznamky_UdalostUlozeniPoznamky()
        {
            // A new vote gets its file from the first save of its first tile, which is in edit
            // mode until then.
            if (!JeHlasovaniUlozeno())
            {
                return;
            }
            EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, false);
        }

        private void UcOdkazy_UdalostUlozeniOdkazu()
        {
            // Same as for the notes: only a saved vote can get links.
            if (!JeHlasovaniUlozeno())
            {
                return;
            }
            EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, false);
        }
        #endregion Události User Controlu

        #region Události Tlačítek
        private void btnEditaceHlasovani_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icHlasovani, btnEditaceHlasovani, PripravitEditaciHlasovani, UlozitHlasovani, false);
        }

        private void btnEditaceHlasujicich_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icHlasujici, btnEditaceHlasujicich, PripravitEditaciHlasujicich, UlozitHlasujici, false);
        }

        private void btnPridatHlasujici_Click(object sender, RoutedEventArgs e)
        {
            // Persons who already vote are skipped by PridejHlasujiciOsobu.
            foreach (Osoba osoba in VyberOsobyVDialogu("Přidání hlasujících"))
            {
                Data.PridejHlasujiciOsobu(osoba);
            }
            Refresh();
        }

        private void btnOdebratHlasujici_Click(object sender, RoutedEventArgs e)
        {
            List<HlasujiciOsoba> vybrane = dgHlasujici.SelectedItems.OfType<HlasujiciOsoba>().ToList();
            if (vybrane.Count == 0)
            {
                return;
            }
            if (MessageBox.Show("Chcete opravdu odebrat vybrané hlasující? Odeberou se i osoby a jednotky, které zastupují.", "Odebrat hlasující?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return;
            }
            foreach (HlasujiciOsoba hlasujici in vybrane)
            {
                Data.OdeberHlasujiciOsobu(hlasujici.Osoba);
            }
            Refresh();
        }

        private void btnZastoupitOsoby_Click(object sender, RoutedEventArgs e)
        {
            HlasujiciOsoba hlasujici = VratVybranehoHlasujiciho();
            if (hlasujici == null)
            {
                return;
            }
            // The chosen persons stop voting themselves; the units they represented pass to the
            // selected voter.
            List<Osoba> osoby = VyberOsobyVDialogu("Výběr zastoupených osob");
            if (osoby.Count > 0)
            {
                Data.PridejOsobyJakoZastoupeneAOdeberJakoHlasujici(hlasujici, osoby);
                Refresh();
            }
        }

        private void btnZastoupitJednotky_Click(object sender, RoutedEventArgs e)
        {
            HlasujiciOsoba hlasujici = VratVybranehoHlasujiciho();
            if (hlasujici == null)
            {
                return;
            }
            // Each chosen unit is taken from whoever represented it before.
            List<Jednotka> jednotky = VyberJednotkyVDialogu("Výběr zastoupených jednotek");
            if (jednotky.Count > 0)
            {
                Data.PridejJednotkyJakoPlnneZastoupeneAOdeberVsudeJinde(hlasujici, jednotky.Select(j => j.Id).ToList());
                Refresh();
            }
        }

        private void btnZrusitZastoupeniOsoby_Click(object sender, RoutedEventArgs e)
        {
            HlasujiciOsoba hlasujici = VratVybranehoHlasujiciho();
            if (hlasujici == null)
            {
                return;
            }
            if (dgZastoupeneOsoby.SelectedItem is ZastoupenaOsoba zastoupena)
            {
                // The person votes again on their own.
                Data.OdeberOsobuJakoZastoupenouAPridejJakoHlasujici(hlasujici, zastoupena.Osoba);
                Refresh();
            }
            else
            {
                MessageBox.Show("Vyberte zastoupenou osobu v tabulce pod hlasujícími.", "Není vybrána zastoupená osoba", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void DgHlasujici_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NactiZastoupeni();
        }

        private void btnPrehledHlasovaniDoExcelu_Click(object sender, RoutedEventArgs e)
        {
            // The export takes the vote from Databaze.VybranaHlasovaciData, which Refresh set.
            TiskHlasovani tiskHlasovani = new TiskHlasovani();
            try
            {
                tiskHlasovani.VytvorPrehledHlasovaniVExcelu();
            }
            catch (Exception exception)
            {
                ObecneStatickeMetody.ChybiDLL(exception);
            }
        }
        #endregion Události Tlačítek
    }
}

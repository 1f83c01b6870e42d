/*
 * Shows the selected house and lets it be edited card by card. Refresh copies Databaze.VybranyDum
 * into text boxes, labels, links and three summary lists. Each edit button passes
 * EditTlacitkoKliknuto its panel, its button, an optional preparation step and an Ulozit method.
 * That method writes the boxes back into the house and reports through its bool whether the input
 * was accepted. Data reads the selected house anew on every use, so all methods work on whichever
 * house is selected at that moment. The IR and KN buttons run their checks in modal dialogs and
 * call Refresh afterwards so the screen shows the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Domy
{
    /// <summary>
    /// Přehled vybraného domu: karta domu a SVJ, vchody a patra, odkazy, kontroly, souhrn,
    /// poznámky a dokumenty. Úpravy mění Databaze.VybranyDum (UlozDum přidává jen nové domy) a
    /// ukládá je EditTlacitkoKliknuto.
    /// </summary>
    public partial class DetailDomu : ObecnyUserControl
    {
        public DetailDomu()
        {
            InitializeComponent();
            // The notes and links controls raise their own save events; these are routed through
            // the same EditTlacitkoKliknuto as the cards, with the child control's own panel,
            // button and preparation method.
            ucPoznamky.UdalostUlozeniPoznamky += () => EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, true);
            ucOdkazy.UdalostUlozeniOdkazu += () => EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, true);
        }

        /// <summary>
        /// Nothing is cached: each access reads Databaze.VybranyDum, so a change of the selected
        /// house is picked up by the next Refresh.
        /// </summary>
        private static Dum Data => Databaze.VybranyDum;

        public override void Inicializace()
        {
            TlacitkaUserControlu = new List<Control> { btnEditaceDum, btnEditaceSVJ, btnEditaceVchodyAPatra, btnEditaceOdkazyDomu, btnKontrolaIR, btnKontrolaKN, btnNacistDumZKN, ucPoznamky.btnEditacePoznamky, ucOdkazy.BtnEditOdkazy };
        }

        public override void Refresh()
        {
            tbNazev.Text = Data.Nazev;
            tbAdresa.Text = Data.Adresa;
            // DateTime.MinValue stands for an unknown completion date and shows as an empty box;
            // UlozitDum turns an empty box back into MinValue.
            tbDatumDokonceni.Text = Data.DatumDokonceni == DateTime.MinValue ? string.Empty : Data.DatumDokonceni.ToShortDateString();
            tbListVlastnictvi.Text = Data.ListVlastnictvi;
            tbParcela.Text = Data.Parcela;
            tbZastavenaPlocha.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(Data.ZastavenaPlocha);
            tbPodlahovaPlocha.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(Data.PodlahovaPlocha);
            tbCelekPodilu.Text = Data.CelekPodilu.ToString();
            // Compares the sum of the units' shares with CelekPodilu (for example 9800 of 10000)
            // and adds the units' total area, shown with at most two decimals.
            lblPodily.Content = string.Format(Texty.ModulDum_Podily_StringFormat, ObecneStatickeMetody.SectiPodilyJednotek(), Data.CelekPodilu) + ", " +
                                string.Format(Texty.ModulDum_Plocha_StringFormat, ObecneStatickeMetody.SectiPlochuJednotek().ToString("0.##", CultureInfo.CurrentCulture));
            lblPocetJednotek.Content = string.Format(Texty.ModulDum_Jednotky_StringFormat, Data.Jednotky.Count);
            lblPocetOsob.Content = string.Format(Texty.ModulDum_VEvidenci_StringFormat, FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby()).Count());

            tbNazevSVJ.Text = Data.NazevSVJ;
            tbIcoSVJ.Text = Data.IcoSVJ;
            tbSidloSVJ.Text = Data.SidloSJV;
            tbPredsedaSVJ.Text = Data.PredsedaSVJ;
            tbVyborSVJ.Text = Data.VyborSVJ;
            tbSpravce.Text = Data.Spravce;
            tbCisloUctuSVJ.Text = Data.CUSVJ;

            lblVchody.Content = Data.VchodyString;
            lblPatra.Content = Data.PatraString;

            NastavOdkaz(tbUrlDetailObjektuKN, hlUrlDetailObjektuKN, runUrlDetailObjektuKN, Data.UrlDetailObjektuKN);
            NastavOdkaz(tbUrlVlastnictviKN, hlUrlVlastnictviKN, runUrlVlastnictviKN, Data.UrlVlastnictviKN);
            NastavOdkaz(tbUrlMapaKN, hlUrlMapaKN, runUrlMapaKN, Data.UrlMapaKN);
            NastavOdkaz(tbUrlVypisZRejstrikuSvj, hlUrlVypisZRejstrikuSvj, runUrlVypisZRejstrikuSvj, Data.UrlVypisZRejstrikuSvj);
            NastavOdkaz(tbUrlSbirkaListin, hlUrlSbirkaListin, runUrlSbirkaListin, Data.UrlSbirkaListin);

            lblKontrolaIR.Content = Naposledy(Data.DatumPosledniKontrolyIR);
            btnKontrolaIR.ToolTip = Texty.ModulDum_KontrolaZmenVIRToolTip + Environment.NewLine + lblKontrolaIR.Content;
            lblKontrolaKN.Content = Naposledy(Data.DatumPosledniKontrolyKN);
            btnKontrolaKN.ToolTip = Texty.ModulDum_KontrolaZmenVKNToolTip + Environment.NewLine + lblKontrolaKN.Content;

            // Souhrn: the house's debtors and proceedings, then inspections that warn and tasks
            // not solved, then assets whose warranty runs out.
            icDluzniciARizeni.ItemsSource = Databaze.VratOsoby().VyfiltrujPodleVybranehoDomu().VyfiltrujPodleDluznikuAInsolvenci().SetridPodleInsolvenci().Cast<object>()
                .Concat(Data.Rizeni.VyfiltrujPodleNevzatychNaVedomiNeboExekuce().SetridDefaultne()).ToList();
            // Cast<object> lets two item types share one ItemsControl. Each part is sorted on its
            // own, so warned inspections always come before unsolved tasks, just as debtors come
            // before proceedings above.
            icRevizeAUkoly.ItemsSource = Data.Revize.Where(r => r.UpozornitNaPristiRevizi).SetridDefaultne().Cast<object>()
                .Concat(Data.Ukoly.VyfiltrujPodleNevyresenychUkolu().SetridDefaultne()).ToList();
            icZarukyMajetku.ItemsSource = Data.Majetek.VyfiltrujPodleNevyrazenych().Where(m => m.UpozornitNaVyprseniZaruky).ToList();

            ucPoznamky.TextPoznamky = Data.Poznamky;
            ucOdkazy.Odkazy = Data.Odkazy;
            ucOdkazy.Refresh();
        }

        public override void NastavFunkcePodleLicence()
        {
            // In edit mode the button visibility is left as it is; ZobrazDialogKN calls this again
            // after each KN dialog.
            if (JeVEditaci)
                return;
            bool menit = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            btnEditaceDum.Visibility = btnEditaceSVJ.Visibility = btnEditaceVchodyAPatra.Visibility = btnEditaceOdkazyDomu.Visibility =
                menit ? Visibility.Visible : Visibility.Collapsed;
            // The check buttons need both the editing right and the house's module; without the
            // right they stay hidden even when the module is allowed.
            btnKontrolaIR.Visibility = menit && Data.JeModulPovoleny(Properties.Resources.Kod_modulu_integrace_ir) ? Visibility.Visible : Visibility.Collapsed;
            bool kontrolaKN = menit && Data.JeModulPovoleny(Properties.Resources.Kod_modulu_kontrola_kn);
            btnKontrolaKN.Visibility = kontrolaKN ? Visibility.Visible : Visibility.Collapsed;
            // A house not yet loaded from KN can be loaded from its building page.
            btnNacistDumZKN.Visibility = kontrolaKN && !Data.JeNactenZKN ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            var item = new MenuItem { Header = "Exportovat přehled o domě (Word)" };
            item.Click += (s, e) =>
            {
                try
                {
                    // An export failure is handed to ChybiDLL, so the exception does not escape
                    // the click handler.
                    new TiskDomu().VytvorPrehledODome();
                }
                catch (Exception ex)
                {
                    ObecneStatickeMetody.ChybiDLL(ex);
                }
            };
            btnTisk.ContextMenu.Items.Add(item);
        }

        private static string Naposledy(DateTime datum)
        {
            // MinValue means the check has never run and shows the text "dosud neprovedeno"
            // instead of a date.
            return string.Format(Texty.ModulDum_Naposledy_StringFormat, datum == DateTime.MinValue ? "dosud neprovedeno" : datum.ToShortDateString());
        }

        /// <summary>
        /// An address shows as a link to open; in edit mode its text box replaces the link.
        /// </summary>
        private static void NastavOdkaz(TextBox tb, Hyperlink odkaz, Run text, string adresa)
        {
            // The same address goes to the edit box, the visible link text and the link's Tag,
            // which Odkaz_Click opens.
            tb.Text = adresa;
            text.Text = adresa;
            odkaz.Tag = adresa;
        }

        #region Úpravy

        private bool UlozitDum()
        {
            // MinValue is kept when the box is blank, because short-circuiting skips TryParse.
            // Text that does not parse shows a message and returns false before any field of the
            // house is touched.
            DateTime datumDokonceni = DateTime.MinValue;
            if (!string.IsNullOrWhiteSpace(tbDatumDokonceni.Text) && !DateTime.TryParse(tbDatumDokonceni.Text, out datumDokonceni))
            {
                MessageBox.Show("Datum dokončení není platné datum.", "Chybné datum", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Trim lets " 10000 " through, while "-1", "1,5" and empty text are rejected with the
            // same message.
            if (!int.TryParse(tbCelekPodilu.Text.Trim(), out int celekPodilu) || celekPodilu < 0)
            {
                MessageBox.Show("Celek podílů musí být celé číslo.", "Chybné číslo", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Fields are written only after both checks have passed, so rejected input leaves the
            // house unchanged.
            Data.Nazev = tbNazev.Text.Trim();
            Data.Adresa = tbAdresa.Text.Trim();
            Data.DatumDokonceni = datumDokonceni;
            Data.ListVlastnictvi = tbListVlastnictvi.Text.Trim();
            Data.Parcela = tbParcela.Text.Trim();
            Data.ZastavenaPlocha = ObecneStatickeMetody.ParsujStringNaDouble(tbZastavenaPlocha.Text);
            Data.PodlahovaPlocha = ObecneStatickeMetody.ParsujStringNaDouble(tbPodlahovaPlocha.Text);
            Data.CelekPodilu = celekPodilu;
            return true;
        }

        private bool UlozitSVJ()
        {
            Data.SidloSJV = tbSidloSVJ.Text.Trim();
            Data.PredsedaSVJ = tbPredsedaSVJ.Text.Trim();
            Data.VyborSVJ = tbVyborSVJ.Text.Trim();
            Data.Spravce = tbSpravce.Text.Trim();
            Data.CUSVJ = tbCisloUctuSVJ.Text.Trim();
            return true;
        }

        /// <summary>
        /// The editors get the house's entrances and floors as it was just reloaded for editing;
        /// their texts are then applied by position through UpravVchody and UpravPatra.
        /// </summary>
        private void PripravitEditaciVchodyAPatra(bool editace)
        {
            if (editace)
            {
                // The editors get new lists, so they never hold the house's own list objects.
                // Their texts reach the house only through UlozitVchodyAPatra.
                ucVchody.Data = new List<ObecnyObjekt>(Data.Vchody);
                ucPatra.Data = new List<ObecnyObjekt>(Data.Patra);
                ucVchody.Refresh();
                ucPatra.Refresh();
            }
            // When editing ends (editace false), the lists are not reloaded; only the editors and
            // the read-only labels swap visibility.
            ucVchody.Visibility = ucPatra.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            lblVchody.Visibility = lblPatra.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
        }

        private bool UlozitVchodyAPatra()
        {
            // Blank texts are dropped first, so empty rows left in the editors never reach
            // UpravVchody or UpravPatra.
            Data.UpravVchody(ucVchody.VratTexty().Where(t => !string.IsNullOrWhiteSpace(t)).ToList());
            Data.UpravPatra(ucPatra.VratTexty().Where(t => !string.IsNullOrWhiteSpace(t)).ToList());
            return true;
        }

        private void PripravitEditaciOdkazyDomu(bool editace)
        {
            foreach (TextBox tb in new[] { tbUrlDetailObjektuKN, tbUrlVlastnictviKN, tbUrlMapaKN, tbUrlVypisZRejstrikuSvj, tbUrlSbirkaListin })
            {
                tb.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            }
            // Each link sits inside a TextBlock, and hiding that parent hides the whole link. The
            // cast throws if a link is ever placed in another kind of element.
            foreach (Hyperlink odkaz in new[] { hlUrlDetailObjektuKN, hlUrlVlastnictviKN, hlUrlMapaKN, hlUrlVypisZRejstrikuSvj, hlUrlSbirkaListin })
            {
                ((TextBlock)odkaz.Parent).Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private bool UlozitOdkazyDomu()
        {
            Data.UrlDetailObjektuKN = tbUrlDetailObjektuKN.Text.Trim();
            Data.UrlVlastnictviKN = tbUrlVlastnictviKN.Text.Trim();
            Data.UrlMapaKN = tbUrlMapaKN.Text.Trim();
            Data.UrlVypisZRejstrikuSvj = tbUrlVypisZRejstrikuSvj.Text.Trim();
            Data.UrlSbirkaListin = tbUrlSbirkaListin.Text.Trim();
            return true;
        }

        private bool UlozitPoznamky()
        {
            Data.Poznamky = ucPoznamky.TextPoznamky;
            return true;
        }

        private bool UlozitOdkazy()
        {
            Data.Odkazy = ucOdkazy.Odkazy;
            return true;
        }

        #endregion

        #region Události tlačítek

        private void btnEditaceDum_OnClick(object sender, RoutedEventArgs e)
        {
            // null: the house card needs no preparation before editing, unlike the entrances and
            // links cards.
            EditTlacitkoKliknuto(icDum, btnEditaceDum, null, UlozitDum);
        }

        private void btnEditaceSVJ_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icSVJ, btnEditaceSVJ, null, UlozitSVJ);
        }

        private void btnEditaceVchodyAPatra_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icVchodyAPatra, btnEditaceVchodyAPatra, PripravitEditaciVchodyAPatra, UlozitVchodyAPatra);
        }

        private void btnEditaceOdkazyDomu_OnClick(object sender, RoutedEventArgs e)
        {
            EditTlacitkoKliknuto(icOdkazyDomu, btnEditaceOdkazyDomu, PripravitEditaciOdkazyDomu, UlozitOdkazyDomu);
        }

        private void Odkaz_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the address set by NastavOdkaz. A sender that is not a Hyperlink, or a Tag
            // that is not a string, passes null.
            ObecneStatickeMetody.OtevriOdkazNeboDokument((sender as Hyperlink)?.Tag as string);
        }

        /// <summary>
        /// Checks the owners of the house in the insolvency register in a modal window, as the
        /// person detail does for one person; the screen shows the result afterwards.
        /// </summary>
        private void btnKontrolaIR_Click(object sender, RoutedEventArgs e)
        {
            // The check is started on the control before it is shown. Refresh runs only after the
            // modal dialog closes.
            NacitaniZIR2 kontrola = new NacitaniZIR2();
            kontrola.ZkonrolujDumPodleIR(Data);
            ObecneStatickeMetody.ZobrazDialog(kontrola, Texty.ModulDum_KontrolaZmenVIR, this, 1000, 1000, 150);
            Refresh();
        }

        private void btnKontrolaKN_Click(object sender, RoutedEventArgs e)
        {
            ZobrazDialogKN(kontrola => kontrola.ZkonrolujDumPodleKN(Data));
        }

        /// <summary>
        /// The building is searched in its own window; the found building page then loads the
        /// house in the KN dialog.
        /// </summary>
        private void btnNacistDumZKN_Click(object sender, RoutedEventArgs e)
        {
            VyhledaniStavbyVKN vyhledani = new VyhledaniStavbyVKN();
            // Stays null unless the search reports a building page, so closing the search window
            // without a result opens no KN dialog.
            string urlDomu = null;
            vyhledani.UdalostVyhledaniStavbyDokonceno += url =>
            {
                urlDomu = url;
                // The handler closes the search window itself, which ends the modal ZobrazDialog
                // call below and lets the code continue with urlDomu set.
                Window.GetWindow(vyhledani).Close();
            };
            ObecneStatickeMetody.ZobrazDialog(vyhledani, "Načíst dům z KN", this, 600, double.PositiveInfinity);
            if (urlDomu != null)
            {
                ZobrazDialogKN(kontrola => kontrola.NactiNovyDumZKN(Data, urlDomu));
            }
        }

        /// <summary>
        /// Runs the KN dialog modally, as the proceedings screen does. The check may have loaded
        /// the house, which hides the loading button.
        /// </summary>
        private void ZobrazDialogKN(Action<NacitaniZKN> spustitKontrolu)
        {
            NacitaniZKN kontrola = new NacitaniZKN();
            // The caller chooses the action: checking the current house, or loading it from a
            // found building page. Either way, the action is set up on the control before the
            // dialog opens.
            spustitKontrolu(kontrola);
            ObecneStatickeMetody.ZobrazDialog(kontrola, Texty.ModulDum_KontrolaZmenVKN, this, 1000, 1000, 150);
            Refresh();
            NastavFunkcePodleLicence();
        }

        #endregion
    }
}

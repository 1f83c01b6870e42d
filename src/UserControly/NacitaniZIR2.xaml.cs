/*
 * Checks people against the insolvency register's web search, whose URL template comes from
 * Adresy.UrlIR. A check of one or more persons only builds each search URL and opens it in the
 * system browser. A house check queues one ZaznamIR per primary owner and loads each URL in the
 * embedded Browser2. It then parses the result page and, when debtors are reported, pauses on a
 * comparison panel until the user confirms, denies or skips. The queue ZaznamyIR, the current
 * record AktualniZaznamIR and the stop flag are shared by the navigation handler, the button
 * handlers and the progress methods. A check requested before the browser is ready is stored in
 * ulozenaMetoda and run by BrowserReady.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using HtmlAgilityPack;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using SVJManazer.Browser;
using SVJManazer.Data;
using SVJManazer.Properties;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interaction logic for NacitaniZIR2.xaml
    /// </summary>
    public partial class NacitaniZIR2 : ObecnyUserControl
    {
        /// <summary>
        /// Creates the embedded browser and subscribes to its ready event before any check can
        /// start; the comparison panel starts hidden until a debtor is found.
        /// </summary>
        public NacitaniZIR2()
        {
            InitializeComponent();
            Browser2 = new Browser2();
            Browser2.UdalostInicializaceBrowseruDokoncena += new UdalostInicializaceBrowseruDokoncenaEventHandler(BrowserReady);
            vnitrniContentControl.Content = Browser2;
            ZaznamyIR = new List<ZaznamIR>();
            gridNalezeno.Visibility = Visibility.Collapsed;
        }

        Browser2 Browser2;

        Dum AktualniDum;

        Osoba AktualniOsoba;

        /// <summary>
        /// Holds the check requested before the browser finished initializing; both public check
        /// methods overwrite it, so only the most recent request is run by BrowserReady.
        /// </summary>
        Action ulozenaMetoda;

        bool BrowserJeReady = false;

        /// <summary>
        /// Set by ZastavProgress; once true, the next NactiDalsiOdkazNaOsobuVBrowseru call ends the
        /// queue instead of loading another page.
        /// </summary>
        bool zastavitProgress = false;

        /// <summary>
        /// Searches finished insolvency proceedings as well as current ones.
        /// </summary>
        public bool VcetneUkoncenych { get; set; } = false;

        /// <summary>
        /// Decides in UlozData whether to record the house's check date and show an info message,
        /// or to offer opening the single person's page.
        /// </summary>
        bool RezimJedneOsoby = false;

        // načtené údaje z IR
        List<ZaznamIR> ZaznamyIR;

        // údaj načtený právě nyní z IR
        ZaznamIR AktualniZaznamIR;

        /// <summary>
        /// Total number of queued records at the start of a house check, used as the divisor in
        /// PosunProgress; starting at 1 avoids dividing by zero before any check sets it.
        /// </summary>
        int PocetOdkazuNaOsoby = 1;

        /// <summary>
        /// Format template whose placeholders {0} to {4} receive, in order, the company or surname,
        /// first name, IČO, birth number and the current/finished selector.
        /// </summary>
        string vzorAdresy = Adresy.UrlIR;

        /// <summary>
        /// URL most recently built; the single-person prompt in UlozData opens it.
        /// </summary>
        string AktualniAdresa;

        public override void Inicializace()
        {
            // Needs the control to already be hosted in a window, because Window.GetWindow returns
            // null otherwise and the subscription would fail.
            Window.GetWindow(this).KeyDown += HandleKeyPress;
        }

        public override void Refresh()
        {
        }

        public override void NastavFunkcePodleLicence()
        {
        }

        public override void NabidkaTisku(Button btnTisk)
        {
        }

        /// <summary>
        /// Nastaví hodnotu proměnné AktualniDum na "dum" nebo na null a spustí kontrolu vlastníků domu v IR, jakmile je prohlížeč připraven.
        /// Pokud je null, kontrolují se vlastníci vybraného domu.
        /// </summary>
        /// <param name="dum"></param>
        public void ZkonrolujDumPodleIR(Dum dum = null)
        {
            // Null here makes the deferred check use the house currently selected in Databaze.
            AktualniDum = dum;
            // The check is stored first so that, if the browser is not ready yet, BrowserReady can
            // run it later; otherwise it runs immediately.
            ulozenaMetoda = ZkonrolujDumPodleIRPoInicializaci;
            if (BrowserJeReady)
            {
                ulozenaMetoda();
            }
        }

        public void ZkonrolujOsobuPodleIR(Osoba osoba = null)
        {
            AktualniOsoba = osoba;
            ulozenaMetoda = ZkonrolujOsobuPodleIRPoInicializaci;
            if (BrowserJeReady)
            {
                ulozenaMetoda();
            }
        }

        /// <summary>
        /// Opens each person's IR search page in the system browser, as a single-person check
        /// does, so neither the embedded browser nor a window is needed. Asks first above ten
        /// persons and again after every ten pages, as the court-hearings check does.
        /// </summary>
        public void ZkonrolujOsobyPodleIR(List<Osoba> osoby)
        {
            // The confirmation appears only above ten persons; with ten or fewer every page opens
            // without asking.
            if (osoby.Count > 10 && MessageBox.Show(Texty.IR_KontrolaViceOsob_Text, Texty.IR_KontrolaViceOsob,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            for (int i = 0; i < osoby.Count; i++)
            {
                // Asks before every further ten pages; with 25 persons the prompt comes before
                // indexes 10 and 20, and answering No stops the remaining openings.
                if (i != 0 && i % 10 == 0 && MessageBox.Show(Texty.IR_DalsichDesetStranek_Text, Texty.IR_DalsichDesetStranek,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                AktualniOsoba = osoby[i];
                // Each call opens one search page in the system browser rather than in the
                // embedded one.
                ZkonrolujOsobuPodleIRPoInicializaci();
            }
        }

        /// <summary>
        /// Raised by Browser2 when initialization completes; it marks the browser as usable and
        /// runs any check requested earlier.
        /// </summary>
        private void BrowserReady()
        {
            BrowserJeReady = true;
            if (ulozenaMetoda != null)
            {
                ulozenaMetoda();
            }
        }

        // --------------------------
        // Sekce metod pro načítání z IR

        private void ZkonrolujOsobuPodleIRPoInicializaci()
        {
            // Picks one identifier by priority: birth number, then IČO, then company name, then
            // personal name. Only the first two count as a complete identification; a person with
            // none of them yields a URL with all search fields empty.
            RezimJedneOsoby = true;
            bool identifikaceKompletni = false;
            string firma = string.Empty;
            string jmeno = string.Empty;
            string rodneCislo = string.Empty;
            string ico = string.Empty;


            // Chooses the URL fragment that limits the search to current proceedings or includes
            // finished ones, depending on VcetneUkoncenych.
            string aktualnost = VcetneUkoncenych == false ? Adresy.PrvekIR_Aktualni : Adresy.PrvekIR_AktualniIUkoncena;
            if (!string.IsNullOrEmpty(AktualniOsoba.RodneCislo))
            {
                rodneCislo = OpravKodovani(AktualniOsoba.RodneCislo);
                identifikaceKompletni = true;
            }
            else if (!string.IsNullOrEmpty(AktualniOsoba.Ico))
            {
                ico = OpravKodovani(AktualniOsoba.Ico);
                identifikaceKompletni = true;
            }
            else if (!string.IsNullOrEmpty(AktualniOsoba.Firma))
            {
                firma = OpravKodovani(AktualniOsoba.Firma);
            }
            else if (!string.IsNullOrEmpty(AktualniOsoba.Prijmeni) || !string.IsNullOrEmpty(AktualniOsoba.Jmeno))
            {
                // The surname goes into the same placeholder as a company name, so a person
                // without a company is searched by surname plus first name.
                firma = OpravKodovani(AktualniOsoba.Prijmeni);
                jmeno = OpravKodovani(AktualniOsoba.Jmeno);
            }

            AktualniAdresa = string.Format(vzorAdresy, firma, jmeno, ico, rodneCislo, aktualnost);

            ZaznamyIR.Add(new ZaznamIR(AktualniOsoba, AktualniAdresa, identifikaceKompletni));

            // A single person has no queue, so the progress divisor is reset to one.
            PocetOdkazuNaOsoby = 1;
            // Opens the search URL through the shell in the default browser; the window is then
            // closed without parsing any result.
            Process.Start(AktualniAdresa);
            NacitaniKompletneDokonceno();

        }

        /// <summary>
        /// Funkce na základě zadaného domu a jeho primárních vlastníků 
        /// spustí načítání z IR.
        /// Pokud je hodnota AktualniDum null, kontrolují se vlastníci vybraného domu.
        /// </summary>
        private void ZkonrolujDumPodleIRPoInicializaci()
        {
            List<Osoba> kontrolovaneOsoby = new List<Osoba>();
            if (AktualniDum != null)
            {
                // Restricts all stored persons to owners of the given house, then to primary
                // owners only.
                kontrolovaneOsoby.AddRange(FiltryOsob.VyfiltrujPodlePrimarnich(FiltryOsob.VyfiltrujPodleDomu(Databaze.VratOsoby(), AktualniDum)));
            }
            else
            {
                kontrolovaneOsoby.AddRange(FiltryOsob.VyfiltrujPodlePrimarnich(FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby())));
            }
            RezimJedneOsoby = false;

            // The queue is rebuilt from scratch so records from an earlier run are not checked
            // again.
            ZaznamyIR.Clear();
            foreach (Osoba NactenaOsoba in kontrolovaneOsoby)
            {
                bool identifikaceKompletni = false;
                string firma = string.Empty;
                string jmeno = string.Empty;
                string rodneCislo = string.Empty;
                string ico = string.Empty;


                string aktualnost = VcetneUkoncenych == false ? Adresy.PrvekIR_Aktualni : Adresy.PrvekIR_AktualniIUkoncena;
                if (!string.IsNullOrEmpty(NactenaOsoba.RodneCislo))
                {
                    rodneCislo = OpravKodovani(NactenaOsoba.RodneCislo);
                    identifikaceKompletni = true;
                }
                else if (!string.IsNullOrEmpty(NactenaOsoba.Ico))
                {
                    ico = OpravKodovani(NactenaOsoba.Ico);
                    identifikaceKompletni = true;
                }
                else if (!string.IsNullOrEmpty(NactenaOsoba.Firma))
                {
                    firma = OpravKodovani(NactenaOsoba.Firma);
                }
                else if (!string.IsNullOrEmpty(NactenaOsoba.Prijmeni) || !string.IsNullOrEmpty(NactenaOsoba.Jmeno))
                {
                    firma = OpravKodovani(NactenaOsoba.Prijmeni);
                    jmeno = OpravKodovani(NactenaOsoba.Jmeno);
                }

                AktualniAdresa = string.Format(vzorAdresy, firma, jmeno, ico, rodneCislo, aktualnost);

                ZaznamyIR.Add(new ZaznamIR(NactenaOsoba, AktualniAdresa, identifikaceKompletni));
            }

            // Recorded before any record is removed, so PosunProgress can compute the fraction
            // already processed.
            PocetOdkazuNaOsoby = ZaznamyIR.Count;
            SpustProgress();
            // Starts a chain that continues through navigation events and the Yes/No/Skip buttons
            // until the queue is empty.
            NactiDalsiOdkazNaOsobuVBrowseru();
        }


        /// <summary>
        /// Takes the next record from the front of the queue, advances the progress bar and
        /// navigates to the record's URL. When no record remains, it finishes the run through
        /// UlozData.
        /// </summary>
        private void NactiDalsiOdkazNaOsobuVBrowseru()
        {
            if (zastavitProgress == true)
            {
                ZastavProgress();
                return;
            }

            ZaznamIR zaznamIR = VratDalsiObjektZaznamIR(ZaznamyIR);
            PosunProgress();
            // A null record ends the run; so does a record whose address is empty, even if other
            // records remain queued.
            if (zaznamIR != null && !string.IsNullOrEmpty(zaznamIR.Adresa))
            {
                AktualniZaznamIR = zaznamIR;
                // Subscribing before navigating ensures the handler sees this page's completion;
                // the handler unsubscribes itself once the result page is reached.
                Browser2.UdalostNavigaceNaStrankuDokoncena += new UdalostNavigaceNaStrankuDokoncenaEventHandler(NacitaniStrankyZaznamuOsobyDokonceno); // zapíná funkci po otevření webové stránky se záznamem zadané osoby
                Browser2.NactiStranku(zaznamIR.Adresa);
            }
            else
            {
                UlozData();
            }

        }

        // Sběr údajů z HTML
        private void NactiUdajeOOsobeZHtml(HtmlDocument htmlDoc)
        {
            // Reads the table inside the element with class vysledekLustrace. Each row's first
            // cell is a label and its second cell is the value; rows with fewer than two cells are
            // ignored.
            HtmlNode vysledekLustrace = Browser2.VratPrvniElementPodleHodnotyAtributu(htmlDoc.DocumentNode, "class", "vysledekLustrace");
            List<HtmlNode> radkyVysledkuLustrace = Browser2.VratVsechnyElementyPodleTagu(vysledekLustrace, "tr");
            for (int i = 0; i < radkyVysledkuLustrace.Count; i++)
            {
                List<HtmlNode> bunky = Browser2.VratVsechnyElementyPodleTagu(radkyVysledkuLustrace[i], "td");
                if (bunky != null && bunky.Count >= 2)
                {
                    string tag = ObecneStatickeMetody.OdstranTagOkoloTextu(bunky[0].InnerText);

                    string hodnota = ObecneStatickeMetody.OdstranTagOkoloTextu(bunky[1].InnerText);

                    switch (tag)
                    {
                        case "POČET NALEZENÝCH DLUŽNÍKŮ":
                            // Only a count of exactly "0" means not found; any other value,
                            // including a non-numeric one, marks the record as found.
                            if (hodnota.Trim() == "0")
                            {
                                AktualniZaznamIR.NalezenoPodleRCNeboICO = false;
                            }
                            else
                            {
                                AktualniZaznamIR.NalezenoPodleRCNeboICO = true;
                            }
                            break;

                        case "Údaje platné ke dni":
                            // This row's value is kept as the register text shown next to the
                            // application's data.
                            AktualniZaznamIR.TextZaznamuVIR = hodnota;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the comparison panel with the application's data for the person beside the
        /// register text, then alerts the user and waits for a button press.
        /// </summary>
        private void PorovnejUdajeNacteneOsoby()
        {
            Osoba Vstup = AktualniZaznamIR.Osoba;


            gridNalezeno.Visibility = Visibility.Visible;
            tbxOsoba.Text = Vstup.PrijemniJmenoNeboFirma;
            // A birth number that yields no date returns DateTime.MinValue, which is shown as an
            // empty date below.
            DateTime datumNarozeni = ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(Vstup.RodneCislo);
            // {0} is the line break and {1} to {5} are the name, IČO, birth number, date of birth
            // and address, each on its own line.
            tbxZaznamAplikaci.Text = string.Format("Jméno/název: {1}{0}IČO: {2}{0}Rodné číslo / Datum nar.: {3} / {4}{0}Bydliště (podle KN): {5}",
                Environment.NewLine, Vstup.PrijemniJmenoNeboFirma, Vstup.Ico, Vstup.RodneCislo, datumNarozeni == DateTime.MinValue ? "" : datumNarozeni.ToShortDateString(), Vstup.AdresaString);

            tbxZaznamVIR.Text = AktualniZaznamIR.TextZaznamuVIR;
            // A found record shows the reliable-identification texts and hides the unreliable
            // ones; otherwise the reverse.
            if (AktualniZaznamIR.NalezenoPodleRCNeboICO == true)
            {
                tbJiste.Visibility = spSpolehlivaIdentifikace.Visibility = Visibility.Visible;
                tbNejiste.Visibility = spNespolehlivaIdentifikace.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbJiste.Visibility = spSpolehlivaIdentifikace.Visibility = Visibility.Collapsed;
                tbNejiste.Visibility = spNespolehlivaIdentifikace.Visibility = Visibility.Visible;
            }

            PipniAZablikejOknem();
        }

        /// <summary>
        /// Yes sets the person's insolvency flag to true and No sets it to false, saving the person
        /// in both cases. Skip (null) leaves the person unchanged. Every choice hides the panel and
        /// moves on to the next record.
        /// </summary>
        private void VyresAUlozOsobu(bool? volba = null)
        {
            gridNalezeno.Visibility = Visibility.Collapsed;
            if (AktualniZaznamIR != null && AktualniZaznamIR.Osoba != null)
            {
                if (volba == true)
                {
                    AktualniZaznamIR.Osoba.Insolvence = true;
                    Databaze.UlozOsobu(AktualniZaznamIR.Osoba);
                }
                else if (volba == false)
                {
                    AktualniZaznamIR.Osoba.Insolvence = false;
                    Databaze.UlozOsobu(AktualniZaznamIR.Osoba);
                }
            }
            NactiDalsiOdkazNaOsobuVBrowseru();
        }

        private void UlozData()
        {
            // Forces the bar to 100 regardless of how many records were actually processed.
            PosunProgress(100);

            if (RezimJedneOsoby == false)
            {
                // Only a house check records today's date as the last register check, on the
                // house that was checked.
                (AktualniDum ?? Databaze.VybranyDum).DatumPosledniKontrolyIR = DateTime.Today;
            }


            // Saves the whole database, including the check date set above.
            Databaze.UlozDataDoDatabaze();

            // Stops any navigation still in progress in the embedded browser.
            Browser2.webBrowser2.Stop();

            if (RezimJedneOsoby == false)
            {
                // Queued on the dispatcher so the message is shown after this method finishes,
                // which is after the hosting window has been closed below.
                Dispatcher.BeginInvoke(
                 new Action(() => { MessageBox.Show("Kontrola domu z IR dokončena.", "Kontrola dokončena", MessageBoxButton.OK, MessageBoxImage.Information); }));
            }
            else
            {
                // Yes opens the last built URL in the system browser, provided one was built.
                if (MessageBox.Show("Kontrola osoby v IR dokončena. Chcete detail osoby v IR otevřít v prohlížeči?", "Kontrola dokončena", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (!string.IsNullOrEmpty(AktualniAdresa))
                    {
                        Process.Start(AktualniAdresa);
                    }
                }
            }
            NacitaniKompletneDokonceno();
        }



        /// <summary>
        /// Disables the stop button and closes the hosting window, but only when this control is
        /// that window's direct content.
        /// </summary>
        private void NacitaniKompletneDokonceno()
        {
            btnZastavit.IsEnabled = false;

            Window okno = this.Parent as Window;
            if (okno != null)
            {
                okno.Close();
            }
        }

        /// <summary>
        /// Runs on every completed navigation while subscribed. Pages whose title lacks the
        /// result-page text are ignored and the subscription stays, so intermediate pages do not
        /// advance the queue.
        /// </summary>
        private async void NacitaniStrankyZaznamuOsobyDokonceno()
        {
            if (Browser2.VratNazevStranky().Contains("Výsledek lustrace"))  // načítá se stránka výsledku lustrace
            {
                Browser2.UdalostNavigaceNaStrankuDokoncena -= NacitaniStrankyZaznamuOsobyDokonceno;
                HtmlDocument htmlDoc = await Browser2.VratHtml();
                NactiUdajeOOsobeZHtml(htmlDoc);

                // A found debtor pauses the chain for the user's decision; otherwise the next
                // record loads automatically.
                if (AktualniZaznamIR.NalezenoPodleRCNeboICO == true)
                {
                    PorovnejUdajeNacteneOsoby();
                }
                else
                {
                    NactiDalsiOdkazNaOsobuVBrowseru();
                }
            }
        }


        // --------------------------
        // Sekce nastavení progress baru
        private void SpustProgress()
        {
            progressBar1.Value = 0;
            // The bar stays indeterminate until the first PosunProgress call switches it to a
            // percentage.
            progressBar1.IsIndeterminate = true;
            progressBar1.Tag = "Načítání domu z IR";
        }
        private void PosunProgress(int naHodnotu = 0)
        {
            if (progressBar1.IsIndeterminate == true)
            {
                progressBar1.IsIndeterminate = false;
            }
            if (naHodnotu != 0)
            {
                progressBar1.Value = naHodnotu;
            }
            else if (ZaznamyIR.Count != 0)
            {
                // Percentage of records already taken from the queue. For example, with 4 queued
                // records, after the first removal 3 remain, so 100 − 3/4 × 100 = 25 and the tag
                // shows "25 %".
                progressBar1.Value = 100 - (((float)ZaznamyIR.Count / PocetOdkazuNaOsoby) * 100);
                progressBar1.Tag = ((int)progressBar1.Value).ToString() + " %";
            }
            else
            {
                // Reached when the queue is empty after the last removal, so the final step shows
                // 100.
                progressBar1.Value = 100;
            }
        }
        private void ZastavProgress()
        {
            // Only raises the flag; the run actually stops at the next
            // NactiDalsiOdkazNaOsobuVBrowseru call.
            zastavitProgress = true;
            progressBar1.Value = 100;
            progressBar1.Tag = "Načítání z IR zastaveno";
        }




        private void btnZastavitKontrolu_Click(object sender, RoutedEventArgs e)
        {
            // After confirmation, marks the run as stopped and closes the hosting window; nothing
            // collected so far is saved here.
            var result = MessageBox.Show("Skutečně chcete přerušit kontrolu domu podle IR?", "Skutečně zastavit?", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                ZastavProgress();
                btnZastavit.IsEnabled = false;

                Window okno = this.Parent as Window;
                if (okno != null)
                {
                    okno.Close();
                }
            }

        }

        private void btnAno_Click(object sender, RoutedEventArgs e)
        {
            VyresAUlozOsobu(true);

        }

        private void btnNe_Click(object sender, RoutedEventArgs e)
        {
            VyresAUlozOsobu(false);

        }

        private void btnPreskocit_Click(object sender, RoutedEventArgs e)
        {
            VyresAUlozOsobu();

        }

        private void btnOtevritStrankuIR_Click(object sender, RoutedEventArgs e)
        {
            // Opens the current record's search URL in the system browser so the user can compare
            // the data in full.
            Process.Start(AktualniZaznamIR.Adresa);
        }

        // pomocné metody

        private string OpravKodovani(string text)
        {
            // Encodes the text for the URL with the Windows-1250 code page, so Czech diacritics
            // become the byte escapes expected by the search form.
            return HttpUtility.UrlEncode(text, System.Text.Encoding.GetEncoding(1250));     // kódování 1250 kvůli diakritice v adrese
        }

        private void HandleKeyPress(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F12)
            {

                // F12 toggles the embedded browser panel: a collapsed panel is shown at 400 pixels
                // with input disabled, and a shown panel is collapsed again with input enabled.
                if (vnitrniContentControl.Height == 0)
                {
                    Browser2.IsEnabled = false;
                    vnitrniContentControl.IsEnabled = false;
                    vnitrniContentControl.Height = 400;
                }
                else
                {
                    Browser2.IsEnabled = true;
                    vnitrniContentControl.IsEnabled = true;
                    vnitrniContentControl.Height = 0;
                }
            }
        }


        /// <summary>
        /// Funkce pípne systémovým zvukem a zobrazí okno
        /// </summary>   
        private void PipniAZablikejOknem()
        {
            // Beeps and shows the window so the user notices the pending decision.
            System.Media.SystemSounds.Asterisk.Play();       // přehraje zvuk systému Windows
            if (Window.GetWindow(this) != null)
            {
                Window.GetWindow(this).Show();
            }
        }


        private ZaznamIR VratDalsiObjektZaznamIR(List<ZaznamIR> zaznamyIR)
        {
            if (zaznamyIR == null || zaznamyIR.Count == 0)
            {
                return null;
            }
            else
            {
                // Takes the first record and removes it, so the list works as a first-in,
                // first-out queue.
                ZaznamIR zaznamIR = zaznamyIR.FirstOrDefault();
                zaznamyIR.Remove(zaznamIR);
                return zaznamIR;
            }
        }
    }
}

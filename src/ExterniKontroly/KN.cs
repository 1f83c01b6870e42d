/*
 * Reads a house, its units, the people on each unit and the unit's proceedings from KN pages
 * loaded one at a time in an embedded browser, and writes the results into the selected house.
 * Each step starts a navigation and subscribes one handler to UdalostNavigaceNaStrankuDokoncena.
 * That handler unsubscribes itself, reads the current HTMLDocument, and then either raises an
 * event so the form can show the values read or starts the next navigation. Control runs from the
 * house page to each unit link, then through each person on the unit, each proceeding link and the
 * running proceedings recorded in the database, and back to the next unit. The link dictionaries,
 * the parsed unit and the person index are shared between these steps, so ReinicializacePromenych
 * must run before each new check. The chain ends in UlozData, which raises
 * UdalostNacitaniKompletneDokonceno with true, or that event is raised with false when a handler
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using HtmlAgilityPack;
using mshtml;
using SVJManazer.Browser;
using SVJManazer.Data;
using SVJManazer.Resources.Nastaveni;
using SVJManazer.UserControly;
using Adresy = SVJManazer.Properties.Adresy;
using MessageBox = System.Windows.MessageBox;

namespace SVJManazer.ExterniKontroly
{
    public class KN
    {
        /// <summary>
        /// Raising any of the KontrolaUdaju… events ends the current handler without starting
        /// another navigation, so scanning goes on only if a listener calls
        /// NactiDalsiNalezenouOsobuVKN or NactiDalsiNalezeneRizeniKJednotceVKN.
        /// </summary>
        public event StrankaVyhledaniStavbyNactenaEventHandler UdalostStrankaVyhledaniStavbyNactena;
        public event NacitaniKompletneDokoncenoEventHandler UdalostNacitaniKompletneDokonceno;
        public event KontrolaUdajuODomeDokoncenaEventHandler UdalostNacitaniUdajuODomeDokonceno;
        public event KontrolaUdajuOJednotceDokoncenaEventHandler UdalostNacteniUdajuOJednotceZKNDokonceno;
        public event KontrolaUdajuOOsobeDokoncenaEventHandler UdalostNacteniUdajuOOsobeZKNDokonceno;
        public event KontrolaUdajuORizeniDokoncenaEventHandler UdalostNacteniUdajuORizeniZKNDokonceno;

        /// <summary>
        /// Mode flags set by the public Zkonroluj… entry points; VyhledanaStavbaPotvrzena and
        /// UlozData read _rezimKontrolyJednotky to pick the path and to decide whether the house
        /// counts as loaded.
        /// </summary>
        private bool _rezimKontrolyDomu;
        private bool _rezimKontrolyJednotky;
        private bool _rezimKontrolyRizeni;
        /// <summary>
        /// Set by Zastavit and checked at the start of the three NactiDalsi… steps;
        /// ReinicializacePromenych clears it.
        /// </summary>
        private bool _zastavit;
        /// <summary>
        /// Built over a lambda, so every helper call reads the document the browser shows at that
        /// moment.
        /// </summary>
        private readonly KNPomocneMetody _pomocneMetody;
        private readonly NacitaniZKN _formNacitaniZKN;
        public readonly Browser.Browser _browser;
        public readonly Browser2 _browser2;
        private readonly ProgressBar _progressBar;

        /// <summary>
        /// Target objects of the current check; values read from the house page are written
        /// straight into AktualniDum.
        /// </summary>
        public Dum AktualniDum;
        public Jednotka AktualniJednotka;
        public Rizeni AktualniRizeni;

        /// <summary>
        /// Unit links from the house page, keyed by link text (the unit label) with the href as
        /// value; ContainsKey checks keep only the first href for a repeated label.
        /// </summary>
        private Dictionary<string, string> _odkazyNaJednotky;
        private UdajeOObjektuVKN<Jednotka> _udajeOJednotceVkn;
        private List<UdajeOObjektuVKN<Osoba>> _udajeOOsobachJednotkyVkn;
        /// <summary>
        /// Proceeding links of the current unit, keyed by the proceeding number matched in
        /// VratUdajeOJednotceVKN; cleared before each unit.
        /// </summary>
        private Dictionary<string, string> _odkazyNaRizeni;
        /// <summary>
        /// Proceeding numbers found on the current unit page, used to tell which recorded running
        /// proceedings the page no longer lists.
        /// </summary>
        private List<string> _nalezenaRizeni;
        /// <summary>
        /// Null means the list for the current unit is not built yet;
        /// NactiDalsiNalezenouJednotkuVKN sets it back to null for each unit so it is built once
        /// per unit.
        /// </summary>
        private List<Rizeni> _neukoncenaRizeni;
        /// <summary>
        /// Last parsed unit, read by the person and proceeding steps that follow it for its
        /// existing id and name.
        /// </summary>
        private UdajeOObjektuVKN<Rizeni> _udajeORizeniVkn;

        /// <summary>
        /// Key of the unit to resume from after an expired-password page; ReinicializacePromenych
        /// does not clear it, so it survives the restart through ZkonrolujDumPodleKN until
        /// NactiDalsiNalezenouJednotkuVKN uses it once and clears it.
        /// </summary>
        private string pokracovatOdJednotky;

        #region Properties
        /// <summary>
        /// Read from the browser on each access, so it always reflects the page loaded last.
        /// </summary>
        private HTMLDocument HtmlDoc => _browser.HtmlDoc;

        /// <summary>
        /// Waits a random 2000 to 4999 ms (the upper bound of Random.Next is exclusive) before each
        /// unit or proceeding page is requested.
        /// </summary>
        private async Task PutTaskDelay()
        {
            await Task.Delay(random.Next(2000, 5000));
        }
        #endregion

        /// <summary>
        /// Total number of unit links, used as the divisor of the progress percentage; it starts at
        /// 1 so the division has a non-zero divisor before any links are counted.
        /// </summary>
        private int _pocetOdkazuNaJednotky = 1;
        /// <summary>
        /// Position in _udajeOOsobachJednotkyVkn; -1 means before the first person. It is passed by
        /// ref to the helper that returns the next person and is reset for each unit page.
        /// </summary>
        private int _indexOsobyJednotky = -1;
        private Random random;

        /// <summary>
        /// Takes the browser, progress bar and current house from the form, so this object must be
        /// created after the form has them.
        /// </summary>
        public KN(NacitaniZKN formNacitaniZKN)
        {
            _formNacitaniZKN = formNacitaniZKN;
            _browser = _formNacitaniZKN.Browser;
            _pomocneMetody = new KNPomocneMetody(() => _browser.HtmlDoc);
            _progressBar = _formNacitaniZKN.progressBar1;
            AktualniDum = _formNacitaniZKN.AktualniDum;
            random = new Random();
        }

        /// <summary>
        /// Checks a single unit. If the house has not yet been loaded from KN, the user must first
        /// find and confirm its building; VyhledanaStavbaPotvrzena then calls this method again
        /// with nenacitatStavbu true. Otherwise the unit detail page is opened straight away.
        /// </summary>
        public void ZkonrolujJednotkuPodleKN(Jednotka jednotka, bool nenacitatStavbu = false)
        {
            // Nothing starts unless the browser reports browserFixed; the user gets the helper's
            // rights error instead.
            if (!_browser.browserFixed)
            {
                WebBrowserHelper.ChybaPrav();
                return;
            }

            _rezimKontrolyJednotky = true;
            ReinicializacePromenych();
            AktualniJednotka = jednotka;
            AktualniDum = Databaze.VybranyDum;

            // The search page handlers stay attached until VyhledanaStavbaPotvrzena removes them,
            // so each search the user runs saves its form data and re-checks the page.
            if (!AktualniDum.JeNactenZKN && !nenacitatStavbu)
            {
                _browser.NactiStrankuVyhledaniStavbyVKN();
                _browser.UdalostNavigaceNaStrankuZacina += StrankaVyhledaniStavbyZacina;
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaVyhledaniStavbyDokoncena;
                _formNacitaniZKN.SkrytNacitaniZKN();
                _formNacitaniZKN.SkrytSouhrn();
                _formNacitaniZKN.ZobrazitInstrukceKVyhledaniStavby();
                _formNacitaniZKN.ZobrazitBrowser(false);
            }
            else
            {
                // The house is already known, so the unit page can be read without any search.
                _formNacitaniZKN.ZobrazitNacitaniZKN();
                _formNacitaniZKN.SkrytSouhrn();
                _formNacitaniZKN.SkrytInstrukceKVyhledaniStavby();
                _formNacitaniZKN.SkrytInstrukceKVyhledaniStavbyVyhledano();
                _formNacitaniZKN.SkrytBrowser();
                _browser.NactiDetailJednotkyVKN(AktualniJednotka, false);
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaJednotkyVKNNactena;
            }
        }

        /// <summary>
        /// Checks the whole house. With nenacitatStavbu false it only opens the search page; no
        /// page handler is attached here, and reading starts when the user confirms a building and
        /// this method runs again with nenacitatStavbu true. Unlike the unit and proceeding entry
        /// points, it does not check browserFixed.
        /// </summary>
        public void ZkonrolujDumPodleKN(Dum dum, bool nenacitatStavbu = false)
        {
            _rezimKontrolyDomu = true;
            ReinicializacePromenych();
            AktualniDum = dum;

            // Once the user has confirmed the found building, the browser shows its page, which is
            // read straight away.
            if (nenacitatStavbu)
            {
                _formNacitaniZKN.SkrytInstrukceKVyhledaniStavbyVyhledano();
                _formNacitaniZKN.SkrytBrowser();
                _formNacitaniZKN.ZobrazitNacitaniZKN();
                StrankaDomuVKNNactena();
                return;
            }

            // The house path shows a fresh search panel instead of the search instructions the
            // unit path uses.
            _browser.NactiStrankuVyhledaniStavbyVKN();
            _formNacitaniZKN.SkrytNacitaniZKN();
            _formNacitaniZKN.SkrytSouhrn();
            _formNacitaniZKN.SkrytInstrukceKVyhledaniStavby();
            _formNacitaniZKN.SkrytInstrukceKVyhledaniStavbyVyhledano();
            _formNacitaniZKN.ZobrazitNoveVyhledaniStavby();
        }

        /// <summary>
        /// Checks a single proceeding. It needs browserFixed like the unit check and falls back to
        /// the whole-house check when the house has not been loaded from KN.
        /// </summary>
        public void ZkonrolujRizeniPodleKN(Rizeni rizeni, bool nenacitatStavbu = false)
        {
            if (!_browser.browserFixed)
            {
                WebBrowserHelper.ChybaPrav();
                return;
            }

            _rezimKontrolyRizeni = true;
            ReinicializacePromenych();
            AktualniRizeni = rizeni;
            AktualniDum = Databaze.VybranyDum;

            // A house not yet loaded from KN is checked whole once its building is found and
            // confirmed, its proceedings included.
            if (!AktualniDum.JeNactenZKN && !nenacitatStavbu)
            {
                ZkonrolujDumPodleKN(AktualniDum);
            }
            else
            {
                _formNacitaniZKN.ZobrazitNacitaniZKN();
                _formNacitaniZKN.SkrytSouhrn();
                _formNacitaniZKN.SkrytInstrukceKVyhledaniStavby();
                _formNacitaniZKN.SkrytInstrukceKVyhledaniStavbyVyhledano();
                _formNacitaniZKN.SkrytBrowser();
                // Handler is attached after the navigation call, so StrankaRizeniVKNNactena
                // handles the completion of this page.
                _browser.NactiRizeniVKN(AktualniRizeni, false);
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaRizeniVKNNactena;
            }
        }

        /// <summary>
        /// Runs as the search page starts to navigate away, so the search form values are saved
        /// before the page is replaced.
        /// </summary>
        private void StrankaVyhledaniStavbyZacina()
        {
            _browser.UlozDataZeStrankyVyhledaniStavbyVKN();
        }

        /// <summary>
        /// Detaches itself so that it handles one completion only. A page containing "Vymezené
        /// jednotky" counts as a found building, and the form then asks the user to confirm it; in
        /// every case the busy bar is hidden and searching is enabled again.
        /// </summary>
        public void StrankaVyhledaniStavbyDokoncena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaVyhledaniStavbyDokoncena;
            if (_browser.ObsahujeStrankaNekteryZTextu("Vymezené jednotky"))
            {
                _formNacitaniZKN.ZobrazitInstrukceKVyhledaniStavbyVyhledano();
                _formNacitaniZKN.SkrytNoveVyhledaniStavbyVyhledano();
            }
            _formNacitaniZKN.pbWorkingProgressBar.Visibility = Visibility.Hidden;
            _formNacitaniZKN.btnVyhledaniHlavni.IsEnabled = true;
        }

        /// <summary>
        /// Removes both search handlers before reading; removing a handler that is not attached
        /// does nothing. Only the unit mode returns to the unit check, so a proceeding check that
        /// fell back to the house check continues as a house check.
        /// </summary>
        public void VyhledanaStavbaPotvrzena()
        {
            _browser.UdalostNavigaceNaStrankuZacina -= StrankaVyhledaniStavbyZacina;
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaVyhledaniStavbyDokoncena;

            if (_rezimKontrolyJednotky)
            {
                ZkonrolujJednotkuPodleKN(AktualniJednotka, true);
            }
            else
            {
                ZkonrolujDumPodleKN(AktualniDum, true);
            }
        }

        /// <summary>
        /// The user rejected the found building, so the search page is reloaded and a fresh search
        /// is offered, with the browser hidden.
        /// </summary>
        public void VyhledanaStavbaNepotvrzena()
        {
            _formNacitaniZKN.SkrytInstrukceKVyhledaniStavbyVyhledano();
            _formNacitaniZKN.SkrytSouhrn();

            _browser.NactiStrankuVyhledaniStavbyVKN();
            _formNacitaniZKN.SkrytInstrukceKVyhledaniStavby();
            _formNacitaniZKN.ZobrazitNoveVyhledaniStavby();
            _formNacitaniZKN.SkrytBrowser();
        }

        /// <summary>
        /// Reads a house from a known URL without the search step; the handler is attached before
        /// navigating, and StrankaDomuVKNNactena reads the page when it completes.
        /// </summary>
        public void NactiNovyDumZKN(string urlDomu)
        {
            ReinicializacePromenych();
            _browser.UdalostNavigaceNaStrankuDokoncena += StrankaDomuVKNNactena;
            _browser.NactiStranku(urlDomu);
        }

        /// <summary>
        /// Starts a check with empty link and person collections and an indeterminate progress bar.
        /// The parsed unit, the mode flags and pokracovatOdJednotky are kept.
        /// </summary>
        private void ReinicializacePromenych()
        {
            _zastavit = false;
            _odkazyNaJednotky = new Dictionary<string, string>();
            _odkazyNaRizeni = new Dictionary<string, string>();
            _nalezenaRizeni = new List<string>();
            _udajeOOsobachJednotkyVkn = new List<UdajeOObjektuVKN<Osoba>>();
            SpustenProgress();
        }

        /// <summary>
        /// Only sets the flag. A page that is already loading still completes and is parsed, and
        /// the chain stops at the next NactiDalsi… step, which marks the progress bar as stopped.
        /// </summary>
        public void Zastavit()
        {
            _zastavit = true;
        }

        /// <summary>
        /// Indeterminate until the first unit page arrives, when StrankaJednotkyVKNNactena switches
        /// the bar to a percentage.
        /// </summary>
        private void SpustenProgress()
        {
            if (_progressBar != null)
            {
                _progressBar.Value = 0;
                _progressBar.IsIndeterminate = true;
                _progressBar.Tag = "Načítání domu z KN";
            }
        }

        private void PosunProgress(int naHodnotu)
        {
            if (_progressBar != null)
            {
                _progressBar.Value = naHodnotu;
            }
        }

        /// <summary>
        /// Moves to 100 only when no unit links remain to be read.
        /// </summary>
        private void PosunProgress()
        {
            if (_progressBar != null && _odkazyNaJednotky.Count == 0)
            {
                _progressBar.Value = 100;
            }
        }

        private void ZastavenoProgress()
        {
            if (_progressBar != null)
            {
                _progressBar.Value = 100;
                _progressBar.Tag = "Načítání z KN zastaveno";
            }
        }

        /// <summary>
        /// First step of the unit login chain: on the login page, chooses login by citizen
        /// identity, then waits for the next page.
        /// </summary>
        private void StrankaUspesnehoPrihlaseniUJednotkyVKNNactena()
        {
            _formNacitaniZKN.ZobrazitBrowser(false);
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaUspesnehoPrihlaseniUJednotkyVKNNactena;
            _browser.OdesliVyberPrihlaseniPodleIdentityObcanaDoKN();            
            _browser.UdalostNavigaceNaStrankuDokoncena += StrankaPrihlaseniPomociIdentityObcanaUJednotkyNactena;
        }

        /// <summary>
        /// Second step: on the identity page, chooses the NIA login, with the browser left visible
        /// for the user.
        /// </summary>
        private void StrankaPrihlaseniPomociIdentityObcanaUJednotkyNactena()
        {
            _formNacitaniZKN.ZobrazitBrowser(false);
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaPrihlaseniPomociIdentityObcanaUJednotkyNactena;
            _browser.OdesliVyberPrihlaseniPomociNIADoKN();
        }

        /// <summary>
        /// Ignores page loads that do not contain "Informace o" and stays attached, so intermediate
        /// pages of the login flow are skipped.
        /// </summary>
        private void StrankaUspesnehoPrihlaseniURizeniVKNNactena()
        {
            if (_browser.ObsahujeStrankaNekteryZTextu("Informace o"))
            {
                _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaUspesnehoPrihlaseniURizeniVKNNactena;
                _browser.OdesliVyberPrihlaseniPodleIdentityObcanaDoKN();
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaPrihlaseniPomociIdentityObcanaURizeniNactena;
            }
        }

        /// <summary>
        /// After choosing the identity login it hides the login panel and reads the current page at
        /// once as a proceeding page, without waiting for another navigation.
        /// </summary>
        private void StrankaPrihlaseniPomociIdentityObcanaURizeniNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaPrihlaseniPomociIdentityObcanaURizeniNactena;
            _browser.OdesliVyberPrihlaseniPodleIdentityObcanaDoKN();

            _formNacitaniZKN.SkrytPrihlaseni();
            _formNacitaniZKN.ZobrazitNacitaniZKN();
            _formNacitaniZKN.SkrytBrowser();

            StrankaRizeniVKNNactena();
        }

        /// <summary>
        /// Checks run in this order on each unit page: a login prompt sends the browser to the
        /// login link; an expired password restarts the house check from the first remaining unit;
        /// otherwise the unit is parsed.
        /// </summary>
        private void StrankaJednotkyVKNNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaJednotkyVKNNactena;
            try
            {
                var pozadaOPrihlaseni = _browser.ObsahujeStrankaNekteryZTextu("Pro zobrazení vlastníka");
                if (pozadaOPrihlaseni)
                {
                    _browser.NactiStranku(VratOdkazNaPrihlaseniZHtml());
                    _browser.UdalostNavigaceNaStrankuDokoncena += StrankaUspesnehoPrihlaseniUJednotkyVKNNactena;
                    return;
                }

                var jeVyprseleHeslo = _browser.ObsahujeStrankaNekteryZTextu("Vypršela platnost");
                if (jeVyprseleHeslo)
                {
                    // FirstOrDefault on an empty dictionary gives a pair with a null key, so the
                    // restart then begins from the first link found.
                    pokracovatOdJednotky = _odkazyNaJednotky.FirstOrDefault().Key;
                    ZkonrolujDumPodleKN(AktualniDum);
                    return;
                }

                var udajeOJednotceVkn = VratUdajeOJednotceVKN();

                if (_progressBar.IsIndeterminate)
                {
                    _progressBar.IsIndeterminate = false;
                }

                // Percentage done from the links still left. For example, with 10 unit links found
                // and 4 left, this gives 100 - 4/10*100 = 60 and a tag of "60 %".
                _progressBar.Value = 100 - (float)_odkazyNaJednotky.Count / _pocetOdkazuNaJednotky * 100;
                _progressBar.Tag = ((int)_progressBar.Value).ToString() + " %";

                // People are parsed from the owner and management text of this unit, and the index
                // restarts before the first of them.
                _indexOsobyJednotky = -1;
                _udajeOOsobachJednotkyVkn = NactiOsobyJednotkyZHtml(udajeOJednotceVkn);

                // If the not-null check fails on the parsed unit, the page is treated as a KN-side
                // error, the user is told to retry, and the whole load ends with false.
                if (!udajeOJednotceVkn.ExistujeAsponJedenNotNullUdajZKN())
                {
                    MessageBox.Show("Došlo k chybě na straně KN. Pokud k této chybě došlo poprvé, zkuste kontrolu spustit znovu. V případě opakované chyby kontrolu opakujte následující den.", "Chyba při načítání dat z KN", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    UdalostNacitaniKompletneDokonceno?.Invoke(false);
                }
                else
                {
                    if (udajeOJednotceVkn.ExistujeAsponJedenUdajZKN())
                    {
                        // Raising the event stops here; otherwise the unit needs no review and its
                        // people are processed at once.
                        UdalostNacteniUdajuOJednotceZKNDokonceno?.Invoke(udajeOJednotceVkn);
                    }
                    else
                    {
                        NactiDalsiNalezenouOsobuVKN();
                    }
                }
            }
            catch (Exception ex)
            {
                // Both the exception message and the inner exception message are shown, and the
                // load ends with false.
                var exIm = ex.InnerException != null ? ex.InnerException.Message : "";
                MessageBox.Show(
                    "Chyba při načítání jednotky z KN." + Environment.NewLine + ex.Message +
                    Environment.NewLine + exIm, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Reads the house fields first, then the unit links, which both helpers add without
        /// duplicates, and then starts on the first unit.
        /// </summary>
        private void StrankaDomuVKNNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaDomuVKNNactena;
            try
            {
                NactiDataODomeZHtml();
                NactiOdkazyNaJednotkyDomuZHtml();
                NactiDalsiNalezenouJednotkuVKN();
            }
            catch (Exception ex)
            {
                var exIm = ex.InnerException != null ? ex.InnerException.Message : "";
                MessageBox.Show(
                    "Chyba při načítání domu z KN." + Environment.NewLine + ex.Message + Environment.NewLine + exIm,
                    "Chyba", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Handles the municipality step of the search form. When the page has no list of
        /// municipalities, it shows a single name in a label, which is submitted at once and
        /// continues in StrankaCastiObcevKNNactena; otherwise the user picks one in step 2.
        /// </summary>
        public void StrankaObciiVKNNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaObciiVKNNactena;
            _formNacitaniZKN.pbWorkingProgressBar.Visibility = Visibility.Hidden;
            try
            {
                var moznostiVyberuObce = _pomocneMetody.NactiMoznostiComboBoxu(Adresy.PrvekKN_vyberObec_listObec);

                if (moznostiVyberuObce == null)
                {
                    // The name is taken as the second part of the label's inner HTML split at ';';
                    // a label without ';' makes the index throw, which the catch below reports.
                    var nazevObce = _pomocneMetody.VratHtmlElement(Adresy.PrvekKN_vyberObec_lblObec).innerHTML.Trim().Split(';')[1];
                    _browser.UdalostNavigaceNaStrankuDokoncena += StrankaCastiObcevKNNactena;
                    _browser.OdesliVybranouObecDoKN(nazevObce);
                }
                else
                {
                    _formNacitaniZKN.cbxNazevObce.ItemsSource = moznostiVyberuObce;
                    _formNacitaniZKN.cbxNazevObce.DisplayMemberPath = "Value";
                    _formNacitaniZKN.cbxNazevObce.SelectedIndex = 0;
                    _formNacitaniZKN.gridVyhledatObec_krok2.Visibility = Visibility.Visible;
                    _formNacitaniZKN.gridVyhledatObec_krok1.Visibility = Visibility.Hidden;
                    _formNacitaniZKN.gridVyhledatObec_krok2.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                var exIm = ex.InnerException != null ? ex.InnerException.Message : "";
                MessageBox.Show(
                    "Chyba při načítání údajů z KN." + Environment.NewLine + ex.Message + Environment.NewLine +
                    exIm, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Fills the part-of-municipality and building-type choices from the page with the first
        /// entry selected, locks the earlier steps and shows the part-of-municipality panel instead
        /// of the street panel.
        /// </summary>
        public void StrankaCastiObcevKNNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaCastiObcevKNNactena;
            try
            {
                var nazevObce = _pomocneMetody.VratHtmlElement(Adresy.PrvekKN_vyberObec_lblObec).innerHTML.Trim();
                _formNacitaniZKN.tbxNazevObce.Text = nazevObce;
                _formNacitaniZKN.gridVyhledatObec_krok1.IsEnabled = false;

                var moznostiCastObce = _pomocneMetody.NactiMoznostiComboBoxu(Adresy.PrvekKN_listCastObce);
                var moznostiTypyBudovy = _pomocneMetody.NactiMoznostiComboBoxu(Adresy.PrvekKN_listTypBudovy);
                _formNacitaniZKN.cbxCastiObce.ItemsSource = moznostiCastObce;
                _formNacitaniZKN.cbxCastiObce.DisplayMemberPath = "Value";
                _formNacitaniZKN.cbxCastiObce.SelectedIndex = 0;
                _formNacitaniZKN.cbxTypyStavby.ItemsSource = moznostiTypyBudovy;
                _formNacitaniZKN.cbxTypyStavby.DisplayMemberPath = "Value";
                _formNacitaniZKN.cbxTypyStavby.SelectedIndex = 0;
                _formNacitaniZKN.gridVyhledatObec_krok2.IsEnabled = false;
                _formNacitaniZKN.gridToggleButtonsCastObceNeboUlice.Visibility = Visibility.Visible;
                _formNacitaniZKN.gbxCastObce.Visibility = Visibility.Visible;
                _formNacitaniZKN.gbxUlice.Visibility = Visibility.Hidden;

                _formNacitaniZKN.btnVyhledaniHlavni.IsEnabled = true;
            }
            catch (Exception ex)
            {
                var exIm = ex.InnerException != null ? ex.InnerException.Message : "";
                MessageBox.Show(
                    "Chyba při načítání údajů z KN." + Environment.NewLine + ex.Message + Environment.NewLine +
                    exIm, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Applies the same login and expired-password checks as the unit page. For a login prompt
        /// the browser is shown to the user, and the proceeding chain resumes only through
        /// StrankaUspesnehoPrihlaseniURizeniVKNNactena.
        /// </summary>
        private void StrankaRizeniVKNNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaRizeniVKNNactena;
            try
            {
                var pozadaOPrihlaseni = _browser.ObsahujeStrankaNekteryZTextu("Pro zobrazení vlastníka");
                if (pozadaOPrihlaseni)
                {
                    _formNacitaniZKN.ZobrazitPrihlaseni();
                    _formNacitaniZKN.SkrytNacitaniZKN();
                    _formNacitaniZKN.ZobrazitBrowser(false);
                    _browser.NactiStranku(VratOdkazNaPrihlaseniZHtml());
                    _browser.UdalostNavigaceNaStrankuDokoncena += StrankaUspesnehoPrihlaseniURizeniVKNNactena;
                    return;
                }

                var jeVyprseleHeslo = _browser.ObsahujeStrankaNekteryZTextu("Vypršela platnost");
                if (jeVyprseleHeslo)
                {
                    pokracovatOdJednotky = _odkazyNaJednotky.FirstOrDefault().Key;
                    ZkonrolujDumPodleKN(AktualniDum);
                    return;
                }

                var udajeORizeniVKN = NactiRizeniZHtml();

                // A proceeding with values to show is handed to the form; otherwise the next
                // proceeding is taken without user input.
                if (udajeORizeniVKN.ExistujeAsponJedenUdajZKN())
                {
                    UdalostNacteniUdajuORizeniZKNDokonceno?.Invoke(udajeORizeniVKN);
                }
                else
                {
                    NactiDalsiNalezeneRizeniKJednotceVKN();
                }
            }
            catch (Exception ex)
            {
                // This message shows only the outer exception message.
                MessageBox.Show(
                    "Chyba při načítání rizeni z KN." + Environment.NewLine + ex.Message, "Chyba", MessageBoxButton.OK,
                    MessageBoxImage.Error, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Takes the next unit link, starting from pokracovatOdJednotky when it is set, and clears
        /// all per-unit proceeding state before loading it. When no link is left, the check is
        /// finished and UlozData saves it.
        /// </summary>
        private async void NactiDalsiNalezenouJednotkuVKN()
        {
            if (_zastavit)
            {
                ZastavenoProgress();
                return;
            }

            // Value of a default pair is null, so running out of links arrives here as an empty
            // link and leads to UlozData.
            var odkazNaJednotku = _pomocneMetody.VratDalsiOdkaz(_odkazyNaJednotky, pokracovatOdJednotky).Value;
            pokracovatOdJednotky = string.Empty;

            _odkazyNaRizeni.Clear();
            _nalezenaRizeni.Clear();
            _neukoncenaRizeni = null;

            PosunProgress();

            if (!string.IsNullOrEmpty(odkazNaJednotku))
            {
                // The delay comes before the handler is attached, so a navigation completing
                // during the wait is not handled as this unit.
                await PutTaskDelay();
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaJednotkyVKNNactena;
                _browser.NactiStranku(odkazNaJednotku);
            }
            else
            {
                UlozData();
            }
        }

        /// <summary>
        /// Advances to the next person of the current unit. A null result or a person without KN
        /// data ends the person step: links of people no longer listed on the unit are ended, and
        /// the proceedings step follows.
        /// </summary>
        public void NactiDalsiNalezenouOsobuVKN()
        {
            if (_zastavit)
            {
                ZastavenoProgress();
                return;
            }

            var udajeOOsobe = _pomocneMetody.VratUdajeODalsiOsobeJednotky(_udajeOOsobachJednotkyVkn, ref _indexOsobyJednotky);

            if (udajeOOsobe != null && udajeOOsobe.ExistujeAsponJedenUdajZKN())
            {
                UdalostNacteniUdajuOOsobeZKNDokonceno?.Invoke(udajeOOsobe);
            }
            else
            {
                if (_udajeOOsobachJednotkyVkn != null && _udajeOJednotceVkn != null)
                {
                    // Skipped when no unit was parsed or the person list is null.
                    _pomocneMetody.UkonciVazbyNeaktualnimOsobamJednotky(_udajeOOsobachJednotkyVkn, _udajeOJednotceVkn.VratIdExistujicihoObjektu());
                }
                NactiDalsiNalezeneRizeniKJednotceVKN();
            }
        }

        /// <summary>
        /// Proceeds in two phases per unit. First it takes each proceeding link from the page and
        /// skips, without a delay, any that the database records as finished. When the links run
        /// out, it loads the running proceedings recorded for the unit that the page did not list,
        /// and then moves to the next unit.
        /// </summary>
        public async void NactiDalsiNalezeneRizeniKJednotceVKN()
        {
            if (_zastavit)
            {
                ZastavenoProgress();
                return;
            }

            var odkazNaRizeni = _pomocneMetody.VratDalsiOdkaz(_odkazyNaRizeni);

            if (!string.IsNullOrEmpty(odkazNaRizeni.Value))
            {
                // For example, if the database holds V-5/2021 for this unit with Bezici false,
                // that link is skipped; one still running or not recorded at all is loaded.
                var jeZaznamVEvidenci = JeRizenivEvidenciAUkoncene(odkazNaRizeni.Key);
                
                if (!jeZaznamVEvidenci)
                {
                    await PutTaskDelay();
                    _browser.UdalostNavigaceNaStrankuDokoncena += StrankaRizeniVKNNactena;
                    _browser.NactiStranku(odkazNaRizeni.Value);
                }
                else
                {
                    NactiDalsiNalezeneRizeniKJednotceVKN();
                }
            }
            else
            {
                // Built only on the first pass after the links run out, because later calls from
                // StrankaRizeniVKNNactena arrive here again for each remaining item.
                if (_neukoncenaRizeni == null)
                {
                    _neukoncenaRizeni = new List<Rizeni>();
                    _neukoncenaRizeni.AddRange(VratNeukoncenaRizeniNaJednotce(_udajeOJednotceVkn, _nalezenaRizeni));
                }

                var rizeni = _pomocneMetody.VratDalsiUkonceneRizeni(_neukoncenaRizeni);
                if (rizeni != null)
                {
                    _browser.UdalostNavigaceNaStrankuDokoncena += StrankaRizeniVKNNactena;
                    _browser.NactiRizeniVKN(rizeni, false);
                }
                else
                {
                    NactiDalsiNalezenouJednotkuVKN();
                }
            }
        }

        /// <summary>
        /// Requests a page for each proceeding recorded on the current unit whose name is not among
        /// the names found on the page; it does nothing when no unit was parsed.
        /// </summary>
        private void ZkontrolujNenalezenaBeziciRizeniVKN()
        {
            if (_udajeOJednotceVkn == null)
            {
                return;
            }

            var idJednotky = _udajeOJednotceVkn.VratIdExistujicihoObjektu();
            var jednotka = FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, idJednotky);

            foreach (var rizeniVEv in FiltryRizeni.VyfiltrujPodleNazvuJednotky(Databaze.VybranyDum.Rizeni, jednotka.Nazev))
            {
                if (!_nalezenaRizeni.Any(nr => nr == rizeniVEv.Nazev))
                {
                    _browser.NactiRizeniVKN(rizeniVEv, false);
                }
            }
        }

        /// <summary>
        /// Returns true only when the name equals a proceeding recorded for the current unit that
        /// is not running. An empty name, an unknown name or a unit not found in the house all give
        /// false, so that page gets loaded.
        /// </summary>
        private bool JeRizenivEvidenciAUkoncene(string nazevRizeni)
        {
            if (string.IsNullOrEmpty(nazevRizeni))
            {
                return false;
            }

            var idJednotky = _udajeOJednotceVkn.VratIdExistujicihoObjektu();
            var jednotka = FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, idJednotky);

            // A new unit the user did not save is not in the house and has no recorded
            // proceedings.
            foreach (var rizeniVEv in FiltryRizeni.VyfiltrujPodleNazvuJednotky(Databaze.VybranyDum.Rizeni, jednotka?.Nazev))
            {
                if (nazevRizeni == rizeniVEv.Nazev)
                {
                    return !rizeniVEv.Bezici;
                }       
            }

            return false;
        }

        /// <summary>
        /// Lists the recorded proceedings of the unit that are still marked running but were not
        /// found on the page. For example, with V-1/2020 running and V-2/2020 finished in the
        /// database and only V-2/2020 found, the result is [V-1/2020]; with no parsed unit it is
        /// empty.
        /// </summary>
        private List<Rizeni> VratNeukoncenaRizeniNaJednotce(UdajeOObjektuVKN<Jednotka> udajeOJednotceVkn, List<string> beziciRizeni)
        {
            var vysledek = new List<Rizeni>();

            if (udajeOJednotceVkn == null)
            {
                return vysledek;

            }

            var idJednotky = udajeOJednotceVkn.VratIdExistujicihoObjektu();
            var jednotka = FiltryJednotek.VyfiltrujPodleId(Databaze.VybranyDum.Jednotky, idJednotky);

            foreach (var rizeni in FiltryRizeni.VyfiltrujPodleNazvuJednotky(Databaze.VybranyDum.Rizeni, jednotka?.Nazev))
            {
                if (!beziciRizeni.Any(nr => nr == rizeni.Nazev) && rizeni.Bezici)
                {
                    vysledek.Add(rizeni);
                }
            }

            return vysledek;
        }

        /// <summary>
        /// Finds the login link by its fixed element id and returns an empty string when the page
        /// has none.
        /// </summary>
        private string VratOdkazNaPrihlaseniZHtml()
        {
            foreach (var element in HtmlDoc.getElementsByTagName("A").OfType<IHTMLAnchorElement>().ToList())
            {
                if (element is IHTMLElement el)
                {
                    if (el.id != null && el.id == "ctl00_bodyPlaceHolder_linkPrihlaseniInfoPanel")
                    {
                        return element.href;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects every anchor whose title contains "Informace o jednotce", keyed by its text,
        /// and records the total for the progress calculation.
        /// </summary>
        private void NactiOdkazyNaJednotkyDomuZHtml()
        {
            foreach (var element in HtmlDoc.getElementsByTagName("A").OfType<IHTMLAnchorElement>().ToList())
            {
                var elWithTitle = element as IHTMLElement;
                if (elWithTitle != null && elWithTitle.title != null)
                {
                    if (elWithTitle.title.Contains("Informace o jednotce"))
                    {
                        if (!_odkazyNaJednotky.ContainsKey(elWithTitle.innerText))
                        {
                            _odkazyNaJednotky.Add(elWithTitle.innerText, element.href);
                        }
                    }
                }
            }

            _pocetOdkazuNaJednotky = _odkazyNaJednotky.Count;
        }

        /// <summary>
        /// Reads the house page in two passes. Anchors, recognised by their title text, give the
        /// ownership sheet, the parcel, the street and further unit links. Table cells are read as
        /// label and value pairs: a cell containing a known label sets the pending key, and the
        /// next cell with text supplies its value.
        /// </summary>
        private void NactiDataODomeZHtml(bool prvniPruchod = true)
        {
            foreach (var element in HtmlDoc.getElementsByTagName("A").OfType<IHTMLAnchorElement>().ToList())
            {
                var el = element as IHTMLElement;
                if (el != null && el.title != null)
                {
                    var title = el.title;
                    var text = el.innerText;
                    if (title.Contains("Detail LV") && AktualniDum.ListVlastnictvi != text)
                    {
                        AktualniDum.ListVlastnictvi = text;
                    }
                    else if (title.Contains("Informace o parcele") && AktualniDum.Parcela != text)
                    {
                        AktualniDum.Parcela = text;
                    }
                    else if (title.Contains("Informace o objektu z RÚIAN, externí odkaz"))
                    {
                        // Among the linked address objects, only the one whose markup contains
                        // "adresnimista" is stored as the street.
                        if (el.outerHTML.Contains("adresnimista"))
                        {
                            AktualniDum.UliceVKN = text;
                        }
                        else if (el.outerHTML.Contains("castiobce") || el.outerHTML.Contains("obce") || !el.outerHTML.Contains("stavebniobjekty"))
                        {
                            continue;
                        }
                    }
                    else if (title.Contains("Informace o jednotce"))
                    {
                        if (!_odkazyNaJednotky.ContainsKey(el.innerText))
                        {
                            _odkazyNaJednotky.Add(el.innerText, element.href);
                        }
                    }
                }
            }

            _pocetOdkazuNaJednotky = _odkazyNaJednotky.Count;

            bool obsahujeHledanyKlic = false;
            string hledanyKlic = string.Empty;
            foreach (
                var element in
                HtmlDoc.getElementsByTagName("TD").OfType<IHTMLElement>().ToList())
            {
                var htmlElement = element.outerHTML;
                if (htmlElement.Contains("Výměra:"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Výměra:";
                }
                else if (htmlElement.Contains("Typ stavby:"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Typ stavby:";
                }
                else if (htmlElement.Contains("Stavba:"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Stavba:";
                }
                else if (htmlElement.Contains("Zastavěná plocha[m"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Zastavěná plocha[m";
                }
                else if (htmlElement.Contains("Podlahová plocha [m"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Podlahová plocha [m";
                }
                else if (htmlElement.Contains("Počet podlaží:"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Počet podlaží:";
                }
                else if (htmlElement.Contains("Datum dokončení:"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Datum dokončení:";
                }
                else if ((element.outerText != null) & obsahujeHledanyKlic)
                {
                    var text = element.outerText;
                    // Both area labels write ZastavenaPlocha, parsed in the current culture; a
                    // cell that does not parse leaves the old value.
                    if (hledanyKlic == "Výměra:" || hledanyKlic == "Zastavěná plocha[m")
                    {
                        var cislo = 0.0;
                        if (double.TryParse(text, out cislo))
                        {
                            if (AktualniDum.ZastavenaPlocha != cislo)
                            {
                                AktualniDum.ZastavenaPlocha = cislo;
                            }
                        }
                    }
                    else if (hledanyKlic == "Typ stavby:")
                    {
                        if (AktualniDum.TypStavbyVKN != text)
                        {
                            AktualniDum.TypStavbyVKN = text;
                        }
                    }
                    else if (hledanyKlic == "Stavba:")
                    {
                        // Keeps the text after the last '.', so "č.p. 123" gives "123"; text
                        // without a '.' gives LastIndexOf -1, and the whole trimmed text is kept.
                        var cisloDomu = text.Substring(text.LastIndexOf(".", StringComparison.Ordinal) + 1).Trim();
                        if (AktualniDum.CisloDomuVKN != cisloDomu)
                        {
                            AktualniDum.CisloDomuVKN = cisloDomu;
                        }
                    }
                    else if (hledanyKlic == "Podlahová plocha [m")
                    {
                    }
                    else if (hledanyKlic == "Počet podlaží:")
                    {
                    }
                    else if (hledanyKlic == "Datum dokončení:")
                    {
                        var datum = new DateTime();
                        // Only an exact day.month.year form such as "05.03.1998" is accepted;
                        // anything else leaves the date unchanged.
                        if (DateTime.TryParseExact(text, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
                            out datum))
                            if (AktualniDum.DatumDokonceni != datum)
                            {
                                AktualniDum.DatumDokonceni = datum;
                            }
                    }

                    obsahujeHledanyKlic = false;
                    hledanyKlic = string.Empty;
                }
            }

            // A house without a name gets the street and town fields joined by a space.
            if (string.IsNullOrEmpty(AktualniDum.Nazev))
            {
                AktualniDum.Nazev = string.Format("{0} {1}", AktualniDum.UliceVKN,
                    AktualniDum.MestoVKN);
            }
        }

        /// <summary>
        /// Builds the unit data from the current page. Each field is first inserted with only its
        /// key and label, and is then filled where the page has a value. The same pass collects the
        /// proceeding links into _odkazyNaRizeni and _nalezenaRizeni, which the later proceeding
        /// steps use.
        /// </summary>
        private UdajeOObjektuVKN<Jednotka> VratUdajeOJednotceVKN()
        {
            _udajeOJednotceVkn = new UdajeOObjektuVKN<Jednotka>() { IdDomu = AktualniDum.Id };
            _udajeOJednotceVkn.VlozUdajZKN("ListVlastnictvi", "Detail LV");
            _udajeOJednotceVkn.VlozUdajZKN("Nazev", "Název");
            _udajeOJednotceVkn.VlozUdajZKN("PodilNaDome", "Podíl na domě");
            _udajeOJednotceVkn.VlozUdajZKN("TypJednotky", "Typ jednotky");
            _udajeOJednotceVkn.VlozUdajZKN("VlastnickaPravaVKN", "Vlastnická práva");
            _udajeOJednotceVkn.VlozUdajZKN("SpravaMajetkuVKN", "Správa majetku");
            _udajeOJednotceVkn.VlozUdajZKN("OmezeniVlastPravaAJineZapisyVKN", "Omezení a jiné zápisy");
            _udajeOJednotceVkn.VlozUdajZKN("BeziciRizeniVKNString", "Probíhající řízení");
            _udajeOJednotceVkn.VlozUdajZKN("ExekuceVKN", "Exekuce");

            foreach (var a in HtmlDoc.getElementsByTagName("A").OfType<IHTMLAnchorElement>().ToList())
            {
                var el = a as IHTMLElement;
                if (el != null)
                {
                    if (el.title != null)
                    {
                        var title = el.title;
                        var text = el.innerText;
                        if (title.Contains("Detail LV"))
                        {
                            _udajeOJednotceVkn.VlozUdajZKN("ListVlastnictvi", "Detail LV", text);
                        }
                        else if (title.Contains("Informace o řízení"))
                        {
                            if (!_odkazyNaRizeni.ContainsKey(el.innerText))
                            {
                                // The key is the proceeding number at the start of the link text:
                                // one character, a hyphen, digits, a slash and four digits, so
                                // "V-1234/2021 …" gives "V-1234/2021"; the second ContainsKey
                                // stops one number from being added twice.
                                var nazevPrvku = Regex.Match(el.innerText, @"^.-\d+/\d{4}").Value;
                                if (!_odkazyNaRizeni.ContainsKey(nazevPrvku))
                                {
                                    _odkazyNaRizeni.Add(nazevPrvku, a.href);
                                    _nalezenaRizeni.Add(nazevPrvku);
                                }
                            }
                        }
                    }
                }
            }

            // Replaces the running-proceedings value with the comma-joined numbers found, under a
            // different label.
            _udajeOJednotceVkn.VlozUdajZKN("BeziciRizeniVKNString", "Řízení na jednotce",
                string.Join(", ", _odkazyNaRizeni.Select(o => o.Key)));

            var obsahujeHledanyKlic = false;
            var hledanyKlic = string.Empty;
            foreach (
                var element in
                HtmlDoc.getElementsByTagName("TD").OfType<IHTMLElement>().ToList())
            {
                var htmlElement = element.outerHTML;
                if (htmlElement.Contains("Číslo jednotky"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Číslo jednotky";
                }
                else if (htmlElement.Contains("Podíl na"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Podíl na";
                }
                else if (htmlElement.Contains("Způsob využití"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Způsob využití";
                }
                else if ((element.outerText != null) & obsahujeHledanyKlic)
                {
                    var text = element.outerText;
                    if (hledanyKlic == "Číslo jednotky")
                    {
                        _udajeOJednotceVkn.VlozUdajZKN("Nazev", "Název", text);
                    }
                    else if (hledanyKlic == "Podíl na")
                    {
                        // Numerator is the part before the first '/' and denominator the part
                        // after the last one, and either becomes 0 if it does not parse;
                        // "1234/56789" stays as it is, "5" becomes "5/5" and "abc" becomes "0/0".
                        var split = text.Split('/');
                        var citatel = 0;
                        int.TryParse(split.FirstOrDefault(), out citatel);
                        var jmenovatel = 0;
                        int.TryParse(split.LastOrDefault(), out jmenovatel);
                        _udajeOJednotceVkn.VlozUdajZKN("PodilNaDome", "Podíl na domě",
                            citatel.ToString() + "/" + jmenovatel.ToString());
                    }
                    else if (hledanyKlic == "Způsob využití")
                    {
                        _udajeOJednotceVkn.VlozUdajZKN("TypJednotky", "Typ jednotky",
                            _pomocneMetody.VratTypJednotky(text));
                    }

                    obsahujeHledanyKlic = false;
                    hledanyKlic = string.Empty;
                }
            }

            var omezeniAZapisy = string.Empty;
            foreach (var element in HtmlDoc.getElementsByTagName("TABLE").OfType<IHTMLElement>().ToList())
            {
                var htmlElement = element.outerHTML;
                // The owners table is read twice by the same helper, once for owners and once with
                // the flag for property management.
                if (htmlElement.Contains("Vlastníci"))
                {
                    _udajeOJednotceVkn.VlozUdajZKN("VlastnickaPravaVKN", "Vlastnická práva",
                        ObecneStatickeMetody.OpravNoveRadky(_pomocneMetody.UpravVlastnickaPravaHtmlNaText(element as IHTMLDOMNode, false)));
                    _udajeOJednotceVkn.VlozUdajZKN("SpravaMajetkuVKN", "Správa majetku",
                        ObecneStatickeMetody.OpravNoveRadky(_pomocneMetody.UpravVlastnickaPravaHtmlNaText(element as IHTMLDOMNode, true)));
                }
                if (htmlElement.Contains("Omezení") || htmlElement.Contains("Jiné zápisy"))
                {
                    // Each restrictions table loses its first line and its "Typ" words and is put
                    // in front of the text gathered so far, so later tables come first, separated
                    // by "\n".
                    omezeniAZapisy = ObecneStatickeMetody.OpravNoveRadky(_pomocneMetody.OdstranPrvnichNRadku(element.outerText.Replace("Typ", ""), 1)) +
                        (String.IsNullOrEmpty(omezeniAZapisy) ? "" : "\n") + omezeniAZapisy;
                }
            }
            _udajeOJednotceVkn.VlozUdajZKN("OmezeniVlastPravaAJineZapisyVKN", "Omezení a jiné zápisy", omezeniAZapisy);
            // Marked true when the lower-cased page markup contains either word anywhere on the
            // page.
            _udajeOJednotceVkn.VlozUdajZKN("ExekuceVKN", "Exekuce",
                HtmlDoc.documentElement.outerHTML.ToLower().Contains("exekuce") || HtmlDoc.documentElement.outerHTML.ToLower().Contains("exekuční"));

            return _udajeOJednotceVkn;
        }

        /// <summary>
        /// Builds the proceeding data from the current page, linked to the last parsed unit when
        /// there is one, using the same label and value pairs of table cells as the unit page,
        /// followed by tables chosen by their summary attribute.
        /// </summary>
        private UdajeOObjektuVKN<Rizeni> NactiRizeniZHtml()
        {
            _udajeORizeniVkn = new UdajeOObjektuVKN<Rizeni>() { IdDomu = AktualniDum.Id };
            if (_udajeOJednotceVkn != null)
            {
                _udajeORizeniVkn.IdSvazanehoObjektu = _udajeOJednotceVkn.VratIdExistujicihoObjektu();
            }

            var obsahujeHledanyKlic = false;
            var hledanyKlic = string.Empty;
            foreach (var element in HtmlDoc.getElementsByTagName("TD").OfType<IHTMLElement>().ToList())
            {
                if (_udajeOJednotceVkn != null)
                {
                    // Per cell, the units of the proceeding are set to a one-item list with the
                    // current unit's name.
                    _udajeORizeniVkn.VratUdajVKN("JednotkyVRizeni");
                    _udajeORizeniVkn.VlozUdajZKN("JednotkyVRizeni", "Jednotky v řízení",
                        new List<string> { _udajeOJednotceVkn.VratUdajVKN("Nazev").NovaHodnotaString });
                }

                var htmlElement = element.outerHTML;
                if (htmlElement.Contains("Číslo řízení"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Číslo řízení";
                }
                else if (htmlElement.Contains("Pracoviště"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Pracoviště";
                }
                else if (htmlElement.Contains("Datum přijetí"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Datum přijetí";
                }
                else if (htmlElement.Contains("Stav řízení"))
                {
                    obsahujeHledanyKlic = true;
                    hledanyKlic = "Stav řízení";
                }
                else if ((element.outerText != null) & obsahujeHledanyKlic)
                {
                    var text = element.outerText;
                    if (hledanyKlic == "Číslo řízení")
                    {
                        _udajeORizeniVkn.VlozUdajZKN("Nazev", "Název", text);
                    }
                    else if (hledanyKlic == "Pracoviště")
                    {
                        // Skips the 22-character phrase and the character after it, so
                        // "Katastrální pracoviště Praha" gives "Praha". When the phrase is
                        // missing, IndexOf gives -1 and the text is cut from index 22, and a
                        // shorter text throws into the catch of the caller.
                        var zacatekJmenaPracoviste = text.ToLower().IndexOf("katastrální pracoviště") + 23;
                        _udajeORizeniVkn.VlozUdajZKN("PracovisteVKN", "Pracoviště zkráceně",
                            text.Substring(zacatekJmenaPracoviste));
                        _udajeORizeniVkn.VlozUdajZKN("PracovisteVKNCele", "Pracoviště", text);
                    }
                    else if (hledanyKlic == "Datum přijetí")
                    {
                        var datum = DateTime.MinValue;
                        // Only the first space-separated token is parsed, in the current culture;
                        // on failure TryParse leaves DateTime.MinValue, which is stored anyway.
                        DateTime.TryParse(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(), out datum);
                        _udajeORizeniVkn.VlozUdajZKN("DatumZalozeniRizeni", "Datum přijetí", datum);
                    }
                    else if (hledanyKlic == "Stav řízení")
                    {
                        _udajeORizeniVkn.VlozUdajZKN("StavRizeni", "Stav řízení", text);
                    }

                    obsahujeHledanyKlic = false;
                    hledanyKlic = string.Empty;
                }
            }

            foreach (var element in HtmlDoc.getElementsByTagName("TABLE").OfType<IHTMLElement>().ToList())
            {
                var htmlElement = element.outerHTML;
                if (htmlElement.Contains("summary=\"Účastníci řízení"))
                {
                    var ucastniciRizeni = _pomocneMetody.UpravUcastnikyHtmlNaObjekt(element as IHTMLDOMNode);
                    _udajeORizeniVkn.VlozUdajZKN("UcastniciRizeni", "Účastníci řízení", ucastniciRizeni);
                }

                if (htmlElement.Contains("summary=\"Provedené operace"))
                {
                    var provedeneOperace = _pomocneMetody.UpravProvedeneOperaceHtmlNaObjekt(element as IHTMLDOMNode);
                    _udajeORizeniVkn.VlozUdajZKN("ProvedeneOperace", "Provedené operace", provedeneOperace);
                }

                if (htmlElement.Contains("summary=\"Předměty řízení"))
                {
                    var predmetyRizeni = ObecneStatickeMetody.OpravNoveRadky(
                        _pomocneMetody.OdstranPrvnichNRadku(element.outerText.Replace("Typ předmětu řízení", ""), 1));
                    _udajeORizeniVkn.VlozUdajZKN("PredmetyRizeni", "Předměty řízení", predmetyRizeni);
                }
            }

            // Cleared first, so a proceeding without a warning does not keep one; if several
            // paragraphs have the class, the last one wins.
            _udajeORizeniVkn.VlozUdajZKN("Varovani", "Varování", "");
            foreach (var element in HtmlDoc.getElementsByTagName("P").OfType<IHTMLElement>().ToList())
            {
                if (element != null && element.className != null)
                    if (element.className.ToLower() == "varovani")
                    {
                        _udajeORizeniVkn.VlozUdajZKN("Varovani", "Varování", element.innerText);
                    }
            }

            // A proceeding page can also mark the unit as having an execution, using the same test
            // on the page markup.
            if (_udajeOJednotceVkn != null)
            {
                _udajeOJednotceVkn.VlozUdajZKN("ExekuceVKN", "Exekuce",
                    HtmlDoc.documentElement.outerHTML.ToLower().Contains("exekuce") || HtmlDoc.documentElement.outerHTML.ToLower().Contains("exekuční"));
            }

            return _udajeORizeniVkn;
        }

        /// <summary>
        /// Turns the owner and management text of the unit into person entries. Each line gives one
        /// firm or one or more people with an address and a share; people already in the result are
        /// reused by surname and first name. Managers get a share of "0".
        /// </summary>
        public List<UdajeOObjektuVKN<Osoba>> NactiOsobyJednotkyZHtml(UdajeOObjektuVKN<Jednotka> udajeOJednotceVKN)
        {
            var vysledek = new List<UdajeOObjektuVKN<Osoba>>();
            try
            {
                var text = udajeOJednotceVKN.VratUdajVKN("VlastnickaPravaVKN")?.NovaHodnota?.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    var vlastniciRadky = text
                        .Replace("<i>", "")
                        .Replace("</i>", "")
                        .Split(new[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < vlastniciRadky.Count(); i++)
                    {
                        var vlastniciRadek = vlastniciRadky[i];
                        var lideRadku = new List<UdajeOObjektuVKN<Osoba>>();
                        // Default share of a line; VyjmiZlomekZPosledniCasti replaces it with the
                        // fraction found in the last part of the line or in the following line.
                        var spolecnyPodil = new Fraction("1/1");
                        var radekSDetailemOPodilu = vlastniciRadek.Split(new string[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries);
                        string dalsiRadekObsahujiciPodil = string.Empty;

                        if (i + 1 < vlastniciRadky.Count())
                        {
                            dalsiRadekObsahujiciPodil = vlastniciRadky[i + 1];
                        }

                        radekSDetailemOPodilu = Fraction.VyjmiZlomekZPosledniCasti(radekSDetailemOPodilu, dalsiRadekObsahujiciPodil, out spolecnyPodil);

                        //odstranění SJM a SJ kvůli zjištění správného jména vlastníka
                        if (radekSDetailemOPodilu[0].StartsWith("SJM"))
                        {
                            // A joint-ownership prefix halves the line's share between the two
                            // people, so 1/2 becomes 1/4 for each of them, and the prefix is
                            // removed so the first part starts with the name.
                            spolecnyPodil = spolecnyPodil / 2;
                            radekSDetailemOPodilu[0] = radekSDetailemOPodilu[0].Replace("SJM ", "");
                        }

                        //odstranění SJ kvůli zjištění správného jména vlastníka
                        if (radekSDetailemOPodilu[0].StartsWith("SJ"))
                        {
                            spolecnyPodil = spolecnyPodil / 2;
                            radekSDetailemOPodilu[0] = radekSDetailemOPodilu[0].Replace("SJ ", "");
                        }

                        //extrakce jmen
                        string firma;
                        radekSDetailemOPodilu = _pomocneMetody.VyjmiFirmu(radekSDetailemOPodilu, out firma);

                        if (!string.IsNullOrEmpty(firma))
                        {
                            var vlastnikFirma = new UdajeOObjektuVKN<Osoba>();
                            vlastnikFirma.VlozUdajZKN("Firma", "Firma", firma);
                            // A firm is flagged as in liquidation when its lower-cased name
                            // contains "likvidac".
                            vlastnikFirma.VlozUdajZKN("Likvidace", "Likvidace", firma.ToLower().Contains("likvidac"));
                            lideRadku.Add(vlastnikFirma);
                        }
                        else
                        {
                            string[] PrijmeniOsob;
                            string[] JmenaOsob;
                            radekSDetailemOPodilu = _pomocneMetody.VyjmiPrijmeniJmenaOsob(radekSDetailemOPodilu, out PrijmeniOsob, out JmenaOsob);

                            for (int j = 0; j < PrijmeniOsob.Length; j++)
                            {
                                // Reuses an entry already in the result for the same surname and
                                // first name, so one person named on several lines is not created
                                // twice.
                                var vlastnikOsoba = _pomocneMetody.VratExistujiciObjektUdajeOOsobeNeboNovy(udajeOOsobachJednotkyVkn: vysledek, prijmeniOsoby: PrijmeniOsob[j], jmenoOsoby: JmenaOsob[j]);

                                vlastnikOsoba.VlozUdajZKN("Prijmeni", "Příjmení", PrijmeniOsob[j]);
                                vlastnikOsoba.VlozUdajZKN("Jmeno", "Jméno", JmenaOsob[j]);
                                lideRadku.Add(vlastnikOsoba);
                            }
                        }

                        foreach (var vlastnik in lideRadku)
                        {
                            // Leading parts without a digit are dropped before the rest is joined
                            // as the address; this runs once per person on the line.
                            radekSDetailemOPodilu = _pomocneMetody.VyjmiPrvniCastiPokudNeobsahujiCislo(radekSDetailemOPodilu);
                            var vlastnikovAdresa = string.Join(", ", radekSDetailemOPodilu).Trim();


                            vlastnik.VlozUdajZKN("Adresa", "Adresa", vlastnikovAdresa);
                            // An entry reused from an earlier line keeps the share it was given
                            // there.
                            if (string.IsNullOrEmpty(vlastnik.PodilSvazanehoObjektu))
                            {
                                vlastnik.PodilSvazanehoObjektu = spolecnyPodil.ToString();
                            }
                            vlastnik.IdSvazanehoObjektu = udajeOJednotceVKN.VratIdExistujicihoObjektu();
                            vlastnik.IdDomu = AktualniDum.Id;

                        }
                        vysledek.AddRange(lideRadku);
                    }
                }

                text = udajeOJednotceVKN.VratUdajVKN("SpravaMajetkuVKN")?.NovaHodnota?.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    var spraveMajetku = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var spravcaText in spraveMajetku)
                    {
                        var lideRadku = new List<UdajeOObjektuVKN<Osoba>>();
                        var radek = spravcaText.Split(new string[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries);

                        //extrakce jmen
                        string firma;
                        radek = _pomocneMetody.VyjmiFirmu(radek, out firma);

                        if (!string.IsNullOrEmpty(firma))
                        {
                            var vlastnikFirma = new UdajeOObjektuVKN<Osoba>();
                            vlastnikFirma.VlozUdajZKN("Firma", "Firma", firma);
                            lideRadku.Add(vlastnikFirma);
                        }
                        else
                        {
                            string[] PrijmeniOsob;
                            string[] JmenaOsob;
                            radek = _pomocneMetody.VyjmiPrijmeniJmenaOsob(radek, out PrijmeniOsob, out JmenaOsob);

                            for (int j = 0; j < PrijmeniOsob.Length; j++)
                            {
                                var spravceOsoba = _pomocneMetody.VratExistujiciObjektUdajeOOsobeNeboNovy(udajeOOsobachJednotkyVkn: vysledek, prijmeniOsoby: PrijmeniOsob[j], jmenoOsoby: JmenaOsob[j]);

                                spravceOsoba.VlozUdajZKN("Prijmeni", "Příjmení", PrijmeniOsob[j]);
                                spravceOsoba.VlozUdajZKN("Jmeno", "Jméno", JmenaOsob[j]);
                                lideRadku.Add(spravceOsoba);
                            }
                        }

                        foreach (var spravce in lideRadku)
                        {
                            radek = _pomocneMetody.VyjmiPrvniCastiPokudNeobsahujiCislo(radek);
                            var spravceAdresa = string.Join(", ", radek).Trim();

                            spravce.VlozUdajZKN("Adresa", "Adresa", spravceAdresa);
                            // Managers hold no share, only the link to the unit.
                            spravce.PodilSvazanehoObjektu = "0";
                            spravce.IdSvazanehoObjektu = udajeOJednotceVKN.VratIdExistujicihoObjektu();
                            spravce.IdDomu = AktualniDum.Id;

                        }
                        vysledek.AddRange(lideRadku);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Chyba při ukládání osoby nebo její adresy." + Environment.NewLine + ex.Message, "Chyba", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                // A partial list would end the links of every owner not read yet, so none is kept.
                vysledek.Clear();
            }

            return vysledek;
        }

        /// <summary>
        /// Ends the check: the progress bar moves to 100, the check date is set to today and the
        /// data are saved. The house is marked as loaded from KN only when this was not a
        /// single-unit check.
        /// </summary>
        private void UlozData()
        {
            PosunProgress(100);
            AktualniDum.DatumPosledniKontrolyKN = DateTime.Today;
            if (!_rezimKontrolyJednotky)
            {
                AktualniDum.JeNactenZKN = true;
            }

            Databaze.UlozDataDoDatabaze();
            UdalostNacitaniKompletneDokonceno?.Invoke(true);
        }
    }
}

/*
 * Checks the people of a house, or one chosen person, against the insolvency register by loading
 * one search page after another in the embedded browser. ZkonrolujDumPodleIR builds a ZaznamIR
 * with a search URL for each person. NactiDalsiNalezenouOsobu and StrankaOsobyNactena then form a
 * loop: take the next record, subscribe to the browser's navigation-finished event, navigate, and
 * on completion read the debtor count from the page. The loop pauses and raises
 * UdalostNacteniUdajuOOsobeZIRDokonceno when the register state differs from the person's stored
 * Insolvence flag, and it resumes only when NactiDalsiNalezenouOsobu is called again. When no
 * record remains, UlozData saves and raises UdalostNacitaniKompletneDokonceno.
 */
using mshtml;
using SVJManazer.Browser;
using SVJManazer.Data;
using SVJManazer.UserControly;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.ExterniKontroly
{
    public class IR
    {
        readonly Browser.Browser _browser;
        public event KontrolaUdajuOOsobeVIRDokoncenaEventHandler UdalostNacteniUdajuOOsobeZIRDokonceno;
        public event NacitaniKompletneDokoncenoEventHandler UdalostNacitaniKompletneDokonceno;
        readonly ProgressBar _progressBar;
        readonly KNPomocneMetody _pomocneMetody;
        /// <summary>
        /// Records still to be visited; the progress percentage is computed from how many remain
        /// against _pocetOdkazuNaOsoby.
        /// </summary>
        List<ZaznamIR> _zaznamyIR;
        Osoba _aktualniOsoba;
        /// <summary>
        /// After the building loop this holds the URL of the last person in the list, which in
        /// single-person mode is that person's page, opened by UlozData on request.
        /// </summary>
        string _aktualniAdresa;
        bool _zastavit;
        bool _vcetneUkoncenych;
        /// <summary>
        /// True when one person was passed in; it decides whether UlozData stamps the house's check
        /// date and which closing dialog appears.
        /// </summary>
        bool _rezimJedneOsoby;
        Dum _kontrolovanyDum;
        HTMLDocument HtmlDoc => _browser.HtmlDoc;
        readonly string vzorAdresy = Properties.Adresy.UrlIR;
        /// <summary>
        /// Number of records at the start of the run, used as the divisor for the percentage in
        /// StrankaOsobyNactena.
        /// </summary>
        int _pocetOdkazuNaOsoby = 1;

        public IR(Browser.Browser wb, ProgressBar pb)
        {
            _browser = wb;
            _progressBar = pb;
            // The helper gets a delegate rather than a document, so it reads the page current at
            // the time of each call, which changes with every navigation.
            _pomocneMetody = new KNPomocneMetody(() => wb.HtmlDoc);
            _zaznamyIR = new List<ZaznamIR>();
        }

        /// <summary>
        /// With no person, checks the primary persons of the given house, or of the selected house
        /// when dum is null; with a person, checks only that one, and dum then only sets
        /// _kontrolovanyDum.
        /// </summary>
        public void ZkonrolujDumPodleIR(Osoba jednaOsoba = null, Dum dum = null)
        {
            List<Osoba> osobyKeKontrole = new List<Osoba>();
            // A stop of an earlier run does not carry over to this one.
            _zastavit = false;
            _kontrolovanyDum = dum ?? Databaze.VybranyDum;

            if (jednaOsoba == null)
            {
                if (dum != null) osobyKeKontrole.AddRange(FiltryOsob.VyfiltrujPodlePrimarnich(FiltryOsob.VyfiltrujPodleDomu(Databaze.VratOsoby(), dum)));
                else osobyKeKontrole.AddRange(FiltryOsob.VyfiltrujPodlePrimarnich(FiltryOsob.VyfiltrujPodleVybranehoDomu(Databaze.VratOsoby())));
                _rezimJedneOsoby = false;
            }
            else
            {
                osobyKeKontrole.Add(jednaOsoba);
                _rezimJedneOsoby = true;
            }

            // Records of an earlier run are dropped before the new list is built.
            _zaznamyIR.Clear();
            foreach (Osoba osoba in osobyKeKontrole)
            {
                _aktualniOsoba = osoba;

                string firma = string.Empty;
                string jmeno = string.Empty;
                string ico = string.Empty;
                string rodneCislo = string.Empty;
                bool identifikaceKompletni = false;

                // Chooses the register element for current proceedings only, or for current and
                // ended ones; it is passed as the fifth template argument.
                string aktualnost = _vcetneUkoncenych ? Properties.Adresy.PrvekIR_AktualniIUkoncena : Properties.Adresy.PrvekIR_Aktualni;

                // Search key priority is birth number, then ICO, then company, then surname with
                // first name; only the first two count as a complete identification. A person with
                // none of these still gets a record whose URL has all four fields empty.
                if (!string.IsNullOrEmpty(osoba.RodneCislo))
                {
                    rodneCislo = OpravKodovani(osoba.RodneCislo);
                    identifikaceKompletni = true;
                }
                else if (!string.IsNullOrEmpty(osoba.Ico))
                {
                    ico = OpravKodovani(osoba.Ico);
                    identifikaceKompletni = true;
                }
                else if (!string.IsNullOrEmpty(osoba.Firma))
                {
                    firma = OpravKodovani(osoba.Firma);
                }
                else if (!string.IsNullOrEmpty(osoba.Prijmeni) || !string.IsNullOrEmpty(osoba.Jmeno))
                {
                    // The surname goes into the same template slot as a company name, with the
                    // first name in the second slot.
                    firma = OpravKodovani(osoba.Prijmeni);
                    jmeno = OpravKodovani(osoba.Jmeno);
                }

                // Template arguments in order: company or surname, first name, ICO, birth number,
                // scope element; the unused ones stay empty strings.
                _aktualniAdresa = string.Format(vzorAdresy, firma, jmeno, ico, rodneCislo, aktualnost);
                _zaznamyIR.Add(new ZaznamIR(osoba, _aktualniAdresa, identifikaceKompletni));
            }

            // Counted before the first record is taken, so it is the full total for the
            // percentage.
            _pocetOdkazuNaOsoby = _zaznamyIR.Count;
            SpustenProgress();
            NactiDalsiNalezenouOsobu();
        }

        public void NactiDalsiNalezenouOsobu()
        {
            // A stop requested through Zastavit takes effect here, before the next record is
            // taken, and marks the bar as stopped without saving.
            if (_zastavit)
            {
                ZastavenoProgress();
                return;
            }

            // A null record or an empty address ends the run and saves, the same as an empty list.
            ZaznamIR zaznam = _pomocneMetody.VratDalsiOdkaz(_zaznamyIR);
            PosunProgress();

            if (zaznam != null && !string.IsNullOrEmpty(zaznam.Adresa))
            {
                // Subscribed once per navigation and removed first thing in the handler, so each
                // page load is handled once and a later load does not call it again.
                _browser.UdalostNavigaceNaStrankuDokoncena += StrankaOsobyNactena;
                // The record travels with the navigation and comes back as PomocnyObjekt in the
                // handler.
                _browser.NactiStranku(zaznam.Adresa, zaznam);
            }
            else
            {
                UlozData();
            }
        }

        private void StrankaOsobyNactena()
        {
            _browser.UdalostNavigaceNaStrankuDokoncena -= StrankaOsobyNactena;

            try
            {
                // Share of records no longer in the list; for example, 4 at the start and 1 left
                // gives 100 - 1/4*100 = 75.
                _progressBar.Value = 100 - ((float)_zaznamyIR.Count / _pocetOdkazuNaOsoby * 100);
                _progressBar.Tag = ((int)_progressBar.Value).ToString() + " %";

                // If PomocnyObjekt is not a ZaznamIR, nothing follows and the loop stops without
                // saving.
                if (_browser.PomocnyObjekt is ZaznamIR zaznam)
                {
                    bool insolvence = MaOsobaZaznamVIR();
                    // Only a mismatch with the stored flag stops here: the subscriber gets the
                    // record with the page's proceedings text.
                    if (insolvence != zaznam.Osoba.Insolvence)
                    {
                        zaznam.TextZaznamuVIR = StavRizeniVIR();
                        UdalostNacteniUdajuOOsobeZIRDokonceno?.Invoke(zaznam);
                    }
                    else
                    {
                        // The states match, so nothing is reported and the next record is loaded
                        // at once.
                        NactiDalsiNalezenouOsobu();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure ends the run with false; UlozData is not reached, so nothing is
                // saved and the house date is not set.
                MessageBox.Show("Chyba při načítání jednotky z IR." + System.Environment.NewLine + ex.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                UdalostNacitaniKompletneDokonceno?.Invoke(false);
            }
        }

        /// <summary>
        /// Asks before changing the stored flag in either direction and saves the person only on
        /// Yes; nothing is asked when the state is unchanged or stavRizeni is empty.
        /// </summary>
        void AktualizaceInsolvence(Osoba osoba, bool insolvence, string stavRizeni)
        {
            if (osoba.Insolvence != insolvence && !string.IsNullOrEmpty(stavRizeni))
            {
                if (insolvence == true)
                {
                    if (MessageBox.Show($"Osoba {osoba} má nový záznam v Insolvenčním rejstříku se stavem '{stavRizeni}'.{System.Environment.NewLine}Chcete u této osoby v aplikaci SVJ Manažer nastavit příznak, že je v insolvenci?",
                        "Nalezen nový záznam v IR", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        osoba.Insolvence = true;
                        Databaze.UlozOsobu(osoba, false);
                    }
                }
                else
                {
                    if (MessageBox.Show($"Osobě {osoba.PrijemniJmenoNeboFirma} skončila insolvence v Insolvenčním rejstříku.{System.Environment.NewLine}" +
                        $"Chcete u této osoby v aplikaci SVJ Manažer zrušit příznak, že je v insolvenci?",
                        "Ukončený záznam v IR", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        osoba.Insolvence = false;
                        Databaze.UlozOsobu(osoba, false);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the cell whose HTML contains the debtor-count label and returns whether the next
        /// cell with non-null text holds anything but 0; for example, " 2 " gives true and "0"
        /// gives false. Returns false when the label is absent.
        /// </summary>
        bool MaOsobaZaznamVIR()
        {
            bool nasel = false;
            string hledanyKlic = string.Empty;

            foreach (IHTMLElement aktTd in HtmlDoc.getElementsByTagName("TD").OfType<IHTMLElement>().ToList())
            {
                if (aktTd.outerHTML.Contains("POČET NALEZENÝCH DLUŽNÍKŮ"))
                {
                    nasel = true;
                    hledanyKlic = "POČET NALEZENÝCH DLUŽNÍKŮ";
                    continue;
                }
                if (aktTd.outerText != null && nasel)
                {
                    string pocetDluzniku = aktTd.outerText;

                    if (hledanyKlic == "POČET NALEZENÝCH DLUŽNÍKŮ")
                    {
                        return pocetDluzniku.Trim() != "0";
                    }

                    nasel = false;
                    hledanyKlic = string.Empty;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the text of the first DIV whose HTML contains mainBody and drops everything before
        /// the validity-date heading. When the heading is missing or already at index 0, the whole
        /// text is returned. Returns empty when no such DIV exists.
        /// </summary>
        string StavRizeniVIR()
        {
            foreach (IHTMLElement aktDiv in HtmlDoc.getElementsByTagName("DIV").OfType<IHTMLElement>().ToList())
            {
                if (aktDiv.outerHTML.Contains("mainBody"))
                {
                    string stavRizeni = aktDiv.outerText;

                    int indexStartu = stavRizeni.IndexOf("Údaje platné ke dni");
                    if(indexStartu > 0)
                    {
                        stavRizeni = stavRizeni.Substring(indexStartu);
                    }
                    return stavRizeni;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets the bar to 100, saves all data, shows a closing dialog and raises the completion
        /// event with true. In single-person mode a Yes opens _aktualniAdresa outside the
        /// application.
        /// </summary>
        void UlozData()
        {
            PosunProgress(100);
            // The checked house's last-check date is set only for whole-house runs.
            if (!_rezimJedneOsoby) _kontrolovanyDum.DatumPosledniKontrolyIR = System.DateTime.Today;
            Databaze.UlozDataDoDatabaze();

            if (!_rezimJedneOsoby)
            {
                MessageBox.Show("Kontrola domu z IR dokončena.", "Kontrola dokončena", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                if (MessageBox.Show("Kontrola osoby v IR dokončena. Chcete detail osoby v IR otevřít v prohlížeči?",
                    "Kontrola dokončena", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (!string.IsNullOrEmpty(_aktualniAdresa))
                    {
                        Process.Start(_aktualniAdresa);
                    }
                }
            }
            UdalostNacitaniKompletneDokonceno?.Invoke(true);
        }

        /// <summary>
        /// Sets the flag and halts the page load in progress; the run ends at the next
        /// NactiDalsiNalezenouOsobu call. Script errors here are ignored.
        /// </summary>
        public void Zastavit()
        {
            _zastavit = true;

            try
            {
                _browser.webBrowser.InvokeScript("eval", "document.execCommand('Stop');");
            }
            catch { }
        }

        void SpustenProgress()
        {
            if (_progressBar != null)
            {
                _progressBar.Value = 0;
                _progressBar.Tag = "Načítání domu z IR";
            }
        }

        void PosunProgress(int naHodnotu)
        {
            if (_progressBar != null)
            {
                _progressBar.Value = naHodnotu;
            }
        }

        /// <summary>
        /// Changes the bar only when no records remain; intermediate percentages come from
        /// StrankaOsobyNactena.
        /// </summary>
        void PosunProgress()
        {
            if (_progressBar != null)
            {
                if (_zaznamyIR.Count == 0)
                {
                    _progressBar.Value = 100;
                    _progressBar.Tag = "Načítání z IR dokončeno";
                }
            }
        }

        void ZastavenoProgress()
        {
            if (_progressBar != null)
            {
                _progressBar.Value = 100;
                _progressBar.Tag = "Načítání z IR zastaveno";
            }
        }

        /// <summary>
        /// URL-encodes in windows-1250, so each Czech letter becomes one percent-encoded byte and
        /// spaces become plus signs.
        /// </summary>
        string OpravKodovani(string text)
        {
            return HttpUtility.UrlEncode(text, System.Text.Encoding.GetEncoding("windows-1250"));
        }
    }
}

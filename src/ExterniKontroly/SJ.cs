/*
 * Opens court-hearing search pages outside the application for a list of people: one page for each
 * full name and one for each company name. It asks once when more than ten people are given, and
 * again at every tenth page; a No stops the run and returns false.
 */
using SVJManazer.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace SVJManazer.ExterniKontroly
{
    public class SJ
    {
        /// <summary>
        /// This count is not reset between calls, so the every-tenth prompt counts pages across all
        /// runs of the same instance.
        /// </summary>
        private int _pocitadloOtevrenych;
        private bool _zastavit;
        readonly string vzorAdresy = Properties.Adresy.UrlSJ;

        public bool ZkontrolujOsobyVSoudnichJednanich(List<Osoba> osoby)
        {
            _zastavit = false;

            if (osoby.Count > 10)
            {
                if (MessageBox.Show(string.Format(Properties.Texty.SJ_KontrolaViceOsob_Text, osoby.Count), Properties.Texty.SJ_KontrolaViceOsob, 
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            foreach (Osoba osoba in osoby)
            {
                if (!string.IsNullOrEmpty(osoba.Jmeno) && !string.IsNullOrEmpty(osoba.Prijmeni))
                {
                    // A plus sign joins the first name and surname, each URL-encoded.
                    string jmeno = string.Format("{0}+{1}", Uri.EscapeDataString(osoba.Jmeno), Uri.EscapeDataString(osoba.Prijmeni));
                    OtevriAdresuJednohoSJ(string.Format(vzorAdresy, jmeno));
                }

                // A refusal at the name page leaves the company page unopened.
                if (!_zastavit && !string.IsNullOrEmpty(osoba.Firma))
                {
                    // Company names are escaped whole, so spaces become %20 rather than the plus
                    // sign used between name parts.
                    string firma = string.Format("{0}", Uri.EscapeDataString(osoba.Firma));
                    OtevriAdresuJednohoSJ(string.Format(vzorAdresy, firma));
                }

                // Checked again after both searches for a person, so a refusal ends the run there.
                if (_zastavit) return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the page before opening it, so the prompt comes before the 10th, 20th and later
        /// pages, and on No that page is not opened. For example, starting from zero with people
        /// who each have a name and a company, the run stops before the 10th page, the fifth
        /// person's company search.
        /// </summary>
        void OtevriAdresuJednohoSJ(string adresa)
        {
            _pocitadloOtevrenych++;
            if (_pocitadloOtevrenych % 10 == 0)
            {
                if (MessageBox.Show(Properties.Texty.SJ_DalsichDesetStranek_Text, Properties.Texty.SJ_DalsichDesetStranek,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    _zastavit = true;
                    return;
                }
            }

            Process.Start(adresa);
        }
    }
}

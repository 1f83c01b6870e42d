/*
 * Opens a search for one ICO by putting it, unencoded, into the UrlJustice address template and
 * passing the result to the shared link-opening helper.
 */
using SVJManazer.Data;
using System.Windows;

namespace SVJManazer.ExterniKontroly
{
    public class Justice
    {
        readonly string vzorAdresy = Properties.Adresy.UrlJustice;

        public void ZkontrolujIcoVJustici(string ico)
        {
            string adresa = string.Format(vzorAdresy, ico);
            ObecneStatickeMetody.OtevriOdkazNeboDokument(adresa);
        }
    }
}

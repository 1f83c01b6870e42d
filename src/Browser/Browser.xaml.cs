using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using Newtonsoft.Json;
using SVJManazer.Data;
using Adresy = SVJManazer.Properties.Adresy;

namespace SVJManazer.Browser
{
    /// <summary>
    /// The embedded browser (WPF WebBrowser) that the KN and IR checks drive. Pages are read as
    /// HTML snapshots (HtmlDoc), and KN forms are filled and sent by script.
    /// </summary>
    public partial class Browser : UserControl
    {
        public event UdalostNavigaceNaStrankuZacinaEventHandler UdalostNavigaceNaStrankuZacina;
        public event UdalostNavigaceNaStrankuDokoncenaEventHandler UdalostNavigaceNaStrankuDokoncena;

        /// <summary>
        /// Tried once per run; null until then.
        /// </summary>
        private static bool? _emulaceNastavena;

        public Browser()
        {
            // The browser engine reads the registry value when it starts, so it is set before the
            // control is created.
            _ = browserFixed;
            InitializeComponent();
        }

        /// <summary>
        /// Whether the registry value that ObecneStatickeMetody.Emulation sets for the embedded
        /// browser is in place. Setting it needs administrator rights.
        /// </summary>
        public bool browserFixed => _emulaceNastavena ??= ObecneStatickeMetody.Emulation();

        /// <summary>
        /// The object given to the last NactiStranku call, so the page handler knows what the page
        /// belongs to.
        /// </summary>
        public object PomocnyObjekt { get; private set; }

        /// <summary>
        /// A snapshot of the loaded page, read anew on every access.
        /// </summary>
        public mshtml.HTMLDocument HtmlDoc =>
            new mshtml.HTMLDocument(webBrowser.InvokeScript("eval", "document.documentElement.outerHTML") as string, webBrowser.Source?.AbsoluteUri);

        public void NactiStranku(string adresa, object pomocnyObjekt = null)
        {
            PomocnyObjekt = pomocnyObjekt;
            webBrowser.Navigate(adresa);
        }

        public void NactiStrankuVyhledaniStavbyVKN()
        {
            NactiStranku(Adresy.UrlKNStavba);
        }

        /// <summary>
        /// Called as a navigation starts, while the search form with the user's entries is still
        /// loaded (the first navigation has no page yet). Stores the address searched for into the
        /// selected house; fields that are empty or missing on the page keep the stored values.
        /// </summary>
        public void UlozDataZeStrankyVyhledaniStavbyVKN()
        {
            var dum = Databaze.VybranyDum;
            if (dum == null || webBrowser.Document == null)
            {
                return;
            }

            void Uloz(string idPrvku, Action<string> nastav)
            {
                var text = VratTextPrvku(idPrvku);
                if (text.Length > 0)
                {
                    nastav(text);
                }
            }

            Uloz(Adresy.PrvekKN_vyberObec_lblObec, text => dum.MestoVKN = text);
            Uloz(Adresy.PrvekKN_listCastObce, text => dum.CastMestaVKN = text);
            Uloz(Adresy.PrvekKN_txtUlice, text => dum.UliceVKN = text);
            Uloz(Adresy.PrvekKN_txtCisloDomovni, text => dum.CisloDomuVKN = text);
            Uloz(Adresy.PrvekKN_txtBudova, text => dum.CisloDomuVKN = text);
        }

        public bool ObsahujeStrankaNekteryZTextu(params string[] texty)
        {
            var text = HtmlDoc.documentElement.innerText ?? string.Empty;
            return texty.Any(t => text.Contains(t));
        }

        public void NactiDetailJednotkyVKN(Jednotka jednotka, bool otevritVExternimProhlizeci)
        {
            NactiNeboOtevri(VratAdresuJednotkyVKN(jednotka), otevritVExternimProhlizeci);
        }

        public void NactiRizeniVKN(Rizeni rizeni, bool otevritVExternimProhlizeci)
        {
            NactiNeboOtevri(VratAdresuRizeniVKN(rizeni), otevritVExternimProhlizeci);
        }

        /// <summary>
        /// The KN search for the unit in the selected house. A unit named like "1234/5" carries
        /// its house number before the slash; otherwise the house's number from KN is used.
        /// </summary>
        public static string VratAdresuJednotkyVKN(Jednotka jednotka)
        {
            var dum = Databaze.VybranyDum;
            var casti = (jednotka.Nazev ?? string.Empty).Split('/');
            return string.Format(Adresy.UrlKNJednotka, Kod(dum.MestoVKN), Kod(dum.CastMestaVKN), Kod(dum.UliceVKN),
                Kod(casti.Length > 1 ? casti[0] : dum.CisloDomuVKN), Kod(casti[casti.Length - 1]));
        }

        public static string VratAdresuRizeniVKN(Rizeni rizeni)
        {
            return string.Format(Adresy.UrlKNRizeni, Kod(rizeni.TypRizeni), Kod(rizeni.CisloRizeni), Kod(rizeni.RokRizeni), Kod(rizeni.PracovisteVKN));
        }

        /// <summary>
        /// Sends the login form that offers the login through the citizen identity.
        /// </summary>
        public void OdesliVyberPrihlaseniPodleIdentityObcanaDoKN()
        {
            webBrowser.InvokeScript("eval", "document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_vyberPrihlaseniPodleIdentityObcana) + ").form.submit();");
        }

        /// <summary>
        /// Clicks the first link or button whose text names NIA. Adresy has no element id for it.
        /// </summary>
        public void OdesliVyberPrihlaseniPomociNIADoKN()
        {
            webBrowser.InvokeScript("eval", "(function () { var tagy = ['a', 'button']; for (var t = 0; t < tagy.length; t++) { var prvky = document.getElementsByTagName(tagy[t]); " +
                "for (var i = 0; i < prvky.length; i++) { if ((prvky[i].innerText || '').indexOf('NIA') >= 0) { prvky[i].click(); return; } } } })();");
        }

        public void OdesliVybranouObecDoKN(string textObce)
        {
            webBrowser.InvokeScript("eval", "document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_vyberObec_txtObec) + ").value = " + JsonConvert.SerializeObject(textObce ?? "") + ";" +
                "document.getElementById(" + JsonConvert.SerializeObject(Adresy.PrvekKN_vyberObec_btnObec) + ").click();");
        }

        private void NactiNeboOtevri(string adresa, bool otevritVExternimProhlizeci)
        {
            if (otevritVExternimProhlizeci)
            {
                ObecneStatickeMetody.OtevriOdkazNeboDokument(adresa);
            }
            else
            {
                NactiStranku(adresa);
            }
        }

        /// <summary>
        /// A select gives the text of its chosen option (empty while the "not chosen" option with
        /// an empty value is chosen), an input its value, any other element its text; a missing
        /// element gives an empty string.
        /// </summary>
        private string VratTextPrvku(string idPrvku)
        {
            var text = webBrowser.InvokeScript("eval", "(function (e) { if (!e) return ''; if (e.options) return e.value ? e.options[e.selectedIndex].text : ''; " +
                "return e.value || e.innerText || ''; })(document.getElementById(" + JsonConvert.SerializeObject(idPrvku) + "));") as string;
            return (text ?? string.Empty).Trim();
        }

        private static string Kod(string hodnota)
        {
            return Uri.EscapeDataString((hodnota ?? string.Empty).Trim());
        }

        private void WebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            UdalostNavigaceNaStrankuZacina?.Invoke();
        }

        private void WebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            UdalostNavigaceNaStrankuDokoncena?.Invoke();
        }
    }
}

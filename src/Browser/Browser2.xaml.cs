/*
 * Wraps a WPF WebView2 control as a reusable user control that loads pages, exposes navigation and
 * initialization as events, and lets callers read or change the loaded page. When the control is
 * loaded it attaches its WebView handlers, then starts the WebView core; the core's init,
 * navigation start and navigation end events are forwarded as the control's own events, and
 * command state is re-queried after each navigation event. Page content is read by running script
 * in the page, and the returned HTML is parsed with HtmlAgilityPack. Static helper methods then
 * search that parsed tree by tag or attribute. Page fields are filled and clicked by running
 * generated script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using HtmlAgilityPack;
using Newtonsoft.Json;
using SVJManazer.UserControly;
using System.Windows.Threading;
using SVJManazer.Data;

namespace SVJManazer.Browser
{
    /// <summary>
    /// Interakční logika pro Browser2.xaml
    /// </summary>
    public partial class Browser2 : ObecnyUserControl
    {
        public event UdalostInicializaceBrowseruDokoncenaEventHandler UdalostInicializaceBrowseruDokoncena;
        public event UdalostNavigaceNaStrankuZacinaEventHandler UdalostNavigaceNaStrankuZacina;
        public event UdalostNavigaceNaStrankuDokoncenaEventHandler UdalostNavigaceNaStrankuDokoncena;

        /// <summary>
        /// Sets the data context to the control itself so XAML bindings resolve against its own
        /// members. The Loaded handler is attached before InitializeComponent, so starting the
        /// WebView is deferred until the control is actually in the visual tree.
        /// </summary>
        public Browser2()
        {
            this.DataContext = this;
            this.Loaded += Browser2_Loaded;
            InitializeComponent();
        }

        private async void Browser2_Loaded(object sender, RoutedEventArgs e)
        {
            await InitializeWebView();
        }

        /// <summary>
        /// Handlers are attached before EnsureCoreWebView2Async so that the
        /// CoreWebView2InitializationCompleted event raised by that call is caught and forwarded.
        /// Passing null twice uses the default environment and options.
        /// </summary>
        private async Task InitializeWebView()
        {
            AttachControlEventHandlers(webBrowser2);
            await webBrowser2.EnsureCoreWebView2Async(null, null);
        }

        private void AttachControlEventHandlers(WebView2 webBrowser2)
        {
            webBrowser2.NavigationStarting += WebView_NavigationStarting;
            webBrowser2.NavigationCompleted += WebView_NavigationCompleted;
            webBrowser2.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
        }

        /// <summary>
        /// The event is forwarded before commands are re-queried, so subscribers can update their
        /// state first.
        /// </summary>
        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            UdalostNavigaceNaStrankuZacina?.Invoke();
            RequeryCommands();
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            UdalostNavigaceNaStrankuDokoncena?.Invoke();
            RequeryCommands();
        }

        /// <summary>
        /// Navigation changes state outside any keyboard or mouse input, so WPF would not
        /// re-evaluate CanExecute of bound commands by itself; this forces it.
        /// </summary>
        private void RequeryCommands()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            UdalostInicializaceBrowseruDokoncena?.Invoke();
        }

        /// <summary>
        /// Awaiting EnsureCoreWebView2Async here lets a page be requested even if the Loaded-time
        /// initialization has not finished yet. Being async void, the method returns to the caller
        /// at the first await, so callers cannot wait for the navigation or catch its exceptions.
        /// </summary>
        public async void NactiStranku(string adresa)
        {
            await webBrowser2.EnsureCoreWebView2Async(null, null);
            webBrowser2.CoreWebView2.Navigate(adresa);
        }

        /// <summary>
        /// Needs the WebView core to be initialized; before that, CoreWebView2 is null.
        /// </summary>
        public string VratNazevStranky()
        {
            return webBrowser2.CoreWebView2.DocumentTitle;
        }

        /// <summary>
        /// Reads only the body element's outer HTML, not the head. If the script fails, the helper
        /// returns an empty string, so an empty document is returned rather than an exception. A
        /// JSON null result leaves the document unloaded and also empty.
        /// </summary>
        public async Task<HtmlDocument> VratHtml()
        {
            HtmlDocument htmlDoc = new HtmlDocument();
            var html = await VratHtmlStringAsync(webBrowser2.CoreWebView2, "document.body.outerHTML");

            if (html != null)
            {
                htmlDoc.LoadHtml(html);
            }

            return htmlDoc;
        }

        /// <summary>
        /// ExecuteScriptAsync returns the script result encoded as JSON, so a string comes back
        /// quoted and escaped; deserializing it as a string unwraps it back to raw HTML. Any
        /// exception is written to the console and turned into an empty string.
        /// </summary>
        private async Task<string> VratHtmlStringAsync(CoreWebView2 webview, string script)
        {
            try
            {
                return JsonConvert.DeserializeObject<string>(await webview.ExecuteScriptAsync(script));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Descendants(tag) matches elements by name at any depth below the parent. A null parent
        /// gives an empty list, never null, so callers can iterate it directly.
        /// </summary>
        public List<HtmlNode> VratVsechnyElementyPodleTagu(HtmlNode parent, string tag)
        {
            if (parent != null)
            {
                var vsechny = parent.Descendants(tag);

                if (vsechny != null)
                {
                    return vsechny.ToList();
                }
            }

            return new List<HtmlNode>();
        }

        /// <summary>
        /// Returns null when the parent is null or no element with that tag exists.
        /// </summary>
        public HtmlNode VratPrvniElementPodleTagu(HtmlNode parent, string tag)
        {
            return VratVsechnyElementyPodleTagu(parent, tag).FirstOrDefault();
        }

        /// <summary>
        /// The attribute value must match exactly, using ordinary string equality. Elements that
        /// lack the attribute are skipped, not compared.
        /// </summary>
        public List<HtmlNode> VratVsechnyElementyPodleHodnotyAtributu(HtmlNode parent, string atribut, string hodnota)
        {
            if (parent != null)
            {
                var vsechny = parent.Descendants().Where(node => node.Attributes[atribut] != null && node.Attributes[atribut].Value == hodnota);

                if (vsechny != null)
                {
                    return vsechny.ToList();
                }
            }

            return new List<HtmlNode>();
        }

        public HtmlNode VratPrvniElementPodleHodnotyAtributu(HtmlNode parent, string atribut, string hodnota)
        {
            return VratVsechnyElementyPodleHodnotyAtributu(parent, atribut, hodnota).FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty string both when the attribute is missing and when its value is empty,
        /// so callers cannot tell these two cases apart.
        /// </summary>
        public string VratHodnotuAtributu(HtmlNode parent, string atribut)
        {
            if (parent != null)
            {
                var atr = parent.Attributes[atribut];

                if (atr != null)
                {
                    return atr.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike the other helpers, this has no null guard, so the parent must not be null.
        /// </summary>
        public string VratVnitrniText(HtmlNode parent)
        {
            return parent.InnerText;
        }

        /// <summary>
        /// Both strings are serialized as JSON string literals, which are also valid JavaScript
        /// literals, so quotes in them are escaped. For example, id "jmeno" and value a"b produce
        /// document.getElementById("jmeno").value = "a\"b";. Null inputs become "".
        /// </summary>
        public async Task VlozDoElementuStrankyHodnotu(string idElementu, string novaHodnota)
        {
            await webBrowser2.CoreWebView2.ExecuteScriptAsync("document.getElementById(" + JsonConvert.SerializeObject(idElementu ?? "") + ").value = " + JsonConvert.SerializeObject(novaHodnota ?? "") + ";");
        }

        /// <summary>
        /// The id is quoted the same way as when setting a value. Calling click() on the element
        /// runs its click handlers as a user click would.
        /// </summary>
        public async Task KlikniNaElementStranky(string idElementu)
        {
            await webBrowser2.CoreWebView2.ExecuteScriptAsync("document.getElementById(" + JsonConvert.SerializeObject(idElementu ?? "") + ").click();");
        }

        /// <summary>
        /// A null house falls back to the house currently selected in Databaze.
        /// </summary>
        public void NactiDetailDomuVKN(Dum dum)
        {
            if (dum == null)
            {
                dum = Databaze.VybranyDum;
            }
        }

        public void OdesliTextObceDoKN(string textObce)
        {
        }

        public void OdesliVybranouObecDoKN(string textObce)
        {
        }

        public void OdesliCastObceACPDoKN(string castObce, string typStavby, string cisloStavby)
        {
        }

        public void OdesliUliciACODoKN(string ulice, string cisloDomovni, string cisloOrientaci)
        {
        }

        public void OdesliVyberPrihlaseniPodleIdentityObcanaDoKN()
        {
        }

        public void OdesliVyberPrihlaseniPomociNIADoKN()
        {
        }

        public void NactiDetailJednotkyVKN(Jednotka jednotka, bool otevritVExternimProhlizeci)
        {
        }

        public void NactiLVVKN(Jednotka jednotka)
        {
        }

        public void NactiRizeniVKN(Rizeni rizeni, bool otevritVExternimProhlizeci)
        {
        }

        public void NactiParceluVKN(Dum dum)
        {
        }

        public bool ObsahujeStrankaNekteryZTextu(params string[] texty)
        {
            return false;
        }

        public void NactiDetailOsobyVIR(Osoba osoba, bool otevritVExternimProhlizeci)
        {

        }

        public override void Inicializace()
        {
        }

        public override void Refresh()
        {

        }

        /// <summary>
        /// Nastavení funkcí podle licence dané uživatelky
        /// </summary>
        public override void NastavFunkcePodleLicence()
        {

        }

        public override void NabidkaTisku(Button btnTisk)
        {
            
        }
    }
}

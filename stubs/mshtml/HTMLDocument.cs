// Stand-in for the browser's HTML document interface (namespace mshtml), which no registry here
// serves. It holds only the members the land-registry (KN) and insolvency-register (IR) checks
// call (ExterniKontroly/KN.cs and IR.cs), and reads a snapshot of the page's HTML through
// HtmlAgilityPack. The browser wrapper builds it with new HTMLDocument(html, url).
// Kept from the browser's document: tag lookup ignores case; innerText and outerText are the
// rendered text (entities decoded, whitespace collapsed, a line break at block elements, table
// rows and <br>, a tab between table cells) and null when empty; href is absolute, resolved
// against the page address; a missing or empty attribute reads as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
    public interface IHTMLElement
    {
        string outerHTML { get; }
        string innerHTML { get; }
        string outerText { get; }
        string innerText { get; }
        string title { get; }
        string id { get; }
        string className { get; }
    }

    public interface IHTMLAnchorElement
    {
        string href { get; }
    }

    /// <summary>A node of the page, for walking a table. Elements also implement IHTMLElement
    /// (and anchors IHTMLAnchorElement); text and comment nodes implement only this.</summary>
    public interface IHTMLDOMNode
    {
        /// <summary>Upper-case tag name ("TD"), or "#text", "#comment".</summary>
        string nodeName { get; }
        /// <summary>The child nodes in document order, each an IHTMLDOMNode.</summary>
        IEnumerable childNodes { get; }
    }

    /// <summary>Elements in document order, each an IHTMLElement.</summary>
    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public class HTMLDocument
    {
        private readonly HtmlDocument _dokument = new HtmlDocument();
        private readonly Uri _adresa;

        /// <param name="html">The page's HTML text.</param>
        /// <param name="url">The page's absolute address; relative links are resolved against it
        /// (or against the page's &lt;base href&gt;).</param>
        public HTMLDocument(string html, string url = null)
        {
            _dokument.LoadHtml(html ?? string.Empty);
            Uri.TryCreate(url ?? string.Empty, UriKind.Absolute, out _adresa);
            var zaklad = _dokument.DocumentNode.Descendants("base")
                .Select(b => b.GetAttributeValue("href", null)).FirstOrDefault(h => !string.IsNullOrWhiteSpace(h));
            if (zaklad != null && Uri.TryCreate(Uzel.Vyres(_adresa, HtmlEntity.DeEntitize(zaklad).Trim()), UriKind.Absolute, out var u))
                _adresa = u;
        }

        /// <summary>All elements with the tag name (any case, "*" for all), in document order.</summary>
        public IHTMLElementCollection getElementsByTagName(string v)
        {
            return new KolekcePrvku(_dokument.DocumentNode.Descendants()
                .Where(n => n.NodeType == HtmlNodeType.Element
                    && (v == "*" || string.Equals(n.Name, v, StringComparison.OrdinalIgnoreCase)))
                .Select(n => Uzel.Obal(n, _adresa)).ToList());
        }

        /// <summary>The &lt;html&gt; element (the whole parsed text if the page has none).</summary>
        public IHTMLElement documentElement =>
            (IHTMLElement)Uzel.Obal(_dokument.DocumentNode.ChildNodes.FirstOrDefault(
                n => n.NodeType == HtmlNodeType.Element && n.Name == "html") ?? _dokument.DocumentNode, _adresa);
    }

    internal sealed class KolekcePrvku : IHTMLElementCollection
    {
        private readonly List<Uzel> _prvky;
        internal KolekcePrvku(List<Uzel> prvky) { _prvky = prvky; }
        public IEnumerator GetEnumerator() => _prvky.GetEnumerator();
    }

    internal class Uzel : IHTMLDOMNode
    {
        protected readonly HtmlNode Html;
        protected readonly Uri Adresa;

        protected Uzel(HtmlNode html, Uri adresa)
        {
            Html = html;
            Adresa = adresa;
        }

        internal static Uzel Obal(HtmlNode n, Uri adresa) =>
            n.NodeType == HtmlNodeType.Text || n.NodeType == HtmlNodeType.Comment ? new Uzel(n, adresa)
            : n.Name == "a" ? new Odkaz(n, adresa) : new Prvek(n, adresa);

        internal static string Vyres(Uri zaklad, string odkaz) =>
            zaklad != null && Uri.TryCreate(zaklad, odkaz, out var u) ? u.AbsoluteUri : odkaz;

        public string nodeName => Html.NodeType == HtmlNodeType.Text ? "#text"
            : Html.NodeType == HtmlNodeType.Comment ? "#comment" : Html.Name.ToUpperInvariant();

        public IEnumerable childNodes => Html.ChildNodes.Select(n => Obal(n, Adresa)).ToList();
    }

    internal class Prvek : Uzel, IHTMLElement
    {
        internal Prvek(HtmlNode html, Uri adresa) : base(html, adresa) { }

        public string outerHTML => Html.OuterHtml;
        public string innerHTML => Html.InnerHtml;
        public string innerText => Sazba.Text(Html);
        public string outerText => Sazba.Text(Html);
        public string title => Atribut("title");
        public string id => Atribut("id");
        public string className => Atribut("class");

        protected string Atribut(string nazev)
        {
            var hodnota = Html.GetAttributeValue(nazev, null);
            return string.IsNullOrEmpty(hodnota) ? null : HtmlEntity.DeEntitize(hodnota);
        }
    }

    internal sealed class Odkaz : Prvek, IHTMLAnchorElement
    {
        internal Odkaz(HtmlNode html, Uri adresa) : base(html, adresa) { }

        public string href => Atribut("href")?.Trim() is string h ? Vyres(Adresa, h) : null;
    }

    /// <summary>Lays out an element's content as the browser's innerText does.</summary>
    internal sealed class Sazba
    {
        private static readonly HashSet<string> Bloky = new HashSet<string>
        {
            "address", "article", "aside", "blockquote", "caption", "center", "dd", "div", "dl", "dt",
            "fieldset", "figcaption", "figure", "footer", "form", "h1", "h2", "h3", "h4", "h5", "h6",
            "header", "hr", "li", "main", "nav", "ol", "option", "p", "pre", "section", "table",
            "tbody", "tfoot", "thead", "tr", "ul"
        };
        private static readonly HashSet<string> Skryte = new HashSet<string>
        {
            "head", "noscript", "script", "style", "template", "title"
        };

        private readonly StringBuilder _text = new StringBuilder();
        private bool _mezera;
        private bool _zlom;

        internal static string Text(HtmlNode prvek)
        {
            var sazba = new Sazba();
            sazba.Obsah(prvek, prvek.Name == "pre");
            return sazba._text.Length == 0 ? null : sazba._text.ToString();
        }

        private void Obsah(HtmlNode rodic, bool pre)
        {
            var prvniBunka = true;
            foreach (var n in rodic.ChildNodes)
            {
                if (n is HtmlTextNode t)
                    Pis(HtmlEntity.DeEntitize(t.Text), pre);
                if (n.NodeType != HtmlNodeType.Element || Skryte.Contains(n.Name))
                    continue;
                if (n.Name == "br")
                {
                    _text.Append("\r\n");
                    _mezera = _zlom = false;
                }
                else if (n.Name == "td" || n.Name == "th")
                {
                    // Cells of a row are separated by a tab, empty cells included.
                    _mezera = false;
                    if (!prvniBunka)
                    {
                        Vyprazdni();
                        _text.Append('\t');
                    }
                    prvniBunka = false;
                    Obsah(n, pre);
                    _mezera = false;
                }
                else
                {
                    var blok = Bloky.Contains(n.Name);
                    _zlom |= blok;
                    Obsah(n, pre || n.Name == "pre");
                    _zlom |= blok;
                }
            }
        }

        private void Pis(string text, bool pre)
        {
            if (pre)
            {
                Vyprazdni();
                _text.Append(text.Replace("\r\n", "\n").Replace("\n", "\r\n"));
                return;
            }
            foreach (var znak in text)
            {
                if (znak == ' ' || znak == '\t' || znak == '\r' || znak == '\n' || znak == '\f')
                    _mezera = true;
                else
                {
                    Vyprazdni();
                    _text.Append(znak);
                }
            }
        }

        // Writes the pending line break or space; none at the start, none after a break or tab.
        private void Vyprazdni()
        {
            var posledni = _text.Length == 0 ? '\n' : _text[_text.Length - 1];
            if (_zlom && posledni != '\n')
                _text.Append("\r\n");
            else if (_mezera && !_zlom && posledni != '\n' && posledni != '\t' && posledni != ' ')
                _text.Append(' ');
            _mezera = _zlom = false;
        }
    }
}

// Replacement for the DocX Word library (namespaces Xceed.Words.NET and Xceed.Document.NET), which no
// registry here serves. It holds only the members the program's Word exports (ExportATisk/Tisk*.cs)
// call, and is written on DocumentFormat.OpenXml, so that Save writes a real .docx file.
// Deliberately absent: public types named Color, Font, Border or Style, which would clash with
// types of the same names imported next to these namespaces in the callers' files.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    using Xceed.Document.NET;

    /// <summary>A .docx document built in memory; Save writes it to the path given to Create.</summary>
    public class DocX : Document, IDisposable
    {
        private DocX(string filename) : base(filename) { }

        /// <summary>Starts an empty document that Save will write to <paramref name="filename"/>.
        /// The document type is accepted for the callers' sake; only Document exists.</summary>
        public static DocX Create(string filename, DocumentTypes documentType = DocumentTypes.Document)
            => new DocX(filename ?? throw new ArgumentNullException(nameof(filename)));
    }
}

namespace Xceed.Document.NET
{
    public enum DocumentTypes { Document }

    /// <summary>Table style. Both values give single grid borders on all sides.</summary>
    public enum TableDesign { TableGrid, TableGrid2 }

    /// <summary>ColumnWidth: fixed widths from the grid; Contents: sized by content; Window: full text width.</summary>
    public enum AutoFit { ColumnWidth, Contents, Window }

    /// <summary>The document body: paragraphs, tables and images, written out by Save.</summary>
    public class Document : IDisposable
    {
        // A4 in twips with 2.5 cm margins; tables are spread over the text width.
        internal const int PageWidth = 11906, PageHeight = 16838, Margin = 1417, TextWidth = PageWidth - 2 * Margin;

        private readonly string path;
        private readonly MemoryStream stream = new MemoryStream();
        private readonly WordprocessingDocument package;
        // One wrapper per paragraph, so that formatting after Append works however the paragraph was reached.
        private readonly ConditionalWeakTable<W.Paragraph, Paragraph> wrappers = new ConditionalWeakTable<W.Paragraph, Paragraph>();
        private uint lastDrawingId;

        internal Document(string filename)
        {
            path = filename;
            package = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document);
            MainDocumentPart main = package.AddMainDocumentPart();
            main.Document = new W.Document(new W.Body());
            main.AddNewPart<StyleDefinitionsPart>().Styles = StyleSheet.Create();
        }

        internal MainDocumentPart Main => package.MainDocumentPart;
        private W.Body Body => Main.Document.Body;

        /// <summary>Writes the .docx to the path given to Create, overwriting it. May be called again.</summary>
        public void Save()
        {
            foreach (W.SectionProperties old in Body.Elements<W.SectionProperties>().ToList()) old.Remove();
            Body.Append(new W.SectionProperties(
                new W.PageSize { Width = PageWidth, Height = PageHeight },
                new W.PageMargin { Top = Margin, Right = Margin, Bottom = Margin, Left = Margin, Header = 708, Footer = 708, Gutter = 0 }));
            package.Save();
            // A clone is closed at once, which completes its zip; the package itself stays open for more edits.
            using (var copy = new MemoryStream())
            {
                using (package.Clone(copy)) { }
                File.WriteAllBytes(path, copy.ToArray());
            }
        }

        /// <summary>Appends an empty paragraph.</summary>
        public Paragraph InsertParagraph() => InsertParagraph(null);

        /// <summary>Appends a paragraph holding <paramref name="text"/> (null gives an empty paragraph).</summary>
        public Paragraph InsertParagraph(string text) => Wrap(AddToBody(new W.Paragraph())).Append(text);

        /// <summary>Appends a table of equal columns in which every cell holds one empty paragraph.</summary>
        /// <exception cref="ArgumentOutOfRangeException">rowCount or columnCount is less than 1.</exception>
        public Table InsertTable(int rowCount, int columnCount)
        {
            if (rowCount < 1) throw new ArgumentOutOfRangeException(nameof(rowCount), rowCount, "A table needs at least one row.");
            if (columnCount < 1) throw new ArgumentOutOfRangeException(nameof(columnCount), columnCount, "A table needs at least one column.");
            string width = (TextWidth / columnCount).ToString(CultureInfo.InvariantCulture);
            var table = new W.Table(
                new W.TableProperties(
                    new W.TableStyle { Val = nameof(TableDesign.TableGrid) },
                    new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto }),
                new W.TableGrid(Enumerable.Range(0, columnCount).Select(_ => new W.GridColumn { Width = width })));
            for (int r = 0; r < rowCount; r++)
                table.Append(new W.TableRow(Enumerable.Range(0, columnCount).Select(_ => new W.TableCell(
                    new W.TableCellProperties(new W.TableCellWidth { Width = width, Type = W.TableWidthUnitValues.Dxa }),
                    new W.Paragraph()))));
            return new Table(this, AddToBody(table));
        }

        /// <summary>Stores an image file in the document (png, jpg/jpeg, gif, bmp; other extensions as png).</summary>
        public Image AddImage(string filename)
        {
            byte[] data = File.ReadAllBytes(filename);
            PartTypeInfo type = Path.GetExtension(filename).ToLowerInvariant() switch
            {
                ".jpg" or ".jpeg" => ImagePartType.Jpeg,
                ".gif" => ImagePartType.Gif,
                ".bmp" => ImagePartType.Bmp,
                _ => ImagePartType.Png,
            };
            ImagePart part = Main.AddImagePart(type);
            using (var input = new MemoryStream(data)) part.FeedData(input);
            return new Image(this, Main.GetIdOfPart(part), Path.GetFileName(filename));
        }

        public void Dispose()
        {
            package.Dispose();
            stream.Dispose();
        }

        internal Paragraph Wrap(W.Paragraph element) => wrappers.GetValue(element, e => new Paragraph(this, e));

        internal uint NextDrawingId() => ++lastDrawingId;

        // Body content always stays before the section properties, which must come last.
        private T AddToBody<T>(T element) where T : OpenXmlElement
        {
            W.SectionProperties section = Body.GetFirstChild<W.SectionProperties>();
            if (section != null) section.InsertBeforeSelf(element);
            else Body.Append(element);
            return element;
        }
    }

    /// <summary>A paragraph. Bold, Color and FontSize apply to the text added by the last Append.</summary>
    public class Paragraph
    {
        private readonly Document document;
        private readonly W.Paragraph element;
        private W.Run lastRun;

        internal Paragraph(Document document, W.Paragraph element)
        {
            this.document = document;
            this.element = element;
        }

        /// <summary>Adds text: "\t" becomes a tab, "\n", "\r\n" and "\r" a line break; null adds nothing.</summary>
        public Paragraph Append(string text)
        {
            lastRun = TextRun(text);
            if (lastRun != null) element.Append(lastRun);
            return this;
        }

        public Paragraph Bold(bool isBold = true) => Format(p => p.Bold = isBold ? new W.Bold() : null);

        public Paragraph Color(System.Drawing.Color c) => Format(p => p.Color = new W.Color { Val = $"{c.R:X2}{c.G:X2}{c.B:X2}" });

        /// <summary>Font size in points.</summary>
        public Paragraph FontSize(double fontSize)
        {
            if (!(fontSize > 0)) throw new ArgumentOutOfRangeException(nameof(fontSize), fontSize, "The font size must be positive.");
            string halfPoints = ((int)Math.Round(fontSize * 2)).ToString(CultureInfo.InvariantCulture);
            return Format(p =>
            {
                p.FontSize = new W.FontSize { Val = halfPoints };
                p.FontSizeComplexScript = new W.FontSizeComplexScript { Val = halfPoints };
            });
        }

        /// <summary>Space before the paragraph in points.</summary>
        public Paragraph SpacingBefore(double spacing) => Spacing(s => s.Before = Twips(spacing));

        /// <summary>Space after the paragraph in points.</summary>
        public Paragraph SpacingAfter(double spacing) => Spacing(s => s.After = Twips(spacing));

        /// <summary>Inserts a paragraph holding only a page break right after this one.</summary>
        public void InsertPageBreakAfterSelf()
            => element.InsertAfterSelf(new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page })));

        /// <summary>Adds the picture inline at the end of the paragraph.</summary>
        public Paragraph AppendPicture(Picture picture)
        {
            if (picture == null) throw new ArgumentNullException(nameof(picture));
            if (picture.Document != document) throw new ArgumentException("The picture belongs to another document.", nameof(picture));
            lastRun = new W.Run(picture.CreateDrawing(document.NextDrawingId()));
            element.Append(lastRun);
            return this;
        }

        private Paragraph Format(Action<W.RunProperties> apply)
        {
            if (lastRun != null) apply(lastRun.RunProperties ??= new W.RunProperties());
            return this;
        }

        private Paragraph Spacing(Action<W.SpacingBetweenLines> apply)
        {
            W.ParagraphProperties properties = element.ParagraphProperties ??= new W.ParagraphProperties();
            apply(properties.SpacingBetweenLines ??= new W.SpacingBetweenLines());
            return this;
        }

        private static string Twips(double points) => Math.Max(0, (int)Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);

        // One run of text, tabs and breaks; characters not allowed in XML are dropped. Null when nothing is left.
        private static W.Run TextRun(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            var run = new W.Run();
            var pending = new StringBuilder();
            void Flush()
            {
                if (pending.Length == 0) return;
                run.Append(new W.Text(pending.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                pending.Clear();
            }
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\t') { Flush(); run.Append(new W.TabChar()); }
                else if (c == '\r' || c == '\n')
                {
                    Flush();
                    run.Append(new W.Break());
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                }
                else if (XmlConvert.IsXmlChar(c)) pending.Append(c);
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], c)) pending.Append(c).Append(text[++i]);
            }
            Flush();
            return run.HasChildren ? run : null;
        }
    }

    /// <summary>A table; rows, cells and paragraphs are read afresh from the XML on each access.</summary>
    public class Table
    {
        private readonly Document document;
        private readonly W.Table element;
        private TableDesign design = TableDesign.TableGrid;
        private AutoFit autoFit = AutoFit.ColumnWidth;

        internal Table(Document document, W.Table element)
        {
            this.document = document;
            this.element = element;
        }

        public List<Row> Rows => element.Elements<W.TableRow>().Select(r => new Row(document, r)).ToList();

        public TableDesign Design
        {
            get => design;
            set
            {
                design = value;
                element.GetFirstChild<W.TableProperties>().TableStyle = new W.TableStyle { Val = value.ToString() };
            }
        }

        /// <summary>Window: table 100 % wide, cells auto; Contents: table and cells auto;
        /// ColumnWidth: cells as wide as their grid columns.</summary>
        public AutoFit AutoFit
        {
            get => autoFit;
            set
            {
                autoFit = value;
                W.TableProperties properties = element.GetFirstChild<W.TableProperties>();
                properties.TableWidth = value == AutoFit.Window
                    ? new W.TableWidth { Width = "5000", Type = W.TableWidthUnitValues.Pct }
                    : new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto };
                properties.TableLayout = null;
                List<int> grid = element.GetFirstChild<W.TableGrid>().Elements<W.GridColumn>()
                    .Select(g => int.Parse(g.Width, CultureInfo.InvariantCulture)).ToList();
                foreach (W.TableRow row in element.Elements<W.TableRow>())
                {
                    int column = 0;
                    foreach (W.TableCell cell in row.Elements<W.TableCell>())
                    {
                        int span = Row.SpanOf(cell);
                        string width = grid.Skip(column).Take(span).Sum().ToString(CultureInfo.InvariantCulture);
                        column += span;
                        (cell.TableCellProperties ??= new W.TableCellProperties()).TableCellWidth = value == AutoFit.ColumnWidth
                            ? new W.TableCellWidth { Width = width, Type = W.TableWidthUnitValues.Dxa }
                            : new W.TableCellWidth { Width = "0", Type = W.TableWidthUnitValues.Auto };
                    }
                }
            }
        }
    }

    public class Row
    {
        private readonly Document document;
        private readonly W.TableRow element;

        internal Row(Document document, W.TableRow element)
        {
            this.document = document;
            this.element = element;
        }

        public List<Cell> Cells => element.Elements<W.TableCell>().Select(c => new Cell(document, c)).ToList();

        /// <summary>Merges cells startIndex..endIndex into the first of them: spans and widths are added up,
        /// non-empty paragraphs of the other cells move into it, and the other cells are removed.</summary>
        public void MergeCells(int startIndex, int endIndex)
        {
            List<W.TableCell> cells = element.Elements<W.TableCell>().ToList();
            if (startIndex < 0 || startIndex >= cells.Count) throw new ArgumentOutOfRangeException(nameof(startIndex));
            if (endIndex < startIndex || endIndex >= cells.Count) throw new ArgumentOutOfRangeException(nameof(endIndex));
            W.TableCell first = cells[startIndex];
            int span = SpanOf(first);
            int? width = DxaWidth(first);
            foreach (W.TableCell cell in cells.Skip(startIndex + 1).Take(endIndex - startIndex))
            {
                span += SpanOf(cell);
                width += DxaWidth(cell);
                foreach (W.Paragraph p in cell.Elements<W.Paragraph>().Where(p => p.Elements().Any(e => !(e is W.ParagraphProperties))).ToList())
                {
                    p.Remove();
                    first.Append(p);
                }
                cell.Remove();
            }
            W.TableCellProperties properties = first.TableCellProperties ??= new W.TableCellProperties();
            if (width.HasValue) properties.TableCellWidth = new W.TableCellWidth { Width = width.Value.ToString(CultureInfo.InvariantCulture), Type = W.TableWidthUnitValues.Dxa };
            properties.GridSpan = span > 1 ? new W.GridSpan { Val = span } : null;
        }

        internal static int SpanOf(W.TableCell cell) => cell.TableCellProperties?.GridSpan?.Val?.Value ?? 1;

        // The cell width in twips, or null when it is not given in twips (auto after AutoFit Contents or Window).
        private static int? DxaWidth(W.TableCell cell)
        {
            W.TableCellWidth width = cell.TableCellProperties?.TableCellWidth;
            return width?.Type?.Value == W.TableWidthUnitValues.Dxa && int.TryParse(width.Width, NumberStyles.Integer, CultureInfo.InvariantCulture, out int twips)
                ? twips : (int?)null;
        }
    }

    public class Cell
    {
        private readonly Document document;
        private readonly W.TableCell element;

        internal Cell(Document document, W.TableCell element)
        {
            this.document = document;
            this.element = element;
        }

        public ReadOnlyCollection<Paragraph> Paragraphs => element.Elements<W.Paragraph>().Select(document.Wrap).ToList().AsReadOnly();
    }

    /// <summary>An image stored in the document, from which pictures of a chosen size are made.</summary>
    public class Image
    {
        // Size unit of CreatePicture: one pixel at 96 dpi.
        private const long EmuPerPixel = 9525;
        private readonly Document document;
        private readonly string relationshipId, fileName;

        internal Image(Document document, string relationshipId, string fileName)
        {
            this.document = document;
            this.relationshipId = relationshipId;
            this.fileName = fileName;
        }

        /// <summary>A picture of this image, <paramref name="height"/> by <paramref name="width"/> pixels.</summary>
        public Picture CreatePicture(float height, float width)
        {
            if (!(height > 0)) throw new ArgumentOutOfRangeException(nameof(height), height, "The height must be positive.");
            if (!(width > 0)) throw new ArgumentOutOfRangeException(nameof(width), width, "The width must be positive.");
            return new Picture(document, relationshipId, fileName, (long)Math.Round(width * EmuPerPixel), (long)Math.Round(height * EmuPerPixel));
        }
    }

    /// <summary>A sized image, ready for Paragraph.AppendPicture.</summary>
    public class Picture
    {
        private readonly string relationshipId, fileName;
        private readonly long cx, cy;

        internal Picture(Document document, string relationshipId, string fileName, long cx, long cy)
        {
            Document = document;
            this.relationshipId = relationshipId;
            this.fileName = fileName;
            this.cx = cx;
            this.cy = cy;
        }

        internal Document Document { get; }

        // An inline DrawingML picture (wp:inline with pic:pic) that shows the image part, stretched to cx by cy EMU.
        internal W.Drawing CreateDrawing(uint id) => new W.Drawing(new DW.Inline(
            new DW.Extent { Cx = cx, Cy = cy },
            new DW.EffectExtent { LeftEdge = 0, TopEdge = 0, RightEdge = 0, BottomEdge = 0 },
            new DW.DocProperties { Id = id, Name = "Picture " + id },
            new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
            new A.Graphic(new A.GraphicData(new PIC.Picture(
                new PIC.NonVisualPictureProperties(
                    new PIC.NonVisualDrawingProperties { Id = 0U, Name = fileName },
                    new PIC.NonVisualPictureDrawingProperties()),
                new PIC.BlipFill(new A.Blip { Embed = relationshipId }, new A.Stretch(new A.FillRectangle())),
                new PIC.ShapeProperties(
                    new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
            { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
        { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
    }

    // The styles part: Calibri 11 defaults, Normal, Normal Table and the two grid table styles.
    internal static class StyleSheet
    {
        internal static W.Styles Create() => new W.Styles(
            new W.DocDefaults(
                new W.RunPropertiesDefault(new W.RunPropertiesBaseStyle(
                    new W.RunFonts { Ascii = "Calibri", HighAnsi = "Calibri", EastAsia = "Calibri", ComplexScript = "Calibri" },
                    new W.FontSize { Val = "22" },
                    new W.FontSizeComplexScript { Val = "22" },
                    new W.Languages { Val = "cs-CZ" })),
                new W.ParagraphPropertiesDefault(new W.ParagraphPropertiesBaseStyle(
                    new W.SpacingBetweenLines { After = "160", Line = "259", LineRule = W.LineSpacingRuleValues.Auto }))),
            new W.Style(new W.StyleName { Val = "Normal" }, new W.PrimaryStyle())
            { Type = W.StyleValues.Paragraph, StyleId = "Normal", Default = true },
            new W.Style(
                new W.StyleName { Val = "Normal Table" }, new W.UIPriority { Val = 99 }, new W.SemiHidden(), new W.UnhideWhenUsed(),
                new W.StyleTableProperties(
                    new W.TableIndentation { Width = 0, Type = W.TableWidthUnitValues.Dxa },
                    new W.TableCellMarginDefault(
                        new W.TopMargin { Width = "0", Type = W.TableWidthUnitValues.Dxa },
                        new W.TableCellLeftMargin { Width = 108, Type = W.TableWidthValues.Dxa },
                        new W.BottomMargin { Width = "0", Type = W.TableWidthUnitValues.Dxa },
                        new W.TableCellRightMargin { Width = 108, Type = W.TableWidthValues.Dxa })))
            { Type = W.StyleValues.Table, StyleId = "TableNormal", Default = true },
            GridStyle(nameof(TableDesign.TableGrid), "Table Grid"),
            GridStyle(nameof(TableDesign.TableGrid2), "Table Grid 2"));

        private static W.Style GridStyle(string id, string name) => new W.Style(
            new W.StyleName { Val = name }, new W.BasedOn { Val = "TableNormal" }, new W.UIPriority { Val = 39 },
            new W.StyleParagraphProperties(new W.SpacingBetweenLines { After = "0", Line = "240", LineRule = W.LineSpacingRuleValues.Auto }),
            new W.StyleTableProperties(new W.TableBorders(
                SingleLine<W.TopBorder>(), SingleLine<W.LeftBorder>(), SingleLine<W.BottomBorder>(),
                SingleLine<W.RightBorder>(), SingleLine<W.InsideHorizontalBorder>(), SingleLine<W.InsideVerticalBorder>())))
        { Type = W.StyleValues.Table, StyleId = id };

        private static T SingleLine<T>() where T : W.BorderType, new()
            => new T { Val = W.BorderValues.Single, Size = 4U, Space = 0U, Color = "auto" };
    }
}

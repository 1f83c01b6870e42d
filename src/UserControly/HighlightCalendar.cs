/*
 * Extends the WPF Calendar with two dependency properties: a list of dates to highlight and a
 * default highlight brush. Each HighlightedDate carries its own title, description and brush. The
 * class only stores these values and does not read them itself.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SVJManazer.UserControly
{
    public class HighlightCalendar : Calendar
    {
        /// <summary>
        /// Registered without metadata, so the list is null until something assigns it.
        /// </summary>
        public static readonly DependencyProperty HighlightedDatesProperty = DependencyProperty.Register("HighlightedDates", typeof(IList<HighlightedDate>), typeof(HighlightCalendar));

        public IList<HighlightedDate> HighlightedDates
        {
            get { return (IList<HighlightedDate>)GetValue(HighlightedDatesProperty); }
            set { SetValue(HighlightedDatesProperty, value); }
        }

        /// <summary>
        /// Defaults to the shared orange brush when no HighlightBrush is set.
        /// </summary>
        public static readonly DependencyProperty HighlightBrushProperty = DependencyProperty.Register("HighlightBrush", typeof(Brush), typeof(HighlightCalendar), new PropertyMetadata(Brushes.Orange));

        public Brush HighlightBrush
        {
            get { return (Brush)GetValue(HighlightBrushProperty); }
            set { SetValue(HighlightBrushProperty, value); }
        }

    }

    /// <summary>
    /// One highlighted day. Barva is its own brush, and Nadpis and Description are its title and
    /// detail text.
    /// </summary>
    public class HighlightedDate
    {
        public HighlightedDate(System.DateTime date, string nadpis, string description, Brush barva)
        {
            Date = date;
            Nadpis = nadpis;
            Description = description;
            Barva = barva;
        }
        public System.DateTime Date { get; set; }
        public string Nadpis { get; set; }
        public string Description { get; set; }
        public Brush Barva { get; set; }
    }
}

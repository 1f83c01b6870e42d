// Stand-in for the scheduler control that no registry here serves: only the members the calendar
// module (Moduly/Kalendar) calls, built from plain WPF. This file holds the entry and the view mode.
using System;
using System.Windows.Media;

namespace WpfScheduler
{
    /// <summary>The view of the scheduler: one day, one week (Monday to Sunday) or one month.</summary>
    public enum Mode
    {
        DAY,
        WEEK,
        MONTH
    }

    /// <summary>
    /// One calendar entry. It is shown on every day from Start.Date to End.Date; an End before
    /// Start is not an error, the entry then shows on its start day only.
    /// </summary>
    public class Event
    {
        public string Subject { get; set; }
        public Brush Color { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }

        /// <summary>The type of the object the entry was made from, so a double-click can open it.</summary>
        public Type TypeOfEvent { get; set; }

        /// <summary>The Id of the object the entry was made from.</summary>
        public Guid IdOfOriginalObject { get; set; }

        internal bool OccursOn(DateTime day)
        {
            DateTime first = Start.Date;
            DateTime last = End.Date < first ? first : End.Date;
            return day >= first && day <= last;
        }
    }
}

// Stand-in for the scheduler control that no registry here serves: only the members the calendar
// module (Moduly/Kalendar) calls, built from plain WPF. The control lays the entries out by day for
// the current mode; a double-click on an entry raises OnEventDoubleClick, a double-click on a day
// (cell, column or its header) selects that day and raises OnDateClick.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace WpfScheduler
{
    /// <summary>The day view. CurrentDay is the selected date; setting it moves the selection.</summary>
    public class DayScheduler
    {
        private readonly Scheduler _owner;

        internal DayScheduler(Scheduler owner) => _owner = owner;

        public DateTime CurrentDay
        {
            get => _owner.SelectedDate;
            set => _owner.SelectedDate = value;
        }
    }

    /// <summary>The week view. FirstDay is the Monday of the week of the selected date.</summary>
    public class WeekScheduler
    {
        private readonly Scheduler _owner;

        internal WeekScheduler(Scheduler owner) => _owner = owner;

        public DateTime FirstDay => Scheduler.Monday(_owner.SelectedDate);
    }

    /// <summary>
    /// The month view. CurrentMonth is the first day of the month of the selected date; setting it
    /// moves the selection to the given date.
    /// </summary>
    public class MonthScheduler
    {
        private readonly Scheduler _owner;

        internal MonthScheduler(Scheduler owner) => _owner = owner;

        public DateTime CurrentMonth
        {
            get => new DateTime(_owner.SelectedDate.Year, _owner.SelectedDate.Month, 1);
            set => _owner.SelectedDate = value;
        }
    }

    /// <summary>
    /// The calendar control. Every change of Mode, SelectedDate or Events redraws it; the redraw is
    /// posted to the dispatcher once, so adding many entries in a row builds the view only once.
    /// </summary>
    public class Scheduler : UserControl
    {
        private static readonly Brush SelectedDayBrush = new SolidColorBrush(Color.FromRgb(0xE8, 0xF0, 0xFF));
        private DateTime _selectedDate = DateTime.Today;
        private Mode _mode = Mode.WEEK;
        private bool _redrawPending;

        public Scheduler()
        {
            DayScheduler = new DayScheduler(this);
            WeekScheduler = new WeekScheduler(this);
            MonthScheduler = new MonthScheduler(this);
            Events.CollectionChanged += (s, e) => InvalidateView();
            InvalidateView();
        }

        /// <summary>Raised on a double-click on an entry.</summary>
        public event EventHandler<Event> OnEventDoubleClick;

        /// <summary>Raised on a double-click on a day, after the day has been selected.</summary>
        public event EventHandler<DateTime> OnDateClick;

        public ObservableCollection<Event> Events { get; } = new ObservableCollection<Event>();

        public DayScheduler DayScheduler { get; }

        public WeekScheduler WeekScheduler { get; }

        public MonthScheduler MonthScheduler { get; }

        /// <summary>The selected day (time of day dropped); it decides the day, week or month shown.</summary>
        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value.Date;
                InvalidateView();
            }
        }

        public Mode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                InvalidateView();
            }
        }

        public void AddEvent(Event e) => Events.Add(e);

        /// <summary>Moves the selection back by one day, week or month, according to Mode.</summary>
        public void PrevPage() => Step(-1);

        /// <summary>Moves the selection forward by one day, week or month, according to Mode.</summary>
        public void NextPage() => Step(1);

        internal static DateTime Monday(DateTime day) => day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));

        private void Step(int direction)
        {
            if (Mode == Mode.DAY)
                SelectedDate = SelectedDate.AddDays(direction);
            else if (Mode == Mode.WEEK)
                SelectedDate = SelectedDate.AddDays(7 * direction);
            else
                SelectedDate = SelectedDate.AddMonths(direction);
        }

        private void InvalidateView()
        {
            if (_redrawPending)
                return;
            _redrawPending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(Redraw));
        }

        private void Redraw()
        {
            _redrawPending = false;
            CultureInfo culture = CultureInfo.CurrentCulture;

            if (Mode == Mode.DAY)
            {
                Content = DayPanel(SelectedDate, SelectedDate.ToString("D", culture), false);
            }
            else if (Mode == Mode.WEEK)
            {
                var week = new UniformGrid { Rows = 1, Columns = 7 };
                for (int i = 0; i < 7; i++)
                {
                    DateTime day = WeekScheduler.FirstDay.AddDays(i);
                    week.Children.Add(DayPanel(day, $"{day.ToString("ddd", culture)} {day.ToShortDateString()}", false));
                }
                Content = week;
            }
            else
            {
                var names = new UniformGrid { Rows = 1, Columns = 7 };
                for (int i = 0; i < 7; i++)
                    names.Children.Add(new TextBlock
                    {
                        Text = culture.DateTimeFormat.AbbreviatedDayNames[(i + 1) % 7],
                        HorizontalAlignment = HorizontalAlignment.Center,
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0, 2, 0, 2)
                    });
                DockPanel.SetDock(names, Dock.Top);

                DateTime month = MonthScheduler.CurrentMonth;
                DateTime first = Monday(month);
                var days = new UniformGrid { Rows = 6, Columns = 7 };
                for (int i = 0; i < 42; i++)
                {
                    DateTime day = first.AddDays(i);
                    days.Children.Add(DayPanel(day, day.Day.ToString(culture), day.Month != month.Month));
                }
                Content = new DockPanel { Children = { names, days } };
            }
        }

        /// <summary>One day: a header and its entries, all-day ones first, then by start time.</summary>
        private FrameworkElement DayPanel(DateTime day, string header, bool otherMonth)
        {
            var list = new StackPanel();
            foreach (Event ev in Events.Where(x => x != null && x.OccursOn(day)).OrderBy(x => !x.AllDay).ThenBy(x => x.Start))
                list.Children.Add(EventItem(ev));

            var title = new TextBlock
            {
                Text = header,
                Margin = new Thickness(3, 1, 3, 1),
                FontWeight = day == DateTime.Today ? FontWeights.Bold : FontWeights.Normal,
                Foreground = otherMonth ? Brushes.Gray : Brushes.Black
            };
            DockPanel.SetDock(title, Dock.Top);

            // Not focusable: a focusable ScrollViewer would swallow the clicks meant for the day.
            var scroll = new ScrollViewer { Content = list, Focusable = false, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            var cell = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(0.5),
                Background = Mode != Mode.DAY && day == SelectedDate ? SelectedDayBrush : Brushes.White,
                Child = new DockPanel { Children = { title, scroll } }
            };
            cell.MouseLeftButtonDown += (s, e) =>
            {
                if (e.ClickCount != 2)
                    return;
                e.Handled = true;
                SelectedDate = day;
                OnDateClick?.Invoke(this, day);
            };
            return cell;
        }

        /// <summary>One entry: its colour, the start time unless all-day, and the subject.</summary>
        private FrameworkElement EventItem(Event ev)
        {
            string subject = ev.Subject ?? "";
            string text = ev.AllDay ? subject : $"{ev.Start:t} {subject}";
            bool month = Mode == Mode.MONTH;
            var item = new Border
            {
                Background = ev.Color ?? Brushes.LightGray,
                CornerRadius = new CornerRadius(2),
                Margin = new Thickness(2, 1, 2, 1),
                Padding = new Thickness(3, 1, 3, 1),
                ToolTip = subject,
                Child = new TextBlock
                {
                    // The month cells are small: one line per entry, the rest in the tooltip.
                    Text = month ? text.Replace(Environment.NewLine, " ") : text,
                    TextWrapping = month ? TextWrapping.NoWrap : TextWrapping.Wrap,
                    TextTrimming = TextTrimming.CharacterEllipsis
                }
            };
            // Every click is handled here, so the first click of a double-click never reaches the day.
            item.MouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                if (e.ClickCount == 2)
                    OnEventDoubleClick?.Invoke(this, ev);
            };
            return item;
        }
    }
}

// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no registry here serves.
// It holds only the members the program calls, built from plain WPF controls:
// IntegerUpDown, DateTimePicker, ColorPicker, MessageBox and the namespace Primitives.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A value editor: a text box that shows Value, with ValueChanged raised on every change of
    /// Value, whether typed by the user or set by code.
    /// </summary>
    public abstract class UpDownBase<T> : ContentControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        internal readonly TextBox TextBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
        private bool _zapisujeText;

        protected UpDownBase()
        {
            TextBox.TextChanged += (s, e) =>
            {
                if (!_zapisujeText && TryParse(TextBox.Text, out T hodnota))
                {
                    _zapisujeText = true;
                    Value = hodnota;
                    _zapisujeText = false;
                }
            };
            TextBox.LostFocus += (s, e) => ZobrazHodnotu();
        }

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>False leaves Value as it is; empty text is a valid null.</summary>
        internal abstract bool TryParse(string text, out T hodnota);

        internal abstract string Format(T hodnota);

        internal virtual T Uprav(T hodnota) => hodnota;

        internal void ZobrazHodnotu()
        {
            if (_zapisujeText)
            {
                return;
            }
            _zapisujeText = true;
            TextBox.Text = Format(Value);
            _zapisujeText = false;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (UpDownBase<T>)d;
            T upraveno = control.Uprav((T)e.NewValue);
            if (!Equals(upraveno, e.NewValue))
            {
                control.Value = upraveno;
                return;
            }
            control.ZobrazHodnotu();
            control.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    /// <summary>Whole numbers with up and down buttons; empty text is null.</summary>
    public class IntegerUpDown : UpDownBase<int?>
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(int?), typeof(IntegerUpDown), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(
            "DefaultValue", typeof(int?), typeof(IntegerUpDown), new PropertyMetadata(null));

        public IntegerUpDown()
        {
            var nahoru = new RepeatButton { Content = "▲", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            var dolu = new RepeatButton { Content = "▼", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            nahoru.Click += (s, e) => Posun(1);
            dolu.Click += (s, e) => Posun(-1);
            var tlacitka = new UniformGrid { Rows = 2 };
            tlacitka.Children.Add(nahoru);
            tlacitka.Children.Add(dolu);
            DockPanel.SetDock(tlacitka, Dock.Right);
            var panel = new DockPanel();
            panel.Children.Add(tlacitka);
            panel.Children.Add(TextBox);
            Content = panel;
        }

        /// <summary>
        /// This stub has Minimum but no Maximum, while the toolkit's IntegerUpDown has both.
        /// </summary>
        public int? Minimum
        {
            get { return (int?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>The value the buttons start from when the box is empty.</summary>
        public int? DefaultValue
        {
            get { return (int?)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// The step is always 1 in this stub; the toolkit's IntegerUpDown steps by its Increment
        /// property, which defaults to 1.
        /// </summary>
        private void Posun(int krok)
        {
            Value = (Value ?? DefaultValue ?? 0) + krok;
        }

        internal override bool TryParse(string text, out int? hodnota)
        {
            hodnota = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out int cislo))
            {
                hodnota = cislo;
                return true;
            }
            return false;
        }

        internal override string Format(int? hodnota) => hodnota?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;

        internal override int? Uprav(int? hodnota) => hodnota < Minimum ? Minimum : hodnota;
    }

    /// <summary>Date and time: a calendar for the day and a box for the time (H:mm).</summary>
    public class DateTimePicker : UpDownBase<DateTime?>
    {
        private readonly DatePicker _datum = new DatePicker();
        private bool _nastavujeDatum;

        public DateTimePicker()
        {
            TextBox.Width = 50;
            DockPanel.SetDock(TextBox, Dock.Right);
            var panel = new DockPanel();
            panel.Children.Add(TextBox);
            panel.Children.Add(_datum);
            Content = panel;
            _datum.SelectedDateChanged += (s, e) =>
            {
                if (_nastavujeDatum)
                {
                    return;
                }
                Value = _datum.SelectedDate?.Date + (Value.HasValue && Value != DateTime.MinValue ? Value.Value.TimeOfDay : TimeSpan.Zero);
            };
        }

        internal override bool TryParse(string text, out DateTime? hodnota)
        {
            hodnota = Value;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (TimeSpan.TryParse(text.Trim(), CultureInfo.CurrentCulture, out TimeSpan cas) && cas >= TimeSpan.Zero && cas < TimeSpan.FromDays(1))
            {
                hodnota = (_datum.SelectedDate ?? DateTime.Today).Date + cas;
                return true;
            }
            return false;
        }

        internal override string Format(DateTime? hodnota)
        {
            _nastavujeDatum = true;
            bool prazdne = hodnota == null || hodnota == DateTime.MinValue;
            _datum.SelectedDate = prazdne ? (DateTime?)null : hodnota.Value.Date;
            _nastavujeDatum = false;
            // Only the time is typed here, as H:mm, with the day taken from the calendar. The
            // toolkit's DateTimePicker edits the whole value in one text box whose pattern its
            // Format property sets.
            return prazdne ? string.Empty : hodnota.Value.ToString("H:mm", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A palette of colour swatches; SelectedColor is null until one is picked.</summary>
    public class ColorPicker : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).ZobrazVyber()));

        /// <summary>
        /// The colours are fixed in this stub. The toolkit's ColorPicker takes its colours from
        /// settable collections such as AvailableColors and StandardColors.
        /// </summary>
        private static readonly Color[] Paleta =
        {
            Colors.White, Colors.LightGray, Colors.Gray, Colors.Black, Colors.LightPink, Colors.Red, Colors.DarkRed, Colors.Orange,
            Colors.LightYellow, Colors.Yellow, Colors.Gold, Colors.Brown, Colors.LightGreen, Colors.Green, Colors.DarkGreen, Colors.Olive,
            Colors.LightCyan, Colors.Cyan, Colors.LightBlue, Colors.Blue, Colors.DarkBlue, Colors.Lavender, Colors.Violet, Colors.Purple,
        };

        private readonly Border _vybrana = new Border { Height = 16, Margin = new Thickness(2), BorderBrush = Brushes.Black, BorderThickness = new Thickness(1) };

        public ColorPicker()
        {
            var vzorky = new UniformGrid { Columns = 8 };
            foreach (Color barva in Paleta)
            {
                var vzorek = new Button { Width = 18, Height = 18, Margin = new Thickness(1), Background = new SolidColorBrush(barva), ToolTip = barva.ToString() };
                vzorek.Click += (s, e) => SelectedColor = barva;
                vzorky.Children.Add(vzorek);
            }
            var panel = new StackPanel();
            panel.Children.Add(_vybrana);
            panel.Children.Add(vzorky);
            Content = panel;
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void ZobrazVyber()
        {
            _vybrana.Background = SelectedColor.HasValue ? new SolidColorBrush(SelectedColor.Value) : null;
        }
    }

    /// <summary>
    /// A question box whose Yes and No captions come from the Style passed to Show. Show opens a
    /// modal window and returns Yes or No; closing the window counts as No.
    /// </summary>
    public class MessageBox : Control
    {
        public static readonly DependencyProperty YesButtonContentProperty = DependencyProperty.Register(
            "YesButtonContent", typeof(object), typeof(MessageBox), new PropertyMetadata("Ano"));

        public static readonly DependencyProperty NoButtonContentProperty = DependencyProperty.Register(
            "NoButtonContent", typeof(object), typeof(MessageBox), new PropertyMetadata("Ne"));

        /// <summary>
        /// This stub always shows Yes and No and ignores the button argument. The toolkit's
        /// MessageBox shows the buttons that argument names, such as OK or OK and Cancel.
        /// </summary>
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Style messageBoxStyle)
        {
            var nastaveni = new MessageBox { Style = messageBoxStyle };
            MessageBoxResult vysledek = MessageBoxResult.No;
            var okno = new Window
            {
                Title = caption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.MainWindow != null && Application.Current.MainWindow.IsVisible ? Application.Current.MainWindow : null,
            };
            var ano = new Button { Content = nastaveni.GetValue(YesButtonContentProperty), Margin = new Thickness(5), Padding = new Thickness(5, 2, 5, 2), IsDefault = defaultResult == MessageBoxResult.Yes };
            var ne = new Button { Content = nastaveni.GetValue(NoButtonContentProperty), Margin = new Thickness(5), Padding = new Thickness(5, 2, 5, 2), IsDefault = defaultResult == MessageBoxResult.No };
            ano.Click += (s, e) => { vysledek = MessageBoxResult.Yes; okno.Close(); };
            ne.Click += (s, e) => { vysledek = MessageBoxResult.No; okno.Close(); };
            var tlacitka = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            tlacitka.Children.Add(ano);
            tlacitka.Children.Add(ne);
            var text = new TextBlock { Text = messageText, TextWrapping = TextWrapping.Wrap, MaxWidth = 600, Margin = new Thickness(10) };
            var panel = new DockPanel();
            DockPanel.SetDock(tlacitka, Dock.Bottom);
            panel.Children.Add(tlacitka);
            // Only Question gets a glyph in this stub; the toolkit's MessageBox also shows an
            // image for the other MessageBoxImage values.
            if (icon == MessageBoxImage.Question)
            {
                var ikona = new TextBlock { Text = "?", FontSize = 28, FontWeight = FontWeights.Bold, Foreground = Brushes.SteelBlue, Margin = new Thickness(10) };
                DockPanel.SetDock(ikona, Dock.Left);
                panel.Children.Add(ikona);
            }
            panel.Children.Add(text);
            okno.Content = panel;
            okno.ShowDialog();
            return vysledek;
        }
    }
}

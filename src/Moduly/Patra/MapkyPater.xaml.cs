/*
 * Shows a floor plan image for the selected floor of the current house and lays clickable unit
 * areas over it on a Canvas. Floor toggle buttons are built from Databaze.VybranyDum.Patra, and
 * clicking one sets _vybranePatro, loads that floor's image and draws its areas. Each unit keeps
 * its areas in TlacitkaVMapce as strings "left;top;width;height;floorId", and these are parsed
 * into transparent buttons. In edit mode, dragging on the canvas draws a rectangle, a picker
 * dialog assigns it to a unit, and the new area string is stored and saved. Context menu items
 * then move, resize or delete an area, each saving and redrawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using SVJManazer.ExportATisk;
using SVJManazer.Data;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.UserControly;
using System.Windows.Shapes;

namespace SVJManazer.Moduly.Patra
{
	public partial class MapkyPater : ObecnyUserControl
	{
		/// <summary>
		/// Relative folder that picked floor images are copied into; ZobrazObrazekPatra resolves
		/// stored paths against the executable's directory.
		/// </summary>
		public const string SlozkaPatra = "zdroje/patra";
		
		

		/// <summary>
		/// Canvas point where the current drag started; Canvas_MouseMove measures the rectangle
		/// from it.
		/// </summary>
		private Point _startPoint;
		/// <summary>
		/// Rectangle being dragged out in edit mode; null before the first drag and after an area
		/// has been stored.
		/// </summary>
		private Rectangle _rect;
		/// <summary>
		/// Reused for each area button as it is built, so it holds only the last one created.
		/// </summary>
		private Button _but;
		/// <summary>
		/// Set by Canvas_MouseMove, so Canvas_MouseUp can tell a drag from a plain click.
		/// </summary>
		private bool _paintedRectangle;
		private Patro _vybranePatro;
		/// <summary>
		/// Compared with each unit's Nazev; the matching unit's area is drawn red.
		/// </summary>
		private string _vybraneCisloJednotky = string.Empty;
		/// <summary>
		/// Edit mode: allows drawing new areas and gives each area a red border and a context menu.
		/// </summary>
		private bool _rezimUpravy = false;


		public MapkyPater()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens on a given floor and highlights the unit whose Nazev equals cisloBytu.
		/// </summary>
		public MapkyPater(Patro patro, string cisloBytu) : this()
		{
			_vybranePatro = patro;
			_vybraneCisloJednotky = cisloBytu;
		}

		#region Implementace Obecneho usercontrolu
		public override void Inicializace()
		{
			TlacitkaUserControlu = new List<Control> { chbxZobrazitCisla };

			// The info text shows only when the house has no floors; ZobrazObrazekPatra later
			// replaces it once a floor is shown.
			tbInfoText.Visibility = Databaze.VybranyDum.Patra.Any() ? Visibility.Collapsed : Visibility.Visible;
			tbInfoText.Text = "Patra domu nebyla nastavena. Aby mohly být vytvořeny plánky pater, musíte nejprve v modulu Dům nastavit patra.";

			// Rebuilding the floor buttons also re-selects the current floor, which reloads its
			// image and areas.
			VygenerujTlacitkaPater();
		}

		public override void Refresh()
		{
			VytvorTlacitka();
		}

		public override void NastavFunkcePodleLicence()
		{
			// Without this right the edit button is hidden, so edit mode cannot be entered.
			var maPravoMenit = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");

			btnUpravitPatro.Visibility = maPravoMenit ? Visibility.Visible : Visibility.Collapsed;
		}

		public override void NabidkaTisku(Button btnTisk)
		{
			MenuItem mB = new MenuItem();
			mB.Header = "Exportovat plánek patra (PNG obrázek)";
			// Adds the export entry to the print button's existing context menu, so
			// btnTisk.ContextMenu must already exist.
			mB.Click += btnPrehled_Click;

			btnTisk.ContextMenu.Items.Add(mB);
		}
		#endregion

		private void PripravitEditaciPatra(bool editace)
		{
			btnZmenitObrazekPatra.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

			_rezimUpravy = editace;

			// Re-running Inicializace redraws the areas so they pick up or drop the edit-mode
			// borders and context menus.
			Inicializace();
		}

		private bool UlozitPatro()
		{
			// Always reports success; area edits are already written to the database by the
			// handlers that make them.
			return true;
		}

		private void ZobrazDetailJednotky(Guid id)
		{
			Jednotka jednotka = Databaze.VybranyDum.Jednotky.VyfiltrujPodleId(id);

			ZobrazModul(new DetailJednotky(jednotka));
		}

		private Jednotka ZobrazDialogVyberuJednotky()
		{
			VyberJednotky zobrazitJednotky = new VyberJednotky();
			// The picker keeps its preselected first row when the window is closed with X, so
			// only a choice confirmed with OK is taken.
			bool potvrzeno = false;
			zobrazitJednotky.btnOk.Click += (s, a) => potvrzeno = true;

			Window okno = new Window
			{
				Title = "Přiřazení jednotky", Content = zobrazitJednotky, ShowInTaskbar = false,
				Height = 600, Width = 700, Owner = Window.GetWindow(this),
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				WindowStyle = WindowStyle.SingleBorderWindow,
				ResizeMode = ResizeMode.NoResize
			};

			okno.ShowDialog();

			if (potvrzeno && zobrazitJednotky.VybraneJednotky != null)
			{
				// Only the first of the selected units is returned.
				return zobrazitJednotky.VybraneJednotky.FirstOrDefault();
			}

			return null;
		}

		#region Kod pro Mapky

		private void VygenerujTlacitkaPater()
		{
			// Cleared first so repeated calls, such as on entering edit mode, do not duplicate
			// buttons.
			spTlacitkaPater.Children.Clear();

			foreach (Patro patro in Databaze.VybranyDum.Patra)
			{
				if (patro == null)
					continue;

				ToggleButton tlacitkoPatra = new ToggleButton 
				{
					Content = patro.Nazev,
					Style = (Style) TryFindResource("ToggleButtonStandardStyle"),
					Width = Double.NaN
				};
				tlacitkoPatra.Click += BtnTlacitkoPatra_Click;
				spTlacitkaPater.Children.Add(tlacitkoPatra);

				if (_vybranePatro == null)
				{
					// The default floor is the first whose name starts with "0", else with "1",
					// else the first floor; once set, these lookups are skipped.
					_vybranePatro = Databaze.VybranyDum.Patra.FirstOrDefault(p => p.Nazev.StartsWith("0"));
				}

				if (_vybranePatro == null)
				{
					_vybranePatro = Databaze.VybranyDum.Patra.FirstOrDefault(p => p.Nazev.StartsWith("1"));
				}

				if (_vybranePatro == null)
				{
					_vybranePatro = Databaze.VybranyDum.Patra.FirstOrDefault();
				}

				// Clicking the matching button through the handler checks it, unchecks those added
				// before it, and loads the floor's image and areas.
				if (patro.Nazev == _vybranePatro.Nazev)
				{
					BtnTlacitkoPatra_Click(tlacitkoPatra, null);
				}
			}
		}

		private void VytvorTlacitka()
		{
			// Without a floor image nothing is redrawn and the canvas keeps its current children.
			if (_vybranePatro != null && !string.IsNullOrEmpty(_vybranePatro.CestaKObrazku))
			{
				VytvorTlacitka(_vybranePatro);
			}
		}

		private void VytvorTlacitka(Patro vybranePatro)
		{
			Canvas.Children.Clear();

			// While the checkbox is checked (or indeterminate) the canvas stays empty and no areas
			// are shown.
			if (chbxZobrazitCisla.IsChecked == false)
			{
				foreach (Jednotka jednotka in Databaze.VybranyDum.Jednotky.VyfiltrujPodlePatra(vybranePatro))
				{
					VytvorTlacitko(jednotka);
				}
			}
		}

		private void VytvorTlacitko(Jednotka jednotka)
		{
			// Units without stored areas add nothing.
			if (jednotka.TlacitkaVMapce == null || jednotka.TlacitkaVMapce.Count == 0)
				return;

			for (int i = 0; i < jednotka.TlacitkaVMapce.Count; i++)
			{
				string tlacitko = jednotka.TlacitkaVMapce[i];

				string[] atributyTlacitka = tlacitko.Split(';');

				// A malformed entry ends the loop, so the unit's later entries are not drawn
				// either.
				if (atributyTlacitka.Count() != 5)
					return;

				// For "120;40;60;30;id" this gives left 120, top 40, width 60, height 30; a
				// non-numeric part makes int.Parse throw.
				int left = int.Parse(atributyTlacitka[0]);
				int top = int.Parse(atributyTlacitka[1]);
				int width = int.Parse(atributyTlacitka[2]);
				int height = int.Parse(atributyTlacitka[3]);
				string idPatra = atributyTlacitka[4];

				// A unit can have areas on several floors; only those whose stored floor id
				// matches the current floor are drawn.
				if (_vybranePatro != null)
				{
					if (idPatra != _vybranePatro.Id.ToString())
					{
						continue;
					}
				}

				string vlastnik = string.Empty;
				string najemnici = string.Empty;
				// Occupants are shown one per line in the tooltip and label, or "???" when the
				// unit has no occupant text.
				najemnici = jednotka.OsobyString != null ? jednotka.OsobyString.Replace(", ", Environment.NewLine) : "???";

				// The unit Id in Tag is parsed back by MapkaButtonJednotky_Click to open the
				// unit's detail.
				_but = new Button
				{
					Background = Brushes.Transparent,
					BorderThickness = new Thickness(0),
					Tag = jednotka.Id,
					Margin = new Thickness(0),
					Opacity = 0.8,
					ToolTip = jednotka.Nazev + Environment.NewLine + najemnici,
				};

				if (!string.IsNullOrEmpty(vlastnik))
				{
					_but.ToolTip += Environment.NewLine + vlastnik;
				}

				#region Vnitřní kontextové menu (editace řízení)

				if (_rezimUpravy)
				{
					// obsah kontextového menu
					ContextMenu cm = new ContextMenu();

					MenuItem mb = new MenuItem();
					mb.Header = "🠙 Nahoru";
					// Each item carries the exact area string in Tag and the unit in DataContext,
					// so the handlers can find that entry in the unit's list by value.
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemNahoruOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "🠛 Dolů";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemDoluOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "🠚 Doprava";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemDopravaOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "🠘 Doleva";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemDolevaOnClick;
					cm.Items.Add(mb);

					cm.Items.Add(new Separator());

					mb = new MenuItem();
					mb.Header = "⭲ Širší";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemSirsiOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "⭰ Užší";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemUzsiOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "⭳ Vyšší";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemVyssiOnClick;
					cm.Items.Add(mb);

					mb = new MenuItem();
					mb.Header = "⭱ Nižší";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemNizsiOnClick;
					cm.Items.Add(mb);

					cm.Items.Add(new Separator());

					mb = new MenuItem();
					mb.Header = "Smazat";
					mb.Tag = tlacitko;
					mb.DataContext = jednotka;
					mb.Click += MenuItemDeleteOnClick;
					cm.Items.Add(mb);

					_but.ContextMenu = cm;
				}

				#endregion

				TextBlock cislo = new TextBlock 
				{
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
					Text = jednotka.Nazev,
					FontWeight = FontWeights.SemiBold,
					FontSize = 10,
					Padding = new Thickness(0, 0, 0, 2),
					TextTrimming = TextTrimming.None
				};

				TextBlock osoby = new TextBlock 
				{
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
					Text = najemnici,
					FontSize = 10,
					Padding = new Thickness(2),
					TextTrimming = TextTrimming.CharacterEllipsis
				};
				
				StackPanel sp = new StackPanel
				{
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Top,
					Orientation = Orientation.Vertical
				};

				// byt, který je vyhledáván
				if (_vybraneCisloJednotky == jednotka.Nazev)
				{
					// Colour priority: the highlighted unit red, then the unit's own Barva, then
					// rented units yellow-brown, otherwise light blue; an unparsable Barva makes
					// ColorConverter throw.
					sp.Background = new SolidColorBrush(Colors.Red);
				}
				else if (jednotka != null && !string.IsNullOrEmpty(jednotka.Barva) && jednotka.Barva != Colors.Transparent.ToString())
				{
					sp.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(jednotka.Barva));
				}
				else if (jednotka != null && jednotka.JePronajata)
				{
					// obsazený byt hnědý
					sp.Background = new SolidColorBrush(Color.FromRgb(253, 230, 160));
				}
				else if (jednotka != null)
				{
					// prázdný byt
					sp.Background = new SolidColorBrush(Color.FromRgb(190, 230, 253));
				}
				else
				{
					sp.Background = new SolidColorBrush(Color.FromRgb(230, 253, 160));
				}

				if (_rezimUpravy)
				{
					_but.BorderBrush = new SolidColorBrush(Colors.Red);
					_but.BorderThickness = new Thickness(2);
				}

				sp.Children.Add(cislo);
				sp.Children.Add(osoby);
				_but.Content = sp;
				_but.Click += MapkaButtonJednotky_Click;
				_but.MouseEnter += MapkaButtonJednotky_MouseEnter;

				// Positions are in canvas units, which are half the image's size, as set in
				// ZobrazObrazekPatra.
				Canvas.SetLeft(_but, left);
				Canvas.SetTop(_but, top);

				_but.Width = width;
				_but.Height = height;

				Canvas.Children.Add(_but);
			}
		}

		private void SmazTlacitko(object obj, string tlac)
		{
			Jednotka jednotka = obj as Jednotka;

			if (jednotka != null)
			{
				// List.Remove drops only the first equal string, so one of two identical areas
				// stays.
				jednotka.TlacitkaVMapce.Remove(tlac);
				Databaze.UlozDataDoDatabaze();

				VytvorTlacitka();
			}
		}

		/// <summary>
		/// Adds the deltas to the stored area and rewrites it in place; e.g. "120;40;60;30;id" with
		/// sirkaPlus +2 becomes "120;40;62;30;id". tlac must still be in the list, which holds
		/// because every redraw rebuilds the menus with the current strings.
		/// </summary>
		private void ZmenaTlacitka(object obj, string tlac, int zlevaPlus, int shoraPlus, int sirkaPlus, int vyskaPlus)
		{
			Jednotka jednotka = obj as Jednotka;

			if (jednotka != null)
			{
				string[] atributyTlacitka = tlac.Split(';');

				if (atributyTlacitka.Count() != 5)
					return;

				int left = int.Parse(atributyTlacitka[0]) + zlevaPlus;
				int top = int.Parse(atributyTlacitka[1]) + shoraPlus;
				int width = int.Parse(atributyTlacitka[2]) + sirkaPlus;
				int height = int.Parse(atributyTlacitka[3]) + vyskaPlus;
				string idPatra = atributyTlacitka[4];

				int index = jednotka.TlacitkaVMapce.IndexOf(tlac);
				// The new string replaces the old one at the same index, so the order of the
				// unit's areas is kept.
				jednotka.TlacitkaVMapce[index] = left + ";" + top + ";" + width + ";" + height + ";" + idPatra;

				Databaze.UlozDataDoDatabaze();

				// The redraw rebuilds the menus, so their Tag strings match the updated entry.
				VytvorTlacitka();
			}
		}

		#endregion

		#region Práce s obrázkem
		
		private void VyberObrazekPatraZeSouboru(Patro vybranePatro)
		{
			if (vybranePatro == null)
			{
				MessageBox.Show("Je potřeba nejprve v modulu Dům definovat patra domu.",
					"Dům nemá žádná definovaná patra", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			OpenFileDialog dialog = new OpenFileDialog
			{
				Filter = "Obrázky (*.PNG;*.BMP;*.JPG;*.GIF)|*.PNG;*.BMP;*.JPG;*.GIF",
				Multiselect = false
			};

			if (dialog.ShowDialog(Window.GetWindow(this)) == true)
			{
				string cesta = KopirujFotkuDoZdroju(dialog.FileName);

				// The floor is looked up by name, and the new image path is stored on it.
				Databaze.VybranyDum.Patra.FirstOrDefault(p => p.Nazev == vybranePatro.Nazev).CestaKObrazku = cesta;

				ZobrazObrazekPatra(cesta);
			}
		}

		/// <summary>
		/// Do složky zdrojů zkopíruje daný soubor.
		/// </summary>
		private string KopirujFotkuDoZdroju(string cestaKSouboruSeSouborem)
		{
			// The resource folder is created if it is missing, before copying into it.
			ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(SlozkaPatra);

			string filename = System.IO.Path.GetFileName(cestaKSouboruSeSouborem);
			// The file keeps its name under the floor folder, so a file with the same name is
			// overwritten.
			string cesta = System.IO.Path.Combine(SlozkaPatra, filename);

			try
			{
				// A failed copy is ignored and the path is still returned; loading it later then
				// shows the load-failure message.
				System.IO.File.Copy(cestaKSouboruSeSouborem, cesta, true);
			}
			catch
			{
			}

			return cesta;
		}

		/// <summary>
		/// Aktualizuje obrázek půdorysu.
		/// </summary>
		private void ZobrazObrazekPatra(string cesta)
		{
			try
			{
				imgPatro.Source = null;

				if (!string.IsNullOrEmpty(cesta))
				{
					// The path is resolved against the executable's directory, not the current
					// directory.
					var bitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/" + cesta));
					imgPatro.Source = bitmap;

					// The plan is shown at half size; a 1600×1200 image gives an 800×600 canvas,
					// and all area coordinates use this scale.
					Canvas.Width = bitmap.Width / 2;
					Canvas.Height = bitmap.Height / 2;
					imgPatro.Width = Canvas.Width;
					imgPatro.Height = Canvas.Height;
				}

				// Only an empty path shows the "no image" text; a load exception sets its own
				// message in the catch.
				tbInfoText.Visibility = string.IsNullOrEmpty(cesta) ? Visibility.Visible : Visibility.Collapsed;
				tbInfoText.Text = "Obrázek patra nebyl vybrán";
			}
			catch (Exception)
			{
				tbInfoText.Visibility = Visibility.Visible;
				tbInfoText.Text = "Obrázek patra se nepodařilo načíst";
			}
		}
		#endregion

		#region Udalosti pro mapky
		private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Drawing starts only with the left button and only in edit mode.
			if (e.ChangedButton != MouseButton.Left || !_rezimUpravy) return;   // pouze levým tlačítkem

			_paintedRectangle = false;
			_startPoint = e.GetPosition(Canvas);

			// The rectangle is added as the canvas's last child, which Canvas_OnMouseLeave relies
			// on.
			_rect = new Rectangle {Stroke = Brushes.Red, StrokeThickness = 2};

			Canvas.SetLeft(_rect, _startPoint.X);
			Canvas.SetTop(_rect, _startPoint.Y);
			Canvas.Children.Add(_rect);
		}

		private void Canvas_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Released || _rect == null) return;

			_paintedRectangle = true;
			var pos = e.GetPosition(Canvas);

			// The rectangle is normalised so dragging up or left works: start (100,100) and
			// pointer (60,130) give left 60, top 100, width 40, height 30.
			var xx = Math.Min(pos.X, _startPoint.X);
			var yy = Math.Min(pos.Y, _startPoint.Y);

			var w = Math.Max(pos.X, _startPoint.X) - xx;
			var h = Math.Max(pos.Y, _startPoint.Y) - yy;
			_rect.Width = w;
			_rect.Height = h;

			Canvas.SetLeft(_rect, xx);
			Canvas.SetTop(_rect, yy);
		}

		private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Without a rectangle begun by a MouseDown here (the button was pressed outside the
			// canvas) there is nothing to remove or store.
			if (e.ChangedButton != MouseButton.Left || !_rezimUpravy || _rect == null)
				return;

			// A click without dragging removes the rectangle that MouseDown added.
			if (!_paintedRectangle && Canvas.Children.Count != 0)
			{
				Canvas.Children.Remove(_rect);
				return;
			}

			// získá vybranou jednotku
			Jednotka jednotka = ZobrazDialogVyberuJednotky();

			// Smaže poslední vytvorené Rectangle; by reference, since leaving the canvas may have
			// removed it already and the last child is then a unit's area.
			Canvas.Children.Remove(_rect);

			if (jednotka == null)
				return;

			if (jednotka.TlacitkaVMapce == null)
			{
				jednotka.TlacitkaVMapce = new List<string>();
			}

			// Coordinates are truncated to whole canvas units and tagged with the current floor's
			// Id, in the format VytvorTlacitko parses.
			jednotka.TlacitkaVMapce.Add((int)Canvas.GetLeft(_rect) + ";" +
										(int)Canvas.GetTop(_rect) + ";" +
										(int)_rect.Width + ";" +
										(int)_rect.Height + ";" +
										_vybranePatro.Id.ToString());

			// The floor is recorded on the unit once, even when it gets several areas on that
			// floor.
			if (!jednotka.IdPatra.Any(p => p == _vybranePatro.Id))
			{
				jednotka.IdPatra.Add(_vybranePatro.Id);
			}

			Databaze.VybranyDum.UlozJednotku(jednotka);

			// založí nové tlačítko v mapce; all areas are drawn anew, as VytvorTlacitko would add
			// the unit's existing areas a second time
			VytvorTlacitka();

			// Clearing _rect ends the drag, so later mouse moves and a MouseUp without a new
			// MouseDown do nothing.
			_rect = null;

			Databaze.UlozDataDoDatabaze();
		}

		private void Canvas_OnMouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the canvas mid-drag drops the rectangle if it is still the last child;
			// MouseUp then removes it by reference as well.
			if (e.LeftButton == MouseButtonState.Released || _rect == null) return;

			if (Canvas.Children.Count > 0 && Canvas.Children[Canvas.Children.Count - 1] is Rectangle)
			{
				Canvas.Children.RemoveAt(Canvas.Children.Count - 1);
			}
		}
		#endregion

		#region Udalosti vnitřního kontextového menu', které je dostupné po nastaveni edit mód

		private void MenuItemDeleteOnClick(object sender, RoutedEventArgs routedEventArgs)
		{
			MenuItem menuItem = sender as MenuItem;

			// Tag holds the area string that is removed from the unit's list.
			if(menuItem != null) SmazTlacitko(menuItem.DataContext, menuItem.Tag.ToString());
		}

		/// <summary>
		/// Each of the move and resize handlers below changes one value by 2 canvas units; y grows
		/// downward, so "Nahoru" subtracts from top and "Dolů" adds to it.
		/// </summary>
		private void MenuItemNizsiOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, 0, 0, -2);
		}
		private void MenuItemVyssiOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, 0, 0, +2);
		}

		private void MenuItemUzsiOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, 0, -2, 0);
		}
		private void MenuItemSirsiOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, 0, +2, 0);
		}

		private void MenuItemDolevaOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), -2, 0, 0, 0);
		}
		private void MenuItemDopravaOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), +2, 0, 0, 0);
		}
		private void MenuItemDoluOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, +2, 0, 0);
		}

		private void MenuItemNahoruOnClick(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null) ZmenaTlacitka(menuItem.DataContext, menuItem.Tag.ToString(), 0, -2, 0, 0);
		}
		#endregion

		#region Obecné události pro formuláře

		private void btnZmenitObrazekPatra_Click(object sender, RoutedEventArgs e)
		{
			VyberObrazekPatraZeSouboru(_vybranePatro);
		}

		private void chbxZobrazitCisla_Checked(object sender, RoutedEventArgs e)
		{
			VytvorTlacitka();
		}

		private void chbxZobrazitCisla_Unchecked(object sender, RoutedEventArgs e)
		{
			VytvorTlacitka();
		}

		private void btnUpravitPatro_Click(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icPatra, btnUpravitPatro, PripravitEditaciPatra, UlozitPatro, true);
		}

		private void BtnTlacitkoPatra_Click(object sender, RoutedEventArgs e)
		{
			if (sender is ToggleButton kliknuteTlacitko)
			{
				foreach (var item in spTlacitkaPater.Children.OfType<ToggleButton>())
				{
					item.IsChecked = false;
				}

				kliknuteTlacitko.IsChecked = true;

				// The floor is found by the button's caption, so floors with equal names resolve
				// to the first one.
				_vybranePatro = Databaze.VybranyDum.Patra.FirstOrDefault(p => p.Nazev == kliknuteTlacitko.Content.ToString());

				if (_vybranePatro != null)
				{
					// The image is loaded before the areas are drawn, because loading sets the
					// canvas size the areas are placed on.
					ZobrazObrazekPatra(_vybranePatro.CestaKObrazku);

					VytvorTlacitka(_vybranePatro);
				}
			}
		}
		#endregion

		#region Povrchni funkce
		
		private void MapkaButtonJednotky_Click(object sender, RoutedEventArgs e)
		{
			Button selButton = (Button)sender;

			if (selButton != null)
			{
				// Tag holds the unit Id as set in VytvorTlacitko.
				Guid idJednotka = Guid.Parse(selButton.Tag.ToString());

				ZobrazDetailJednotky(idJednotka);
			}
		}
		
		private void MapkaButtonJednotky_MouseEnter(object sender, MouseEventArgs e)
		{
			Button atButton = (Button)sender;

			if (atButton?.ToolTip != null)
			{
				// The tooltip is flattened to one line for the info text.
				InfoOProstoru.Text = atButton.ToolTip.ToString().Replace(Environment.NewLine, " ");
			}
		}

		private void btnPrehled_Click(object sender, RoutedEventArgs e)
		{
			var tisk = new TiskPatra();

			try
			{
				// The export gets the current floor, the canvas with its areas and the plan image;
				// any exception goes to ObecneStatickeMetody.ChybiDLL.
				tisk.VytvorPrehledPatraVeWordu(_vybranePatro, Canvas, imgPatro.Source);
			}
			catch (Exception ex)
			{
				ObecneStatickeMetody.ChybiDLL(ex);
			}
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.ExportATisk;
using SVJManazer.Moduly.Osoby;
using SVJManazer.Moduly.Patra;
using SVJManazer.Moduly.Rizeni;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Jednotky
{
	/// <summary>
	/// Unit detail: the unit, its share and areas, representation and occupancy, the read-only
	/// KN data, notes, links and the persons linked to the unit.
	/// </summary>
	public partial class DetailJednotky : ObecnyUserControl
	{
		/// <summary>
		/// The unit being shown. It is null only when the detail was opened for a new unit and
		/// Refresh has not yet run; Refresh then replaces it with a new empty unit, which is stored
		/// by the first save.
		/// </summary>
		private Jednotka Data { get; set; }

		/// <summary>
		/// The representative chosen while the representation tile is edited. It is written to
		/// the unit only when that tile is saved.
		/// </summary>
		private Guid idPoverenehoZastupce;

		/// <summary>
		/// A null jednotka means a new unit. Inicializace then opens the unit tile straight in
		/// edit mode.
		/// </summary>
		public DetailJednotky(Jednotka jednotka)
		{
			InitializeComponent();
			Data = jednotka;
			// Subscribed here and not in Inicializace, which runs on every Loaded; a second
			// subscription would make one click enter edit mode and save at once.
			ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
			ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;
		}

		public override void Inicializace()
		{
			TlacitkaUserControlu = new List<Control> { btnEditaceJednotka, btnEditacePodilAPlochy, btnEditaceZastoupeni, ucPoznamky.btnEditacePoznamky, ucOdkazy.BtnEditOdkazy, btnNovyNajemnik };
			cbTypJednotky.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyJednotek(false);
			// Without a unit the page is for a new record, so the unit tile opens straight in edit
			// mode.
			if (Data == null)
			{
				AktivujEditaciPrvnihoGroupboxu();
			}
		}

		public override void Refresh()
		{
			if (Data != null)
			{
				// Reloading by Id discards in-memory changes that were not saved. A unit that is
				// not stored (yet) gives null, and the next check replaces it with an empty unit.
				Data = Databaze.VratJednotku(Data.Id);
			}
			if (Data == null)
			{
				Data = new Jednotka();
			}

			tbNazev.Text = Data.Nazev;
			tbTypJednotky.Text = Data.TypJednotky?.Nazev;
			cbTypJednotky.SelectedItem = Data.TypJednotky;
			tbVchody.Text = Data.VchodyString;
			tbPatra.Text = Data.PatraString;
			// The house's entrances and floors are new objects after every reload of the
			// database, so the lists are bound again here and the unit's ones selected by Id.
			lbVchody.ItemsSource = ObecneStatickeMetody.VratVsechnyVchody(false);
			lbVchody.SelectedItems.Clear();
			foreach (Vchod vchod in lbVchody.Items.OfType<Vchod>().Where(v => Data.IdVchody != null && Data.IdVchody.Contains(v.Id)))
			{
				lbVchody.SelectedItems.Add(vchod);
			}
			lbPatra.ItemsSource = ObecneStatickeMetody.VratVsechnyPatra(false);
			lbPatra.SelectedItems.Clear();
			foreach (Patro patro in lbPatra.Items.OfType<Patro>().Where(p => Data.IdPatra != null && Data.IdPatra.Contains(p.Id)))
			{
				lbPatra.SelectedItems.Add(patro);
			}
			tbListVlastnictvi.Text = Data.ListVlastnictvi;
			// The source is cleared first so the tag list is read again even when Data.Tagy is the
			// same list instance as before.
			icTagy.ItemsSource = null;
			icTagy.ItemsSource = Data.Tagy;
			tbTagy.Text = Data.TagyString;

			tbPodilNaDome.Text = Data.PodilNaDome;
			tbProcentoNaDome.Text = Data.ProcentoNaDome;
			tbPodlahovaPlocha.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(Data.PodlahovaPlocha);
			tbVytapenaPlocha.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(Data.VytapenaPlocha);
			tbZapoctenaPlocha.Text = ObecneStatickeMetody.ParsujDoubleNaStringSMetryCtverecnymi(Data.ZapoctenaPlocha);

			idPoverenehoZastupce = Data.IdPoverenyZastupce;
			ZobrazPoverenehoZastupce();
			tbJePronajata.Text = Data.JePronajata ? "ano" : "ne";
			cbJePronajata.IsChecked = Data.JePronajata;
			// The assignment's result is the model value, so the read-only text and the editor
			// start with the same number.
			tbPocetOsob.Text = (cbPocetOsob.Value = Data.PocetOsob).ToString();
			// DateTime.MinValue is the "no date" value of a unit that never had one set.
			bool maDatumPocetOsobOd = Data.PocetOsobOd != DateTime.MinValue;
			tbPocetOsobOd.Text = maDatumPocetOsobOd ? Data.PocetOsobOd.ToShortDateString() : string.Empty;
			dtpckrPocetOsobOd.SelectedDate = maDatumPocetOsobOd ? Data.PocetOsobOd : (DateTime?)null;

			tbVlastnickaPravaVKN.Text = Data.VlastnickaPravaVKN;
			tbSpravaMajetkuVKN.Text = Data.SpravaMajetkuVKN;
			tbOmezeniVlastPravaAJineZapisyVKN.Text = Data.OmezeniVlastPravaAJineZapisyVKN;
			tbBeziciRizeniVKN.Text = Data.BeziciRizeniVKNString;
			tbExekuceVKN.Text = Data.ExekuceVKN ? "ano" : "ne";

			ucPoznamky.TextPoznamky = Data.Poznamky;
			ucOdkazy.Odkazy = Data.Odkazy;
			ucOdkazy.Refresh();
			NactiOsoby();
		}

		public override void NastavFunkcePodleLicence()
		{
			// During editing the buttons keep the visibility the edit mode gave them.
			if (JeVEditaci)
			{
				return;
			}

			bool maPrava = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
			btnEditaceJednotka.Visibility = btnEditacePodilAPlochy.Visibility = btnEditaceZastoupeni.Visibility = maPrava ? Visibility.Visible : Visibility.Collapsed;
			// A tenant is linked to the unit by its Id, so the unit has to be stored first.
			btnNovyNajemnik.Visibility = maPrava && JeJednotkaUlozena() ? Visibility.Visible : Visibility.Collapsed;
			btnMapkaPatra.Visibility = JeJednotkaUlozena() && Data.Patra.Any() && Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_mapky_pater) ? Visibility.Visible : Visibility.Collapsed;
			btnRizeniJednotky.Visibility = JeJednotkaUlozena() && Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_kontrola_kn) ? Visibility.Visible : Visibility.Collapsed;
		}

		public override void NabidkaTisku(Button btnTisk)
		{
			// A unit that is not stored yet has nothing to export.
			if (!JeJednotkaUlozena())
			{
				return;
			}
			MenuItem polozkaWord = new MenuItem { Header = "Exportovat jednotku (Word)" };
			polozkaWord.Click += btnPrehledJednotka_Click;
			btnTisk.ContextMenu.Items.Add(polozkaWord);
		}

		#region Metody
		/// <summary>
		/// True when the unit is among the units of the selected house, i.e. it has been saved.
		/// </summary>
		private bool JeJednotkaUlozena()
		{
			return Data != null && Databaze.VratJednotkyVybranehoDomu().Any(j => j.Id == Data.Id);
		}

		private void NactiOsoby()
		{
			// VazbyJednotky holds the current links only, owners first.
			dgOsoby.ItemsSource = Data.VazbyJednotky.ToList();
			tbCountOfRows.Text = dgOsoby.Items.Count.ToString();
		}

		private void ZobrazPoverenehoZastupce()
		{
			// Guid.Empty or a person that no longer exists shows as an empty box.
			tbPoverenyZastupce.Text = Databaze.VratOsobu(idPoverenehoZastupce)?.PrijemniJmenoAFirma ?? string.Empty;
		}

		/// <summary>
		/// Stores the unit, which the base then shows again as stored. Every save method of this page
		/// ends here.
		/// </summary>
		private bool UlozJednotku()
		{
			bool bylaUlozena = JeJednotkaUlozena();
			Databaze.UlozJednotku(Data);
			// For a new unit that is similar to an existing one, Dum.UlozJednotku asks whether to
			// merge them. A merge copies the values into the existing unit and does not add this
			// one, so the page goes on with the existing unit; otherwise Refresh would not find
			// this unit by its Id and would show an empty one.
			if (!JeJednotkaUlozena())
			{
				Jednotka sloucena = Databaze.VratJednotkyVybranehoDomu().FirstOrDefault(j => j.Equals(Data));
				if (sloucena != null)
				{
					Data = sloucena;
				}
			}
			if (!bylaUlozena)
			{
				// The buttons that need a stored unit can only be shown once the base has left edit
				// mode, which happens after this method returns.
				Dispatcher.BeginInvoke(new Action(NastavFunkcePodleLicence));
			}
			return true;
		}
		#endregion Metody

		#region Udalosti
		public void AktivujEditaciPrvnihoGroupboxu()
		{
			// No reload: the new unit is not in the database, and Refresh runs after Inicializace.
			EditTlacitkoKliknuto(icJednotka, btnEditaceJednotka, PripravitEditaciJednotka, UlozitJednotka, false);
		}

		private void PripravitEditaciJednotka(bool editace)
		{
			tbTypJednotky.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbTypJednotky.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbVchody.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			lbVchody.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbPatra.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			lbPatra.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbTagy.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			icTagy.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
		}

		private bool UlozitJednotka()
		{
			string nazev = tbNazev.Text.Trim();
			// Units are listed, searched and matched to KN proceedings by name, so a unit
			// without one is not saved.
			if (String.IsNullOrEmpty(nazev))
			{
				MessageBox.Show("Zadejte název jednotky.", "Chybí název", MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			Data.Nazev = nazev;
			if (cbTypJednotky.SelectedItem is TypJednotky typJednotky)
			{
				Data.TypJednotky = typJednotky;
			}
			// The setters store only the Ids, in the house's order. UpravPatra is not used: it
			// rewrites the Ids of the house's floors.
			Data.Vchody = lbVchody.Items.OfType<Vchod>().Where(v => lbVchody.SelectedItems.Contains(v)).ToList();
			Data.Patra = lbPatra.Items.OfType<Patro>().Where(p => lbPatra.SelectedItems.Contains(p)).ToList();
			Data.ListVlastnictvi = tbListVlastnictvi.Text.Trim();
			Data.TagyString = tbTagy.Text;
			return UlozJednotku();
		}

		private bool UlozitPodilAPlochy()
		{
			string podil = tbPodilNaDome.Text.Trim();
			// An empty share is allowed (it counts as zero); any other text must be a fraction
			// such as "25/1000" or a whole number.
			if (!String.IsNullOrEmpty(podil))
			{
				try
				{
					_ = new Fraction(podil);
				}
				catch (FractionException)
				{
					MessageBox.Show($"Podíl na domě \"{podil}\" není platný zlomek. Zadejte ho například jako 25/1000.", "Neplatný podíl", MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}
			}
			Data.PodilNaDome = podil;
			// The helper ignores a trailing "m²", so the shown text can be saved unchanged.
			// Unparsable text gives 0.
			Data.VytapenaPlocha = ObecneStatickeMetody.ParsujStringNaDouble(tbVytapenaPlocha.Text);
			Data.ZapoctenaPlocha = ObecneStatickeMetody.ParsujStringNaDouble(tbZapoctenaPlocha.Text);
			return UlozJednotku();
		}

		private void PripravitEditaciZastoupeni(bool editace)
		{
			spZastupceTlacitka.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbJePronajata.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbJePronajata.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbPocetOsob.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbPocetOsob.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbPocetOsobOd.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			dtpckrPocetOsobOd.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			if (editace)
			{
				// This forces the spin box to redraw once it has become visible.
				cbPocetOsob.InvalidateVisual();
			}
		}

		private bool UlozitZastoupeni()
		{
			Data.IdPoverenyZastupce = idPoverenehoZastupce;
			Data.JePronajata = cbJePronajata.IsChecked == true;
			// A cleared spin box leaves the stored count unchanged.
			if (cbPocetOsob.Value != null)
			{
				Data.PocetOsob = cbPocetOsob.Value.Value;
			}
			// A cleared picker stores DateTime.MinValue, the "no date" value.
			Data.PocetOsobOd = dtpckrPocetOsobOd.SelectedDate ?? DateTime.MinValue;
			return UlozJednotku();
		}

		private bool UlozitPoznamky()
		{
			Data.Poznamky = ucPoznamky.TextPoznamky;
			return UlozJednotku();
		}

		private bool UlozitOdkazy()
		{
			Data.Odkazy = ucOdkazy.Odkazy;
			return UlozJednotku();
		}
		#endregion Udalosti

		#region Události User Controlu
		private void UcPoznamky_UdalostUlozeniPoznamky()
		{
			// A new unit is stored by the first save of its unit tile; until then the notes have
			// no unit to belong to, and the reload before editing would discard the new unit.
			if (!JeJednotkaUlozena())
			{
				return;
			}
			EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, true);
		}

		private void UcOdkazy_UdalostUlozeniOdkazu()
		{
			// Same as for the notes: only a stored unit can get links.
			if (!JeJednotkaUlozena())
			{
				return;
			}
			EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, true);
		}
		#endregion Události User Controlu

		#region Události Tlačítek
		private void btnEditaceJednotka_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icJednotka, btnEditaceJednotka, PripravitEditaciJednotka, UlozitJednotka);
		}

		private void btnEditacePodilAPlochy_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icPodilAPlochy, btnEditacePodilAPlochy, null, UlozitPodilAPlochy);
		}

		private void btnEditaceZastoupeni_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icZastoupeni, btnEditaceZastoupeni, PripravitEditaciZastoupeni, UlozitZastoupeni);
		}

		private void btnVybratZastupce_Click(object sender, RoutedEventArgs e)
		{
			VyberOsob vyberOsob = new VyberOsob(false);
			// The picker keeps its preselected first row when the window is closed with X, so
			// only a choice confirmed with OK is taken.
			bool potvrzeno = false;
			vyberOsob.btnOk.Click += (s, a) => potvrzeno = true;
			ObecneStatickeMetody.ZobrazDialog(vyberOsob, "Výběr pověřeného zástupce", this, 400, 1000, 150);
			if (potvrzeno && vyberOsob.VybraneOsoby.Count > 0)
			{
				idPoverenehoZastupce = vyberOsob.VybraneOsoby[0].Id;
				ZobrazPoverenehoZastupce();
			}
		}

		private void btnOdebratZastupce_Click(object sender, RoutedEventArgs e)
		{
			idPoverenehoZastupce = Guid.Empty;
			ZobrazPoverenehoZastupce();
		}

		private void DgOsoby_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Navigation is blocked while a tile is edited, so the edit is not left unsaved.
			if (!JeVEditaci && dgOsoby.SelectedItem is Vazba vazba && vazba.Osoba != null)
			{
				ZobrazModul(new DetailOsoby(vazba.Osoba));
			}
		}

		private void btnNovyNajemnik_Click(object sender, RoutedEventArgs e)
		{
			if (JeJednotkaUlozena())
			{
				ZobrazModul(new DetailOsoby(null, Data.Id));
			}
		}

		/// <summary>
		/// Shows the unit's first floor with the unit's areas highlighted.
		/// </summary>
		private void btnMapkaPatra_Click(object sender, RoutedEventArgs e)
		{
			if (!JeVEditaci && Data.Patra.Any())
			{
				ZobrazModul(new MapkyPater(Data.Patra.First(), Data.Nazev));
			}
		}

		/// <summary>
		/// Shows the proceedings history searched by the unit's name.
		/// </summary>
		private void btnRizeniJednotky_Click(object sender, RoutedEventArgs e)
		{
			if (!JeVEditaci)
			{
				ZobrazModul(new HistorieRizeni(Data.Nazev));
			}
		}

		private void btnPrehledJednotka_Click(object sender, RoutedEventArgs e)
		{
			TiskJednotka prehled = new TiskJednotka();
			try
			{
				prehled.VytvorPrehledOJednotce(Data);
			}
			catch (Exception exception)
			{
				ObecneStatickeMetody.ChybiDLL(exception);
			}
		}
		#endregion Události Tlačítek
	}
}

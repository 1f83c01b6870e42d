/*
 * Shows and edits one person record in groups: identity, contact details, details with tags,
 * rating and photo, receivables, notes, links, and the person's bindings to units of the selected
 * building. Refresh reloads the person from the database, or starts a new empty one, and fills
 * every display control from Data. Each group is edited through EditTlacitkoKliknuto from the base
 * class. It gets a prepare callback that swaps display controls for editable ones and a save
 * callback that copies control values into Data, stores them and returns false when the input is
 * rejected. User rights and enabled modules decide which buttons show, and the binding buttons are
 * recomputed whenever the grid selection changes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SVJManazer.ExportATisk;
using SVJManazer.ExterniKontroly;
using SVJManazer.Moduly.Jednotky;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Osoby
{	
	public partial class DetailOsoby : ObecnyUserControl
	{
		/// <summary>
		/// The person on display. Refresh replaces it with a fresh database copy, or with a new
		/// empty Osoba when none is found, so it is not null after the first Refresh.
		/// </summary>
		public Data.Osoba Data { get; set; }
		/// <summary>
		/// Set only by the second constructor. NactiVazby uses it once to create a binding and then
		/// clears it, so later refreshes do not add the same binding again.
		/// </summary>
		public Guid? IdJednotky { get; set; }
		/// <summary>
		/// Relative folder for copied photos. Being relative, it resolves against the process's
		/// current directory.
		/// </summary>
		public const string SlozkaFotky = "zdroje/fotky";

		public DetailOsoby(Data.Osoba data)
		{
			InitializeComponent();
			Data = data;
			// The notes and links controls raise these events from their own edit buttons, and the
			// handlers run the same edit cycle as the other groups.
			ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
			ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;
		}

		public DetailOsoby(Data.Osoba data, Guid idJednotky)
			: this(data)
		{
			IdJednotky = idJednotky;
		}

		public override void Inicializace()
		{
			// Gives the base class the buttons that belong to this control, including the edit
			// buttons inside the notes and links controls.
			TlacitkaUserControlu = new List<Control> { btnEditaceOsoba, btnEditaceKontaktniUdaje, ucPoznamky.btnEditacePoznamky, btnEditacePodrobnosti, btnKontrolaIR, btnEditacePohledavky, ucOdkazy.BtnEditOdkazy,tbtnArchivVazeb,btnSmazatVazby,btnEditaceVazeb,btnNovaVazba };
			// Without a person the page is for a new record, so the identity group opens straight
			// in edit mode. The buttons follow the licence and the rights before edit mode hides
			// them, so that saving brings back only the allowed ones.
			if (Data == null)
			{
				NastavFunkcePodleLicence();
				AktivujEditaciPrvnihoGroupboxu();
			}
		}

		public override void Refresh()
		{
			if (Data != null)
			{
				// Reloads by Id so each Refresh shows the stored state. If the person is no longer
				// found, the null result falls through to the empty person below.
				Data = SVJManazer.Data.Databaze.VratOsobu(Data.Id);
			}
			if (Data == null)
			{
				Data = new Data.Osoba();
			}

			tbPrijmeni.Text = Data.Prijmeni;
			tbJmeno.Text = Data.Jmeno;
			// Stored birth numbers carry no slash, and the display inserts one after the sixth
			// character, e.g. "123456789" shows as "123456/789".
			tbRodneCislo.Text = String.IsNullOrEmpty(Data.RodneCislo) ? String.Empty : Data.RodneCislo.Substring(0, 6) + "/" + Data.RodneCislo.Substring(6);
			if (!String.IsNullOrEmpty(Data.RodneCislo))
			{
				// Passing false means a stored invalid number only leaves the birth date label
				// unchanged, without a warning box on every refresh.
				NactiDatumNarozeniAVek(Data, Data.RodneCislo, false);
			}
			tbFirma.Text = Data.Firma;
			// Ico and e-mails fill both an edit box and a second display control; the prepare
			// methods switch which of the two is visible.
			tbIco.Text = tbIcoRTB.Text = Data.Ico;
			tbAdresa.Text = Data.Adresa;
			tbEmail.Text = tbEmailRTB.Text = Data.EmailyString;
			tbTelefon.Text = Data.TelefonyString;
			tbCisloUctu.Text = Data.CisloUctu;
			tbDatovaSchranka.Text = Data.DatovaSchranka;
			// Clearing ItemsSource first forces the tag list to rebind even when Tagy returns the
			// same collection instance as before.
			icTagy.ItemsSource = null;
			icTagy.ItemsSource = Data.Tagy;
			tbTagy.Text = Data.TagyString;
			tbHodnoceni.Text = Data.HodnoceniOsoby.ToString();
			cbHodnoceni.SelectedItem = Data.HodnoceniOsoby;
			tbPodilNaDome.Text = Data.PodilAProcentoNaDome;
			tbDluznik.Text = Data.Dluznik ? "ano" : "ne";
			// Debtors get an opaque yellow-orange background; the others get a mostly transparent
			// white with alpha 55 of 255.
			if (Data.Dluznik)
			{
				tbDluznik.Background = new SolidColorBrush(Color.FromRgb(255, 210, 0));
			}
			else
			{
				tbDluznik.Background = new SolidColorBrush(Color.FromArgb(55, 255, 255, 255));
			}
			cbDluznik.IsChecked = Data.Dluznik;
			tbInsolvence.Text = Data.Insolvence ? "ano" : "ne";
			cbInsolvence.IsChecked = Data.Insolvence;
			tbLikvidace.Text = Data.Likvidace ? "ano" : "ne";
			cbLikvidace.IsChecked = Data.Likvidace;
			tbCastkaPoSplatnosti.Text = Data.DluznaCastka;
			tbPoznamkyKDluhuAInsolvenci.Text = Data.PoznamkyKDluhuAInsolvenci;
			ucPoznamky.TextPoznamky = Data.Poznamky;
			ucOdkazy.Odkazy = Data.Odkazy;
			ucOdkazy.Refresh();
			NactiVazby(Data);
			ZobrazFotku(Data);
		}

		public override void NastavFunkcePodleLicence()
		{
			// The overlay over the birth number depends only on the read right and is set even
			// during editing. The module and edit buttons below are left alone while a group is in
			// edit mode.
			bool smiCistSoukromeUdaje = SVJManazer.Data.Databaze.Uzivatele.VybranyUzivatel.MaPravo("CIST_SOUKROME_UDAJE");
			tbRodneCisloPrekryv.Visibility = smiCistSoukromeUdaje ? Visibility.Collapsed : Visibility.Visible;

			if (JeVEditaci)
			{
				return;
			}

			// The IR and court-check buttons show only when the matching module is enabled for the
			// selected building.
			bool jeIRAktualni = SVJManazer.Data.Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_integrace_ir);
			btnKontrolaIR.Visibility = jeIRAktualni ? Visibility.Visible : Visibility.Collapsed;
			btnKontrolaSJ.Visibility = SVJManazer.Data.Databaze.VybranyDum.JeModulPovoleny(Properties.Resources.Kod_modulu_soudy) ? Visibility.Visible : Visibility.Collapsed;
			NastavViditelnaTlacitkaVazeb();
		}

		private void NastavViditelnaTlacitkaVazeb()
		{
			bool maPrava = SVJManazer.Data.Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
			// Edit and delete need both the right and at least one selected binding row, while the
			// other edit buttons need only the right. GwVazby_OnSelectionChanged calls this again
			// so the buttons follow the selection.
			btnEditaceVazeb.Visibility = btnSmazatVazby.Visibility = maPrava && gwVazby.SelectedItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
			btnEditaceOsoba.Visibility = btnNovaVazba.Visibility = btnEditaceKontaktniUdaje.Visibility = btnEditacePohledavky.Visibility = btnEditacePodrobnosti.Visibility = maPrava ? Visibility.Visible : Visibility.Collapsed;
		}

		public override void NabidkaTisku(Button btnTisk)
		{
			// btnTisk must already have a ContextMenu. Two export entries, a separator and two
			// copy entries are appended to whatever it holds.
			MenuItem polozkaWord =new MenuItem { Header = "Exportovat osobu (Word)" };
			polozkaWord.Click += btnPrehledOsoba_Click;
			btnTisk.ContextMenu.Items.Add(polozkaWord);
			MenuItem polozkaCsv =new MenuItem { Header = "Exportovat osobu (CSV)" };
			polozkaCsv.Click += btnExportovatData_Click;
			btnTisk.ContextMenu.Items.Add(polozkaCsv);
			btnTisk.ContextMenu.Items.Add(new Separator());
			MenuItem polozkaEmaily =new MenuItem { Header = "Kopírovat e-maily" };
			polozkaEmaily.Click += btnKopirovatEmaily_Click;
			btnTisk.ContextMenu.Items.Add(polozkaEmaily);
			MenuItem polozkaUdaje =new MenuItem { Header = "Kopírovat vybrané údaje" };
			polozkaUdaje.Click += btnKopirovatData_Click;
			btnTisk.ContextMenu.Items.Add(polozkaUdaje);
		}
		#region Vazby
		private void NactiVazby(Data.Osoba osoba)
		{
			IEnumerable<Data.Vazba> vazby;
			// When the control was opened with a unit Id, the first load saves a binding of the
			// first type whose name contains "nájem". If no type matches, TypVazby stays null.
			if (IdJednotky != null)
			{
				// přichází ze založení nového nájemníka
				Data.Vazba vazba=new Data.Vazba { IdJednotky = IdJednotky.Value, IdOsoby = osoba.Id, 
					TypVazby = SVJManazer.Data.Databaze.Ciselniky.TypyVazeb.FirstOrDefault(tv => tv.Nazev.Contains("nájem")) };
				SVJManazer.Data.Databaze.UlozVazbu(vazba);
				IdJednotky = null;
			}
			// Starts from all bindings, limits them to the selected building and then to this
			// person. Unless the archive toggle is on, only current bindings remain, and the
			// result is sorted by the default order.
			vazby = SVJManazer.Data.FiltryVazeb.VyfiltrujPodleIdOsoby(SVJManazer.Data.FiltryVazeb.VyfiltrujPodleVybranehoDomu(SVJManazer.Data.Databaze.VratVazby()), osoba.Id);
			if (!(tbtnArchivVazeb.IsChecked ?? false))
			{
				vazby = SVJManazer.Data.FiltryVazeb.VyfiltrujPodleAktualnich(vazby);
			}
			vazby = SVJManazer.Data.FiltryVazeb.SetridDefaultne(vazby);
			gwVazby.ItemsSource = vazby;
			// The count is read from the grid after ItemsSource is set, so it reflects the
			// filtered rows.
			tbCountOfRows.Text = gwVazby.Items.Count.ToString();
		}

		private void ZobrazFotku(Data.Osoba osoba)
		{
			imgFotografie.Source = ObecneStatickeMetody.VratObrazekOsoby(osoba.Fotografie);
		}
		#endregion Vazby
		/// <summary>
		/// The validator returns DateTime.MinValue for an invalid number, and that value is how
		/// both branches below are chosen.
		/// </summary>
		private void NactiDatumNarozeniAVek(Data.Osoba osoba, string rodneCislo, bool upozorniPriNevalidite = true)
		{
			if (!String.IsNullOrEmpty(rodneCislo))
			{
				DateTime datumNarozeni = ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(rodneCislo);
				if (datumNarozeni != DateTime.MinValue)
				{
					// Age is the year difference, lowered by one while this year's birthday is
					// still ahead. For example, a difference of 24 with the birthday not yet
					// reached gives 23.
					var vek = DateTime.Today.Year - datumNarozeni.Year;
					if (datumNarozeni > DateTime.Today.AddYears(-vek))
					{
						vek--;
					}
					tbDatumNarozeni.Content = $"{datumNarozeni.ToShortDateString()} ({vek})";
					return;
				}
				// With an invalid number the label keeps its previous content; the flag controls
				// only whether a warning is shown.
				if (upozorniPriNevalidite)
				{
					MessageBox.Show($"Rodné číslo {rodneCislo} osoby {osoba.PrijemniJmenoAFirma} není validní.", "Nevalidní rodné číslo", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		/// <summary>
		/// Returns true only for a non-empty number that yields a birth date. Otherwise it shows a
		/// warning and returns false; UlozitOsoba calls it only for non-empty input.
		/// </summary>
		private bool ZkontrolujRodneCislo(string rodneCislo)
		{
			if (!String.IsNullOrEmpty(rodneCislo) && ObecneStatickeMetody.ZkontrolujRodneCisloAVratDatumNarozeni(rodneCislo) != DateTime.MinValue)
			{
				return true;
			}
			MessageBox.Show($"Rodné číslo {rodneCislo} není validní.", "Nevalidní rodné číslo", MessageBoxButton.OK, MessageBoxImage.Warning);
			return false;
		}

		private string KopirujFotku(string cestaKSouboruSeSouborem)
		{
			// The person's Id goes before the file name, so photos of two people with the same
			// file name do not share one target.
			ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(SlozkaFotky);
			string nazevSouboru = Data.Id + "_" + System.IO.Path.GetFileName(cestaKSouboruSeSouborem);
			string novaCesta = System.IO.Path.Combine(SlozkaFotky, nazevSouboru);
			// If the copy fails, the person keeps the photo it had.
			try
			{
				// Overwrite is allowed, so picking a file with the same name again for the same
				// person replaces the earlier copy.
				System.IO.File.Copy(cestaKSouboruSeSouborem, novaCesta, true);
			}
			catch
			{
				return Data.Fotografie;
			}
			return novaCesta;
		}

		#region Udalosti
		/// <summary>
		/// Puts the identity group into edit mode directly, passing false as the last argument;
		/// Inicializace calls it for a new person.
		/// </summary>
		public void AktivujEditaciPrvnihoGroupboxu(bool refreshDB = true)
		{
			EditTlacitkoKliknuto(icOsoba, btnEditaceOsoba, PripravitEditaciOsoba, UlozitOsoba, false);
		}

		private void ZobrazDetailJednotky(Data.Jednotka jednotka)
		{
			ZobrazModul(new DetailJednotky(jednotka));
		}

		/// <summary>
		/// In edit mode the plain Ico text box replaces its display control, and the reverse when
		/// the edit ends.
		/// </summary>
		private void PripravitEditaciOsoba(bool editace)
		{
			tbIco.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			rtbIco.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
		}

		private bool UlozitOsoba()
		{
			Data.Prijmeni = tbPrijmeni.Text.Trim();
			Data.Jmeno = tbJmeno.Text.Trim();
			Data.Firma = tbFirma.Text.Trim();
			Data.Ico = tbIco.Text.Trim();
			// Slashes and backslashes are stripped before validation, so "123456/789" is stored as
			// "123456789". An empty value clears the birth number without any check.
			string rodneCislo = tbRodneCislo.Text.Replace("\\", "").Replace("/", "").Trim();
			if (String.IsNullOrEmpty(rodneCislo) || ZkontrolujRodneCislo(rodneCislo))
			{
				Data.RodneCislo = rodneCislo;
				SVJManazer.Data.Databaze.UlozOsobu(Data, false);
				// A new person merged into an existing one goes on as that person, so that the
				// refresh after the save finds it.
				Data = SVJManazer.Data.Databaze.VratOsobu(Data.Id) ?? SVJManazer.Data.Databaze.VratOsoby().First(o => o.Equals(Data));
				return true;
			}
			return false;
		}

		private void PripravitEditaciKontaktniUdaje(bool editace)
		{
			tbEmail.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			rtbEmail.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Contact values are stored as typed, without the trimming applied to the identity fields.
		/// </summary>
		private bool UlozitKontaktniUdaje()
		{
			Data.Adresa = tbAdresa.Text;
			Data.EmailyString = tbEmail.Text;
			Data.TelefonyString = tbTelefon.Text;
			Data.CisloUctu = tbCisloUctu.Text;
			Data.DatovaSchranka = tbDatovaSchranka.Text;
			SVJManazer.Data.Databaze.UlozOsobu(Data, false);
			return true;
		}

		private void PripravitEditaciPodrobnosti(bool editace)
		{
			tbTagy.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			icTagy.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			tbHodnoceni.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbHodnoceni.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			btnZmenitFotku.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			brdFotografie.Background = editace ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Color.FromArgb(85, 255, 255, 255)) ;
		}

		private bool UlozitPodrobnosti()
		{
			Data.TagyString = tbTagy.Text;
			// The cast expects an EnumHodnoceni to be selected; Refresh preselects the stored
			// rating.
			Data.HodnoceniOsoby = (Data.EnumHodnoceni)cbHodnoceni.SelectedItem;
			SVJManazer.Data.Databaze.UlozOsobu(Data, false);
			return true;
		}

		private void PripravitEditaciPohledavky(bool editace)
		{
			tbDluznik.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbDluznik.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbInsolvence.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbInsolvence.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
			tbLikvidace.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
			cbLikvidace.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
		}

		private bool UlozitPohledavky()
		{
			Data.DluznaCastka = tbCastkaPoSplatnosti.Text;
			// IsChecked.Value needs two-state check boxes, because a null value would throw here.
			Data.Dluznik = cbDluznik.IsChecked.Value;
			Data.Insolvence = cbInsolvence.IsChecked.Value;
			Data.Likvidace = cbLikvidace.IsChecked.Value;
			Data.PoznamkyKDluhuAInsolvenci = tbPoznamkyKDluhuAInsolvenci.Text;
			SVJManazer.Data.Databaze.UlozOsobu(Data, false);
			return true;
		}

		/// <summary>
		/// A new binding is saved at once with today's start date, this person and no unit. The
		/// grid then reloads, and the new row opens for editing, which is why UlozitVazby has
		/// nothing left to store.
		/// </summary>
		private void PripravitNovouVazbu(bool editace)
		{
			if (editace)
			{
				// pridani nove vazby
				Data.Vazba vazbaNova = new Data.Vazba { PlatnostOd = DateTime.Today, IdOsoby = Data.Id, PodilNaJednotce = String.Empty };
				SVJManazer.Data.Databaze.UlozVazbu(vazbaNova);
				NactiVazby(Data);
				NastavEditaciVybranehoRadku(gwVazby, vazbaNova);
			}
		}

		/// <summary>
		/// Only a selected Vazba row is put into row editing; with no selection the callback does
		/// nothing.
		/// </summary>
		private void PripravitEditaciVazeb(bool editace)
		{
			if (editace)
			{
				if (gwVazby.SelectedItem != null)
				{
					if (gwVazby.SelectedItem is Data.Vazba vazba)
					{
						NastavEditaciVybranehoRadku(gwVazby, vazba);
					}
				}
			}
		}

		private bool UlozitVazby()
		{
			// ukladani provadim hned
			return true;
		}

		/// <summary>
		/// Copies the notes into Data without calling UlozOsobu here.
		/// </summary>
		private bool UlozitPoznamky()
		{
			Data.Poznamky = ucPoznamky.TextPoznamky;
			return true;
		}

		/// <summary>
		/// Like the notes, the links are only copied into Data, with no database call in this
		/// method.
		/// </summary>
		private bool UlozitOdkazy()
		{
			Data.Odkazy = ucOdkazy.Odkazy;
			return true;
		}
		#endregion Udalosti

		#region Události User Controlu
		private void UcPoznamky_UdalostUlozeniPoznamky()
		{
			// Runs the shared edit cycle on the notes control's own container, button and prepare
			// method, with true as the last argument, unlike the group buttons.
			EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, true);
		}

		private void UcOdkazy_UdalostUlozeniOdkazu()
		{
			EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, true);
		}
		#endregion Události User Controlu

		#region Události Tlačítek
		private void btnEditaceOsoba_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icOsoba, btnEditaceOsoba, PripravitEditaciOsoba, UlozitOsoba);
		}

		private void btnEditaceKontaktniUdaje_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icKontaktniUdaje, btnEditaceKontaktniUdaje, PripravitEditaciKontaktniUdaje, UlozitKontaktniUdaje);
		}

		private void btnEditacePodrobnosti_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icPodrobnosti, btnEditacePodrobnosti, PripravitEditaciPodrobnosti, UlozitPodrobnosti);
		}

		private void btnEditacePohledavky_OnClick(object sender, RoutedEventArgs e)
		{
			EditTlacitkoKliknuto(icPohledavky, btnEditacePohledavky, PripravitEditaciPohledavky, UlozitPohledavky);
		}

		/// <summary>
		/// The unit detail opens only outside edit mode, so double-clicks while a row is being
		/// edited stay in the grid.
		/// </summary>
		private void GwVazby_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (!JeVEditaci)
			{
				if (gwVazby.SelectedItem is Data.Vazba vazba)
				{
					ZobrazDetailJednotky(vazba.Jednotka);
				}
			}
		}

		private void btnNovaVazba_Click(object sender, RoutedEventArgs e)
		{
			// A new binding reuses the binding group's edit button, with PripravitNovouVazbu as
			// the prepare step.
			EditTlacitkoKliknuto(icVazby, btnEditaceVazeb, PripravitNovouVazbu, UlozitVazby);
		}

		private void btnEditaceVazeb_Click(object sender, RoutedEventArgs e)
		{
			if (gwVazby.SelectedItem != null)
			{
				EditTlacitkoKliknuto(icVazby, btnEditaceVazeb, PripravitEditaciVazeb, UlozitVazby);
			}
		}

		private void btnSmazatVazby_Click(object sender, RoutedEventArgs e)
		{
			// The confirmation text and the database delete method are handed to the base class
			// helper along with the grid.
			SmazVybraneRadky(gwVazby, "Chcete opravdu smazat spojení osoby s vybranými jednotkami?", SVJManazer.Data.Databaze.SmazVazbu);
		}


		private void tbtnPodrobnostiVazeb_Click(object sender, RoutedEventArgs e)
		{
			// Only true counts as checked, so a null state hides the three detail columns.
			Visibility viditelne = tbtnPodrobnostiVazeb.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
			dgtcPodilJednotkyNaDome.Visibility = viditelne;
			dgtcPodilVlastneneCastiJednNaDome.Visibility = viditelne;
			dgtcSpoluvlastniciJednotky.Visibility = viditelne;
		}

		private void btnKontrolaIR_Click(object sender, RoutedEventArgs e)
		{
			ZobrazDialogKontrolyDatZIR();
		}

		public void ZobrazDialogKontrolyDatZIR()
		{
			NacitaniZIR2 novyUserControl = new NacitaniZIR2();
			Window okno=new Window
			{
				Title = "Kontrola změn v IR",
				Content = novyUserControl,
				ShowInTaskbar = false,
				WindowStyle = WindowStyle.SingleBorderWindow,
				ResizeMode = ResizeMode.NoResize,
				SizeToContent = SizeToContent.WidthAndHeight,
				MinWidth = 1000,
				MaxWidth = 1000,
				MinHeight = 150,
				MaxHeight = 800,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Owner = Window.GetWindow(this)
			};
			// The check runs on the person before the dialog opens. ShowDialog blocks until the
			// dialog closes, and the Refresh afterwards reloads the person so any changes from the
			// dialog show.
			novyUserControl.ZkonrolujOsobuPodleIR(Data);
			okno.ShowDialog();
			Refresh();
		}

		private void btnKontrolaSJ_Click(object sender, RoutedEventArgs e)
		{
			SJ soudniJednani = new SJ();
			soudniJednani.ZkontrolujOsobyVSoudnichJednanich(new List<Data.Osoba> { Data });
		}

		private void btnKontrolaJustice_Click(object sender, RoutedEventArgs e)
		{
			// Without an Ico there is nothing to look up, so the click does nothing.
			if (!String.IsNullOrEmpty(Data.Ico))
			{
				Justice justice = new Justice();
				justice.ZkontrolujIcoVJustici(Data.Ico);
			}
		}

		private void btnZmenitFotku_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dialogOkno = new OpenFileDialog
			{
				Filter = "Obrázky (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF",
				Multiselect = false
			};
			if (dialogOkno.ShowDialog(Window.GetWindow(this)) == true)
			{
				Data.Fotografie = KopirujFotku(dialogOkno.FileName);
			}
			// Only the photo is redrawn; a full Refresh would reset the tags and rating being
			// edited in the same group.
			ZobrazFotku(Data);
		}

		private void btnPoslatEmail_Click(object sender, RoutedEventArgs e)
		{
			// Copies the addresses to the clipboard instead of sending anything, and does nothing
			// when there are none.
			if (!String.IsNullOrEmpty(Data.EmailyString))
			{
				Clipboard.SetText(Data.EmailyString);
				MessageBox.Show("E-mail byl zkopírován do schránky. Pro jeho vložení stisknětě Ctrl+V.", "E-mail zkopírován", MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		private void btnPrehledOsoba_Click(object sender, RoutedEventArgs e)
		{
			TiskOsoba prehled = new TiskOsoba();
			// Any exception while building the Word overview is passed to ChybiDLL instead of
			// propagating.
			try
			{
				prehled.VytvorPrehledOOsobe(Data);
			}
			catch (Exception exception)
			{
				ObecneStatickeMetody.ChybiDLL(exception);
			}
		}

		private void btnKopirovatEmaily_Click(object sender, RoutedEventArgs e)
		{
			if (String.IsNullOrEmpty(Data.EmailyString))
			{
				return;
			}
			Clipboard.SetText(Data.EmailyString);
			MessageBox.Show("E-maily byly zkopírovány do schránky. Pro jejich vložení v jiné aplikaci stisknětě Ctrl+V.", "Úspěšně zkopírováno", MessageBoxButton.OK, MessageBoxImage.Information);
		}

		private void btnKopirovatData_Click(object sender, RoutedEventArgs e)
		{
			ExportKontaktu export = new ExportKontaktu();
			export.KopirujNeboExportujUdajeOsob(new List<Data.Osoba> { Data }, this);
		}

		private void btnExportovatData_Click(object sender, RoutedEventArgs e)
		{
			ExportKontaktu export = new ExportKontaktu();
			// The CSV export also receives the selected building's name.
			export.ExportujOsoby(new List<Data.Osoba> { Data }, SVJManazer.Data.Databaze.VybranyDum.Nazev);
		}

		private void GwVazby_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			NastavViditelnaTlacitkaVazeb();
		}

		private void btnMaximalizovat_Click(object sender, RoutedEventArgs e)
		{
			// Walks three ItemsControl parents up from the clicked button. If the layout does not
			// match that pattern, the click does nothing.
			if (sender is Button tlacitko && tlacitko.Parent is ItemsControl hlavickaDlazdice && hlavickaDlazdice.Parent is ItemsControl dlazdice && dlazdice.Parent is ItemsControl icCelyModul)
			{
				MaximalizaceDlazdice(icVazby, icCelyModul, tlacitko);
			}
		}
		#endregion Události Tlačítek
	}
}

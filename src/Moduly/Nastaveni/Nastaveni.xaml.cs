/*
 * Settings page for houses and their licences, users, colour themes, backups and change logging,
 * all read and written through the static Databaze. Refresh reloads each section and then applies
 * the current user's MENIT_NASTAVENI right, which hides the editing buttons and disables the
 * theme, licence and backup-frequency controls. The licence and user dialogs are not opened here.
 * The page only raises UdalostZobrazAktivaciLicence or UdalostZobrazPrihlaseni and leaves the work
 * to subscribers. Theme, backup-frequency and logging changes are saved as soon as the control
 * changes, and deleting a house or restoring a backup saves and then restarts the program.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using SVJManazer.Data;
using SVJManazer.Properties;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Nastaveni
{
	/// <summary>
	/// Interaction logic for Nastaveni.xaml
	/// </summary>
	public partial class Nastaveni : ObecnyUserControl
	{
		/// <summary>
		/// Receives null when a new licence is requested, and the selected house when one is
		/// extended.
		/// </summary>
		public delegate void ZobrazAktivaciLicenceEventHandler(Dum novyDum);

		/// <summary>
		/// A null user asks for a new user, a user for editing that user's rights.
		/// </summary>
		public delegate void ZobrazVytvoreniUzivateleEventHandler(Uzivatel upravovanyUzivatel);

		/// <summary>
		/// Declared with new, so a like-named event of ObecnyUserControl is hidden, and only
		/// handlers attached through a Nastaveni-typed reference are raised here.
		/// </summary>
		public new event ZobrazAktivaciLicenceEventHandler UdalostZobrazAktivaciLicence;

		public new event ZobrazVytvoreniUzivateleEventHandler UdalostZobrazPrihlaseni;

		public Nastaveni()
			=> InitializeComponent();


		public override void Inicializace()
		{
		}

		public override void Refresh()
		{
			var domy = Databaze.VratDomy();

			// Clearing ItemsSource first makes the grid rebind even when VratDomy returns the same
			// collection instance.
			this.dgLicence.ItemsSource = null;
			this.dgLicence.ItemsSource = domy;
			this.tbZadneLicence.Visibility = domy.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

			NactiUzivatele();
			NactiBarvy();
			NactiZalohy();

			ZobrazPosledniZmenuDB();

			// Runs last because the restore and delete buttons depend on the backup selection,
			// which NactiZalohy has just cleared.
			NastavFunkcePodleLicence();
		}

		public override void NastavFunkcePodleLicence()
		{
			// One right decides every editing control on the page.
			bool maPravoMenitNastaveni = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_NASTAVENI");
			this.btnNovyUzivatel.Visibility =
				this.btnSmazatUzivatele.Visibility =
					this.btnNovaLicence.Visibility =
						this.btnSmazatDum.Visibility =
							this.btnProdlouzitLicenci.Visibility =
								this.btnZalohovat.Visibility = maPravoMenitNastaveni ? Visibility.Visible : Visibility.Collapsed;
			// Restore and delete also need a selected backup, and lbxZalohy_SelectionChanged
			// reruns this method so they follow the selection.
			this.btnObnovit.Visibility =
				this.btnSmazat.Visibility = this.lbxZalohy.SelectedValue != null && maPravoMenitNastaveni ? Visibility.Visible : Visibility.Collapsed;
			this.cbBarevneTema.IsEnabled = this.dgLicence.IsEnabled = this.cbCetnostZaloh.IsEnabled = maPravoMenitNastaveni;
		}

		public override void NabidkaTisku(Button btnTisk)
		{
		}

		private void NactiBarvy()
		{
			ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaBarvy);

			var cesty = ObecneStatickeMetody.VratCestyKSouborumVeSlozce(Adresy.SlozkaBarvy, "");

			this.cbBarevneTema.BeginInit();

			this.cbBarevneTema.Items.Clear();
			foreach (var cesta in cesty)
			{
				this.cbBarevneTema.Items.Add(cesta);
			}

			this.cbBarevneTema.EndInit();
			// The stored theme is selected again by string equality with the listed paths; if it
			// is not among them, nothing is selected.
			if (!string.IsNullOrEmpty(Databaze.BarevneTema))
			{
				this.cbBarevneTema.SelectedItem = Databaze.BarevneTema;
			}
		}

		private void NactiZalohy()
		{
			ObecneStatickeMetody.ZkontrolujNeboVytvorSlozku(Adresy.SlozkaZalohy);

			var cesty = ObecneStatickeMetody.VratCestyKSouborumVeSlozce(Adresy.SlozkaZalohy, "bkp");

			this.lbxZalohy.Items.Clear();

			// Backups are listed in descending order of their full path string.
			foreach (var cesta in cesty.OrderByDescending(s => s))
			{
				this.lbxZalohy.Items.Add(cesta);
			}

			this.cbCetnostZaloh.Value = Databaze.CetnostZalohovani;
			this.chbxLogovatZmeny.IsChecked = Databaze.LogovatZmeny;

			// Removing before adding keeps exactly one subscription however often Refresh runs. On
			// the first load the handlers are not yet attached when IsChecked is set, so loading
			// does not save.
			this.chbxLogovatZmeny.Checked -= this.ChbxLogovatZmeny_OnChecked;
			this.chbxLogovatZmeny.Unchecked -= this.ChbxLogovatZmeny_OnChecked;
			this.chbxLogovatZmeny.Checked += this.ChbxLogovatZmeny_OnChecked;
			this.chbxLogovatZmeny.Unchecked += this.ChbxLogovatZmeny_OnChecked;
		}

		private void NactiUzivatele()
		{
			var uzivatele = Databaze.Uzivatele.VsichniUzivatele;

			this.dgUzivatele.ItemsSource = null;
			this.dgUzivatele.ItemsSource = uzivatele;
		}

		private void SmazatDum(Dum dum)
		{
			if (MessageBox.Show($"Opravdu si přejete smazat z databáze dům {dum.Nazev}? " +
			                    "Veškerá data spojená s tímto domem budou smazána. Po smazání bude program restartován.", "Opravdu smazat dům?",
				    MessageBoxButton.YesNo, MessageBoxImage.Question)
			    == MessageBoxResult.Yes)
			{
				// After the confirmed delete the data is saved and the program restarts, so the
				// page is not refreshed.
				Databaze.SmazDum(dum.Id);
				Databaze.UlozDataDoDatabaze();
				ObecneStatickeMetody.RestartProgramu();
			}
		}

		private void SmazatUzivatele(Uzivatel uzivatel)
		{
			if (MessageBox.Show($"Opravdu si přejete smazat uživatele {uzivatel.Login}?", "Opravdu smazat uživatele?",
				    MessageBoxButton.YesNo, MessageBoxImage.Question)
			    == MessageBoxResult.Yes)
			{
				Databaze.Uzivatele.SmazatUzivatele(uzivatel);
				// User changes are persisted with UlozDataDoUzivatele, not the UlozDataDoDatabaze
				// used for the other settings here.
				Databaze.UlozDataDoUzivatele();
				this.Refresh();
			}
		}

		private void ZobrazPosledniZmenuDB()
		{
			this.tbPosledniZmenaDatabaze.Text = Databaze.PosledniZmena.ToString(CultureInfo.CurrentCulture);
			this.tbNaposledyZmenil.Text = Databaze.NaposledyZmenil;
		}

		private void PripravitEditaciBarvy(bool editace)
		{
			if (editace)
			{
				this.cbBarevneTema.Visibility = Visibility.Visible;
			}
		}

		private bool UlozitBarvy()
		{
			// Clearing every merged dictionary and adding Resources.xaml back first drops the
			// previously applied theme, so themes do not stack.
			Application.Current.Resources.MergedDictionaries.Clear();
			Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
			{
				Source = new Uri("Resources.xaml", UriKind.Relative),
			});
			// With nothing selected and a stored theme other than Resources/default.xaml, the
			// default theme is applied and stored.
			if (this.cbBarevneTema.SelectedItem == null && Databaze.BarevneTema != "Resources/default.xaml")
			{
				Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
				{
					Source = new Uri("Resources/default.xaml", UriKind.Relative),
				});
				Databaze.BarevneTema = "Resources/default.xaml";
				Databaze.UlozDataDoDatabaze();
				return true;
			}

			// The selected path is read as XAML, and its root must be a ResourceDictionary or the
			// cast throws. The path is stored only after the theme has loaded.
			if (Databaze.BarevneTema != this.cbBarevneTema.SelectedItem.ToString())
			{
				using (var reader = XmlReader.Create(this.cbBarevneTema.SelectedItem.ToString()))
				{
					Application.Current.Resources.MergedDictionaries.Add((ResourceDictionary)System.Windows.Markup.XamlReader.Load(reader));
				}

				Databaze.BarevneTema = this.cbBarevneTema.SelectedItem.ToString();
				Databaze.UlozDataDoDatabaze();
			}

			return true;
		}

		private bool UlozitZalohovani()
		{
			if (this.cbCetnostZaloh.Value != null)
			{
				// An empty field is ignored, and a value equal to the stored one causes no save.
				if (Databaze.CetnostZalohovani != this.cbCetnostZaloh.Value.Value)
				{
					Databaze.CetnostZalohovani = this.cbCetnostZaloh.Value.Value;
					Databaze.UlozDataDoDatabaze();
				}
			}

			return true;
		}

		private void Zalohovat()
		{
			Databaze.ZazalohujDatabazi();
			// Reloading the list makes the new backup file appear.
			this.NactiZalohy();
		}

		private void Obnovit()
		{
			// Yes is the dialog's default button. After a confirmed restore, the chosen backup's
			// data is saved as current and the program restarts.
			if (this.lbxZalohy.SelectedValue != null
				&& MessageBox.Show($"Při obnovení databáze se program automaticky ukončí a zase spustí. " +
				               $"Chcete obnovu databáze skutečně provést?", "Obnovení databáze",
					MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes)
				== MessageBoxResult.Yes)
			{
				Databaze.ZaktualizujDataZDatabaze(this.lbxZalohy.SelectedValue.ToString());
				Databaze.UlozDataDoDatabaze();
				ObecneStatickeMetody.RestartProgramu();
			}
		}

		private void Smazat()
		{
			if (this.lbxZalohy.SelectedValue != null)
			{
				ObecneStatickeMetody.SmazSoubor(this.lbxZalohy.SelectedValue.ToString());
			}

			// The list is reloaded even when nothing was selected to delete.
			this.NactiZalohy();
		}

		private void ChbxLogovatZmeny_OnChecked(object sender, RoutedEventArgs e)
		{
			// Both Checked and Unchecked are routed here, so the stored flag follows the box in
			// either direction and is saved at once.
			Databaze.LogovatZmeny = this.chbxLogovatZmeny.IsChecked.Value;
			Databaze.UlozDataDoDatabaze();
		}

		public void ZobrazDialogAktivaceNeboProdlouzeniLicence(Dum dum)
		{
			this.UdalostZobrazAktivaciLicence?.Invoke(dum);
		}

		public void ZobrazDialogVytvoreniUzivatele(Uzivatel upravovanyUzivatel = null)
		{
			this.UdalostZobrazPrihlaseni?.Invoke(upravovanyUzivatel);
		}

		#region Udalosti GUI

		private void btnNovaLicence_OnClick(object sender, RoutedEventArgs e)
		{
			this.ZobrazDialogAktivaceNeboProdlouzeniLicence(null);
		}

		private void btnProdlouzitLicenci_OnClick(object sender, RoutedEventArgs e)
		{
			if (this.dgLicence.SelectedItem != null)
			{
				// A selected row that is not a Dum reaches subscribers as null, just like a
				// request for a new licence.
				this.ZobrazDialogAktivaceNeboProdlouzeniLicence(this.dgLicence.SelectedItem as Dum);
			}
			//else nic
		}

		private void dgLicence_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (this.dgLicence.SelectedItem != null)
			{
				this.ZobrazDialogAktivaceNeboProdlouzeniLicence(this.dgLicence.SelectedItem as Dum);
			}
			//else nic
		}

		private void cbBarevneTema_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only a theme other than the stored one is saved. The selection NactiBarvy restores,
			// and the empty one left when it clears the list, change nothing.
			if (this.cbBarevneTema.SelectedItem != null && this.cbBarevneTema.SelectedItem.ToString() != Databaze.BarevneTema)
			{
				this.UlozitBarvy();
			}
		}

		private void btnZalohovat_OnClick(object sender, RoutedEventArgs e)
		{
			this.Zalohovat();
		}

		private void btnObnovit_OnClick(object sender, RoutedEventArgs e)
		{
			this.Obnovit();
		}

		private void btnSmazat_OnClick(object sender, RoutedEventArgs e)
		{
			this.Smazat();
		}

		private void cbCetnostZaloh_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// UlozitZalohovani skips the save when the value already equals the stored one, so
			// showing the stored value writes nothing.
			this.UlozitZalohovani();
		}

		private void lbxZalohy_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.NastavFunkcePodleLicence();
		}

		private void btnSmazatDum_OnClick(object sender, RoutedEventArgs e)
		{
			if (this.dgLicence.SelectedItem != null)
			{
				this.SmazatDum(this.dgLicence.SelectedItem as Dum);
			}
			//else nic
		}

		private void btnSmazatUzivatele_OnClick(object sender, RoutedEventArgs e)
		{
			if (this.dgUzivatele.SelectedItem != null)
			{
				this.SmazatUzivatele(this.dgUzivatele.SelectedItem as Uzivatel);
			}
			//else nic
		}

		private void btnNovyUzivatel_OnClick(object sender, RoutedEventArgs e)
		{
			this.ZobrazDialogVytvoreniUzivatele();
		}

		private void dgUzivatele_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only a user with the settings right may change another user's rights.
			if (this.dgUzivatele.SelectedItem != null && Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_NASTAVENI"))
			{
				this.ZobrazDialogVytvoreniUzivatele(this.dgUzivatele.SelectedItem as Uzivatel);
			}
		}

		private void btnOtevritLog_OnClick(object sender, RoutedEventArgs e)
		{
			// The log file is looked for in the backup folder, and any exception while opening it
			// is caught and ignored.
			try
			{
				ObecneStatickeMetody.OtevriOdkazNeboDokumentRelative(Path.Combine(Adresy.SlozkaZalohy, "zmenyDatabaze.log"));
			}
			catch
			{
			}
		}

		#endregion
	}
}

/*
 * Shows the units of the selected house in a grid, filtered by entrance, floor, unit type and
 * search text, and lets the user pick one or more of them. Inicializace fills the three combo
 * boxes and hooks their changes to a refresh. Refresh chains the filters and sorts the result into
 * the grid. Each grid selection change rebuilds VybraneJednotky and enables OK. OK closes the
 * hosting window and keeps the list, while Cancel sets it to null first, so null after closing
 * marks a cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SVJManazer.Data;
using SVJManazer.UserControly;

namespace SVJManazer.Moduly.Jednotky
{
	/// <summary>
	/// Interaction logic for VyberJednotky.xaml
	/// </summary>
	public partial class VyberJednotky : ObecnyUserControl
	{

		public List<Jednotka> VybraneJednotky { get; set; }
		public VyberJednotky()
		{
			this.InitializeComponent();
			this.VybraneJednotky = new List<Jednotka>();
		}

		public override void Inicializace()
		{
			// Each SelectionChanged handler is attached only after SelectedIndex is set, so
			// picking the initial first entries does not start a refresh before all three combos
			// are filled.
			this.cbVchod.ItemsSource = ObecneStatickeMetody.VratVsechnyVchody(true);
			this.cbVchod.SelectedIndex = 0;
			this.cbVchod.SelectionChanged += this.UdalostRefreshVnitrnihoControlu;

			this.cbPatro.ItemsSource = ObecneStatickeMetody.VratVsechnyPatra(true);
			this.cbPatro.SelectedIndex = 0;
			this.cbPatro.SelectionChanged += this.UdalostRefreshVnitrnihoControlu;

			this.cbTyp.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyJednotek(true);
			this.cbTyp.SelectedIndex = 0;
			this.cbTyp.SelectionChanged += this.UdalostRefreshVnitrnihoControlu;
		}

		public override void Refresh()
		{
			var hledanyText = this.tbHledaniVsechny.Text.ToLower();
			// The as-casts yield null for an empty combo or an item of another type; vchod and
			// patro may reach the filters as null.
			var vchod = this.cbVchod.SelectedItem as Vchod;
			var patro = this.cbPatro.SelectedItem as Patro;
			var typJednotky = this.cbTyp.SelectedItem as TypJednotky;

			// With no unit type selected, the grid keeps whatever it showed before.
			if (typJednotky != null)
			{
				// Each filter narrows the previous result in the order type, entrance, floor,
				// search text, and the default sort is applied last.
				var jednotkySHledanymTypem = FiltryJednotek.VyfiltrujPodleTypuJednotky(Databaze.VybranyDum.Jednotky, typJednotky.Id);
				var jednotkySHledanymVchodem = FiltryJednotek.VyfiltrujPodleVchodu(jednotkySHledanymTypem, vchod);
				var jednotkySHledanymPatrem = FiltryJednotek.VyfiltrujPodlePatra(jednotkySHledanymVchodem, patro);
				var jednotkySHledanymTextem = FiltryJednotek.VyfiltrujPodleHledanehoTextu(jednotkySHledanymPatrem, hledanyText);

				var jednotky = FiltryJednotek.SetridDefaultne(jednotkySHledanymTextem).ToList();
				this.gwVsechnyJednotky.ItemsSource = jednotky;
				if (jednotky.Count() != 0)
				{
					// Selecting the first row raises gwVsechnyJednotky_SelectionChanged, which
					// fills VybraneJednotky and enables OK without a click.
					this.gwVsechnyJednotky.SelectedIndex = 0;
				}
			}
		}

		public override void NastavFunkcePodleLicence()
		{
		}

		public override void NabidkaTisku(Button btnTisk)
		{
		}

		private void Close()
		{
			(this.Parent as Window)?.Close();
		}

		private void tbHledaniJednotky_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				this.Refresh();
			}
		}

		private void gwVsechnyJednotky_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// An emptied selection (also an emptied grid) empties VybraneJednotky and disables OK.
			if (this.gwVsechnyJednotky.SelectedItem != null)
			{
				// A new list is built on every change, so a reference taken earlier keeps the old
				// selection.
				this.VybraneJednotky = new List<Jednotka>();
				foreach (Jednotka jednotka in this.gwVsechnyJednotky.SelectedItems.OfType<Jednotka>())
				{
					this.VybraneJednotky.Add(jednotka);
				}

				this.btnOk.IsEnabled = true;
			}
			else
			{
				this.VybraneJednotky = new List<Jednotka>();
				this.btnOk.IsEnabled = false;
			}
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			// Null sets a cancel apart from OK, which keeps the list even when it is empty.
			this.VybraneJednotky = null;
			this.Close();
		}
	}
}

/*
 * Lists the tasks of the selected house, filtered by task type, search text and two toggle
 * buttons, and opens DetailUkolu for a new task or a chosen one. Inicializace builds one radio
 * button per task type on the first call only and selects the first type; clicking a button stores
 * the matching type and reruns Refresh. Refresh chains the filters, sorts, binds the grid and
 * updates the row count and the empty-list notice. The delete and resolve handlers save the
 * database before refreshing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using SVJManazer.Data;

namespace SVJManazer.Moduly.Ukoly
{
  public partial class Ukoly : UserControly.ObecnyUserControl
  {
    /// <summary>
    /// Holds all task types, loaded once; null means Inicializace has not run yet.
    /// </summary>
    private List<Data.TypUkolu> _vsechnyTypyUkolu { get; set; }
    /// <summary>
    /// The type whose tasks are listed, matched from a clicked button's caption.
    /// </summary>
    private Data.TypUkolu _vybranyTypUkolu { get; set; }

    public Ukoly()
    {
      InitializeComponent();
    }

    public override void Inicializace()
    {
      if (_vsechnyTypyUkolu == null)
      {
        _vsechnyTypyUkolu = ObecneStatickeMetody.VratVsechnyTypyUkolu(true);
        _vybranyTypUkolu = _vsechnyTypyUkolu.FirstOrDefault();
        VygenerujTlacitkaTypuUkolu(_vsechnyTypyUkolu);
      }
    }

    public override void Refresh()
    {
      // The search text is lower-cased before filtering, so "Výtah" becomes "výtah".
      string vyhledavanyText = tbHledani.Text.ToLower();
      IEnumerable<Data.Ukol> ukoly = Databaze.VybranyDum.Ukoly
        .VyfiltrujPodleTypuUkolu(_vybranyTypUkolu.Id)
        .VyfiltrujPodleHledanehoTextu(vyhledavanyText);

      // An unchecked or undetermined archive toggle keeps only unresolved tasks; the postponed
      // toggle applies its own filter in the same way.
      if (!tbtnArchivUkolu.IsChecked.HasValue || !tbtnArchivUkolu.IsChecked.Value)
        ukoly = ukoly.VyfiltrujPodleNevyresenychUkolu();
      if (!tbtnOdlozene.IsChecked.HasValue || !tbtnOdlozene.IsChecked.Value)
        ukoly = ukoly.VyfiltrujPodleOdlozenychUkolu();

      ukoly = ukoly.SetridDefaultne();

      dgUkoly.ItemsSource = ukoly;
      // The count is read from the grid after binding, so it reflects every filter.
      tbCountOfRows.Text = dgUkoly.Items.Count.ToString();
      tbZadnyUkol.Visibility = dgUkoly.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    public override void NastavFunkcePodleLicence()
    {
      bool lzeEditovat = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
      // Edit, delete and resolve need both the right and a selection; new needs only the right.
      btnEditaceZavady.Visibility = btnSmazatZavadu.Visibility = btnVyreseno.Visibility = (lzeEditovat && dgUkoly.SelectedItems.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
      btnNovaZavada.Visibility = lzeEditovat ? Visibility.Visible : Visibility.Collapsed;
    }
    public override void NabidkaTisku(Button btnTisk)
    {
      MenuItem itemPrehledUkolu = new MenuItem() { Header = "Exportovat úkoly (Excel)" };
      itemPrehledUkolu.Click += btnPrehledOUkolechDoExcelu_Click;
      btnTisk.ContextMenu.Items.Add(itemPrehledUkolu);
    }

    private void VygenerujTlacitkaTypuUkolu(List<TypUkolu> polozky)
    {
      spTlacitkaTypuUkolu.Children.Clear();
      for (int i = 0; i < polozky.Count; i++)
      {
        // A NaN width lets each button size to its caption. The first button starts checked to
        // match _vybranyTypUkolu, which is the first type.
        RadioButton radioButton = new RadioButton()
        {
          Content = polozky[i].Nazev,
          Style = (Style)TryFindResource("ToggleButtonStandardStyle"),
          Width = double.NaN
        };

        radioButton.Click += btnTypUkolu_Click;
        spTlacitkaTypuUkolu.Children.Add(radioButton);
        if (i == 0)
          radioButton.IsChecked = true;
      }
    }

    private void ZobrazDetailUkolu(Data.Ukol ukol)
    {
      ZobrazModul(new DetailUkolu(ukol));
    }

    #region Události
    private void dgUkoly_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (dgUkoly.SelectedItem != null)
        ZobrazDetailUkolu(dgUkoly.SelectedItem as Data.Ukol);
    }

    private void tbHledani_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
        Refresh();
    }

    private void btnNovyUkol_Click(object sender, RoutedEventArgs e)
    {
      // Passing null opens the detail for a new task.
      ZobrazDetailUkolu(null);
    }

    private void btnEditaceUkolu_Click(object sender, RoutedEventArgs e)
    {
      if (dgUkoly.SelectedItem != null)
        ZobrazDetailUkolu(dgUkoly.SelectedItem as Data.Ukol);
    }

    private void btnSmazatUkol_Click(object sender, RoutedEventArgs e)
    {
      if (dgUkoly.SelectedItems.Count == 0)
        return;

      if (MessageBox.Show("Chcete opravdu smazat vybrané úkoly?", "Smazat úkoly", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
      {
        // Every selected task is removed by id, and then the database is saved once.
        foreach (var ukol in dgUkoly.SelectedItems)
          Databaze.VybranyDum.SmazUkol((ukol as Data.Ukol).Id);

        Databaze.UlozDataDoDatabaze();
        Refresh();
      }
    }

    private void btnVyreseno_Click(object sender, RoutedEventArgs e)
    {
      // Only SelectedItem is marked resolved today, even when several rows are selected.
      if (dgUkoly.SelectedItem == null)
        return;

      Data.Ukol vyresenyUkol = dgUkoly.SelectedItem as Data.Ukol;
      vyresenyUkol.DatumVyreseni = System.DateTime.Today;
      vyresenyUkol.StavUkolu = Ukol.StavUkoluEnum.vyřešeno;
      Databaze.UlozDataDoDatabaze();
      Refresh();
    }

    private void btnPrehledOUkolechDoExcelu_Click(object sender, RoutedEventArgs e)
    {
      ExportATisk.TiskUkoly tiskUkoly = new ExportATisk.TiskUkoly();
      try
      {
        // Only the rows currently in the grid are exported, so the active filters apply.
        tiskUkoly.VytvorPrehledOUkolechVExcelu(dgUkoly.Items.OfType<Data.Ukol>().ToList());
      }
      catch (System.Exception ex)
      {
        ObecneStatickeMetody.ChybiDLL(ex);
      }
    }

    private void DgUkoly_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      NastavFunkcePodleLicence();
    }

    private void btnTypUkolu_Click(object sender, RoutedEventArgs e)
    {
      if (sender is ToggleButton kliknuteTlacitko)
      {
        // Types are matched by name, so when two types share a name the first one wins.
        _vybranyTypUkolu = _vsechnyTypyUkolu.FirstOrDefault(r => r.Nazev == kliknuteTlacitko.Content.ToString());
        Refresh();
      }
    }
    #endregion

  }
}

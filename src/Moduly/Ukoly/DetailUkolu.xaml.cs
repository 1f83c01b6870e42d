/*
 * Shows one task of the selected house and lets the user edit its basic data, notes, links and
 * assignments. The constructor takes the task, or null for a new one, and hooks the save events of
 * the notes and links controls. Refresh reloads the task by id, or creates a blank one dated now,
 * and fills each read-only text block and its edit control side by side. Each editable section
 * goes through EditTlacitkoKliknuto with two methods: one swaps the display and edit controls, and
 * one writes the values back into Data. Data is the state that every handler reads and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SVJManazer.Data;

namespace SVJManazer.Moduly.Ukoly
{
  public partial class DetailUkolu : UserControly.ObecnyUserControl
  {
    /// <summary>
    /// The task being shown. It is null before the first Refresh when the control opens for a new
    /// task, and it is replaced by the stored copy on each Refresh and each save.
    /// </summary>
    private Data.Ukol Data { get; set; }
    public DetailUkolu(Data.Ukol ukol)
    {
      InitializeComponent();
      Data = ukol;
      ucPoznamky.UdalostUlozeniPoznamky += UcPoznamky_UdalostUlozeniPoznamky;
      ucOdkazy.UdalostUlozeniOdkazu += UcOdkazy_UdalostUlozeniOdkazu;
    }

    public override void Inicializace()
    {
      // These are the buttons that start editing, handed to the base control as this control's
      // edit buttons.
      TlacitkaUserControlu = new List<Control>() { btnEditaceZakladniUdaje, ucPoznamky.btnEditacePoznamky, ucOdkazy.BtnEditOdkazy, btnSmazatPovereni, btnEditacePovereni, btnNovePovereni };

      // The combo boxes get every enum value and start on the first one, so a new task begins with
      // the first state and priority; Refresh then selects the task's own values.
      cbStavUkolu.ItemsSource = Enum.GetValues(typeof(Data.Ukol.StavUkoluEnum));
      cbStavUkolu.SelectedIndex = 0;

      cbPrioritaUkolu.ItemsSource = Enum.GetValues(typeof(Data.Ukol.PrioritaUkoluEnum));
      cbPrioritaUkolu.SelectedIndex = 0;

      cbTypUkolu.ItemsSource = ObecneStatickeMetody.VratVsechnyTypyUkolu(false);
      cbTypUkolu.SelectedIndex = 0;

      // With no task given, basic data opens straight in edit mode so a new task can be filled in.
      if (Data == null)
        EditTlacitkoKliknuto(icZakladniUdaje, btnEditaceZakladniUdaje, PripravitEditaciZakladniUdaje, UlozitZakladniUdaje, true);
    }

    public override void Refresh()
    {
      // A known task is looked up again by its id, so the view shows the stored version; if that
      // finds nothing, or no task was given, a new task reported now takes its place.
      if (Data != null)
        Data = Databaze.VybranyDum.Ukoly.VyfiltrujPodleId(Data.Id);
      if (Data == null)
        Data = new Data.Ukol() { DatumNahlaseni = DateTime.Now };

      tbPopis.Text = Data.Nazev;
      tbStavUkolu.Text = Data.StavUkolu.ToString();
      cbStavUkolu.SelectedItem = Data.StavUkolu;
      tbPrioritaUkolu.Text = Data.PrioritaUkolu.ToString();
      cbPrioritaUkolu.SelectedItem = Data.PrioritaUkolu;
      // The task type may be null, and is then shown as empty text.
      tbTypUkolu.Text = (Data.TypUkolu != null) ? Data.TypUkolu.ToString() : string.Empty;
      cbTypUkolu.SelectedItem = Data.TypUkolu;

      tbDatumZacatku.Text = Data.DatumNahlaseniString;
      dtpckrDatumZacatku.Value = Data.DatumNahlaseni;

      tbDatumVyreseni.Text = Data.DatumVyreseniString;
      dtpckrDatumVyreseni.Value = Data.DatumVyreseni;

      ucPoznamky.TextPoznamky = Data.Poznamky;

      // The links control gets the task's collection and then redraws itself.
      ucOdkazy.Odkazy = Data.Odkazy;
      ucOdkazy.Refresh();

      NactiPovereni();
    }

    public override void NastavFunkcePodleLicence()
    {
      // While a section is being edited the buttons are left as editing set them.
      if (JeVEditaci)
        return;

      bool lzeEditovat = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
      // Delete and edit need both the right and at least one selected assignment row.
      btnSmazatPovereni.Visibility = btnEditacePovereni.Visibility = (lzeEditovat && dgPovereni.SelectedItems.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
      btnEditaceZakladniUdaje.Visibility = lzeEditovat ? Visibility.Visible : Visibility.Collapsed;
    }

    public override void NabidkaTisku(Button btnTisk)
    {
      MenuItem itemPrehledUkoluExcel = new MenuItem() { Header = "Exportovat úkol (Excel)" };
      itemPrehledUkoluExcel.Click += btnPrehledUkoluDoExcelu_Click;
      btnTisk.ContextMenu.Items.Add(itemPrehledUkoluExcel);
    }

    private void NactiPovereni()
    {
      // Newest assignments come first.
      dgPovereni.ItemsSource = Data.PovereniUkolem.OrderByDescending(pr => pr.Datum);
    }

    private void PripravitEditaciZakladniUdaje(bool editace)
    {
      // Each display block is hidden while its edit control is shown, and the reverse when editing
      // ends.
      tbStavUkolu.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
      cbStavUkolu.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

      tbPrioritaUkolu.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
      cbPrioritaUkolu.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

      tbDatumZacatku.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
      dtpckrDatumZacatku.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

      tbDatumVyreseni.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
      dtpckrDatumVyreseni.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;

      tbTypUkolu.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
      cbTypUkolu.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
    }


    private bool UlozitZakladniUdaje()
    {
      // The name is trimmed. Combo values are copied only when something is selected, so an empty
      // selection keeps the old value.
      Data.Nazev = tbPopis.Text.Trim();

      if (cbTypUkolu.SelectedItem != null)
        Data.TypUkolu = cbTypUkolu.SelectedItem as Data.TypUkolu;
      if (cbStavUkolu.SelectedItem != null)
        Data.StavUkolu = (Ukol.StavUkoluEnum)cbStavUkolu.SelectedItem;
      if (cbPrioritaUkolu.SelectedItem != null)
        Data.PrioritaUkolu = (Ukol.PrioritaUkoluEnum)cbPrioritaUkolu.SelectedItem;

      // A cleared date picker stores DateTime.MinValue rather than null, so an empty resolution
      // date becomes 1 January of year 1.
      if (dtpckrDatumZacatku.Value.HasValue)
        Data.DatumNahlaseni = dtpckrDatumZacatku.Value.Value;
      else
        Data.DatumNahlaseni = DateTime.MinValue;

      if (dtpckrDatumVyreseni.Value.HasValue)
        Data.DatumVyreseni = dtpckrDatumVyreseni.Value.Value;
      else
        Data.DatumVyreseni = DateTime.MinValue;

      // The task is saved first and then fetched again, so Data points at the stored object.
      Databaze.VybranyDum.UlozUkol(Data);
      // A new task stored into the task of the same name goes on as that task, so that the
      // refresh after the save finds it.
      Data = Databaze.VybranyDum.Ukoly.VyfiltrujPodleId(Data.Id) ?? Databaze.VybranyDum.Ukoly.VyfiltrujPodleNazvu(Data.Nazev);

      return true;
    }

    private void PripravitNovePovereni(bool editace)
    {
      if (editace)
      {
        // The new assignment, dated today, is added to the task and the grid reloaded before row
        // editing starts, so the row exists in the grid when it is put into edit mode.
        PovereniUkolem pu = new PovereniUkolem()
        {
          Datum = DateTime.Today,
        };
        Data.UlozPovereniUkolem(pu);
        NactiPovereni();
        NastavEditaciVybranehoRadku(dgPovereni, pu, true);
      }
    }

    private void PripravitEditaciPovereni(bool editace)
    {
      if (editace)
      {
        if (dgPovereni.SelectedItem != null)
        {
          // Only a selected row that really is a PovereniUkolem enters row editing.
          PovereniUkolem povereni = dgPovereni.SelectedItem as PovereniUkolem;
          if (povereni != null)
            NastavEditaciVybranehoRadku(dgPovereni, povereni, true);
        }
      }
    }

    private bool UlozitPovereni()
    {
      return true;
    }

    private bool UlozitPoznamky()
    {
      // This only copies the notes text into Data.
      Data.Poznamky = ucPoznamky.TextPoznamky;
      return true;
    }

    private bool UlozitOdkazy()
    {
      Data.Odkazy = ucOdkazy.Odkazy;
      return true;
    }

    private void UcPoznamky_UdalostUlozeniPoznamky()
    {
      // The notes control raises this when it saves; the notes section is run through the edit
      // toggle with UlozitPoznamky so the text reaches Data.
      EditTlacitkoKliknuto(ucPoznamky.IcPoznamky, ucPoznamky.BtnEditacePoznamky, ucPoznamky.PripravitEditaciPoznamky, UlozitPoznamky, true);
    }

    private void UcOdkazy_UdalostUlozeniOdkazu()
    {
      EditTlacitkoKliknuto(ucOdkazy.IcOdkazy, ucOdkazy.BtnEditOdkazy, ucOdkazy.PripravitEditaciOdkazy, UlozitOdkazy, true);
    }

    #region Události
    private void btnEditaceZakladniUdaje_OnClick(object sender, RoutedEventArgs e)
    {
      EditTlacitkoKliknuto(icZakladniUdaje, btnEditaceZakladniUdaje, PripravitEditaciZakladniUdaje, UlozitZakladniUdaje, true);
    }

    private void btnSmazatPovereni_Click(object sender, RoutedEventArgs e)
    {
      // The confirmation text and Data.SmazPovereniUkolem are passed to SmazVybraneRadky for the
      // selected rows.
      SmazVybraneRadky(dgPovereni, "Chcete opravdu smazat pověření úkolem?", Data.SmazPovereniUkolem);
    }

    private void btnEditacePovereni_Click(object sender, RoutedEventArgs e)
    {
      EditTlacitkoKliknuto(icPovereni, btnEditacePovereni, PripravitEditaciPovereni, UlozitPovereni, true);
    }

    private void btnNovePovereni_Click(object sender, RoutedEventArgs e)
    {
      EditTlacitkoKliknuto(icPovereni, btnEditacePovereni, PripravitNovePovereni, UlozitPovereni, true);
    }

    private void btnPrehledUkoluDoExcelu_Click(object sender, RoutedEventArgs e)
    {
      ExportATisk.TiskUkoly tiskUkoly = new ExportATisk.TiskUkoly();
      try
      {
        // The task is exported together with the assignments that VratVybraneNeboVsechnyObjekty
        // takes from dgPovereni.
        tiskUkoly.VytvorPrehledOPoverenichUkolemVExcelu(Data, ObecneStatickeMetody.VratVybraneNeboVsechnyObjekty<PovereniUkolem>(dgPovereni));
      }
      catch (Exception ex)
      {
        // Any exception during the export is handed to ChybiDLL.
        ObecneStatickeMetody.ChybiDLL(ex);
      }
    }

    private void DgPovereni_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The selection decides whether the assignment delete and edit buttons show. The first group
      // box heading also takes the selected task type, with its first letter made upper case.
      NastavFunkcePodleLicence();
      if (cbTypUkolu.SelectedItem != null)
        tbNazevPrvnihoGroupboxu.Text = ObecneStatickeMetody.ZmenPrvniPismenoNaVelka(cbTypUkolu.SelectedItem.ToString());
    }

    #endregion
  }
}

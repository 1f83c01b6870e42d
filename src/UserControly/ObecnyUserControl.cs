/*
 * Base class for module controls: subclasses supply Inicializace, Refresh,
 * NastavFunkcePodleLicence and NabidkaTisku, and on Loaded the base calls the first three in that
 * order once a user is selected. The edit/save toggle keeps its mode as the string "edit" in a
 * control's Tag, unlocks or locks TextBoxes and hides or restores the module's buttons using Tag
 * markers. Helpers select and edit a DataGrid row, delete selected rows after a prompt, and
 * maximise a tile in a grid layout, keeping its original placement in private fields until it is
 * restored. Events let the host window refresh or switch to another module.
 */
namespace SVJManazer.UserControly
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Data;

    public abstract class ObecnyUserControl : UserControl
    {
        public delegate void RefreshEventHandler();
        public delegate void ZmenaModuluEventHandler(ObecnyUserControl modul);

        /// <summary>
        /// Grid placement saved when a tile is maximised and put back on restore; there is one set
        /// per instance, so only one maximised tile is remembered at a time.
        /// </summary>
        private object puvodniRow;
        private object puvodniColumn;
        private object puvodniRowSpan;
        private object puvodniColumnSpan;
        /// <summary>
        /// The binding, not its current value, is kept so that restoring binds Height again.
        /// </summary>
        private BindingExpression puvodniHeight;
        
        public event RefreshEventHandler UdalostRefreshHlavnihoOkna;
        public event ZmenaModuluEventHandler UdalostZmenaModulu;
        public virtual ContextMenu MenuTisk { get; set; } = null;
        /// <summary>
        /// Buttons hidden while editing; null means there are none to hide.
        /// </summary>
        public virtual List<Control> TlacitkaUserControlu { get; set; } = null;
        public bool JeVEditaci { get; set; }
        public abstract void Inicializace();
        public abstract void Refresh();
        public abstract void NastavFunkcePodleLicence();
        public abstract void NabidkaTisku(Button btnTisk);

        public ObecnyUserControl()
        {
            // Initialisation waits for Loaded, when the control is in the tree and resources can
            // be found.
            Loaded += ObecnyUserControl_Loaded;
        }

        protected void ZobrazModul(ObecnyUserControl modul)
        {
            UdalostZmenaModulu?.Invoke(modul);
        }

        protected void VytvorContextMenuObarveniRadku(DataGrid dg)
        {
            // Closing the menu calls Refresh, so a change made in the colour picker shows at once.
            dg.ContextMenu = new ContextMenu { Template = (ControlTemplate)TryFindResource("ColorPickerContextMenuTemplate") };
            dg.ContextMenu.Closed += UdalostRefreshVnitrnihoControlu;
        }

        internal void RefreshHlavnihoOkna()
        {
            UdalostRefreshHlavnihoOkna?.Invoke();
        }

        /// <summary>
        /// control.Tag equal to "edit" means a second click, which saves. If metodaUlozeni returns
        /// false, nothing is written and Tag and buttons stay in edit mode; otherwise it saves,
        /// leaves edit mode, tells the host window, then refreshes.
        /// </summary>
        internal void EditTlacitkoKliknuto(Control control, Button editButton, Action<bool> metodaPripravyEditace, Func<bool> metodaUlozeni, bool refreshDB = true)
        {
            if (control.Tag as string == "edit")
            {
                if (metodaUlozeni() == false)
                {
                    JeVEditaci = false;
                    return;
                }
                Databaze.UlozDataDoDatabaze();
                metodaPripravyEditace?.Invoke(false);
                PrepniGroupBoxDoReadOnly(control, editButton);
                UdalostRefreshHlavnihoOkna?.Invoke();
                JeVEditaci = false;
                // The screen then shows what was saved, with the values derived from it.
                Refresh();
            }
            else
            {
                // Reloading first means editing starts from the current database state; refreshDB
                // false keeps the data already shown.
                if (refreshDB)
                {
                    Databaze.ZaktualizujDataZDatabaze("");
                    Refresh();
                }
                JeVEditaci = true;
                metodaPripravyEditace?.Invoke(true);
                PrepniGroupBoxDoEditace(control, editButton);
            }
        }

        internal void PrepniGroupBoxDoEditace(Control control, Button editButton)
        {
            // Marks edit mode for the next EditTlacitkoKliknuto call.
            control.Tag = "edit";
            if (TlacitkaUserControlu is not null)
                foreach (Control tlacitko in TlacitkaUserControlu)
                    if (tlacitko.Visibility == Visibility.Visible)
                    {
                        // The marker lets PrepniGroupBoxDoReadOnly show only the buttons hidden
                        // here, leaving buttons that were already hidden as they were.
                        tlacitko.Tag = "byloviditelne";
                        tlacitko.Visibility = Visibility.Hidden;
                    }
            if (control is ItemsControl ic)
            {
                // Only TextBox items and TextBoxes directly inside a Grid item are handled; a
                // TextBox tagged "readonly" stays read-only.
                foreach (object item in ic.Items)
                    if (item is TextBox textBox )
                    {
                        if (textBox.Tag is null || (string)textBox.Tag != "readonly")
                            textBox.IsReadOnly = false;
                    }
                    else if (item is Grid grid)
                        foreach (TextBox textBoxVGridu in grid.Children.OfType<TextBox>())
                        {
                            if (textBoxVGridu.Tag is null || (string)textBoxVGridu.Tag != "readonly")
                                textBoxVGridu.IsReadOnly = false;
                        }
            }
            else if (control is TextBox tb)
                if (tb.Tag is null || (string)tb.Tag != "readonly")
                    tb.IsReadOnly = false;
            // The edit button turns into a save button while editing.
            editButton.Style = (Style)TryFindResource("SmallBlueSaveButtonStyle");
            editButton.Visibility = Visibility.Visible;
        }

        internal void PrepniGroupBoxDoReadOnly(Control control, Button editButton)
        {
            control.Tag = null;
            editButton.Style = (Style)TryFindResource("SmallEditButtonStyle");
            if (TlacitkaUserControlu is not null)
                foreach (Control tlacitko in TlacitkaUserControlu)
                    if (tlacitko.Tag is not null && tlacitko.Tag.ToString() == "byloviditelne")
                    {
                        // Clearing the marker makes the next edit cycle start from the current
                        // visibility.
                        tlacitko.Tag = "";
                        tlacitko.Visibility = Visibility.Visible;
                    }
            if (control is ItemsControl ic)
            {
                foreach (object item in ic.Items)
                    if (item is TextBox textBox)
                    {
                        if (textBox.Tag is null || (string)textBox.Tag != "readonly")
                            textBox.IsReadOnly = true;
                    }
                    else if (item is Grid grid)
                        foreach (TextBox textBoxVGridu in grid.Children.OfType<TextBox>())
                        {
                            if (textBoxVGridu.Tag is null || (string)textBoxVGridu.Tag != "readonly")
                                textBoxVGridu.IsReadOnly = true;
                        }
            }
            else if (control is TextBox tb)
                tb.IsReadOnly = true;
        }

        private void ObecnyUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a selected user nothing initialises, since Inicializace may check that
            // user's rights.
            if (Databaze.Uzivatele.VybranyUzivatel is null) return;
            Inicializace();
            Refresh();
            NastavFunkcePodleLicence();
        }

        protected void UdalostRefreshVnitrnihoControlu(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Inicializace and UpdateLayout come first so the rows exist; SelectedValue then selects
        /// the row of the given data object, and every cell that is not read-only gets its editing
        /// state set to zapnoutEditaci.
        /// </summary>
        internal void NastavEditaciVybranehoRadku<T>(DataGrid dg, T datovyObjektNovehoRadku, bool zapnoutEditaci = true)
        {
            Inicializace();
            dg.UpdateLayout();
            dg.SelectedValue = datovyObjektNovehoRadku;
            if (dg.SelectedItem is not null)
                dg.ScrollIntoView(dg.SelectedItem);
            DataGridRow row = ObecneStatickeMetody.GetSelectedRow(dg);
            // No row means the selected item has no generated row, so no cell can be edited.
            if (row is null) return;
            for (int i = 0; i < dg.Columns.Count; ++i)
            {
                DataGridCell cell = ObecneStatickeMetody.GetCell(dg, row, i);
                if (cell is not null && !cell.IsReadOnly)
                    cell.IsEditing = zapnoutEditaci;
            }
        }

        internal void SmazVybraneRadky(DataGrid dg, string textDotazu, Action<Guid> metodaSmazani)
        {
            // With nothing selected there is no prompt; the dialog defaults to No.
            if (dg.SelectedItems.Count == 0) return;
            if (MessageBox.Show(textDotazu, "Smazat?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // Each selected item is cast to ObecnyObjekt and its Id passed to metodaSmazani,
                // then the database is saved once for all of them.
                foreach (ObecnyObjekt smazanyObjekt in dg.SelectedItems)
                    metodaSmazani(smazanyObjekt.Id);
                Databaze.UlozDataDoDatabaze();
                Refresh();
            }
        }

        internal void MaximalizaceDlazdice(Control dlazdice, ItemsControl icCelyModul, Button btnMaximalizace)
        {
            // Tag true means the tile is maximised, so this branch restores it: other tiles get
            // back the Visibility saved in their Tag, and tiles without one are collapsed.
            if (btnMaximalizace is not null && btnMaximalizace.Tag is not null && string.IsNullOrEmpty(btnMaximalizace.Tag.ToString()) == false && (bool)btnMaximalizace.Tag == true)
            {
                btnMaximalizace.Tag = false;
                btnMaximalizace.Style = (Style)TryFindResource("MaximizeBlockButtonStyle");
                foreach (Control dalsiDlazdice in icCelyModul.Items.OfType<Control>())
                    if (dalsiDlazdice != dlazdice)
                        dalsiDlazdice.Visibility = (dalsiDlazdice.Tag is not null && string.IsNullOrEmpty(dalsiDlazdice.Tag.ToString()) == false) ? (Visibility)dalsiDlazdice.Tag : Visibility.Collapsed;
                dlazdice.SetValue(Grid.RowProperty, puvodniRow);
                dlazdice.SetValue(Grid.ColumnProperty, puvodniColumn);
                dlazdice.SetValue(Grid.RowSpanProperty, puvodniRowSpan);
                dlazdice.SetValue(Grid.ColumnSpanProperty, puvodniColumnSpan);
                if (puvodniHeight is not null && puvodniHeight.ParentBinding is not null)
                    dlazdice.SetBinding(HeightProperty, puvodniHeight.ParentBinding);
            }
            else
            {
                // Maximising saves the tile's placement and Height binding, then collapses the
                // other tiles after storing their Visibility in Tag.
                btnMaximalizace.Tag = true;
                btnMaximalizace.Style = (Style)TryFindResource("CollapseBlockButtonStyle");
                puvodniRow = dlazdice.GetValue(Grid.RowProperty);
                puvodniColumn = dlazdice.GetValue(Grid.ColumnProperty);
                puvodniRowSpan = dlazdice.GetValue(Grid.RowSpanProperty);
                puvodniColumnSpan = dlazdice.GetValue(Grid.ColumnSpanProperty);
                puvodniHeight = dlazdice.GetBindingExpression(HeightProperty);
                dlazdice.SetValue(Grid.RowProperty, 0);
                dlazdice.SetValue(Grid.ColumnProperty, 0);
                // The tile covers rows 0 to 4 and columns 0 to 2 from the top-left cell.
                dlazdice.SetValue(Grid.RowSpanProperty, 5);
                dlazdice.SetValue(Grid.ColumnSpanProperty, 3);
                // NaN lets the tile size to its space, replacing the bound height until restore.
                dlazdice.Height = double.NaN;
                foreach (Control dalsiDlazdice in icCelyModul.Items.OfType<Control>())
                    if (dalsiDlazdice != dlazdice)
                    {
                        dalsiDlazdice.Tag = dalsiDlazdice.Visibility;
                        dalsiDlazdice.Visibility = Visibility.Collapsed;
                    }
            }
        }
    }
}

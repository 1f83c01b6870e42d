/*
 * Shows a list of links (Odkaz items with a name and a path) in two ItemsControls, one for viewing
 * and one for editing, both fed from the same Odkazy list. Inicializace shows the edit button only
 * to users with the right to change items, and that button only raises UdalostUlozeniOdkazu, so
 * the subscriber decides what saving means. The edit handlers change Odkazy in place and then call
 * Refresh, so both lists and the empty-list notice follow. Odkazy must be assigned before Refresh
 * runs, because Refresh reads its Count.
 */
namespace SVJManazer.UserControly
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using Data;
    using Microsoft.Win32;
    
    public partial class DokumentyAOdkazy : ObecnyUserControl
    {
        public delegate void OdkazyEventHandler();
        /// <summary>
        /// Raised by the edit button; the subscriber switches editing on or off and saves.
        /// </summary>
        public event OdkazyEventHandler UdalostUlozeniOdkazu;
        /// <summary>
        /// Shared by the view list and the edit list, so any change here shows in both after
        /// Refresh.
        /// </summary>
        public List<Odkaz> Odkazy;
        public Button BtnEditOdkazy { get => btnEditOdkazy; set => btnEditOdkazy = value; }
        public ItemsControl IcOdkazy { get => icOdkazy; set => icOdkazy = value; }
        public int ColumnsCount = 3;
        
        public DokumentyAOdkazy()
        {
            InitializeComponent();
        }

        public override void Inicializace()
        {
            // The base class calls this on Loaded only when a user is selected, so VybranyUzivatel
            // is set here.
            bool muzeMenit = Databaze.Uzivatele.VybranyUzivatel.MaPravo("MENIT_A_VYTVARET_NOVE_POLOZKY");
            btnEditOdkazy.Visibility = muzeMenit ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void Refresh()
        {
            // A List<T> raises no change notifications, so Items.Refresh is needed for added or
            // removed entries to appear.
            icOdkazyVnitrni.ItemsSource = icOdkazyVnitrniEditace.ItemsSource = Odkazy;
            icOdkazyVnitrni.Items.Refresh();
            icOdkazyVnitrniEditace.Items.Refresh();
            tbZadneOdkazy.Visibility = Odkazy.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void NastavFunkcePodleLicence()
        {
            
        }

        public override void NabidkaTisku(Button btnTisk)
        {
            
        }

        /// <summary>
        /// true shows the edit panel and hides the view list, false does the reverse; the
        /// empty-list notice is restored by the next Refresh, not here.
        /// </summary>
        public void PripravitEditaciOdkazy(bool editace)
        {
            icOdkazyVnitrni.Visibility = editace ? Visibility.Collapsed : Visibility.Visible;
            spOdkazyVnitrniEditace.Visibility = editace ? Visibility.Visible : Visibility.Collapsed;
            if (editace)
            {
                tbZadneOdkazy.Visibility = Visibility.Hidden;
                // An empty list gets one placeholder entry so there is a row to edit; the null
                // arguments are fine because the handler ignores them.
                if (Odkazy.Count == 0)
                    btnPridatOdkaz_Click(null, null);
            }
        }

        private void btnEditOdkazy_OnClick(object sender, RoutedEventArgs e)
        {
            UdalostUlozeniOdkazu?.Invoke();
        }

        private void btnOdkaz_Click(object sender, RoutedEventArgs e)
        {
            // OriginalString passes the link text as it was stored, without URI normalisation.
            if (sender is Hyperlink odkaz)
                ObecneStatickeMetody.OtevriOdkazNeboDokument(odkaz.NavigateUri.OriginalString);
        }

        private void btnSmazatOdkaz_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the Odkaz of the row it sits in.
            if (sender is Button tlacitko)
                if (tlacitko.DataContext is Odkaz odkaz)
                {
                    // Removes every entry with the same Cesta and Nazev, not only the clicked one;
                    // --i rechecks the index after the removal shifts items down. Example: [A, B,
                    // A2] with A2 equal to A removes A at i=0, checks B at 0, then removes A2 at
                    // 1.
                    for (int i = 0; i < Odkazy.Count; ++i)
                        if (Odkazy[i].Cesta == odkaz.Cesta && Odkazy[i].Nazev == odkaz.Nazev)
                        {
                            Odkazy.Remove(Odkazy[i]);
                            --i;
                        }
                    Refresh();
                    icOdkazyVnitrniEditace.Items.Refresh();
                }
        }

        private void btnPridatOdkaz_Click(object sender, RoutedEventArgs e)
        {
            // Placeholder texts for the user to overwrite in the edit list.
            Odkazy.Add(new Odkaz("<Název>", "<Cesta>"));
            Refresh();
            icOdkazyVnitrniEditace.Items.Refresh();
            // Scrolls so the new entry at the end is visible.
            svOdkazyVnitrniEditace.ScrollToEnd();
        }

        private void btnOtevritOdkaz_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button tlacitko)
                if (tlacitko.DataContext is Odkaz odkaz)
                {
                    // Single selection; a cancelled dialog leaves the entry unchanged.
                    OpenFileDialog otevritSouborDialog = new() { Multiselect = false };
                    if (otevritSouborDialog.ShowDialog() == true)
                    {
                        // Yes stores the path that ZkopirujSouborLokalne returns for its copy; No
                        // stores the chosen path as it is.
                        if (MessageBox.Show("Chcete vybraný dokument zkopírovat do složky aplikace SVJ Manžer? Pokud vyberete ANO, bude dokument přístupný v aplikaci i při spuštění z jiných počítačů. Pokud vyberete NE, zůstane dokument na svém původním místě, ale z jiných počítačů nemusí být dostupný.", "Zkopírovat dokument?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            odkaz.Cesta = ObecneStatickeMetody.ZkopirujSouborLokalne(otevritSouborDialog.FileName);
                        else
                            odkaz.Cesta = otevritSouborDialog.FileName;
                        // The Odkaz is changed in place, so only the edit list needs redrawing.
                        icOdkazyVnitrniEditace.Items.Refresh();
                    }
                }
        }

        internal void btnMaximalizovat_Click(object sender, RoutedEventArgs e)
        {
            // Walks four parents up from the button to reach this control and the module's
            // ItemsControl; if the tree has another shape, nothing happens.
            if (sender is Button btn)
                if (btn.Parent is ItemsControl panel)
                    if (panel.Parent is ItemsControl panelModulu)
                        if (panelModulu.Parent is DokumentyAOdkazy uc)
                            if (uc.Parent is ItemsControl icCelyModul)
                            {
                                MaximalizaceDlazdice(uc, icCelyModul, btn);
                                // MaximalizaceDlazdice has already flipped btn.Tag, so true means
                                // the tile was just maximised and gets 4 columns, otherwise it was
                                // restored and gets 2.
                                if ((bool?)btn.Tag == true)
                                {
                                    // ItemsPanel takes a template, so the UniformGrid is described
                                    // through a factory rather than created directly.
                                    FrameworkElementFactory panelVnitrni = new(typeof(UniformGrid));
                                    panelVnitrni.SetValue(UniformGrid.ColumnsProperty, 4);
                                    panelVnitrni.SetValue(MarginProperty, new Thickness { Left = 3, Right = 3, Top = 3, Bottom = 3 });
                                    panelVnitrni.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
                                    panelVnitrni.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
                                    icOdkazyVnitrni.ItemsPanel = new ItemsPanelTemplate(panelVnitrni);
                                }
                                else
                                {
                                    FrameworkElementFactory panelVnitrni = new(typeof(UniformGrid));
                                    panelVnitrni.SetValue(UniformGrid.ColumnsProperty, 2);
                                    panelVnitrni.SetValue(MarginProperty, new Thickness { Left = 3, Right = 3, Top = 3, Bottom = 3 });
                                    panelVnitrni.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
                                    panelVnitrni.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
                                    icOdkazyVnitrni.ItemsPanel = new ItemsPanelTemplate(panelVnitrni);
                                }
                            }
        }
    }
}

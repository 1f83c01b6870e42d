/*
 * Fills a picker with the characters for UTF-32 code points from 0x1F600 up to but not including
 * 0x1F650, 80 in all. Char.ConvertFromUtf32 makes each one a string, because these code points lie
 * above the 16-bit range and need a surrogate pair. Ok, Cancel and Reset all only close the
 * hosting ContextMenu.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interaction logic for SymbolDialog.xaml
    /// </summary>
    public partial class SymbolDialog : UserControl
    {
        public SymbolDialog()
        {
            InitializeComponent();
            this.Loaded += SymbolDialog_Loaded;
        }

        private void SymbolDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The list is cleared first so that a repeated Loaded event does not add the same
            // characters twice.
            icVyberSymbolu.Items.Clear();
            for (int i = 0x1f600; i < 0x1f650; i++)
            {
                icVyberSymbolu.Items.Add(Char.ConvertFromUtf32(i));
            }
        }

        private void Close()
        {
            if (this.VisualParent is ContextMenu)
            {
                ((ContextMenu) this.VisualParent).IsOpen = false;
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

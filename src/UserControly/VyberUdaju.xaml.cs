/*
 * Content of a choice dialog. Its buttons record the user's decision in two public fields and
 * close the hosting Window. A further button inverts every check box in three panels.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interaction logic for VyberUdaju.xaml
    /// </summary>
    public partial class VyberUdaju : UserControl
    {
        /// <summary>
        /// The caller reads these after the window closes: Canceled for Storno or the window's X,
        /// DoSchranky false for a file, otherwise clipboard.
        /// </summary>
        public bool Canceled = true;
        public bool DoSchranky = true;

        public VyberUdaju()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a Window that is the direct Parent gets closed. If the control is nested deeper, or
        /// not hosted in a Window, nothing happens and the fields are just set.
        /// </summary>
        private void Close()
        {
            Window window = Parent as Window;
            if (window != null) window.Close();
        }

        private void btnKopirovat_Click(object sender, RoutedEventArgs e)
        {
            Canceled = false;
            Close();
        }

        private void btnDoSouboru_Click(object sender, RoutedEventArgs e)
        {
            // DoSchranky is cleared only here. The copy button leaves it at its default of true.
            DoSchranky = false;
            Canceled = false;
            Close();
        }

        private void btnStorno_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
            Close();
        }

        /// <summary>
        /// Inverts each check box in spUdaje, spOddelovac and spFormatVystupu. True becomes false
        /// and false becomes true. An indeterminate (null) box becomes false, because HasValue
        /// fails.
        /// </summary>
        private void btnOznac_Click(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox c in spUdaje.Children.OfType<CheckBox>())
            {
                c.IsChecked = c.IsChecked.HasValue && !c.IsChecked.Value;
            }

            foreach (CheckBox c in spOddelovac.Children.OfType<CheckBox>())
            {
                c.IsChecked = c.IsChecked.HasValue && !c.IsChecked.Value;
            }

            foreach (CheckBox c in spFormatVystupu.Children.OfType<CheckBox>())
            {
                c.IsChecked = c.IsChecked.HasValue && !c.IsChecked.Value;
            }
        }
    }
}

using System.Windows.Controls;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Interakční logika pro ColorContextMenu.xaml
    /// </summary>
    public partial class ColorContextMenu : Page
    {
        /// <summary>
        /// A page holding only an empty grid, built from its XAML.
        /// </summary>
        public ColorContextMenu()
        {
            InitializeComponent();
        }
    }
}

/*
 * Warns that the embedded browser's setting could not be written to the Windows registry for lack
 * of rights, and tells the user to run the program once as administrator and repeat the check.
 */
using System.Windows;

namespace SVJManazer.Resources.Nastaveni
{
    /// <summary>
    /// Messages about the embedded browser's setting in the registry.
    /// </summary>
    public static class WebBrowserHelper
    {
        public static void ChybaPrav()
        {
            MessageBox.Show("Nastavení vestavěného prohlížeče se nepodařilo zapsat do registru Windows, protože program k tomu nemá oprávnění." + System.Environment.NewLine +
                "Spusťte program jednou jako správce (pravým tlačítkem myši „Spustit jako správce“) a kontrolu opakujte.",
                "Chybí oprávnění", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}

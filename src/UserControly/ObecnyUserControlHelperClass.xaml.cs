/*
 * Event handlers shared through a ResourceDictionary, so they are wired to buttons inside control
 * templates rather than to one control. One handler copies a text to the clipboard. The other
 * clears a neighbouring search box and then fakes an Enter key press on it, so the box's own key
 * handlers run again with empty text.
 */
using SVJManazer.Browser;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SVJManazer.UserControly
{
    public partial class ObecnyUserControlHelperClass : ResourceDictionary
    {
        public void btnKopirovatTextbox_Click(object sender, RoutedEventArgs e)
        {
            // Marks the click as handled so it does not bubble on to the controls that contain the
            // button.
            e.Handled = true;
            if (sender is Control control)
            {
                string obsah;
                // A ControlTemplate in Tag means the text is not stored on the button itself. It
                // is read from the TextBlock that GetVisualChild returns for the button's parent
                // Grid. Any other Tag value is copied as its string form.
                if (control.Tag is ControlTemplate)
                {
                    Grid parentGrid = VisualTreeHelper.GetParent(control) as Grid;
                    TextBlock child = ObecneStatickeMetody.GetVisualChild<TextBlock>(parentGrid);
                    obsah = child.Text;
                }
                else
                {
                    obsah = control.Tag.ToString();
                }
                Clipboard.SetText(obsah);
            }
        }

        public void btnSmazatHledani_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (sender is Control control)
            {
                try
                {
                    Grid parentGrid = VisualTreeHelper.GetParent(control) as Grid;
                    TextBox child = ObecneStatickeMetody.GetVisualChild<TextBox>(parentGrid);
                    if (child != null)
                    {
                        child.Text = string.Empty;
                        var source = Keyboard.PrimaryDevice.ActiveSource;
                        var args = new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, System.Environment.TickCount, Key.Return)
                        {
                            RoutedEvent = UIElement.KeyDownEvent
                        };
                        // The same args object is raised twice, first as KeyDown and then as
                        // KeyUp, so handlers on either event see a Return press.
                        child.RaiseEvent(args);
                        args.RoutedEvent = UIElement.KeyUpEvent;
                        child.RaiseEvent(args);
                    }
                }
                catch (System.Exception)
                {
                }
            }

        }

    }
}

/*
 * A dialog body that shows fixed instructions for the placeholders that insert an owner's
 * salutation and a list of units, and takes free text from the user. The Loaded handler fills in
 * the instruction block. OK copies the typed text into Zadanytext and closes the hosting window.
 * Cancel closes without setting it, so the caller can tell a cancel from a null Zadanytext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SVJManazer;
using SVJManazer.Data;
namespace SVJManazer.UserControly
{
  public partial class TextDialog : UserControl
  {
 /// <summary>
 /// Null until OK is pressed; after OK it can be an empty string if nothing was typed.
 /// </summary>
 public string Zadanytext;

    public TextDialog()
    {
      InitializeComponent();
		 Loaded += TextDialog_Loaded;
		}

	  private void TextDialog_Loaded(object sender, RoutedEventArgs e)
	  {
		  tbText.Text = "Instrukce pro použití zástupných symbolů pro automatické vložení oslovení a seznamu jednotek vlasníků:" + Environment.NewLine + Environment.NewLine +
						"1. Pro automatické vložení oslovení i s příjmením vložte do textu výraz {oslovení}." + Environment.NewLine + Environment.NewLine +
						"2. Pro automatické vložení seznamu jednotek pro každého vlastníka vložte výraz {j:jednotka:jednotky}," + Environment.NewLine +
						"kde první část může být 'j' pro vložení všech jednotek, 'b' pro byty, 'n' pro nebytové prostory, 'g' pro garáže." + Environment.NewLine +
			"druhá část představuje jednotné číslo, které bude použito před výčtem jednotek (libovolného pádu)" + Environment.NewLine +
			"třetí část představuje množné číslo, které bude použito před výčtem jednotek (libovolného pádu)." + Environment.NewLine + Environment.NewLine +
			"Příklady: {j:jednotku:jednotky}, {b:byt:byty}, {g:gráži:garážích}, apod.";
	  }

	  /// <summary>
	  /// Closes only when this control is the direct content of a Window; under any other parent
	  /// the call does nothing.
	  /// </summary>
	  private void Close()
        {
            var w = Parent as Window;
            if(w != null) { w.Close(); }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
 Zadanytext = tbxText.Text;
            
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
  }
}

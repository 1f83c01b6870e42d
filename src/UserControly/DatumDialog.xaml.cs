/*
 * A small dialog body that asks for a date, a count, or both, and leaves the picked values in
 * public fields for the caller to read after the hosting window closes. The constructor only
 * records which inputs to show and the count label. The Loaded handler applies those settings and
 * fills in the defaults of today and 10. OK copies only the visible inputs into the fields, and
 * Cancel sets neither, so both stay null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SVJManazer;
namespace SVJManazer.UserControly
{
  public partial class DatumDialog : UserControl
  {
	  /// <summary>
	  /// Stays null unless OK is pressed while the date input is shown, and it is also null if the
	  /// picker holds no date at that moment.
	  /// </summary>
	  public DateTime? VybraneDatum;
	  /// <summary>
	  /// Set only from OK with the count input shown; for example, an untouched spinner gives 10.
	  /// </summary>
	  public int? Pocet;

	  private readonly bool ZobrazitVyberDatumu;
	  private readonly bool ZobrazitVyberPoctu;
	  private readonly string PopisekVyberuPoctu;
	  

	  public DatumDialog(bool zobrazitVyberDatumu = true, bool zobrazitVyberPoctu = false, string popisekVyberuPoctu = "")
	  {
		  ZobrazitVyberDatumu = zobrazitVyberDatumu;
		  ZobrazitVyberPoctu = zobrazitVyberPoctu;
		  PopisekVyberuPoctu = popisekVyberuPoctu;
		  InitializeComponent();
		  Loaded += DatumDialog_Loaded;
	  }

	  private void DatumDialog_Loaded(object sender, RoutedEventArgs e)
	  {
		  tbDatum.Visibility = dpDatum.Visibility = ZobrazitVyberDatumu ? Visibility.Visible : Visibility.Collapsed;
		  tbPocet.Visibility = udPocet.Visibility = ZobrazitVyberPoctu ? Visibility.Visible : Visibility.Collapsed;
		  dpDatum.SelectedDate = DateTime.Today;
		  udPocet.Value = 10;
		  if (!string.IsNullOrEmpty(PopisekVyberuPoctu))
		  {
			  tbPocet.Text = PopisekVyberuPoctu;
		  }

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
	        if (ZobrazitVyberDatumu)
	        {
		        VybraneDatum = dpDatum.SelectedDate;
	        }
	        if (ZobrazitVyberPoctu)
	        {
		        Pocet = udPocet.Value;
	        }
	        Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
  }
}

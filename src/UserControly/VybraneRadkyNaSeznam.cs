using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using SVJManazer.Data;

namespace SVJManazer.UserControly
{
    /// <summary>
    /// Turns a grid's selected rows into the List&lt;ObecnyObjekt&gt; that ColorDialog colours. The
    /// second value (the menu's IsOpen) only makes the list be taken again at each opening.
    /// </summary>
    public class VybraneRadkyNaSeznam : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return (values[0] as IEnumerable)?.OfType<ObecnyObjekt>().ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

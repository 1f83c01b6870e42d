/*
 * Base for view models that raise PropertyChanged only when a property's value really changes.
 * Derived setters pass their backing field by reference.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SVJManazer.UserControly
{
    public class DokumentyAViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns true and notifies when the value differed, or returns false and stays silent
        /// when it was equal. CallerMemberName supplies the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, newValue))
            {
                field = newValue;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                return true;
            }
            return false;
        }
    }
}

/*
 * Provides property-change notification for the view models. IsLoading and IsLoaded, like any
 * property built on SetValue, assign and raise PropertyChanged only when the value really changes;
 * the generic subclass adds a Model that Reload replaces.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// Notifies bindings of property changes; SetValue assigns a field and notifies only when the value changed.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool isLoading;
        private bool isLoaded;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        public bool IsLoaded
        {
            get => isLoaded;
            set => SetValue(ref isLoaded, value);
        }

        /// <summary>
        /// Public, so callers can notify for computed properties or for values changed outside
        /// SetValue; with no subscribers it does nothing.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default and returns true only on a change;
        /// setting IsLoading to true twice raises PropertyChanged once.
        /// </summary>
        protected bool SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return false;
            }

            backingField = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }

    public class BaseViewModel<T> : BaseViewModel
    {
        public BaseViewModel(T model)
        {
            Model = model;
        }

        public T Model { get; protected set; }

        /// <summary>
        /// Swaps Model without raising PropertyChanged, because Model is a plain auto-property.
        /// </summary>
        public virtual void Reload(T model)
        {
            Model = model;
        }
    }
}

using RadioTvModel.Interfaces;
using Xamarin.Forms;

namespace RadioTvModel.Controls
{
    /// <summary>
    /// Cast Button
    /// </summary>
    public class CastButton : View
    {
        /// <summary>
        /// Cast service used by the button
        /// </summary>
        public static readonly BindableProperty CastServiceProperty = BindableProperty.Create(
            "CastService",
            typeof(ICastService),
            typeof(CastButton),
            defaultValue: default(ICastService));

        /// <summary>
        /// Get or set the cast service
        /// </summary>
        public ICastService CastService
        {
            // Reads through the bindable property, so a value set by binding or style is returned;
            // null until something assigns a service.
            get => (ICastService)GetValue(CastServiceProperty);
            // Assigning through SetValue raises property-changed notifications that a platform
            // renderer can react to.
            set => SetValue(CastServiceProperty, value);
        }
    }
}

/*
 * A Xamarin.Forms view for a native ad that holds a size and two colours. The colours are bindable
 * properties; the size is a plain one.
 */
using Xamarin.Forms;

namespace RadioTvModel.Controls
{
    public class AdNative : View
    {
        public AdNative()
        {

        }

        public Sizes Size { get; set; }
        /// <summary>
        /// The getter and setter go through the bindable store, so values applied by bindings or
        /// styles show up here.
        /// </summary>
        public Color AccetColor
        {
            get { return (Color)GetValue(AccetColorProperty); }
            set { SetValue(AccetColorProperty, value); }
        }
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public enum Sizes
        {
            Standard = 0,
            Medium = 1,
            Large = 2
        }
        /// <summary>
        /// The name passed to Create must match the CLR property for XAML to resolve it. Using
        /// nameof keeps the two in step.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AdNative), default(Color));

        public static readonly BindableProperty AccetColorProperty =
            BindableProperty.Create(nameof(AccetColor), typeof(Color), typeof(AdNative), default(Color));
    }
}

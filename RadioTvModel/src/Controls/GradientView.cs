/*
 * Paints the view's background with a two-stop vertical linear gradient. All four bindable
 * properties share one change callback, which rebuilds the whole brush from the current values of
 * all of them.
 */
using Xamarin.Forms;

namespace RadioTvModel.Controls
{
    /// <summary>
    /// A view painted with a vertical gradient from Color (at OffsetColor) to Color2 (at OffsetColor2).
    /// </summary>
    public class GradientView : ContentView
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color),
            typeof(GradientView), Color.Default, propertyChanged: OnGradientChanged);

        public static readonly BindableProperty Color2Property = BindableProperty.Create(nameof(Color2), typeof(Color),
            typeof(GradientView), Color.Default, propertyChanged: OnGradientChanged);

        public static readonly BindableProperty OffsetColorProperty = BindableProperty.Create(nameof(OffsetColor),
            typeof(float), typeof(GradientView), 0f, propertyChanged: OnGradientChanged);

        public static readonly BindableProperty OffsetColor2Property = BindableProperty.Create(nameof(OffsetColor2),
            typeof(float), typeof(GradientView), 1f, propertyChanged: OnGradientChanged);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color Color2
        {
            get => (Color)GetValue(Color2Property);
            set => SetValue(Color2Property, value);
        }

        public float OffsetColor
        {
            get => (float)GetValue(OffsetColorProperty);
            set => SetValue(OffsetColorProperty, value);
        }

        public float OffsetColor2
        {
            get => (float)GetValue(OffsetColor2Property);
            set => SetValue(OffsetColor2Property, value);
        }

        /// <summary>
        /// The brush is rebuilt from all four current values, not only the one that changed, so it
        /// always matches every property. The callback runs only when a value actually changes, so
        /// a view that keeps all four defaults never gets a brush from here.
        /// </summary>
        private static void OnGradientChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GradientView)bindable;
            // The points (0,0) and (0,1) run from top to bottom in relative coordinates. With
            // offsets 0 and 1 the blend spans the full height. With 0.2 and 0.8, the top fifth
            // stays solid Color and the bottom fifth stays solid Color2.
            view.Background = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(view.Color, view.OffsetColor),
                new GradientStop(view.Color2, view.OffsetColor2)
            }, new Point(0, 0), new Point(0, 1));
        }
    }
}

// Stands in for Syncfusion.XForms.Graphics: a gradient view holding a linear brush and its stops; it paints nothing.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : Xamarin.Forms.View
    {
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfGradientBrush), typeof(SfGradientView),
                propertyChanged: (b, o, n) => { if (n is SfGradientBrush brush) SetInheritedBindingContext(brush, b.BindingContext); });

        public SfGradientBrush BackgroundBrush
        {
            get => (SfGradientBrush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BackgroundBrush != null)
                SetInheritedBindingContext(BackgroundBrush, BindingContext);
        }
    }

    [ContentProperty(nameof(GradientStops))]
    public abstract class SfGradientBrush : BindableObject
    {
        protected SfGradientBrush()
        {
            GradientStops.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (SfGradientStop stop in e.NewItems)
                        SetInheritedBindingContext(stop, BindingContext);
            };
        }

        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var stop in GradientStops)
                SetInheritedBindingContext(stop, BindingContext);
        }
    }

    public class SfLinearGradientBrush : SfGradientBrush { }

    public class SfGradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Xamarin.Forms.Color), typeof(SfGradientStop), Xamarin.Forms.Color.Default);

        public Xamarin.Forms.Color Color
        {
            get => (Xamarin.Forms.Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Offset { get; set; }
    }
}

// Stands in for Syncfusion.XForms.Shimmer: SfShimmer shows CustomView while IsActive, else Content; ShimmerView is a box.
using Xamarin.Forms;

namespace Syncfusion.XForms.Shimmer
{
    [ContentProperty(nameof(Content))]
    public class SfShimmer : Xamarin.Forms.Grid
    {
        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), true, propertyChanged: (b, o, n) => ((SfShimmer)b).Refresh());

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(Xamarin.Forms.View), typeof(SfShimmer), propertyChanged: Swap);

        public static readonly BindableProperty CustomViewProperty =
            BindableProperty.Create(nameof(CustomView), typeof(Xamarin.Forms.View), typeof(SfShimmer), propertyChanged: Swap);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Xamarin.Forms.Color), typeof(SfShimmer), Xamarin.Forms.Color.Default);

        public static readonly BindableProperty WaveColorProperty =
            BindableProperty.Create(nameof(WaveColor), typeof(Xamarin.Forms.Color), typeof(SfShimmer), Xamarin.Forms.Color.Default);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public Xamarin.Forms.View Content
        {
            get => (Xamarin.Forms.View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Xamarin.Forms.View CustomView
        {
            get => (Xamarin.Forms.View)GetValue(CustomViewProperty);
            set => SetValue(CustomViewProperty, value);
        }

        public Xamarin.Forms.Color Color
        {
            get => (Xamarin.Forms.Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Xamarin.Forms.Color WaveColor
        {
            get => (Xamarin.Forms.Color)GetValue(WaveColorProperty);
            set => SetValue(WaveColorProperty, value);
        }

        static void Swap(BindableObject bindable, object oldView, object newView)
        {
            var shimmer = (SfShimmer)bindable;
            if (oldView is Xamarin.Forms.View old)
                shimmer.Children.Remove(old);
            if (newView is Xamarin.Forms.View view)
                shimmer.Children.Add(view);
            shimmer.Refresh();
        }

        void Refresh()
        {
            // With no CustomView, nothing shows while IsActive, as Content is hidden, while
            // Syncfusion's SfShimmer draws its built-in placeholder and animates a wave in
            // WaveColor, which this stub stores but never draws.
            if (CustomView != null)
                CustomView.IsVisible = IsActive;
            if (Content != null)
                Content.IsVisible = !IsActive;
        }
    }

    /// <summary>
    /// A placeholder box (BoxView already has CornerRadius).
    /// </summary>
    public class ShimmerView : BoxView { }
}

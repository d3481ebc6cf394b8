// Stands in for Rg.Plugins.Popup: PopupPage as a plain ContentPage shown on Forms' modal stack, and its XAML animation settings.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// Nothing here calls OnBackgroundClicked, unlike Rg.Plugins.Popup, which calls it on a
    /// background tap, and the two animation hooks run only from PushPopupAsync and PopPopupAsync.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }

        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;

        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;

        /// <summary>
        /// True closes the popup when its background is tapped.
        /// </summary>
        protected virtual bool OnBackgroundClicked() => true;

        internal Task AppearingEnd() => OnAppearingAnimationEndAsync();

        internal Task DisappearingBegin() => OnDisappearingAnimationBeginAsync();
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation { }

    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Holds the settings the XAML gives; nothing is animated.
    /// </summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }

        [TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingIn { get; set; }

        [TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static async Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            await navigation.PushModalAsync(page, animate);
            await page.AppearingEnd();
        }

        public static async Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            if (navigation.ModalStack.LastOrDefault() is PopupPage page)
                await page.DisappearingBegin();
            await navigation.PopModalAsync(animate);
        }
    }
}

/*
 * Keeps the carousel position and the RadioViewModel's selected group index in step both ways, and
 * routes the back button to the view model.
 */
using RadioTvModel.Controls;
using RadioTvModel.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerPage : ContentPage
    {
        public PlayerPage()
        {
            InitializeComponent();

            // The view model moves the carousel by sending this message with the target index.
            MessagingCenter.Subscribe<RadioViewModel, int>(this, "ChangePositionCarousel", (sender, arg) => 
            {
                carouselView.Position = arg;
            });

            // User swipes flow back into the view model's selected group index.
            carouselView.PositionSelected += (object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e) =>
            {
                (BindingContext as RadioViewModel).IndexRadioTvGroupSelected = e.NewValue;
            };
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as RadioViewModel).BackCommand.Execute(null);
            // Returning true marks the press handled, so the page is not popped automatically and
            // BackCommand decides navigation.
            return true;
        }
    }
}

namespace RadioTvModel.Views
{
    using Xamarin.Forms;
    using RadioTvModel.ViewModels;

    public partial class RadioPlayerPage : ContentPage
    {
        /// <summary>
        /// Binds the station carousel and the play button to the page's view model.
        /// </summary>
        private void BindPlayerControls()
        {
            this.carouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(RadioViewModel.GroupRadioTv));
            // TwoWay keeps the carousel and the selected station in step both ways: a swipe writes
            // the new index into the view model, and a change of selection in the view model
            // scrolls the carousel.
            this.carouselView.SetBinding(CarouselView.PositionProperty, nameof(RadioViewModel.IndexRadioTvGroupSelected), BindingMode.TwoWay);
            this.carouselView.ItemTemplate = new DataTemplate(LoadRadioTvItemTemplate);

            this.playButton.SetBinding(ImageButton.CommandProperty, nameof(RadioViewModel.PlayCommand));
        }

        /// <summary>
        /// Builds the view that shows the picture of one station in the carousel; the template calls it once per
        /// station.
        /// </summary>
        private static object LoadRadioTvItemTemplate()
        {
            // AspectFill crops the picture to fill the fixed 250 by 250 square without
            // distorting it.
            var picture = new Image
            {
                HeightRequest = 250,
                WidthRequest = 250,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            picture.SetBinding(Image.SourceProperty, nameof(RadioTvItemViewModel.Picture));
            // A dynamic resource follows the current theme, so the background behind the
            // picture changes when the theme changes.
            picture.SetDynamicResource(VisualElement.BackgroundColorProperty, "TextColor");

            // The 20-unit padding adds the frame around each picture.
            return new ContentView
            {
                Padding = new Thickness(20),
                Content = picture
            };
        }
    }
}

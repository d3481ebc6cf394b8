/*
 * Builds the player page in code and binds it to the view model that the Locator application
 * resource exposes as Main.CurrentPlayerView. InitializeComponent lays out a seven-row,
 * three-column grid that holds the header buttons, the station carousel, the title, the playback
 * controls, the volume row and the share and report buttons. CreateIcon turns a glyph into a font
 * icon that follows the theme, and CreateIconTrigger uses it so buttons swap icons as bound values
 * change.
 */
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    // Inside the namespace, so it wins over the CarouselView plug-in's root namespace.
    using CarouselView = Xamarin.Forms.CarouselView;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioPlayerPage : ContentPage
    {
        private CarouselView carouselView;
        private Xamarin.Forms.ImageButton playButton;

		public RadioPlayerPage()
        {
            InitializeComponent();

            // InitializeComponent must run first: playButton is only assigned there, so reading it
            // earlier would throw.
            if (Device.RuntimePlatform == Device.Android)
                playButton.On<Android>().SetIsShadowEnabled(false);
        }

        /// <summary>
        /// The two star rows split the leftover height 3.5 to 1. For example, with 450 units left,
        /// the carousel row gets 350 and the controls row gets 100.
        /// </summary>
        private void InitializeComponent()
        {
            var iconPlayerStyle = new Style(typeof(Xamarin.Forms.ImageButton));
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("MiniPlayerColor") });
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.ImageButton.BorderColorProperty, Value = Color.Transparent });
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.ImageButton.CornerRadiusProperty, Value = 100 });
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.ImageButton.PaddingProperty, Value = new Thickness(5) });
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.VisualElement.WidthRequestProperty, Value = 45d });
            iconPlayerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.VisualElement.HeightRequestProperty, Value = 45d });

            Resources = new ResourceDictionary();
            Resources.Add("iconPlayerStyle", iconPlayerStyle);

            SetBinding(BindingContextProperty, new Binding("Main.CurrentPlayerView", source: Xamarin.Forms.Application.Current.Resources["Locator"]));
            SetDynamicResource(BackgroundColorProperty, "MiniPlayerColor");

            var grid = new Grid { RowSpacing = 5, ColumnSpacing = 15 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Back
            var backButton = new Xamarin.Forms.ImageButton
            {
                Style = iconPlayerStyle,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = CreateIcon("\uDB80\uDD40")
            };
            Grid.SetRow(backButton, 1);
            backButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "BackCommand");
            grid.Children.Add(backButton);

            // Favorite
            var favoriteButton = new Xamarin.Forms.ImageButton
            {
                Margin = new Thickness(10),
                Style = iconPlayerStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(favoriteButton, 1);
            Grid.SetColumn(favoriteButton, 2);
            favoriteButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "RadioTv.FavoriteCommand");
            favoriteButton.Triggers.Add(CreateIconTrigger("RadioTv.IsFavorite", "False", "\uDB80\uDED5"));
            favoriteButton.Triggers.Add(CreateIconTrigger("RadioTv.IsFavorite", "True", "\uDB80\uDED1"));
            grid.Children.Add(favoriteButton);

            // Stations
            carouselView = new CarouselView
            {
                StyleId = "carouselView",
                VerticalOptions = LayoutOptions.FillAndExpand,
                Loop = false,
                HeightRequest = 250,
                PeekAreaInsets = new Thickness(50),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 10,
                    SnapPointsAlignment = SnapPointsAlignment.Center,
                    SnapPointsType = SnapPointsType.MandatorySingle
                },
                ItemTemplate = new DataTemplate(LoadRadioTvItemTemplate)
            };
            carouselView.SetBinding(ItemsView.ItemsSourceProperty, "GroupRadioTv");
            carouselView.SetBinding(CarouselView.PositionProperty, "IndexRadioTvGroupSelected", BindingMode.TwoWay);
            Grid.SetRow(carouselView, 2);
            Grid.SetColumnSpan(carouselView, 3);
            grid.Children.Add(carouselView);

            // Name and channel
            var titleStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleStack, 3);
            Grid.SetColumnSpan(titleStack, 3);

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            nameLabel.SetBinding(Label.TextProperty, "RadioTv.Model.Name");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");
            titleStack.Children.Add(nameLabel);

            var channelLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label))
            };
            channelLabel.SetBinding(Label.TextProperty, "RadioTv.Model.Channel");
            channelLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            titleStack.Children.Add(channelLabel);
            grid.Children.Add(titleStack);

            // Previous
            var previousButton = new Xamarin.Forms.ImageButton
            {
                CommandParameter = "Previous",
                Style = iconPlayerStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = CreateIcon("\uDB81\uDCAE")
            };
            previousButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "ChangeRadioTvCommand");
            previousButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsPrevious");
            Grid.SetRow(previousButton, 4);
            grid.Children.Add(previousButton);

            // Play / pause
            playButton = new Xamarin.Forms.ImageButton
            {
                StyleId = "playButton",
                Style = iconPlayerStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 80,
                WidthRequest = 80
            };
            playButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsLoading", converter: (IValueConverter)Xamarin.Forms.Application.Current.Resources["inversalBoolConverter"]));
            playButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "PlayCommand");
            Grid.SetRow(playButton, 4);
            Grid.SetColumn(playButton, 1);
            playButton.Triggers.Add(CreateIconTrigger("IsPlaying", "True", "\uDB80\uDFE4"));
            playButton.Triggers.Add(CreateIconTrigger("IsPlaying", "False", "\uDB81\uDC0A"));
            grid.Children.Add(playButton);

            // Loading
            var loadingIndicator = new ActivityIndicator
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            loadingIndicator.SetBinding(Xamarin.Forms.VisualElement.WidthRequestProperty, new Binding("WidthRequest", source: playButton));
            loadingIndicator.SetBinding(Xamarin.Forms.VisualElement.HeightRequestProperty, new Binding("HeightRequest", source: playButton));
            loadingIndicator.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsLoading");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            Grid.SetRow(loadingIndicator, 4);
            Grid.SetColumn(loadingIndicator, 1);
            grid.Children.Add(loadingIndicator);

            // Next
            var nextButton = new Xamarin.Forms.ImageButton
            {
                CommandParameter = "Next",
                Style = iconPlayerStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = CreateIcon("\uDB81\uDCAD")
            };
            nextButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "ChangeRadioTvCommand");
            nextButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsNext");
            Grid.SetRow(nextButton, 4);
            Grid.SetColumn(nextButton, 2);
            grid.Children.Add(nextButton);

            // Volume
            var volumeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(35, 0, 35, 0)
            };
            Grid.SetRow(volumeStack, 5);
            Grid.SetColumnSpan(volumeStack, 3);

            var muteButton = new Xamarin.Forms.ImageButton
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Style = iconPlayerStyle
            };
            muteButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "MuteCommand");
            muteButton.Triggers.Add(CreateIconTrigger("MutedIcon", "False", "\uDB81\uDD7E"));
            muteButton.Triggers.Add(CreateIconTrigger("MutedIcon", "True", "\uDB81\uDF5F"));
            volumeStack.Children.Add(muteButton);

            var volumeSlider = new Slider
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaximumTrackColor = Color.DarkGray
            };
            volumeSlider.SetBinding(Slider.MaximumProperty, "MaxVolume");
            volumeSlider.SetBinding(Slider.ValueProperty, "CurrentVolume", BindingMode.TwoWay);
            volumeSlider.SetDynamicResource(Slider.ThumbColorProperty, "AccentColor");
            volumeSlider.SetDynamicResource(Slider.MinimumTrackColorProperty, "AccentColor");
            volumeStack.Children.Add(volumeSlider);
            grid.Children.Add(volumeStack);

            // Share
            var shareButton = new Xamarin.Forms.ImageButton
            {
                Style = iconPlayerStyle,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                Source = CreateIcon("\uDB81\uDC97")
            };
            shareButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "ShareCommand");
            Grid.SetRow(shareButton, 6);
            Grid.SetColumn(shareButton, 0);
            grid.Children.Add(shareButton);

            // Report
            var reportButton = new Xamarin.Forms.ImageButton
            {
                Style = iconPlayerStyle,
                Margin = new Thickness(15),
                HeightRequest = 35,
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = CreateIcon("\uDB80\uDD7D")
            };
            reportButton.SetBinding(Xamarin.Forms.ImageButton.CommandProperty, "ReportCommand");
            Grid.SetRow(reportButton, 6);
            Grid.SetColumn(reportButton, 2);
            grid.Children.Add(reportButton);

            Content = grid;
        }

        private static FontImageSource CreateIcon(string glyph)
        {
            var icon = new FontImageSource { Glyph = glyph, FontFamily = "Icons" };
            // The icon colour follows the TextColor resource, so theme switches recolour every
            // icon.
            icon.SetDynamicResource(FontImageSource.ColorProperty, "TextColor");
            return icon;
        }

        private static DataTrigger CreateIconTrigger(string path, string value, string glyph)
        {
            var trigger = new DataTrigger(typeof(Xamarin.Forms.ImageButton))
            {
                Binding = new Binding(path),
                Value = value
            };
            // Each trigger gets its own icon, so the play, mute and favourite buttons swap glyphs
            // whenever the bound value matches; with neither value matched, the button keeps no
            // icon.
            trigger.Setters.Add(new Setter { Property = Xamarin.Forms.ImageButton.SourceProperty, Value = CreateIcon(glyph) });
            return trigger;
        }

    }

}

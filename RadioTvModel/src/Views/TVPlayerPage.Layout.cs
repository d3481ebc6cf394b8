/*
 * Builds the TV player page in code as one Grid whose children stack in add order: video, a still
 * picture, a dimmed control panel, an ad countdown label and a loading spinner on top. The page's
 * binding context is Main.CurrentPlayerView from the application's Locator resource, and data
 * triggers on IsPlaying, IsLoading and similar flags swap visibility and icons.
 */
using MediaManager.Forms;
using MediaManager.Playback;
using RadioTvModel.Services;
using System;
using Xamarin.Forms;

namespace RadioTvModel.Views
{
    public partial class TVPlayerPage : ContentPage
    {
        Grid ScreenPlayer;
        VideoView videoView;
        Grid PanelControl;
        ImageButton ButtonFullScreen;
        ActivityIndicator activityIndicator;

        private void InitializeComponent()
        {
            var buttonSetting = new Style(typeof(ImageButton));
            buttonSetting.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            buttonSetting.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d });
            buttonSetting.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(5d) });
            buttonSetting.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            buttonSetting.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            buttonSetting.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            Resources = new ResourceDictionary();
            Resources.Add("buttonSetting", buttonSetting);

            var locator = Application.Current.Resources["Locator"];
            var inverseBoolConverter = (IValueConverter)Application.Current.Resources["inversalBoolConverter"];

            SetBinding(BindingContextProperty, new Binding("Main.CurrentPlayerView", source: locator));
            SetDynamicResource(BackgroundColorProperty, "BackgroundColor");

            ScreenPlayer = new Grid();

            videoView = new VideoView
            {
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            videoView.SetValue(VideoView.ShowControlsProperty, false);
            videoView.SetValue(VideoView.AutoPlayProperty, true);
            videoView.SetValue(VideoView.RepeatProperty, RepeatMode.All);
            ScreenPlayer.Children.Add(videoView);

            var picture = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Aspect = Aspect.AspectFit
            };
            picture.SetBinding(Image.SourceProperty, new Binding("RadioTv.Picture"));
            picture.Triggers.Add(CreateTrigger(typeof(Image), "IsPlaying", true,
                new Setter { Property = VisualElement.IsVisibleProperty, Value = false }));
            picture.Triggers.Add(CreateTrigger(typeof(Image), "IsPlaying", false,
                new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
            ScreenPlayer.Children.Add(picture);

            PanelControl = new Grid
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 191),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            PanelControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowAd", converter: inverseBoolConverter));
            PanelControl.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("60,*,50,50"));
            PanelControl.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,*"));

            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 10d,
                Padding = new Thickness(10d)
            };
            Grid.SetRow(header, 0);
            Grid.SetColumnSpan(header, 3);
            header.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("40,*,Auto"));

            var backButton = new ImageButton
            {
                HeightRequest = 60d,
                WidthRequest = 60d,
                Padding = new Thickness(0d),
                BackgroundColor = Color.Transparent,
                CornerRadius = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = CreateIcon("\uDB80\uDD40")
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BackPageCommand"));
            header.Children.Add(backButton);

            var titlePanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(titlePanel, 1);

            var logo = new Image
            {
                BackgroundColor = Color.DarkGray,
                HeightRequest = 40d,
                WidthRequest = 40d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit
            };
            logo.SetBinding(Image.SourceProperty, new Binding("RadioTv.Picture"));
            titlePanel.Children.Add(logo);

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("RadioTv.Model.Name"));
            titlePanel.Children.Add(nameLabel);
            header.Children.Add(titlePanel);

            var actionPanel = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(actionPanel, 2);

            var reportButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 40d,
                HeightRequest = 40d,
                Padding = new Thickness(7d),
                Source = CreateIcon("\uDB80\uDD7D")
            };
            reportButton.SetBinding(ImageButton.CommandProperty, new Binding("ReportCommand"));
            reportButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("RadioTv.IsIPTV", converter: inverseBoolConverter));
            actionPanel.Children.Add(reportButton);

            var favoriteButton = new ImageButton
            {
                HeightRequest = 40d,
                WidthRequest = 40d,
                Padding = new Thickness(5d),
                BackgroundColor = Color.Transparent,
                CornerRadius = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            favoriteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("RadioTv.IsIPTV", converter: inverseBoolConverter));
            favoriteButton.SetBinding(ImageButton.CommandProperty, new Binding("RadioTv.FavoriteCommand"));
            favoriteButton.Clicked += TapGestureRecognizer_Tapped_Button;
            favoriteButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "RadioTv.IsFavorite", false,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB80\uDED5") }));
            favoriteButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "RadioTv.IsFavorite", true,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB80\uDED1") }));
            actionPanel.Children.Add(favoriteButton);
            header.Children.Add(actionPanel);
            PanelControl.Children.Add(header);

            var previousButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = 60d,
                HeightRequest = 60d,
                Padding = new Thickness(10d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                CommandParameter = "Previous",
                Source = CreateIcon("\uDB81\uDCAE")
            };
            Grid.SetColumn(previousButton, 0);
            Grid.SetRowSpan(previousButton, 4);
            previousButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Main.CurrentPlayerView.IsPrevious", source: locator));
            previousButton.SetBinding(ImageButton.CommandProperty, new Binding("ChangeRadioTvCommand"));
            previousButton.Clicked += TapGestureRecognizer_Tapped_Button;
            PanelControl.Children.Add(previousButton);

            var playButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 70d,
                WidthRequest = 70d,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRowSpan(playButton, 4);
            Grid.SetColumn(playButton, 1);
            playButton.SetBinding(ImageButton.CommandProperty, new Binding("PlayCommand"));
            playButton.Clicked += TapGestureRecognizer_Tapped_Button;
            playButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsLoading", true,
                new Setter { Property = VisualElement.IsVisibleProperty, Value = false },
                new Setter { Property = VisualElement.IsEnabledProperty, Value = false }));
            playButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsLoading", false,
                new Setter { Property = VisualElement.IsVisibleProperty, Value = true },
                new Setter { Property = VisualElement.IsEnabledProperty, Value = true }));
            playButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsPlaying", true,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB80\uDFE4") }));
            playButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsPlaying", false,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB81\uDC0A") }));
            PanelControl.Children.Add(playButton);

            var nextButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 60d,
                HeightRequest = 60d,
                Padding = new Thickness(10d),
                VerticalOptions = LayoutOptions.Center,
                CommandParameter = "Next",
                Source = CreateIcon("\uDB81\uDCAD")
            };
            Grid.SetColumn(nextButton, 2);
            Grid.SetRowSpan(nextButton, 4);
            nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Main.CurrentPlayerView.IsNext", source: locator));
            nextButton.SetBinding(ImageButton.CommandProperty, new Binding("ChangeRadioTvCommand"));
            nextButton.Clicked += TapGestureRecognizer_Tapped_Button;
            PanelControl.Children.Add(nextButton);

            var muteButton = CreateSettingButton(buttonSetting, 0, 2, "MuteCommand");
            muteButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "MutedIcon", false,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB81\uDD7E") }));
            muteButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "MutedIcon", true,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB81\uDF5F") }));
            PanelControl.Children.Add(muteButton);

            var aspectRatioButton = CreateSettingButton(buttonSetting, 1, 2, "ChangeAspectRatioCommand");
            aspectRatioButton.Source = CreateIcon("\uDB82\uDE24");
            PanelControl.Children.Add(aspectRatioButton);

            ButtonFullScreen = CreateSettingButton(buttonSetting, 2, 2, "FullScreenCommand");
            ButtonFullScreen.Source = CreateIcon("\uDB80\uDE93");
            PanelControl.Children.Add(ButtonFullScreen);

            var shareButton = CreateSettingButton(buttonSetting, 0, 3, "ShareCommand");
            shareButton.Source = CreateIcon("\uDB81\uDC97");
            PanelControl.Children.Add(shareButton);

            var alarmButton = CreateSettingButton(buttonSetting, 1, 3, "AlarmCommand");
            alarmButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsAlarm", true,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB81\uDD1E") }));
            alarmButton.Triggers.Add(CreateTrigger(typeof(ImageButton), "IsAlarm", false,
                new Setter { Property = ImageButton.SourceProperty, Value = CreateIcon("\uDB81\uDD1B") }));
            PanelControl.Children.Add(alarmButton);

            var minimizeButton = CreateSettingButton(buttonSetting, 2, 3, "MinimizePlayerCommand");
            minimizeButton.Source = CreateIcon("\uDB81\uDE12");
            PanelControl.Children.Add(minimizeButton);

            ScreenPlayer.Children.Add(PanelControl);

            var adLabel = new Label
            {
                Padding = new Thickness(10d),
                Margin = new Thickness(20d),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Opacity = 0.7,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            adLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowAd"));
            adLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

            var adText = new FormattedString();
            adText.Spans.Add(new Span { Text = (string)new TranslateService { Text = "Dialog_Text_Message141" }.ProvideValue(null) });
            adText.Spans.Add(new Span { Text = " " });
            var countSpan = new Span();
            countSpan.SetBinding(Span.TextProperty, new Binding("CountAdShow"));
            adText.Spans.Add(countSpan);
            adText.Spans.Add(new Span { Text = " ..." });
            adLabel.FormattedText = adText;
            ScreenPlayer.Children.Add(adLabel);

            activityIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 70d,
                WidthRequest = 70d
            };
            activityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
            ScreenPlayer.Children.Add(activityIndicator);

            Content = ScreenPlayer;
        }

        /// <summary>
        /// Row and column index into PanelControl's grid, so rows 2 and 3 form two rows of three
        /// buttons.
        /// </summary>
        private ImageButton CreateSettingButton(Style style, int column, int row, string commandPath)
        {
            var button = new ImageButton { Style = style };
            Grid.SetColumn(button, column);
            Grid.SetRow(button, row);
            button.SetBinding(ImageButton.CommandProperty, new Binding(commandPath));
            button.Clicked += TapGestureRecognizer_Tapped_Button;
            return button;
        }

        private static FontImageSource CreateIcon(string glyph)
        {
            return new FontImageSource
            {
                Glyph = glyph,
                FontFamily = "Icons",
                Color = Color.White
            };
        }

        /// <summary>
        /// Callers add a true and a false trigger per flag, so each state sets its own value.
        /// </summary>
        private static DataTrigger CreateTrigger(Type targetType, string path, bool value, params Setter[] setters)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            foreach (var setter in setters)
                trigger.Setters.Add(setter);
            return trigger;
        }
    }
}

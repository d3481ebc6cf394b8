/*
 * Builds the home page in code. It binds the page to the locator's home view model, adds a search
 * toolbar item, and adds three data triggers on the main view model's Status. Each trigger swaps
 * the page Content and the navigation bar for one status: a splash with a spinner for "Loading", a
 * list with a random-station carousel header and a see-all footer for "Loaded", and a blocked-user
 * message with a contact button for "Locked". All three views are built once here, and the
 * triggers only choose among them.
 */
using RadioTvModel.Converters;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using Xamarin.Forms;

namespace RadioTvModel.Views
{
    // Inside the namespace, so it wins over the CarouselView plug-in's root namespace.
    using CarouselView = Xamarin.Forms.CarouselView;

    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The "Locator" resource must already be in the application resources when the page is
        /// created. Bindings with the locator as source reach Main directly. The BindingContext
        /// binding gives the relative bindings inside the views their home view model. Resources is
        /// replaced by a new dictionary, which drops any resources the page held before. For a
        /// Status that none of the triggers match, Content is whatever it was before any trigger
        /// applied, and this method never sets it.
        /// </summary>
        private void InitializeComponent()
        {
            var locator = Application.Current.Resources["Locator"];

            Resources = new ResourceDictionary();
            Resources.Add("inversalBoolConverter", new InversalBoolConverter().ProvideValue(null));

            Title = AppService.AppName;
            SetBinding(BindingContextProperty, new Binding("Main.HomePageViewModel", source: locator));
            SetDynamicResource(BackgroundColorProperty, "BackgroundColor");
            ControlTemplate = (ControlTemplate)Application.Current.Resources["generalControlTemplated"];
            SetDynamicResource(NavigationPage.IconColorProperty, "TextColor2");
            NavigationPage.SetHasNavigationBar(this, false);

            var searchIcon = new FontImageSource
            {
                Glyph = "\uDB80\uDF49",
                FontFamily = "Icons"
            };
            searchIcon.SetDynamicResource(FontImageSource.ColorProperty, "TextColor2");
            var searchItem = new ToolbarItem { IconImageSource = searchIcon };
            searchItem.SetBinding(MenuItem.CommandProperty, new Binding("Main.HomePageViewModel.SearchCommand", source: locator));
            ToolbarItems.Add(searchItem);

            Triggers.Add(BuildLoadingTrigger(locator));
            Triggers.Add(BuildLoadedTrigger(locator));
            Triggers.Add(BuildLockedTrigger(locator));
        }

        /// <summary>
        /// Resolves a key through TranslateService with no service provider. The text is fixed when
        /// the page is built and does not follow a later language change.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateService { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// While Main.Status equals status, this trigger sets the page Content and the navigation
        /// bar visibility. When the status moves on, Xamarin.Forms restores the values the setters
        /// replaced.
        /// </summary>
        private static DataTrigger BuildStatusTrigger(object locator, string status, View content, bool hasNavigationBar)
        {
            var trigger = new DataTrigger(typeof(ContentPage))
            {
                Binding = new Binding("Main.Status", source: locator),
                Value = status
            };
            trigger.Setters.Add(new Setter { Property = ContentPage.ContentProperty, Value = content });
            trigger.Setters.Add(new Setter { Property = NavigationPage.HasNavigationBarProperty, Value = hasNavigationBar });
            return trigger;
        }

        /// <summary>
        /// The splash view: the app icon centred in a single-cell grid, with a running spinner in
        /// the same cell.
        /// </summary>
        private DataTrigger BuildLoadingTrigger(object locator)
        {
            var loadingGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            loadingGrid.Children.Add(new Image
            {
                Source = "icon",
                WidthRequest = 200,
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            });

            // TranslationY moves the spinner 150 units down from where the grid places it, so it
            // shows below the centred 200-unit icon instead of on top of it.
            var loadingIndicator = new ActivityIndicator
            {
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                IsVisible = true,
                TranslationY = 150
            };
            // A dynamic resource, so the colour follows later changes to "AccentColor", such as a
            // theme switch.
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            loadingGrid.Children.Add(loadingIndicator);

            return BuildStatusTrigger(locator, "Loading", loadingGrid, false);
        }

        /// <summary>
        /// The loaded view is one vertical CollectionView. Its header holds the random carousel,
        /// its items are the home rows built by CreateHomeItem, and its footer holds the see-all
        /// button.
        /// </summary>
        private DataTrigger BuildLoadedTrigger(object locator)
        {
            // MeasureAllItems measures every row instead of sizing all rows from the first one.
            var homeItems = new CollectionView
            {
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 20 }
            };
            // A relative path, resolved against the page's BindingContext, which is the home view
            // model.
            homeItems.SetBinding(ItemsView.ItemsSourceProperty, new Binding("HomeItems"));
            Grid.SetRow(homeItems, 2);

            // Header rows are 25 units for the title, 200 for the carousel (matching its
            // HeightRequest) and auto-sized for the indicator dots.
            var header = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(25) },
                    new RowDefinition { Height = new GridLength(200) },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Margin = new Thickness(0, 10, 0, 0)
            };

            var randomTitle = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                TranslationX = 10
            };
            randomTitle.SetBinding(Label.TextProperty, new Binding("RandomRadioTvs.Title"));
            randomTitle.SetDynamicResource(Label.TextColorProperty, "TextColor");
            Grid.SetRow(randomTitle, 0);
            header.Children.Add(randomTitle);

            // Kept in a field. The carousel points at it through IndicatorView, so the dots follow
            // the carousel's position.
            indicatorView = new IndicatorView
            {
                HorizontalOptions = LayoutOptions.Center,
                IndicatorColor = Color.Silver
            };
            indicatorView.SetDynamicResource(IndicatorView.SelectedIndicatorColorProperty, "AccentColor");
            Grid.SetRow(indicatorView, 2);

            // Centre alignment with MandatorySingle snapping makes each swipe settle on exactly
            // one centred item. Each item is built by CreateRandomRadioTvItem.
            var randomCarousel = new CarouselView
            {
                IsSwipeEnabled = true,
                IndicatorView = indicatorView,
                HeightRequest = 200,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 20,
                    SnapPointsAlignment = SnapPointsAlignment.Center,
                    SnapPointsType = SnapPointsType.MandatorySingle
                },
                ItemTemplate = new DataTemplate(CreateRandomRadioTvItem)
            };
            randomCarousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("RandomRadioTvs.RadioTvs"));
            // Two-way, so a swipe writes the position into IndexRandomCarousel, and setting
            // IndexRandomCarousel from the view model moves the carousel.
            randomCarousel.SetBinding(CarouselView.PositionProperty, new Binding("IndexRandomCarousel", BindingMode.TwoWay));
            Grid.SetRow(randomCarousel, 1);

            var carouselLoading = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Scale = 0.45,
                IsRunning = true
            };
            carouselLoading.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            // While the bound list is empty or null, the carousel shows this running spinner
            // instead of items.
            randomCarousel.EmptyView = carouselLoading;

            // The carousel and dots are added after the title, and each child's Grid.Row places it
            // in the header.
            header.Children.Add(randomCarousel);
            header.Children.Add(indicatorView);
            homeItems.Header = header;

            homeItems.ItemTemplate = new DataTemplate(CreateHomeItem);

            var emptyLabel = new Label
            {
                Text = Translate("Dialog_Text_Message10"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");
            // Shown when HomeItems is empty or null.
            homeItems.EmptyView = emptyLabel;

            // The footer is a 3-unit gap, the centred see-all button, then 60 units of empty space
            // below the button.
            var footer = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            footer.Children.Add(new BoxView { HeightRequest = 3 });

            var seeAllButton = new Button
            {
                Text = Translate("Button_Text_See"),
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 0),
                FontAttributes = FontAttributes.Bold
            };
            seeAllButton.SetBinding(Button.CommandProperty, new Binding("AllRadioTvsCommand"));
            seeAllButton.SetDynamicResource(BackgroundColorProperty, "AccentColor");
            seeAllButton.SetDynamicResource(Button.TextColorProperty, "TextColor2");
            footer.Children.Add(seeAllButton);

            footer.Children.Add(new BoxView { HeightRequest = 60 });
            homeItems.Footer = footer;

            // Only "Loaded" shows the navigation bar. "Loading" and "Locked" hide it.
            return BuildStatusTrigger(locator, "Loaded", homeItems, true);
        }

        /// <summary>
        /// The locked view is a column with the blocked title, an icon, the explanatory texts, a
        /// tappable detail link and a contact button.
        /// </summary>
        private DataTrigger BuildLockedTrigger(object locator)
        {
            var lockedStack = new StackLayout
            {
                Spacing = 20,
                Padding = new Thickness(20),
                VerticalOptions = LayoutOptions.Center
            };

            var blockedLabel = new Label
            {
                Text = Translate("Page_Text_UserBlocked"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };
            blockedLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            lockedStack.Children.Add(blockedLabel);

            // The icon colour is a fixed OrangeRed, while the other colours in this view follow
            // theme resources.
            lockedStack.Children.Add(new Image
            {
                HeightRequest = 100,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Center,
                Source = new FontImageSource
                {
                    Glyph = "\uDB84\uDD5E",
                    Color = Color.OrangeRed,
                    FontFamily = "Icons"
                }
            });

            var messageLabel = new Label
            {
                Text = Translate("Page_Text_Message100"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            messageLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");
            lockedStack.Children.Add(messageLabel);

            var detailLabel = new Label
            {
                Text = Translate("Page_Text_Message101"),
                FontAttributes = FontAttributes.Italic,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextDecorations = TextDecorations.Underline,
                HorizontalOptions = LayoutOptions.Center
            };
            detailLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            // The tap gesture makes the underlined label work as a link to DetailLockedCommand.
            // The binding is relative, so it resolves against the home view model.
            var detailTap = new TapGestureRecognizer();
            detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DetailLockedCommand"));
            detailLabel.GestureRecognizers.Add(detailTap);
            lockedStack.Children.Add(detailLabel);

            var contactLabel = new Label
            {
                Text = Translate("Page_Text_Message102"),
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 15, 0, 0)
            };
            contactLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");
            lockedStack.Children.Add(contactLabel);

            // The icon uses the Medium named size for buttons, so it stays in scale with the
            // button text.
            var contactIcon = new FontImageSource
            {
                Glyph = "\uDB80\uDDEE",
                Size = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontFamily = "Icons"
            };
            contactIcon.SetDynamicResource(FontImageSource.ColorProperty, "TextColor2");

            var contactButton = new Button
            {
                Text = Translate("Menu_Text_Contact"),
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.Center,
                ImageSource = contactIcon
            };
            contactButton.SetDynamicResource(Button.TextColorProperty, "TextColor2");
            contactButton.SetDynamicResource(BackgroundColorProperty, "AccentColor");
            contactButton.SetBinding(Button.CommandProperty, new Binding("ContactCommand"));
            lockedStack.Children.Add(contactButton);

            // The ScrollView keeps the whole column reachable when it is taller than the screen,
            // for example in landscape or with large fonts.
            var lockedScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Content = lockedStack
            };

            return BuildStatusTrigger(locator, "Locked", lockedScroll, false);
        }
    }
}

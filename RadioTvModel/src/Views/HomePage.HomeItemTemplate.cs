namespace RadioTvModel.Views {
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    
    
    /// <summary>
    ///     Home page
    /// </summary>
    public partial class HomePage : ContentPage {
        /// <summary>
        ///     A home row: its title, its stations in a horizontal list and the "see more" button.
        /// </summary>
        private static object CreateHomeItem() {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 25 },
                    new RowDefinition { Height = 150 }
                },
                RowSpacing = 15D
            };

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");
            titleLabel.FontSize = 18D;
            titleLabel.TranslationX = 10D;
            titleLabel.FontAttributes = FontAttributes.Bold;
            Grid.SetRow(titleLabel, 0);
            grid.Children.Add(titleLabel);

            var collectionView = new CollectionView();
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "RadioTvs");
            // Selection binds two-way to the app-wide Locator resource, not to the row's own
            // context, so Locator must be in Application resources before a row is built.
            collectionView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("Main.RadioTvSelected", BindingMode.TwoWay, source: Application.Current.Resources["Locator"]));
            collectionView.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
            Grid.SetRow(collectionView, 1);
            // The list asks for 120 of the 150 units in its row.
            collectionView.HeightRequest = 120D;
            collectionView.SelectionMode = SelectionMode.Single;
            collectionView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 20D };

            collectionView.ItemTemplate = CreateRadioTvItemTemplate();

            var moreButton = new Button { WidthRequest = 60D };
            moreButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");
            moreButton.SetBinding(Button.CommandProperty, "MoreCommand");
            moreButton.SetBinding(VisualElement.IsVisibleProperty, "IsMore");
            var moreIcon = new FontImageSource { Glyph = "\uDB80\uDD3E" };
            moreIcon.SetDynamicResource(FontImageSource.ColorProperty, "TextColor2");
            moreIcon.FontFamily = "Icons";
            moreButton.ImageSource = moreIcon;
            // As the footer, the button comes after the last station and scrolls with them; IsMore
            // hides it.
            collectionView.Footer = moreButton;
            grid.Children.Add(collectionView);

            // The spinner shares row 1 with the list and is added after it, so it draws on top,
            // shown only while IsLoading.
            var loadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(loadingIndicator, 1);
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            grid.Children.Add(loadingIndicator);

            return grid;
        }
    }
}

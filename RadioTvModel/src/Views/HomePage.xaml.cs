using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        #region Fields
        bool isLoaded;
        IndicatorView indicatorView;
        #endregion

        #region Constructors
        public HomePage()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing fires every time the page is shown, so this flag makes the block run
            // only on the first appearance.
            if (!isLoaded)
            {
                isLoaded = true;
            }
        }

        /// <summary>
        /// Builds the card layout of the random carousel. The template calls it once per card, so each card gets
        /// its own views. Bindings resolve against that card's item: "Picture" for the image and "Model.Name" for
        /// the caption.
        /// </summary>
        static object CreateRandomRadioTvItem()
        {
            var grid = new Grid();

            var image = new Image
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 170,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            image.SetBinding(Image.SourceProperty, "Picture");
            // The grid has no rows or columns, so children stack in one cell. The label is
            // added after the image so it draws over the picture.
            grid.Children.Add(image);

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Padding = new Thickness(5, 10),
                BackgroundColor = Color.FromHex("#60000000")
            };
            nameLabel.SetBinding(Label.TextProperty, "Model.Name");
            grid.Children.Add(nameLabel);

            return grid;
        }
        #endregion
    }
}

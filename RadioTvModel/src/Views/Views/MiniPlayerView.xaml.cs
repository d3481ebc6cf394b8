using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views.Views
{
    /// <summary>
    /// The bar at the foot of each page while a station plays: opens the player, plays or pauses, and closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiniPlayerView : ContentView
    {
        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand),
            typeof(ICommand), typeof(MiniPlayerView));

        public MiniPlayerView()
        {
            InitializeComponent();
        }

        public ICommand CloseCommand
        {
            get => (ICommand)GetValue(CloseCommandProperty);
            set => SetValue(CloseCommandProperty, value);
        }
    }
}

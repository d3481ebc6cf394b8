using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    /// <summary>
    /// The groups of a playlist. Setting the view model's IsLoading refreshes the list, which loads the playlist.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupsIPTVPage : ContentPage
    {
        public GroupsIPTVPage()
        {
            InitializeComponent();
        }
    }
}

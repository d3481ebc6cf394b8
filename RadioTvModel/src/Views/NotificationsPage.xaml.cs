using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    /// <summary>
    /// The stored notifications; one opens NotificationPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
        }
    }
}

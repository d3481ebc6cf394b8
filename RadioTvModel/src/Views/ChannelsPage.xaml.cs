/*
 * Builds the page from its XAML and focuses the search control whenever a FocusSearch message
 * arrives from the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChannelsPage : ContentPage
    {
        public ChannelsPage()
        {
            InitializeComponent();

            // Only a FocusSearch message sent by a ChannelsPageViewModel runs this handler.
            MessagingCenter.Subscribe<ViewModels.ChannelsPageViewModel>(this, "FocusSearch", sender =>
            {
                search.Focus();
            });
        }
    }
}

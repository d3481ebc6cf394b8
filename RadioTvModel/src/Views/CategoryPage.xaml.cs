/*
 * Code-behind for a page whose binding context is expected to be a CategoryPageViewModel; focusing
 * the search bar runs its open-search command, and every appearance reloads its data.
 */
using System;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPage : ContentPage
    {
        public CategoryPage()
        {
            InitializeComponent();
            
            searchBar.Focused += (sender, e) =>
            {
                // Focused fires only on gaining focus, but the check keeps the command from
                // running on focus loss.
                if (e.IsFocused)
                {
                    (BindingContext as CategoryPageViewModel).OpenSearchCommand.Execute(null);
                }
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, not just the first.
            await(BindingContext as CategoryPageViewModel).LoadData();
        }

    }
}

/*
 * Holds one IPTV group's name, count and channels. Opening it puts a new ChannelsPageViewModel on
 * MainViewModel, navigates to the channels page and loads the list, then sets the groups page's
 * SelectedGroup to null.
 */
using System;
using System.Collections.Generic;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class GroupIPTVItemViewModel : BaseViewModel
    {
        public string Name { get; set; }

        public int Count { get; set; }

        public List<Channel> Channels { get; set; }

        public ICommand OpenGroupCommand { get { return new Command(OpenGroupAction); } }

        public async void OpenGroupAction()
        {


            MainViewModel.GetInstance().ChannelsPageViewModel =
                new ChannelsPageViewModel(this);


            await NavigationService.Navigate(Pages.ChannelsPage);


            MainViewModel.GetInstance().ChannelsPageViewModel.LoadData();


            MainViewModel.GetInstance().GroupsPageViewModel.SelectedGroup = null;
        }


    }
}

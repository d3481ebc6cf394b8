using RadioTvModel.ViewModels;

namespace RadioTvModel.Locator
{
    /// <summary>
    /// App.xaml's "Locator" resource: every page binds to Main. Created with the app's resources, so MainViewModel
    /// (which sets App.IsLoadedApp) exists before OnStart.
    /// </summary>
    public class InstanceLocator
    {
        public InstanceLocator()
        {
            Main = MainViewModel.GetInstance();
        }

        public MainViewModel Main { get; set; }
    }
}

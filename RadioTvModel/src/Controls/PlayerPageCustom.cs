using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.Controls
{
    /// <summary>
    /// Content page that runs a command when it first appears
    /// </summary>
    public class PlayerPageCustom : ContentPage
    {
        /// <summary>
        /// Loaded Page Command
        /// </summary>
        public static readonly BindableProperty LoadPageCommandProperty =
        BindableProperty.Create("LoadPageCommand",
        typeof(ICommand),
        typeof(PlayerPageCustom));

        /// <summary>
        /// Loaded first
        /// </summary>
        bool isLoadedPage;

        /// <summary>
        /// Loaded Command
        /// </summary>
        public ICommand LoadPageCommand
        {
            get => (ICommand)GetValue(LoadPageCommandProperty);
            set => SetValue(LoadPageCommandProperty, value);
        }

        /// <summary>
        /// OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag keeps the command to the first appearance only; later returns to this page,
            // such as popping back from another page, skip it.
            if (!isLoadedPage)
            {
                isLoadedPage = true;
                // A null command is skipped, and the flag stays set, so binding a command after
                // the first appearance never runs it.
                LoadPageCommand?.Execute(null);
            }
        }
    }
}

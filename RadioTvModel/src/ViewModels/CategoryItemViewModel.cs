/*
 * Wraps one Category as a list item. Text gives the category name in the current UI language. The
 * open command puts a new RadioTvsPageViewModel on the shared MainViewModel, navigates to its page
 * and then fills it. It asks the API for the category's stations only when the model has none
 * stored yet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class CategoryItemViewModel : BaseViewModel<Category>
    {
        public CategoryItemViewModel(Category model) : base(model) { }


        /// <summary>
        /// Recomputed on every read, so a language change shows once PropertyChanged is raised for
        /// Text.
        /// </summary>
        public string Text { get { return GetTextCategory(); } }


        public ICommand OpenCategoryCommand { get { return new Command(OpenCategoryAction); } }
        private async void OpenCategoryAction()
        {
            // The radio or TV type is read from the category page held by MainViewModel and mapped
            // to the "radio"/"tv" string sent as the type parameter.
            var type = MainViewModel.GetInstance().CategoryPageViewModel.Type;
            var typeRadioTv = type == Models.Types.Radio ? "radio" : "tv";

            MainViewModel.GetInstance().RadioTvsPageViewModel =
               new RadioTvsPageViewModel(null, this, type);


            // Set before navigating, so the new page is in its loading state while the request
            // below runs.
            MainViewModel.GetInstance().RadioTvsPageViewModel.IsLoading = true;

            await NavigationService.Navigate(Pages.RadioTvsPage);

            // Stations fetched once are kept on Model.RadioTvs, so opening the same category again
            // skips the request.
            if (Model.RadioTvs == null || Model.RadioTvs.Count == 0)
            {
                var dataLoad = new Dictionary<string, string>()
                {
                     { "database_name", AppService.DBName },
                     { "categoryId" , Model.CategoryId.ToString()},
                     { "type" , typeRadioTv},
                     { "version" , App.GetVersionApp().ToString() },
                };


                string playerId = await NotificationService.GetPlayerId();

                dataLoad.Add("playerId", playerId);

                var response = await ApiService.GeneralGet<List<RadioTv>>(dataLoad, "GetRadioTvsCategory");

                // On failure an error dialog is shown and loading is cleared. Model.RadioTvs stays
                // unset, so the next open tries again.
                if (!response.IsSucces)
                {
                    await DialogService.ShowMessage(TranslateService.Translator(Translate.Error),
                        TranslateService.Translator("Dialog_Text_Message10"));

                    MainViewModel.GetInstance().RadioTvsPageViewModel.IsLoading = false;
                    return;
                }

                Model.RadioTvs = response.Result;

            }

            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData(Model.RadioTvs, null);


        }


        /// <summary>
        /// Overload for callers that already hold the list and a sort key: no fetch and no
        /// IsLoading flag, and orderBy is passed on to LoadData.
        /// </summary>
        public async void OpenCategoryAction(List<RadioTv> radioTvs, Types type, string orderBy)
        {

            MainViewModel.GetInstance().RadioTvsPageViewModel =
             new RadioTvsPageViewModel(radioTvs, this, type);

            await NavigationService.Navigate(Pages.RadioTvsPage);

            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData(radioTvs, orderBy);

        }


        /// <summary>
        /// Uses reflection to read the Category property named after the current language code; for
        /// code "es" it reads Model.es. When no such property exists or its value is blank, it
        /// falls back to Model.en.
        /// </summary>
        private string GetTextCategory()
        {
            var currentCode = TranslateService.CurrentLanguageCode;

            var property = Model.GetType().GetProperty(currentCode);

            var text = property?.GetValue(Model) as string;

            if (!string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            return Model.en;
        }


    }
}

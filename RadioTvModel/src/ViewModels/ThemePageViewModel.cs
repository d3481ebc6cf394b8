/*
 * Lets the user pick a theme and an accent color, previews the colors in the theme's light or dark
 * variant, saves both ids to SettingService and reapplies the theme through ThemeService. Each
 * selection change saves at once, with no separate confirm step.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using Xamarin.Forms.Internals;

namespace RadioTvModel.ViewModels
{
    public class ThemePageViewModel : BaseViewModel
    {
        #region Attributes
        private ColorItemViewModel selectedColor;
        private Theme selectedTheme;
        private TypesTheme type;
        #endregion

        public ThemePageViewModel()
        {
            Themes = new ObservableCollection<Theme>();
            Colors = new ObservableCollection<ColorItemViewModel>();
            LoadData();
        }

        #region Properties
        public ObservableCollection<Theme> Themes { get; set; }
        public ObservableCollection<ColorItemViewModel> Colors { get; set; }
        public ColorItemViewModel SelectedColor
        {
            get => selectedColor;
            set 
            {
                // Setting a color, even to null, reruns InitTheme; the ids are only written once
                // both selections exist.
                SetValue(ref selectedColor, value);
                SaveThemeAction();
            }
        }
        public Theme SelectedTheme
        {
            get => selectedTheme;
            set
            {
                SetValue(ref selectedTheme, value);
                // A theme's Type switches the preview colors before the save runs.
                if (value != null) Type = value.Type;
                if (value != null) SaveThemeAction();
            }
        }
        public TypesTheme Type
        {
            get => type;
            set
            {
                SetValue(ref type, value);
                // Dark uses each color's Dark hex; any other type uses its Light hex.
                if (value == TypesTheme.Dark)
                {
                    Colors.ForEach(x => x.CurrentColor = Color.FromHex(x.Model.Dark));
                }
                else
                {
                    Colors.ForEach(x => x.CurrentColor = Color.FromHex(x.Model.Light));
                }
            }
        }
        #endregion

        #region Commands
        public ICommand SaveThemeCommand => new Command(SaveThemeAction);
        public ICommand SelectedColorCommand => new Command<ColorItemViewModel>((color) => SelectedColorAction(color));
        #endregion
        
        #region Methods
        private void SelectedColorAction(ColorItemViewModel color)
        {
            SelectedColor = color;
        }

        /// <summary>
        /// Colors are filled before SelectedTheme is set, so the Type setter has items to recolor;
        /// setting the theme then reaches SaveThemeAction while SelectedColor is still null, so
        /// only the color assignment after it stores both ids.
        /// </summary>
        private void LoadData()
        {
            Themes = new ObservableCollection<Theme>(ThemeService.Themes);
            ThemeService.AccentColors.ForEach(x => {
                Colors.Add(new ColorItemViewModel(x));
            });
            SelectedTheme = Themes.FirstOrDefault(x => x.ThemeId == SettingService.ThemeId);
            SelectedColor = Colors.FirstOrDefault(x => x.Model.ColorId == SettingService.ColorId);
        }
        private async void SaveThemeAction()
        {
            // Without both selections nothing is written, but InitTheme still runs.
            if (SelectedColor != null && SelectedTheme != null)
            {
                SettingService.ColorId = SelectedColor.Model.ColorId;
                SettingService.ThemeId = SelectedTheme.ThemeId;
            }
            ThemeService.InitTheme();
        }
        #endregion
    }
}

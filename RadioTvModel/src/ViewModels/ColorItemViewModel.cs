/*
 * Wraps an AccentColor model and adds a bindable CurrentColor, which raises PropertyChanged only
 * when the color actually changes.
 */
using RadioTvModel.Models;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace RadioTvModel.ViewModels
{
    public class ColorItemViewModel : BaseViewModel<AccentColor>
    {
        public ColorItemViewModel(AccentColor model) : base(model)
        {
        }

        private Color currentColor;

        public Color CurrentColor { 
            get => currentColor; 
            set => SetValue(ref currentColor, value); 
        }
    }
}

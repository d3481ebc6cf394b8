/*
 * Builds the tile shown for each radio or TV item: a vertical stack holding a 100×100 picture
 * above a name of up to two lines, with every binding resolved against the item's binding context.
 * Tapping the tile runs that context's OpenRadioTvCommand, and visual states switch the background
 * between the AccentColor resource and transparent.
 */
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using Xamarin.Forms.Xaml;
using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using System.Runtime.CompilerServices;

namespace RadioTvModel.Views
{
	public partial class HomePage : ContentPage
	{
		private static DataTemplate CreateRadioTvItemTemplate()
		{
			// The factory runs for each realized item, so every tile gets its own controls and tap
			// recognizer.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 110,
					Margin = new Thickness(10)
				};

				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(RadioTvItemViewModel.OpenRadioTvCommand));
				layout.GestureRecognizers.Add(tap);

				// The group and state names must match the ones the framework applies when
				// selection changes.
				var commonStates = new VisualStateGroup { Name = "CommonStates" };

				var selectedState = new VisualState { Name = "Selected" };
				selectedState.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = new Xamarin.Forms.Internals.DynamicResource("AccentColor")
				});
				commonStates.States.Add(selectedState);

				var normalState = new VisualState { Name = "Normal" };
				normalState.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = Color.Transparent
				});
				commonStates.States.Add(normalState);

				VisualStateManager.GetVisualStateGroups(layout).Add(commonStates);

				var picture = new Image
				{
					BackgroundColor = Color.LightGray,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Center,
					WidthRequest = 100,
					HeightRequest = 100
				};
				picture.SetBinding(Image.SourceProperty, nameof(RadioTvItemViewModel.Picture));
				layout.Children.Add(picture);

				var name = new Label
				{
					MaxLines = 2,
					LineBreakMode = LineBreakMode.TailTruncation,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
				// A string path is used because the binding walks the nested Model.Name.
				name.SetBinding(Label.TextProperty, "Model.Name");
				// Dynamic, so the text follows runtime theme changes.
				name.SetDynamicResource(Label.TextColorProperty, "TextColor");
				layout.Children.Add(name);

				return layout;
			});
		}
	}
}

using RadioTvModel.ViewModels;
using Xamarin.Forms;

namespace RadioTvModel.Libs
{
    /// <summary>
    /// Setting entries of the menu get the setting template.
    /// </summary>
    public class MenuTemplatedSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public DataTemplate SettingTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            (item as MenuItemViewModel)?.IsSetting == true ? SettingTemplate : DefaultTemplate;
    }
}

using Xamarin.Forms;

namespace RadioTvModel.Libs
{
    /// <summary>
    /// A null item in a list is a native-ad slot.
    /// </summary>
    public class AdDataTemplatedSelector : DataTemplateSelector
    {
        public DataTemplate NativeAdTemplate { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item == null ? NativeAdTemplate : ItemTemplate;
    }
}

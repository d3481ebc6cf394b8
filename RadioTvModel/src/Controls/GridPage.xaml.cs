using Xamarin.Forms;

namespace RadioTvModel.Controls
{
    /// <summary>
    /// Grid hosting page content
    /// </summary>
    public class GridPage : Grid
    {
        /// <summary>
        /// Called when the parent is set.
        /// </summary>
        protected override void OnParentSet()
        {
            // Only defers to the base, keeping Grid's parent handling unchanged.
            base.OnParentSet();
        }
    }
}

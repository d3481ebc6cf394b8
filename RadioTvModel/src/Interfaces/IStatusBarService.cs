/*
 * Lets shared code hide or show the device's status bar.
 */
namespace RadioTvModel.Interfaces
{
    public interface IStatusBarService
    {
        void HideStatusBar();

        void ShowStatusBar();
    }
}

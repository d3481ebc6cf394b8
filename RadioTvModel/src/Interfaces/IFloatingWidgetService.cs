/*
 * The contract for minimizing video and closing the floating widget service.
 */
namespace RadioTvModel.Interfaces
{
    public interface IFloatingWidgetService
    {
        void MinimizeVideo();
        void CloseFloatingWidgetService();
    }
}

using System.Threading.Tasks;

namespace RadioTvModel.Interfaces
{
    /// <summary>
    /// Starts another app installed on the device.
    /// </summary>
    public interface ILauncher
    {
        bool CanLaunch(string packageName);

        Task<bool> Launch(string packageName);
    }
}

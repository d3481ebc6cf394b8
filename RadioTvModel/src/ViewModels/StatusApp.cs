/*
 * Declares StatusApp, three app states with fixed numbers.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.Extensions;

using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;

using Task = System.Threading.Tasks.Task;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// Status App.
    /// </summary>
    public enum StatusApp
    {
        /// <summary>
        /// The explicit values keep Loading, Loaded and Locked at 0, 1 and 2 even if reordered.
        /// </summary>
        Loading = 0,
        Loaded = 1,
        Locked = 2        
    }
}

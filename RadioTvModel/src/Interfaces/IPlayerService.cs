/*
 * Defines the player contract: playback status and volume, each with a change event, plus async
 * Play and Stop.
 */
using System.Threading.Tasks;

namespace RadioTvModel.Interfaces
{
    public delegate void StatusChangedEventDelegate(Status status);
    /// <summary>
    /// Reports the volume and the mute state together, so one handler can update both.
    /// </summary>
    public delegate void VolumenChangedEventDelegate(int newVolumen, bool isMute);

    public enum Status
    {
        Playing,
        Paused,
        Stopped,
        Loading,
        Error
    }

    public interface IPlayerService
    {
        event StatusChangedEventDelegate StatusChanged;
        event VolumenChangedEventDelegate VolumenChanged;

        int Volume { get; set; }
        int MaxVolume { get; }
        bool Muted { get; set; }
        Status Status { get; }

        Task Play(MediaFile mediaFile);
        Task Stop();
    }
}

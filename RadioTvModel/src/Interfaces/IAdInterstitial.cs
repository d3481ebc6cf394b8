/*
 * The contract for an interstitial ad that is loaded, shown, and reports status changes through an
 * event.
 */
using System.Threading.Tasks;

namespace RadioTvModel.Interfaces
{
    public interface IAdInterstitial
    {
        public void LoadAd();
        public Task ShowAd();
        public StatusAd Status { get; }

        public event StatusAdChangedEventDelegate StatusChanged;
    }
}

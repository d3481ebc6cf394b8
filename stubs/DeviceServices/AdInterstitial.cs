// Stands in for the ad network's full-screen ad (the interstitial): a load goes Loaded, a show goes Displaying and
// then back to needing a new load. It shows nothing but a line on stdout.
using System;
using System.Threading.Tasks;
using RadioTvModel.Interfaces;

namespace RadioTvModel.Stubs
{
    public class AdInterstitial : IAdInterstitial
    {
        public StatusAd Status { get; private set; } = StatusAd.Loading;

        /// <summary>
        /// How many ads were shown.
        /// </summary>
        public int Shown { get; private set; }

        public event StatusAdChangedEventDelegate StatusChanged;

        public void LoadAd()
        {
            SetStatus(StatusAd.Loading);
            SetStatus(StatusAd.Loaded);
        }

        public Task ShowAd()
        {
            if (Status != StatusAd.Loaded)
            {
                return Task.CompletedTask;
            }

            SetStatus(StatusAd.Displaying);
            Shown++;
            Console.WriteLine("ad: interstitial shown");
            SetStatus(StatusAd.Loading);
            return Task.CompletedTask;
        }

        private void SetStatus(StatusAd status)
        {
            Status = status;
            StatusChanged?.Invoke(status);
        }
    }
}

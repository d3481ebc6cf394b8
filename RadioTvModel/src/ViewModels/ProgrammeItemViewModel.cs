/*
 * Holds one guide programme and how much of it has elapsed, recomputed from the clock on each
 * call.
 */
using System;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// The programme on air in the guide, with how far it has run (0 to 1).
    /// </summary>
    public class ProgrammeItemViewModel : BaseViewModel
    {
        #region Attributes
        private double progress;
        #endregion

        #region Properties
        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public double Progress
        {
            get => progress;
            set => SetValue(ref progress, value);
        }
        #endregion

        #region Methods
        public void UpdateCurrentProgress()
        {
            var length = (End - Start).TotalSeconds;
            // The result is clamped to 0..1, and a zero or negative length gives 0. Example: with
            // Start 20:00 and End 21:00, a time of 20:15 gives 900/3600 = 0.25, and 21:30 gives 1.
            Progress = length <= 0 ? 0 : Math.Min(1, Math.Max(0, (DateTime.Now - Start).TotalSeconds / length));
        }
        #endregion
    }
}

namespace RadioTvModel.Models
{
    /// <summary>
    /// A user's report on a station, sent to InsertReport.
    /// </summary>
    public class Report
    {
        public string DBRadioTv { get; set; }

        public string Description { get; set; }

        public int PetitionId { get; set; }

        public int RadioTvId { get; set; }

        public string PlayerId { get; set; }
    }

    public class StatusReport
    {
        public bool Status { get; set; }
    }
}

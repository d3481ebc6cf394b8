using System;
using SQLite;

namespace RadioTvModel.Models
{
    /// <summary>
    /// A push notification kept on the device; Id is the push service's notification id.
    /// </summary>
    public class Notification
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Url { get; set; }

        public string Image { get; set; }

        public string Icon { get; set; }

        public DateTime Created { get; set; }

        public bool IsOpened { get; set; }
    }
}

using System.Collections.Generic;

namespace RadioTvModel.Models
{
    /// <summary>
    /// GetHomeData: the whole catalogue of the type and the home rows.
    /// </summary>
    public class HomeResult
    {
        public List<RadioTv> RadioTvs { get; set; }

        public List<HomeData> HomeDatas { get; set; }
    }

    /// <summary>
    /// A home row: Randoms, Recent, Last, Populars or Favorites.
    /// </summary>
    public class HomeData
    {
        public string Name { get; set; }

        public List<RadioTv> RadioTvs { get; set; }
    }
}

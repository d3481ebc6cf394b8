using System.Collections.Generic;

namespace RadioTvModel.Models
{
    /// <summary>
    /// GetCategoriesDB: the categories of a type and, when asked, its stations.
    /// </summary>
    public class SearchData
    {
        public List<Category> Categories { get; set; }

        public List<RadioTv> RadioTvs { get; set; }
    }
}

/*
 * Holds one station category as the server sends it: its id, a name, a colour, an icon, its
 * stations and one translated name per language-code property.
 */
using System.Collections.Generic;

namespace RadioTvModel.Models
{
    /// <summary>
    /// A category of stations. Its name comes in one property per two-letter language code, looked up by reflection.
    /// </summary>
    public class Category
    {
        public int CategoryId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A hex colour.
        /// </summary>
        public string Color { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new Category can be iterated or added to without a null
        /// check, unless incoming data sets the list to null.
        /// </summary>
        public List<RadioTv> RadioTvs { get; set; } = new List<RadioTv>();

        /// <summary>
        /// Each property from here on is named by a language code. A lookup by name needs the code
        /// string to match the property name exactly, so renaming one loses that language.
        /// </summary>
        public string ar { get; set; }

        public string cs { get; set; }

        public string de { get; set; }

        public string el { get; set; }

        public string en { get; set; }

        public string es { get; set; }

        public string fi { get; set; }

        public string fr { get; set; }

        public string he { get; set; }

        public string hu { get; set; }

        public string id { get; set; }

        public string it { get; set; }

        public string ja { get; set; }

        public string ko { get; set; }

        public string hi { get; set; }

        public string ms { get; set; }

        public string nl { get; set; }

        public string pt { get; set; }

        public string ro { get; set; }

        public string ru { get; set; }

        public string sv { get; set; }

        public string th { get; set; }

        public string tr { get; set; }

        public string zh { get; set; }

        public string pl { get; set; }

        public string sk { get; set; }

        public string sq { get; set; }

        public string uk { get; set; }

        public string vi { get; set; }
    }
}

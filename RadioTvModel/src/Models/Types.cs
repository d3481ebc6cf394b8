/*
 * Media kinds; TypesCategory adds None for when no category applies.
 */
namespace RadioTvModel.Models
{
    public enum Types
    {
        Radio,
        TV,
        RadioTV
    }

    public enum TypesCategory
    {
        None,
        Radio,
        TV,
        RadioTV
    }
}

/*
 * Lists which ad provider to use, with None for no ads.
 */
namespace RadioTvModel.Models
{
    public enum TypeAds
    {
        None,
        Admob,
        UnityAds
    }
}

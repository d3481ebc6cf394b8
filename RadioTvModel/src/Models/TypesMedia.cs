/*
 * Stream format choices: a default plus HLS, DASH and Smooth Streaming.
 */
namespace RadioTvModel.Models
{
    public enum TypesMedia
    {
        Default = 0,
        Hls = 1,
        Dash = 2,
        Smooth = 3
    }
}

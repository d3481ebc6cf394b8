/*
 * Declares two enumerations: StatusRadio, five states of a radio player, and Translate, twenty-one
 * keys for text.
 */
using SQLite;
using Xamarin.Forms;
using Com.OneSignal;

using RadioTvModel.Models;
using RadioTvModel.Extensions;

namespace RadioTvModel.Services
{
    /// <summary>
    /// Status Radio
    /// </summary>
    public enum StatusRadio
    {
        /// <summary>
        /// No member has an explicit value, so Playing is 0 and each later one counts up by one to
        /// Loading at 4.
        /// </summary>
        Playing,
        Pause,
        Stop,
        Error,
        Loading
    }

    /// <summary>
    /// Translate
    /// </summary>
    public enum Translate
    {
        /// <summary>
        /// Default is 0, the value an unset Translate holds; Save, last, is 20.
        /// </summary>
        Default,
        Ok,
        Send,
        No,
        Yes,
        Confirmation,
        Error,
        Information,
        About,
        Color,
        Description,
        Petition,
        Radio,
        TV,
        Theme,
        Favorite,
        Home,
        More,
        News,
        Search,
        Save
    }
}

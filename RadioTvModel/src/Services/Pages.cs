/*
 * Declares Pages, one enumeration of 25 destinations that mixes page members with members ending
 * in Action.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RadioTvModel.Models;
using RadioTvModel.Extensions;

using Task = System.Threading.Tasks.Task;

namespace RadioTvModel.Services
{
    public enum Pages
    {
        /// <summary>
        /// RadioPlayerPage is 0, so it is the default of an unset Pages value; numbering runs up to
        /// SourceIPTVPage at 24.
        /// </summary>
        RadioPlayerPage,
        EmptyPage,
        ThemePage,
        LanguagePage,
        ReportPage,
        ShareAction,
        RateAction,
        ContactAction,
        TVPlayerPage,
        FavoritePage,
        RadioTvsPage,
        MainPage,
        HomePage,
        CategoryPage,
        IPTVPage,
        PolicyPage,
        EPGPage,
        CustomChannelPage,
        M3UPage,
        NotificationsPage,
        NotificationPage,
        /// <summary>
        /// EPGAction is 21; inserting any member above it renumbers every member after.
        /// </summary>
        EPGAction,
        GroupsIPTVPage,
        ChannelsPage,
        SourceIPTVPage
    }
}

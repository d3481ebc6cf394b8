/*
 * Stores the app's radio and TV stations, IPTV lists, channels, notifications and play/favourite
 * counters in a local SQLite file under the local application data folder. Each public method
 * opens its own connection in a using block, creates its table if it is missing, runs one read or
 * write, and disposes the connection, so no call has to come before another. Failures are caught
 * and turned into false, null or a Response with IsSucces false, so callers check return values
 * instead of catching exceptions. Several reads filter by SettingService.TypeApp so a radio-only
 * or TV-only app sees only rows of its own type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RadioTvModel.Models;
using SQLite;
using Xamarin.Essentials;

namespace RadioTvModel.Services
{
    public static class DataService
    {
        /// <summary>
        /// Read from AppService.DBName once, when the class is first used; later changes to DBName
        /// do not move the database.
        /// </summary>
        private static readonly string NameDB = AppService.DBName;

        private static readonly string Path =
    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// The file name is the configured name with "3.db3" appended, so a DBName of "app" gives
        /// "app3.db3" in the local data folder.
        /// </summary>
        private static readonly string DatabasePath = System.IO.Path.Combine(Path, NameDB + "3.db3");

        /// <summary>
        /// Reassigned by every call; one per thread, so calls on other threads keep their own
        /// connection, and each using block disposes the connection it created.
        /// </summary>
        [ThreadStatic]
        private static SQLiteConnection connection;

        /// <summary>
        /// Returns favourite stations whose Status is not 0, with the rows as a List&lt;RadioTv&gt;
        /// in Result; on any error Result is left unset and Message carries the exception text.
        /// </summary>
        public static Response GetFavoriteRadioTvs()
        {

            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    // sqlite-net creates the table only when it does not exist yet, so repeating
                    // this on every call is what lets each method run first.
                    connection.CreateTable<RadioTv>();

                    // A TableQuery is not run yet; the type filters below add to the same SQL
                    // query, which executes only at ToList.
                    TableQuery<RadioTv> radioTvs = connection.Table<RadioTv>().Where(x => x.Favorite && x.Status !=
                    0);

                    // RadioTV and any unlisted app type keep both radio and tv rows.
                    switch (SettingService.TypeApp)
                    {
                        case Types.RadioTV:
                            break;

                        case Types.Radio:
                            {
                                radioTvs = radioTvs.Where(x => x.Type == "radio");
                                break;
                            }
                        case Types.TV:
                            {
                                radioTvs = radioTvs.Where(x => x.Type == "tv");
                                break;
                            }
                        default:
                            break;
                    }

                    return new Response() { IsSucces = true, Result = radioTvs.ToList() };
                }
            }
            catch (Exception error)
            {
                return new Response() { IsSucces = false, Message = error.Message };
            }
        }

        /// <summary>
        /// Returns every stored IPTV row; null means the read failed, while an empty list means
        /// there are none.
        /// </summary>
        public static List<IPTV> GetIPTVs()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<IPTV>();

                    List<IPTV> iptvs = connection.Table<IPTV>().ToList();

                    return iptvs ?? new List<IPTV>();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the Ids of played stations for the current app type, most recently played first;
        /// rows with Status 0 are left out.
        /// </summary>
        public static int[] GetRecentRadioTvIds()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    List<RadioTv> tvs;

                    switch (SettingService.TypeApp)
                    {
                        case Types.Radio:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0 && x.Type == "radio").ToList();
                            break;
                        case Types.TV:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0 && x.Type == "tv").ToList();
                            break;
                        // Combined apps list played rows of both types, as favourites do.
                        default:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0).ToList();
                            break;
                    }

                    // The PlayedDate filter and the ordering run in memory after ToList. For
                    // example, A played at 10:00, B at 12:00 and C never played give [B.Id, A.Id].
                    return tvs.Where(x => x.PlayedDate.HasValue).OrderByDescending(x => x.PlayedDate).Select(x =>
                        x.Id).ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same selection and order as GetRecentRadioTvIds but returns the full rows, so
        /// the two must be changed together to stay consistent.
        /// </summary>
        public static List<RadioTv> GetRecentRadioTv()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    List<RadioTv> tvs;
                    switch (SettingService.TypeApp)
                    {
                        case Types.Radio:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0 && x.Type == "radio").ToList();
                            break;
                        case Types.TV:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0 && x.Type == "tv").ToList();
                            break;
                        default:
                            tvs = connection.Table<RadioTv>().Where(x => x.Status != 0).ToList();
                            break;
                    }

                    return tvs.Where(x => x.PlayedDate.HasValue).OrderByDescending(x => x.PlayedDate)
                        .ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks a channel up by its IPTVId and TvId pair, not by Id. It refreshes the stored name,
        /// source, media type and group from the given channel and returns the stored favourite
        /// flag. An unknown channel or an error gives false, and nothing is inserted.
        /// </summary>
        public static bool CheckFavoriteChannel(Channel channel)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Channel>();

                    Channel chan = connection.Table<Channel>().Where(x => x.IPTVId == channel.IPTVId && x.TvId == channel.TvId).FirstOrDefault();

                    if (chan == null)
                    {
                        return false;
                    }
                    else
                    {
                        chan.Name = channel.Name;
                        chan.Source = channel.Source;
                        chan.TypeMedia = channel.TypeMedia;
                        chan.GroupName = channel.GroupName;

                        connection.Update(chan);
                        return chan.IsFavorite;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the favourite channels and, as a side effect of every call, deletes all stored
        /// channels that are not favourites.
        /// </summary>
        public static List<Channel> GetChannelFavorites()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Channel>();

                    // This query runs only at the return, after the deletions; it selects
                    // favourites only, so the deletions do not change its result.
                    TableQuery<Channel> querys = connection.Table<Channel>().Where(x => x.IsFavorite);
                    connection.Table<Channel>().Where(x => x.IsFavorite == false).ToList().ForEach(x => connection.Delete(x));

                    return querys.ToList() ?? new List<Channel>();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Actualiza los datos de la emisora guardada y retorna el estado del Favorito.
        /// </summary>
        public static bool CheckFavoriteRadioTv(RadioTv radioTv)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    RadioTv rt = connection.Table<RadioTv>().Where(x => x.Id == radioTv.Id).FirstOrDefault();

                    if (rt == null)
                    {
                        return false;
                    }
                    else
                    {
                        // Favorite and PlayedDate are not copied, so a refresh from fresh station
                        // data keeps the stored favourite flag and the last play time.
                        rt.CategoryId = radioTv.CategoryId;
                        rt.Channel = radioTv.Channel;
                        rt.Favorites = radioTv.Favorites;
                        rt.Status = radioTv.Status;
                        rt.Type = radioTv.Type;
                        rt.Location = radioTv.Location;
                        rt.Picture = radioTv.Picture;
                        rt.Name = radioTv.Name;
                        rt.Tag = radioTv.Tag;
                        rt.Tunings = radioTv.Tunings;
                        rt.UrlWeb = radioTv.UrlWeb;
                        rt.Urls = radioTv.Urls;
                        rt.UrlsBlobbed = radioTv.UrlsBlobbed;
                        rt.DataBase = radioTv.DataBase;

                        connection.Update(rt);
                        return rt.Favorite;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Upserts by Id and returns true unless an exception occurs. A new station is inserted as
        /// given, including its PlayedDate. An existing row takes the favourite flag and the
        /// station data but keeps its stored PlayedDate.
        /// </summary>
        public static bool UpdateFavoriteRadioTv(RadioTv radioTv)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    RadioTv rt = connection.Table<RadioTv>().Where(x => x.Id == radioTv.Id).FirstOrDefault();

                    if (rt == null)
                    {
                        connection.Insert(radioTv);
                    }
                    else
                    {
                        rt.Favorite = radioTv.Favorite;
                        rt.CategoryId = radioTv.CategoryId;
                        rt.Channel = radioTv.Channel;
                        rt.Favorites = radioTv.Favorites;
                        rt.Status = radioTv.Status;
                        rt.Type = radioTv.Type;
                        rt.Location = radioTv.Location;
                        rt.Picture = radioTv.Picture;
                        rt.Name = radioTv.Name;
                        rt.Tag = radioTv.Tag;
                        rt.Tunings = radioTv.Tunings;
                        rt.UrlWeb = radioTv.UrlWeb;
                        rt.DataBase = radioTv.DataBase;
                        rt.Urls = radioTv.Urls;
                        rt.UrlsBlobbed = radioTv.UrlsBlobbed;
                        connection.Update(rt);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// sqlite-net's Insert returns the number of rows added; a count of 0 or less is sent to
        /// the catch block so the caller gets false.
        /// </summary>
        public static bool InsertNotification(Notification notification)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Notification>();

                    if (connection.Insert(notification) <= 0)
                    {
                        throw new Exception();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when no notification has the given Id and when the update changes no row;
        /// both paths throw into the catch block.
        /// </summary>
        public static bool UpdateNotification(Notification notification)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Notification>();

                    Notification not = connection.Table<Notification>().FirstOrDefault(x => x.Id ==
                    notification.Id);

                    if (not != null)
                    {
                        // Created is not copied, so the 30-day pruning in GetNotifications still
                        // measures from the original creation time.
                        not.Title = notification.Title;
                        not.Icon = notification.Icon;
                        not.Image = notification.Image;
                        not.IsOpened = notification.IsOpened;
                        not.Message = notification.Message;
                        not.Title = notification.Title;
                        not.Url = notification.Url;
                    }
                    else
                    {
                        throw new Exception();
                    }

                    if (connection.Update(not) <= 0)
                    {
                        throw new Exception();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when no notification has the Id, as well as after a successful delete. Only
        /// an existing row whose delete removes nothing gives false.
        /// </summary>
        public static bool DeleteNotification(int idNotification)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Notification>();

                    Notification not = connection.Table<Notification>().FirstOrDefault(x => x.Id ==
                    idNotification);

                    // The && short-circuits, so Delete runs only when a row was found.
                    if (not != null && connection.Delete(not) <= 0)
                    {
                        throw new Exception();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null both when the Id is unknown and when the read fails.
        /// </summary>
        public static Notification GetNotification(int idNotification)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Notification>();

                    return connection.Table<Notification>().FirstOrDefault(x => x.Id ==
                    idNotification);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns notifications from the last 30 days, newest first, and deletes older ones as
        /// part of the same call.
        /// </summary>
        public static List<Notification> GetNotifications()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Notification>();

                    var aux = connection.Table<Notification>().OrderByDescending(x => x.Created).ToList();
                    aux = aux ?? new List<Notification>();
                    // Where keeps the descending order. The cutoff is 30 days before now, so a
                    // notification created 29 days ago is returned and one created 31 days ago
                    // goes into the delete list.
                    var notifications = aux.Where(x => x.Created > DateTime.Now.AddDays(-30)).ToList();
                    var auxNotifications = aux.Where(x => x.Created <= DateTime.Now.AddDays(-30)).ToList();

                    auxNotifications?.ForEach(x => connection.Delete(x));

                    notifications = notifications ?? new List<Notification>();

                    return notifications;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Custom channels are matched by Id; others are matched by the IPTVId and TvId pair, as in
        /// CheckFavoriteChannel. An unmatched channel is inserted whole, while a match only gets
        /// its favourite flag changed.
        /// </summary>
        public static bool UpdateFavoriteChannel(Channel channel)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Channel>();

                    Channel dbChan = channel.IsCustom ?
                        connection.Table<Channel>().FirstOrDefault(x => x.Id == channel.Id) :
                        connection.Table<Channel>().FirstOrDefault(x => x.IPTVId == channel.IPTVId && x.TvId == channel.TvId);

                    if (dbChan == null)
                    {
                        connection.Insert(channel);
                    }
                    else
                    {
                        dbChan.IsFavorite = channel.IsFavorite;
                        connection.Update(dbChan);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes Id 0 to mean a channel not yet stored and inserts it; any other Id is written with
        /// Update. Update's row count is not checked, so true means only that no exception
        /// occurred.
        /// </summary>
        public static bool UpdateChannel(Channel channel)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<Channel>();

                    if (channel.Id == 0)
                    {
                        connection.Insert(channel);
                    }
                    else
                    {
                        connection.Update(channel);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same Id 0 insert-or-update rule and the same return meaning as UpdateChannel.
        /// </summary>
        public static bool UpdateIPTV(IPTV iptv)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<IPTV>();

                    if (iptv.Id == 0)
                    {
                        connection.Insert(iptv);
                    }
                    else
                    {
                        connection.Update(iptv);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes only the IPTV row, leaving the Channel table untouched. The result is true also
        /// when no row has the Id.
        /// </summary>
        public static bool DeleteIPTV(int idIPTV)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<IPTV>();

                    var iptv = connection.Table<IPTV>().FirstOrDefault(x => x.Id == idIPTV);

                    if (iptv != null)
                    {
                        connection.Delete(iptv);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true whether or not a station with the Id existed; false only on an exception.
        /// </summary>
        public static bool DeleteRadioTv(int id)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    var radioTv = connection.Table<RadioTv>().FirstOrDefault(x => x.Id == id);

                    if (radioTv != null)
                    {
                        connection.Delete(radioTv);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Records a play by stamping PlayedDate with the current time, which is what the recent
        /// lists sort by. A new station is inserted; an existing one takes the fresh data but keeps
        /// its stored favourite flag. Errors are swallowed and nothing is reported.
        /// </summary>
        public static void UpdateTuningRadioTv(RadioTv radioTv)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTv>();

                    RadioTv rt = connection.Table<RadioTv>().Where(x => x.Id == radioTv.Id).FirstOrDefault();

                    if (rt == null)
                    {
                        radioTv.PlayedDate = DateTime.Now;
                        connection.Insert(radioTv);
                    }
                    else
                    {
                        rt.CategoryId = radioTv.CategoryId;
                        rt.Channel = radioTv.Channel;
                        rt.Favorites = radioTv.Favorites;
                        rt.Status = radioTv.Status;
                        rt.Type = radioTv.Type;
                        rt.Location = radioTv.Location;
                        rt.Picture = radioTv.Picture;
                        rt.Name = radioTv.Name;
                        rt.Tag = radioTv.Tag;
                        rt.Tunings = radioTv.Tunings;
                        rt.UrlWeb = radioTv.UrlWeb;
                        rt.DataBase = radioTv.DataBase;
                        rt.PlayedDate = DateTime.Now;
                        rt.Urls = radioTv.Urls;
                        rt.UrlsBlobbed = radioTv.UrlsBlobbed;
                        connection.Update(rt);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns only counter rows with some activity, that is, a non-zero favourite or tuning
        /// count.
        /// </summary>
        public static List<RadioTvTracing> GetRadioTvsTracing()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTvTracing>();

                    return connection.Table<RadioTvTracing>().Where(x => x.Favorites != 0 || x.Tunings != 0).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Counts accumulate instead of being replaced: a stored row with 3 tunings receiving 1
        /// becomes 4, and its favourites grow the same way. A new Id is inserted with its counts as
        /// given.
        /// </summary>
        public static bool UpdateRadioTvTracing(RadioTvTracing tracing)
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTvTracing>();

                    RadioTvTracing track = connection.Table<RadioTvTracing>().FirstOrDefault(x => x.Id ==
                    tracing.Id);

                    int result = 0;
                    if (track == null)
                    {
                        result = connection.Insert(tracing);
                    }
                    else
                    {
                        track.Favorites += tracing.Favorites;
                        track.Tunings += tracing.Tunings;
                        result = connection.Update(track);
                    }

                    // Insert and Update return affected row counts; fewer than 1 is turned into
                    // false through the catch block.
                    if (result < 1)
                    {
                        throw new Exception();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Resets both counters of every row to 0 but keeps the rows. With an empty table the
        /// summed count stays 0, so the method returns false.
        /// </summary>
        public static bool CleanRadioTvsTracing()
        {
            try
            {
                using (connection = new SQLiteConnection(DatabasePath))
                {
                    connection.CreateTable<RadioTvTracing>();

                    var tracings = connection.Table<RadioTvTracing>().ToList();
                    int result = 0;
                    foreach (var item in tracings)
                    {
                        item.Favorites = 0;
                        item.Tunings = 0;
                        result += connection.Update(item);
                    }

                    if (result < 1)
                    {
                        throw new Exception();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace RadioTvModel.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    public static class ExtensionMethods
    {
        /// <summary>
        /// Removes every item matching condition and returns how many were removed. Matches are
        /// copied first so the collection is not changed during enumeration.
        /// </summary>
        public static int Remove<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
        {
            var itemsToRemove = coll.Where(condition).ToList();
            foreach (var itemToRemove in itemsToRemove)
            {
                coll.Remove(itemToRemove);
            }
            return itemsToRemove.Count;
        }
    }
}

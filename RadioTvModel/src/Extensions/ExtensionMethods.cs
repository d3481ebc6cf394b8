/*
 * Helpers that extend collection types: a predicate-based bulk remove for observable collections
 * and an add-if-absent for dictionaries.
 */
namespace RadioTvModel.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public static class ExtensionMethods
    {
        public static int Remove<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
        {
            // The matches are copied into a list first, because removing from the collection while
            // Where still enumerates it would throw; each removal raises its own change
            // notification.
            var itemsToRemove = coll.Where(condition).ToList();
            foreach (var itemToRemove in itemsToRemove)
            {
                coll.Remove(itemToRemove);
            }
            return itemsToRemove.Count;
        }

        /// <summary>
        /// Adds the value unless the key is already there, as Dictionary.TryAdd does on newer frameworks.
        /// </summary>
        public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }
    }
}

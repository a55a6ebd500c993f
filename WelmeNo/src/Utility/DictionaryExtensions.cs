/*
 * Indexer assignment adds a missing key or overwrites an existing one, so duplicate keys never
 * throw.
 */
using System.Collections.Generic;

namespace WelmeNo.Utility
{
    internal static class DictionaryExtensions
    {
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> map, TKey key, TValue value)
        {
            map[key] = value;
        }
    }
}

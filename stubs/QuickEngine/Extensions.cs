// Stand-in for QuickEngine's collection extensions.
using System.Collections.Generic;

namespace QuickEngine.Extensions
{
    public static class DictionaryExtensions
    {
        public static bool TryAddKey<K, V>(this Dictionary<K, V> dictionary, K key, V value)
        {
            return dictionary.TryAdd(key, value);
        }
    }
}

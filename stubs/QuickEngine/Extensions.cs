// Stand-in for QuickEngine's extension methods.
using System.Collections.Generic;

namespace QuickEngine.Extensions
{
    public static class DictionaryExtensions
    {
        public static bool TryAddKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key)) return false;
            dictionary.Add(key, value);
            return true;
        }
    }
}

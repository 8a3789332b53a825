namespace Mediachase.Commerce.Engine.Caching;
using System.Linq;
using System.Text;

public class CacheHelper
{
    /// <summary>
    /// Create a key with the specified prefix and array of keys appended to it.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="keys">The keys.</param>
    /// <returns></returns>
    public static string CreateCacheKey(string prefix, params string[] keys)
    {
        var result = new StringBuilder(prefix);

        // Null keys are skipped with no separator, so ("p", "a", null, "b") and ("p", "a", "b")
        // both give "p-a-b".
        foreach (var key in keys.Where(k => k != null))
        {
            result.Append("-");
            result.Append(key);
        }

        return result.ToString();
    }

    /// <summary>
    /// Create a key with the specified prefix and key appended to it.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public static string CreateCacheKey(string prefix, string key)
    {
        var s = prefix;
        // A null key returns the prefix unchanged: ("p", null) gives "p".
        if (key != null)
        {
            s += "-" + key;
        }

        return s;
    }

    /// <summary>
    /// Create a key with the specified prefix and keys appended to it.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="key1">The key1.</param>
    /// <param name="key2">The key2.</param>
    /// <returns></returns>
    public static string CreateCacheKey(string prefix, string key1, string key2)
    {
        // Nulls are skipped, so ("p", null, "x") and ("p", "x", null) give the same key "p-x".
        var s = prefix;
        if (key1 != null)
        {
            s += "-" + key1;
        }
        if (key2 != null)
        {
            s += "-" + key2;
        }

        return s;
    }

    /// <summary>
    /// Create a key with the specified prefix and keys appended to it.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="key1">The key1.</param>
    /// <param name="key2">The key2.</param>
    /// <param name="key3">The key3.</param>
    /// <returns></returns>
    public static string CreateCacheKey(string prefix, string key1, string key2, string key3)
    {
        // Same rules as the other overloads: ("p", "a", "b", "c") gives "p-a-b-c".
        var s = prefix;
        if (key1 != null)
        {
            s += "-" + key1;
        }
        if (key2 != null)
        {
            s += "-" + key2;
        }
        if (key3 != null)
        {
            s += "-" + key3;
        }

        return s;
    }

    /// <summary>
    /// Gets the lock.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public static object GetLock(string key)
    {
        return CacheEntries.GetLock(key);
    }
}

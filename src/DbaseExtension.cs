/*
 * Typed read helpers for the Dbase key-value store, plus one get-or-create helper. Every lookup
 * goes through dbase.Query with a string key; int keys are turned into strings with ToString, so 3
 * and "3" reach the same entry. A null from Query yields the caller's default (null for arrays and
 * lists). Otherwise the stored object is cast: float, double and ulong reads first widen other
 * numeric boxes, Dbase reads wrap a Dictionary<string, object>, and array and list reads copy any
 * IList element by element. Only QueryOrNewDbase writes back, through dbase.Set.
 */
using System.Collections;
using System.Collections.Generic;
using Mars.Core;

public static class DbaseExtension {
    /// <summary>
    /// Returns false with default(T) when Dbase.TryGetValue finds nothing. When the key exists it
    /// unboxes with an exact cast, so a boxed int read as long throws InvalidCastException instead
    /// of returning false. A stored null read as a value type also throws, while for reference
    /// types it returns true with null.
    /// </summary>
    private static bool TryGetValue<T>(this Dbase data, string key, out T ret) {
        if (data.TryGetValue(key, out object value)) {
            ret = (T)value;
            return true;
        }
        ret = default(T);
        return false;
    }

    /// <summary>
    /// Each TryGetValue wrapper fixes T for one type and keeps the exact-cast behaviour described
    /// above.
    /// </summary>
    public static bool TryGetValueInt(this Dbase data, string key, out int ret) {
        return TryGetValue<int>(data, key, out ret);
    }
    public static bool TryGetValueLong(this Dbase data, string key, out long ret) {
        return TryGetValue<long>(data, key, out ret);
    }
    public static bool TryGetValueString(this Dbase data, string key, out string ret) {
        return TryGetValue<string>(data, key, out ret);
    }
    public static bool TryGetValueDbase(this Dbase data, string key, out Dbase ret) {
        return TryGetValue<Dbase>(data, key, out ret);
    }
    public static bool TryGetValueDouble(this Dbase data, string key, out double ret) {
        return TryGetValue<double>(data, key, out ret);
    }
    public static bool TryGetValueBool(this Dbase data, string key, out bool ret) {
        return TryGetValue<bool>(data, key, out ret);
    }

    /// <summary>
    /// Returns the raw stored object for an int key, with no default and no cast.
    /// </summary>
    private static object Query(Dbase dbase, int idx) {
        return dbase.Query(idx.ToString());
    }

    /// <summary>
    /// The fallback is default(T): 0, false, '\0' or null.
    /// </summary>
    private static T Query<T>(Dbase dbase, int idx) {
        return Query<T>(dbase, idx, default(T));
    }

    /// <summary>
    /// Converts the int key to text, so index 7 is looked up as "7".
    /// </summary>
    private static T Query<T>(Dbase dbase, int idx, T df) {
        return Query<T>(dbase, idx.ToString(), df);
    }

    /// <summary>
    /// Shared path for most scalar readers. A null from Query gives df. Any other value is cast
    /// directly, and for value types that cast needs an exact match: a boxed int 5 read through
    /// QueryLong or QueryShort throws InvalidCastException. A stored null cannot be told apart from
    /// a missing key.
    /// </summary>
    public static T Query<T>(this Dbase dbase, string idx, T df) {
        object v = dbase.Query(idx);
        return v == null ? df : (T)v;
    }

    /// <summary>
    /// Like the ushort, int, uint, char, bool and string readers below, this goes through
    /// Query&lt;T&gt; with its exact cast. No numeric conversion happens.
    /// </summary>
    public static short QueryShort(this Dbase dbase, int idx, short df = 0) {
        return Query<short>(dbase, idx, df);
    }

    public static short QueryShort(this Dbase dbase, string idx, short df = 0) {
        return Query<short>(dbase, idx, df);
    }

    public static ushort QueryUshort(this Dbase dbase, int idx, ushort df = 0) {
        return Query<ushort>(dbase, idx, df);
    }

    public static ushort QueryUshort(this Dbase dbase, string idx, ushort df = 0) {
        return Query<ushort>(dbase, idx, df);
    }

    public static int QueryInt(this Dbase dbase, int idx, int df = 0) {
        return Query<int>(dbase, idx, df);
    }

    public static int QueryInt(this Dbase dbase, string idx, int df = 0) {
        return Query<int>(dbase, idx, df);
    }

    public static uint QueryUint(this Dbase dbase, int idx, uint df = 0) {
        return Query<uint>(dbase, idx, df);
    }

    public static uint QueryUint(this Dbase dbase, string idx, uint df = 0) {
        return Query<uint>(dbase, idx, df);
    }

    public static long QueryLong(this Dbase dbase, string idx, long df = 0) {
        return Query<long>(dbase, idx, df);
    }

    /// <summary>
    /// Routes through the string overload so int keys get the same numeric widening.
    /// </summary>
    public static float QueryFloat(this Dbase dbase, int idx, float df = 0) {
        return QueryFloat(dbase, idx.ToString(), df);
    }

    /// <summary>
    /// Unlike Query&lt;T&gt;, this converts the other numeric boxes: a stored double 2.5 gives
    /// 2.5f, and a long 3 gives 3f. A large long or a precise double loses digits. Any type not
    /// tested falls to the last cast, which throws InvalidCastException.
    /// </summary>
    public static float QueryFloat(this Dbase dbase, string idx, float df = 0) {
        object v = dbase.Query(idx);
        if (v == null)  return df;
        else if (v is float)    return (float)v;
        else if (v is double)   return (float)((double)v);
        else if (v is int)      return (float)((int)v);
        else if (v is long)     return (float)((long)v);
        else return (float)v;
}

    public static double QueryDouble(this Dbase dbase, int idx, double df = 0) {
        return QueryDouble(dbase, idx.ToString(), df);
    }

    /// <summary>
    /// Converts int, float and long boxes to double. A float becomes its exact binary value, so
    /// 0.1f reads as about 0.10000000149, not 0.1. Any other type throws at the final cast.
    /// </summary>
    public static double QueryDouble(this Dbase dbase, string idx, double df = 0) {
        object v = dbase.Query(idx);
        if (v == null)  return df;
        else if (v is double)   return (double)v;
        else if (v is int)      return (double)(int)v;
        else if (v is float)    return (double)(float)v;
        else if (v is long)     return (double)(long)v;
        else return (double)v;
}

    /// <summary>
    /// The default character is '\0' rather than a printable one.
    /// </summary>
    public static char QueryChar(this Dbase dbase, int idx, char c = '\0') {
        return Query<char>(dbase, idx, c);
    }

    public static char QueryChar(this Dbase dbase, string idx, char c = '\0') {
        return Query<char>(dbase, idx, c);
    }

    public static bool QueryBoolean(this Dbase dbase, int idx, bool df = false) {
        return Query<bool>(dbase, idx, df);
    }

    public static bool QueryBoolean(this Dbase dbase, string idx, bool df = false) {
        return Query<bool>(dbase, idx, df);
    }

    public static string QueryString(this Dbase dbase, int idx, string df = null) {
        return Query<string>(dbase, idx, df);
    }

    public static string QueryString(this Dbase dbase, string idx, string df = null) {
        return Query<string>(dbase, idx, df);
    }

    public static Dbase QueryDbase(this Dbase dbase, int idx, Dbase df = null) {
        return QueryDbase(dbase, idx.ToString(), df);
    }

    /// <summary>
    /// A stored Dbase is returned as is. A plain Dictionary&lt;string, object&gt; is wrapped in a
    /// new Dbase on each call, and that wrapper is not stored back in the parent. Any other
    /// non-null type throws InvalidCastException.
    /// </summary>
    public static Dbase QueryDbase(this Dbase dbase, string idx, Dbase df = null) {
        object v = dbase.Query(idx);
        if (v == null)  return df;
        else if (v is Dbase)    return (Dbase)v;
        else if (v is Dictionary<string, object>) return new Dbase((Dictionary<string, object>)v);
        else return (Dbase)v;
    }

    /// <summary>
    /// Same as the string overload, with the key converted to text first.
    /// </summary>
    public static Dbase QueryOrNewDbase(this Dbase dbase, int idx) {
        return QueryOrNewDbase(dbase, idx.ToString());
    }

    /// <summary>
    /// When the key is missing, an empty Dbase is created, passed to Set under the key, and that
    /// same instance is returned, so the call both reads and creates. A Dictionary value is only
    /// wrapped, as in QueryDbase, and is not stored back.
    /// </summary>
    public static Dbase QueryOrNewDbase(this Dbase dbase, string idx) {
        object v = dbase.Query(idx);
        if (v == null) {
            v = new Dbase();
            dbase.Set(idx, v);
            return (Dbase)v;
        }
        else if (v is Dbase)    return (Dbase)v;
        else if (v is Dictionary<string, object>) return new Dbase((Dictionary<string, object>)v);
        else return (Dbase)v;
    }

    /// <summary>
    /// The array readers take no default: a missing key gives null, not an empty array.
    /// </summary>
    public static int[] QueryIntArray(this Dbase dbase, int idx) {
        return QueryArray<int>(dbase, idx);
    }

    public static int[] QueryIntArray(this Dbase dbase, string idx) {
        return QueryArray<int>(dbase, idx);
    }

    public static long[] QueryLongArray(this Dbase dbase, int idx) {
        return QueryArray<long>(dbase, idx);
    }

    public static long[] QueryLongArray(this Dbase dbase, string idx) {
        return QueryArray<long>(dbase, idx);
    }

    public static ulong QueryULong(this Dbase dbase, int idx, ulong df = 0) {
        return QueryULong(dbase, idx.ToString(), df);
    }

    /// <summary>
    /// Widens int, uint and long to ulong with an unchecked cast under C#'s default context.
    /// Negative values wrap, so a stored -1 reads as 18446744073709551615. Anything else must
    /// already be a boxed ulong.
    /// </summary>
    public static ulong QueryULong(this Dbase dbase, string idx, ulong df = 0) {
        object v = dbase.Query(idx);
        if (v == null)  return df;
        else if (v is int)  return (ulong)((int)v);
        else if (v is uint)  return (ulong)((uint)v);
        else if (v is long)  return (ulong)((long)v);
        else return (ulong)v;
    }

    public static float[] QueryFloatArray(this Dbase dbase, int idx) {
        return QueryArray<float>(dbase, idx);
    }
    public static float[] QueryFloatArray(this Dbase dbase, string idx) {
        return QueryArray<float>(dbase, idx);
    }

    public static double[] QueryDoubleArray(this Dbase dbase, int idx) {
        return QueryArray<double>(dbase, idx);
    }

    public static double[] QueryDoubleArray(this Dbase dbase, string idx) {
        return QueryArray<double>(dbase, idx);
    }

    public static char[] QueryCharArray(this Dbase dbase, int idx) {
        return QueryArray<char>(dbase, idx);
    }
    public static char[] QueryCharArray(this Dbase dbase, string idx) {
        return QueryArray<char>(dbase, idx);
    }

    public static bool[] QueryBooleanArray(this Dbase dbase, int idx) {
        return QueryArray<bool>(dbase, idx);
    }

    public static bool[] QueryBooleanArray(this Dbase dbase, string idx) {
        return QueryArray<bool>(dbase, idx);
    }

    public static string[] QueryStringArray(this Dbase dbase, int idx) {
        return QueryArray<string>(dbase, idx);
    }

    public static string[] QueryStringArray(this Dbase dbase, string idx) {
        return QueryArray<string>(dbase, idx);
    }

    public static Dbase[] QueryDbaseArray(this Dbase dbase, int idx) {
        return QueryArray<Dbase>(dbase, idx);
    }

    public static Dbase[] QueryDbaseArray(this Dbase dbase, string idx) {
        return QueryArray<Dbase>(dbase, idx);
    }

    /// <summary>
    /// The list readers return null for a missing key and otherwise follow QueryList's rules.
    /// </summary>
    public static List<int> QueryIntList(this Dbase dbase, int idx) {
        return QueryList<int>(dbase, idx);
    }

    public static List<int> QueryIntList(this Dbase dbase, string idx) {
        return QueryList<int>(dbase, idx);
    }

    public static List<long> QueryLongList(this Dbase dbase, int idx) {
        return QueryList<long>(dbase, idx);
    }

    public static List<long> QueryLongList(this Dbase dbase, string idx) {
        return QueryList<long>(dbase, idx);
    }

    public static List<float> QueryFloatList(this Dbase dbase, int idx) {
        return QueryList<float>(dbase, idx);
    }

    public static List<float> QueryFloatList(this Dbase dbase, string idx) {
        return QueryList<float>(dbase, idx);
    }

    public static List<double> QueryDoubleList(this Dbase dbase, int idx) {
        return QueryList<double>(dbase, idx);
    }

    public static List<double> QueryDoubleList(this Dbase dbase, string idx) {
        return QueryList<double>(dbase, idx);
    }

    public static List<char> QueryCharList(this Dbase dbase, int idx) {
        return QueryList<char>(dbase, idx);
    }

    public static List<char> QueryCharList(this Dbase dbase, string idx) {
        return QueryList<char>(dbase, idx);
    }

    public static List<bool> QueryBooleanList(this Dbase dbase, int idx) {
        return QueryList<bool>(dbase, idx);
    }

    public static List<bool> QueryBooleanList(this Dbase dbase, string idx) {
        return QueryList<bool>(dbase, idx);
    }

    public static List<string> QueryStringList(this Dbase dbase, int idx) {
        return QueryList<string>(dbase, idx);
    }

    public static List<string> QueryStringList(this Dbase dbase, string idx) {
        return QueryList<string>(dbase, idx);
    }

    public static List<Dbase> QueryDbaseList(this Dbase dbase, int idx) {
        return QueryList<Dbase>(dbase, idx);
    }

    public static List<Dbase> QueryDbaseList(this Dbase dbase, string idx) {
        return QueryList<Dbase>(dbase, idx);
    }

    private static T[] QueryArray<T>(this Dbase dbase, int key) {
        return QueryArray<T>(dbase, key.ToString());
    }

    /// <summary>
    /// If the value is already a T[], that same array instance is returned, and changes to it are
    /// seen by later reads. Otherwise the value must implement IList (arrays and lists do) or the
    /// cast throws. Each element is then unboxed exactly, so a stored int[] read as long[] throws
    /// on its first element, and a null element throws when T is a value type.
    /// </summary>
    private static T[] QueryArray<T>(this Dbase dbase, string key) {
        object value = dbase.Query(key);
        if (value == null) return null;
        if (value is T[]) return value as T[];
        IList list = (IList)value;
        T[] array = new T[list.Count];
        int index = 0;
        foreach (object v in list) {
            // The post-increment fills slots 0 through Count-1 in enumeration order.
            array[index++] = (T)v;
        }
        return array;
    }

    private static List<T> QueryList<T>(this Dbase dbase, int key) {
        return QueryList<T>(dbase, key.ToString());
    }

    /// <summary>
    /// Mirrors QueryArray. An existing List&lt;T&gt; is returned as the same instance. Any other
    /// IList is copied into a new list sized to its Count, with the same exact-cast rules for each
    /// element.
    /// </summary>
    private static List<T> QueryList<T>(this Dbase dbase, string key) {
        object value = dbase.Query(key);
        if (value == null) return null;
        if (value is List<T>) return value as List<T>;
        IList list = (IList)value;
        List<T> array = new List<T>(list.Count);
        foreach (object v in list) {
            array.Add((T)v);
        }
        return array;
    }

}

/*
 * Reads typed values by key from several Dbase sources given in priority order. The first non-null
 * source that holds the key wins, and later sources are not looked at after that. Every public
 * query ends in the private generic TryGetValue, either directly or through Query(string) and
 * Query<T>(string, T). Int keys become their decimal text, so 12 and "12" read the same entry.
 * Scalar helpers return a caller default when the key is missing, while the array, list and Dbase
 * helpers return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mars.Core;

public class DbasesQuery
{
    /// <summary>
    /// 从Dbases里面通过key获取对应的值并强转指定类型
    /// </summary>
    /// <param name="key">目标key</param>
    /// <param name="ret">返回结果</param>
    /// <param name="datas">多个Dbase, 按优先级读取, 优先级高的优先读取</param>
    /// <returns>是否成功获取指定key的值</returns>
    static bool TryGetValue<T>(string key, out T ret, params Dbase[] datas)
    {
        // Sources are scanned from first to last and the loop returns on the first hit, so a key
        // in datas[0] hides the same key in datas[1].
        foreach (var data in datas)
        {
            // Null entries are skipped, so callers can pass sources that may be absent. An empty
            // array simply yields false.
            if(data == null)
                continue;
            
            if (data.TryGetValue(key, out var tmp))
            {
                // The cast checks the runtime type and does not convert: a boxed int read as long
                // throws InvalidCastException, and a stored null read as a value type throws
                // NullReferenceException. Either exception escapes without trying later sources.
                ret = (T) tmp;
                return true;
            }
        }

        ret = default;
        return false;
    }
    
    /// <summary>
    /// Each typed entry point needs the stored value to have exactly that type, with no numeric
    /// conversion.
    /// </summary>
    public static bool TryGetValueInt(string key, out int ret, params Dbase[] datas) => TryGetValue(key, out ret, datas);
    public static bool TryGetValueLong(string key, out long ret, params Dbase[] datas) => TryGetValue(key, out ret, datas);
    public static bool TryGetValueString(string key, out string ret, params Dbase[] datas) => TryGetValue(key, out ret, datas);
    public static bool TryGetValueDbase(string key, out Dbase ret, params Dbase[] datas) => TryGetValue(key, out ret, datas);

    public static bool TryGetValueDouble(string key, out double ret, params Dbase[] datas) =>
        TryGetValue(key, out ret, datas);

    public static bool TryGetValueBool(string key, out bool ret, params Dbase[] datas) =>
        TryGetValue(key, out ret, datas);


    /// <summary>
    /// 查询数据
    /// </summary>
    /// <param name="idx">要查询的key</param>
    /// <param name="datas">数据源, 从左往右, 找到优先级最高值</param>
    public static object Query(string idx, params Dbase[] datas)
    {
        // A null result means either that no source has the key or that the winning source stores
        // null under it; callers cannot tell these apart.
        if (TryGetValue(idx, out object data, datas))
        {
            return data;
        }

        return null;
    }

    /// <summary>
    /// The int-key overloads convert the index with ToString, so idx 7 looks up key "7".
    /// </summary>
    static object Query(int idx, params Dbase[] datas) => Query(idx.ToString(), datas);
    static T Query<T>(int idx, params Dbase[] datas) => Query(idx, default(T), datas);
    static T Query<T>(int idx, T df, params Dbase[] datas) => Query(idx.ToString(), df, datas);
    public static T Query<T>(string idx, params Dbase[] datas) => Query(idx, default(T), datas);

    /// <summary>
    /// Returns df only when every source lacks the key. A key that is present with a mismatched
    /// type throws instead of falling back to df.
    /// </summary>
    public static T Query<T>(string idx, T df, params Dbase[] datas)
    {
        if (TryGetValue(idx, out T data, datas))
        {
            return data;
        }

        return df;
    }

    /// <summary>
    /// The literal 0 converts to short here, which selects the overload with a short default. The
    /// stored value must be a boxed short, so an int stored under the key throws.
    /// </summary>
    public static short QueryShort(int idx, params Dbase[] datas) => QueryShort(idx, 0, datas);
    public static short QueryShort(int idx, short df = 0, params Dbase[] datas) => Query(idx, df, datas);

    public static short QueryShort(string idx, params Dbase[] datas) => QueryShort(idx, 0, datas);
    public static short QueryShort(string idx, short df = 0, params Dbase[] datas) => Query(idx, df, datas);

    public static ushort QueryUshort(int idx, params Dbase[] datas) => QueryUshort(idx, 0, datas);
    public static ushort QueryUshort(int idx, ushort df = 0, params Dbase[] datas) => Query(idx, df, datas);

    public static ushort QueryUshort(string idx, params Dbase[] datas) => QueryUshort(idx, 0, datas);
    public static ushort QueryUshort(string idx, ushort df = 0, params Dbase[] datas) => Query(idx, df, datas);

    public static int QueryInt(int idx, params Dbase[] datas) => QueryInt(idx, 0, datas);
    public static int QueryInt(int idx, int df, params Dbase[] datas) => Query(idx, df, datas);
    public static int QueryInt(string idx, params Dbase[] datas) => QueryInt(idx, 0, datas);
    public static int QueryInt(string idx, int df, params Dbase[] datas) => Query(idx, df, datas);

    public static uint QueryUint(int idx, params Dbase[] datas) => QueryUint(idx, 0, datas);
    public static uint QueryUint(int idx, uint df, params Dbase[] datas) => Query(idx, df, datas);

    public static uint QueryUint(string idx, params Dbase[] datas) => QueryUint(idx, 0, datas);
    public static uint QueryUint(string idx, uint df, params Dbase[] datas) => Query(idx, df, datas);


    public static long QueryLong(int idx, params Dbase[] datas) => QueryLong(idx.ToString(), 0, datas);
    public static long QueryLong(int idx, long df, params Dbase[] datas) => Query(idx.ToString(), df, datas);

    public static long QueryLong(string idx, params Dbase[] datas) => QueryLong(idx, 0, datas);
    public static long QueryLong(string idx, long df, params Dbase[] datas) => Query(idx, df, datas);

    public static ulong QueryULong(int idx, params Dbase[] datas) => QueryULong(idx.ToString(), 0, datas);
    public static ulong QueryULong(int idx, ulong df = 0, params Dbase[] datas) => QueryULong(idx.ToString(), df, datas);

    public static ulong QueryULong(string idx, params Dbase[] datas) => QueryULong(idx, 0, datas);

    /// <summary>
    /// Accepts a boxed int, uint, long or ulong. Any other type, such as short, throws
    /// InvalidCastException at the final cast.
    /// </summary>
    public static ulong QueryULong(string idx, ulong df = 0, params Dbase[] datas)
    {
        var data = Query(idx, datas);
        if (data == null)
            return df;
        // Signed values are reinterpreted in the default unchecked context, so an int of -1 comes
        // back as 18446744073709551615.
        if (data is int)
            return (ulong) (int) data;
        if (data is uint)
            return (uint) data;
        if (data is long)
            return (ulong) (long) data;
        return (ulong) data;
    }

    public static float QueryFloat(int idx, params Dbase[] datas) =>
        QueryFloat(idx, 0f, datas);

    public static float QueryFloat(int idx, float df, params Dbase[] datas) =>
        QueryFloat(idx.ToString(), df, datas);

    /// <summary>
    /// Unboxes float, double, int or long and converts each to float. Other boxed numbers such as
    /// short or uint throw at the final cast.
    /// </summary>
    public static float QueryFloat(string idx, float df, params Dbase[] datas)
    {
        var data = Query(idx, datas);
        if (data == null)
            return df;
        if (data is float)
            return (float) data;
        // Narrowing rounds to the nearest float, so a stored 0.1 loses precision, and doubles
        // beyond float range become infinity.
        if (data is double)
            return (float) (double) data;
        // Int and long convert implicitly, but integers are exact only up to 2^24: 16777217
        // becomes 16777216.
        if (data is int)
            return (int) data;
        if (data is long)
            return (long) data;
        return (float) data;
    }

    public static double QueryDouble(int idx, params Dbase[] datas) =>
        QueryDouble(idx, 0d, datas);

    public static double QueryDouble(int idx, double df, params Dbase[] datas) =>
        QueryDouble(idx.ToString(), df, datas);

    public static double QueryDouble(string idx, params Dbase[] datas) =>
        QueryDouble(idx, 0f, datas);

    /// <summary>
    /// Uses the same type ladder as QueryFloat, but every branch widens to double. Any other boxed
    /// type throws.
    /// </summary>
    public static double QueryDouble(string idx, double df, params Dbase[] datas)
    {
        var data = Query(idx, datas);
        if (data == null)
            return df;
        if (data is double)
            return (double) data;
        if (data is int)
            return (int) data;
        // Widening keeps the float's binary value, so a stored 0.1f reads back as
        // 0.100000001490116, not 0.1.
        if (data is float)
            return (float) data;
        if (data is long)
            return (long) data;
        return (double) data;
    }


    /// <summary>
    /// A missing key gives the null character. The stored value must be a boxed char, not a
    /// one-letter string.
    /// </summary>
    public static char QueryChar(int idx, params Dbase[] datas) => QueryChar(idx, '\0', datas);
    public static char QueryChar(int idx, char c, params Dbase[] datas) => Query(idx, c, datas);

    public static char QueryChar(string idx, params Dbase[] datas) =>
        QueryChar(idx, '\0', datas);

    public static char QueryChar(string idx, char c, params Dbase[] datas) => Query(idx, c, datas);

    public static bool QueryBoolean(int idx, params Dbase[] datas) =>
        QueryBoolean(idx, false, datas);

    public static bool QueryBoolean(int idx, bool df, params Dbase[] datas) =>
        Query(idx, df, datas);

    public static bool QueryBoolean(string idx, params Dbase[] datas) =>
        Query(idx, false, datas);

    public static bool QueryBoolean(string idx, bool df, params Dbase[] datas) =>
        Query(idx, df, datas);


    /// <summary>
    /// A non-string value under the key throws rather than being turned into text.
    /// </summary>
    public static string QueryString(int idx, params Dbase[] datas) =>
        QueryString(idx, null, datas);

    public static string QueryString(int idx, string df, params Dbase[] datas) =>
        Query(idx, df, datas);

    public static string QueryString(string idx, params Dbase[] datas) =>
        QueryString(idx, null, datas);

    public static string QueryString(string idx, string df, params Dbase[] datas) =>
        Query(idx, df, datas);


    public static Dbase QueryDbase(int idx, params Dbase[] datas)
    {
        return QueryDbase(idx.ToString(), datas);
    }

    /// <summary>
    /// An existing Dbase is returned as the same instance. A Dictionary&lt;string, object&gt; is
    /// wrapped in a new Dbase on each call, so two calls give different objects for the same stored
    /// dictionary. Any other type throws at the final cast.
    /// </summary>
    public static Dbase QueryDbase(string idx, params Dbase[] datas)
    {
        var ret = Query(idx, datas);
        if (ret == null)
            return null;
        if (ret is Dbase)
            return (Dbase) ret;
        if (ret is Dictionary<string, object>)
            return new Dbase((Dictionary<string, object>) ret);
        return (Dbase) ret;
    }


    /// <summary>
    /// The array helpers share QueryArray&lt;T&gt; and return null, not an empty array, when the
    /// key is missing.
    /// </summary>
    public static int[] QueryIntArray(int idx, params Dbase[] datas) => QueryArray<int>(idx, datas);
    public static int[] QueryIntArray(string idx, params Dbase[] datas) => QueryArray<int>(idx, datas);

    public static long[] QueryLongArray(int idx, params Dbase[] datas) =>
        QueryArray<long>(idx, datas);

    public static long[] QueryLongArray(string idx, params Dbase[] datas) =>
        QueryArray<long>(idx, datas);

    public static float[] QueryFloatArray(int idx, params Dbase[] datas) =>
        QueryArray<float>(idx, datas);

    public static float[] QueryFloatArray(string idx, params Dbase[] datas) =>
        QueryArray<float>(idx, datas);

    public static double[] QueryDoubleArray(int idx, params Dbase[] datas) =>
        QueryArray<double>(idx, datas);

    public static double[] QueryDoubleArray(string idx, params Dbase[] datas) =>
        QueryArray<double>(idx, datas);

    public static char[] QueryCharArray(int idx, params Dbase[] datas) =>
        QueryArray<char>(idx, datas);

    public static char[] QueryCharArray(string idx, params Dbase[] datas) =>
        QueryArray<char>(idx, datas);

    public static bool[] QueryBooleanArray(int idx, params Dbase[] datas) =>
        QueryArray<bool>(idx, datas);

    public static bool[] QueryBooleanArray(string idx, params Dbase[] datas) =>
        QueryArray<bool>(idx, datas);

    public static string[] QueryStringArray(int idx, params Dbase[] datas) =>
        QueryArray<string>(idx, datas);

    public static string[] QueryStringArray(string idx, params Dbase[] datas) =>
        QueryArray<string>(idx, datas);

    public static Dbase[] QueryDbaseArray(int idx, params Dbase[] datas) =>
        QueryArray<Dbase>(idx, datas);

    public static Dbase[] QueryDbaseArray(string idx, params Dbase[] datas) =>
        QueryArray<Dbase>(idx, datas);


    public static List<int> QueryIntList(int idx, params Dbase[] datas)
    {
        return QueryList<int>(idx, datas);
    }

    public static List<int> QueryIntList(string idx, params Dbase[] datas)
    {
        return QueryList<int>(idx, datas);
    }

    public static List<long> QueryLongList(int idx, params Dbase[] datas)
    {
        return QueryList<long>(idx, datas);
    }

    public static List<long> QueryLongList(string idx, params Dbase[] datas) =>
        QueryList<long>(idx, datas);

    public static List<float> QueryFloatList(int idx, params Dbase[] datas) =>
        QueryList<float>(idx, datas);

    public static List<float> QueryFloatList(string idx, params Dbase[] datas)
    {
        return QueryList<float>(idx, datas);
    }

    public static List<double> QueryDoubleList(int idx, params Dbase[] datas) =>
        QueryList<double>(idx, datas);

    public static List<double> QueryDoubleList(string idx, params Dbase[] datas) =>
        QueryList<double>(idx, datas);

    public static List<char> QueryCharList(int idx, params Dbase[] datas) =>
        QueryList<char>(idx, datas);

    public static List<char> QueryCharList(string idx, params Dbase[] datas) =>
        QueryList<char>(idx, datas);

    public static List<bool> QueryBooleanList(int idx, params Dbase[] datas) =>
        QueryList<bool>(idx, datas);

    public static List<bool> QueryBooleanList(string idx, params Dbase[] datas) =>
        QueryList<bool>(idx, datas);

    public static List<string> QueryStringList(int idx, params Dbase[] datas) =>
        QueryList<string>(idx, datas);

    public static List<string> QueryStringList(string idx, params Dbase[] datas) =>
        QueryList<string>(idx, datas);

    public static List<Dbase> QueryDbaseList(int idx, params Dbase[] datas) =>
        QueryList<Dbase>(idx, datas);

    public static List<Dbase> QueryDbaseList(string idx, params Dbase[] datas) =>
        QueryList<Dbase>(idx, datas);


    static T[] QueryArray<T>(int key, params Dbase[] datas) => QueryArray<T>(key.ToString(), datas);

    /// <summary>
    /// An exact T[] is returned as the stored instance itself, so writes through the result change
    /// the stored data. Any other IList is copied into a fresh array.
    /// </summary>
    static T[] QueryArray<T>(string key, params Dbase[] datas)
    {
        var ret = Query(key, datas);
        if (ret == null)
            return null;
        if (ret is T[])
        {
            return ret as T[];
        }
        else
        {
            // Throws InvalidCastException when the value is not a list, for example a single int
            // stored where an array was expected.
            var list = (IList) ret;
            var arr = new T[list.Count];
            int i = 0;
            foreach (object item in list)
            {
                // Each element is cast to exactly T. A List<object> of boxed longs read as int[]
                // throws, and so does a null element when T is a value type.
                arr[i++] = (T) item;
            }

            return arr;
        }
    }

    static List<T> QueryList<T>(int key, params Dbase[] datas) => QueryList<T>(key.ToString(), datas);

    /// <summary>
    /// A stored List&lt;T&gt; comes back as the same instance. Anything else implementing IList,
    /// including an array, is copied, so a stored int[] {1, 2} read with QueryIntList returns a new
    /// List&lt;int&gt; {1, 2}.
    /// </summary>
    static List<T> QueryList<T>(string key, params Dbase[] datas)
    {
        var ret = Query(key, datas);
        if (ret == null)
            return null;
        if (ret is List<T>)
        {
            return ret as List<T>;
        }
        else
        {
            var list = (IList) ret;
            var result = new List<T>(list.Count);
            foreach (object item in list)
            {
                result.Add((T) item);
            }

            return result;
        }
    }
}

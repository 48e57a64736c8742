/*
 * Provides static helpers that send every configuration read through an optional content-set
 * rename table and then reshape the returned Dbase rows into lookup structures. SetCfgConvertDict
 * stores the table and the active set. Every Read* method first passes its path through
 * Convert2ContentSet and only then calls GConfig.I, so the table must be set before any read that
 * should be redirected. Multi-file overloads join rows in path order, and the
 * ReadDictDbase/ReadDictListDbase family hands those rows to the TheGroup/TheGroups builders,
 * which index them by one to four fields.
 */
using System;
using System.Collections.Generic;
using Mars;
using Mars.Core;

// config扩展类，方便config访问
public class GConfigEx
{
    public const string CFG_CONVERT_FILE = "CfgConvert.xlsx";/* 转换表，该文件不应该被转换，故定义为常量 */
    /// <summary>
    /// Outer key is a content-set name, and the inner map goes from an original file path to its
    /// replacement path. It is null until SetCfgConvertDict runs, and while it is null every path
    /// passes through unchanged.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> cfgConvertDict = null;
    /// <summary>
    /// Set name used by the single-argument ConvertCfgFile. Once a table is set it must be
    /// non-null, because a Dictionary lookup with a null key throws.
    /// </summary>
    static string contentSet;
    /// <summary>
    /// Replaces the table and the active set in one step. The dictionary reference is stored as is,
    /// so later changes the caller makes to it are seen by later conversions.
    /// </summary>
    public static void SetCfgConvertDict(Dictionary<string, Dictionary<string, string>> dict, string contentSet)
    {
        cfgConvertDict = dict;
        GConfigEx.contentSet = contentSet;
    }

    /// <summary>
    /// Falls back to the given file at each missing level: no table, unknown set, or no entry for
    /// the file. Example: with table {"hd": {"a.bytes": "a_hd.bytes"}}, ("hd", "a.bytes") returns
    /// "a_hd.bytes", while ("hd", "b.bytes") and ("sd", "a.bytes") both return their input.
    /// </summary>
    public static string ConvertCfgFile(string set, string file)
    {
        if (cfgConvertDict == null)
        {
            return file;
        }
        Dictionary<string, string> fileConvert;
        if (!cfgConvertDict.TryGetValue(set, out fileConvert))
        {
            return file;
        }
        string convertFile;
        if (!fileConvert.TryGetValue(file, out convertFile))
        {
            return file;
        }
        return convertFile;
    }

    public static string ConvertCfgFile(string file)
    {
        // The exact string match only catches the bare name; a path with a directory prefix is
        // looked up normally.
        if (file == CFG_CONVERT_FILE)
        {
            return file;
        }
        return ConvertCfgFile(contentSet, file);
    }

    public static string Convert2ContentSet(string path)
    {
        return ConvertCfgFile(path);
    }

    /// <summary>
    /// Reads a newline-separated file list stored at dir + "/files.txt.bytes". Because it goes
    /// through ReadString, the list path itself is also content-set converted. Returns null when
    /// the read yields null or an empty string, but an empty array when the list holds only blank
    /// lines.
    /// </summary>
    public static string[] GetFiles(string dir)
    {
        string pathTxt = ReadString(dir + "/files.txt.bytes");

        if (string.IsNullOrEmpty(pathTxt))
        {
            return null;
        }

        List<string> config_paths = new List<string>();

        string[] lines = pathTxt.Split('\n');
        foreach (string l in lines)
        {
            // Trim also strips a trailing '\r', so lists saved with CRLF line endings still give
            // clean entries. Entries are returned as written, with no directory prefix added.
            string line = l.Trim();
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            config_paths.Add(line);
        }

        return config_paths.ToArray();
    }

    /// <summary>
    /// Conversion happens before the GConfig.I call, so GConfig only ever sees the converted path;
    /// the same holds for every Read* wrapper here.
    /// </summary>
    public static byte[] ReadBytes(string _path)
    {
        string path = Convert2ContentSet(_path);
        return GConfig.I.ReadBytes(path);
    }

    public static Dbase ReadDbase(string _path)
    {
        string path = Convert2ContentSet(_path);
        return GConfig.I.ReadDbase(path);
    }

    public static Dbase[] ReadListDbase(string _path, string[] omitFields)
    {
        string path = Convert2ContentSet(_path);
        return GConfig.I.ReadListDbase(path, omitFields);
    }

    /// <summary>
    /// A single path is delegated directly, so its result, possibly null, is returned as is. With
    /// several paths, null or empty results are skipped and rows are joined in path order, giving a
    /// non-null array that is empty for an empty path array.
    /// </summary>
    public static Dbase[] ReadListDbase(string[] _paths, string[] omitFields)
    {
        if (_paths.Length == 1)
        {
            return ReadListDbase(_paths[0], omitFields);
        }
        List<Dbase> ret = new List<Dbase>();
        foreach (var path in _paths)
        {
            var dbases = ReadListDbase(path, omitFields);
            if (dbases == null || dbases.Length == 0)
            {
                continue;
            }
            ret.AddRange(dbases);
        }
        return ret.ToArray();
    }

    public static byte[] ReadMixedEncBytes(string _path)
    {
        string path = Convert2ContentSet(_path);
        return GConfig.I.ReadMixedEncBytes(path);
    }

    public static string ReadString(string _path)
    {
        string path = Convert2ContentSet(_path);
        return GConfig.I.ReadString(path);
    }

    /// <summary>
    /// Indexes rows by one field. When several rows share a key, the first one read is kept and
    /// later ones are dropped without error (see TheGroup&lt;T&gt;).
    /// </summary>
    public static Dictionary<T, Dbase> ReadDictDbase<T>(string path, string key, string[] omitFields)
    {
        Dbase[] datas = ReadListDbase(path, omitFields);
        if (datas == null)
        {
            return new Dictionary<T, Dbase>();
        }
        return TheGroup<T>(path, key, datas);
    }

    /// <summary>
    /// Rows from all paths are merged before indexing, so a key repeated across files keeps the row
    /// from the earliest path. paths[0] is used only as the file name in the error log.
    /// </summary>
    public static Dictionary<T, Dbase> ReadDictDbase<T>(string[] paths, string key, string[] omitFields)
    {
        Dbase[] datas = ReadListDbase(paths, omitFields);
        if (datas == null)
        {
            return new Dictionary<T, Dbase>();
        }
        return TheGroup<T>(paths[0], key, datas);
    }

    /// <summary>
    /// Two-level index. Unlike the single-key form, a repeated (key1, key2) pair makes TheGroup
    /// throw after logging.
    /// </summary>
    public static Dictionary<K1, Dictionary<K2, Dbase>>
        ReadDictDbase<K1, K2>
        (
            string path,
            string key1,
            string key2,
            string[] omitFields
        )
    {
        var lines = ReadListDbase(path, omitFields);
        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dbase>>();
        }
        return TheGroup<K1, K2>(path, key1, key2, lines);
    }

    public static Dictionary<K1, Dictionary<K2, Dbase>>
        ReadDictDbase<K1, K2>
        (
            string[] path,
            string pk1,
            string pk2,
            string[] omitFields
        )
    {
        var lines = ReadListDbase(path, omitFields);

        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dbase>>();
        }

        return TheGroup<K1, K2>(path[0], pk1, pk2, lines);
    }

    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>
        ReadDictDbase<K1, K2, K3>
            (
                string path,
                string key1,
                string key2,
                string key3,
                string[] omitFields
            )
    {
        Dbase[] lines = ReadListDbase(path, omitFields);
        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>();
        }
        return TheGroup<K1, K2, K3>(path, key1, key2, key3, lines);
    }

    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>
        ReadDictDbase<K1, K2, K3>
            (
                string[] path,
                string key1,
                string key2,
                string key3,
                string[] omitFields
            )
    {
        Dbase[] lines = ReadListDbase(path, omitFields);
        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>();
        }
        return TheGroup<K1, K2, K3>(path[0], key1, key2, key3, lines);
    }

    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>
        ReadDictDbase<K1, K2, K3, K4>
            (
                string path,
                string key1,
                string key2,
                string key3,
                string key4,
                string[] omitFields
            )
    {
        Dbase[] lines = ReadListDbase(path, omitFields);
        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>();
        }
        return TheGroup<K1, K2, K3, K4>(path, key1, key2, key3, key4, lines);
    }

    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>
        ReadDictDbase<K1, K2, K3, K4>
            (
                string[] path,
                string key1,
                string key2,
                string key3,
                string key4,
                string[] omitFields
            )
    {
        Dbase[] lines = ReadListDbase(path, omitFields);
        if (lines == null || lines.Length == 0)
        {
            return new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>();
        }
        return TheGroup<K1, K2, K3, K4>(path[0], key1, key2, key3, key4, lines);
    }

    public static Dictionary<T, List<Dbase>> ReadDictListDbase<T>(string path, string key0, string[] omitFields)
    {
        Dbase[] datas = ReadListDbase(path, omitFields);
        if (datas == null || datas.Length == 0)
        {
            return new Dictionary<T, List<Dbase>>();
        }
        return TheGroups<T>(path, key0, datas);
    }

    public static Dictionary<T, List<Dbase>> ReadDictListDbase<T>(string[] path, string key0, string[] omitFields)
    {
        Dbase[] datas = ReadListDbase(path, omitFields);
        if (datas == null || datas.Length == 0)
        {
            return new Dictionary<T, List<Dbase>>();
        }
        return TheGroups<T>(path[0], key0, datas);
    }

    /// <summary>
    /// Returns int.MinValue for an empty list, and rows are read with 0 as the QueryInt fallback.
    /// Example: values 3, -2 and 7 give 7.
    /// </summary>
    public static int TheMaxInt(IList<Dbase> list, string key)
    {
        int value = int.MinValue;
        foreach (var dbase in list)
        {
            int p = dbase.QueryInt(key, 0);
            if (p > value) { value = p; }
        }
        return value;
    }

    /// <summary>
    /// Same as TheMaxInt for 64-bit values, returning long.MinValue on an empty list.
    /// </summary>
    public static long TheMaxLong(IList<Dbase> list, string key)
    {
        long value = long.MinValue;
        foreach (var dbase in list)
        {
            long p = dbase.QueryLong(key, 0L);
            if (p > value) { value = p; }
        }
        return value;
    }

    /// <summary>
    /// Batch query
    /// </summary>
    public static Dictionary<K, List<V>> TheBatchQuery<K, V>(Dictionary<K, List<Dbase>> dict, string key)
    {
        // Keeps every key and each list's order, replacing each row with its value of the given
        // field. Capacities are presized from the source counts.
        Dictionary<K, List<V>> ret = new Dictionary<K, List<V>>(dict.Count);
        foreach (var pair in dict)
        {
            List<V> vs = new List<V>(pair.Value.Count);
            foreach (var dbase in pair.Value)
            {
                vs.Add(dbase.Query<V>(key));
            }
            ret.Add(pair.Key, vs);
        }
        return ret;
    }

    #region Group
    /// <summary>
    /// First row per key wins: ContainsKey guards the Add, so duplicates are ignored instead of
    /// throwing. Any Query failure logs the path and rethrows, which ends the whole build.
    /// </summary>
    public static Dictionary<T, Dbase> TheGroup<T>(string path, string key, Dbase[] lines)
    {
        Dictionary<T, Dbase> dict = new Dictionary<T, Dbase>();
        foreach (var l in lines)
        {
            try
            {
                T k = l.Query<T>(key);
                if (!dict.ContainsKey(k)) { dict.Add(k, l); }
            }
            catch (Exception ex)
            {
                LogMgr.I.Error("Fail to parse cfg ({0}).", path);
                throw ex;
            }
        }
        return dict;
    }

    public static Dictionary<K1, Dictionary<K2, Dbase>>
        TheGroup<K1, K2>(string path, string key1, string key2, Dbase[] lines)
    {
        Dictionary<K1, Dictionary<K2, Dbase>> dict = new Dictionary<K1, Dictionary<K2, Dbase>>();
        foreach (var l in lines)
        {
            try
            {
                // Intermediate dictionaries are created the first time a key1 value is seen, so
                // rows with the same key1 share one inner map.
                K1 k = l.Query<K1>(key1);
                Dictionary<K2, Dbase> dict1;
                if (!dict.TryGetValue(k, out dict1))
                {
                    dict1 = new Dictionary<K2, Dbase>();
                    dict.Add(k, dict1);
                }

                K2 k2 = l.Query<K2>(key2);

                // Add throws ArgumentException on a repeated (key1, key2) pair, which the catch
                // logs with the offending row before rethrowing.
                dict1.Add(k2, l);
            }
            catch (Exception ex)
            {
                LogMgr.I.Error("{0}===>{1}", path, l);
                throw ex;
            }
        }
        return dict;
    }

    /// <summary>
    /// Three-level version of the same scheme: each level is created lazily, and only the innermost
    /// Add can fail on a repeated full key. Example: rows (1,2,3) and (1,2,4) share dict[1][2] and
    /// become two entries there, while a second (1,2,3) row throws.
    /// </summary>
    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>
        TheGroup<K1, K2, K3>(string path, string key1, string key2, string key3, Dbase[] lines)
    {
        Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>> dict = new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dbase>>>();
        foreach (var l in lines)
        {
            try
            {
                K1 k = l.Query<K1>(key1);
                Dictionary<K2, Dictionary<K3, Dbase>> dict1;
                if (!dict.TryGetValue(k, out dict1))
                {
                    dict1 = new Dictionary<K2, Dictionary<K3, Dbase>>();
                    dict.Add(k, dict1);
                }

                K2 k2 = l.Query<K2>(key2);

                Dictionary<K3, Dbase> dict2;
                if (!dict1.TryGetValue(k2, out dict2))
                {
                    dict2 = new Dictionary<K3, Dbase>();
                    dict1.Add(k2, dict2);
                }

                K3 k3 = l.Query<K3>(key3);
                dict2.Add(k3, l);
            }
            catch (Exception ex)
            {
                LogMgr.I.Error("{0}===>{1}", path, l);
                throw ex;
            }
        }
        return dict;
    }

    /// <summary>
    /// Four-level version; when a duplicate or parse error rethrows, the partly filled dictionary
    /// is never returned.
    /// </summary>
    public static Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>
        TheGroup<K1, K2, K3, K4>(string path, string key1, string key2, string key3, string key4, Dbase[] lines)
    {
        var dict = new Dictionary<K1, Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>>();
        foreach (var l in lines)
        {
            try
            {
                K1 k = l.Query<K1>(key1);
                Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>> dict1;
                if (!dict.TryGetValue(k, out dict1))
                {
                    dict1 = new Dictionary<K2, Dictionary<K3, Dictionary<K4, Dbase>>>();
                    dict.Add(k, dict1);
                }

                K2 k2 = l.Query<K2>(key2);

                Dictionary<K3, Dictionary<K4, Dbase>> dict2;
                if (!dict1.TryGetValue(k2, out dict2))
                {
                    dict2 = new Dictionary<K3, Dictionary<K4, Dbase>>();
                    dict1.Add(k2, dict2);
                }

                K3 k3 = l.Query<K3>(key3);
                Dictionary<K4, Dbase> dict3;
                if (!dict2.TryGetValue(k3, out dict3))
                {
                    dict3 = new Dictionary<K4, Dbase>();
                    dict2.Add(k3, dict3);
                }
                K4 k4 = l.Query<K4>(key4);
                dict3.Add(k4, l);
            }
            catch (Exception ex)
            {
                LogMgr.I.Error("{0}===>{1}", path, l);
                throw ex;
            }
        }
        return dict;
    }

    /// <summary>
    /// Groups rows into one list per key value, keeping every row, duplicates included, in input
    /// order.
    /// </summary>
    public static Dictionary<T, List<Dbase>> TheGroups<T>(string path, string key0, Dbase[] lines)
    {
        Dictionary<T, List<Dbase>> dict = new Dictionary<T, List<Dbase>>();
        foreach (var l in lines)
        {
            try
            {
                T k = l.Query<T>(key0);
                List<Dbase> dbaseList;
                if (!dict.TryGetValue(k, out dbaseList))
                {
                    dbaseList = new List<Dbase>();
                    dict.Add(k, dbaseList);
                }
                dbaseList.Add(l);
            }
            catch (Exception ex)
            {
                LogMgr.I.Error("{0}===>{1}", path, l);
                throw ex;
            }
        }
        return dict;
    }
    #endregion
    #region Query


    /// <summary>
    /// Projects one field of each row into an array parallel to lines, so re[i] belongs to
    /// lines[i].
    /// </summary>
    public static T[] TheSelect<T>(Dbase[] lines, string key)
    {
        T[] re = new T[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            re[i] = lines[i].Query<T>(key);
        }
        return re;
    }

    /// <summary>
    /// Collects the pk field of each row whose key field equals any entry of values, in row order;
    /// an empty values array yields an empty list. Each row does a linear scan over values using
    /// Equals, not CompareTo.
    /// </summary>
    public static List<PKType> TheSelectCond<PKType, CondType>(Dbase[] lines, string pk, string key, CondType[] values)
        where CondType : IComparable
    {
        List<PKType> pts = new List<PKType>(lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            CondType ct = lines[i].Query<CondType>(key);
            bool bl = false;
            foreach (CondType c in values)
            {
                if (ct.Equals(c))
                {
                    bl = true;
                    break;
                }
            }

            if (bl) pts.Add(lines[i].Query<PKType>(pk));
        }
        return pts;
    }
    /// <summary>
    /// Same filter as TheSelectCond, but returns the matching rows themselves.
    /// </summary>
    public static List<Dbase> TheSelectAllCond<CondType>(Dbase[] lines, string key, CondType[] values)
        where CondType : IComparable
    {
        List<Dbase> pts = new List<Dbase>(lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            CondType ct = lines[i].Query<CondType>(key);
            bool bl = false;
            foreach (CondType c in values)
            {
                if (ct.Equals(c))
                {
                    bl = true;
                    break;
                }
            }

            if (bl) pts.Add(lines[i]);
        }
        return pts;
    }

    #endregion
}

/*
 * Static helpers for game number bookkeeping: summing and merging values held in Mars.Core Dbase
 * collections, clamped additions that report the amount actually applied, percentage scaling,
 * filling step-based progress toward a cap, finding the combined speed-up at a period boundary,
 * base-36 parsing and clamped array reads. The class has no fields, so each method works only on
 * its arguments, and results flow back through return values and ref parameters.
 */
using Mars.Core;
using System;
using System.Collections.Generic;

/// <summary>
/// 其他类，因对工程中的已有类的文件很敏感，或者添加新工具类，请放在这个工具类中，
/// 如果其中逻辑太多，可另行分解
/// </summary>
public static class Utils2
{
    #region 基础工具类 内嵌数值
    /// <summary>
    /// 根据db的内容求和
    /// </summary>
    /// <param name="db"></param>
    /// <returns></returns>
    public static int CalcDbaseValue(Mars.Core.Dbase db)
    {
        // Every entry is read back through QueryInt by its key with a fallback of 0, and the
        // values are summed; an empty Dbase gives 0.
        int result = 0;
        foreach (var item in db)
        {
            result += db.QueryInt(item.Key, 0);
        }
        return result;
    }

    /// <summary>
    /// 判断字符串是否为数字字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsValidNumber(string str)
    {
        // A null string throws here; the empty string returns false.
        char[] chs = str.ToCharArray();
        if (chs.Length == 0)
        {
            return false;
        }
        // Only ASCII '0' to '9' pass, so signs, spaces and decimal points are rejected; length is
        // not limited, so a long digit string passes even if it cannot fit in an int or long.
        for (int i = 0; i < chs.Length; i++)
        {
            char ch = chs[i];
            if (ch < '0' || ch > '9')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the clamped new value and rewrites _addValue with the delta actually applied, but
    /// only when clamping happens; otherwise _addValue keeps what the caller passed. Example: init
    /// 90, add 20, max 100 gives 100 and _addValue 10; init 5, add -8, min 0 gives 0 and _addValue
    /// -5.
    /// </summary>
    public static long LimitAdd(ref long _addValue, long initValue, long addValue, long max, long min = 0)
    {
        if (addValue < 0)
        {
            long _result = initValue + addValue;
            if (_result < min)
            {
                _addValue = min - initValue;
                return min;
            }

            return _result;
        }

        // A value already at or above max takes no increase and reports 0 applied; negative
        // additions skip this check and max entirely.
        if (initValue >= max)
        {
            _addValue = 0;
            return initValue;
        }

        long result = initValue + addValue;
        if (result > max)
        {
            _addValue = max - initValue;
            return max;
        }

        return result;
    }
    /// <summary>
    /// Same clamping rules as the long overload, on int arithmetic.
    /// </summary>
    public static int LimitAdd(ref int _addValue, int initValue, int addValue, int max, int min = 0)
    {
        if (addValue < 0)
        {
            int _result = initValue + addValue;
            if (_result < min)
            {
                _addValue = min - initValue;
                return min;
            }
            return _result;
        }

        if (initValue >= max)
        {
            _addValue = 0;
            return initValue;
        }
        int result = initValue + addValue;
        if (result > max)
        {
            _addValue = max - initValue;
            return max;
        }

        return result;
    }
    /// <summary>
    /// The multiplication comes before the division, so truncation happens once: 250 * 15 / 100 =
    /// 3750 / 100 = 37.
    /// </summary>
    public static long GetInt64Value(Int64 basic, Int64 percent,Int64 ratio = 100)
    {
        return basic * percent / ratio;
    }

    public static long GetInt64Value(Int64 basic, int percent, int ratio = 100)
    {
        return basic * percent / ratio;
    }

    public static int GetIntValue(int basic, int percent, int ratio = 100)
    {
        // Both factors are widened to Int64 before multiplying, so 100000 * 50000 = 5000000000
        // does not overflow before the division; the quotient is then cast back to int.
        Int64 _basic = basic;
        Int64 _percent = percent;
        Int64 result = _basic * _percent;
        return (int)(result / ratio);
    }

    public static int GetIntValue(Int64 basic, int percent, int ratio = 100)
    {
        Int64 result = basic * percent;
        return (int)(result / ratio);
    }

    public static long GetLongValue(Int64 basic, int percent, int ratio = 100)
    {
        return basic * percent / ratio;
    }

    public static void AddIntDbase(this Dbase source, Dbase data)
    {
        // A null data leaves source unchanged; each key in data is added onto source's current
        // value for that key.
        if (data != null)
        {
            foreach (var item in data)
            {
                source.Set(item.Key, (int)item.Value + source.QueryInt(item.Key));
            }
        }
    }
    public static void AddInt64Dbase(this Dbase source, Dbase data)
    {
        if (data != null)
        {
            foreach (var item in data)
            {
                source.Set(item.Key, (Int64)item.Value + source.QueryLong(item.Key));
            }
        }
    }

    /// <summary>
    /// 填充步进值
    /// 	返回：当前货币的剩余值是否为0
    /// </summary>
    public static bool FillStepValue(int limit, int step, int unit, ref int total, ref int value, ref int output)
    {
        // total is progress toward limit, value is the amount still to spend, and output gains
        // unit for each step boundary crossed. Returns false when value is empty and true once
        // total reaches limit.
        if (value <= 0)
        {
            return false;
        }
        if (total >= limit)
        {
            return true;
        }

        // Example: limit 100, step 10, unit 5, total 95, value 40: added 5, progress 5, (5 + 5) /
        // 10 = 1, so output += 5, total 100, value 35, returns true.
        if (total + value > limit)
        {
            int added = limit - total;
            int progress = total % step;

            output += (added + progress) / step * unit;
            total += added;
            value -= added;
            return true;
        }

        // The remainder already inside the current step counts toward the next boundary. Example:
        // total 23, value 40, step 10, unit 5: (40 + 3) / 10 = 4, so output += 20 and total
        // becomes 63.
        int stepProgress = total % step;

        output += (value + stepProgress) / step * unit;
        total += value;
        value = 0;
        return total >= limit;
    }

    /// <summary>
    ///  填充步进值
    ///  返回：当前货币的剩余值是否为0
    /// </summary>
    public static bool FillStepValue(Int64 limit, int step, int unit, ref long total, ref long value, ref long output)
    {
        if (value <= 0)
        {
            return false;
        }
        if (total >= limit)
        {
            return true;
        }

        if (total + value > limit)
        {
            Int64 added = limit - total;
            // The remainder is below step, so it fits in an int.
            int progress = (int)(total % step);

            output += (added + progress) / step * unit;
            total += added;
            value -= added;
            return true;
        }

        int stepProgress = (int)(total % step);

        output += (value + stepProgress) / step * unit;
        total += value;
        value = 0;
        return total >= limit;
    }
    #endregion

    #region  基础工具类 时间加速/减速相关

    /// <summary>
    /// 获取指定时间前的加速，以及加速总和
    /// </summary>
    /// <param name="lastTime">最后操作之时间</param>
    /// <param name="now">要发送免费的时刻</param>
    /// <param name="period"单次操作时间周期></param>
    /// <param name="datas">加速数据</param>
    /// <returns></returns>
    public static SpeedUpData GetSpeedUpValue(Int64 lastTime, Int64 now, Int64 period, SpeedUpData[] datas)
    {
        //计算之前的可以操作时间和操作总时间
        int result = 0;
        //第一个经过的节点
        Int64 clacNodeTime = lastTime + period;
        //第一个节点以后没有经过任何固定节点
        if (clacNodeTime > now)
        {
            // Returns null when now has not reached the first period boundary after lastTime.
            return null;
        }
        //计算第一个经过的节点以后的任一已经结束，但是在第一个节点以后结束的加速的结束时间
        //如果出现第一个节点以后开始的加速，那么以现在为加速结束时间来计算
        //如果出现第一个节点之前加速，但是过程结束点未结束，那么以现在为结束时间来计算
        Int64 lastEfectNodeTime = now;
        for (int i = 0; i < datas.Length; i++)
        {
            var item = datas[i];
            // Boosts ending before the first boundary are ignored; the rest set lastEfectNodeTime
            // to their earliest end, capped at now.
            if (item.toTime < clacNodeTime)
            {
                continue;
            }

            Int64 _time = item.toTime > now ? now : item.toTime;
            if (_time < lastEfectNodeTime)
            {
                lastEfectNodeTime = _time;
            }
        }
        for (int i = 0; i < datas.Length; i++)
        {
            var item = datas[i];
            //节点结束时间早于clacNodeTime，那么对当前的节点看来，已经加成无效
            if (item.toTime < clacNodeTime)
            {
                continue;
            }
            // lastEfectNodeTime is the minimum of those capped ends, so this holds for every boost
            // that passed the filter and all their speeds are summed; with none, result is 0 and
            // the time stays now.
            if (item.toTime >= lastEfectNodeTime)
            {
                result += item.speed;
            }
        }

        // Rounds down to a whole number of periods after lastTime. Example: lastTime 1000, period
        // 60, now 1300, boosts ending 1200 (speed 10) and 1500 (speed 5): earliest end 1200, speed
        // 15, c = 1000 + 200 / 60 * 60 = 1180.
        Int64 c = lastTime + (lastEfectNodeTime - lastTime) / period * period;
        return new SpeedUpData("result", c, result);
    }

    public class SpeedUpData
    {
        public Int64 toTime;
        public int speed;
        public string type;
        public SpeedUpData(string type, Int64 toTime, int speed)
        {
            this.toTime = toTime;
            this.speed = speed;
            this.type = type;
        }
    }
    #endregion

    #region  库相关
    #region  Dbase Dictionary库互转
    public static Dictionary<int, Mars.Core.Dbase> ConvertDbaseToIntDictionary(Mars.Core.Dbase db)
    {
        if (db == null)
        {
            return null;
        }
        Dictionary<int, Mars.Core.Dbase> result = new Dictionary<int, Dbase>();
        foreach (var item in db)
        {
            // int.Parse throws on a non-numeric key, keys parsing to the same number (such as "1"
            // and "01") make Add throw, and values that are not Dbase become null.
            result.Add(int.Parse(item.Key), item.Value as Dbase);
        }
        return result;
    }

    public static Dbase ConvertIntDictionaryToDbase(Dictionary<int, Dbase> dict)
    {
        if (dict == null)
        {
            return null;
        }
        Dbase result = new Dbase();
        foreach (var item in dict)
        {
            // Keys are written back as their decimal strings.
            result.Add(item.Key.ToString(), item.Value);
        }
        return result;
    }
    #endregion

    #region 36进制数据转换
    /// <summary>
    /// 转换36进制数据为10进制数据
    /// </summary>
    /// <param name="ThirtySixStr"></param>
    /// <returns></returns>
    public static long ConvertTo10(string ThirtySixStr)
    {
        long a = 0;
        int l = ThirtySixStr.Length;
        for (int i = 0; i < l; i++)
        {
            char j = ThirtySixStr[i];
            int k;
            // Only uppercase letters and digits are accepted; lowercase letters throw. Example:
            // "1Z" = 1 * 36 + 35 = 71. An empty string returns 0.
            if (j >= 'A' && j <= 'Z')
            {
                k = j - 'A' + 10;
            }
            else if (j >= '0' && j <= '9')
            {
                k = j - '0';
            }
            else
            {
                throw new Exception(string.Format("存在不合法字符:{0}", j));
            }
            // No overflow check here; 13 or more digits can exceed long.
            a = a * 36 + k;
        }
        return a;
    }

    #endregion


    /// <summary>
    /// 数组越界防护
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int SafeGetIndex(this int[] arr, int index)
    {
        int _index = index;
        if (_index < 0)
        {
            _index = 0;
        }

        // Clamps the index into range: for length 3, index 7 reads element 2 and index -1 reads
        // element 0. An empty array still throws because the index becomes -1.
        if (_index > arr.Length - 1)
        {
            _index = arr.Length - 1;
        }

        return arr[_index];
    }


    /// <summary>
    /// Same clamping as the int overload.
    /// </summary>
    public static float SafeGetIndex(this float[] arr, int index)
    {
        int _index = index;
        if (_index < 0)
        {
            _index = 0;
        }

        if (_index > arr.Length - 1)
        {
            _index = arr.Length - 1;
        }

        return arr[_index];
    }

    public static int[][] ConvertTwoDimArray(int[,] arr)
    {
        // Each row of the jagged result gets its own array of GetLength(1) elements, copied cell
        // by cell.
        int[][] two = new int[arr.GetLength(0)][];
        for (int i = 0; i < arr.GetLength(0); i++)
        {
            two[i] = new int[arr.GetLength(1)];
            for (int j = 0; j < arr.GetLength(1); j++)
            {
                two[i][j] = arr[i, j];
            }
        }
        return two;
    }

    /// <summary>
    /// 从源列表里range一串元素添加到目标列表中
    /// </summary>
    /// <param name="target"></param>
    /// <param name="source"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public static void AddRange(this List<Mars.Core.Dbase> target, List<Mars.Core.Dbase> source, int start, int end)
    {
        // end is inclusive, copying stops at the end of source, a start past end adds nothing, and
        // a negative start throws.
        for (int i = start; i <= end; i++)
        {
            if (i >= source.Count)
            {
                break;
            }
            target.Add(source[i]);
        }
    }

    #endregion
}

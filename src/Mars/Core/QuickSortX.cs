/*
 * Sorts lists in place with a recursive quicksort, either by a caller Comparison or by a ulong
 * score. For scores, each element is paired with its position in a ValueInfo, the ValueInfo array
 * is sorted with the position as tie-break, and the list is rebuilt from the sorted positions, so
 * elements with equal scores keep their original order. The partition step takes the first element
 * of the range as pivot and fills holes from both ends.
 */
using System.Collections;
using System.Collections.Generic;

namespace Mars.Core
{
    /// <summary>
    /// 使用快速排序算法对具有线性查找数组排序
    /// </summary>
    public class QuickSortX
    {
        public class ValueInfo
        {
            public int index;
            /// <summary>
            /// 用来比较的数值
            /// </summary>
            public ulong compareValue;
            public ValueInfo(int index, ulong compareValue)
            {
                this.index = index;
                this.compareValue = compareValue;
            }
            public static int Compare(ValueInfo lhs, ValueInfo rhs)
            {
                //数值相同时按原索引比较，保持相同值的先后顺序不变
                if (lhs.compareValue > rhs.compareValue) return 1;
                if (lhs.compareValue < rhs.compareValue) return -1;
                return lhs.index - rhs.index;
            }
        }
        /// <summary>
        /// 依排序好的索引重排原始表
        /// </summary>
        /// <param name="values"></param>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public static void RearrangeByValues(ValueInfo[] values, IList source, IList dest)
        {
            int len = source.Count;
            for (int i = 0; i < len; i++)
                dest.Add(source[values[i].index]);
        }

        /// <summary>
        /// 排序数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values">待排序数组</param>
        /// <param name="comparison">元素比较器</param>
        /// <param name="ascend">升序排列</param>
        public static void SortX<T>(IList<T> values, System.Comparison<T> comparison, bool ascend = true)
        {
            // Null, empty or one-element lists are left as they are.
            if (values == null || values.Count <= 1) return;
            _SortX(values, comparison, 0, values.Count - 1, ascend);
        }

        private static void _SortX<T>(IList<T> values, System.Comparison<T> comparison, int left, int right, bool ascend)
        {
            if (left >= right) return;

            // Splits at the pivot's final slot mid, then sorts each side; mid itself is never
            // moved again.
            int mid = ascend ? _SortXDivisionAscend(values, comparison, left, right) :
                _SortXDivisionDescend(values, comparison, left, right);
            _SortX(values, comparison, mid + 1, right, ascend);
            _SortX(values, comparison, left, mid - 1, ascend);
        }

        /// <summary>
        /// 升序排列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <param name="comparison"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        private static int _SortXDivisionAscend<T>(IList<T> values, System.Comparison<T> comparison, int left, int right)
        {
            // The pivot is lifted out, leaving a hole at left; items below the pivot move into
            // left-side holes and items at or above it into right-side holes until the ends meet,
            // where the pivot lands. For [3,1,4,2]: 2 fills slot 0, left passes 1, 4 fills slot 3,
            // the ends meet at slot 2, giving [2,1,3,4] and returning 2.
            T sentry = values[left];
            while (left < right)
            {
                while (left < right &&
                    comparison(values[right], sentry) >= 0) --right;
                if (left < right)
                    values[left++] = values[right];
                while (left < right &&
                    comparison(values[left], sentry) < 0) ++left;
                if (left < right)
                    values[right--] = values[left];
            }
            values[left] = sentry;
            return left;
        }

        /// <summary>
        /// 降序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <param name="comparison"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        private static int _SortXDivisionDescend<T>(IList<T> values, System.Comparison<T> comparison, int left, int right)
        {
            // Mirror of the ascending split: items above the pivot go left, items at or below it
            // stay right.
            T sentry = values[left];
            while (left < right)
            {
                while (left < right && comparison(values[right], sentry) <= 0) --right;
                if (left < right)
                    values[left++] = values[right];
                while (left < right && comparison(values[left], sentry) > 0) ++left;
                if (left < right)
                    values[right--] = values[left];
            }
            values[left] = sentry;
            return left;
        }

        /// <summary>
        /// Sorts the ValueInfo range from left to right inclusive; with two entries of score 5 at
        /// indices 0 and 1 in descending order, the lambda gives 1 - 0 = 1, so index 0 ranks higher
        /// and stays first.
        /// </summary>
        public static void _QuickSortX(ValueInfo[] values, int left, int right, bool ascend = true)
        {
            // Descending order turns the index tie-break round too, so equal scores keep their order.
            _SortX(values, ascend ? ValueInfo.Compare : (lhs, rhs) => lhs.compareValue == rhs.compareValue ? rhs.index - lhs.index : ValueInfo.Compare(lhs, rhs), left, right, ascend);
        }

        /// <summary>
        /// 使用ulong的分值排列
        /// </summary>
        /// <param name="list"></param>
        public static void _QuickSortX(IList list, System.Func<object, ulong> scoreGetter, bool ascend = true)
        {
            // scoreGetter runs once per element, before any item moves.
            if (list == null || list.Count <= 1) return;
            int len = list.Count;
            ValueInfo[] values = new ValueInfo[len];
            for (int i = 0; i < len; ++i)
            {
                values[i] = new ValueInfo(i, scoreGetter(list[i]));
            }
            _QuickSortX(values, 0, len - 1, ascend);
            // A temporary array is needed because writing straight into list would overwrite
            // elements whose old positions are still to be read.
            object[] _list = new object[len]; /* 临时重排数据 */
            for (int i = 0; i < len; ++i)
            {
                _list[i] = list[values[i].index];
            }
            for (int i = 0; i < len; ++i)
            {
                list[i] = _list[i];
            }
        }

        /// <summary>
        /// Same steps as the non-generic overload, with typed items and a typed score getter.
        /// </summary>
        public static void _QuickSortX<T>(IList<T> list, System.Func<T, ulong> scoreGetter, bool ascend = true)
        {
            if (list == null || list.Count <= 1) return;
            int len = list.Count;
            ValueInfo[] values = new ValueInfo[len];
            for (int i = 0; i < len; ++i)
            {
                values[i] = new ValueInfo(i, scoreGetter(list[i]));
            }
            _QuickSortX(values, 0, len - 1, ascend);
            T[] _list = new T[len]; /* 临时重排数据 */
            for (int i = 0; i < len; ++i)
            {
                _list[i] = list[values[i].index];
            }
            for (int i = 0; i < len; ++i)
            {
                list[i] = _list[i];
            }
        }
    }
}

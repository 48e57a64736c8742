#define REGEX
/// <summary>
/// 字符树辅助器
/// </summary>
using System;
using System.Collections.Generic;
using System.Text;
#if UNITY_WSA && ENABLE_DOTNET
using UnityEngine;
#endif
#if REGEX
using System.Text.RegularExpressions;
#endif

#region  FTree
/// <summary>
/// 字符树辅助类
/// </summary>
public class FTreeHelper
{
    /// <summary>
    /// 插入节点
    /// </summary>
    /// <param name="key">关键字</param>
    /// <param name="childs">节点</param>
    /// <returns></returns>
    public static FNode BinaryInsert(char key, List<FNode> childs)
    {
        FNode outnode = null;
        if (childs.Count == 0)
        {
            outnode = new FNode(key);
            childs.Add(outnode);
            return outnode;
        }

        int left = 0;
        int right = childs.Count - 1;
        int middle = childs.Count / 2;

        while (left <= right)
        {
            if (key > childs[middle].key)
            {
                left = middle + 1;
            }
            else if (key < childs[middle].key)
            {
                right = middle - 1;
            }
            else
            {
                return childs[middle];
            }
            middle = (left + right) / 2;
        }

        outnode = new FNode(key);
        if (key > childs[middle].key)
        {
            childs.Insert(middle + 1, outnode);
        }
        else
        {
            childs.Insert(middle, outnode);
        }

        return outnode;
    }

    /// <summary>
    /// 二分搜索节点
    /// </summary>
    /// <param name="key"></param>
    /// <param name="childs"></param>
    /// <returns></returns>
    public static FNode BinarySearch(char key, List<FNode> childs)
    {
        if (childs.Count == 0)
        {
            return null;
        }
        int left = 0;
        int right = childs.Count - 1;
        int middle = childs.Count / 2;

        while (left <= right)
        {
            if (key > childs[middle].key)
            {
                left = middle + 1;
            }
            else if (key < childs[middle].key)
            {
                right = middle - 1;
            }
            else
            {
                return childs[middle];
            }
            middle = (left + right) / 2;
        }
        return null;
    }
}

/// <summary>
/// 节点
/// </summary>
public class FNode
{
    public List<FNode> childs;//子集
    public char key; //字

    public bool terminated;  //是否为敏感词词尾 (political,event,country等

    public FNode(char key)
    {
        this.key = key;
        terminated = false;
    }

    /// <summary>
    /// 插入子节点
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public FNode InsertChild(char key)
    {
        if (childs == null)
        {
            childs = new List<FNode>();
        }
        return FTreeHelper.BinaryInsert(key, childs);
    }

    /// <summary>
    /// 二分搜索key对应节点
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public FNode BinarySearch(char key)
    {
        if (childs == null)
        {
            return null;
        }
        return FTreeHelper.BinarySearch(key, childs);
    }
}

/// <summary>
/// 高性能敏感词库
/// </summary>
public class FTree
{
    public List<FNode> childs = new List<FNode>();//子集
    public HashSet<char> NoSenseChars = new HashSet<char>();//双字符监测

    public FTree()
    {

    }

    /// <summary>
    /// 插入抗干扰字符
    /// </summary>
    /// <param name="ch"></param>
    public void InsertNoSense(char ch)
    {
        if (!NoSenseChars.Contains(ch))
        {
            NoSenseChars.Add(ch);
        }
    }

    /// <summary>
    /// 插入敏感词
    /// </summary>
    /// <param name="word"></param>
    public void InsertWord(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return;
        }

        char[] chs = word.ToCharArray();
        int index = 0;
        FNode ptr = null;
        while (index < chs.Length)
        {
            char ch = char.ToLower(chs[index++]);
            if (ptr == null)
            {
                ptr = FTreeHelper.BinaryInsert(ch, this.childs);
            }
            else
            {
                ptr = ptr.InsertChild(ch);
            }
        }
        //标记为词尾
        ptr.terminated = true;
    }

    /// <summary>
    /// 检测是否为违禁字符
    /// </summary>
    /// <param name="word"></param>
    /// <returns></returns>
    public bool Validate(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return true;
        }
        int index = 0;
        for (; index < word.Length; index++)
        {
            int endIndex = 0;
            if (IsBanWordHead(word, index, out endIndex))
            {
                return false;
            }
        }

        index = 0;
        for (; index < word.Length; index++)
        {
            int endIndex = 0;
            if (IsBanWordHeadFilterNoSense(word, index, out endIndex))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 过滤违禁字符
    /// </summary>
    /// <param name="word"></param>
    /// <returns></returns>
    public string Filter(string word)
    {
        var newString = word;
        bool result = false;
        result |= FilterWord(word, ref newString);
        result |= FilterWordFilterNoSense(newString, ref newString);

        return newString;
    }

    private bool FilterWord(string word, ref string newString)
    {
        if (string.IsNullOrEmpty(word))
        {
            return false;
        }

        char[] chs = word.ToCharArray();
        int index = 0;
        bool found = false;
        while (index < chs.Length)
        {
            int maxEnd = 0;
            if (IsBanWordHead(word, index, out maxEnd))
            {
                while (index < maxEnd)
                {
                    chs[index++] = '*';
                }
                found = true;
            }
            else
            {
                index++;
            }
        }

        if (found)
        {
            newString = new string(chs);
            return true;
        }
        return false;
    }

    private bool FilterWordFilterNoSense(string word, ref string newString)
    {
        if (string.IsNullOrEmpty(word))
        {
            return false;
        }

        char[] chs = word.ToCharArray();
        int index = 0;
        bool found = false;
        while (index < word.Length)
        {
            int maxEnd = 0;
            if (IsBanWordHeadFilterNoSense(word, index, out maxEnd))
            {
                while (index < maxEnd)
                {
                    chs[index++] = '*';
                }
                found = true;
            }
            else
            {
                index++;
            }
        }

        if (found)
        {
            newString = new string(chs);
            return true;
        }
        return false;
    }

    private bool IsBanWordHeadFilterNoSense(string chs, int offset, out int result)
    {
        FNode ptr = null;
        result = -1;
        int end = offset;
        while (end < chs.Length)
        {
            char ch = chs[end++];
            if (NoSenseChars.Contains(ch))//无意义字符
            {
                //过滤掉第一个无意义字符
                if (end == offset + 1)
                {
                    return false;
                }
            }
            else
            {
                //转化
                if (Char.IsUpper(ch))
                {
                    ch = char.ToLower(ch);
                }

                //查询关键字
                if (ptr == null)
                {
                    ptr = FTreeHelper.BinarySearch(ch, this.childs);
                }
                else
                {
                    ptr = ptr.BinarySearch(ch);
                }
                if (ptr == null)
                {
                    break;
                }

                //找到了，检测是否为底
                if (ptr.terminated)
                {
                    result = end;
                }
            }
        }

        return result != -1;
    }

    private bool IsBanWordHead(string chs, int offset, out int endIndex)
    {
        FNode ptr = null;
        endIndex = -1;
        int end = offset;
        while (end < chs.Length)
        {
            char ch = chs[end++];
            if (Char.IsUpper(ch))
            {
                ch = char.ToLower(ch);
            }

            //查询关键字
            if (ptr == null)
            {
                ptr = FTreeHelper.BinarySearch(ch, this.childs);
            }
            else
            {
                ptr = ptr.BinarySearch(ch);
            }
            if (ptr == null)
            {
                break;
            }

            //找到了，检测是否为底
            if (ptr.terminated)
            {
                endIndex = end;
            }
        }

        return endIndex != -1;
    }
}
#endregion

#region 正则系列
public class RegexFilter
{
    public static RegexFilter I = new RegexFilter();

    public string[] RegexWords;
    public ThreadingRegex currRegex;
    public RegexOptions RegexOption = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture;

    public static string CurrThreadingRegexName = "default";
    /// <summary>
    /// Key: Threading Name
    /// Value: Create Func
    /// </summary>
    public static Dictionary<string, Func<RegexFilter, ThreadingRegex>> allCreator = new Dictionary<string, Func<RegexFilter, ThreadingRegex>>();

    public class ThreadingRegex
    {
        //for optimize by cache last regex save                              
        public int version;
        public Regex regex;
        public RegexFilter parent;


        public ThreadingRegex(RegexFilter parent)
        {
            this.parent = parent;
        }

        public virtual Regex GetRegex()
        {
            var pattern = parent.GetPattern();
            if (pattern == null)
            {
                return null;
            }
            if (regex == null)
            {
                regex = new Regex(pattern, parent.RegexOption);
            }
            return regex;
        }

        public virtual bool HasBlockWords(string raw)
        {
            var regex = GetRegex();
            if (regex == null)
            {
                return false;
            }

            var match = regex.Match(raw);
            return match.Success;
        }

        public virtual string WordsFilter(string raw)
        {
            var regex = GetRegex();
            if (regex == null)
            {
                return raw;
            }

            return regex.Replace(raw, "****");
        }

        public virtual string ConvertToFilterWords(string raw)
        {
            var result = raw;
            if (HasBlockWords(raw))
            {
                result = this.WordsFilter(raw);
            }
            return result;
        }
    }


    public virtual bool HasntSensitiveWord(string raw)
    {
        var forker = this.GetThreadingRegex();
        if (forker == null)
        {
            return true;
        }
        return !forker.HasBlockWords(raw);
    }

    public virtual string FiltrateSensitiveWord(string raw)
    {
        var forked = this.GetThreadingRegex();
        if (forked == null)
        {
            return raw;
        }

        return forked.WordsFilter(raw);
    }

    public virtual void UpdateRegexWords(string[] list)
    {
        this.RegexWords = list;
        this.ClearThreadingRegexOnPatternChanged();
    }

    public virtual void SetRegexOption(int option)
    {
        this.RegexOption = (RegexOptions)option;
        this.ClearThreadingRegexOnPatternChanged();
    }

    public virtual string[] GetRegexWords()
    {
        return this.RegexWords;
    }

    public virtual string GetPattern()
    {
        var pattern = new StringBuilder();
        var words = this.GetRegexWords();
        if (words == null || words.Length == 0)
        {
            return null;
        }
        foreach (var word in words)
        {
            if (word.Length == 0)
            {
                continue;
            }

            pattern.AppendFormat("|{0}", word);
        }

        if (pattern.Length > 0)
        {
            pattern.Remove(0, 1);
        }
        return pattern.ToString();
    }

    public ThreadingRegex GetThreadingRegex()
    {
        var cache = this.currRegex;
        if (cache != null)
        {
            return cache;
        }
        var forker = CreateThreadingRegex(this);
        this.currRegex = forker;
        return forker;
    }

    public void ClearThreadingRegexOnPatternChanged()
    {
        this.currRegex = null;
    }

    public static ThreadingRegex CreateThreadingRegex(RegexFilter filter)
    {
        if (CurrThreadingRegexName == "default")
        {
            return new ThreadingRegex(filter);
        }

        return allCreator[CurrThreadingRegexName].Invoke(filter);
    }

    public static void AddThreadingRegexCreator(string name, Func<RegexFilter, ThreadingRegex> creator)
    {
        allCreator = new Dictionary<string, Func<RegexFilter, ThreadingRegex>>(allCreator)
        {
            { name, creator }
        };
        CurrThreadingRegexName = name;
    }
}

#endregion

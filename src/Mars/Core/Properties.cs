using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace Mars.Core
{
    public class Properties
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so "Port" and "port" name one entry; the dictionary
        /// is also the lock object used by GetProperty, PutProperty and Contains.
        /// </summary>
        protected Dictionary<string, string> Props;
        /// <summary>
        /// 全局属性读、写、转出功能
        /// </summary>
        private readonly char[] DEFAULT_PROP_SEP = new char[] { '=' };
        /// <summary>
        /// 属性直连, 查询优先级为 属性<defaultProp
        /// </summary>
        /// <param name="defaults"></param>
        public Properties(Properties defaults)
        {
            Props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Entries of defaults are copied once here, so later changes to defaults are not seen
            // and later puts on this instance replace the copied values.
            LoadProperties(defaults);
        }

        public Properties() : this(null)
        {
        }

        /// <summary>
        /// Each entry of db is stored with its value turned to text by ToString; a null db adds
        /// nothing.
        /// </summary>
        public void ImportDbase(Dbase db)
        {
            if (db != null)
            {
                foreach (var kv in db)
                {
                    PutProperty(kv.Key, kv.Value.ToString());
                }
            }
        }

        public void LoadProperties(Properties prop)
        {
            if (prop != null)
            {
                foreach (var kv in prop.Props)
                {
                    PutProperty(kv.Key, kv.Value);
                }
            }
        }

        public void LoadFromText(Stream inStream)
        {
            // The StreamReader is not disposed here, so the caller keeps ownership of inStream.
            LoadFromText(new StreamReader(inStream));
        }

        /// <summary>
        /// The key runs up to the first unescaped '=', ':' or whitespace, then whitespace and at
        /// most one separator are skipped and the rest is the value. For "a.b = c" the key scan
        /// stops at the space (keyLen 3), the value scan skips it, takes '=' as the separator,
        /// skips the next space, and the value is "c". A line holding only a key gets an empty
        /// value.
        /// </summary>
        public void LoadFromText(TextReader sr)
        {
            // Shared scratch buffer for both LoadConvert calls of every line; a longer slice makes
            // LoadConvert allocate its own larger buffer for that call only.
            char[] convtBuf = new char[1024];

            int keyLen;
            int valueStart;
            char c;
            bool hasSep;
            bool precedingBackslash;

            string line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                // Lines are trimmed first, so indented comments are skipped too; each line is a
                // whole entry, and a trailing backslash does not join it to the next.
                if (line.Length == 0 || line[0] == '#')
                    continue;
                int limit = line.Length;
                c = '\0';
                keyLen = 0;
                valueStart = limit;
                hasSep = false;

                // Tracks escapes so in a\=b the '=' stays in the key, while a doubled backslash
                // cancels, so in a\\=b the '=' ends the key.
                precedingBackslash = false;
                for (; keyLen < limit; keyLen++)
                {
                    c = line[keyLen];
                    if ((c == '=' || c == ':') && !precedingBackslash)
                    {
                        valueStart = keyLen + 1;
                        hasSep = true;
                        break;
                    }

                    // Whitespace ends the key without marking a separator, so the value loop below
                    // may still consume one '=' or ':' after it.
                    if ((c == ' ' || c == '\t' || c == '\f') && !precedingBackslash)
                    {
                        valueStart = keyLen + 1;
                        break;
                    }

                    if (c == '\\')
                        precedingBackslash = !precedingBackslash;
                    else
                        precedingBackslash = false;
                }

                for (; valueStart < limit; valueStart++)
                {
                    c = line[valueStart];
                    if (c != ' ' && c != '\t' && c != '\f')
                    {

                        // Only one separator is dropped: in "k==v" the key loop takes the first
                        // '=', hasSep is already true, and the value becomes "=v".
                        if (!hasSep && (c == '=' || c == ':'))
                        {
                            hasSep = true;
                            continue;
                        }

                        break;
                    }
                }

                // Key and value are unescaped separately, after the split, so an escaped separator
                // survives as a plain character.
                string key = LoadConvert(line.ToCharArray(), 0, keyLen, convtBuf);
                string value = LoadConvert(line.ToCharArray(), valueStart, limit - valueStart, convtBuf);

                this.PutProperty(key, value);
            }
        }

        public void LoadFromCommandLine()
        {
            LoadFromCommandLine((CommandLineparser)null);
        }

        /// <summary>
        /// 从命令行中加载<see cref="Environment.GetCommandLineArgs()"/>
        /// 支持-Dkey=value的格式
        /// </summary>
        /// <param name="parser">Args解析器，如果为空，则解析-D参数</param>
        public void LoadFromCommandLine(CommandLineparser parser)
        {
            // GetCommandLineArgs puts the program path first, so that element also reaches parser
            // when one is given.
            var args = Environment.GetCommandLineArgs();
            LoadFromCommandLine(args, parser);
        }

        public void LoadFromCommandLine(string commandLine)
        {
            LoadFromCommandLine(commandLine, null);
        }

        public void LoadFromCommandLine(string commandLine, CommandLineparser parser)
        {
            // Splits only on spaces, so a quoted argument containing spaces is broken into pieces.
            var args = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            LoadFromCommandLine(args, parser);
        }

        private void LoadFromCommandLine(string[] args, CommandLineparser parser)
        {
            // Arguments starting with -D are always taken as properties; any other argument goes
            // to parser, which gets i by reference and can advance it past values it consumes;
            // with no parser such arguments are ignored.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-D"))
                {
                    ParseDefineProperty(args[i]);
                    continue;
                }
                if (parser != null)
                {
                    parser(args, ref i);
                }
            }
        }

        private void ParseDefineProperty(string arg)
        {
            var str = arg.Substring(2);
            // For -Dkey=a=b the two-part split gives "key" and "a=b"; empty parts are dropped, so
            // -Dkey= leaves one part and throws below.
            var kv = str.Split(DEFAULT_PROP_SEP, 2, StringSplitOptions.RemoveEmptyEntries);
            if (kv == null || kv.Length != 2)
            {
                throw new FormatException(string.Format("{0}格式错误，-D必须是key=value的格式", arg));
            }
            this.PutProperty(kv[0], kv[1]);
        }

        /// <summary>
        /// Callback for arguments that are not -D; i points at the current argument and may be
        /// moved forward past consumed ones.
        /// </summary>
        public delegate void CommandLineparser(string[] args, ref int i);

        /// <summary>
        /// Maps the low four bits to an uppercase hex digit, e.g. 27 (0x1B) gives 'B'.
        /// </summary>
        private char ToHex(int nibble)
        {
            return hexDigit[nibble & 0xF];
        }

        private string LoadConvert(char[] inChars, int off, int len, char[] convtBuf)
        {
            if (convtBuf.Length < len)
            {
                // The replacement is twice the needed length, clamped to int.MaxValue if doubling
                // overflows to a negative number.
                int newLen = len * 2;
                if (newLen < 0)
                {
                    newLen = int.MaxValue;
                }
                convtBuf = new char[newLen];
            }
            char aChar;
            char[] outChars = convtBuf;
            int outLen = 0;
            int end = off + len;

            while (off < end)
            {
                aChar = inChars[off++];
                // A backslash that ends the slice is kept as it is.
                if (aChar == '\\' && off < end)
                {
                    aChar = inChars[off++];
                    if (aChar == 'u')
                    {
                        // Read the xxxx
                        int value = 0;
                        for (int i = 0; i < 4; i++)
                        {
                            aChar = inChars[off++];
                            switch (aChar)
                            {
                                case '0':
                                case '1':
                                case '2':
                                case '3':
                                case '4':
                                case '5':
                                case '6':
                                case '7':
                                case '8':
                                case '9':
                                    value = (value << 4) + aChar - '0';
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    value = (value << 4) + 10 + aChar - 'a';
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    value = (value << 4) + 10 + aChar - 'A';
                                    break;
                                default:
                                    throw new Exception(
                                        "Malformed \\uxxxx encoding.");
                            }
                        }
                        outChars[outLen++] = (char)value;
                    }
                    else
                    {
                        if (aChar == 't') aChar = '\t';
                        else if (aChar == 'r') aChar = '\r';
                        else if (aChar == 'n') aChar = '\n';
                        else if (aChar == 'f') aChar = '\f';
                        outChars[outLen++] = aChar;
                    }
                }
                else
                {
                    outChars[outLen++] = aChar;
                }
            }
            // Only the filled part is returned, so leftovers from an earlier, longer slice do not
            // leak in.
            return new string(outChars, 0, outLen);
        }

        #region 内存属性
        /// <summary>
        /// Process-wide instance created when the class is first used; it starts empty.
        /// </summary>
        public static Properties I = new Properties();

        private static readonly char[] hexDigit = {
         '0', '1', '2', '3', '4', '5', '6', '7',
         '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
        };
        #endregion

        private string GetProperty(string key)
        {
            lock (Props)
            {
                string value = null;
                if (Props.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
        /// <summary>
        /// Inserts or overwrites and returns the previous value, or null when the key was new.
        /// </summary>
        private string PutProperty(string key, string value)
        {
            string old = null;
            lock (Props)
            {
                if (Props.TryGetValue(key, out old))
                {
                    Props[key] = value;
                }
                else
                {
                    Props.Add(key, value);
                }
            }
            return old;
        }

        public string SetProperty(string key, string value)
        {
            return PutProperty(key, value);
        }

        public string GetProperty(string key, string defaultValue)
        {
            var value = GetProperty(key);
            return value == null ? defaultValue : value;
        }

        /// <summary>
        /// 是否包含属性
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            lock (Props)
            {
                return Props.ContainsKey(key);
            }
        }

        /// <summary>
        /// 获取一个配置项,要求为int
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="defaultValue">空则默认返回的值</param>
        /// <returns>值</returns>
        public int GetPropertyInt(string key, int defaultValue)
        {
            var value = GetProperty(key, null);
            if (value == null)
                return defaultValue;
            // A missing key yields the default, but a present value that is not an integer makes
            // int.Parse throw rather than fall back.
            return int.Parse(value);
        }

        public bool GetPropertyBoolean(string key, bool defaultValue)
        {
            var value = GetProperty(key, null);
            if (value == null)
                return defaultValue;
            // bool.Parse accepts "true" or "false" in any letter case; other text throws.
            return bool.Parse(value);
        }

        public bool IsTest()
        {
            return GetPropertyBoolean("is_test", false);
        }

        /// <summary>
        /// 设置为测试服
        /// </summary>
        public void SetAsTest()
        {
            PutProperty("is_test", "true");
        }
    }
}

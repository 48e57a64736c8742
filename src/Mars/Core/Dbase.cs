using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Mars.Core
{
    /// <summary>
    /// A record of named values. Reads unbox strictly: the stored type must be the one asked for.
    /// </summary>
    public class Dbase : Dictionary<string, object>
    {
        public Dbase()
        {
        }

        /// <summary>
        /// The entries are copied, so later adds or removes on either dictionary do not affect the
        /// other. Nested values are still shared.
        /// </summary>
        public Dbase(Dictionary<string, object> dict) : base(dict)
        {
        }

        public Dbase(string key, object value)
        {
            this[key] = value;
        }

        public object Query(string key)
        {
            object v;
            return TryGetValue(key, out v) ? v : null;
        }

        public T Query<T>(string key)
        {
            object v = Query(key);
            // A missing key or a stored null gives default(T). A value of another type throws; for
            // example, a boxed int read as long throws InvalidCastException.
            return v == null ? default(T) : (T)v;
        }

        public void Set(string key, object value)
        {
            this[key] = value;
        }

        /// <summary>
        /// Gives JSON-like text in which keys and strings are neither quoted nor escaped.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            Append(sb, this);
            return sb.ToString();
        }

        static void Append(StringBuilder sb, object v)
        {
            if (v == null)
            {
                sb.Append("null");
            }
            else if (v is string)
            {
                sb.Append('"').Append((string)v).Append('"');
            }
            else if (v is Dictionary<string, object>)
            {
                sb.Append('{');
                bool first = true;
                foreach (var kv in (Dictionary<string, object>)v)
                {
                    if (!first)
                        sb.Append(", ");
                    first = false;
                    sb.Append(kv.Key).Append(": ");
                    Append(sb, kv.Value);
                }
                sb.Append('}');
            }
            else if (v is IEnumerable && !(v is byte[]))
            {
                sb.Append('[');
                bool first = true;
                foreach (object o in (IEnumerable)v)
                {
                    if (!first)
                        sb.Append(", ");
                    first = false;
                    Append(sb, o);
                }
                sb.Append(']');
            }
            else if (v is byte[])
            {
                sb.Append("bytes[").Append(((byte[])v).Length).Append(']');
            }
            else
            {
                // Invariant culture makes 1.5 print as "1.5" whatever the current locale.
                sb.Append(System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}

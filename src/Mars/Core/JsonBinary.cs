using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Mars.Core
{
    /// <summary>
    /// Binary form of a value tree that gives back the exact runtime types: numbers, bool, char,
    /// string, byte[], Dbase, Dictionary&lt;string, object&gt;, arrays and lists of those.
    /// The first byte tells whether the rest is deflated.
    /// </summary>
    public static class JsonBinary
    {
        /// <summary>
        /// These values are the stored bytes. Reordering them or inserting tags in the middle makes
        /// existing data read wrongly, so new tags go only at the end.
        /// </summary>
        enum Tag : byte { Null, Bool, Byte, SByte, Short, UShort, Int, UInt, Long, ULong, Float, Double, Char, String, Bytes, Dbase, Dict, Array, List }

        public static byte[] Serialize(object obj, bool compress)
        {
            var ms = new MemoryStream();
            // The flag byte is written straight to ms, ahead of any deflate stream, so Deserialize
            // can read it uncompressed.
            ms.WriteByte(compress ? (byte)1 : (byte)0);
            // leaveOpen keeps ms usable. Disposing at the end of the block flushes the last
            // compressed block before ToArray; reading earlier would give truncated output.
            using (Stream s = compress ? new DeflateStream(ms, CompressionLevel.Fastest, true) : (Stream)ms)
            using (var w = new BinaryWriter(s, System.Text.Encoding.UTF8, true))
            {
                Write(w, obj);
            }
            return ms.ToArray();
        }

        public static object Deserialize(byte[] bytes)
        {
            // Skips the flag byte. An empty array throws because the count would be -1. Any flag
            // other than 1 is read as uncompressed.
            var ms = new MemoryStream(bytes, 1, bytes.Length - 1);
            using (Stream s = bytes[0] == 1 ? new DeflateStream(ms, CompressionMode.Decompress) : (Stream)ms)
            using (var r = new BinaryReader(s))
            {
                return Read(r);
            }
        }

        static void Write(BinaryWriter w, object v)
        {
            switch (v)
            {
                case null: w.Write((byte)Tag.Null); break;
                case bool b: w.Write((byte)Tag.Bool); w.Write(b); break;
                case byte b: w.Write((byte)Tag.Byte); w.Write(b); break;
                case sbyte b: w.Write((byte)Tag.SByte); w.Write(b); break;
                case short n: w.Write((byte)Tag.Short); w.Write(n); break;
                case ushort n: w.Write((byte)Tag.UShort); w.Write(n); break;
                case int n: w.Write((byte)Tag.Int); w.Write(n); break;
                case uint n: w.Write((byte)Tag.UInt); w.Write(n); break;
                case long n: w.Write((byte)Tag.Long); w.Write(n); break;
                case ulong n: w.Write((byte)Tag.ULong); w.Write(n); break;
                case float f: w.Write((byte)Tag.Float); w.Write(f); break;
                case double d: w.Write((byte)Tag.Double); w.Write(d); break;
                // A char is stored as its UTF-16 code unit. BinaryWriter.Write(char) would encode
                // it as UTF-8 and throw on a lone surrogate.
                case char c: w.Write((byte)Tag.Char); w.Write((ushort)c); break;
                case string s: w.Write((byte)Tag.String); w.Write(s); break;
                case byte[] bs: w.Write((byte)Tag.Bytes); w.Write(bs.Length); w.Write(bs); break;
                // Dbase derives from Dictionary, so both take this case and the tag records which
                // one to rebuild. Any other subclass comes back as a plain Dictionary.
                case Dictionary<string, object> d:
                    w.Write((byte)(d is Dbase ? Tag.Dbase : Tag.Dict));
                    w.Write(d.Count);
                    foreach (var kv in d)
                    {
                        w.Write(kv.Key);
                        Write(w, kv.Value);
                    }
                    break;
                // byte[] is matched earlier, so it keeps its compact Bytes form.
                case Array a:
                    w.Write((byte)Tag.Array);
                    WriteItems(w, a.GetType().GetElementType(), a);
                    break;
                // Only an exact List<T> matches. Any other IList that is not an array falls
                // through to NotSupportedException.
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    w.Write((byte)Tag.List);
                    WriteItems(w, v.GetType().GetGenericArguments()[0], l);
                    break;
                default:
                    throw new NotSupportedException("JsonBinary: " + v.GetType());
            }
        }

        static void WriteItems(BinaryWriter w, Type elem, IList items)
        {
            // The element type is stored by FullName. ReadType then resolves it through
            // Type.GetType and then this assembly, so types found by neither throw
            // TypeLoadException on read.
            w.Write(elem.FullName);
            w.Write(items.Count);
            foreach (object o in items)
            {
                Write(w, o);
            }
        }

        static object Read(BinaryReader r)
        {
            // Data that ends early throws EndOfStreamException from the reader.
            Tag tag = (Tag)r.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Bool: return r.ReadBoolean();
                case Tag.Byte: return r.ReadByte();
                case Tag.SByte: return r.ReadSByte();
                case Tag.Short: return r.ReadInt16();
                case Tag.UShort: return r.ReadUInt16();
                case Tag.Int: return r.ReadInt32();
                case Tag.UInt: return r.ReadUInt32();
                case Tag.Long: return r.ReadInt64();
                case Tag.ULong: return r.ReadUInt64();
                case Tag.Float: return r.ReadSingle();
                case Tag.Double: return r.ReadDouble();
                case Tag.Char: return (char)r.ReadUInt16();
                case Tag.String: return r.ReadString();
                case Tag.Bytes: return r.ReadBytes(r.ReadInt32());
                case Tag.Dbase:
                case Tag.Dict:
                {
                    // The tag decides whether a Dbase or a plain Dictionary is rebuilt.
                    var d = tag == Tag.Dbase ? new Dbase() : new Dictionary<string, object>();
                    int n = r.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        string key = r.ReadString();
                        d[key] = Read(r);
                    }
                    return d;
                }
                case Tag.Array:
                {
                    Type t = ReadType(r);
                    // A negative count from corrupt data makes CreateInstance throw.
                    var a = Array.CreateInstance(t, r.ReadInt32());
                    for (int i = 0; i < a.Length; i++)
                    {
                        a.SetValue(Read(r), i);
                    }
                    return a;
                }
                case Tag.List:
                {
                    Type t = ReadType(r);
                    int n = r.ReadInt32();
                    // n is passed as the initial capacity.
                    var l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t), n);
                    for (int i = 0; i < n; i++)
                    {
                        l.Add(Read(r));
                    }
                    return l;
                }
                default:
                    // This is also reached for bytes that Serialize did not produce.
                    throw new InvalidDataException("JsonBinary: unknown tag");
            }
        }

        static Type ReadType(BinaryReader r)
        {
            string name = r.ReadString();
            // With throwOnError true, a name found in neither place throws instead of returning
            // null.
            return Type.GetType(name) ?? typeof(JsonBinary).Assembly.GetType(name, true);
        }
    }
}

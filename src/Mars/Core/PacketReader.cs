/*
 * Decodes values from a byte array in sequence through one cursor, _seek, which reads move forward
 * by the bytes they consume, so callers must request fields in exactly the order and types they
 * were encoded. Fixed-width integers are assembled little-endian, strings carry a 1-, 2- or 4-byte
 * length or a variable-length one, and ReadVarLenUint64 decodes that variable length. Read and
 * _read dispatch on type-name strings to these primitives, and ReadDbase uses _read or its own
 * header parsing to fill a Dbase.
 */
using System;
using System.Text;

namespace Mars.Core
{
    public class PacketReader
    {
        private int _seek = 0;
        private byte[] _datas = null;

        /// <summary>
        /// Size of the whole buffer, not of what is left; bytes remaining are Length - Seek.
        /// </summary>
        public int Length 
        {
            get { return _datas.Length; }
        }

        public int Seek
        {
            get { return _seek; }
        }

        public byte[] GetArray()
        {
            return _datas;
        }

        /// <summary>
        /// Keeps the caller's array itself without copying, so later changes to it are seen by
        /// reads.
        /// </summary>
        public PacketReader(byte[] datas)
        {
            _datas = datas;
        }

        /// <summary>
        /// Copies length bytes starting at index seek into a new array with its own cursor at 0;
        /// for a 10-byte source, seek 4 and length 6 takes the last six bytes. Array.Copy throws if
        /// that range falls outside datas.
        /// </summary>
        public PacketReader(byte[] datas, int seek, int length)
        {
            var newDatas = new byte[length];
            Array.Copy(datas, seek, newDatas, 0, length);
            _datas = newDatas;
        }

        public bool ReadBool()
        {
            byte value = ReadUint8();
            return value == 0 ? false : true;
        }

        public sbyte ReadInt8()
        {
            byte value = ReadUint8();
            sbyte result = (sbyte)value;
            return result;
        }

        /// <summary>
        /// Little-endian: 0x34, 0x12 gives 0x1234. The bytes are combined as an int and then
        /// narrowed, so 0xFF, 0xFF gives 0xFFFF, which the short cast turns into -1.
        /// </summary>
        public short ReadInt16()
        {
            byte[] bytes = ReadBuffer2();
            short value = (short)(bytes[0] | bytes[1] << 8);
            return value;
        }

        public int ReadInt32()
        {
            byte[] bytes = ReadBuffer4();

            int value = (int)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
            return value;
        }

        public long ReadInt64()
        {
            var result = ReadUint64();
            return (long)result;
        }

        public byte ReadUint8()
        {
            byte[] bytes = ReadBuffer();
            return bytes[0];
        }

        public UInt16 ReadUint16()
        {
            byte[] bytes = ReadBuffer2();
            UInt16 value = (UInt16)(bytes[0] | bytes[1] << 8);
            return value;
        }

        /// <summary>
        /// The bytes are combined as an int, so a set top bit makes it negative before the cast;
        /// the cast keeps the bits, so four 0xFF bytes give 4294967295 in the default unchecked
        /// context.
        /// </summary>
        public UInt32 ReadUint32()
        {
            byte[] bytes = ReadBuffer4();

            UInt32 value = (UInt32)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
            return value;
        }

        /// <summary>
        /// The elements are ulong so that shifts of 32 and above keep their bits; on a byte
        /// promoted to int the shift count would be taken modulo 32. The cursor moves only after
        /// all eight indexes succeed, so a too-short buffer throws with the position unchanged.
        /// </summary>
        public UInt64 ReadUint64()
        {
            ulong[] bytes = new ulong[]
            {
                _datas[this._seek],
                _datas[this._seek+1],
                _datas[this._seek+2],
                _datas[this._seek+3],
                _datas[this._seek+4],
                _datas[this._seek+5],
                _datas[this._seek+6],
                _datas[this._seek+7]
            };

            UInt64 value = bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24 | bytes[4] << 32 | bytes[5] << 40 | bytes[6] << 48 | bytes[7] << 56;
            _seek += 8;
            return value;
        }

        public double ReadDouble()
        {
            var result = ReadUint64();
            // The eight bytes are the IEEE bits of the double.
            return BitConverter.Int64BitsToDouble((long)result);
        }

        public byte[] ReadBuffer()
        {
		    return new byte[] { _datas[this._seek++] };
        }

        public byte[] ReadBuffer2()
        {
            // C# evaluates the initializer left to right, so element 0 is the byte at the old
            // cursor and element 1 the next; ReadBuffer4 relies on the same order.
            return new byte[] { _datas[this._seek++], _datas[this._seek++] };
        }

        public byte[] ReadBuffer4()
        {
            return new byte[] { _datas[this._seek++], _datas[this._seek++], _datas[this._seek++], _datas[this._seek++] };
        }

        /// <summary>
        /// Returns one value boxed as object. "number" and "number32" read the same four bytes,
        /// "binary" and "struct" both read a length-prefixed buffer, and "constr" and "slgr" a
        /// length-prefixed string. An unmatched or null name logs an error, consumes nothing and
        /// returns null.
        /// </summary>
        public object Read(string type)
        {
            {
                if (type == "bool")
                {
                    return ReadBool();
                }
                else if (type == "number" || type == "float")
                {
                    return ReadInt32();
                }
                else if (type == "number8")
                {
                    return ReadInt8();
                }
                else if (type == "number16")
                {
                    return ReadInt16();
                }
                else if (type == "number32")
                {
                    return ReadInt32();
                }
                else if (type == "number64")
                {
                    return ReadInt64();
                }
                else if (type == "unumber8")
                {
                    return ReadUint8();
                }
                else if (type == "unumber16")
                {
                    return ReadUint16();
                }
                else if (type == "unumber32")
                {
                    return ReadUint32();
                }
                else if (type == "unumber64")
                {
                    return ReadUint64();
                }
                else if (type == "double")
                {
                    return ReadDouble();
                }
                else if (type == "string")
                {
                    return ReadString();
                }
                else if (type == "string2")
                {
                    return ReadString2();
                }
                else if (type == "string4")
                {
                    return ReadString4();
                }
                else if (type == "binary")
                {
                    return ReadVarLenBuffer();
                }
                else if (type == "constr" || type == "slgr")
                {
                    return ReadVarLenString();
                }
                else if (type == "struct")
                {
                    return ReadVarLenBuffer();
                }

                Log.Error("PacketReader.ReadProperty(value):未知数据类型:" + type);
            }
            return null;
        }

        public string ReadVarLenString()
        {
            // The length is a variable-length value cut to 32 bits; zero yields an empty string
            // after only the length bytes are consumed.
            UInt32 strLen = ReadVarLenUint32();
            string result = string.Empty;

            if(strLen > 0)
            {
                EnsureRemaining(strLen);
                byte[] temp = new byte[strLen];

                for(int i = 0; i < strLen; ++i)
                {
                    temp[i] = _datas[this._seek++];
                }

                result = Encoding.UTF8.GetString(temp);
            }

            return result;
        }

        /// <summary>
        /// A one-byte prefix caps these strings at 255 UTF-8 bytes, counted in bytes, not
        /// characters.
        /// </summary>
        public string ReadString()
        {
            byte[] strLen = ReadBuffer();
            byte[] temp = new byte[strLen[0]];

            for (int i = 0; i < strLen[0]; ++i)
            {
                temp[i] = _datas[this._seek++];
            }

            var result = Encoding.UTF8.GetString(temp);
            return result;
        }

        public string ReadString2()
        {
            byte[] strLen = ReadBuffer2();

            // Two-byte little-endian length from 0 to 65535: 0x05, 0x01 gives 261 bytes.
            int len = strLen[0] | strLen[1] << 8;
            EnsureRemaining(len);
            byte[] temp = new byte[len];
            for (int i = 0; i < temp.Length; ++i)
            {
                temp[i] = _datas[this._seek++];
            }

            var result = Encoding.UTF8.GetString(temp);
            return result;
        }

        public string ReadString4()
        {
            byte[] strLen = ReadBuffer4();

            // Read as unsigned, so a prefix with its top bit set becomes a huge length that
            // EnsureRemaining rejects instead of a negative one.
            uint len = (uint)(strLen[0] | strLen[1] << 8 | strLen[2] << 16 | strLen[3] << 24);
            EnsureRemaining(len);
            byte[] temp = new byte[len];
            for (int i = 0; i < temp.Length; ++i)
            {
                temp[i] = _datas[this._seek++];
            }

            var result = Encoding.UTF8.GetString(temp);
            return result;
        }

        public UInt32 ReadVarLenUint32()
        {
            UInt64 result = ReadVarLenUint64();
            return (UInt32)result;
        }

        /// <summary>
        /// The top two bits of the first byte choose the width: 00 means the byte itself is the
        /// value (0 to 63), 01 adds one byte for 14 bits, 10 adds three for 30 bits and 11 adds
        /// seven for 62 bits. The 0xC0 test must come first because 0xC0 also passes the 0x80 and
        /// 0x40 masks.
        /// </summary>
        public UInt64 ReadVarLenUint64()
        {
            byte[] lenBuf = null;

            lenBuf = ReadBuffer();
            UInt64 low = (UInt64)(lenBuf[0] & 0x3f);
            if ((lenBuf[0] & 0xc0) == 0xc0)
            {
                // The masked first byte holds the six lowest bits and the next seven bytes, least
                // significant first, the bits above them. For 0xC1 followed by seven zero bytes,
                // the result is 1.
                lenBuf = new byte[] {
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    0
                };
                return low | BitConverter.ToUInt64(lenBuf, 0) << 6;
            }
            else if ((lenBuf[0] & 0x80) == 0x80)
            {
                // The zero fourth element pads to the four bytes ToUInt32 reads; 0x81, 0x01, 0x00,
                // 0x00 gives 1 | (1 << 6), which is 65 on a little-endian host.
                lenBuf = new byte[] {
                    _datas[this._seek++],
                    _datas[this._seek++],
                    _datas[this._seek++],
                    0
                };
                return low | (UInt64)BitConverter.ToUInt32(lenBuf, 0) << 6;
            }
            else if ((lenBuf[0] & 0x40) == 0x40)
            {
                // For 0x41, 0x02 the result is 1 + (2 << 6), which is 129.
                return low | (UInt64)_datas[this._seek++] << 6;
            }
            else
            {
                return lenBuf[0];
            }
        }

        /// <summary>
        /// Keeps the low 32 bits, so a decoded value of 2^31 or more comes back negative.
        /// </summary>
        public int ReadVarLenInt32()
        {
            return (int)ReadVarLenInt64();
        }

        /// <summary>
        /// Each width of ReadVarLenUint64 stays under 62 bits, so this cast never gives a negative
        /// number.
        /// </summary>
        public long ReadVarLenInt64()
        {
            var result = ReadVarLenUint64();
            return (long)result;
        }

        public byte[] ReadVarLenBuffer()
        {
            var bufferLen = ReadVarLenUint32();

            if (bufferLen > 0)
            {
                EnsureRemaining(bufferLen);
                byte[] temp = new byte[bufferLen];

                for (int i = 0; i < bufferLen; ++i)
                {
                    temp[i] = _datas[this._seek++];
                }

                return temp;
            }
            else
            {
                return new byte[0] {};
            }
        }

        /// <summary>
        /// Compares as long so a uint length near 4294967295 cannot overflow, and the check runs
        /// before any allocation; with 10 bytes and the cursor at 8, a length of 3 throws while 2
        /// passes.
        /// </summary>
        private void EnsureRemaining(long length)
        {
            if (length > (long)_datas.Length - this._seek)
            {
                throw new IndexOutOfRangeException();
            }
        }

        public Dbase ReadDbase()
        {
            return this.ReadDbase(null, null, null);
        }

        /// <summary>
        /// Fills the given Dbase, or a new one when result is null, and returns it. If either array
        /// is null the stream names its own fields; otherwise key[i] is a field name and value[i]
        /// its type, read in array order, so value needs at least as many entries as key.
        /// </summary>
        public Dbase ReadDbase(Dbase result = null, string[] key = null,  string[] value = null)
        {
            Dbase dbase = (result == null) ? new Dbase() : result;

            if (key == null || value == null)
            {
                // Each entry begins with a one-byte-length header such as "number:hp", split on
                // ':' into type and name; a header without a colon makes info[1] throw. Only
                // "number" and "string" read and store a value; any other type stores nothing and
                // reads no value bytes.
                uint count = this.ReadVarLenUint32();
                for (int index = 0; index < count; index++)
                {
                    string[] info = this.ReadString().Split(':');
                    switch (info[0])
                    {
                        case "number":
                            dbase[info[1]] = this.ReadInt32();
                            break;
                        case "string":
                            dbase[info[1]] = this.ReadString();
                            break;
                    }
                }
            }
            else
            {
                for (int index = 0; index < key.Length; index++)
                {
                    this._read(key[index], value[index], ref dbase);
                }
            }

            return dbase;
        }

        /// <summary>
        /// Reads one value of the named type into key. "number" and "number32" both read four
        /// bytes, "constr" and "slgr" a variable-length string, "struct" a variable-length buffer;
        /// an unmatched type leaves key unset and consumes nothing.
        /// </summary>
        void _read(string key, string type, ref Dbase result)
        {
            switch(type)
            {
                case "number":
                    result[key] = this.ReadInt32();
                    break;
                case "string":
                    result[key] = this.ReadString();
                    break;
                case "double":
                    result[key] = this.ReadDouble();
                    break;
                case "number8":
                    result[key] = this.ReadInt8();
                    break;
                case "number16":
                    result[key] = this.ReadInt16();
                    break;
                case "number32":
                    result[key] = this.ReadInt32();
                    break;
                case "number64":
                    result[key] = this.ReadInt64();
                    break;
                case "unumber8":
                    result[key] = this.ReadUint8();
                    break;
                case "unumber16":
                    result[key] = this.ReadUint16();
                    break;
                case "unumber32":
                    result[key] = this.ReadUint32();
                    break;
                case "unumber64":
                    result[key] = this.ReadUint64();
                    break;
                case "struct":
                    result[key] = this.ReadVarLenBuffer();
                    break;
                case "constr":
                    result[key] = this.ReadVarLenString();
                    break;
                case "slgr":
                    result[key] = this.ReadVarLenString();
                    break;
            }
        }
    }
}

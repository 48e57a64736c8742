/*
 * Converts game network packets to and from Dbase key-value records. Each *_DESER method returns
 * null for an empty reader; otherwise it reads fields in a fixed wire order into named keys. Each
 * *_SER method writes fields from a Dbase into a PacketWriter and returns its bytes. Fields carry
 * no tags, so a reader must consume exactly the sequence its writer produced, because one missed
 * or extra read shifts every later value. Single and list appear or disappear messages share
 * per-entry readers, and movement commands share WritePathList and ReadPathList for their paths.
 */
using Mars.Common;
using Mars.Core;
using System;
using System.Collections.Generic;

// 协议序列化和反序列化工具类
public class MsgDesUtils
{
    /// <summary>
    /// Reads one appearance record: a common header of guid, a one-byte type, a position and an
    /// optional target position, then a body whose fields depend on the type. The reader is left
    /// just past this record, which lets MSG_APPEAR_LIST_DESER read records back to back.
    /// </summary>
    public static Dbase ReadMsgAppearData(PacketReader reader)
    {
        Dbase args = new Dbase();

        args.Set("guid", reader.ReadString());

        // The type byte is stored as a key and also selects the body branch below.
        int type = reader.ReadInt8();
        args.Set("type", type);

        args.Set("x", reader.ReadVarLenInt32());
        args.Set("y", reader.ReadVarLenInt32());

        // tx and ty are set only when this flag is true, so consumers must treat them as optional
        // keys.
        bool hasTarget = reader.ReadBool();
        if (hasTarget)
        {
            args.Set("tx", reader.ReadVarLenInt32());
            args.Set("ty", reader.ReadVarLenInt32());
        }

        // A type with no case here, such as 12, and the empty cases 10 and 11 read no body fields,
        // so the record holds only guid, type, x, y and any tx and ty.
        switch (type)
        {
            case 1:
                {
                    // APPEAR_TYPE_PLAYER
                    args.Set("name", reader.ReadString());
                    args.Set("gender", reader.ReadInt8());
                    // Level and title are 16-bit here, while the monster and NPC titles are 8-bit;
                    // each width must match the wire exactly.
                    args.Set("level", reader.ReadInt16());
                    args.Set("title", reader.ReadInt16());
                    args.Set("title_name", reader.ReadString());
                    // The five pet fields follow only when this flag is true; when it is false,
                    // the next bytes belong to whatever follows this record.
                    var followPet = reader.ReadBool();
                    args.Set("followPet", followPet);
                    if (followPet)
                    {
                        args.Set("petName", reader.ReadString());
                        args.Set("petIcon", reader.ReadString());
                        args.Set("petLevel", reader.ReadInt32());
                        args.Set("petQuality", reader.ReadInt32());
                        args.Set("petGrade", reader.ReadInt32());
                    }
                }
                break;
            case 2:
                {
                    // APPEAR_TYPE_MONSTER
                    args.Set("name", reader.ReadString());
                    args.Set("owner", reader.ReadString());
                    args.Set("title", reader.ReadInt8());
                    args.Set("icon", reader.ReadString());
                }
                break;
            case 3:
                {
                    // APPEAR_TYPE_DOOR
                    args.Set("name", reader.ReadString());
                    args.Set("owner", reader.ReadString());
                    args.Set("floor", reader.ReadInt16());
                    args.Set("no", reader.ReadInt8());
                }
                break;
            case 4:
                {
                    // APPEAR_TYPE_NPC
                    args.Set("name", reader.ReadString());
                    args.Set("title", reader.ReadInt8());
                    args.Set("level", reader.ReadInt16());
                    args.Set("char", reader.ReadInt8());
                }
                break;
            case 5:
                {
                    // APPEAR_TYPE_TREASURE
                    args.Set("name", reader.ReadString());
                    args.Set("owner", reader.ReadString());
                    args.Set("classId", reader.ReadInt32()); // 宝藏的class
                }
                break;
            case 6:
                {
                    // APPEAR_TYPE_PUZZLE
                    args.Set("classId", reader.ReadInt32()); // 谜题的class
                    args.Set("name", reader.ReadString());
                }
                break;
            case 7:
                {
                    // APPEAR_TYPE_DESIRE
                    string protect = reader.ReadString();
                    args.Set("protect", protect);
                    // Level and the snatch fields are read only when protect is non-null, so a
                    // null protect gives a record with protect and no further body keys.
                    if (protect != null)
                    {
                        args.Set("level", reader.ReadVarLenInt32());
                        args.Set("start_time", reader.ReadVarLenInt64());

                        args.Set("snatch_value", reader.ReadVarLenInt64());
                        args.Set("last_snatch_time", reader.ReadVarLenInt64());
                        args.Set("snatch_times", reader.ReadVarLenInt32());
                    }
                    break;
                }
            case 8:
                {
                    // APPEAR_TYPE_MEDICAMENT
                    args.Set("level", reader.ReadVarLenInt32());
                    args.Set("appear_time", reader.ReadVarLenInt64());

                    args.Set("state", reader.ReadVarLenInt32());
                    args.Set("name", reader.ReadString());
                }
                break;
            case 9:
                {
                    // APPEAR_TYPE_PRISONER
                    args.Set("level", reader.ReadVarLenInt32());
                    args.Set("appearTime", reader.ReadVarLenInt64());
                }
                break;
            case 10:
                {
                    // APPEAR_TYPE_CAPABILITY
                }
                break;
            case 11:
                {
                    // APPEAR_TYPE_MAZE 迷宫
                }
                break;
            case 13:
                {
                    // APPEAR_TYPE_GIANT
                    args.Set("name", reader.ReadString());
                    args.Set("gender", reader.ReadInt8());
                    args.Set("level", reader.ReadInt16());
                    args.Set("title", reader.ReadInt16());
                    args.Set("title_name", reader.ReadString());
                    // The leading fields match the player body, but a shadow string takes the
                    // place of the pet flag and pet data.
                    args.Set("shadow", reader.ReadString());
                }
                break;

        }
        return args;
    }

    /// <summary>
    /// An empty packet yields null rather than a record of default values.
    /// </summary>
    public static Dbase MSG_APPEAR_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        return ReadMsgAppearData(reader);
    }

    public static Dbase MSG_APPEAR_LIST_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        // The count is one unsigned byte, so a list holds at most 255 records; a count of 0 yields
        // an empty array under "list", not null.
        int count = reader.ReadUint8();
        Dbase[] arr = new Dbase[count];
        for (int i = 0; i < count; i++)
        {
            arr[i] = ReadMsgAppearData(reader);
        }

        // Records are packed under the single key "list" in packet order.
        return new Dbase("list", arr);
    }

    /// <summary>
    /// A disappearance carries only the guid of the object that left.
    /// </summary>
    public static Dbase ReadDisappearData(PacketReader reader)
    {
        Dbase data = new Dbase();

        string guid = reader.ReadString();
        data.Set("guid", guid);

        return data;
    }

    public static Dbase MSG_DISAPPEAR_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        return ReadDisappearData(reader);
    }

    public static Dbase MSG_DISAPPEAR_LIST_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        int count = reader.ReadUint8();
        // Unlike the appear list, a zero count returns null here, so callers get null both for an
        // empty packet and for an empty list.
        if (count == 0)
        {
            return null;
        }

        Dbase[] arr = new Dbase[count];
        for (int i = 0; i < count; i++)
        {
            arr[i] = ReadDisappearData(reader);
        }

        return new Dbase("list", arr);
    }

    /// <summary>
    /// Uses the same layout as the start, end and relocate messages below: guid, then x and y.
    /// </summary>
    public static Dbase MSG_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString());
        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        return data;
    }

    public static Dbase MSG_REFRESH_CHANGESET_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString());

        // The change set is a nested Dbase read in one call and stored whole under "data"; its
        // keys are not merged into the outer record.
        var changeset = reader.ReadDbase();
        data.Set("data", changeset);
        return data;
    }

    public static Dbase MSG_ENTER_ROOM_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        // Room messages identify the room by a classId plus a string index; entering also carries
        // the position and a nested extraData record.
        data.Set("classId", reader.ReadVarLenInt32());
        data.Set("index", reader.ReadString());
        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());
        data.Set("extraData", reader.ReadDbase());

        return data;
    }

    public static Dbase MSG_LEAVE_ROOM_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("classId", reader.ReadVarLenInt32());
        data.Set("index", reader.ReadString());

        return data;
    }

    // 开始移动
    public static Dbase MSG_START_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString());

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        return data;
    }

    // 结束移动
    public static Dbase MSG_END_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString());

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        return data;
    }

    // 被动移动
    public static Dbase MSG_RELOCATE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString());

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        return data;
    }

    // path是List Int32
    public static void WritePathList(PacketWriter writer, List<int> list)
    {
        // The count is written with WriteInt8, which ReadPathList matches with ReadInt8, and each
        // step follows as a variable-length int in list order.
        writer.WriteInt8(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            writer.WriteVarLenInt32(list[i]);
        }
    }

    // 角色移动
    public static byte[] CMD_MOVE_SER(PacketWriter writer, Dbase args)
    {
        // The layout is path then timestamp t, mirrored by CMD_MOVE_DESER; a missing t is written
        // as 0.
        List<int> arr = args.QueryIntList("p");
        WritePathList(writer, arr);

        writer.WriteVarLenInt64(args.QueryLong("t", 0));

        return writer.ToArray();
    }

    /// <summary>
    /// A length outside 0 to 100 returns null; the entries of a longer path are still read past.
    /// </summary>
    public static List<int> ReadPathList(PacketReader reader)
    {
        int n = reader.ReadInt8();
        // Skipping the entries of an over-long path keeps the reader aligned for the fields after
        // it. For example, n = 120 consumes 120 varints, so the caller's next read of t still gets
        // the timestamp. A negative n makes the loop run zero times.
        if (n < 0 || n > 100)
        {
            for (int i = 0; i < n; i++)
            {
                reader.ReadVarLenInt32();
            }
            return null;
        }

        // Capacity is known in advance and lies between 0 and 100.
        var list = new List<int>(n);
        for (int i = 0; i < n; i++)
        {
            list.Add(reader.ReadVarLenInt32());
        }

        return list;
    }

    public static Dbase CMD_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        // p is null when ReadPathList rejects the length, and t is read in either case.
        data.Set("p", ReadPathList(reader));
        data.Set("t", reader.ReadVarLenInt64());

        return data;
    }

    // 开始移动
    public static byte[] CMD_START_MOVE_SER(PacketWriter writer, Dbase args)
    {
        // Only the writer is checked; start move sends just the target x and y, writing 0 for a
        // missing key.
        if (writer == null)
        {
            return null;
        }

        writer.WriteVarLenInt32(args.QueryInt("x", 0));
        writer.WriteVarLenInt32(args.QueryInt("y", 0));

        return writer.ToArray();
    }

    // 开始移动
    public static Dbase CMD_START_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        return data;
    }

    // 结束移动
    public static byte[] CMD_END_MOVE_SER(PacketWriter writer, Dbase args)
    {
        if (writer == null)
        {
            return null;
        }

        writer.WriteVarLenInt32(args.QueryInt("x", 0));
        writer.WriteVarLenInt32(args.QueryInt("y", 0));

        // A bool written before the path tells the reader whether p and t follow; with no p, only
        // x, y and false are written, and no t.
        var arr = args.QueryIntList("p");
        if (arr == null)
        {
            writer.WriteBool(false);
            return writer.ToArray();
        }

        writer.WriteBool(true);
        WritePathList(writer, arr);
        writer.WriteVarLenInt64(args.QueryLong("t", 0));

        return writer.ToArray();
    }

    // 结束移动
    public static Dbase CMD_END_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        Boolean has_path = reader.ReadBool();
        // When the flag is false the record has only x and y; p and t are absent rather than
        // defaulted.
        if (!has_path)
        {
            return data;
        }
        data.Set("p", ReadPathList(reader));
        data.Set("t", reader.ReadVarLenInt64());

        return data;
    }

    // 改变路线
    public static byte[] CMD_CHANGE_MOVE_SER(PacketWriter writer, Dbase args)
    {
        if (writer == null)
        {
            return null;
        }

        // Change move uses the end-move layout exactly: x, y, a has-path flag, then the path and t
        // only when the flag is true.
        writer.WriteVarLenInt32(args.QueryInt("x", 0));
        writer.WriteVarLenInt32(args.QueryInt("y", 0));

        var arr = args.QueryIntList("p");
        if (arr == null)
        {
            writer.WriteBool(false);
            return writer.ToArray();
        }

        writer.WriteBool(true);
        WritePathList(writer, arr);
        writer.WriteVarLenInt64(args.QueryLong("t", 0));

        return writer.ToArray();
    }

    // 改变路线
    public static Dbase CMD_CHANGE_MOVE_DESER(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("x", reader.ReadVarLenInt32());
        data.Set("y", reader.ReadVarLenInt32());

        Boolean has_path = reader.ReadBool();
        if (!has_path)
        {
            return data;
        }
        data.Set("p", ReadPathList(reader));
        data.Set("t", reader.ReadVarLenInt64());

        return data;
    }

    // 发布聊天
    public static Dbase MSG_ROOM_TALK(PacketReader reader)
    {
        if (reader.Length == 0)
        {
            return null;
        }

        Dbase data = new Dbase();

        data.Set("guid", reader.ReadString()); //发布这个消息玩家的guid
        // The content is read with ReadString2, a different call from the ReadString used for the
        // guid, so the sender must encode each field with the matching writer call.
        data.Set("content", reader.ReadString2()); // 发布的内容

        return data;
    }

}

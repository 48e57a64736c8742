using System;
using System.Collections.Generic;
using Mars.Core;

namespace NetLib
{
    /// <summary>
    /// Sends requests on its connection. A request id with a serializer is written by it; any other
    /// body in ReadDbase()'s self-describing form. Deserializers are handed to the connection.
    /// </summary>
    public class RpcClient
    {
        public RpcConnection Connection { get; protected set; }
        public Dictionary<ushort, Func<PacketWriter, Dbase, byte[]>> Serializers = new Dictionary<ushort, Func<PacketWriter, Dbase, byte[]>>();
        public Dictionary<ushort, Func<PacketReader, Dbase>> Deserializers = new Dictionary<ushort, Func<PacketReader, Dbase>>();

        /// <summary>
        /// Without a connection nothing is sent; the request then ends by its timeout.
        /// </summary>
        public void SendMessage(int cookie, ushort reqID, Dbase args)
        {
            if (Connection == null)
                return;
            PacketWriter writer = new PacketWriter();
            Func<PacketWriter, Dbase, byte[]> serializer;
            byte[] body;
            if (Serializers.TryGetValue(reqID, out serializer))
            {
                body = serializer(writer, args);
            }
            else
            {
                writer.WriteDbase(args);
                body = writer.ToArray();
            }
            Connection.Send(cookie, reqID, body);
        }
    }
}

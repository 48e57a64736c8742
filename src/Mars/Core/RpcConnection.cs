using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Mars.Core.Network;

namespace Mars.Core
{
    /// <summary>
    /// One TCP connection to the game server. A socket thread reads the frames and hands them to
    /// Network.Scheduler.I, so the events below fire on the thread that runs the scheduler.
    /// </summary>
    public class RpcConnection
    {
        // Framing, both ways: a uint32 little-endian length of the rest of the frame, an int32
        // cookie (0 for a message that is not a reply), a uint16 message id, then the body.
        private const int HeaderSize = 6;

        public static event Action<RpcConnection, bool, object> OnConnectionLost;
        public static event Action<RpcConnection, int, ushort, Dbase> OnMsgArrived;
        public static event Action<RpcConnection, int, Dbase> OnResponseArrived;

        private TcpClient _tcp;
        private Stream _stream;
        private Dictionary<ushort, Func<PacketReader, Dbase>> _deserializers;
        private bool _connected = true;
        private int _lost = 0;

        public bool IsConnected
        {
            get { return _connected; }
        }

        /// <summary>
        /// A body whose message id has a deserializer is read by it; any other by ReadDbase().
        /// </summary>
        public RpcConnection(TcpClient tcp, Dictionary<ushort, Func<PacketReader, Dbase>> deserializers)
        {
            _tcp = tcp;
            _stream = tcp.GetStream();
            _deserializers = deserializers;
            ThreadUtil.NewBg("RpcConnection", ReceiveLoop).Start();
        }

        public void Send(int cookie, ushort msgID, byte[] body)
        {
            if (!_connected)
                return;
            PacketWriter writer = new PacketWriter();
            writer.WriteUint32((uint)(HeaderSize + body.Length));
            writer.WriteInt32(cookie);
            writer.WriteUint16(msgID);
            writer.WriteBuffer(body);
            byte[] frame = writer.ToArray();
            try
            {
                lock (_stream)
                    _stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                Lost(true, e.Message);
            }
        }

        /// <summary>
        /// Closing from this side reports the loss as not passive.
        /// </summary>
        public void Close()
        {
            Lost(false, "closed");
        }

        private void ReceiveLoop()
        {
            byte[] head = new byte[4];
            try
            {
                while (ReadFull(head))
                {
                    byte[] frame = new byte[BitConverter.ToUInt32(head, 0)];
                    if (frame.Length < HeaderSize || !ReadFull(frame))
                        break;
                    Scheduler.I.Post(() => Dispatch(frame));
                }
                Lost(true, "closed by server");
            }
            catch (Exception e)
            {
                Lost(true, e.Message);
            }
        }

        private bool ReadFull(byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
            {
                n = _stream.Read(buffer, got, buffer.Length - got);
                if (n == 0)
                    return false;
            }
            return true;
        }

        private void Dispatch(byte[] frame)
        {
            PacketReader head = new PacketReader(frame);
            int cookie = head.ReadInt32();
            ushort msgID = head.ReadUint16();
            PacketReader body = new PacketReader(frame, HeaderSize, frame.Length - HeaderSize);
            Func<PacketReader, Dbase> deserializer;
            Dbase args = _deserializers != null && _deserializers.TryGetValue(msgID, out deserializer)
                ? deserializer(body) : body.ReadDbase();
            if (cookie != 0)
            {
                if (OnResponseArrived != null)
                    OnResponseArrived(this, cookie, args);
            }
            else if (OnMsgArrived != null)
            {
                OnMsgArrived(this, cookie, msgID, args);
            }
        }

        /// <summary>
        /// Runs once, from whichever side notices first; the event is raised through the scheduler
        /// after every frame read before it.
        /// </summary>
        private void Lost(bool passive, object desc)
        {
            if (Interlocked.Exchange(ref _lost, 1) != 0)
                return;
            _tcp.Close();
            Scheduler.I.Post(() =>
            {
                _connected = false;
                if (OnConnectionLost != null)
                    OnConnectionLost(this, passive, desc);
            });
        }
    }
}

using System;
using System.Net.Sockets;
using Mars.Core;
using NetLib;

namespace FootBall.Connect
{
    /// <summary>
    /// The client of one game server, at the host and port it is given.
    /// </summary>
    public class NetClient : RpcClient
    {
        public string Host;
        public int Port;

        public NetClient(string host, int port)
        {
            Host = host;
            Port = port;
        }

        /// <summary>
        /// Connects on a worker thread and calls back through Network.Scheduler.I with
        /// (true, connection, null, state) or (false, null, error, state).
        /// </summary>
        public void ConnectAsyn(Action<bool, RpcConnection, string, object> cb, object state)
        {
            TcpClient tcp = new TcpClient();
            tcp.NoDelay = true;
            tcp.ConnectAsync(Host, Port).ContinueWith(t =>
            {
                Mars.Core.Network.Scheduler.I.Post(() =>
                {
                    if (t.IsFaulted)
                    {
                        tcp.Close();
                        cb(false, null, t.Exception.GetBaseException().Message, state);
                        return;
                    }
                    Connection = new RpcConnection(tcp, Deserializers);
                    cb(true, Connection, null, state);
                });
            });
        }
    }
}

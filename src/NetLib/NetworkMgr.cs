/*
 * Pairs outgoing RPC requests with their replies through a per-request cookie, using the shared
 * instance I. Init must run first: it creates the pending-request table, subscribes to
 * RpcConnection's static events and hooks OnUpdate into GameRootBehaviour's update event. SendAsyn
 * records each request with a deadline before sending it. A reply or a timeout removes the record
 * and runs its callback, so a callback runs at most once. Unsolicited incoming messages go to
 * OnMsgArrival.
 */
using UnityEngine;
using System.Collections.Generic;
using Mars.Core;
using Mars.Common;
using NetLib;
using FootBall.Connect;
using System;

namespace NetLib
{
    /// <summary>
    /// 简易的RPC封装,本质它依赖更底层的通讯机制发送数据包
    /// </summary>
    public class NetworkMgr
    {
        /// <summary>
        /// The constructor does no setup, so the instance cannot be used until Init is called.
        /// </summary>
        public static NetworkMgr I = new NetworkMgr();
        public class RpcRequestInfo
        {
            public int Cookie;
            public ushort RequestId;
            /// <summary>
            /// The deadline is in TickMgr.NowInSecs seconds; a request sent at 100 with the default
            /// timeout of 10 gets 110, is still pending at tick 110 and expires at 111.
            /// </summary>
            public int Deadline { get; set; }
            public Dbase RequestArgs;
            public System.Action<Dbase> Callback;
        }
        public System.Action<RpcConnection, bool, object> OnConnectionLost;
        public System.Action<RpcConnection, ushort, Dbase> OnMsgArrival;

        private static int reqCookieSeed = 0;
        /// <summary>
        /// The table is keyed by cookie and is null until Init runs.
        /// </summary>
        Dictionary<int, RpcRequestInfo> requestDic;

        public NetworkMgr()
        {
        }

        public void Init()
        {
            this.requestDic = new Dictionary<int, RpcRequestInfo>();
            RpcConnection.OnConnectionLost += this._OnConnectionLost;
            RpcConnection.OnMsgArrived += this._OnRpcRequest;
            RpcConnection.OnResponseArrived += this._OnRpcResponse;

            GameRootBehaviour.I.OnUpdateEvents += OnUpdate;
        }

        public void Dispose()
        {
            // Entries left in requestDic stay there, and with OnUpdate unsubscribed they no longer
            // time out.
            GameRootBehaviour.I.OnUpdateEvents -= OnUpdate;
            RpcConnection.OnConnectionLost -= this._OnConnectionLost;
            RpcConnection.OnMsgArrived -= this._OnRpcRequest;
            RpcConnection.OnResponseArrived -= this._OnRpcResponse;
        }

        public void OnUpdate()
        {
            if (requestDic.Count > 0)
            {
                this.RemoveTimeoutRequest();
            }
        }

        private void RemoveTimeoutRequest()
        {
            int tick = TickMgr.NowInSecs;
            LinkedList<int> timedOutCookies = null;
            // Expired cookies are collected first because RequestTimeout removes entries, and
            // changing a Dictionary during foreach throws.
            foreach (KeyValuePair<int, RpcRequestInfo> kvp in requestDic)
            {
                RpcRequestInfo info = kvp.Value;
                if (info.Deadline < tick)
                {
                    if (timedOutCookies == null)
                        timedOutCookies = new LinkedList<int>();
                    timedOutCookies.AddLast(kvp.Key);
                }
            }

            if (null != timedOutCookies)
            {
                foreach (int cookie in timedOutCookies)
                {
                    RequestTimeout(cookie);
                }
            }
        }

        /// <summary>
        /// The user callback travels as the state object; _OnClientConnected casts it back.
        /// </summary>
        public NetClient Connnect(NetClient client, System.Action<bool, RpcConnection, string> callback)
        {
            client.ConnectAsyn(_OnClientConnected, callback);
            return client;
        }

        void _OnClientConnected(bool succ, RpcConnection conn, string errCode, object state)
        {
            System.Action<bool, RpcConnection, string> cb = (System.Action<bool, RpcConnection, string>)state;
            if (null != cb)
            {
                if (succ)
                {
                    cb(true, conn, null);
                }
                else
                {
                    // On failure the connection argument is replaced with null and only the error
                    // code is passed on.
                    cb(false, null, errCode);
                }
            }
        }

        void _OnConnectionLost(RpcConnection conn, bool passive, object desc)
        {
            if (null != OnConnectionLost)
                OnConnectionLost(conn, passive, desc);
        }

        void _OnRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
        {
            OnRpcRequest(conn, cookie, msgID, args);
        }

        void _OnRpcResponse(RpcConnection conn, int cookie, Dbase response)
        {
            OnRpcReply(conn, cookie, response);
        }

        public static int BuildCookie()
        {
            // The increment wraps past int.MaxValue to int.MinValue, and the check resets it to 1,
            // so cookies stay positive and 0, which OnRpcReply ignores, is never issued.
            ++reqCookieSeed;
            if (reqCookieSeed < 1)
                reqCookieSeed = 1;
            return reqCookieSeed;
        }

        public void SendAsyn(RpcClient client, ushort reqID, Dbase args, System.Action<Dbase> callback, int timeout = 10)
        {
            // 发送请求并保存状态等待响应
            RpcRequestInfo info = new RpcRequestInfo();
            info.RequestId = reqID;
            info.Callback = callback;
            info.RequestArgs = args;
            info.Cookie = BuildCookie();
            info.Deadline = timeout + Mars.Core.TickMgr.NowInSecs;

            // The request is registered even when client is null, so the caller still gets a
            // TIMEOUT response once the deadline passes.
            requestDic.Add(info.Cookie, info);

            if (null != client)
            {
                client.SendMessage(info.Cookie, reqID, args);
            }
        }

        protected void RequestTimeout(int cookie)
        {
            RpcRequestInfo info;
            if (!requestDic.TryGetValue(cookie, out info))
                return;
            requestDic.Remove(cookie);

            // This builds a response with the same shape as a server reply, so the callback
            // handles timeouts through the same path.
            Dbase response = new Dbase();
            response["errType"] = ErrType.TIMEOUT;
            response["errDesc"] = Localize.GetString("请求超时");

            info.Callback(response);
        }

        private void OnRpcReply(RpcConnection conn, int cookie, Dbase response)
        {
            if (cookie == 0)
                return;

            // A reply on a disconnected connection leaves its entry in place, so it will later
            // time out.
            if (!conn.IsConnected)
                return;
            RpcRequestInfo info;
            if (!requestDic.TryGetValue(cookie, out info))
                return;
            requestDic.Remove(cookie);
            info.Callback(response);
        }

        private void OnRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
        {
            // The cookie is not used here; only the connection, the message ID and the arguments
            // reach OnMsgArrival.
            if (conn.IsConnected)
                this.ProcessRpcRequest(conn, cookie, msgID, args);
        }

        protected void ProcessRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
        {
           if (null != OnMsgArrival)
            {
                OnMsgArrival(conn, msgID, args);
            }
        }
    }
}

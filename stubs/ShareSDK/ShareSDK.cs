// Stands in for ShareSDK (cn.sharesdk.unity3d): keeps each request and its platform; a request is answered, through the
// handler field of its kind, only when the host or a test calls Respond.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0,
        SinaWeibo = 1,
        QZone = 6,
        Facebook = 10,
        Twitter = 11,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24,
    }

    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public partial class WeChat
    {
    }

    public partial class DevInfoSet
    {
    }

    public partial class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public DevInfoSet devInfo;
        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        int lastReqID;
        readonly Dictionary<int, KeyValuePair<PlatformType, bool>> requests = new Dictionary<int, KeyValuePair<PlatformType, bool>>();
        readonly Dictionary<PlatformType, Hashtable> authInfos = new Dictionary<PlatformType, Hashtable>();

        public void Init(DevInfoSet config)
        {
            devInfo = config;
        }

        public int Authorize(PlatformType platform)
        {
            requests[++lastReqID] = new KeyValuePair<PlatformType, bool>(platform, true);
            return lastReqID;
        }

        public int GetUserInfo(PlatformType platform)
        {
            requests[++lastReqID] = new KeyValuePair<PlatformType, bool>(platform, false);
            return lastReqID;
        }

        public void CancelAuthorize(PlatformType platform)
        {
            authInfos.Remove(platform);
        }

        /// <summary>The data of the platform's last successful authorisation, empty when there is none.</summary>
        public Hashtable GetAuthInfo(PlatformType platform)
        {
            Hashtable info;
            return authInfos.TryGetValue(platform, out info) ? info : new Hashtable();
        }

        /// <summary>No platform client app is installed on this machine.</summary>
        public bool IsClientValid(PlatformType platform)
        {
            return false;
        }

        /// <summary>Answers a pending request: an Authorize through authHandler, a GetUserInfo through showUserHandler.</summary>
        public void Respond(int reqID, ResponseState state, Hashtable data)
        {
            var request = requests[reqID];
            requests.Remove(reqID);
            if (request.Value && state == ResponseState.Success)
            {
                authInfos[request.Key] = data;
            }
            var handler = request.Value ? authHandler : showUserHandler;
            if (handler != null)
            {
                handler(reqID, state, request.Key, data);
            }
        }
    }
}

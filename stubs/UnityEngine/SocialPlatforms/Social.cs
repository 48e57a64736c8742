// Stands in for Unity's Social API (Social, ISocialPlatform, ILocalUser, the Local platform): there is no sign-in
// service here; an Authenticate waits until the host or a test answers it.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static partial class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public partial class Local : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();
    }

    public partial class LocalUser : ILocalUser
    {
        Action<bool, string> pending;

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> callback)
        {
            pending += callback;
        }

        /// <summary>Answers the waiting Authenticate calls, each once.</summary>
        public void Answer(bool signedIn, string message)
        {
            authenticated = signedIn;
            var callback = pending;
            pending = null;
            if (callback != null)
            {
                callback(signedIn, message);
            }
        }
    }
}

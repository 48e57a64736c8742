// Stands in for Unity's Social API (Social, ISocialPlatform, ILocalUser, the Local platform): there is no sign-in
// service here; Authenticate is answered on the next frame, not signed in unless a test sets SignsIn.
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
        /// <summary>The answer the next frame gives; not signed in unless a test sets it.</summary>
        public bool SignsIn;

        Action<bool, string> pending;
        Answerer answerer;

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> callback)
        {
            pending += callback;
            if (answerer == null)
            {
                answerer = new GameObject("[Social]").AddComponent<Answerer>();
                answerer.user = this;
            }
        }

        class Answerer : MonoBehaviour
        {
            internal LocalUser user;

            void Update()
            {
                Destroy(gameObject);
                user.answerer = null;
                user.authenticated = user.SignsIn;
                var callback = user.pending;
                user.pending = null;
                callback(user.SignsIn, user.SignsIn ? null : "no sign-in service");
            }
        }
    }
}

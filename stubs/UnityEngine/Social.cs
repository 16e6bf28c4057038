// Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser: there is no game
// service here, so signing in always answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static partial class Social
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social.localUser.Authenticate: no game service, answering false");
                callback(false);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }
}

// Stand-in for the engine's Social API and UnityEngine.SocialPlatforms. The default platform has
// no signed-in user: Authenticate reports failure. A plug-in may install another platform as Active.
using System;
using UnityEngine.SocialPlatforms;
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
    }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
    class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        public bool authenticated => false;
        public string userName => "";
        public string id => "0";
    }
}
namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser => Active.localUser;
    }
}

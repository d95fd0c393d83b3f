// Builds each scene the game loads, in code, from the game's real classes.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            HostLoop.RegisterScene(0, "splash", () => new GameObject("SplashScreen").AddComponent<SplashScreen>());
            ScenesMenu.Register();
            ScenesPlay.Register();
        }
    }
}

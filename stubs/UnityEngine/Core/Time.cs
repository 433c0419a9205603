// Stand-in for the Unity engine: Time, read from the player loop's clock (PlayerLoop.cs).
// deltaTime is PlayerLoop.FrameTime scaled by timeScale; realtimeSinceStartup advances by
// PlayerLoop.FrameTime per frame whatever the timeScale (the loop's clock, not the wall clock, so runs repeat).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return PlayerLoop.deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return PlayerLoop.unscaledDeltaTime; }
        }

        public static float time
        {
            get { return PlayerLoop.time; }
        }

        public static float realtimeSinceStartup
        {
            get { return PlayerLoop.unscaledTime; }
        }

        public static int frameCount
        {
            get { return PlayerLoop.frameCount; }
        }

        public static float timeScale
        {
            get { return PlayerLoop.timeScale; }
            set { PlayerLoop.timeScale = value < 0f ? 0f : value; }
        }
    }
}

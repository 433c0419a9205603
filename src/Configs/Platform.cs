/*
 * Three target platforms; Android is 0, so an unset Platform reads as Android.
 */
namespace Configs
{ 
    public enum Platform
    {
        Android,
        Ios,
        Gameroom
    }
}

/*
 * Lists the four modes the application runs in: release, development, replay, level editor.
 */
namespace App
{
    public enum ApplicationMode
    {
        Release,
        Development,
        Replay,
        LevelEditor
    }
}

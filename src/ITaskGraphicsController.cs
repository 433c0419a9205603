/// <summary>
/// Maps a level target to the name of its sprite.
/// </summary>
public interface ITaskGraphicsController
{
	string GetSpriteName(LevelTarget levelTarget);
}

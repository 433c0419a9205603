/// <summary>
/// Four scenes valued 0 to 3; Preloader is the default 0.
/// </summary>
public enum SceneId
{
	Preloader,
	Menu,
	Map,
	Game
}

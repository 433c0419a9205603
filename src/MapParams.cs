/// <summary>
/// Scene parameters for entering the map, holding the entry mode and the scene the map was entered
/// from.
/// </summary>
public class MapParams : BaseSceneParams
{
    public MapEntryMode Mode;
    public SceneId PreviousScene;
    
    public MapParams(MapEntryMode mode, SceneId previousScene)
    {
        Mode = mode;
        PreviousScene = previousScene;
    }
}

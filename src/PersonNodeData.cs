/// <summary>
/// Plain data for one person node; MakeDummy only sets the placeholder sprite name.
/// </summary>
public class PersonNodeData
{
    public string Name;
    public string PictureUrl;
    public string SpriteName;
    public string Id;

    public virtual void MakeDummy(int index, bool player)
    {
        SpriteName = "Frame_back";
    }
}

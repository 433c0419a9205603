/*
 * Extends the base person node by writing the data's name into its text mesh, and leaves the text
 * untouched when the name is null or empty.
 */
using UnityEngine;

public class ButtonTextPersonNode : ButtonPersonNode
{
    [SerializeField]
    private TextMeshController _nameTextMesh;

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);
        if (!string.IsNullOrEmpty(data.Name))
        {
            _nameTextMesh.Text = data.Name;
            _nameTextMesh.Commit();
        }
    }
}

/*
 * Leaderboard row that adds a score label to the base person node. After base setup it records the
 * person id and, for MiniTopPersonData, writes and commits the score. Any other data type logs an
 * error instead.
 */
using ServerDataModel;
using UnityEngine;

public class MiniTopItem : BaseMiniTopItem
{
    [SerializeField]
    protected TextMeshController _scoreTextMesh;

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);

        var mtpdata = data as MiniTopPersonData;

        _personId = data.Id;

        if (mtpdata != null)
        {
            _scoreTextMesh.Text = mtpdata.Score.ToString();
			_scoreTextMesh.Commit();
        }
        else
        {
            Debug.LogError("cannot display score for: " + data.Id);
        }
    }
}

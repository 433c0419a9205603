/*
 * Podium variant of the mini top with three columns. Init builds the base three entries, sorts
 * them highest score first, draws them and starts avatar loads. The top score goes in the middle
 * column, the second on the left and the third on the right. Each loaded avatar is passed to every
 * column.
 */
using Avatar;
using ServerDataModel;
using UnityEngine;

public class MiniTopChampion : MiniTopController
{
    [SerializeField]
    private BaseMiniTopItem[] _columns;

    public override void Init(MiniTopPersonData player, MiniTopPersonData[] others = null)
    {
        Debug.Log("init-called");

        base.Init(player, others);

        System.Array.Sort(_persons);

        RefreshGraphics();

        LoadAvatars();
    }

    protected override void RefreshGraphics()
    {
        // After the sort in Init, index 0 holds the highest score.
        _columns[1].Initialize(_persons[0]); //player
        if (_persons.Length > 1)
        {
            _columns[0].Initialize(_persons[1]);
        }
        if (_persons.Length > 2)
        {
            _columns[2].Initialize(_persons[2]);
        }
    }

    protected override void OnAvatarLoaded(LoadedAvatarData data)
    {
        for (int i = 0; i < _columns.Length; i++)
        {
            _columns[i].OnAvatarLoaded(data);
        }
    }
}

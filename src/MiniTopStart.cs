/*
 * List variant of the mini top. Init builds the three entries, sorts them highest score first,
 * fills one item per entry in that order and starts avatar loads. Each loaded avatar is passed to
 * every item.
 */
using Avatar;
using ServerDataModel;
using UnityEngine;

public class MiniTopStart : MiniTopController
{
    [SerializeField]
    private MiniTopItem[] _items;

    public override void Init(MiniTopPersonData player, MiniTopPersonData[] others = null)
    {
        base.Init(player, others);

        System.Array.Sort(_persons);

        RefreshGraphics();

        LoadAvatars();
    }

    protected override void RefreshGraphics()
    {
        for (int i = 0; i < _persons.Length; i++)
        {
			// _items needs at least three elements, one per entry.
			_items[i].Initialize(_persons[i]);
        }
    }

    protected override void OnAvatarLoaded(LoadedAvatarData data)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].OnAvatarLoaded(data);
        }
    }
}

/*
 * Base for small three-entry leaderboards. Init builds _persons: slot 0 copies the player, and
 * slots 1 and 2 start as dummies that are overwritten by the first two others after sorting.
 * Subclasses then sort, draw and call LoadAvatars. Loaded avatars arrive through the
 * AvatarController event, subscribed only while the component is enabled. The PostInject method
 * sets that controller, and OnEnable and LoadAvatars need it to have run first.
 */
using Avatar;
using UnityEngine;
using Zenject;

public class MiniTopController : MonoBehaviour
{
    protected MiniTopPersonData[] _persons;
    protected AvatarController _avatarController;

    public virtual void Init(MiniTopPersonData player, MiniTopPersonData[] others = null)
    {
        // There are always three slots, however many others are passed.
        _persons = new MiniTopPersonData[3];

        _persons[0] = new MiniTopPersonData();
        _persons[0].Copy(player);

        if (others != null)
        {
            // Sorts the caller's array in place, highest score first, so the best two others fill
            // slots 1 and 2.
            System.Array.Sort(others);
        }

        for (int i = 1; i < _persons.Length; i++)
        {
            _persons[i] = new MiniTopPersonData();
            // Dummy data is set first, so a slot with no matching other keeps it. With one other,
            // slot 2 stays a dummy scoring 6300.
            _persons[i].MakeDummy(i, false);

            if (others != null)
            {
                int targetIndex = i - 1;
                if (targetIndex >= 0 && targetIndex < others.Length)
                {
                    _persons[i].Copy(others[targetIndex]);
                }
            }
        }
    }

    protected void LoadAvatars()
    {
        for (int i = 0; i < _persons.Length; i++)
        {
            // Entries without a picture URL request no avatar.
            if (string.IsNullOrEmpty(_persons[i].PictureUrl)) { continue; }
            _avatarController.LoadAvatar(_persons[i].PictureUrl, _persons[i].Id, true);
        }
    }
    
    protected virtual void RefreshGraphics()
    {
    }

    protected virtual void OnAvatarLoaded(LoadedAvatarData data)
    {
    }

    protected virtual void OnEnable()
    {
        _avatarController.OnAvatarLoaded += OnAvatarLoaded;
    }

    protected virtual void OnDisable()
    {
        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
    }

    [PostInject]
    public void Initialize(AvatarController avatarController)
    {
        _avatarController = avatarController;
    }
}

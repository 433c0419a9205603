/*
 * Leaderboard entry with a score, comparable so that arrays sort highest score first. It can be
 * filled from another entry or from friend progress, or set up as a placeholder with a fixed score
 * per slot index.
 */
using Social;
using System;
using ServerDataModel;

public class MiniTopPersonData : PersonNodeData, IComparable
{
    public int Score;

    /// <summary>
    /// Returns the other score minus this one, so higher scores sort first. With this at 6000 and
    /// the other at 3000, it returns -3000 and this entry comes first. Objects of other types
    /// compare as equal.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is MiniTopPersonData)
        {
            return (obj as MiniTopPersonData).Score - Score;
        }
        else
        {
            return 0;
        }
    }

    public override void MakeDummy(int index, bool player)
    {
        base.MakeDummy(index, player);

        switch (index)
        {
            case 0:
                Score = 3000;
                break;
            case 1:
                Score = 6000;
                break;
            case 2:
                Score = 6300;
                break;
            default:
                Score = 3000;
                break;
        }
    }

    /// <summary>
    /// Copies the display fields and the score; other fields keep their values.
    /// </summary>
    public void Copy(MiniTopPersonData input)
    {
        Name = input.Name;
        Score = input.Score;
        PictureUrl = input.PictureUrl;
        Id = input.Id;
        SpriteName = input.SpriteName;
    }

    /// <summary>
    /// SpriteName is left unchanged here.
    /// </summary>
    public void InitWithFriendProgress(FriendProgress progress)
    {
        Name = progress.profile.Name;
        Score = progress.Score;
        PictureUrl = progress.profile.PictureUrl;
        Id = progress.profile.Uid;
    }
}

/*
 * Reads the count of life posts from the "get_life" field of a posts JSON object.
 */
using System;
using JsonObject;
using UnityEngine;

[Serializable]
public class PostsData
{
    public int get_life;
    private const string GET_LIFE = "get_life";

    public PostsData()
    {
    }

    public void ReadFromJson(JSON jsonObject)
    {
        get_life = jsonObject.ToInt(GET_LIFE);
    }
}

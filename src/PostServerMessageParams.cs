/*
 * Builds the params of a post request: a ppid, a post type, a name and a list of strings. The list
 * is written as "ppids" when the message type is LivesGift and as "params" for every other type,
 * so callers fill the same list either way.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonObject;

public class PostServerMessageParams
{
    public string ppid;
    public string type;
    public string name;
    private const string PPID_KEY = "ppid";
    private const string TYPE_KEY = "type";
    private const string NAME_KEY = "name";
    public List<string> @params;
    private const string PARAMS_KEY = "params";
    private const string PPIDS_KEY = "ppids";
    private PostMessageType _messageType;

    public PostServerMessageParams(PostMessageType messageType)
        : base()
    {
        @params = new List<string>();
        _messageType = messageType;
    }

    public JSON ToJsonObject()
    {
        JSON objectes = new JSON
         {
            fields =
            {
                {PPID_KEY, ppid},
                {TYPE_KEY, type},
                {_messageType == PostMessageType.LivesGift ? PPIDS_KEY : PARAMS_KEY, @params.ToArray()},
                {NAME_KEY, name}
            }
        };
        return objectes;
    }
}

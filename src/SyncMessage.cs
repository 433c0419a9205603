/*
 * Authorized "player/sync" request whose params are a BaseLevelsContainer, written as its
 * levels_complete and opened_bags objects under PARAMS_KEY.
 */
using JsonObject;
using ServerDataModel;
using UnityEngine;

public class SyncMessage : AuthorizedMessage
{
    public BaseLevelsContainer @params;

    public SyncMessage() : base()
    {
        method = "player/sync";
        @params = new BaseLevelsContainer();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }
}

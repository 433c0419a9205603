/*
 * Authorized request for friends' best results on one level: PrepareMessage copies the season and
 * level from a BestScoreRequestData into the params, and ToJsonObject nests those params under
 * PARAMS_KEY.
 */
using JsonObject;
using UnityEngine;

public class BestScoreMessage : AuthorizedMessage
{
    public BestScoreMessageParams @params;
    public BestScoreMessage()
    {
        method = "friends/get_best_friends";
        @params = new BestScoreMessageParams();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }

    public void PrepareMessage(BestScoreRequestData data)
    {
        @params.level = data.level;
        @params.season = data.season;
    }
}

/*
 * Builds the request that starts authentication: it sets the method name, holds an
 * AuthenticationMessageParams, and nests that object's JSON under PARAMS_KEY in the JSON the base
 * class produces.
 */
using UnityEngine;
using JsonObject;

public class AuthenticationMessage : BaseServerMessage
{
    public AuthenticationMessageParams @params;

    public AuthenticationMessage()
        : base()
    {
        method = "authentication/start";
        @params = new AuthenticationMessageParams();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }
}

/*
 * Params for the send-toy request: a ppid plus the toy id and toy type, written as a three-field
 * JSON object keyed "ppid", "toy_id" and "toy_type". Fields the caller leaves unset go in as null
 * and 0.
 */
using UnityEngine;
using JsonObject;

public class SendToysServerMessageParams
{
    public string ppid;
    public int toy_id;
    public int toy_type;
    private const string PPID_KEY = "ppid";
    private const string TOY_ID_KEY = "toy_id";
    private const string TOY_TYPE_KEY = "toy_type";

    public SendToysServerMessageParams()
        : base()
    {
    }

    public JSON ToJsonObject()
    {
        JSON objectes = new JSON
         {
            fields =
            {
                {PPID_KEY, ppid},
                {TOY_ID_KEY, toy_id},
                {TOY_TYPE_KEY, toy_type}
            }
        };
        return objectes;
    }
}

/*
 * Authorized request for "newyeartree/sendMobileToy", nesting SendToysServerMessageParams under
 * PARAMS_KEY in the base JSON.
 */
using JsonObject;

public class SendToyServerMessage : AuthorizedMessage
{
    public SendToysServerMessageParams @params;
    public SendToyServerMessage() : base()
    {
        method = "newyeartree/sendMobileToy";
        @params = new SendToysServerMessageParams();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }
}

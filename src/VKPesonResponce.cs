/*
 * Builds one VKSocialProfile per element of the "response" JSON array, keeping the same order and
 * length.
 */
using JsonObject;

public class VKPesonResponce
{
	public VKSocialProfile[] response;

	public void ReadFromJson(JSON json)
	{
		var rsp = json.ToArray<JSON>("response");
		response = new VKSocialProfile[rsp.Length];
		for (var i = 0; i < response.Length; i++)
		{
			response[i] = new VKSocialProfile();
			response[i].ReadFromJson(rsp[i]);
		}
	}
}

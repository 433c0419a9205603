/*
 * Reads the integer array under the "response" key into response.
 */
using JsonObject;

public class VKIdsResponce
{
	public int[] response;

	public void ReadFormJson(JSON jsonObject)
	{
		response = jsonObject.ToArray<int>("response");
	}
}

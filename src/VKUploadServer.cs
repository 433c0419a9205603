/*
 * Data types for parsing JSON replies in a photo upload flow: the upload server address, the
 * result of an upload, and lists of photos. Root types unwrap the "response" key and hand the
 * inner object to the inner type's ReadFromJson; each reader copies named keys straight into
 * fields without validation.
 */
using UnityEngine;

public class VKUploadServer
{
	public string upload_url;
	public int aid;
	public int mid;

	public void ReadFromJson (JsonObject.JSON jsonObject)
	{
		this.upload_url = jsonObject.ToString ("upload_url"); 
		this.aid = jsonObject.ToInt ("aid"); 
		this.mid = jsonObject.ToInt ("mid");
	}
}

public class VKUploadServerRoot
{
	public VKUploadServer response;

	/// <summary>
	/// response is always created, so callers get an object with default fields (a null URL and
	/// zero ids) even when the "response" key is missing.
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		response = new VKUploadServer();
		var rsp = jsonObject.ToJSON("response");
		if (rsp != null)
			response.ReadFromJson(rsp);
	}
}

public class UploadResult
{
	public int server;
	public string photo;
	public string hash;

	/// <summary>
	/// server, photo and hash are read from the top level of the given object, not from inside
	/// "response".
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		var photoRootsponse = jsonObject.ToJSON("response");
		server  = jsonObject.ToInt("server");
		photo   = jsonObject.ToString("photo");
		hash    = jsonObject.ToString("hash");
	}
}

public class VKPhotoRoot
{
	public VKPhoto[] response;

	/// <summary>
	/// The result's length and order follow the "response" array.
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonOject)
	{
		var rsp = jsonOject.ToArray<JsonObject.JSON>("response");
		response = new VKPhoto[rsp.Length];
		for (var i = 0; i < response.Length; i++)
		{
			response[i] = new VKPhoto ();
			response[i].ReadFromJson(rsp[i]);
		}
	}
}

public class VKPhoto
{
	public int pid;
	public string id;
	public int aid;
	public int owner_id;
	public string src;
	public string src_big;
	public string src_small;
	public int width;
	public int height;
	public string text;
	public int created;

	/// <summary>
	/// id is kept as a string while pid is an int; the two are read independently of each other.
	/// </summary>
	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
		this.pid = jsonObject.ToInt("pid");
		this.id = jsonObject.ToString("id");
		this.aid = jsonObject.ToInt("aid");
		this.owner_id = jsonObject.ToInt("owner_id");
		this.src = jsonObject.ToString("src");
		this.src_big = jsonObject.ToString("src_big");
		this.src_small = jsonObject.ToString("src_small");
		this.width = jsonObject.ToInt("width");
		this.height = jsonObject.ToInt("height");
		this.text = jsonObject.ToString("text");
		this.created = jsonObject.ToInt("created");
	}
}

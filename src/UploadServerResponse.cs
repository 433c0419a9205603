/*
 * Parses the upload server's JSON reply for ImageUploadHelper into a success flag and a path
 * string, read from fixed keys.
 */
using JsonObject;

public class UploadServerResponse 
{
    private const string SUCCESS_KEY = "success";
    private const string PATH_KEY = "path";

    public bool success;
    public string path;

    public UploadServerResponse(JSON jsonObject)
    {
        success = jsonObject.ToBoolean(SUCCESS_KEY);
        path = jsonObject.ToString(PATH_KEY);
    }
}

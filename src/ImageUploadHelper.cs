/*
 * Uploads image bytes as a coroutine, which callers must run with StartCoroutine, and reports
 * through a callback. The callback gets the server path on success, or an empty string on a
 * network error, on a reply whose success flag is false, or when no reply arrives within 15
 * seconds. The body sent is the Base64 text of the image encoded as UTF-8, not the raw bytes.
 */
using System;
using System.Collections;
using UnityEngine;

public class ImageUploadHelper
{
    private static string SERVER_URL = "http://203.0.113.10:8080/upload";

    public static IEnumerator UploadImage(byte[] source, Action<string> callback)
    {
        Debug.Log("start-upload");
        var sendBytes = ConvertImage(source);
        // The environment variable UPLOAD_SERVER_URL, when set, replaces the fixed upload server (the stand-in on
        // this machine in tests).
        var www = new WWW(Environment.GetEnvironmentVariable("UPLOAD_SERVER_URL") ?? SERVER_URL, sendBytes);
        // The timeout adds Time.deltaTime each frame, so it counts scaled game time; with
        // timeScale at zero it never expires.
        float time = 0;
        while (time < 15f)
        {
            if (www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    callback(string.Empty);
                }
                else
                {
                    var response = new UploadServerResponse(new JsonObject.JSON(www.text));
                    if (response.success)
                    {
                        callback(response.path);
                    }
                    else
                    {
                        callback(string.Empty);
                    }
                }

                yield break;
            }

            time += Time.deltaTime;
            yield return null;
        }

        callback(string.Empty);
    }

    /// <summary>
    /// For example, 3 source bytes become 4 Base64 characters and so 4 body bytes, meaning the body
    /// grows by about a third.
    /// </summary>
    private static byte[] ConvertImage(byte[] source)
    {
        string s = Convert.ToBase64String(source);
        return System.Text.Encoding.UTF8.GetBytes(s);
    }
}

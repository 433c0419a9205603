/*
 * Holds a URL and an optional POST body; when postData is null, a GET is sent.
 */
using System;

public class RequestObjectData
{
	public String url;
	public byte[] postData;
}

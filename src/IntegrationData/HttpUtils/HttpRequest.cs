/*
 * Plain data holder: target URL, optional WWWForm and raw POST bytes.
 */
using UnityEngine;

namespace IntegrationData.HttpUtils
{
	public class HttpRequest
	{
		 public string Url;
		 public WWWForm Form;
	     public byte[] PostData;
	}
}

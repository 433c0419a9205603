/*
 * Plain holder pairing a WWW request with its HttpResponseType value.
 */
using UnityEngine;

namespace IntegrationData.HttpUtils
{
	public class HttpResponse
	{
		public WWW www;
		public HttpResponseType Type;
	}
}

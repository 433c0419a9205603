using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Turns a JSON message into a UTF-8 POST to the configured server and queues it.
/// </summary>
public class ServerConnector
{

	private readonly ServerConfig _config;
    private readonly RequestController _requestController;

	public ServerConnector(RequestController requestController,  ServerConfig config)
	{
        _requestController = requestController;
		_config = config;
	}

	public void Send(string message, Action<string> callback)
	{
        var managedData = new ManagedRequestData();
		var url = GetServerUrl();
        managedData.Request.url = url;
        managedData.Callback = callback;
        managedData.Request.postData = Encoding.UTF8.GetBytes(message);
	    _requestController.AddRequest(managedData);
	}

	public string GetServerUrl()
	{
		
		// The environment variable GAME_SERVER_URL, when set, points the game at another server (the stand-in on
		// this machine in tests).
		// Throws if ServerType has no entry in the table below.
		return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? SERVER_URLS[ _config.ServerType];
	}

	
	private static Dictionary<ServerType, string> SERVER_URLS = new Dictionary<ServerType, string>()
	{
		{ServerType.Release, "https://game-a.example/"  },
		{ServerType.Dev, "https://game-dev.example/" },
		{ServerType.Test, "https://game-test.example/" },
	};

}

/*
 * Scene component whose DebugMode flag turns on ServerController's chunked request logging.
 */
using UnityEngine;

public class ServerView : MonoBehaviour
{
	public bool DebugMode;
}

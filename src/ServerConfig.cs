/*
 * Asset that selects the server environments and whether sync is enabled.
 */
using UnityEngine;


public class ServerConfig : ScriptableObject
{
	public ServerType ServerType;
	public ServerType ApplicationUpdateServerType;
	public ServerType PaymentsServerType;
	public bool IsSyncEnable = true;

}

/*
 * Empty subclass of DevToolsEditor that adds no members of its own.
 */
using Digger;
using UnityEngine;

namespace DevTools.Digger
{
	public class DiggerEditor : DevToolsEditor
	{
	}
}

/*
 * Subclass of BasePersonNode that adds only an empty public constructor.
 */
using UnityEngine;

public class PanelPersonNode : BasePersonNode
{
	public PanelPersonNode()
	{
	}
}

/*
 * Damages nodes one at a time in list order, waiting 0.02 seconds after each one. The order the
 * group supplies is therefore the order the damage appears; 10 nodes take about 0.2 seconds.
 */
using System.Collections;
using Events.GameEvents;
using UnityEngine;

public class LineTopDownDamagePattern : BaseDamagePattern
{
	private LineTopDownDamagePatternParams _params;
	
	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as LineTopDownDamagePatternParams;

		foreach (var node in _params.Nodes)
		{
			EventPublisher.Publish(new DealDamageToNode(node));
			yield return new WaitForSeconds(0.02f);
		}
	}
}

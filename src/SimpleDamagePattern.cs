/*
 * Damages every node in one frame with no delay. The yield break only makes the method an
 * iterator, so it fits the pattern contract.
 */
using System.Collections;
using Events.GameEvents;

public class SimpleDamagePattern : BaseDamagePattern
{
	private SimpleDamagePatternParams _params;
	
	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as SimpleDamagePatternParams;
		
		_params.Nodes.ForEach(c => EventPublisher.Publish(new DealDamageToNode(c)));
		
		yield break;
	}
}

/*
 * Plays one pooled square explosion on the first node's item and damages that node. After a 0.05
 * second wait, every remaining node is damaged in the same frame.
 */
using System.Collections;

public class CrossExplosionDamagePattern : BaseDamagePattern
{
	private readonly SquareExplosionPool		_factory ;

	private CrossExplosionDamagePatternParams	_params;
	
	public CrossExplosionDamagePattern(SquareExplosionPool factory)
	{
		_factory = factory;
	}
	
	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as CrossExplosionDamagePatternParams;

		// Nodes[0] is the centre of the explosion, so an empty node list throws here.
		CreateExplosion(_params.Nodes[0].Item);
		EventPublisher.Publish(new Events.GameEvents.DealDamageToNode(_params.Nodes[0])); 
		
		yield return new UnityEngine.WaitForSeconds(0.05f);

		for (var i = 1; i < _params.Nodes.Count; i++)
		{
			EventPublisher.Publish(new Events.GameEvents.DealDamageToNode(_params.Nodes[i])); 
		}
	}
	
	protected void CreateExplosion(BaseItem item)
	{
		var instance = _factory.GetInstance();
		// The effect is placed at the item's position, offset by -20 on Z.
		instance.transform.position = item.transform.position.AddZ(-20);
		// Passing the pool's ReleaseInstance as the callback returns the instance to the pool once
		// its animation ends.
		instance.Play(_factory.ReleaseInstance);
	}
}

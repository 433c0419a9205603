/*
 * Base for line patterns that spread from a centre. It plays the subclass's effect on the central
 * item, asks the subclass for node pairs ordered outward, then damages one pair every 0.06
 * seconds. Subclasses supply only the pairing and the effect.
 */
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public abstract class LineFromCenterDamagePattern : BaseDamagePattern
{
	protected LineFromCenterDamagePatternParams _params;
	protected LineExplosionPool					_factory;
	protected List<NodesPair>					_pairs = new List<NodesPair>();
	
	public LineFromCenterDamagePattern(LineExplosionPool factory)
	{
		_factory = factory;
	}

	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as LineFromCenterDamagePatternParams;

		CreateEffect(_params.CentralItem);

		_pairs = GetPairsFromNodes();

		foreach (var pair in _pairs)
		{
			// The wait comes before each pair, so even the nearest pair is damaged 0.06 seconds
			// after the effect starts; n pairs take n × 0.06 seconds.
			yield return new WaitForSeconds(0.06f);
			
			if (pair.FirstNode != null) EventPublisher.Publish(new DealDamageToNode(pair.FirstNode));
			if (pair.SecondNode != null) EventPublisher.Publish(new DealDamageToNode(pair.SecondNode));
		}
	}

	/// <summary>
	/// A struct, so an unset SecondNode is null, and the null checks above skip it.
	/// </summary>
	protected struct NodesPair
	{
		public DestroyNode FirstNode;
		public DestroyNode SecondNode;
	}

	protected abstract List<NodesPair> GetPairsFromNodes();
	protected abstract void CreateEffect(BaseItem item);
}

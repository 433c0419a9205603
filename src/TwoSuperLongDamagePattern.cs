/*
 * Plays the combination of two swapped super items. The first two nodes are the pair, each
 * animated against the other and marked as an explosion source. After 0.7 s, a pooled fireball
 * flies from the first item to each remaining node; every arrival releases it, publishes damage
 * for its node and lowers the counter. Both source nodes are damaged 0.3 s after launch, and the
 * coroutine then waits frame by frame until all the fireballs have landed.
 */
using System.Collections;
using Events.GameEvents;
using UnityEngine;

public class TwoSuperLongDamagePattern : BaseDamagePattern
{
    private TwoSuperLongDamagePatternParams _params;
    private int _countItemsToDamage;
    private SuperLongFireballPool _factory;


    public TwoSuperLongDamagePattern(SuperLongFireballPool factory)
    {
        _factory = factory;
    }
    

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as TwoSuperLongDamagePatternParams;
        // Excludes the two sources, so ten nodes mean eight fireballs; with exactly two nodes the
        // count is zero and the wait loop ends at once.
        _countItemsToDamage = _params.Nodes.Count - 2;
        BaseItem firstSuperLong = _params.Nodes[0].Item, secondSuperLong = _params.Nodes[1].Item;
        ISuperable firstSuperableProperty = firstSuperLong.GetSuperableProperty();
        ISuperable secondSuperableProperty = secondSuperLong.GetSuperableProperty();
        firstSuperableProperty.AnimateTwoSuperLongCombination(secondSuperLong);
        secondSuperableProperty.AnimateTwoSuperLongCombination(firstSuperLong);
        
        firstSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
        secondSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
        
        yield return new WaitForSeconds(0.7f);
        for (int i = 2; i < _params.Nodes.Count; i++)
        {
            SuperLongFireball fireball = _factory.GetInstance();
            fireball.transform.position = firstSuperLong.transform.position.SetZ(50f);
            fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
        }
        yield return new WaitForSeconds(0.3f);
        EventPublisher.Publish(new DealDamageToNode(_params.Nodes[0]));
        EventPublisher.Publish(new DealDamageToNode(_params.Nodes[1]));
        while (_countItemsToDamage != 0)
            yield return new WaitForEndOfFrame();
    }


    private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
    {
        _factory.ReleaseInstance(fireball);
        EventPublisher.Publish(new DealDamageToNode(node));
        _countItemsToDamage--;
    }
}

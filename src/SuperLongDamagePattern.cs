/*
 * Plays a same-colour blast. The first node is the source item, which animates and is marked as an
 * explosion source. After 0.3 s, a pooled fireball flies from it to every other node; each arrival
 * releases the fireball, publishes damage for that node and lowers a counter. The source node is
 * damaged 0.3 s after launch, and the coroutine ends only when the counter reaches zero.
 */
using System.Collections;
using Events.GameEvents;
using UnityEngine;

public class SuperLongDamagePattern : BaseDamagePattern
{
    private SuperLongDamagePatternParams _params;
    private int _countItemsToDamage;
    private SuperLongFireballPool _factory;


    public SuperLongDamagePattern(SuperLongFireballPool factory)
    {
        _factory = factory;
    }
    

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as SuperLongDamagePatternParams;
        // Counts every node except the source; for example, six nodes mean five fireballs to wait
        // for.
        _countItemsToDamage = _params.Nodes.Count - 1;
        BaseItem superLong = _params.Nodes[0].Item;
        ISuperable superableProperty = superLong.GetSuperableProperty();
        superableProperty.AnimateSuperLongExplosion();
        superLong.SetDamageSource(DamageSource.SuperLongExplosion);
        yield return new WaitForSeconds(0.3f);
        for (int i = 1; i < _params.Nodes.Count; i++)
        {
            SuperLongFireball fireball = _factory.GetInstance();
            fireball.transform.position = superLong.transform.position.SetZ(50f);
            fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
        }
        yield return new WaitForSeconds(0.3f);
        EventPublisher.Publish(new DealDamageToNode(_params.Nodes[0]));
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

using System.Collections;
using System.Collections.Generic;
using Match3.Fields.Cells;
using UnityEngine;
using Zenject;

namespace Match3.Damage.Patterns.Patterns.LineFromCenter
{
    public class LineFromCenterPatternParams : PatternParams
    {
        public readonly Cell CentralItem;
        public readonly List<DamageNode> Nodes;

        public LineFromCenterPatternParams(Cell centralItem, List<DamageNode> nodes)
        {
            CentralItem = centralItem;
            Nodes = nodes;
        }
    }

    /// <summary>
    /// The nodes at the same distance from the centre on both sides.
    /// </summary>
    public class NodesPair
    {
        public DamageNode FirstNode;
        public DamageNode SecondNode;
    }

    /// <summary>
    /// A line piece: the explosion runs from its cell to both ends of the line, damaging the
    /// nodes pair by pair, nearest first, 0.06 s apart.
    /// </summary>
    public abstract class LineFromCenterPattern : Pattern
    {
        private readonly LineExplosionPool _pool;
        private readonly Damager _damager;

        protected LineFromCenterPatternParams _params;

        protected LineFromCenterPattern(LineExplosionPool pool, Damager damager)
        {
            _pool = pool;
            _damager = damager;
        }

        protected abstract DamageGroupType DamageGroupType { get; }

        protected abstract LineExplosionDirection LineExplosionDirection { get; }

        protected abstract List<NodesPair> GetPairsFromNodes();

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            _params = (LineFromCenterPatternParams) @params;

            var explosion = _pool.GetInstance();
            var center = _params.CentralItem.transform.position;
            explosion.transform.position = new Vector3(center.x, center.y, -20f);
            explosion.Play(_pool.ReleaseInstance, LineExplosionDirection.ToString());

            foreach (var pair in GetPairsFromNodes())
            {
                yield return new WaitForSeconds(.06f);

                if (pair.FirstNode != null)
                    _damager.DealDamageToNode(pair.FirstNode);
                if (pair.SecondNode != null)
                    _damager.DealDamageToNode(pair.SecondNode);
            }
        }
    }

    /// <summary>
    /// The line explosion's clip is named by its direction ("Horizontal", "Vertical").
    /// </summary>
    public class LineExplosion : EffectAnimation<LineExplosion>
    {
    }

    public class LineExplosionPool : EffectsPool<LineExplosion>
    {
    }

    public class LineFromCenterInstaller : Installer<LineFromCenterInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<LineExplosionPool>().ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Match3/Damage/Line/LineExplosionPool").AsSingle().NonLazy();
        }
    }
}

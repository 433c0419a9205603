/*
 * Builds the row of bonus nodes in the match-3 scene and binds the panel for the current world. On
 * Initialize, the panel asks its subclass for the bonus ids to show. It then creates one node per
 * id through the injected factory, parents each node under _nodesParentTransform at local zero,
 * and initializes it with the level info. The installer picks the Classic or Portal prefab by
 * world, binds it as a non-lazy singleton under the tagged parent, and then installs the node and
 * description bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Match3.Bonuses.Panels.Descriptions;
using Match3.Bonuses.Panels.Nodes;
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Scenes.Match3.Bonuses;
using Scenes;
using UnityEngine;
using Utils;
using Utils.Exceptions.Types;
using Utils.Extensions;
using Utils.Layers;
using Zenject;

namespace Match3.Bonuses.Panels
{
    [UsedImplicitly]
    public abstract class BonusesPanel : MonoBeh
    {
        [UsedImplicitly] [SerializeField] [NotNull] private Transform _nodesParentTransform;
        [Inject] private readonly BonusesNodesFactory _bonusesNodesFactory;
        [UsedImplicitly] [SerializeField] [NotNull] private GameObject _contentGameObject;
        [NotNull] private readonly List<BonusNode> _nodes = new List<BonusNode>();

        /// <summary>
        /// Toggles only the content child, so the panel component itself stays active while hidden.
        /// </summary>
        public void Show(bool value)
        {
            _contentGameObject.SetActive(value);
        }

        /// <summary>
        /// Uses First, so an id with no created node throws InvalidOperationException. The layer is
        /// applied to the node and all its children.
        /// </summary>
        public void SetLayerToNode(BonusId bonusId, LayerId layerId)
        {
            _nodes.First(n => n.BonusId == bonusId).gameObject.SetLayerRecursively(layerId);
        }

        /// <summary>
        /// Nodes are created and added in the order this sequence yields ids.
        /// </summary>
        protected abstract IEnumerable<BonusId> BonusesToCreate { get; }

        protected override void Initialize()
        {
            base.Initialize();
            Match3Params match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            foreach (BonusId bonusId in BonusesToCreate)
            {
                // The factory ignores parameters and always instantiates the same node prefab.
                var node = _bonusesNodesFactory.Create();
                node.transform.UnderTransform(_nodesParentTransform).ToLocalZero();
                // The node receives the level info so it can pick an active or inactive section
                // for this bonus.
                node.Initialize(bonusId, match3Params.LevelInfo);
                _nodes.Add(node);
            }
        }
    }

    [UsedImplicitly]
    public class BonusesPanelsInstaller : Installer<BonusesPanelsInstaller>
    {
        public override void InstallBindings()
        {
            // The world is read from the scene parameters at install time, so these parameters
            // must already be set when the container is built.
            Match3Params match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            switch (match3Params.LevelInfo.LevelWorld)
            {
                case LevelWorld.Classic:
                    Container.Bind<BonusesPanel>()
                        .To<Classic.ClassicBonusesPanel>()
                        .FromComponentInNewPrefabResource("Scenes/Match3/Bonuses/Panels/ClassicBonusesPanel")
                        .UnderTransform(TaggedObjects.GetObjectWithId("BonusesPanelParent").transform)
                        .AsSingle()
                        .NonLazy();
                    break;
                case LevelWorld.Portal:
                    Container.Bind<BonusesPanel>()
                        .To<Portal.PortalBonusesPanel>()
                        .FromComponentInNewPrefabResource("Scenes/Match3/Bonuses/Panels/PortalBonusesPanel")
                        .UnderTransform(TaggedObjects.GetObjectWithId("BonusesPanelParent").transform)
                        .AsSingle()
                        .NonLazy();
                    break;
                // Any world other than Classic or Portal stops installation with an exception.
                default:
                    throw new Exception(
                        "cant find bonuses panel implementation for {0}".FormatString(match3Params.LevelInfo.LevelWorld));
            }

            // Node and description bindings are installed only after a panel binding succeeds.
            BonusesNodesInstaller.Install(Container);
            BonusDescriptionInstaller.Install(Container);
        }
    }
}

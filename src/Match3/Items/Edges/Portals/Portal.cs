/*
 * An edge item marking one end of a portal pair. Setup reads its In or Out type and its id from
 * the model, shows the matching visual and registers with the shared PortalsBinder. The binder
 * sets TargetCoords on In portals to the coordinates of the Out portal with the same id. Damage of
 * either kind reports back at once with no effect.
 */
using System;
using Match3.Items.Properties;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Edges;
using Scenes.Match3.Tasks;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Edges.Portals
{
    public class Portal : Scenes.Match3.Items.Edges.Edge, IPortable
    {
        [Inject] private readonly PortalsBinder _portalsBinder = null;
        [SerializeField] private GameObject _in;
        [SerializeField] private GameObject _out;
        public override ItemId ItemId => ItemId.Portal;
        public override TaskId TaskId => TaskId.None;
        public override bool CanBeTargetForBonus => false;
        public override bool IsPortable => true;
        public PortalType PortalType { get; private set; }
        public int Id { get; private set; }
        /// <summary>
        /// Set by PortalsBinder; stays unset until an Out portal with the same id has been bound.
        /// </summary>
        public Coords TargetCoords { get; set; }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            // Edge's setup fires EdgeHasBeenCreated before PortalType and Id are read below, so
            // listeners run before this setup updates them.
            base.Setup(creatingMoment);
            PortalType = _itemModel["PortalType"].ToEnum<PortalType>();
            Id = _itemModel["Id"].ToInt();
            _in.SetActive(PortalType == PortalType.In);
            _out.SetActive(PortalType == PortalType.Out);
            _portalsBinder.BindPortal(this);
        }
    }
}

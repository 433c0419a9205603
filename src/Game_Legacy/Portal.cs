/*
 * Board edge item for one end of a portal pair. The model gives its In or Out type and a pairing
 * Id, and the graphic matching the type is shown. The portal then announces itself through
 * PortalAddedSignal so PortalsBinder can set TargetCoords. Hits do nothing but report.
 */
using Game_Legacy.Signals;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy
{
    public class Portal : BaseEdge, IPortable, IItemProperty
    {
        #region Inspector variables

        [SerializeField]
        private GameObject _in = null;
        [SerializeField]
        private GameObject _out = null;

        #endregion

        #region Injected variables
        [Zenject.Inject]
        private PortalAddedSignal _portalAddedTrigger;
        #endregion

        #region Public properties

        public DrareRen.Match3.PortalType PortalType { get; private set; }
        public int Id { get; private set; }
        /// <summary>
        /// Public setter; PortalsBinder writes here the coords of the Out portal with the same Id.
        /// </summary>
        public Scenes.Match3.Fields.Coords TargetCoords { get; set; }

        #endregion

        #region Overriden methods

        public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            PortalType = itemModel["PortalType"].ToEnum<DrareRen.Match3.PortalType>();
            Id = itemModel["Id"].ToInt();

            UpdateGraphics();

            // Only In portals register the Portable property; Out portals add none.
            if (PortalType == DrareRen.Match3.PortalType.In)
            {
                _properties.Add(Scenes.Match3.Items.ItemPropertyIds.Portable, gameObject.GetInterface<IPortable>());
            }

            // Fired last, after type and Id are set, because the binder reads both when it
            // receives the portal.
            _portalAddedTrigger.Fire(this);
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        #endregion

        #region Private methods

        private void UpdateGraphics()
        {
            _in.SetActive(PortalType == DrareRen.Match3.PortalType.In);
            _out.SetActive(PortalType == DrareRen.Match3.PortalType.Out);
        }

        #endregion
    }
}

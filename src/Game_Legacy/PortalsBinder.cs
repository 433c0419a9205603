/*
 * Pairs In and Out portals by Id as PortalAddedSignal announces them. It subscribes in Initialize
 * and unsubscribes in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.Signals;

namespace Game_Legacy
{
    public class PortalsBinder : Zenject.IInitializable, IDisposable
    {
        private PortalAddedSignal _portalAddedSignal = null;

        private List<Portal> _inPortals = new List<Portal>();
        private List<Portal> _outPortals = new List<Portal>();

        public PortalsBinder(PortalAddedSignal portalAddedSignal)
        {
            _portalAddedSignal = portalAddedSignal;
        }

        public void Initialize()
        {
            _portalAddedSignal += OnPortalAdded;
        }

        public void Dispose()
        {
            _portalAddedSignal -= OnPortalAdded;
        }

        #region OnPortalAdded

        private void OnPortalAdded(Portal portal)
        {
            // Any type other than In is stored as an Out portal.
            if(portal.PortalType == DrareRen.Match3.PortalType.In)
            {
                _inPortals.Add(portal);
            }
            else
            {
                _outPortals.Add(portal);
            }

            // Every In portal is rechecked on each addition, so pairing works whichever end
            // arrives first; with duplicate Ids the earliest added Out portal wins.
            foreach (var inPortal in _inPortals)
            {
                var paired = _outPortals.FirstOrDefault(p => p.Id == inPortal.Id);
                if(paired != null)
                {
                    inPortal.TargetCoords = paired.Coords;
                }
            }
        }

        #endregion
    }
}

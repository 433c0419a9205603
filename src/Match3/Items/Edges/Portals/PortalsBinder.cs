/*
 * Pairs portals by id as they register, in any order.
 */
using System.Collections.Generic;
using System.Linq;
using DrareRen.Match3;

namespace Match3.Items.Edges.Portals
{
    public class PortalsBinder
    {
        private readonly List<Portal> _inPortals = new List<Portal>();
        private readonly List<Portal> _outPortals = new List<Portal>();

        /// <summary>
        /// Any type other than In goes to the out list. Every In portal is rematched after each
        /// registration, so a pair links whichever portal arrives second; with duplicate ids the
        /// first matching Out in the list wins.
        /// </summary>
        public void BindPortal(Portal portal)
        {
            if (portal.PortalType == PortalType.In)
            {
                _inPortals.Add(portal);
            }
            else
            {
                _outPortals.Add(portal);
            }
            foreach (Portal inPortal in _inPortals)
            {
                var join = _outPortals.FirstOrDefault(p => p.Id == inPortal.Id);
                if (join != null)
                {
                    inPortal.TargetCoords = join.Coords;
                }
            }
        }
    }
}

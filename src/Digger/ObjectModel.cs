/*
 * Base for objects placed in ground cells. It stores coordinates and the cell model looked up for
 * them, links to a view, and offers damage, params and fall hooks. SetCoords must run before
 * anything reads the cell, and each subclass keeps its own typed view field.
 */
using System;
using Zenject;

namespace Digger
{
    public abstract class ObjectModel
    {
        [Inject] protected readonly GroundModel _groundModel;

        public abstract ObjectType ObjectType { get; }
        protected CellCoords _coords;
        protected CellModel _cellModel;

        public abstract TView GetView<TView>() where TView : ObjectView;

        public virtual bool IsFallable => false;
        
        public CellCoords Coords
        {
            get { return _coords; }
        }
        
        public virtual void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            
        }

        public virtual void SetParams(ObjectModelParams @params)
        {
            
        }

        public virtual void SetCoords(CellCoords coords)
        {
            _coords = coords;
            // Every coordinate change looks the cell up again, so _cellModel always matches
            // Coords.
            _cellModel = _groundModel.GetCell(coords);
        }

        public virtual void Fall(CellCoords toCoords, Action callback)
        {
            var fromCoords = Coords;

            // Model coordinates change at once and the view animates afterwards; without a view
            // the callback is never called.
            SetCoords(toCoords);

            var view = GetView<ObjectView>();
            if (view != null)
            {
                view.Fall(toCoords, () => callback());
            }
        }

        public virtual void SetView<TView>(TView view) where TView : ObjectView
        {
            view.SetModel(this);
        }
        
        public virtual void ResetView()
        {
            // Subclasses clear their view field only after this base call, so GetView still
            // returns the view here.
            var view = GetView<ObjectView>();
            if (view != null)
            {
                view.ResetModel();
            }
            else
            {
                Log.Info(_coords.ToString());
            }
        }
    }
}

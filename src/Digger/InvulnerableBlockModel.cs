/*
 * Block model that keeps ObjectModel's empty TakeDamage, so hits change nothing; it only tracks
 * its view.
 */
using UnityEngine;

namespace Digger
{
    public class InvulnerableBlockModel : ObjectModel
    {
        public override ObjectType ObjectType => ObjectType.InvulnerableBlock;

        private InvulnerableBlockView _view;

        public override TView GetView<TView>()
        {
            return _view as TView;
        }

        public override void SetView<TView>(TView view)
        {
            base.SetView(view);
            _view = view as InvulnerableBlockView;
        }

        public override void ResetView()
        {
            base.ResetView();
            // Cleared after the base call, which still needs the view in order to unlink it.
            _view = null;
        }
    }
}

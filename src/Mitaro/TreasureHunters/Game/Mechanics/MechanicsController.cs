/*
 * Coordinates the injected mechanics. Initialize subscribes the field-change handler, and Dispose
 * undoes it and disposes each mechanic. Each ExecuteMechanics call walks the view's ExecutionOrder
 * and runs only the first pending mechanic, as a coroutine hosted on the view. It then clears
 * IsExecuting and calls back, so callers call again to move on to later types. The reset methods
 * and IsAllMechanicsCompleted all work on the same mechanic list. MechanicsView supplies both the
 * order and the set of field-dependent types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    public class MechanicsController : IMechanicsController, IInitializable, IDisposable
    {
        #region Fields
        /// <summary>
        /// The view serves as the coroutine host and as the source of ExecutionOrder and
        /// MechanicsDependingOnFieldChanges.
        /// </summary>
        private readonly MechanicsView _view;
        /// <summary>
        /// FilterMechanics removes entries from this injected list itself, not from a copy.
        /// </summary>
        private readonly List<IMechanic> _mechanics;
        private readonly IFieldModel _fieldModel;

        private bool _isExecuting;

        #endregion

        #region Constructors

        public MechanicsController(MechanicsView view, List<IMechanic> mechanics, IFieldModel fieldModel)
        {
            _view = view;
            _mechanics = mechanics;
            _fieldModel = fieldModel;
        }

        #endregion

        #region Public Methods

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.FieldHasBeenChangedHandler>();
            foreach (IMechanic mechanic in _mechanics)
            {
                // Starting as completed means ExecuteMechanics skips every mechanic until its
                // IsCompleted is set back to false.
                mechanic.IsCompleted = true;
                mechanic.Initialize();
            }
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.FieldHasBeenChangedHandler>();
            _mechanics.ForEach(c => c.Dispose());
        }

        public bool IsExecuting
        {
            get { return _isExecuting; }
        }

        /// <summary>
        /// Runs at most one mechanic per call. Types missing from the list are skipped, and so are
        /// types registered here but absent from ExecutionOrder. Example: with Sand completed and
        /// both Dragon and Bomb pending, only Dragon runs; Bomb waits for the next call.
        /// </summary>
        public IEnumerator ExecuteMechanics(Action onMechanicFinished)
        {
            // _isExecuting is cleared and the callback invoked whether or not a mechanic runs;
            // if none is pending this happens after the loop ends.
            _isExecuting = true;
            foreach (MechanicType mechanicType in _view.ExecutionOrder)
            {
                IMechanic mechanic = GetMechanic(mechanicType);

                if ((mechanic == null) || (mechanic.IsCompleted))
                    continue;

                // Waiting on the view's coroutine keeps IsExecuting true until the mechanic's own
                // Execute enumerator finishes.
                yield return _view.StartCoroutine(mechanic.Execute());

                _isExecuting = false;
                onMechanicFinished();

                // Leaving here is what limits each call to one mechanic.
                yield break;
            }

            _isExecuting = false;
            onMechanicFinished();
        }

        public void ResetMechanics()
        {
            _mechanics.ForEach(c => c.ResetMechanic());
        }

        /// <summary>
        /// Resets only the mechanics whose type is in the view's field-dependent list; all others
        /// keep their state.
        /// </summary>
        public void ResetMechanicsDependingOnFieldChanges()
        {
            foreach (IMechanic mechanic in _mechanics)
            {
                if (!_view.MechanicsDependingOnFieldChanges.Contains(mechanic.MechanicType))
                    continue;

                mechanic.ResetMechanic();
            }
        }
        
        public bool IsAllMechanicsCompleted()
        {
            // FirstOrDefault yields null only when no mechanic is incomplete, so an empty list
            // also counts as all completed.
            return _mechanics.FirstOrDefault(c => c.IsCompleted == false) == null;
        }

        #endregion

        #region Private Methods
        

        /// <summary>
        /// Returns the first mechanic of that type, or null when none is registered; callers treat
        /// null as nothing to run or remove.
        /// </summary>
        private IMechanic GetMechanic(MechanicType mechanicType)
        {
            return _mechanics.FirstOrDefault(c => c.MechanicType == mechanicType);
        }

        /// <summary>
        /// Drops the mechanics whose items, blockers or generators are absent from the field. A
        /// paired check keeps a mechanic while either the items or their generators exist. Passing
        /// a null from GetMechanic to Remove just returns false when the list holds no null, so a
        /// type that is already gone is harmless.
        /// </summary>
        private void FilterMechanics()
        {
            List<Cat> cats = _fieldModel.GetAllBlockers<Cat>(ItemType.Cat);
            List<CatBox> catBoxes = _fieldModel.GetAllMainItems<CatBox>(ItemType.CatBox);

            // Cat, GoldCat and CatGeneration share one condition: all three go only when there are
            // neither Cat blockers nor CatBox items.
            if ((cats.Count == 0) && (catBoxes.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Cat));
                _mechanics.Remove(GetMechanic(MechanicType.GoldCat));
                _mechanics.Remove(GetMechanic(MechanicType.CatGeneration));
            }

            List<Owl> owls = _fieldModel.GetAllMainItems<Owl>(ItemType.Owl);
            List<OwlGenerator> owlGenerators = _fieldModel.GetAllGenerators<OwlGenerator>(GeneratorType.Owl);

            if ((owls.Count == 0) && (owlGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Owl));
                _mechanics.Remove(GetMechanic(MechanicType.OwlGeneration));
            }

            List<Bomb> bombs = _fieldModel.GetAllMainItems<Bomb>(ItemType.Bomb);
            List<BombDropGenerator> bombDropGenerators = _fieldModel.GetAllDropGenerators<BombDropGenerator>(DropGeneratorType.Bomb);

            if ((bombs.Count == 0) && (bombDropGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bomb));
            }

            List<DownItem> downItems = _fieldModel.GetAllMainItems<DownItem>(ItemType.DownItem);
            List<DownItemDropGenerator> downItemDropGenerators = _fieldModel.GetAllDropGenerators<DownItemDropGenerator>(DropGeneratorType.DownItem);

            if ((downItems.Count == 0) && (downItemDropGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.DownItem));
            }

            List<Bug> bugs = _fieldModel.GetAllMainItems<Bug>(ItemType.Bug);
            List<BugGenerator> bugGenerators = _fieldModel.GetAllGenerators<BugGenerator>(GeneratorType.Bug);

            if ((bugs.Count == 0) && (bugGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bug));
                _mechanics.Remove(GetMechanic(MechanicType.BugGeneration));
            }

            List<Spirit> spirits = _fieldModel.GetAllMainItems<Spirit>(ItemType.Spirit);
            List<SpiritDropGenerator> spiritDropGenerators = _fieldModel.GetAllDropGenerators<SpiritDropGenerator>(DropGeneratorType.Spirit);

            if ((spirits.Count == 0) && (spiritDropGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Spirit));
            }

            List<Sand> sands = _fieldModel.GetAllBlockers<Sand>(ItemType.Sand);

            // Sand and Dragon have no generator check, so only the blockers already on the field
            // keep them.
            if (sands.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Sand));
            }

            List<Parrot> parrots = _fieldModel.GetAllMainItems<Parrot>(ItemType.Parrot);
            List<ParrotGenerator> parrotGenerators = _fieldModel.GetAllGenerators<ParrotGenerator>(GeneratorType.Parrot);

            if ((parrots.Count == 0) && (parrotGenerators.Count == 0))
            {
                _mechanics.Remove(GetMechanic(MechanicType.Parrot));
                _mechanics.Remove(GetMechanic(MechanicType.ParrotGeneration));
            }

            List<Dragon> dragons = _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon);

            if (dragons.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Dragon));
            }

            List<OwlNewGenerator> newOwlGenerators = _fieldModel.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);

            // OwlNewGeneration depends only on the new owl generators, not on owls already placed.
            if (newOwlGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.OwlNewGeneration));
            }
        }
        #endregion
    }
}

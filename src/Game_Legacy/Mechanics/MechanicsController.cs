/*
 * Drives the per-turn sequence of match-3 mechanics. ExecuteMechanics walks the view's
 * ExecutionOrder and runs, as a coroutine, each mechanic that is registered and not yet completed.
 * It stops the pass as soon as one of them reports a field change. Field-change notifications
 * reset only the mechanics whose types the view lists as depending on field changes, which makes
 * them runnable again. Initialize must run before any pass, because it marks every mechanic
 * completed and initializes it; Dispose unregisters the handler and disposes every mechanic.
 * FilterMechanics removes mechanics whose items and generators are absent from the field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Signals;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Game_Legacy.Mechanics
{
    public class MechanicsController : IMechanicsController, IInitializable, IDisposable
    {
        private readonly MechanicsView _view;
        /// <summary>
        /// Mechanic list shared by lookup, execution, reset and filtering; GetMechanic returns the
        /// first entry of a type, so if a type appeared twice only the first entry would ever be
        /// executed.
        /// </summary>
        private readonly List<IMechanic> _mechanics;
        private readonly IField _field;
        private FieldChangedSignal _fieldChangedSignal;
        /// <summary>
        /// True from the start of ExecuteMechanics until just before onMechanicFinished is invoked,
        /// on both the early-exit and the normal path.
        /// </summary>
        public bool IsExecuting { get; private set; }

        public MechanicsController(MechanicsView view, List<IMechanic> mechanics, IField field, FieldChangedSignal fieldChangedSignal)
        {
            _view = view;
            _mechanics = mechanics;
            _field = field;
            _fieldChangedSignal = fieldChangedSignal;
        }

        public void Initialize()
        {
            _fieldChangedSignal += OnFieldChanged;
            foreach (IMechanic mechanic in _mechanics)
            {
                // Every mechanic starts as completed, so none runs in ExecuteMechanics until a
                // reset clears its flag.
                mechanic.IsCompleted = true;
                mechanic.Initialize();
            }
        }

        public void Dispose()
        {
            _fieldChangedSignal -= OnFieldChanged;
            _mechanics.ForEach(c => c.Dispose());
        }

        /// <summary>
        /// Coroutine that runs one pass; onMechanicFinished is invoked once when the pass ends,
        /// whether it ran the whole order or stopped early. Example: with order Spirit, Wall,
        /// Totem, Spirit completed and Wall changing the field, Spirit is skipped, Wall runs and
        /// Totem waits for a later pass.
        /// </summary>
        public IEnumerator ExecuteMechanics(Action onMechanicFinished)
        {
            IsExecuting = true;
            foreach (MechanicType mechanicType in _view.ExecutionOrder)
            {
                IMechanic mechanic = GetMechanic(mechanicType);
                // Types in the order with no registered mechanic (GetMechanic returns null) are
                // skipped, as are mechanics already completed.
                if (mechanic == null || mechanic.IsCompleted)
                {
                    continue;
                }

                // A fresh flag for each mechanic, set by the callback that mechanic receives, so
                // only its own report decides the early exit.
                bool isFieldChanged = false;
                Action onFieldChanged = () => isFieldChanged = true;

                // Waits for the mechanic's coroutine, run through the coroutine extension with the
                // view, before the flag is read.
                yield return mechanic.Execute(onFieldChanged).Execute(_view);

                // A change ends the pass here, so later mechanics in the order see the updated
                // field only on the next call.
                if (isFieldChanged)
                {
                    IsExecuting = false;
                    onMechanicFinished.Invoke();
                    yield break;
                }
            }

            IsExecuting = false;
            onMechanicFinished.Invoke();
        }

        public void ResetMechanics()
        {
            _mechanics.ForEach(c => c.ResetMechanic());
        }

        /// <summary>
        /// Resets each mechanic whose type is in the view's MechanicsDependingOnFieldChanges; all
        /// others keep their completed state.
        /// </summary>
        public void ResetMechanicsDependingOnFieldChanges()
        {
            foreach (IMechanic mechanic in _mechanics)
            {
                if (!_view.MechanicsDependingOnFieldChanges.Contains(mechanic.MechanicType))
                {
                    continue;
                }

                mechanic.ResetMechanic();
            }
        }
        
        /// <summary>
        /// True when no mechanic is incomplete, including when the list is empty.
        /// </summary>
        public bool IsAllMechanicsCompleted()
        {
            return _mechanics.FirstOrDefault(c => !c.IsCompleted) == null;
        }

        /// <summary>
        /// Handler registered in Initialize; a field change makes the dependent mechanics runnable
        /// again.
        /// </summary>
        private void OnFieldChanged()
        {
            ResetMechanicsDependingOnFieldChanges();
        }

        private IMechanic GetMechanic(MechanicType mechanicType)
        {
            return _mechanics.FirstOrDefault(c => c.MechanicType == mechanicType);
        }

        /// <summary>
        /// Removes mechanics whose item kind is absent from the field, checking both placed items
        /// and, where a kind has them, their generators. When GetMechanic finds nothing it returns
        /// null, and List.Remove then removes only a null entry, so a type that was never
        /// registered leaves the list unchanged.
        /// </summary>
        private void FilterMechanics()
        {
            var cats = _field.GetAllBlockers<Cat>(Scenes.Match3.Items.ItemId.Cat);
            var catBoxes = _field.GetAllMainItems<CatBox>(Scenes.Match3.Items.ItemId.CatBox);
            if (cats.Count == 0 && catBoxes.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Cat));
                _mechanics.Remove(GetMechanic(MechanicType.GoldCat));
                _mechanics.Remove(GetMechanic(MechanicType.CatGeneration));
            }

            var owls = _field.GetAllMainItems<Owl>(Scenes.Match3.Items.ItemId.Owl);
            var owlGenerators = _field.GetAllGenerators<OwlGenerator>(GeneratorType.Owl);
            if (owls.Count == 0 && owlGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Owl));
                _mechanics.Remove(GetMechanic(MechanicType.OwlGeneration));
            }

            var bombs = _field.GetAllMainItems<Bomb>(Scenes.Match3.Items.ItemId.Bomb);
            var bombDropGenerators =
                _field.GetAllDropGenerators<BombDropGenerator>(DropGeneratorType.Bomb);
            if (bombs.Count == 0 && bombDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bomb));
            }

            var downItems = _field.GetAllMainItems<DownItem>(Scenes.Match3.Items.ItemId.DownItem);
            var downItemDropGenerators =
                _field.GetAllDropGenerators<DownItemDropGenerator>(DropGeneratorType.DownItem);
            if (downItems.Count == 0 && downItemDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.DownItem));
            }

            var bugs = _field.GetAllMainItems<Bug>(Scenes.Match3.Items.ItemId.Bug);
            var bugGenerators = _field.GetAllGenerators<BugGenerator>(GeneratorType.Bug);
            if (bugs.Count == 0 && bugGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bug));
                _mechanics.Remove(GetMechanic(MechanicType.BugGeneration));
            }

            var spirits = _field.GetAllMainItems<Spirit>(Scenes.Match3.Items.ItemId.Spirit);
            var spiritDropGenerators =
                _field.GetAllDropGenerators<SpiritDropGenerator>(DropGeneratorType.Spirit);
            if (spirits.Count == 0 && spiritDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Spirit));
            }

            // Sand and Dragon are judged by their blockers alone, and OwlNewGeneration by its
            // generators alone.
            var sands = _field.GetAllBlockers<Sand>(Scenes.Match3.Items.ItemId.Sand);
            if (sands.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Sand));
            }

            var parrots = _field.GetAllMainItems<Parrot>(Scenes.Match3.Items.ItemId.Parrot);
            var parrotGenerators = _field.GetAllGenerators<ParrotGenerator>(GeneratorType.Parrot);
            if (parrots.Count == 0 && parrotGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Parrot));
                _mechanics.Remove(GetMechanic(MechanicType.ParrotGeneration));
            }

            var dragons = _field.GetAllBlockers<Dragon>(Scenes.Match3.Items.ItemId.Dragon);
            if (dragons.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Dragon));
            }

            var owlNewGenerators =
                _field.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);
            if (owlNewGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.OwlNewGeneration));
            }
        }
    }
}

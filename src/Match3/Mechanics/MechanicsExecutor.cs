/*
 * Runs the match-3 mechanics one pass at a time and keeps their state in step with field events.
 * Zenject calls Initialize, which subscribes to three signals and sorts the injected mechanics;
 * Dispose unsubscribes and disposes each mechanic. A generated field marks every mechanic
 * completed and then initializes it. The start of item movement or of damage resets only the
 * field-dependent mechanics. ExecuteMechanics is a coroutine that holds a controls lock while
 * mechanics run, reports back through its callback, and stops early once some mechanic changes the
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.ControlsLocking;
using Match3.Damage.Signals;
using Match3.FieldGeneration.Signals;
using Match3.ItemsMoving.Signals;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Match3.Mechanics
{
    public class MechanicsExecutor : IInitializable, IDisposable
    {
        private FieldHasBeenGenerated _fieldHasBeenGenerated;
        private ItemsMovingHasBeenStarted _itemsMovingHasBeenStarted;
        private DamageProcessHasBeenStarted _damageProcessHasBeenStarted;
        private List<Mechanic> _mechanics;

        public MechanicsExecutor(List<Mechanic> mechanics, FieldHasBeenGenerated fieldHasBeenGenerated, 
            ItemsMovingHasBeenStarted itemsMovingHasBeenStarted, DamageProcessHasBeenStarted damageProcessHasBeenStarted)
        {
            _mechanics = mechanics;
            _fieldHasBeenGenerated = fieldHasBeenGenerated;
            _itemsMovingHasBeenStarted = itemsMovingHasBeenStarted;
            _damageProcessHasBeenStarted = damageProcessHasBeenStarted;
        }

        public void Initialize()
        {
            _fieldHasBeenGenerated += OnFieldHasBeenGenerated;
            _itemsMovingHasBeenStarted += OnItemsMovingHasBeenStarted;
            _damageProcessHasBeenStarted += OnDamageProcessHasBeenStarted;
            
            // OrderBy is stable and compares the MechanicId enum values, so execution follows
            // numeric enum order; two mechanics with the same id keep their injection order.
            _mechanics =_mechanics.OrderBy(m => m.MechanicId).ToList();
        }

        public void Dispose()
        {
            _fieldHasBeenGenerated -= OnFieldHasBeenGenerated;
            _itemsMovingHasBeenStarted -= OnItemsMovingHasBeenStarted;
            _damageProcessHasBeenStarted -= OnDamageProcessHasBeenStarted;
            
            _mechanics.ForEach(mechanic =>
            {
                mechanic.Dispose();
            });
        }

        public bool IsAllMechanicsCompleted()
        {
            // All on an empty list yields true, so a level with no mechanics counts as completed.
            return _mechanics.All(m => m.IsCompleted);
        }

        /// <summary>
        /// Skips mechanics that are null or already completed, runs each remaining one as a nested
        /// coroutine, and returns after the first one that reports a field change; later mechanics
        /// wait for the next call. Each exit path removes the lock and invokes onMechanicFinished
        /// once.
        /// </summary>
        public IEnumerator ExecuteMechanics(Action onMechanicFinished)
        {
            ControlsLocker.AddLockSource(ControlsLockSource.MechanicsExecuting);
            
            foreach (var mechanic in _mechanics)
            {
                if (mechanic == null || mechanic.IsCompleted)
                {
                    continue;
                }

                var isFieldChanged = false;
                // A fresh flag for each mechanic; the mechanic calls this back when it alters the
                // field.
                Action onFieldChanged = () =>
                {
                    isFieldChanged = true;
                };

                yield return mechanic.Execute(onFieldChanged).Execute(ExecutingSpace.Local);

                if (isFieldChanged)
                {
                    ControlsLocker.RemoveLockSource(ControlsLockSource.MechanicsExecuting);
                    onMechanicFinished.Invoke();
                    yield break;
                }
            }
            
            ControlsLocker.RemoveLockSource(ControlsLockSource.MechanicsExecuting);
            onMechanicFinished.Invoke();
        }

        public void ResetMechanics()
        {
            _mechanics.ForEach(c => { c.ResetMechanic(); });
        }

        public void ResetFieldChangingDependentMechanics()
        {
            foreach (var mechanic in _mechanics)
            {
                if (!MechanicsConstants.FieldChangingDependentMechanics.Contains(mechanic.MechanicId))
                {
                    continue;
                }
                
                mechanic.ResetMechanic();
            }
        }
        
        private void OnFieldHasBeenGenerated()
        {
            foreach (var mechanic in _mechanics)
            {
                // Each mechanic is flagged completed before its Initialize runs, so right after
                // generation ExecuteMechanics skips every mechanic that does not clear the flag.
                mechanic.IsCompleted = true;
                mechanic.Initialize();
            }
        }

        private void OnItemsMovingHasBeenStarted()
        {
            ResetFieldChangingDependentMechanics();
        }

        private void OnDamageProcessHasBeenStarted()
        {
            ResetFieldChangingDependentMechanics();
        }
    }
}

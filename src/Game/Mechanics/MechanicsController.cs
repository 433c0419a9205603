using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Field.Signals;
using UnityEngine;
using Zenject;

namespace Game.Mechanics
{
    /// <summary>
    /// Runs the mechanics after each move in the order set by MechanicsView, stopping after the
    /// first one that changes the field.
    /// </summary>
    public class MechanicsController : IMechanicsController, IInitializable, IDisposable
    {
        private readonly MechanicsView _view;
        private readonly List<IMechanic> _mechanics;
        private readonly IFieldModel _fieldModel;
        private readonly FieldChangedSignal _fieldChangedSignal;
        
        public bool IsExecuting { get; private set; }
        
        public MechanicsController(MechanicsView view, List<IMechanic> mechanics, IFieldModel fieldModel, FieldChangedSignal fieldChangedSignal)
        {
            _view = view;
            _mechanics = mechanics;
            _fieldModel = fieldModel;
            _fieldChangedSignal = fieldChangedSignal;
        }

        public void Initialize()
        {
            _fieldChangedSignal.Event += OnFieldChanged;
            foreach (var mechanic in _mechanics)
            {
                // Every mechanic starts as completed, so nothing runs until it is reset.
                mechanic.IsCompleted = true;
                mechanic.Initialize();
            }
        }

        public void Dispose()
        {
            _fieldChangedSignal.Event -= OnFieldChanged;
            _mechanics.ForEach(c => c.Dispose());
        }
        
        public IEnumerator ExecuteMechanics(Action onMechanicFinished)
        {
            IsExecuting = true;
            foreach (var mechanicType in _view.ExecutionOrder)
            {
                IMechanic mechanic = GetMechanic(mechanicType);
                // Completed mechanics are skipped, so each one runs at most once per reset.
                if (mechanic == null || mechanic.IsCompleted)
                {
                    continue;
                }
                
                var isFieldChanged = false;
                Action onFieldChanged = () => { isFieldChanged = true; };
                
                yield return mechanic.Execute(onFieldChanged).Execute(_view);
                // When a mechanic changes the field, the pass ends early and the callback still
                // fires once; the field changes and resets the dependent mechanics, and the next
                // pass starts again from the beginning of the order.
                if (isFieldChanged)
                {
                    IsExecuting = false;
                    onMechanicFinished();
                    yield break;
                }
            }
 
            IsExecuting = false;
            onMechanicFinished();           
        }

        public void ResetMechanics()
        {
            _mechanics.ForEach(c => c.ResetMechanic());
        }

        public void ResetMechanicsDependingOnFieldChanges()
        {
            foreach (var mechanic in _mechanics)
            {
                if (_view.MechanicsDependingOnFieldChanges.Contains(mechanic.MechanicType) == false)
                {
                    continue;
                }
                
                mechanic.ResetMechanic();
            }
        }
        
        public bool IsAllMechanicsCompleted()
        {
            // True when no mechanic is left incomplete, including when the list is empty.
            return _mechanics.FirstOrDefault(c => c.IsCompleted == false) == null;
        }

        private void OnFieldChanged()
        {
            ResetMechanicsDependingOnFieldChanges();
        }
        
        private IMechanic GetMechanic(MechanicType mechanicType)
        {
            return _mechanics.FirstOrDefault(c => c.MechanicType == mechanicType);
        }

        /// <summary>
        /// Drops the mechanics whose items and generators are absent from the level. Remove(null)
        /// does nothing when a mechanic is not registered.
        /// </summary>
        private void FilterMechanics()
        {
            List<Cat> cats = _fieldModel.GetAllBlockers<Cat>(ItemType.Cat);
            List<CatBox> catBoxes = _fieldModel.GetAllMainItems<CatBox>(ItemType.CatBox);
            if (cats.Count == 0 && catBoxes.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Cat));
                _mechanics.Remove(GetMechanic(MechanicType.GoldCat));
                _mechanics.Remove(GetMechanic(MechanicType.CatGeneration));   
            }
            
            List<Owl> owls = _fieldModel.GetAllMainItems<Owl>(ItemType.Owl);
            List<OwlGenerator> owlGenerators = _fieldModel.GetAllGenerators<OwlGenerator>(GeneratorType.Owl);
            if (owls.Count == 0 && owlGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Owl));
                _mechanics.Remove(GetMechanic(MechanicType.OwlGeneration));   
            }
            
            List<Bomb> bombs = _fieldModel.GetAllMainItems<Bomb>(ItemType.Bomb);
            List<BombDropGenerator> bombDropGenerators = _fieldModel.GetAllDropGenerators<BombDropGenerator>(DropGeneratorType.Bomb);
            if (bombs.Count == 0 && bombDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bomb));   
            }
            
            List<DownItem> downItems = _fieldModel.GetAllMainItems<DownItem>(ItemType.DownItem);
            List<DownItemDropGenerator> downItemDropGenerators = _fieldModel.GetAllDropGenerators<DownItemDropGenerator>(DropGeneratorType.DownItem);
            if (downItems.Count == 0 && downItemDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.DownItem));
            }
            
            List<Bug> bugs = _fieldModel.GetAllMainItems<Bug>(ItemType.Bug);
            List<BugGenerator> bugGenerators = _fieldModel.GetAllGenerators<BugGenerator>(GeneratorType.Bug);
            if (bugs.Count == 0 && bugGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Bug));
                _mechanics.Remove(GetMechanic(MechanicType.BugGeneration));
            }
            
            List<Spirit> spirits = _fieldModel.GetAllMainItems<Spirit>(ItemType.Spirit);
            List<SpiritDropGenerator> spiritDropGenerators = _fieldModel.GetAllDropGenerators<SpiritDropGenerator>(DropGeneratorType.Spirit);
            if (spirits.Count == 0 && spiritDropGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Spirit));
            }
            
            List<Sand> sands = _fieldModel.GetAllBlockers<Sand>(ItemType.Sand);
            if (sands.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Sand));   
            }
            
            List<Parrot> parrots = _fieldModel.GetAllMainItems<Parrot>(ItemType.Parrot);
            List<ParrotGenerator> parrotGenerators = _fieldModel.GetAllGenerators<ParrotGenerator>(GeneratorType.Parrot);
            if (parrots.Count == 0 && parrotGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Parrot));
                _mechanics.Remove(GetMechanic(MechanicType.ParrotGeneration));
            }
            
            List<Dragon> dragons = _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon);
            if (dragons.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.Dragon));   
            }

            List<OwlNewGenerator> owlNewGenerators = _fieldModel.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);
            if (owlNewGenerators.Count == 0)
            {
                _mechanics.Remove(GetMechanic(MechanicType.OwlNewGeneration));
            }
        }
    }
}

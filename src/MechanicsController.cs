/*
 * Holds the level's mechanics and runs them one at a time in the order MechanicsView gives. At
 * Initialize it drops every mechanic whose items and generators are absent from the field, marks
 * the rest completed, then initializes them. ExecuteMechanics runs the first mechanic in
 * ExecuteOrders that is present and not completed, then stops, so each call advances at most one
 * mechanic. The reset methods and IsAllMechanicsCompleted work on the same shared _mechanics list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;

public class MechanicsController : IDisposable, IMechanicsController, IInitializable
{
	private readonly MechanicsView _view;
	private readonly List<IMechanic> _mechanics;
	private readonly Field _field;

	/// <summary>
	/// True only while ExecuteMechanics is running a coroutine; it is exposed through IsExecuting.
	/// </summary>
	private bool _isExecuting;

	public MechanicsController(MechanicsView view, List<IMechanic> mechanics, Field field)
	{
		_view = view;
		_mechanics = mechanics;
		_field = field;
	}

	public void Initialize()
	{
		EventSubscriptions.Add<EventHandlers.GameEventHandlers.FieldHasBeenChangedHandler>();
		// Filtering comes first, so removed mechanics are never initialized and Dispose never
		// reaches them.
		FilterMechanics();
		foreach (var mechanic in _mechanics)
		{
			// Every mechanic starts completed, so ExecuteMechanics skips it until something marks
			// it incomplete again.
			mechanic.IsCompleted = true;
			mechanic.Initialize();
		}
	}

	public void Dispose()
	{
		EventSubscriptions.Remove<EventHandlers.GameEventHandlers.FieldHasBeenChangedHandler>();
		_mechanics.ForEach(c => c.Dispose());
	}

	public bool IsExecuting => _isExecuting;

	/// <summary>
	/// Example: Sand is completed and DownItem is not, so DownItem runs, the callback fires and the
	/// coroutine ends. Bomb and the types after it wait for the next call.
	/// </summary>
	public IEnumerator ExecuteMechanics(Action onMechanicFinished)
	{
		_isExecuting = true;
		foreach (var mechanicType in _view.ExecuteOrders)
		{
			var mechanic = GetMechanic(mechanicType);
			// A type with no mechanic in the list, because it was filtered out or never supplied,
			// is passed over.
			if (mechanic == null || mechanic.IsCompleted)
			{
				continue;
			}

			// The mechanic's coroutine runs on the view's MonoBehaviour, and this coroutine
			// resumes only after that one finishes.
			yield return _view.StartCoroutine(mechanic.Execute());
			_isExecuting = false;
			onMechanicFinished.Invoke();
			yield break;
		}

		// The callback is still invoked when no mechanic was pending.
		_isExecuting = false;
		onMechanicFinished.Invoke();
	}

	public void ResetMechanics()
	{
		_mechanics.ForEach(c => c.ResetMechanic());
	}

	public void ResetMechanicsDependingOnFieldChanges()
	{
		foreach (var mechanic in _mechanics)
		{
			// Only the types listed in MechanicsDependingOnFieldChanges are reset; the others keep
			// their IsCompleted state.
			if (!_view.MechanicsDependingOnFieldChanges.Contains(mechanic.MechanicType))
			{
				continue;
			}

			mechanic.ResetMechanic();
		}
	}

	public bool IsAllMechanicsCompleted()
	{
		// An empty list counts as all completed.
		var mechanic = _mechanics.FirstOrDefault(c => !c.IsCompleted);
		return mechanic == null;
	}

	private IMechanic GetMechanic(MechanicType mechanicType)
	{
		// Returns null when the type is absent. The Remove calls below then remove nothing.
		return _mechanics.FirstOrDefault(c => c.MechanicType == mechanicType);
	}

	/// <summary>
	/// Each block removes a mechanic group when the field has neither its items nor its generators.
	/// Spirit and Sand are checked only by their items.
	/// </summary>
	private void FilterMechanics()
	{
		var cats = _field.GetAllBlockers<Cat>(ItemType.Cat);
		var catBoxes = _field.GetAllMainItems<CatBox>(ItemType.CatBox);
		if (cats.Count == 0 && catBoxes.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Cat));
			_mechanics.Remove(GetMechanic(MechanicType.GoldCat));
			_mechanics.Remove(GetMechanic(MechanicType.CatGeneration));
		}

		var owls = _field.GetAllMainItems<Owl>(ItemType.Owl);
		var owlGenerators = _field.GetAllGenerators<OwlGenerator>(GeneratorType.Owl);
		if (owls.Count == 0 && owlGenerators.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Owl));
			_mechanics.Remove(GetMechanic(MechanicType.OwlGeneration));
		}

		var bombs = _field.GetAllMainItems<Bomb>(ItemType.Bomb);
		var bombGenerators = _field.GetAllDropGenerators<BombDropGenerator>(DropGeneratorType.Bomb);
		if (bombs.Count == 0 && bombGenerators.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Bomb));
		}

		var downItems = _field.GetAllMainItems<DownItem>(ItemType.DownItem);
		var downItemsGenerator =
			_field.GetAllDropGenerators<DownItemDropGenerator>(DropGeneratorType.DownItem);
		if (downItems.Count == 0 && downItemsGenerator.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.DownItem));
		}

		var bugs = _field.GetAllMainItems<Bug>(ItemType.Bug);
		var bugGenerators = _field.GetAllGenerators<BugGenerator>(GeneratorType.Bug);
		if (bugs.Count == 0 && bugGenerators.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Bug));
			_mechanics.Remove(GetMechanic(MechanicType.BugGeneration));
		}

		var spirit = _field.GetAllMainItems<Spirit>(ItemType.Spirit);
		if (spirit.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Spirit));
		}

		var sand = _field.GetAllBlockers<Sand>(ItemType.Sand);
		if (sand.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Sand));
		}

		var parrots = _field.GetAllMainItems<Parrot>(ItemType.Parrot);
		var parrotGenerators = _field.GetAllGenerators<ParrotGenerator>(GeneratorType.Parrot);
		if (parrots.Count == 0 && parrotGenerators.Count == 0)
		{
			_mechanics.Remove(GetMechanic(MechanicType.Parrot));
			_mechanics.Remove(GetMechanic(MechanicType.ParrotGeneration));
		}
	}
}

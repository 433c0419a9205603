// The game's own coroutine helpers (no file of the project held them), written from their callers:
// routine.Execute(), routine.Execute(owner), routine.Execute(ExecutingSpace.Local), CoroutineExtensions.Execute(...),
// coroutine.StopExecuting(owner) and CoroutineExtensions.StopExecuting(coroutine).
using System.Collections;
using UnityEngine;
using Utils.Extensions.Coroutines;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours. Global coroutines run on a runner
/// kept across scene loads; Local ones run on a runner of the current scene and stop when the
/// scene goes. Given an owner, the coroutine runs on the owner and stops with it.
/// </summary>
public static class CoroutineExtensions
{
    private static CoroutineRunner _globalRunner;
    private static CoroutineRunner _localRunner;

    public static Coroutine Execute(this IEnumerator routine)
    {
        return Execute(routine, ExecutingSpace.Global);
    }

    public static Coroutine Execute(this IEnumerator routine, ExecutingSpace space)
    {
        return GetRunner(space).StartCoroutine(routine);
    }

    public static Coroutine Execute(this IEnumerator routine, MonoBehaviour owner)
    {
        return owner.StartCoroutine(routine);
    }

    /// <summary>
    /// Stops a coroutine started with Execute() (global space); null is ignored.
    /// </summary>
    public static void StopExecuting(this Coroutine coroutine)
    {
        StopExecuting(coroutine, ExecutingSpace.Global);
    }

    public static void StopExecuting(this Coroutine coroutine, ExecutingSpace space)
    {
        if (coroutine != null)
        {
            GetRunner(space).StopCoroutine(coroutine);
        }
    }

    public static void StopExecuting(this Coroutine coroutine, MonoBehaviour owner)
    {
        if (coroutine != null)
        {
            owner.StopCoroutine(coroutine);
        }
    }

    private static CoroutineRunner GetRunner(ExecutingSpace space)
    {
        if (space == ExecutingSpace.Global)
        {
            if (!_globalRunner)
            {
                _globalRunner = new GameObject("GlobalCoroutines").AddComponent<CoroutineRunner>();
                Object.DontDestroyOnLoad(_globalRunner.gameObject);
            }
            return _globalRunner;
        }
        if (!_localRunner)
        {
            _localRunner = new GameObject("LocalCoroutines").AddComponent<CoroutineRunner>();
        }
        return _localRunner;
    }

    /// <summary>
    /// The component the coroutines run on.
    /// </summary>
    private class CoroutineRunner : MonoBehaviour
    {
    }
}

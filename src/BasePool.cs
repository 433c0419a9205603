/*
 * Keeps inactive prefab instances under this object and hands them out on demand. When the pool is
 * empty, it first creates one through the injected instantiator. Taken instances are activated,
 * and released ones are deactivated and pushed back, either at once or after a delay. The list
 * works as a stack, so the most recently released instance is reused first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public abstract class BasePool<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    protected GameObject _prefab;

    [Inject]
    private IInstantiator _instantiator;

    protected List<T> _pool = new List<T>();

    protected BasePool()
    {
    }

    public T GetInstance()
    {
        if (_pool.Count == 0)
        {
            CreateInstance();
        }

        var instance = _pool[_pool.Count - 1];
        _pool.RemoveAt(_pool.Count - 1);
        instance.gameObject.SetActive(true);
        return instance;
    }

    public void ReleaseInstance(T instance)
    {
        _pool.Add(instance);
        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// The delay is counted with WaitForSeconds, so it runs on scaled game time; the release itself
    /// is the same as the immediate overload.
    /// </summary>
    public void ReleaseInstance(T instance, float delay)
    {
        CoReleaseInstance(instance, delay).Execute(this);
    }

    protected void CreateInstance()
    {
        GameObject go = _instantiator.InstantiatePrefab(_prefab);
        go.gameObject.SetActive(false);
        go.transform.parent = transform;
        T mb = go.GetComponent<T>();
        _pool.Add(mb);
    }

    private IEnumerator CoReleaseInstance(T instance, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReleaseInstance(instance);
    }
}

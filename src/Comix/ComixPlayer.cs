/*
 * Runs its serialized comic steps in list order after a one-second pause, then calls the
 * completion callback if one was given; Awake first hides every step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utils.Extensions.Coroutines;
using UnityEngine;
using Utils;

namespace Comix
{
    public class ComixPlayer : MonoBeh
    {
        [SerializeField] private List<ComixStep> _steps = new List<ComixStep>();

        public IEnumerator CoPlay(Action onComplete)
        {
            yield return new WaitForSeconds(1f);
            
            foreach (var step in _steps)
            {
                // The step's coroutine is started through Execute on this component, and its
                // result is yielded before the loop moves to the next step.
                yield return step.CoPlay().Execute(this);
            }
            
            onComplete?.Invoke();
        }

        private void Awake()
        {
            _steps.ForEach(s => s.Initialize());
        }
    }
}

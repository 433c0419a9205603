// The game's own code, written from its callers: MailWindowBasePanel reports the start and end of
// an accept request to it and waits for OnAnimationFinished before it goes on.
using System;
using UnityEngine;

/// <summary>
/// Shows that a server operation is running and ends with its result; OnAnimationFinished tells
/// whether it succeeded once the indication is over. Without art there is nothing to animate, so
/// the end is reported at once.
/// </summary>
public class BaseAsyncIndication : MonoBehaviour
{
    public event Action<bool> OnAnimationFinished;

    public bool IsInProgress { get; private set; }

    public virtual void ReportOperationStart()
    {
        IsInProgress = true;
    }

    public virtual void ReportOperationEnd(bool success)
    {
        IsInProgress = false;
        if (OnAnimationFinished != null)
        {
            OnAnimationFinished(success);
        }
    }
}

/*
 * Keeps a flag for a share toggle the user turned off and clears it after a pause longer than
 * fifteen seconds. SaveAppPausedTime must run on pause, before TryToResetToggleValueAfterUnpause
 * runs on resume.
 */
using System;
using UnityEngine;
using Zenject;

public class LevelWinWindowDataController : IInitializable
{
    private const double ResetPeriodInSeconds = 15;

    bool _isUserTurnedOffShareToggle;

    public LevelWinWindowDataController()
    {
        
    }

    public void Initialize()
    {
        
    }

    private DateTime _appPausedTime;

    public bool IsUserTurnedOffShareToggle
    {
        get { return _isUserTurnedOffShareToggle; }
        set { _isUserTurnedOffShareToggle = value; }
    }

    public void SaveAppPausedTime()
    {
        _appPausedTime = DateTime.Now;
    }

    public void TryToResetToggleValueAfterUnpause()
    {
        if (!_isUserTurnedOffShareToggle)
            return;

        // A 20-second pause clears the flag, and a pause of exactly 15 seconds keeps it.
        if ((DateTime.Now - _appPausedTime).TotalSeconds > ResetPeriodInSeconds)
            _isUserTurnedOffShareToggle = false;
    }
}

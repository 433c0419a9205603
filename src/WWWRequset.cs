/*
 * Runs one WWW request on its own GameObject and reports through a callback: true with the
 * finished request, or false once 15 seconds have passed. Init must be called before the first
 * Update, which reads www every frame. A null form makes a GET request; otherwise the form is
 * posted.
 */
using System;
using UnityEngine;

public class WWWRequset:MonoBehaviour
{
    private const float TIMEOUT = 15;

    private WWW www;
    private Action<bool,WWW> _callback;
    private float _timer;


    public void Init(string Url, WWWForm form, Action<bool,WWW> callback )
    {
        if (form == null)
        {
            www= new WWW(Url);
        }
        else
         www = new WWW(Url, form);
        _callback = callback;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // Both outcomes destroy the GameObject. Destroy takes effect at the end of the frame, so
        // the callback still runs after it on the done path.
        _timer+=Time.deltaTime;
        if(_timer<TIMEOUT)
        {
            if (www.isDone)
            {
                DestroyObject(gameObject);
                if (_callback != null)
                    _callback(true, www);
            }
        }
        else
        {
            if (_callback != null)
                _callback(false, www);
            DestroyObject(gameObject);
            Debug.LogWarning("www timeout: " + www.url);
		}
    }
}

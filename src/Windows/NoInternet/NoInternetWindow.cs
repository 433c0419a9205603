/*
 * Offline notice window; all of its behavior comes from BaseWindow.
 */
using UnityEngine;

namespace Windows.NoInternet
{
    public class NoInternetWindow : BaseWindow
    {
        
    }
}

/*
 * Signal carrying a string and a loaded avatar Texture2D.
 */
using UnityEngine;
using Zenject;

namespace SocialNetworks.Signals
{
    public class UserAvatarHasBeenLoaded : Signal<UserAvatarHasBeenLoaded, string, Texture2D>
    {
    }
}

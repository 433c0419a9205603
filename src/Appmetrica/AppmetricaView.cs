/*
 * Inspector-filled holder for the AppMetrica platform prefabs; AppmetricaController spawns the
 * Android one.
 */
using UnityEngine;

namespace Appmetrica
{
    
    public class AppmetricaView : MonoBehaviour
    {
        public GameObject AppmetricaAndroidPrefab;
        public GameObject AppmetricaIOSPrefab;
    }
}

/*
 * Scene component holding the AppMetrica prefabs for Android and iOS.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Appmetrica
{
    public class AppmetricaView : MonoBehaviour
    {
        public GameObject AppmetricaAndroidPrefab;
        public GameObject AppmetricaIOSPrefab;
    }
}

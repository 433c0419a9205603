// The game's own scene object for local notifications (no file of the project held it): GlobalInstaller binds the
// one found in the scene; no caller uses a member of it.
using UnityEngine;

public class NotificationSenderView : MonoBehaviour
{
}

/*
 * Unity component holding the installed version string, which ApplicationUpdateController reads as
 * CurrentVersion.
 */
using UnityEngine;

public class ApplicationUpdateView : MonoBehaviour
{
    public string CurrentVersion;
}

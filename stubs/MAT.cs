// Stand-in for MAT (MobileAppTracking's Unity plug-in), the component PluginsManager adds: it logs that it
// started and tracks nothing.
using UnityEngine;

public class MAT : MonoBehaviour
{
    void Awake() { Debug.Log("MAT: tracking is off here"); }
}

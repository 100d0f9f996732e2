// Stand-in for the MinimalSensorCamera gyroscope plug-in (a device): a behaviour whose enabled flag
// is all that the game uses.
using UnityEngine;

public class MinimalSensorCamera : MonoBehaviour { }

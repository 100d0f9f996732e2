using UnityEngine;

/// <summary>
/// Static values for debugging. numberofKill counts each Death coroutine run.
/// </summary>
public class debug : MonoBehaviour {

    public static string LastDead;
    public static string LastSpawner;
    public static int numberofKill;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class lookatObj : MonoBehaviour {

    public Transform target;
    	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Faces target every frame; target must be assigned.
        transform.LookAt(target.position);
	}
}

using UnityEngine;
using UnityEngine.AI;

// Requires that the GameObject has a NavMeshAgent attached, and adds one automatically if not.
[RequireComponent(typeof(NavMeshAgent))]
public class NavigationScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Takes no arguments; calling it changes nothing in this component.
	/// </summary>
	public void DealDamage() {
	}
	
	public void TakeDamage() {
	}
}

/*
 * After GrenadeThrown, waits explosionTime seconds and plays the first child's ParticleSystem and
 * this object's AudioSource. It then sends recieveDamage with damage to every collider within
 * radius of the grenade.
 */
using UnityEngine;
using System.Collections;

public class grenade : MonoBehaviour {

    public float explosionTime;
    public float damage;
    public float radius;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GrenadeThrown()
    {
        StartCoroutine(grenadeCorut());
    }

    IEnumerator grenadeCorut()
    {
        yield return new WaitForSeconds(explosionTime);
        var particel = transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
        particel.Play(true);
        
        GetComponent<AudioSource>().Play();
        
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
        for (int i = 0; i < hitColliders.Length; i++)
        {

            // Receivers without recieveDamage are skipped; an object with several colliders in
            // range gets the message once per collider.
            hitColliders[i].SendMessage("recieveDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}

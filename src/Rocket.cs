/*
 * Moves a pooled rocket in a straight line and explodes it on its first trigger contact.
 * PlayerShooting sends Shoot with a direction and expPos with the aimed hit, and the ShootRocket
 * coroutine then advances the rocket each frame until its lifetime runs out. On contact the rocket
 * hides its mesh and trails, plays the explosion sound, shows a pooled explosion at the stored
 * hit, and sends recieveDamage to the struck root and to roots in range. It deactivates itself
 * four seconds later, and OnEnable restores its visuals for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rocket : MonoBehaviour {
		
		public AudioClip ExplosionSFX;
		
		public float speed;
		public Transform TrailEffects;
		public GameObject particleEffects;
		private Vector3 Dir;
		
		public float lifetime;
		private float lt;
		
		private int expIndex;
		
		private RaycastHit ExplosionHit;
		
		private AudioSource audioSorce;
		
		private MeshRenderer mr;
		private bool alreadyHited;
		/// <summary>
		/// OnEnable runs before Start on first activation, so mr may still be null there.
		/// </summary>
		void Start () {
				audioSorce = GetComponent<AudioSource> ();
				// Each rocket starts from the shared explosion index and then steps its own copy
				// through 0 to 2.
				expIndex = PullManager.ExplosionIndexControll;
				mr = GetComponent<MeshRenderer> ();
		}
		
		
		void OnEnable () {
				alreadyHited = false;
				if (mr != null) {
						mr.enabled = true;
				}
				TrailEffects.gameObject.SetActive (true);
				particleEffects.SetActive (true);
		}
		
		public void Shoot (Vector3 dir) {
				
				// lt is an absolute end time, so the rocket flies for lifetime seconds.
				lt = lifetime + Time.time;
				Dir = dir;
				StartCoroutine ("ShootRocket");
		}
		
		IEnumerator ShootRocket () {
	
				while (lt > Time.time) {
						transform.position += speed * Time.deltaTime * Dir;
						yield return null;
				}
				
				gameObject.SetActive (false);
		}
		
		public void expPos (RaycastHit pos) {
				ExplosionHit = pos;
		}
		
		void OnTriggerEnter (
				Collider other
		) {
				// alreadyHited keeps further triggers from exploding the rocket again until
				// WaitAfewSecond or OnEnable clears it.
				if (!alreadyHited) {
		
						alreadyHited = true;
			
						mr.enabled = false;
						TrailEffects.gameObject.SetActive (false);
						particleEffects.SetActive (false);
			
						expIndex += 1;
			
			
						audioSorce.clip = ExplosionSFX;
						audioSorce.Play ();
			
			
						if (expIndex > 2) {
								expIndex = 0;
						}
			
						//disabling and Enabling the explosion
            
                
                
						GameObject go = PullManager.ExplosionPull [expIndex];
						// Placed at the aimed surface passed in by expPos rather than at the
						// trigger contact.
						go.transform.position = ExplosionHit.point;
						go.transform.rotation = Quaternion.LookRotation (ExplosionHit.normal);
						go.SetActive (true);
						go.GetComponent<ParticleSystem> ().Play ();
                
                
						if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "Ground" || other.gameObject.tag == "Vehicle") {

								GameObject hitObject = other.gameObject.transform.root.gameObject;
                
                
                
								// DontRequireReceiver lets objects without recieveDamage be
								// skipped without an error.
								hitObject.SendMessage ("recieveDamage", new Vector3 (1400, 0, 1), SendMessageOptions.DontRequireReceiver);
                
								//for giving the explosion a reel explosion effect 
								//we where getting all the object in the explosion radius
                
								Collider[] colliders = Physics.OverlapSphere (ExplosionHit.point, 18);
								// Every root within 18 units, including the direct target, also
								// gets the splash message, once however many colliders it has.
								HashSet<GameObject> splashed = new HashSet<GameObject> ();
								for (int i = 0; i < colliders.Length; i++) {
										if (splashed.Add (colliders [i].transform.root.gameObject))
												colliders [i].transform.root.gameObject.SendMessage ("recieveDamage", new Vector3 (400, 0, 0), SendMessageOptions.DontRequireReceiver);
								}
                
                
                
						}         
						// Stops the flight so the hidden rocket stays where it hit.
						StopCoroutine ("ShootRocket");
            
						StartCoroutine ("WaitAfewSecond");

				}
		}
  
		/// <summary>
		/// Keeps the object active long enough for the explosion sound to play, then returns it to
		/// the pool.
		/// </summary>
		IEnumerator WaitAfewSecond () {
				yield return new WaitForSeconds (4f);
				audioSorce.Stop ();
				alreadyHited = false;
				gameObject.SetActive (false);
	
		}
}

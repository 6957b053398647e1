/*
 * Wrecks a car on its first hard impact. A collision whose relative speed exceeds 11 units per
 * second pushes the body with an explosion force and marks the car as exploded. It then adds a
 * crash to the shared game state, swaps in the wreck material and spawns explosion and spark
 * effects with a one-shot sound.
 */
using System;
using UnityEngine;

[Serializable]
public class CarExploScript : MonoBehaviour {
	public Transform explosion;
	public Transform exploSparks;
	public AudioClip exploSound;
    /// <summary>
    /// Latches after the first qualifying impact, so a car explodes at most once and later
    /// collisions return immediately.
    /// </summary>
    bool exploded = false;
    public Material explodedMaterial;
    public GameObject gameState;
    public float timeOut = 1f;
    public bool detachChildren = false;
    Transform explo;
    Transform sparks;
	
	public void OnCollisionEnter(Collision collision)
    {
        if (exploded) return;
        foreach (ContactPoint contact in collision.contacts)
        {
            // relativeVelocity is the same for every contact of this collision, so the first
            // contact decides: a 12 unit/s hit explodes, a 10 unit/s hit does not.
            if(collision.relativeVelocity.magnitude > 11)
            {
                rigidbody.AddExplosionForce(5000, contact.point, 5, 3);
                exploded = true;
                if(gameState != null)
                {
                    GameStateScript.main.playerCrashedCars += 1;
                }
                shoot();
                break;
            }
        }
    }
	
	public void FixedUpdate(){}
	
	public void shoot()
    {
		renderer.material = explodedMaterial;
		explo = (Transform)Instantiate(explosion, transform.position, transform.rotation);
		sparks = (Transform)Instantiate(exploSparks, transform.position, transform.rotation);
		OneShotAudio.Play(exploSound, transform.position, 1f, 0.05f);
	}
	
	public void DestroyNow(){ DestroyObject(explo.gameObject); }
}

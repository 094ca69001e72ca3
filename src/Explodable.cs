/*
 * Makes an object catch fire when hitbyFire is called. Unless canBurnOnly is set, it then explodes
 * after blowTimer seconds. The explosion pushes nearby rigidbodies, turns off this object's
 * colliders, and adds to the shared quest counter and score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explodable : MonoBehaviour {

    public GameObject firePrefab;
    public float blowTimer = 3;
    public AudioClip explodeSound;
    public bool canBurnOnly;
    public GameObject explosionPrefab;

    public float explosionRadius = 3.0f;
    public float explosiveForce = 1000.0f;
    public float upwardsForce = 500.0f;

    GameObject fire;
    AudioSource audioSource;
    /// <summary>
    /// Each call spawns its own fire and, for explosive objects, starts its own countdown.
    /// </summary>
    public void hitbyFire()
    {
        if(firePrefab)
        fire=Instantiate(firePrefab, transform.position, firePrefab.transform.rotation);

        if(!canBurnOnly)
            StartCoroutine(waitAndExplode(blowTimer));

    }


    /// <summary>
    /// With the default blowTimer of 3, the object explodes 3 s after ignition and is removed 10 s
    /// after that, which leaves time for the sound to play.
    /// </summary>
    IEnumerator waitAndExplode(float blowTimer)
	{
        yield return new WaitForSeconds(blowTimer);
        explode();
        if (!audioSource)
            audioSource = GetComponent<AudioSource>();
        if (audioSource)
            audioSource.PlayOneShot(explodeSound);
        Destroy(gameObject,10);
        
    }


	/// <summary>
	/// A direct call skips the sound and the delayed Destroy that the countdown adds.
	/// </summary>
	public void explode()
	{
		Destroy (fire);
		Instantiate(explosionPrefab,transform.position,Quaternion.identity);
		Vector3 explosionPos = transform.position;
		// This object's own colliders are still enabled here, so its own rigidbody is pushed too.
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		foreach (Collider hit in colliders) {
			Rigidbody rb = hit.GetComponent<Rigidbody>();

			if (rb != null)
				rb.AddExplosionForce(explosiveForce, explosionPos, explosionRadius, upwardsForce, ForceMode.Impulse);
		}

		// In quests 6 and 11 an exploded object counts toward enemyDead.
		if (QuestManager.instance.currentQuest == 6 || QuestManager.instance.currentQuest == 11) {

			QuestManager.instance.enemyDead++;
		}

		// With its colliders turned off, the wreck no longer blocks or triggers anything during
		// the 10 s before it is removed.
		foreach (Collider col in GetComponentsInChildren<Collider>()) {
			col.enabled = false;
		}

		QuestManager.currentScore = QuestManager.currentScore + 100;
		GamePlay.GP.currentPointsText.text =QuestManager.currentScore.ToString();
	}
}

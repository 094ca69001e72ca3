/*
 * Pushes this object away from the tagged Player with a random impulse of 50 to 80 when the
 * component starts, so the body is flung off.
 */
using UnityEngine;

public class DeadbodyRagdoll : MonoBehaviour {

    public Transform player;
    public float forceIntensity;

    void Start()
    {
        print("rd start");
        player= GameObject.FindGameObjectWithTag("Player").transform;
        if (player)
        {
            print("FORCE!!!");
            // The direction is normalized, so only the random range sets the strength. The impulse
            // mode applies it at once, so it acts like a hit rather than steady thrust.
            GetComponent<Rigidbody>().AddForce((transform.position - player.position).normalized * Random.Range(50f, 80f), ForceMode.Impulse);
        }
    }
}

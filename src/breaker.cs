/*
 * Logs the name of each building-tagged collider that enters this trigger.
 */
using UnityEngine;

public class breaker : MonoBehaviour {

    void Start () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "building")
        {
            print(other.name);
        }
    }
}

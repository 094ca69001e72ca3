/*
 * Marks a prop as destroyed when it appears. It sets the tag to "Props" and, if a popup prefab is
 * set, adds Gain to the shared score and shows a green "+Gain" popup. Two seconds later it turns
 * off the box collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropsDestroyer : MonoBehaviour {

    public GameObject popUp;
    public int Gain;
    GameObject Player;
    QuestManager QM;

    /// <summary>
    /// Start is a coroutine, so the score is added on the object's first frame and the collider is
    /// turned off two seconds later.
    /// </summary>
    IEnumerator Start()
    {
        tag = "Props";
        QM = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        if (!Player)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }

		if (popUp) {
			// For example, with Gain 25 and a score of 300, the score becomes 325 and the popup
			// reads "+25".
			QuestManager.currentScore = QuestManager.currentScore + Gain;
			GamePlay.GP.currentPointsText.text = QuestManager.currentScore.ToString ();
			Transform damagePop = Instantiate (popUp.transform, transform.position, transform.rotation);
			damagePop.GetComponent<DamagePopupC> ().damage = "+" + Gain.ToString ();
			damagePop.GetComponent<DamagePopupC> ().fontStyle.normal.textColor = Color.green;
		}
        if (GetComponent<BoxCollider>())
        {
            yield return new WaitForSeconds(2);
            GetComponent<BoxCollider>().enabled = false;
        }
    }


}

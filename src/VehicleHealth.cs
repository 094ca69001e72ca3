/*
 * Watches Health each frame and, the first time it reaches zero or below, tears the object down
 * according to its tag. A "building" gets physics, dust, an Exploder split, sound and removal
 * after 7 s. A "Vehicle" hands off to DestroyObjectC and stops patrolling. Both add 50 points, and
 * each feeds a different quest counter.
 */
using UnityEngine;

public class VehicleHealth: MonoBehaviour {

	/// <summary>
	/// Health is public and is only read here. Start overwrites any inspector value with 100.
	/// </summary>
	public int Health; 
    public GameObject DustStorm;
    public AudioClip destroySound;
    public GameObject PointingTarget;
	bool destroyed;
	QuestManager QM;
	AudioSource source;

	private int maxHealth=100;

    void Start()
	{
		QM = FindObjectOfType(typeof(QuestManager)) as QuestManager;
		Health = maxHealth;

        // The destroy sound plays through PointingTarget's AudioSource, so with no target the
        // destruction is silent.
        if(PointingTarget)
        if (PointingTarget.GetComponent<AudioSource>())
        {
            source = PointingTarget.GetComponent<AudioSource>();
        }
	}

	void Update()
	{
		// destroyed stays true after the first pass, so destruction never repeats; other tags only
		// set destroyed.
		if (Health <= 0 && !destroyed) {
			destroyed = true;
			if (tag == "building") {
				// Turning off kinematic and turning on gravity lets the building fall under
				// physics while it breaks up.
				GetComponent<Rigidbody> ().useGravity = true;
				GetComponent<Rigidbody> ().isKinematic = false;
                if (DustStorm)
                {
                    DustStorm.SetActive(true);
                }
                Exploder.Utils.ExploderSingleton.ExploderInstance.ExplodeObject(gameObject);
                if (source)
                    source.PlayOneShot(destroySound);
                if (GetComponent<Animator>())
				{
					GetComponent<Animator> ().enabled = true;
				}
				if (GetComponent<BoxCollider> ()) {
					GetComponent<BoxCollider> ().enabled = false;
				}


				QuestManager.currentScore = QuestManager.currentScore + 50;
				GamePlay.GP.currentPointsText.text =QuestManager.currentScore.ToString();

				// Only quests 6, 8, 11 and 13 count a fallen building as an enemy kill.
				if (QuestManager.instance.currentQuest == 6 || QuestManager.instance.currentQuest == 8 || QuestManager.instance.currentQuest == 11 || QuestManager.instance.currentQuest == 13) {
					QM.enemyDead++;
                }
                print("6");
                if (source) {
                    // After the one-shot, this also starts the source's own assigned clip.
                    source.Play();
                }
				Destroy(gameObject,7.0f);
               
			} else if (tag == "Vehicle") {
				if (GetComponent<DestroyObjectC> ()) {
					GetComponent<DestroyObjectC> ().enabled = true;
				}
				if (GetComponent<PatrollingAiC> ()) {
					GetComponent<PatrollingAiC> ().enabled = false;
				}
				QuestManager.currentScore = QuestManager.currentScore + 50;
				GamePlay.GP.currentPointsText.text =QuestManager.currentScore.ToString();
                print("7");
                // Vehicles feed objectDestroyed, not enemyDead, in every quest, and the object is
                // not destroyed here.
                QM.objectDestroyed++;
			}
        }
	}
}

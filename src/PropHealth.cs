using UnityEngine;

public class PropHealth : MonoBehaviour {
    public int health = 100;
    public int healthGain;
    public GameObject damagePopup;

    public void damage(int amount) {
        health -= amount;

        // Death runs before scoring, so the killing hit still awards points and shows its popup.
        if (health <= 0) {
            propDeath();
        }

        // Without a popup prefab, the hit awards no score at all, not just no popup.
        if (!damagePopup) {
            return;
        }
        
        // Increase global score by the points this prop gives
        QuestManager.currentScore += healthGain;
        GamePlay.GP.currentPointsText.text = QuestManager.currentScore.ToString();

        // Show how much the player gained from the prop
        Transform damagePop = Instantiate(damagePopup.transform, transform.position, transform.rotation);

        damagePop.GetComponent<DamagePopupC>().damage = "+" + healthGain.ToString();
        damagePop.GetComponent<DamagePopupC>().fontStyle.normal.textColor = Color.green;
    }

    void propDeath() {
        //Count the prop as a defeated enemy for quests 8 and 13
        if (QuestManager.instance.currentQuest == 8 || QuestManager.instance.currentQuest == 13) {
            QuestManager.instance.enemyDead++;
        }

        GetComponent<Explodable>().explode();
    }
}

/*
 * Shows a random tip on the loading screen, fills the bar, and loads the Gameplay scene after one
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading : MonoBehaviour
{
    public GameObject tipsPnl;
    public Image LoadingBar;

    public Text tipsTextField;
    public string[] Tips;

    int questNo;
    IEnumerator Start()
    {


        tipsPnl.SetActive(true);
        showTips();
        questNo = PlayerPrefs.GetInt("currentQuest");
        // The bar animates in Update during this wait. The scene switch happens whether or not the
        // bar is full.
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("Gameplay");

    }



    void Update()
    {
        // From 0 the bar rises by 0.1 each frame until it passes 0.9, so it fills within about ten
        // frames.
        if (LoadingBar.fillAmount <= 0.9f)
        {
            LoadingBar.fillAmount += 0.1f;
        }
    }



    void showTips()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length
        // minus 1, and Tips needs at least one entry.
        tipsTextField.text = Tips[Random.Range(0, Tips.Length)];
    }
}

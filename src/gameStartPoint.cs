using UnityEngine;

/// <summary>
/// Leads from the main menu to the skin shop, which stands hidden in the same scene.
/// </summary>
public class gameStartPoint : MonoBehaviour {

    public GameObject Menu, InApp;

    public void gotoInApp()
    {
        Menu.SetActive(false);
        InApp.SetActive(true);
    }
}

// Stand-ins for the outside assets the scripts call, not the assets themselves: ControlFreak2's input
// (the keys the host presses), the ConsoliAds ad service (shows no ad), bl_MiniMap (an empty component),
// Exploder's mesh shattering (prints the object), and the kit components StatusC, DamagePopupC,
// DestroyObjectC and PatrollingAiC (their fields only).
using System;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static KeyCode tapped;
        static int frame = -1;

        /// <summary>For the host: the key is held in the next frame and let go in the frame after.</summary>
        public static void Tap(KeyCode key)
        {
            tapped = key;
            frame = Time.frameCount + 1;
        }

        public static bool GetKeyUp(KeyCode key) => tapped == key && frame + 1 == Time.frameCount;
    }
}

namespace Exploder.Utils
{
    public class ExploderSingleton
    {
        public static ExploderSingleton ExploderInstance = new ExploderSingleton();
        public void ExplodeObject(GameObject obj) => Console.WriteLine("Exploder: " + obj.name + " shatters");
    }
}

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("Ad: interstitial " + sceneIndex + " asked for");

    /// <summary>Shows no video and reports it watched to the end.</summary>
    public void ShowRewardedVideo(Action onWatched)
    {
        Console.WriteLine("Ad: rewarded video asked for");
        onWatched();
    }
}

public class bl_MiniMap : MonoBehaviour { }

public class StatusC : MonoBehaviour
{
    public int health, maxHealth, mana, maxMana;
}

public class DamagePopupC : MonoBehaviour
{
    public string damage;
    public GUIStyle fontStyle = new GUIStyle();
}

public class DestroyObjectC : MonoBehaviour { }
public class PatrollingAiC : MonoBehaviour { }

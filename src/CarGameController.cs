using TJ.DevKit;
using UnityEngine;

/// <summary>
/// Scene singleton of the game: its guide step, the ad buttons and the game's event dispatcher.
/// </summary>
public class CarGameController : MonoBehaviour
{
    public static CarGameController Instance;
    public static EventDispatcher EventDispatcher = new EventDispatcher();

    //引导步骤
    public int isGuide;

    private void Awake()
    {
        Instance = this;
        // A finished guide is step 2, the step the check-in waits for.
        if (GameData.Instance.waterParkMessage.Guide == "1")
        {
            isGuide = 2;
        }
    }

    // An ad button shows only where the ad configuration allows ads.
    public void AdObjActive(GameObject obj)
    {
        obj.SetActive(TJCfg.adOpen);
    }
}

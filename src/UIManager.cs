using UnityEngine;

public enum PanelType
{
    MainPanel
}

/// <summary>
/// Scene singleton that hands out the UI panels, wired in PanelType order.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public MonoBehaviour[] panels;

    private void Awake()
    {
        Instance = this;
    }

    public MonoBehaviour GetPanel(PanelType type)
    {
        return panels[(int)type];
    }
}

// Stand-ins for the NGUI types the game calls: UISprite, UIButton, UIGrid (lays its active
// children out in cells), UIProgressBar (value in steps), UICamera (ray casts against colliders on
// the UI layer) and TweenRotation (a Behaviour). No rendering.
using UnityEngine;

public class UISprite : Behaviour
{
    public string spriteName = string.Empty;
    public override string ToString() { return "UISprite " + spriteName; }
}

public class UIButton : Behaviour
{
    public string normalSprite = string.Empty;
    public override string ToString() { return "UIButton " + normalSprite; }
}

public class UIGrid : Behaviour
{
    public float cellWidth = 200;
    public float cellHeight = 200;
    public int maxPerLine = 4;

    /// <summary>
    /// Puts the active children in rows of maxPerLine, in their order; inactive ones keep no cell.
    /// </summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.children)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
            i++;
        }
    }
}

public class UIProgressBar : Behaviour
{
    public int numberOfSteps;
    float current;

    /// <summary>
    /// 0 to 1, snapped to the steps when there are more than one.
    /// </summary>
    public float value
    {
        get { return current; }
        set
        {
            current = Mathf.Clamp01(value);
            if (numberOfSteps > 1) current = (float)System.Math.Round(current * (numberOfSteps - 1)) / (numberOfSteps - 1);
        }
    }

    public override string ToString() { return "UIProgressBar " + current.ToString("F2", System.Globalization.CultureInfo.InvariantCulture); }
}

public class UICamera : Behaviour
{
    public static RaycastHit lastHit;

    /// <summary>
    /// Whether a widget's collider (UI layer) is under the screen point.
    /// </summary>
    public static bool Raycast(Vector3 screenPoint)
    {
        Camera cam = Camera.main;
        lastHit = new RaycastHit();
        return cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPoint), out lastHit, 10000, 1 << LayerMask.NameToLayer("UI"));
    }
}

public class TweenRotation : Behaviour
{
    public override string ToString() { return "TweenRotation " + (enabled ? "on" : "off"); }
}

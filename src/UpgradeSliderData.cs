using UnityEngine;

/// <summary>
/// The full-bar value of each of the four stat rows in the upgrade panel.
/// </summary>
[CreateAssetMenu(menuName = "Data/Upgrade Slider")]
public class UpgradeSliderData : ScriptableObject
{
    public float MaxRowOne;
    public float MaxRowTwo;
    public float MaxRowThree;
    public float MaxRowFour;
}

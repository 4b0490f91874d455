using UnityEngine;

/// <summary>
/// A daily gift that the hourly gift draws with the weight Rate.
/// </summary>
[CreateAssetMenu(menuName = "Data/Hourly Gift")]
public class HourlyGiftData : DailyGiftData
{
    public float Rate;
}

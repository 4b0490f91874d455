/*
 * Holds fixed tuning numbers; the elite code in EnemyInfo and EnemyAI reads the scale, HP and
 * attack multipliers.
 */
using UnityEngine;

/// <summary>
/// Shared tuning values.
/// </summary>
public class Constant {
    public const int slowAmount = 30;
    public const float minSpeedPercentage = 0.1f;
    public const float maxChargeTime = 5;
    public const float elliteMultiple = 1.5f;
    public const float multipleHp = 5;
    public const float multipleAtk = 2;
    public const float multipleScale = 1.5f;
}

using System;

/// <summary>
/// A level mission or a daily mission; daily ones are saved with BinaryFormatter.
/// </summary>
[Serializable]
public class MissionInfo
{
    public EMissionLevel Type;
    public string Decs;
    public int Target;
    public int Current;
    public bool IsClear;
    public bool IsRewared;

    public void Increase()
    {
        if (Current < Target)
        {
            Current++;
        }
    }
}

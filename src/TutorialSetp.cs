/// <summary>
/// Starts at 1: Tutorial passes the step number and indexes its buttons with step - 1.
/// </summary>
public enum TutorialSetp
{
    Walk = 1,
    Fire = 2,
    Skill = 3,
    Consume = 4,
    Swap = 5
}

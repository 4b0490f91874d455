namespace BuffProject
{
    // Placeholder: DodgeSkill.cs and ReceiveDebuff.cs import this namespace but use none of its types;
    // a namespace exists in C# only through a type declared in it.
    internal static class BuffProjectNamespace
    {
    }
}

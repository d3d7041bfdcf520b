/// <summary>
/// Declares an internal class with no members.
/// </summary>
internal class hp
{
}

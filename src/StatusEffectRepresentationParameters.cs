/// <summary>
/// Struct carrying one public int, named integer, and nothing else.
/// </summary>
public struct StatusEffectRepresentationParameters
{
    public int integer;
}

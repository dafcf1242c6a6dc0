/// <summary>
/// The colour the player paints with, made from the manager's bool (true is primary) and handed back
/// as that bool to the pen functions.
/// </summary>
public struct PlayerBrushColours
{
    private bool isPrimary;

    public static explicit operator PlayerBrushColours(bool _isPrimary)
    {
        return new PlayerBrushColours { isPrimary = _isPrimary };
    }

    public static implicit operator bool(PlayerBrushColours _colour)
    {
        return _colour.isPrimary;
    }
}

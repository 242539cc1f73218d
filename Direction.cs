/// <summary>
/// Vertical directions numbered from 1, so 0 is no member.
/// </summary>
public enum Direction { Up = 1, Down }

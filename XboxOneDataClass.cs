/// <summary>
/// Adds nothing to WiiUDataClass and serializes the same fields.
/// </summary>
[System.Serializable]
public class XboxOneDataClass : WiiUDataClass
{
}

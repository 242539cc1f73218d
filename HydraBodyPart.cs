/// <summary>
/// Two hydra parts; Head is the default value, 0.
/// </summary>
public enum HydraBodyPart
{
	Head,
	Body
}

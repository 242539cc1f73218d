/// <summary>
/// Two merchant kinds; Home, being zero, is the default value.
/// </summary>
public enum MerchantType
{
	Home,
	Jail
}

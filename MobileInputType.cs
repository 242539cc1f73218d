/// <summary>
/// Touch or Controller; an unset field holds Touch, the zero value.
/// </summary>
public enum MobileInputType
{
	Touch,
	Controller
}

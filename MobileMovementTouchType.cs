/// <summary>
/// Slider or Static; an unset field holds Slider, the zero value.
/// </summary>
public enum MobileMovementTouchType
{
	Slider,
	Static
}

/// <summary>
/// Names two alert colours, Red and Green; Red is 0 and Green is 1.
/// </summary>
public enum AlertColor
{
	Red,
	Green
}

// Tutorial.position values (the steps of Tutorial's switch).
public static class TutorialPosition
{
	public const int INVENTORY = 5;
}

/// <summary>
/// A conversation ending whose DoEnding does nothing; it only holds a controller setup.
/// </summary>
[System.Serializable]
public class SaveControllerButtons : ConversationEnding {
	public ControllerSetup controllerSetup;

#region implemented abstract members of ConversationEnding

	public override void DoEnding ()
	{
	}

#endregion
}

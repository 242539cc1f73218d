/// <summary>
/// Actions for IWM, numbered from 1, so 0 names none.
/// </summary>
public enum IWM_Action { AdvanceToColumn = 1, GoBack, ExitGame }

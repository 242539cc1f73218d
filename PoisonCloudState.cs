/// <summary>
/// Two poison cloud phases numbered from 1, so 0 names neither.
/// </summary>
public enum PoisonCloudState { Growing = 1, Shrinking }

/// <summary>
/// Three states in declaration order; Waiting is the default value, 0.
/// </summary>
public enum HeartStoneState { Waiting, Expanding, Shrinking }

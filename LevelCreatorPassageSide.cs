/// <summary>
/// Two passage sides; Left is the default value, 0.
/// </summary>
public enum LevelCreatorPassageSide { Left, Right }

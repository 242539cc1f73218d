/// <summary>
/// Kinds of audio source, numbered from 1 so no member has value 0.
/// </summary>
public enum AudioSourceType { Music = 1, Sfx, SpatialSoundEffect }

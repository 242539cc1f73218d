/// <summary>
/// Names the two phases of an ogre's throw.
/// </summary>
public enum OgreThrowingState
{
	WindingUp,
	Releasing
}

// Stand-in for the iOS Game Center plugin's extension namespace, which the game only imports.
namespace UM_BaseExtensions
{
	internal class Marker {}
}

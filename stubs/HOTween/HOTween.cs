// Stand-in for the Holoville.HOTween library, which the game only imports.
namespace Holoville.HOTween { internal class Marker {} }

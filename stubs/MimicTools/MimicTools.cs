// Stand-in for the MimicTools library, which the game only imports.
namespace MimicTools { internal class Marker {} }

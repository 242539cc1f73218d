// Stand-in for the MiscUtil library, which the game only imports.
namespace MiscUtil { internal class Marker {} }

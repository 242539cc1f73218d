// Stand-in for the DarkTonic.MasterAudio library, which the game only imports.
namespace DarkTonic.MasterAudio { internal class Marker {} }

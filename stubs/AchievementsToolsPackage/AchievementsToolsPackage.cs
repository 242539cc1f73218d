// Stand-in for the AchievementsToolsPackage library, which the game only imports.
namespace AchievementsToolsPackage { internal class Marker {} }

// Stand-in for MiniJSON's namespace (its Json, empty), so that scripts that say `using MiniJSON;` build: its Json is not used by the game.
namespace MiniJSON { public static class Json { } }

// Stand-in for TinyJSON's namespace (its JSON, empty), so that scripts that say `using TinyJSON;` build: its JSON is not used by the game.
namespace TinyJSON { public static class JSON { } }

// Stand-in for Prime31's P31RestKit namespace (its HTTPVerb), so that scripts that say `using P31RestKit;` build: none of its HTTP is used by the game.
namespace P31RestKit { public enum HTTPVerb { GET, POST, PUT, DELETE } }

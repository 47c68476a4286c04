// Stand-in for M4u (MVVM for Unity)'s namespace (its M4uProperty, empty), so that scripts that say `using M4u;` build: its bindable properties are not used by the game.
namespace M4u { public class M4uProperty<T> { } }

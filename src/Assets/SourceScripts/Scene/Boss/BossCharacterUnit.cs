/// <summary>
/// Wraps one CharacterUnit so it can be stored in a boss's list of units.
/// </summary>
public class BossCharacterUnit
{
	public CharacterUnit unit;
}

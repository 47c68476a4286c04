/// <summary>
/// Story demo script subclass for sprites, adding no members of its own.
/// </summary>
public class StorySpriteScript : StoryDemoScript {
}

/// <summary>
/// Story demo script subclass for textures, adding no members of its own.
/// </summary>
public class StoryTextureScript : StoryDemoScript {
}

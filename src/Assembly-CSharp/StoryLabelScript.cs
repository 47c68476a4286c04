/// <summary>
/// Story demo script subclass for labels, adding no members of its own.
/// </summary>
public class StoryLabelScript : StoryDemoScript {
}

// Stand-in for SpriteStudio's Script_SpriteStudio_AnimationReferenced: the animation asset (.asset) type that asset bundles load.
using UnityEngine;

public class Script_SpriteStudio_AnimationReferenced : ScriptableObject
{
}

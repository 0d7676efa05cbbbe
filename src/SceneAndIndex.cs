/// <summary>
/// Pairs a small-scene type with an index within it.
/// </summary>
public class SceneAndIndex
{
    public SceneThingManager.SmallSceneType sceneType;
    public int index;
}

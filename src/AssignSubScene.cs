using Unity.Entities;
using Unity.Scenes;
using UnityEngine;

//Requires a component of type subscene on the same object
[RequireComponent(typeof(SubScene))]
public class AssignSubScene : MonoBehaviour
{
    public SubScene subSceneToLoad;

    public void LoadSubScene()
    {
        var loadParameters = new SceneSystem.LoadParameters
        {
            Flags = SceneLoadFlags.BlockOnStreamIn
        };
        // BlockOnStreamIn makes the load finish streaming before returning; the returned scene
        // entity is not kept, so the scene cannot be unloaded through this class.
        SceneSystem.LoadSceneAsync(World.DefaultGameObjectInjectionWorld.Unmanaged, subSceneToLoad.SceneGUID, loadParameters);
    }
}

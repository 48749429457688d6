// Stand-in for the Unity engine (Unity.Entities and Unity.Scenes): a world that records the scenes
// loaded into it; nothing is streamed.
using System.Collections.Generic;
using Unity.Entities;
using UnityEngine;

namespace Unity.Entities
{
    public class World
    {
        public static World DefaultGameObjectInjectionWorld { get; set; }

        public WorldUnmanaged Unmanaged { get; } = new();
    }

    public class WorldUnmanaged
    {
        public Dictionary<Hash128, SceneLoadFlags> LoadedScenes { get; } = new();
    }

    public struct Entity { }

    public readonly record struct Hash128(string Value);

    [System.Flags]
    public enum SceneLoadFlags
    {
        BlockOnStreamIn = 1,
    }
}

namespace Unity.Scenes
{
    public class SubScene : MonoBehaviour
    {
        public Hash128 SceneGUID;
    }

    public static class SceneSystem
    {
        public struct LoadParameters
        {
            public SceneLoadFlags Flags;
        }

        public static Entity LoadSceneAsync(WorldUnmanaged world, Hash128 sceneGUID, LoadParameters parameters)
        {
            world.LoadedScenes[sceneGUID] = parameters.Flags;
            // Returns a default Entity in this stub, where Unity returns the entity of the scene
            // being loaded.
            return default;
        }
    }
}

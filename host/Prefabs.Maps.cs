// Stand-in for the engine's own program (host): placeholder map prefabs by address "Dungeon/<MapTemplate.Prefab>".
using UnityEngine;
using UnityEngine.AI;

public static partial class Prefabs
{
    /// <summary>
    /// "Dungeon/&lt;MapTemplate.Prefab&gt;": a SimpleMap with a navmesh surface and its builder, a ground
    /// box whose top is at y = 0, and for the cave four walls.
    /// </summary>
    static partial void registerMaps()
    {
        Add("Dungeon/Plain", go => fillMap(go, false));
        Add("Dungeon/Cave", go => fillMap(go, true));
    }

    static void fillMap(GameObject go, bool walls)
    {
        go.AddComponent<SimpleMap>();
        go.AddComponent<NavMeshSurface>();
        go.AddComponent<NavmeshBuilder>();
        mapBox(go, "Ground", Map.GroundTag, new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
        if (!walls) return;
        mapBox(go, "WallNorth", Map.WallTag, new Vector3(0f, 2f, 20.5f), new Vector3(40f, 4f, 1f));
        mapBox(go, "WallSouth", Map.WallTag, new Vector3(0f, 2f, -20.5f), new Vector3(40f, 4f, 1f));
        mapBox(go, "WallEast", Map.WallTag, new Vector3(20.5f, 2f, 0f), new Vector3(1f, 4f, 40f));
        mapBox(go, "WallWest", Map.WallTag, new Vector3(-20.5f, 2f, 0f), new Vector3(1f, 4f, 40f));
    }

    static void mapBox(GameObject map, string name, string tag, Vector3 position, Vector3 size)
    {
        var box = Child(map, name);
        box.tag = tag;
        box.transform.localPosition = position;
        box.AddComponent<BoxCollider>().size = size;
    }
}

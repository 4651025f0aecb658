/*
 * Base for dungeon maps; BuildNavmesh hands every NavMeshSurface on the map object to its
 * NavmeshBuilder. Barrel is an empty MapObject subtype.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public abstract class Map : MonoBehaviour
{
    public static string WallTag = "MapWall";
    public static string GroundTag = "MapGround";

    public void BuildNavmesh()
    {
        var surfaces = GetComponents<NavMeshSurface>().ToList();
        var builder = GetComponent<NavmeshBuilder>();
        // Without any surface nothing is baked or logged.
        if (surfaces.Any())
        {
            builder.GenerateNavMeshSurfaces(surfaces);
            Debug.Log("Bake map");
        }
    }
}

public class Barrel : MapObject
{
}

/*
 * Builds each NavMeshSurface in list order, synchronously within this call; an empty list does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// マップのナビメッシュをまとめて生成する
/// </summary>
public class NavmeshBuilder : MonoBehaviour
{
    public void GenerateNavMeshSurfaces(List<NavMeshSurface> surfaces)
    {
        foreach (var surface in surfaces)
        {
            surface.BuildNavMesh();
        }
    }
}

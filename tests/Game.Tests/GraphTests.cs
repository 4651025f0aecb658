/*
 * Tests a GraphLink's naming, hide flags and tangent strength, that SpecialRoomNode is a
 * GraphNode, and the names of DungeonThemeItemRandomSeed.
 */
using System;
using DungeonArchitect;
using DungeonArchitect.Graphs;
using DungeonArchitect.Themeing;
using UnityEngine;
using Xunit;

/// <summary>
/// D1: GraphLink naming, hiding and tangent strength; SpecialRoomNode; DungeonThemeItemRandomSeed.
/// </summary>
public class GraphTests
{
    [Fact]
    public void LinkIsNamedHiddenAndCapsItsTangent()
    {
        var link = ScriptableObject.CreateInstance<GraphLink>();
        Assert.Equal(("Link_0", HideFlags.HideInHierarchy), (link.name, link.hideFlags));
        link.Id = 7;
        Assert.Equal("Link_7", link.name);
        link.name = "Renamed";
        link.hideFlags = HideFlags.None;
        // OnEnable puts back the name built from Id and the hide flags.
        link.OnEnable();
        Assert.Equal(("Link_7", HideFlags.HideInHierarchy), (link.name, link.hideFlags));

        link.Input = ScriptableObject.CreateInstance<GraphPin>();
        link.Output = ScriptableObject.CreateInstance<GraphPin>();
        link.Output.WorldPosition = new Vector2(100f, 0f);
        link.Output.TangentStrength = 80f;
        // Pins 100 apart: a strength of 80 yields 50, 30 stays 30, and at zero distance it yields
        // 0.
        Assert.Equal(50f, link.GetTangentStrength());
        link.Output.TangentStrength = 30f;
        Assert.Equal(30f, link.GetTangentStrength());
        link.Output.WorldPosition = Vector2.zero;
        Assert.Equal(0f, link.GetTangentStrength());

        Assert.IsAssignableFrom<GraphNode>(ScriptableObject.CreateInstance<SpecialRoomNode>());
        // The names are compared in declaration order.
        Assert.Equal(new[] { "Layout", "Decoration", "Mechanic" }, Enum.GetNames<DungeonThemeItemRandomSeed>());
    }
}

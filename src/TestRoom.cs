/*
 * Builds a test room at start: a size-by-size grid of default planes as ground, then four walls of
 * half-size panels around it.
 */
using UnityEngine;

public class TestRoom : Map
{
    private void Start()
    {
        createGround(3);
        createWall(3);
    }

    private void createGround(int size)
    {
        var ground = new GameObject("Ground");
        ground.transform.SetParent(transform);
        // Integer division: with size 3, 3 / 2 is 1, so tiles sit at x and z of 10, 0 and -10;
        // with 10-unit default planes this makes a 30 by 30 floor around the origin.
        float x = size / 2 * 10f;
        for (int i = 0; i < size; i++)
        {
            float z = size / 2 * 10f;
            for (int j = 0; j < size; j++)
            {
                var plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
                plane.transform.SetParent(ground.transform);
                plane.transform.position = new Vector3(x, 0f, z);
                z -= 10f;
            }
            x -= 10f;
        }
    }

    private void createWall(int size)
    {
        var wall = new GameObject("Wall");
        wall.transform.SetParent(transform);
        int count = size * 2;
        for (int side = 0; side < 4; side++)
        {
            int sign = side >= 2 ? -1 : 1;
            // With size 3, count is 6, so each wall lies 15 units out and its panels start at
            // ±12.5, stepping 5; sides 0 to 3 form the +x, -z, -x and +z walls.
            float offset = (count * 2f + 3f) * (side % 2 == 0 ? 1 : -1) * sign;
            float pos = (count * 2f + 0.5f) * (side % 2 == 0 ? 1 : -1) * sign;
            for (int i = 0; i < count; i++)
            {
                var plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
                plane.transform.SetParent(wall.transform);
                // Half scale makes each panel 5 by 5, and the 90° roll stands it upright; centred
                // at 2.5, it spans heights 0 to 5.
                plane.transform.localScale = new Vector3(0.5f, 0f, 0.5f);
                plane.transform.rotation = Quaternion.Euler(0f, side * 90, 90f);
                if (side % 2 == 0)
                {
                    plane.transform.position = new Vector3(offset, 2.5f, pos);
                }
                else
                {
                    plane.transform.position = new Vector3(pos, 2.5f, offset);
                }
                pos += (side % 2 == 0 ? -5f : 5f) * sign;
            }
        }
    }
}

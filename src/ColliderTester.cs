/*
 * Debug component that logs trigger and particle events. On trigger entry it casts rays from two
 * opposite corners of its renderer bounds to the other object's position, and logs each corner
 * whose ray hits exactly one collider.
 */
using UnityEngine;
using Master;

public class ColliderTester : MonoBehaviourEx
{
    void OnParticleTrigger()
    {
        UnityEngine.Debug.Log("B");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(name + " " + other + ", " + other.transform.position);

        var size = GetComponent<Renderer>().bounds.size;

        // Subtracting the negated half size moves the start point up in X and Z, to the bounds'
        // far corner.
        if (isHit(transform.position - (new Vector3(-size.x, 0, -size.z) / 2), other.transform.position))
        {
            Debug.Log("RU: true");
        }

        if (isHit(transform.position - (new Vector3(size.x, 0, size.z) / 2), other.transform.position))
        {
            Debug.Log("LD: true");
        }


    }

    /// <summary>
    /// True only when the ray from one point to the other hits exactly one collider.
    /// </summary>
    bool isHit(Vector3 from, Vector3 to)
    {
        var d = to - from;
        var direction = d.normalized;
        // The ray is limited to the distance between the points, so only colliders between them
        // count.
        RaycastHit[] hits = Physics.RaycastAll(from, direction, d.magnitude);
        
        return hits.Length == 1;
    }

    void OnParticleCollision(GameObject g)
    {
        Debug.Log(name + ", " + g.name);
    }
}

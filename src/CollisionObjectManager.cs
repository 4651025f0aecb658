/*
 * Spawns a randomly chosen object from Lots at a requested point, with its own hit-effect and
 * shadow copies, unless that space is already occupied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Quabetro.Framework;
using UnityEngine;

public class CollisionObjectManager : MonoBehaviour, ICollisionObjectManager
{
    public List<CollisionObject> Lots = new List<CollisionObject>();

    public GameObject HitEffect;

    // Shadow
    public ObjectShadow ObjectShadow;

    /// <summary>
    /// Enumerable.Max throws on an empty Lots list.
    /// </summary>
    public float MaxHeight { get { return Lots.Max(v => v.Height); } }

    ICollisionObject lottery()
    {
        // The int overload of Random.Range excludes the upper bound, which gives an index from 0
        // to Count - 1.
        return Lots[UnityEngine.Random.Range(0, Lots.Count)];
    }

    public bool TryCreate(Vector3 origin, SkillEntity.Info skillInfo)
    {
        var lot = lottery();

        if (lot.IsCollision(origin))
        {
            return false;
        }

        var collObject = Instantiate(lot.GameObject);
        var hitEffect = Instantiate(HitEffect);
        collObject.GetComponent<ICollisionObject>().Activate(origin, skillInfo, hitEffect);

        var shadow = Instantiate(ObjectShadow);
        shadow.Activate(collObject.transform, lot.Size);

        return true;
    }
}

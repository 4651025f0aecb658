/*
 * Placeable physics object spawned by a skill. Activate detaches it and drops it into the world
 * with a Rigidbody and skill data on each collider. On its first trigger contact it shows its hit
 * effect and destroys itself.
 */
using JetBrains.Annotations;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public interface ICollisionObject
{
    GameObject GameObject { get; }

    float Height { get; }

    Vector3 Size { get; }

    void Activate(UnityEngine.Vector3 position, SkillEntity.Info skill, GameObject hitEffect);

    /// <summary>
    /// 指定位置に置けるかどうか
    /// </summary>
    bool IsCollision(Vector3 position);
}

public class CollisionObject : MonoBehaviourEx, ICollisionObject
{
    public MeshRenderer MeshRenderer;

    public GameObject GameObject { get { return gameObject; } }

    public float Height { get { return MeshRenderer.bounds.size.y; } }

    public Vector3 Size { get { return MeshRenderer.bounds.size; } }

    GameObject hitEffect_;


    public void Activate(UnityEngine.Vector3 position, SkillEntity.Info skill, GameObject hitEffect)
    {
        transform.SetParent(null);
        transform.SetPosition(position);

        gameObject.SetActive(true);

        gameObject.AddComponent<Rigidbody>();

        skill.SkillParent = transform;

        // Passing true includes inactive children, so every collider, enabled or not, gets a
        // SkillEntity carrying the same skill.
        foreach (var c in gameObject.GetComponentsInChildren<Collider>(true))
        {
            c.gameObject.AddComponent<SkillEntity>().Setup(skill);
        }

        hitEffect_ = hitEffect;
    }

    public bool IsCollision(Vector3 position)
    {
        // Box test using the half-size of this renderer's world bounds; CollisionObjectManager
        // calls it on the template before instantiating a copy.
        return Physics.CheckBox(position, MeshRenderer.bounds.extents);
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("hit: " + name + " -> " + other.name + " in " + other.transform.root.name);

        playHitEffect();

        gameObject.Destroy();
    }

    void playHitEffect()
    {
        if (null == hitEffect_)
        {
            return;
        }

        hitEffect_.SetActive(true);
        hitEffect_.transform.position = transform.position;
    }
}

/*
 * Ground shadow for a spawned object. Activate makes it follow the source's position and places it
 * above the first ground-tagged surface below. Update rescales it with the source's height until
 * the source is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Animations;

public class ObjectShadow : MonoBehaviourEx
{
    public enum Status
    {
        None,
        Main,
    }

    Transform source_ = null;

    // Shadow
    public SpriteRenderer Shadow;

    public PositionConstraint Constraint;

    Status status_ = Status.None;

    Vector3 baseScale_;

    float ground_;

    public void Activate(Transform source, Vector3 scale)
    {
        source_ = source;
        Constraint.SetSource(0, new ConstraintSource { sourceTransform = source, weight = 1 });
        // Half of the source's bounds size, later multiplied by the height factor in Update.
        baseScale_ = scale / 2;

        // X!=90なら、寝ている扱い
        if (source.localEulerAngles.x < 90f)
        {
            // 寝てたら縦に見せる
            transform.SetLocalRotationX(source.localEulerAngles.x + 90f);
        }
        
        // レイを飛ばして、当たってるところだけセットする
        RaycastHit[] hits = Physics.RaycastAll(source.transform.position, Vector3.down);

        var hitInfo = hits.FirstOrDefaultFast(v => v.collider.gameObject.CompareTag(Map.GroundTag));
        ground_ = hitInfo.collider.transform.position.y;
        transform.SetPositionY(ground_ + scale.y / 2);

        gameObject.SetActive(true);

        status_ = Status.Main;
    }
	
	void Update ()
    {
        if (status_ != Status.Main)
        {
            return;
        }

        // Unity's overloaded == also treats a destroyed source as null, so the shadow removes
        // itself along with its object.
        if (null == source_)
        {
		    gameObject.Destroy();
            return;
        }

        // 本体が落下してからx0.5になるように
        float scale = Math.Min(1f, 0.5f + 1 / (source_.position.y - baseScale_.y - ground_));
        if (scale < 0f)
        {
            scale = 1.0f;
        }

        transform.localScale = baseScale_ * scale;
    }
}

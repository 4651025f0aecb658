/*
 * Spawns this skill's hit box under itself, then gives a child's completion hook a callback that
 * destroys this object.
 */
using UnityEngine;
using Master;

public class ActionSkill : MonoBehaviour
{
    public HitBoxInfo HitBoxInfo;

    public void Execute(SkillEntity.Info info)
    {
        // HitBox生成
        HitBox.Execute(transform, HitBoxInfo, info);

        // 自分を消す時の挙動を登録
        System.Action onComplete = () =>
        {
            gameObject.Destroy();
        };
        GetComponentInChildren<IOnCompleteActionRegister>()?.SetOnCompleteAction(onComplete);
    }
}

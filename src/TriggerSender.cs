/*
 * Forwards Unity trigger enter, stay and exit events on this object to delegates set from outside.
 * A collider whose transform is the root of this object's hierarchy is skipped unless
 * TriggerOnParent is true. The root is found once in Awake, so reparenting later does not change
 * which collider is skipped.
 */
using System;
using UnityEngine;

public class TriggerSender : MonoBehaviour
{
    public bool TriggerOnParent = false;

    Transform parent_;

    // イベントとして外部から登録する
    System.Action<Collider> enterAction_;
    System.Action<Collider> stayAction_;
    System.Action<Collider> exitAction_;

    /// <summary>
    /// Each setter replaces the previous delegate instead of adding to it; passing null silences
    /// that event.
    /// </summary>
    public void SetEnterAction(System.Action<Collider> enterAction) => enterAction_ = enterAction;
    public void SetStayAction(System.Action<Collider> stayAction) => stayAction_ = stayAction;
    public void SetExitAction(System.Action<Collider> exitAction) => exitAction_ = exitAction;

    void Awake()
    {
        // まずは親を取得
        parent_ = topParent(transform);
    }

    /// <summary>
    /// Walks up recursively to the topmost ancestor, and returns the transform itself when it has
    /// no parent.
    /// </summary>
    private Transform topParent(Transform transform)
    {
        // 親がいない場合は自分を返す
        if (transform.parent == null)
        {
            return transform;
        }
        // 親の親がいない場合は、親を返す
        if (transform.parent.parent == null)
        {
            return transform.parent;
        }
        else
        {            
            return topParent(transform.parent);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // actionがnullの場合は無視する
        if (enterAction_ == null || ( !TriggerOnParent && parent_ == other.transform)) return;
        // triggerSenderとしては動きたくないので
        // 外部に移譲する
        enterAction_(other);        
    }

    void OnTriggerStay(Collider other)
    {
        if (stayAction_ == null || ( !TriggerOnParent && parent_ == other.transform)) return;

        // triggerSenderとしては動きたくないので
        // 外部に移譲する
        stayAction_(other);        
    }

    void OnTriggerExit(Collider other)
    {
        if (exitAction_ == null || ( !TriggerOnParent && parent_ == other.transform)) return;
        // triggerSenderとしては動きたくないので
        // 外部に移譲する
        exitAction_(other);        
    }    
}

/*
 * AI-driven input that runs an optional per-frame movement callback and allows actions unless the
 * static DisableAttack flag is set.
 */
using UnityEngine;

public class AiActionInput : BaseActionInput
{
    public static bool DisableAttack = false;

    public System.Action UpdateMove = null;

    void Update()
    {
        if (null != UpdateMove)
        {
            UpdateMove();
        }
    }

    protected override bool allowAction_
    {
        get { return !DisableAttack; }
    }
}

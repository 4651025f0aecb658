/*
 * Feeds trigger contacts to the target view model to pick and drop a target automatically. A root
 * tagged "Character" that is not in the same party becomes the target on enter or stay, but only
 * when no target is held; a leaving one clears the target.
 */
using UnityEngine;
using Zenject;


public class FigureTargetSensor : MonoBehaviour
{
    [Inject]
    private ITargetViewModel targetViewModel_;


    private void OnTriggerEnter(Collider other)
    {
        var figureObj = other.transform.root;

        if (!figureObj.CompareTag("Character")) {
            return;
        }

        var figureId = figureObj.GetFigureId();

        // Only sets a target when none is held, so an existing target is never replaced by a newer
        // contact.
        if (targetViewModel_.IsSameParty(figureId) || targetViewModel_.IsTargeting) {
            return;
        }

        targetViewModel_.UpdateTarget(figureId);
    }

    /// <summary>
    /// Repeats the enter check while contact lasts, so a figure already inside is picked up once
    /// the previous target is cleared.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        var figureObj = other.transform.root;

        if (!figureObj.CompareTag("Character")) {
            return;
        }

        var figureId = figureObj.GetFigureId();

        if (targetViewModel_.IsSameParty(figureId) || targetViewModel_.IsTargeting) {
            return;
        }

        targetViewModel_.UpdateTarget(figureId);
    }

    private void OnTriggerExit(Collider other)
    {
        var figureObj = other.transform.root;

        if (!figureObj.CompareTag("Character")) {
            return;
        }

        var figureId = figureObj.GetFigureId();

        // Any non-party Character leaving clears the target, whether or not it is the one being
        // targeted.
        if (targetViewModel_.IsSameParty(figureId) || !targetViewModel_.IsTargeting) {
            return;
        }

        targetViewModel_.ClearTarget();
    }
}

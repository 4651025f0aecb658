/*
 * Gives a figure a ground shadow. The shadow is loaded asynchronously, parented to the dungeon's
 * field UI root, and constrained to follow the figure on X and Z. Update shrinks it as the figure
 * rises, and it is destroyed when the figure leaves the world. Until loading finishes, shadow_ is
 * null, so Update and leaveFromWorld do nothing.
 */
using Cysharp.Threading.Tasks;
using Game;
using UniRx;
using UnityEngine;
using UnityEngine.Animations;
using Zenject;


public class FigureShadow : FigureCommandResponseHandler
{
    [Inject]
    private Dungeon dungeon_;
    [Inject]
    private Toybox toybox_;

    private Transform shadow_;
    private float shadowRadius_;


    protected override void afterInit()
    {
        createShadow().Forget();
    }

    public override void SetupSubscribe()
    {
        figureViewModel_.OnLeaveFromWorld
            .Subscribe(_ => {
                leaveFromWorld();
            })
            .AddTo(gameObject);
    }

    private void leaveFromWorld()
    {
        // A shadow still loading is dropped by createShadow when it arrives.
        if (shadow_ != null) {
            Destroy(shadow_.gameObject);
        }
    }

    private async UniTaskVoid createShadow()
    {
        var obj = await toybox_.CreateFieldUi("CharacterShadow");
        // The figure may have left the world (and been destroyed) while the shadow loaded.
        if (this == null) {
            Destroy(obj);
            return;
        }
        shadow_ = obj.transform;
        // Y is set before parenting. Because the constraint drives only X and Z, this height stays
        // fixed while the shadow follows the figure.
        shadow_.transform.position = new Vector3(0f, 0.05f, 0f);
        shadow_.SetParent(dungeon_.FieldUiRoot);
        // Two thirds of the body collider's width, used as the full-size scale.
        shadowRadius_ = figureBase_.BodyCollider.bounds.size.x / 1.5f;

        var positionConstraint = obj.AddComponent<PositionConstraint>();
        // Y is excluded so the shadow keeps the height set above.
        positionConstraint.translationAxis = Axis.X | Axis.Z;
        var source = new ConstraintSource
        {
            sourceTransform = transform,
            weight = 1f,
        };
        positionConstraint.AddSource(source);
        positionConstraint.constraintActive = true;
    }

    private void Update()
    {
        if (shadow_ == null) {
            return;
        }

        // With a maximum height of 4 and the figure at y 2, alpha is 0.5, giving half the radius.
        // On the ground it is 1, and high above the cap it clamps to 0.2.
        var alpha = 1f - figureViewModel_.Position.y / G.Player.ShadowScaleMaximumHeight;
        var scale = Mathf.Max(0.2f, alpha);
        scale = Mathf.Min(1f, scale);

        shadow_.transform.localScale = Vector3.one * scale * shadowRadius_;
    }
}

// Stand-in for ootii's Camera Controller (com.ootii.Cameras), plain .NET, no engine.
using UnityEngine;

namespace com.ootii.Cameras
{
    /// <summary>
    /// Keeps its transform behind the anchor each LateUpdate: position = Anchor.position +
    /// AnchorOffset - forward * ActiveMotor.MaxDistance; the rotation is left as the game sets it.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        public Transform Anchor;
        public Vector3 AnchorOffset;
        // Kept here (not in the motor) so a copied component does not share it with the original.
        [SerializeField] internal float maxDistance_ = 3f;

        public CameraMotor ActiveMotor => new CameraMotor(this);

        protected void LateUpdate()
        {
            if (Anchor == null) return;
            transform.position = Anchor.position + AnchorOffset - transform.forward * maxDistance_;
        }
    }

    /// <summary>The controller's active motor; its settings live on the controller.</summary>
    public sealed class CameraMotor
    {
        readonly CameraController owner_;
        internal CameraMotor(CameraController owner) { owner_ = owner; }

        public float MaxDistance
        {
            get => owner_.maxDistance_;
            set => owner_.maxDistance_ = value;
        }
    }
}

// Stand-in for UnityEngine's Camera (plain .NET): keeps its settings, projects points, sends OnRenderImage; draws nothing.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static Camera()
        {
            EngineLoop.Phase += phase => { if (phase == EnginePhase.PostLateUpdate) renderAll(); };
        }

        /// <summary>The first live, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f;

        /// <summary>Half the view's height and width at distance 1 (or the orthographic half sizes).</summary>
        (float halfW, float halfH) viewHalfSize()
        {
            float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return (halfH * aspect, halfH);
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var (hw, hh) = viewHalfSize();
            float scale = orthographic ? 1f : p.z;
            float nx = p.x / (hw * scale), ny = p.y / (hh * scale);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, p.z);
        }

        /// <summary>
        /// The engine's image-effect step after LateUpdate: each live enabled camera hands a source image and its
        /// target (null = the screen) to OnRenderImage of the enabled scripts on its object.
        /// </summary>
        static void renderAll()
        {
            foreach (var cam in Object.FindObjectsOfType<Camera>())
            {
                if (!cam.enabled) continue;
                var source = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight, 24);
                RenderMessages.Send(cam.gameObject, "OnRenderImage", true, source, cam.targetTexture);
                RenderTexture.ReleaseTemporary(source);
            }
        }
    }
}

// Stand-in for the engine's own program (host): the placeholder killing-event timeline and its camera.
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Timeline;

public static partial class Prefabs
{
    /// <summary>
    /// The killing event's cut: "Timeline/GiantKilling", a two-second timeline whose tracks are the
    /// streams KillingEvent binds, and "TimelineCamera/GiantKilling", the camera those tracks move
    /// (an Animator for the "Camera" and "Transform" tracks, and a motion blur).
    /// </summary>
    static partial void registerTimeline()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.name = "GiantKilling";
        timeline.fixedDuration = 2d;
        foreach (var track in new[] { "Killer", "Target", "Camera", "Transform" }) timeline.CreateTrack<TrackAsset>(track);
        Addressables.Register("Timeline/GiantKilling", timeline);

        Add("TimelineCamera/GiantKilling", go =>
        {
            go.AddComponent<Camera>().fieldOfView = 40f;
            go.AddComponent<Animator>();
            var blur = go.AddComponent<CustomMotionBlur>();
            blur.MotionBlurShader = Shader.Find("Quabetro/Story/UI/Blur");
            blur.Mask = new Texture2D(64, 64) { name = "BlurMask" };
        });
    }
}

// Stand-in for the engine's own program (host): placeholder SE clips by address "Audio/<name>".
using UnityEngine;
using UnityEngine.AddressableAssets;

public static partial class Prefabs
{
    /// <summary>
    /// The sound effects "Audio/&lt;name&gt;" (label "Audio") the code and the content play: silent
    /// clips of 1.5 s.
    /// </summary>
    static partial void registerAudio()
    {
        foreach (var name in new[] { "Parry", "Block", "Damage", "Chance" })
        {
            Addressables.Register("Audio/" + name, AudioClip.Create(name, 66150, 1, 44100, false), "Audio");
        }
    }
}

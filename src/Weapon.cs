/*
 * Drives the slash effect of the attached SlashSpawner. EffectStart binds the effect to the
 * model's centre and starts it, and EffectEnd ends it with 0.3. The spawner is fetched in Start,
 * so calls before Start find it null.
 */
using UnityEngine;
using Zenject;


public class Weapon : MonoBehaviour
{
    private SlashSpawner slashSpawner_;


    private void Start()
    {
        slashSpawner_ = GetComponent<SlashSpawner>();
    }

    public void EffectStart(Transform modelCenterTransform)
    {
        slashSpawner_.BindCenter(modelCenterTransform);
        slashSpawner_.StartSlash(false);
    }

    public void EffectEnd()
    {
        slashSpawner_.EndSlash(0.3f);
    }
}

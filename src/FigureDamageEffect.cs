/*
 * Flashes a figure when it takes damage by adding a temporary rim material to every renderer and
 * fading it out over about 200 ms. afterInit snapshots each renderer's original material array,
 * and that array is written back to undo the flash. Damage responses go through the shared async
 * receiver, which supplies the cancellation token the fade checks.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using Zenject;


public class FigureDamageEffect : FigureCommandResponseHandler
{
    public Material ParryMaterial;
    public Material DamageMaterial;
    public Material CriticalDamageMaterial;

    private Renderer[] renderers_;
    /// <summary>
    /// Original material arrays paired with their renderers, captured once at init and restored
    /// after each flash.
    /// </summary>
    private List<KeyValuePair<Renderer, Material[]>> defaultRenderers_ = new List<KeyValuePair<Renderer, Material[]>>();

    [Inject]
    private Toybox toybox_;


    protected override void afterInit()
    {
        renderers_ = figureBase_.Figure.GetComponentsInChildren<Renderer>();
        foreach (var v in renderers_) {
            defaultRenderers_.Add(new KeyValuePair<Renderer, Material[]>(v, v.materials.ToArray()));
        }
    }

    public override void SetupSubscribe()
    {
        figureViewModel_
            .OnTakeDamage
            .Subscribe(res => asyncMessageReceiver_.ReceiveSingle(res, onTakeDamage))
            .AddTo(gameObject);
    }


    private async UniTask onTakeDamage(Command.TakeDamageResponse res, System.Threading.CancellationToken cancellationToken)
    {
        var newMat = new Material(DamageMaterial);

        // If a response is both a parry and above rate 1, the critical check below wins. Each
        // replaced copy is destroyed, so only one material instance survives.
        if (res.IsParry) {
            Destroy(newMat);
            newMat = new Material(ParryMaterial);
        }

        if (res.DamageRate > 1f) {
            Destroy(newMat);
            newMat = new Material(CriticalDamageMaterial);
        }

        if (newMat == null) {
            return;
        }

        foreach (var skinMesh in renderers_) {
            var newMaterials = skinMesh.materials.ToList();
            newMaterials.Add(newMat);
            skinMesh.materials = newMaterials.ToArray();
        }

        // Four steps of 0.25 with 50 ms waits move the rim fade through 0.75, 0.5, 0.25 and 0
        // before the loop ends.
        float fadeCounter = 1f;

        while (fadeCounter > 0) {
            if (cancellationToken.IsCancellationRequested) {
                break;
            }

            fadeCounter -= 0.25f;
            newMat.SetFloat("_RimFade", fadeCounter);

            await UniTask.Delay(50);
        }

        newMat.SetFloat("_RimFade", 0f);

        Destroy(newMat);
        // On cancellation this throws after the material is destroyed, so the restore below is
        // skipped for that call.
        cancellationToken.ThrowIfCancellationRequested();

        // Writes back the arrays captured at init instead of removing only the added material.
        foreach (var skinMesh in defaultRenderers_) {
            skinMesh.Key.materials = skinMesh.Value;
        }
    }
}

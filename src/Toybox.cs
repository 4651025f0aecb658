/*
 * Resolves game assets by address: each method prepends a category folder to the given name and
 * forwards it to the addressable loader, so CreateActionSkill("Fire") asks for "ActionSkill/Fire".
 * Create methods go through the loader's Create, Load methods through its Load, and Preload warms
 * the ActionSkill and Audio labels.
 */
using BehaviorDesigner.Runtime;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Timeline;
using Zenject;

public class Toybox
{
    [Inject] private TdAddressableAssets addressableAsset_;

    public async UniTask Preload()
    {
        // The labels load one after another; audio starts only after action skills finish.
        await addressableAsset_.LoadByLabel<GameObject>("ActionSkill");
        await addressableAsset_.LoadByLabel<AudioClip>("Audio");
    }

    public async UniTask<T> CreateFigureBase<T>(string name) where T : FigureBase
    {
        var obj = await addressableAsset_.Create<T>("Figure/" + name);
        // The figure comes back inactive, so it stays hidden and its Update does not run until the
        // caller activates it.
        obj.gameObject.SetActive(false);
        return obj;
    }
    
    public async UniTask<GameObject> CreateModel(string name)
    {
        return await addressableAsset_.Create("Figure/" + name);
    }

    public async UniTask<GameObject> CreateActionSkill(string name)
    {
        return await addressableAsset_.Create("ActionSkill/" + name);
    }

    public async UniTask<Map> CreateMap(string name)
    {
        return await addressableAsset_.Create<Map>("Dungeon/" + name);
    }

    public async UniTask<GameObject> CreateEffect(string name)
    {
        return await addressableAsset_.Create("Effect/" + name);
    }

    public async UniTask<GameObject> CreateResidentUi(string name)
    {
        return await addressableAsset_.Create("ResidentUi/" + name);
    }
    
    public async UniTask<GameObject> CreateFieldUi(string name)
    {
        return await addressableAsset_.Create("FieldUi/" + name);
    }

    public UniTask<AudioClip> LoadAudio(string name)
    {
        return addressableAsset_.Load<AudioClip>("Audio/" + name);
    }

    public UniTask<ExternalBehavior> LoadBehaviorTree(string name)
    {
        // The name gets a Tree suffix: "Goblin" resolves to "AiBehaviorTree/GoblinTree".
        return addressableAsset_.Load<ExternalBehavior>("AiBehaviorTree/" + name + "Tree");
    }
    
    public UniTask<UnityEngine.Timeline.TimelineAsset> LoadTimelineAsset(string name)
    {
        return addressableAsset_.Load<TimelineAsset>("Timeline/" + name);
    }

    /// <summary>
    /// Takes the same name as LoadTimelineAsset under a separate folder, so a timeline and its
    /// camera share one key.
    /// </summary>
    public UniTask<Camera> LoadTimelineCamera(string name)
    {
        return addressableAsset_.Create<Camera>("TimelineCamera/" + name);
    }

    public UniTask<GameObject> CreateDebug(string name)
    {
        return addressableAsset_.Create("Debug/" + name);
    }
    
    public static void Release(GameObject obj)
    {
        TdAddressableAssets.Release(obj);
    }
}

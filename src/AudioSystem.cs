/*
 * Plays sound effects asked for by sound commands from the injected dungeon system, loading each
 * clip once by name and reusing it from a cache after that. Start subscribes to the command stream
 * and creates one music source and eight effect sources as child objects. Each effect request runs
 * as a fire-and-forget async task: it gets the clip, waits the requested number of frames, then
 * gives the clip to the first source that is not playing. If all eight effect sources are busy,
 * the sound is not played.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;
using UniRx;

public class AudioSystem : MonoSingleton<AudioSystem>
{
    const int ChannelNum = 8;

    AudioSource bgmSource_ = null;
    AudioSource[] seSources_ = new AudioSource[ChannelNum];
    Dictionary<string, AudioClip> cache_ = new Dictionary<string, AudioClip>();

    [Inject]
    IDungeonSystem dungeonSystem_;

    [Inject]
    Toybox toybox_;

    // Start is called before the first frame update
    void Start()
    {
        // AddTo ties the subscription to this GameObject, so it is disposed when the object is
        // destroyed.
        dungeonSystem_.OnPlaySound.Subscribe(onPlaySound)
            .AddTo(this.gameObject);

        var bgmObj = new GameObject("BgmChannel");
        bgmObj.transform.SetParent(transform);
        bgmSource_ = bgmObj.AddComponent<AudioSource>();
        bgmSource_.playOnAwake = false;
        bgmSource_.volume = 0.1f;
        
        // Each channel is a separate child object so several effects can overlap, up to ChannelNum
        // at once.
        for (int i = 0; i < ChannelNum; ++i)
        {
            var seObj = new GameObject(string.Format("SeChannel{0}",i));
            seObj.transform.SetParent(transform);

            seSources_[i] = seObj.AddComponent<AudioSource>();
            seSources_[i].playOnAwake = false;
            seSources_[i].volume = 0.1f;
        }
    }
    //---------------------------------
    void onPlaySound(Command.PlaySoundCommand cmd)
    {
        switch (cmd.PlayType)
        {
            case Command.PlaySoundCommand.Types.PlayType.Se:
                PlaySe(cmd.SoundName, cmd.DelayFrame);
                break;

            case Command.PlaySoundCommand.Types.PlayType.Bgm:
                break;
        }
    }
    //---------------------------------
    public void PlaySe(string name, int delayFrame = 0)
    {
        doPlaySe(name, delayFrame).Forget();
    }
    //---------------------------------
    async UniTaskVoid doPlaySe(string name,int delayFrame)
    {
        AudioClip audioClip = null;
        if (cache_.TryGetValue(name, out audioClip))
        {
        }
        else
        {
            audioClip = await toybox_.LoadAudio(name);
            // Another request for the same name may have finished loading during the await above,
            // and Dictionary.Add throws on a duplicate key.
            if (!cache_.ContainsKey(name))
            {
                cache_.Add(name, audioClip);
            }
        }
        
        await UniTask.DelayFrame(delayFrame);
        
        // Sources are scanned in order, so lower channels are preferred.
        foreach (var source in seSources_)
        {
            if (!source.isPlaying)
            {
                source.clip = audioClip;
                source.Play();
                break;
            }
        }
    }
}

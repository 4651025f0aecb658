/*
 * Title screen that holds up startup, since InitializeScene waits while Locked is true. Pressing
 * start saves the auto-start toggle and unlocks. If auto-start was saved as on and no press has
 * been seen, Update unlocks once Time.time reaches Timeout seconds. The screen also shows the
 * commit id and opens the server selector.
 */
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitializeTitleSelector : MonoBehaviour
{
    public static bool LogEnabled = false;
    public static float Timeout = 1.0f;
    
    public bool Locked { get; private set; } = true;

    private bool autoStartEnabled_ = false;

    bool touched_;

    public Toggle AutoStartToggle;
    public InitializeServerSelector ServerSelector;
    public TextMeshProUGUI CommitHash;

    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator Start()
    {
        if (!InitializeScene.TitleSelectorEnabled) yield break;

        this.transform.localPosition = Vector3.zero;

        if (!PrefsFormatter.Initialized)
        {
            // Waits one frame when prefs are not yet initialized, before reading them.
            yield return 0;
        }

        load();

        CommitHash.text = GameSetting.CommitId;

        AutoStartToggle.isOn = autoStartEnabled_;
    }

    void Update()
    {
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            // Any press cancels auto-start for the rest of this object's life, since touched_ is
            // never reset.
            touched_ = true;
        }

        // Time.time counts from app start, so with Timeout 1.0 auto-start fires about one second
        // after launch, not one second after Open.
        if (!touched_ && autoStartEnabled_ && Time.time >= Timeout)
        {
            Unlock();
        }
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Unlock()
    {
        Locked = false;
    }

    private void save()
    {
        PrefsFormatter.SetBool("InitializeTitleSelector.AutoStart", AutoStartToggle.isOn);
        PlayerSlot.Flush();
    }

    private void load()
    {
        autoStartEnabled_ = PrefsFormatter.GetBool("InitializeTitleSelector.AutoStart", false);
    }

    public void OnStartButtonClick()
    {
        save();
        Unlock();
    }

    public void OnSelectServerButtonClick()
    {
        ServerSelector.Init();
    }
}

/*
 * Saves and loads camera settings in ten numbered slots chosen with a dropdown. The Save and Load
 * buttons only record a request; the request runs on the next UpdateGame call from the owning
 * panel. A save stores the current scene camera as one string, and a load fills the caller's
 * CameraInfo and returns true so the caller applies it.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using com.ootii.Cameras;

public class CameraAdjusterSaveLoad : MonoBehaviourEx, IGameUpdate<bool, CameraAdjuster.CameraInfo>
{
    // 定数.
    static readonly string prefix_ = "CameraSettings";

    // ステータス
    enum Status
    {
        None,
        Save,
        Load,
    }

    // 参照
    public TMP_Dropdown Dropdown;

    // メンバー変数
    Status status_ = Status.None;

    // Start is called before the first frame update
    void Start()
    {
        // Adds ten options, "Slot01" to "Slot10"; Dropdown.value 0 selects the first.
        for( int i = 0; i < 10; i++)
        {
            Dropdown.options.Add(new TMP_Dropdown.OptionData() { text = "Slot" + (i + 1).ToString().PadLeft(2,'0') });
        }
    }

    string getCurrent()
    {
        var cameraController = FindObjectsOfType<CameraController>().FirstOrDefault();
        var tr = cameraController.transform;

        // Nine comma-separated invariant-culture numbers: field of view, rotation x, y, z, w,
        // offset x, y, z, max distance; load reads them back in the same order.
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8}",
  Camera.main.fieldOfView,
  tr.localRotation.x, tr.localRotation.y, tr.localRotation.z, tr.localRotation.w,
  cameraController.AnchorOffset.x, cameraController.AnchorOffset.y, cameraController.AnchorOffset.z,
  cameraController.ActiveMotor.MaxDistance
  );
    }

    // セーブボタン押下
    public void OnSaveClick() {
        status_ = Status.Save;
    }

    // ロードボタン押下
    public void OnLoadClick() {
        status_ = Status.Load;
    }
    public bool UpdateGame(CameraAdjuster.CameraInfo param) {
        switch(status_) 
        {
            case Status.Save:
                // Status is cleared before acting, so each click is handled exactly once.
                status_ = Status.None;
                save(param);
                // Returns false so the caller does not apply anything after a save.
                return false;
            case Status.Load:
                status_ = Status.None;
                return load(param);
        }

        return false;
    }

    void save(CameraAdjuster.CameraInfo param) {
        // Key is the prefix plus the dropdown index, e.g. "Slot03" is stored under
        // "CameraSettings2".
        PrefsFormatter.SetString(string.Format("{0}{1}", prefix_, Dropdown.value), getCurrent());
        PlayerSlot.Flush();
    }

    bool load(CameraAdjuster.CameraInfo param) {
        // 変換
        var saved = PrefsFormatter.GetString(string.Format("{0}{1}", prefix_, Dropdown.value), string.Empty);
        // An unsaved slot leaves param untouched and reports no load.
        if (saved.IsNullOrEmpty())
            return false;

        // Invariant culture matches getCurrent, so '.' decimals read back the same under any
        // locale.
        var values = saved.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        param.Fov = values[0];

        param.Rotate = new Quaternion(values[1], values[2], values[3], values[4]);
        param.Offset = new Vector3(values[5],  values[6], values[7]);
        param.Distance = values[8];

        return true;
    }
}

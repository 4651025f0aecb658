/*
 * A camera settings panel run as a state machine, one step per FixedUpdate tick from the base
 * class. Awake enters Initialize and finds the child save/load component. Initialize hides
 * Container, binds the first Camera and first CameraController found to every child value
 * notifier, and records defaults once. Start shows Container. Main rebinds when Camera.main
 * changes and applies slot data whenever the save/load child reports a load. apply writes field of
 * view, rotation, offset and distance, then rebinds the notifiers; OnDisable sets None, which
 * process ignores.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.ootii.Cameras;

public class CameraAdjuster : StateMachine<CameraAdjuster.Status> {
    // カメラデータ
    public class CameraInfo
    {
        /// <summary>
        /// The values apply writes back: main camera field of view, controller local rotation,
        /// anchor offset and active motor max distance.
        /// </summary>
        public float Fov;
        public Quaternion Rotate;
        public Vector3 Offset;
        public float Distance;
    };

    /// <summary>
    /// Status.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// process has no case for None, so this state stops all per-tick work.
        /// </summary>
        None = 0,
        Initialize,
        Start,
        Main,
        End,
    }

    // 実体
    public GameObject Container;

    // メンバー変数
    Camera mainCamera_;
    /// <summary>
    /// Reused buffer: UpdateGame fills it in place, and apply reads it only when UpdateGame returns
    /// true.
    /// </summary>
    readonly CameraInfo loadData_ = new();
    /// <summary>
    /// Static, so it is shared by every instance and outlives this object; the first panel that
    /// initializes with a controller fixes the defaults for all later panels.
    /// </summary>
    static CameraInfo default_;
    /// <summary>
    /// Looked up among children, inactive ones included; Main calls it on every tick.
    /// </summary>
    IGameUpdate<bool, CameraInfo> saveLoad_;


    // ログ
    public static bool LogEnabled = false;

    public void Awake()
    {
        // Only the mode is set here; the actual setup runs on the next FixedUpdate through
        // process.
        setMode(Status.Initialize);

        // 子供から取得
        saveLoad_ = GetComponentInChildren<IGameUpdate<bool, CameraInfo>>(true);

        // 必要ならログ出力する
        logEnabled_ = LogEnabled;
    }

    void OnDisable()
    {
        // 状態設定.
        setMode(Status.None);
    }

    // スタイル毎の振る舞い
    protected override void process(Status status)
    {
        switch (status)
        {
            case Status.Initialize:
                // Initialize and Start each take one tick before Main is reached.
                this.initialize();
                // 子供の制御を開始する
                setMode(Status.Start);
                break;

            case Status.Start:
                Container.SetActive(true);
                // 設定へ移動
                setMode(Status.Main);
                break;

            case Status.Main:
                // カメラの取得を行う
                if (mainCamera_ != Camera.main)
                    this.reset();

                // Returns true only after a slot was read into loadData_.
                if (saveLoad_.UpdateGame(loadData_))
                {
                    apply(loadData_);
                }
                break;

            case Status.End:
                // Zero delay; process stays in End until the object is gone.
                UnityExtensions.Destroy(gameObject, 0f);
                break;
        }
    }

    void initialize()
    {
        // Hidden until the Start step turns it on.
        Container.SetActive(false);

        // メインカメラを取得
        // カメラを設定して再インスタンス作成
        var mainCamera = FindObjectsOfType<Camera>().First();
        mainCamera_ = mainCamera;
        // Passing true includes inactive children, so hidden controls are bound too.
        foreach (var v in this.GetComponentsInChildren<IValueNotifier<Camera>>(true))
        {
            // カメラ設定をする
            v.SetSource(mainCamera, true);
        }

        // メインカメラコントローラを取得
        var cameraController = FindObjectsOfType<CameraController>().FirstOrDefault();
        if (cameraController != null)
        {
            foreach (var v in this.GetComponentsInChildren<IValueNotifier<CameraController>>(true))
            {
                // カメラ設定をする
                v.SetSource(cameraController, true);
            }
        }

        // Defaults need a controller; without one they wait for a panel opened where there is one.
        if( default_ == null && cameraController != null) {
            default_ = new CameraInfo() {
                Fov = mainCamera.fieldOfView,
                Rotate = cameraController.transform.localRotation,
                Offset = cameraController.AnchorOffset,
                Distance = cameraController.ActiveMotor.MaxDistance
            };
        }
    }
    /// <summary>
    /// Same binding as initialize, without touching Container or defaults, with the sync flag
    /// forwarded to each notifier.
    /// </summary>
    void reset(bool sync = false)
    {
        // メインカメラを取得
        var mainCamera = FindObjectsOfType<Camera>().First();
        mainCamera_ = mainCamera;
        foreach (var v in this.GetComponentsInChildren<IValueNotifier<Camera>>(true))
        {
            // カメラ設定をする
            v.SetSource(mainCamera, sync);
        }

        // カメラコントローラ取得する
        var cameraController = FindObjectsOfType<CameraController>().FirstOrDefault();
        if (cameraController != null)
        {
            foreach (var v in this.GetComponentsInChildren<IValueNotifier<CameraController>>(true))
            {
                // カメラ設定をする
                v.SetSource(cameraController, sync);
            }
        }

    }
    // 終了ボタン押下
    public void OnCloseClick()
    {
        setMode(Status.End);
    }

    public void OnApplyClick() {
        // Camera notifiers always resume; controller notifiers resume only if a CameraController
        // exists in the scene.
        foreach (var v in this.GetComponentsInChildren<IValueNotifier<Camera>>(true))
            v.Resume();

        var cameraController = FindObjectsOfType<CameraController>().FirstOrDefault();
        if (cameraController != null)
            foreach (var v in this.GetComponentsInChildren<IValueNotifier<CameraController>>(true))
                v.Resume();
    }

    public void OnResetClick() {
        // Until a panel has initialized with a camera controller there are no defaults to reset to.
        if (default_ != null)
            apply(default_);
    }

    void apply(CameraInfo info) {
        // Field of view is written even when no controller exists.
        mainCamera_.fieldOfView = info.Fov;

        var cameraController = FindObjectsOfType<CameraController>().FirstOrDefault();
        // Controller values are written only when one is found; afterwards reset(true) rebinds
        // every notifier with sync set.
        if (cameraController != null)
        {
            cameraController.transform.localRotation = info.Rotate;
            cameraController.AnchorOffset = info.Offset;
            cameraController.ActiveMotor.MaxDistance = info.Distance;
        }

        // 再設定
        this.reset(true);
    }
}

/*
 * Frame-driven state machine behind the hit boxes. Execute builds a host object and attaches the
 * subclass named by the info's Scope. The hit box then creates a collision child carrying skill
 * data and waits out StartupFrame. Next it calls the subclass's initialize, then doActive each
 * frame, and finally destroys itself and runs the registered completion callback.
 */
using UnityEngine;
using Master;

public abstract class HitBox : StateMachine<HitBox.Status>, IHitBox, IOnCompleteActionRegister
{
    public enum Status
    {
        None,
        initialize,
        Startup,
        Active,
        Recovery,
    }

    protected override bool executeAlways_ { get;} = true;

    public static bool IsVisualize = false;

    public static bool LogEnabled = false;

    [SerializeField]
    HitBoxInfo param_;
    protected GameObject collision_;
    /// <summary>
    /// Counts process calls only in test mode; otherwise elapsed frames come from WorldRule.Frame.
    /// </summary>
    int frameCount__ = 0;
    int frameStart_ = 0;
    protected SkillEntity.Info skillInfo_;

    protected bool isTest_ { get; private set; }

    protected abstract void initialize(HitBoxInfo param);

    /// <summary>
    /// Scope must name a type that Type.GetType resolves to a component implementing IHitBox, such
    /// as Around or Rotate.
    /// </summary>
    public static void Execute(Transform parent, HitBoxInfo param, SkillEntity.Info skillInfo, bool isTest = false)
    {
        var go = new GameObject("HitBox");
        go.transform.SetParent(parent, false);
        // The fixed height set next overrides Origin's Y, so only its X and Z are kept.
        go.transform.localPosition = param.Origin.ToUnity();
        go.transform.SetLocalPositionY(1.2f);
        go.transform.SetLocalRotationY(-90f);

        // 当たり判定のタイプに応じた処理を生成する
        var type = System.Type.GetType(string.Format("{0}", param.Scope));
        (go.AddComponent(type) as IHitBox).Execute(param, skillInfo, isTest);
    }

	private int frameCount_
	{
		// Example: a hit box started at world frame 100 returns 7 on frame 107.
		get { return isTest_ ? frameCount__ : WorldRule.Frame - frameStart_; }
	}

    void Awake()
    {
        logEnabled_ = LogEnabled;
    }

    /// <summary>
    /// Example: with StartupFrame 5 and ActiveFrame 10, the active phase begins at count 5 and
    /// Recovery follows once the count reaches 15.
    /// </summary>
    protected virtual bool isComplete_ { get { return frameCount_ >= param_.StartupFrame + param_.ActiveFrame; } }

    public void Execute(HitBoxInfo param, SkillEntity.Info skillInfo, bool isTest)
    {
        param_ = param;
		// Captured here, so frames are counted from the call to Execute, not from the first
		// process call.
		frameStart_ = WorldRule.Frame;
        isTest_ = isTest;
        skillInfo_ = skillInfo;

        setMode(Status.initialize);
    }

    protected sealed override void process(Status status)
    {
        switch (status)
        {
            case Status.initialize:
                createObject();
                setMode(Status.Startup);
                break;

            case Status.Startup:
                // Subclass setup waits out the startup period; collision_ already exists because
                // the initialize state ran createObject first.
                var isStartupEnd = frameCount_ >= param_.StartupFrame;
                if (isStartupEnd)
                {
                    log();

                    // 実行
                    initialize(param_);

                    // Visualizerを追加
                    addVisualizer();

                    setMode(Status.Active);
                }
                break;

            case Status.Active:
                // doActive runs before the completion check, so the frame that completes still
                // advances the motion.
                doActive(param_);

                if (isComplete_)
                {
                    setMode(Status.Recovery);
                }
                break;

            case Status.Recovery:
                gameObject.Destroy();

                if (null != onCompleteAction_)
                {
                    onCompleteAction_();
                }
                break;
        }

        // Incremented after the state's work, so in test mode each call counts as one frame.
        if (isTest_)
        {
            frameCount__++;
        }
    }

    void log()
    {
        if (!logEnabled_)
        {
            return;
        }

        var parent = GetComponentInParent<ActionSkill>();
        log(string.Format("{0}\n{1}\n{2}", transform.root.gameObject.name, parent?.name, param_));
    }

    void createObject()
    {
        // 判定用オブジェクトを生成
        collision_ = new GameObject("Collision");
        collision_.transform.SetParent(transform);
        collision_.transform.SetLocalRotationY(0);

        var behavior = collision_.AddComponent<SkillEntity>();
        behavior.Setup(skillInfo_);
    }

    void addVisualizer()
    {
        if (!IsVisualize)
        {
            return;
        }

        var visualizer = collision_.AddComponentSingle<HC.Debug.ColliderVisualizer>();
        visualizer.Initialize(HC.Debug.ColliderVisualizer.VisualizerColorType.Red, string.Empty, 0);
    }

    protected virtual void doActive(HitBoxInfo param)
    {
    }

    System.Action onCompleteAction_;

    public void SetOnCompleteAction(System.Action onCompleteAction)
    {
        onCompleteAction_ = onCompleteAction;
    }
}

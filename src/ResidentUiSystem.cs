/*
 * Builds UI in response to dungeon events: the map debug view when a map is created, a status view
 * per character (and per map object when ShowMapObjectUi is set before Awake), and the boss health
 * panel when a boss is created. Each status view is loaded asynchronously, named with its figure
 * id, given the figure's view model through its installer, and then injected.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using Zenject;


public class ResidentUiSystem : MonoBehaviour
{
    public static bool ShowMapObjectUi = false;

    [Inject]
    private IDungeonSystem dungeonSystem_;
    [Inject]
    private Toybox toybox_;
    [Inject]
    private DiContainer container_;

    public BossHealthView BossHealthView;
    [SerializeField]
    private MapDebugView mapInfoView_;


    private void Awake()
    {
        dungeonSystem_.OnCreateMap.Subscribe(createMapView).AddTo(gameObject);
        dungeonSystem_.OnCreateCharacter.Subscribe(res => createFigureStatusView(res).Forget()).AddTo(gameObject);
        // Read only once in Awake; changing the flag later has no effect on this instance.
        if (ShowMapObjectUi)
        {
            dungeonSystem_.OnCreateMapObject.Subscribe(res => createFigureStatusView(res).Forget()).AddTo(gameObject);
        }
        dungeonSystem_.OnCreateBoss.Subscribe(createBossHealthView).AddTo(gameObject);
    }

    private void createMapView(Command.CreateMapResponse res)
    {
        mapInfoView_.Activate(res);
    }

    private async UniTaskVoid createFigureStatusView(Command.CreateFigureResponse res)
    {
        var obj = await toybox_.CreateResidentUi("FigureStatusView");
        obj.transform.SetParent(transform);
        // A name containing "(Clone)" has it replaced, so figure 7 gives a suffix of ":7".
        obj.name = obj.name.Replace("(Clone)", $":{res.FigureId}");

        var installer = obj.GetComponent<FigureUiInstaller>();
        // Assigned before InjectGameObject, so the installer holds the view model when the object
        // is injected.
        installer.FigureViewModel = res.FigureViewModel;
        container_.InjectGameObject(obj);

        var statusView = obj.GetComponent<FigureParamsView>();
        statusView.Init(dungeonSystem_);
    }

    private void createBossHealthView(Command.CreateFigureResponse res)
    {
        // A single serialized panel is reused; each boss creation calls Init on it again.
        BossHealthView.Init(res.FigureViewModel, dungeonSystem_);
    }
}

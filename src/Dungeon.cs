/*
 * The view side of the dungeon. In Awake it subscribes to the IDungeonSystem streams and builds
 * maps and figures through Toybox asynchronously. It registers each placed figure and its view
 * model by FigureId and updates those view models every frame. The pair is removed when the view
 * model reports leaving the world. Characters and bosses share one creation path, and map objects
 * use another.
 */
using System.Collections.Generic;
using Command;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// DungeonSystem の見た目側。マップとフィギュアを生成し、ワールドにいるフィギュアを保持する
/// </summary>
public class Dungeon : MonoBehaviour
{
    /// <summary>
    /// 影などフィールド上のUIの親
    /// </summary>
    public Transform FieldUiRoot;

    [Inject] private IDungeonSystem dungeonSystem_;
    [Inject] private Toybox toybox_;
    [Inject] private DiContainer container_;

    private readonly Dictionary<int, IFigureBase> figures_ = new Dictionary<int, IFigureBase>();
    private readonly Dictionary<int, IFigureViewModel> viewModels_ = new Dictionary<int, IFigureViewModel>();

    public bool TryGetFigure(int figureId, out IFigureBase figure) => figures_.TryGetValue(figureId, out figure);

    private void Awake()
    {
        // AddTo ties every subscription to this GameObject. Each response starts a fire-and-forget
        // build.
        dungeonSystem_.OnCreateMap.Subscribe(res => createMap(res).Forget()).AddTo(gameObject);
        dungeonSystem_.OnCreateCharacter.Subscribe(res => createCharacter(res).Forget()).AddTo(gameObject);
        dungeonSystem_.OnCreateBoss.Subscribe(res => createCharacter(res).Forget()).AddTo(gameObject);
        dungeonSystem_.OnCreateMapObject.Subscribe(res => createMapObject(res).Forget()).AddTo(gameObject);
    }

    private void Update()
    {
        // Iterating over a copy lets a view model leave the world during Update, removing itself
        // from viewModels_ without breaking the enumeration.
        foreach (var viewModel in new List<IFigureViewModel>(viewModels_.Values))
        {
            viewModel.Update();
        }
    }

    private async UniTaskVoid createMap(CreateMapResponse res)
    {
        var map = await toybox_.CreateMap(res.MapName);
        // The navmesh is built before BornMap tells the system the map is ready.
        map.BuildNavmesh();
        dungeonSystem_.BornMap();
    }

    private async UniTaskVoid createCharacter(CreateFigureResponse res)
    {
        var character = await toybox_.CreateFigureBase<Character>(res.Template.Avatar.Prefab);
        // Placement comes first, so FigureId, injection and activation are done before
        // InitByCharacter runs.
        place(character, res);
        character.InitByCharacter();
        // Only non-player figures get their AI input bound to the view model and their AI started
        // with the template's driver parameters.
        if (!res.FigureViewModel.IsPlayer)
        {
            character.GetComponent<AiActionInput>().SetFigureViewModel(res.FigureViewModel);
            character.GetComponent<CharacterAi>().Init(res.Template.DriverParam).Forget();
        }
    }

    private async UniTaskVoid createMapObject(CreateFigureResponse res)
    {
        var mapObject = await toybox_.CreateFigureBase<MapObject>(res.Template.Avatar.Prefab);
        place(mapObject, res);
        mapObject.InitByMapObject();
    }

    /// <summary>
    /// ビューモデルを結び付けて注入し、位置を決めてワールドに登録する
    /// </summary>
    private void place(FigureBase figure, CreateFigureResponse res)
    {
        // The prefab must carry a CharacterInstaller. It receives the view model and figure before
        // InjectGameObject, so injection can bind them.
        var installer = figure.GetComponent<CharacterInstaller>();
        installer.FigureViewModel = res.FigureViewModel;
        installer.FigureBase = figure;
        figure.FigureId = res.FigureId;
        figure.transform.position = res.Position.ToUnity();
        figure.transform.rotation = Quaternion.Euler(res.Rotation.ToUnity());
        container_.InjectGameObject(figure.gameObject);
        // Activation happens only after injection and positioning.
        figure.gameObject.SetActive(true);

        // The indexer silently replaces any figure already registered under the same id.
        figures_[res.FigureId] = figure;
        viewModels_[res.FigureId] = res.FigureViewModel;
        // The removal subscription is disposed with the figure's GameObject.
        res.FigureViewModel.OnLeaveFromWorld.Subscribe(_ =>
        {
            figures_.Remove(res.FigureId);
            viewModels_.Remove(res.FigureId);
        }).AddTo(figure.gameObject);
    }
}

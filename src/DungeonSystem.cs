/*
 * Routes game command messages between callers and the field model. Execute handles figure and map
 * creation itself, forwards killing-event commands through send before raising OnEventStart or
 * OnEventEnd, and forwards every other message unchanged. Responses from the base class are
 * exposed as typed observables, and figure-creation responses are split by figure type or by
 * player ownership. Handling a CreateMapCommand stores the map in map_, which later non-player
 * figure commands read for marker lotteries and section capacity. The debug helpers only push
 * (figure id, message) pairs to OnExecuteAll, leaving subscribers to act on them.
 */
using System;
using System.Linq;
using Google.ProtocolBuffers;
using Cysharp.Threading.Tasks;
using FieldModel = Game.Field;
using UnityEngine;
using Zenject;
using UniRx;


public class DungeonSystem : BaseViewModel, IDungeonSystem, ICommandExecuter
{
    /// <summary>
    /// Stays null until a CreateMapCommand is handled, and each later map command replaces it.
    /// </summary>
    private Game.MapModel map_ = null;

    /// <summary>
    /// The four public streams below filter this one independently, so a single response can appear
    /// in several of them, for example a player-owned Character figure in both OnCreateCharacter
    /// and OnCreateFigureByPlayer.
    /// </summary>
    private IObservable<Command.CreateFigureResponse> onCreateFigure {
        get => getResponseObservable< Command.CreateFigureResponse >();
    }

    public IObservable< Command.CreateFigureResponse> OnCreateCharacter => onCreateFigure.Where( res => res.Template.FigureType == Master.FigureType.Character );
    public IObservable< Command.CreateFigureResponse> OnCreateBoss => onCreateFigure.Where( res => res.Template.FigureType == Master.FigureType.BossCharacter );
    public IObservable< Command.CreateFigureResponse> OnCreateMapObject => onCreateFigure.Where( res => res.Template.FigureType == Master.FigureType.MapObject );
    public IObservable< Command.CreateFigureResponse> OnCreateFigureByPlayer => onCreateFigure.Where( res => res.FigureViewModel.IsPlayer );
    public IObservable< Command.CreateMapResponse> OnCreateMap => getResponseObservable< Command.CreateMapResponse >();
    public IObservable<Command.FigureLeaveFromWorldCommand> OnFigureLeaveFromWorld => getResponseObservable< Command.FigureLeaveFromWorldCommand >();

    private Subject<Unit> bornMapSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnBornMap => bornMapSubject_;

    private Subject<Unit> eventStartSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnEventStart => eventStartSubject_;

    private Subject<Unit> eventEndSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnEventEnd => eventEndSubject_;

    public IObservable<Command.UpdateTargetResponse> OnUpdateTarget => getResponseObservable< Command.UpdateTargetResponse >();

    public IObservable< Command.CameraShakeCommand> OnCameraShake => getResponseObservable< Command.CameraShakeCommand >();
    public IObservable< Command.CameraFocusCommand> OnCameraFocus => getResponseObservable< Command.CameraFocusCommand >();
    public IObservable< Command.ChangeCameraTargetCommand> OnChangeCameraTarget => getResponseObservable< Command.ChangeCameraTargetCommand >();
    public IObservable< Command.WorldTimeCommand> OnWorldTime => getResponseObservable< Command.WorldTimeCommand >();

    public IObservable< Command.PlaySoundCommand> OnPlaySound => getResponseObservable< Command.PlaySoundCommand >();

    // 検証時に使う
    public IObservable<Command.KillingEventStartCommand> OnKillingEventStart => getResponseObservable<Command.KillingEventStartCommand>();
    public IObservable<Command.KillingEventEndCommand> OnKillingEventEnd => getResponseObservable<Command.KillingEventEndCommand>();

    /// <summary>
    /// Each pair holds a figure id and the message to run; DebugExecuteByFigureAll sends id 0
    /// instead of a specific figure.
    /// </summary>
    private Subject<(int, Message)> executeAllSubject_ = new Subject<(int, Message)>();
    public IObservable<(int, Message)> OnExecuteAll => executeAllSubject_;

    public void Init()
    {
        FieldModel.CreateInstance();
    }

    /// <summary>
    /// Only figure and map creation are handled here; killing-event commands reach the subjects
    /// only after send has been called with them.
    /// </summary>
    public override void Execute( Message message )
    {
        switch ( message ){
        case Command.KillingEventStartCommand cmd:
            send( message );
            eventStartSubject_.OnNext( Unit.Default );
            break;
        case Command.KillingEventEndCommand cmd:
            send( message );
            eventEndSubject_.OnNext( Unit.Default );
            break;
        case Command.CreateFigureCommand cmd:
            execute( cmd );
            break;
        // ここでやることで、フィギュア生成前にマップを一度作る必要がなくなる
        case Command.CreateMapCommand cmd:
            execute( cmd );
            break;
        default:
            send( message );    // Model
            break;
        }
    }

    public void DebugForceKillByPlayer( int playerId )
    {
        // Before the first player figure there is nothing to kill.
        var fig = FieldModel.Instance.Figures.FirstOrDefault( f => f.IsAlive && f.PlayerId == playerId );
        if ( fig == null ) return;
        // The emitted id and the command's FigureId are the same figure.
        executeAllSubject_.OnNext( (fig.FigureId, new Command.ForceKillCommand() { FigureId = fig.FigureId } ) );
    }

    public void DebugExecuteByFigureAll( Message cmd )
    {
        executeAllSubject_.OnNext( ( 0, cmd ) );
    }

    public void DebugExecuteByFigure( int figureId, Message cmd )
    {
        executeAllSubject_.OnNext( (figureId, cmd) );
    }

    /// <summary>
    /// A player figure is created with a last argument of 1, and every other figure with 0. For a
    /// non-player figure, a MarkerId above zero replaces the template id with map_'s lottery
    /// result. A SectionId above zero then registers that template in the section before creation.
    /// For example, MarkerId 3 with SectionId 0 creates the lottery figure without any section
    /// check.
    /// </summary>
    private void execute( Command.CreateFigureCommand cmd )
    {
        Game.FigureModel figureModel = null;

        if (cmd.IsPlayer) {
            figureModel = FieldModel.Instance.CreateFigure(cmd.FigureTemplateId, cmd.PartyId, 1);
        } else {
            var figureTemplateId = cmd.FigureTemplateId;

            if(cmd.MarkerId>0){
                figureTemplateId = map_.LottyForFigureId(cmd.MarkerId);
            }
            if (cmd.SectionId > 0) {
                var info = map_.FindOrNewByMapFloorSection(cmd.SectionId);  // マップ上になければ新規作成します
                // When the section rejects the template, an assertion is logged and the method
                // returns without creating a figure or sending any response.
                if( info.AddFigureId(figureTemplateId) ){
                    figureModel = FieldModel.Instance.CreateFigure(figureTemplateId, cmd.PartyId, 0);
                }
                else{
                    UnityEngine.Debug.LogAssertion("フィギュアの生成に失敗しました。(フロアの最大数より配置数が多いです)");
                    return;
                }
            } else {
                figureModel = FieldModel.Instance.CreateFigure(figureTemplateId, cmd.PartyId, 0);
            }
        }
        // The view model gets this system as its executer, so figure-level commands can be routed
        // back through it.
        var figureViewModel = new FigureViewModel( figureModel, this );

        var res = new Command.CreateFigureResponse() {
            FigureId = figureModel.FigureId,
            FigureViewModel = figureViewModel,
            Position = cmd.Position,    // リクエストと同じ
            Rotation = cmd.Rotation,
        };
        send( res );
    }

    private void execute( Command.CreateMapCommand cmd )
    {
        map_ = FieldModel.Instance.CreateMap( cmd.MapId );

        // The map's prefab name, not the model, is what subscribers to OnCreateMap receive.
        var prefab = Game.G.FindMapTemplateById(cmd.MapId, true).Prefab;
        send(new Command.CreateMapResponse()
        {
            MapName = prefab
        });
    }

    /// <summary>
    /// クローンマップシステム等から怪物が送り込まれた時にここを呼ぶと、狩るスキルを持っている怪物は距離を見て追跡します。
    /// </summary>
    public void BornMap()
    {
        bornMapSubject_.OnNext(Unit.Default);
    }

    /// <summary>
    /// 待たせておいてから執行する方法が無いため、状態異常の監視を行いたい外部向けのヘルパメソッドを作りました
    /// </summary>
    public bool IsStatus( int figureId, Game.FigureStatus status )
    {
        var figure = Game.Field.Instance.FindFigure(figureId);
        // The figure's status is checked against the current WorldRule.Frame, and the out value is
        // discarded so callers get only the boolean result.
        return figure.StatusReactionIfNeeded(status, WorldRule.Frame, out _);
    }
}

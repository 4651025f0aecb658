/*
 * Game scene entry point plus debug hooks. Start waits for the asset preload, then initialises the
 * dungeon system and creates the map chosen by the static MapId. MapId is static, so it keeps its
 * value across scene loads, which lets the map selector switch maps. The debug methods send
 * commands straight to the dungeon system.
 */
using Cysharp.Threading.Tasks;
using Zenject;
using Command;
using Game;


public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// One-based: MapDebugView stores the dropdown index plus one here.
    /// </summary>
    public static int            MapId = 1;
    public static int            DebugControlFigureId;
    public static int            PlayerFigureTemplateId = 0;

    [Inject]
    private DungeonSystem        dungeonSystem_;
    [Inject]
    private Toybox               toybox_;


    private async UniTask Start()
    {
        // The preload must finish before Init and the map command, which run only after it
        // completes.
        await toybox_.Preload();

        dungeonSystem_.Init();
        dungeonSystem_.Execute(new CreateMapCommand { MapId = MapId });
    }


    public void DebugUseActionSkill(int figureId, string actionSkillId)
    {
        dungeonSystem_.DebugExecuteByFigure(figureId, new ActionSkillCommand { ActionSkillId = actionSkillId });
    }

    public void DebugKillAllEnemies()
    {
        dungeonSystem_.DebugExecuteByFigureAll(new ForceKillCommand { KillAll = true });
    }

    public void DebugKillByPlayer()
    {
        dungeonSystem_.DebugForceKillByPlayer(1);
    }

    public void DebugCreateFigure(int figureTemplateId, bool isPlayer = false)
    {
        var ccCommand = new CreateFigureCommand { FigureTemplateId = figureTemplateId, IsPlayer = isPlayer };

        // Player and non-player figures spawn at fixed positions, facing different directions.
        if (isPlayer) {
            ccCommand.Position = new QuabetroVector3(-4, 1, -6.5f);
            ccCommand.Rotation = new QuabetroVector3(0, 40, 0);
        }
        else {
            ccCommand.Position = new QuabetroVector3(4, 1, -1f);
            ccCommand.Rotation = new QuabetroVector3(0, 260f, 0f);
        }

        dungeonSystem_.Execute(ccCommand);
    }
}

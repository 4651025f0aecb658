/*
 * Debug dropdown for switching maps. Activate stores the map response and enters Initialize, which
 * fills the dropdown from the map templates, selects the current map and moves to Main. Main
 * compares the selection with GameManager.MapId each time it is processed. On a change, it stores
 * the new id and reloads the game scene, then the view idles in None with the dropdown hidden.
 */
using System.Linq;
using Game;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class MapDebugView : StateMachine<MapDebugView.Status>
{
    public enum Status
    {
        None,
        Initialize,
        Main,
        Reload,
    }

    [SerializeField]
    private TMP_Dropdown dropdown_;

    private Command.CreateMapResponse info_;


    public void Activate(Command.CreateMapResponse res)
    {
        info_ = res;
        setMode(Status.Initialize);
    }

    protected override void process(Status status)
    {
        switch (status) {
            case Status.None: {
                processNone();
                break;
            }

            case Status.Initialize: {
                processInitialize();
                setMode(Status.Main);
                break;
            }

            case Status.Main: {
                processMain();
                break;
            }

            case Status.Reload: {
                processReload();
                break;
            }

            default: {
                break;
            }
        }
    }

    private void processNone()
    {
        dropdown_.gameObject.SetActiveEx(false);
    }

    private void processInitialize()
    {
        dropdown_.ClearOptions();
        dropdown_.AddOptions(G.MapTemplates.Select(v => new TMP_Dropdown.OptionData() { text = v.Name }).ToList());

        var template = G.MapTemplates.FirstOrDefault(v => v.Prefab == info_.MapName);
        // The dropdown index and MapId stay one apart: index 0 is map id 1.
        dropdown_.value = G.MapTemplates.IndexOf(template);
        // Syncing here keeps Main from treating the initial selection as a change.
        GameManager.MapId = dropdown_.value + 1;

        dropdown_.gameObject.SetActiveEx(true);
    }

    private void processMain()
    {
        // An unchanged selection leaves the state in Main.
        if (GameManager.MapId == dropdown_.value + 1) {
            return;
        }

        GameManager.MapId = dropdown_.value + 1;
        setMode(Status.Reload);
    }

    private void processReload()
    {
        // The static MapId survives the reload, so the new scene's GameManager creates the
        // selected map.
        SceneManager.LoadScene("GameScene");
        setMode(Status.None);
    }
}

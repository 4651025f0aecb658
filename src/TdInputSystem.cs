/*
 * Builds the player's input bindings from master data each time a player figure is created. It
 * creates a fresh InputActionAsset and fills one action map per id from Game.G with actions and
 * bindings. Each action is wired through reflection to the TdInputAction method named in its
 * Callback field. The asset is then enabled, handed to PlayerInput, and the default sword map is
 * selected. When the figure dies the asset is destroyed, so create and release must alternate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

public class TdInputSystem : MonoBehaviour
{
    [Inject] private IDungeonSystem dungeonSystem_;

    public TdInputAction TdInputAction;
    public PlayerInput PlayerInput;
    public static bool LogEnabled = false;

    private InputActionAsset mainInputActionAsset_;

    // =================================================
    private void Awake()
    {
        // Runs for every player figure the dungeon system creates, rebuilding the asset each time.
        dungeonSystem_.OnCreateFigureByPlayer.Subscribe(res => setInputSystem(res.FigureViewModel));
    }

    void setInputSystem(FigureViewModel figureViewModel)
    {
        CreateInputActionAsset();
        LoadInputActions(TdInputAction);
        PlayerInput.actions = mainInputActionAsset_;
        // The name must match one of the map ids added in LoadInputActions.
        PlayerInput.SwitchCurrentActionMap("DefaultSwordActionMap");
        TdInputAction.SetFigureViewModel(figureViewModel);
        // The asset goes with this player figure, so the next player figure can build its own.
        figureViewModel.OnDead.Subscribe(_ => ReleaseInputActionAsset()).AddTo(gameObject);
    }

    /// <summary>
    /// mainInputActionAsset_ を新規に生成する
    /// </summary>
    public void CreateInputActionAsset()
    {
        // A second create without a release is refused and logged, and the existing asset is kept.
        if (mainInputActionAsset_ != null)
        {
            Debug.LogError("[InputSystem] 先に TdInputSystem.ReleaseInputActionAsset を呼び出す必要があります");
            return;
        }

        if (LogEnabled) Debug.Log($"[InputSystem] mainInputActionAsset_ を作成");
        mainInputActionAsset_ = ScriptableObject.CreateInstance<InputActionAsset>();
    }
    
    /// <summary>
    /// mainInputActionAsset_ を破棄する
    /// </summary>
    public void ReleaseInputActionAsset()
    {
        if (mainInputActionAsset_ == null)
        {
            Debug.LogError("[InputSystem] mainInputActionAsset は既に null です");
            return;
        }
        
        if (LogEnabled) Debug.Log($"[InputSystem] mainInputActionAsset_ をリリース");
        Destroy(mainInputActionAsset_);
        mainInputActionAsset_ = null;
    }

    /// <summary>
    /// インプット系アセットを読み込む (内部用)
    /// マスターデータに書かれたものを読み込む
    /// </summary>
    public void LoadInputActions(TdInputAction tdInputAction)
    {
        // TdInputAction のメソッドを列挙
        var tdInputActionMethods = new Dictionary<string, MethodInfo>();
        // GetMethods returns public methods, inherited ones included, so any public method
        // starting with On can be named as a callback.
        foreach (var mi in typeof(TdInputAction).GetMethods())
        {
            if (mi.Name.StartsWith("On"))
            {
                tdInputActionMethods.Add(mi.Name, mi);
            }
        }
        
        // アクションマップを順に追加していく
        foreach (var actionMapId in Game.G.GetAllActionMaps())
        {
            if (LogEnabled) Debug.Log($"[InputSystem] アクションマップ: {actionMapId} を追加");
            var actionMap = new InputActionMap(actionMapId);
            // Requires CreateInputActionAsset to have run first, since mainInputActionAsset_ is
            // used directly.
            mainInputActionAsset_.AddActionMap(actionMap);
            
            // アクションマップに InputAction を追加する
            var actionList = Game.G.FindInputSystemExtensionById(actionMapId, true);
            foreach (var action in actionList)
            {
                // ActionType をパース。 "Button" 等の文字列を Enum に変換
                if (!Enum.TryParse(action.ActionType, out InputActionType inputActionType))
                {
                    Debug.LogError($"[InputSystem] {actionMapId}/{action.ActionName}: アクションタイプ {action.ActionType} は存在していません");
                    continue;
                }
                
                // InputAction を作成
                if (LogEnabled) Debug.Log($"[InputSystem] アクション: {action.ActionName}({action.ActionType}) を追加");
                // The action is added before the callback lookup, so an action with an unknown
                // callback still exists but calls nothing.
                var inputAction = actionMap.AddAction(action.ActionName, inputActionType);
                foreach (var binding in action.Bindings)
                {
                    inputAction.AddBinding(binding);
                }

                // コールバックを見つける
                if (tdInputActionMethods.TryGetValue(action.Callback, out var mi))
                {
                    // コールバックを割当
                    inputAction.started += context => mi.Invoke(tdInputAction, new object[] { context });
                    inputAction.performed += context => mi.Invoke(tdInputAction, new object[] { context });
                    inputAction.canceled += context => mi.Invoke(tdInputAction, new object[] { context });
                }
                else
                {
                    Debug.LogError($"[InputSystem] {actionMapId}/{action.ActionName}: コールバック {action.Callback} は存在していません");
                    continue;
                }
            }
        }

        // Enables every map in the asset once all of them are built.
        mainInputActionAsset_.Enable();
    }
}

/*
 * At start, asks Toybox to create the "ShockWave" action skill, without waiting for the result.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;
using UnityEngine.UI;

public class SkillTester : MonoBehaviour
{
    [Inject]
    Toybox toybox_;

    void Start()
    {
        doActionSkill("ShockWave").Forget();
    }

    async UniTaskVoid doActionSkill(string name)
    {
        await toybox_.CreateActionSkill(name);
    }
}

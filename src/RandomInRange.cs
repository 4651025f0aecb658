/*
 * Hit box that scatters physics objects. Once active, a coroutine asks the scene's collision
 * object manager to place param.Count of them at random spots. It pauses half a second after each
 * success, and the hit box completes when the coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Master;

/// <summary>
/// ランダムな範囲内に出現する微塵斬りの置物版
/// </summary>
public class RandomInRange : HitBox
{
    bool isCompleted_;

    protected override bool isComplete_
    {
        get { return isCompleted_; }
    }

    protected override void initialize(HitBoxInfo param)
    {
        StartCoroutine(doInitialize(param));
    }

    IEnumerator doInitialize(HitBoxInfo param)
    {
        int failSafe = 0;
        int generatedItems = 0;

        var collisionObjectManager = transform.root.GetComponentInChildren<ICollisionObjectManager>(true);
        float height = collisionObjectManager.MaxHeight;

        // Stops after 1000 attempts even if fewer than Count objects were placed, so a crowded
        // area cannot loop forever.
        while (generatedItems < param.Count && failSafe < 1000)
        {
            failSafe++;
                        
            // 抽選位置計算
            var position = createCandidate(param, height);

            // セットするオブジェクトの大きさを見て、当てはめられるならOK、置けないならNG（やり直し）とCollisionObjectに問い合わせる
            if (!collisionObjectManager.TryCreate(position, skillInfo_))
            {
                continue;
            }

            generatedItems++;

            // 微妙に時間を開ける
            yield return new WaitForSeconds(0.5f);
        }

        isCompleted_ = true;
    }

    protected Vector3 createCandidate(HitBoxInfo param, float height)
    {
        Vector3 position = new Vector3();
        switch (param.Shape)
        {
            case Master.HitBoxInfo.Types.Shape.Cylinder:
            {
                // 半径内に入る
                position = UnityEngine.Random.insideUnitCircle * param.Scale.Y/2;       // Yが半径
                // Maps the circle's 2D point onto X and Z, and Y is replaced below; for example,
                // Scale.Y 4 gives a radius of 2.
                position.z = position.y;
            }
                break;
        }

        // Spread vertically over the tallest object's height, then offset by the world position
        // plus Origin, which is not rotated with the host.
        position.y = UnityEngine.Random.Range(-height/2f, height/2f);
        position += (transform.position + param.Origin.ToUnity());

        return position;
    }
}

/*
 * Draws a sword-trail mesh from two tracked points on a blade. While AutoRecoder is on, Update
 * samples the top and bottom positions, re-aligned around CenterPointer if set, whenever the blade
 * has moved far enough. It then rebuilds a strip of quads between samples, smoothing wide gaps by
 * rotating the edge. StartSlash and EndSlash hand the current trail object to a coroutine that
 * fades its alpha and destroys it, and the next rebuild creates a fresh object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 斬撃攻撃用エフェクト（残像）Spawnスクリプト
/// </summary>
public class SlashSpawner : MonoBehaviour
{
    /// <summary>
    /// 残像Topポインタ
    /// </summary>
    public Transform TopPointer;

    /// <summary>
    /// 残像Bottomポインタ
    /// </summary>
    public Transform BottomPointer;

    /// <summary>
    /// TopPointerとBottomPointerの距離
    /// </summary>
    private float topAndBottomDistance;
        
   
    /// <summary>
    /// CenterPointerはBindCenterで設定する。  CenterPointerを設定したら、
    /// TopPointerとBottomPointerの距離は一回だけCalcする。
    /// </summary>
    [Header("キャラのHip(骨)")]
    public Transform CenterPointer;

    /// <summary>
    /// Liner 法線がポイント位置を参照するか？
    /// True：Transform.position参照
    /// false：transform.localPosition 参照
    /// </summary>
    public bool UseLoaclPosition=false;

    /// <summary>
    /// 自動的に最初の二つのTopPointerとBottomPointerの残像を記録するか？
    /// 設定したらSlash中、Update Sceneで自動的に残像を追加する。
    /// </summary>
    public bool AutoRecoder = false;

    /// <summary>
    /// 残像のトップポイントのポジリスト
    /// </summary>
    private List<Vector3> topPoints_=new List<Vector3>();

    /// <summary>
    /// 残像のBottomポイントのポジリスト
    /// </summary>
    private List<Vector3> bottomPoints_ = new List<Vector3>();

    [Range(1,10)]
    public int SmoothLevel = 5;

    /// <summary>
    /// 一時的に斬撃を止める為　（Enable切り替えとかがあったから、斬撃を止めたい場合、これを設定する）
    /// </summary>
    public bool PauseRecoder = false;
    /// <summary>
    /// 小さい曲線を作られないために最優先で0.1単位ごと残像を追加していく
    /// </summary>
    public float MiniAddPointDistance = 0.1f;

    /// <summary>
    /// 残像のMeshを更新するフラグ
    /// </summary>
    bool updateMeshFlag_=false;

    public Material SlashMaterial;
    GameObject slashEffect_;

    public void Start()
    {
        if (TopPointer == null || BottomPointer == null)
        {
            enabled = false;
            throw new System.Exception("TopPointer or BottomPointer is NULL!");
        }

        // Measured once from the pose at Start. addPoint uses it as half the length of the edge it
        // builds around CenterPointer, so later changes in the pointers' spacing do not alter that
        // length.
        topAndBottomDistance=Vector3.Distance(TopPointer.position, BottomPointer.position);
        if(SlashMaterial==null)
        {
            enabled = false;
            throw new System.Exception("Slash Material is NULL ! USE Quabetro/Effects/Weapon/Slash to fix this problem");
        }
    }

    /// <summary>
    /// 自動記録中、残像の点を追加し、残像Meshを更新する
    /// </summary>
    void Update()
    {
        if(AutoRecoder)
        {
            // Sampling comes before the rebuild, so a point added this frame is in the mesh. The
            // flag skips the rebuild on frames that added no point.
            CheckIsNeedAddPoint();
            if(updateMeshFlag_)
            {
                UpdateSlash();
            }
            
            
        }
    }

    #region 外部働きかけの呼び出し関数

    /// <summary>
    /// 残像の中心となるTransformを設定する
    /// </summary>
    /// <param name="newCenter"></param>
    public void BindCenter(Transform newCenter)
    {
        CenterPointer = newCenter;
    }


    /// <summary>
    /// 斬撃を始める
    /// </summary>
    /// <param name="forceClear">過去残像を削除する</param>
    public void StartSlash(bool forceClear=false)
    {
        if(AutoRecoder)
        {
           
            AutoRecoder = false;
            // A trail already recording is detached and faded over one second first. The coroutine
            // runs up to its first yield inside this call, so its Clear of the points is done
            // before recording restarts.
            ReleaseCurrentEffectObject(1);
        }
        if(forceClear)
        {
            Clear();
        }
        AutoRecoder = true;
    }

    /// <summary>
    /// 斬撃を終わる
    /// </summary>
    /// <param name="releaseEffectTime">消えていく時間</param>
    public void EndSlash(float releaseEffectTime =1)
    {
        AutoRecoder = false;
        ReleaseCurrentEffectObject(releaseEffectTime);
    }

    #endregion

  
    /// <summary>
    /// 残像を現在トップとBottomのを記録する
    /// </summary>
    public void CheckIsNeedAddPoint()
    {
        //前と比べ距離がMiniAddPointDistance以上だったら
        if (topPoints_.Count == 0)
        {
            addPoint();
            
        }    
        else 
        {
            // A new point is added only after the top point addPoint would record has moved at
            // least MiniAddPointDistance, which keeps a still blade from piling up points.
            Vector3 center = (TopPointer.position + BottomPointer.position) / 2;
            // Repeats addPoint's CenterPointer projection, so the distance compares points built
            // the same way.
            var top = CenterPointer ? center + (center - CenterPointer.position).normalized * topAndBottomDistance : TopPointer.position;
            if (Vector3.Distance(topPoints_.Last(), top) >= MiniAddPointDistance)
            {
                addPoint();
            }
            
        }
    }
    /// <summary>
    /// 新しい残像の点・位置を記録する
    /// </summary>
    private void addPoint()
    {
        // With a CenterPointer, the edge is rebuilt along the line from that bone through the
        // blade's midpoint. For a distance of 1, the bone at the origin and the midpoint at
        // (0,1,0), top becomes (0,2,0) and bottom (0,0,0). Without one, the raw pointer positions
        // are stored.
        if (CenterPointer)
        {
            Vector3 center = (TopPointer.position + BottomPointer.position) / 2;
            var dir = (center - CenterPointer.position).normalized;
            topPoints_.Add(center + dir * topAndBottomDistance);
            bottomPoints_.Add(center + (-dir) * topAndBottomDistance);
        }
        else
        {
            topPoints_.Add(TopPointer.position);
            bottomPoints_.Add(BottomPointer.position);
        }
        //傷跡エフェクトのMesh　Updateを発動
        updateMeshFlag_ = true;
    }

    /// <summary>
    /// 残像 Mesh更新前設定（エフェクトオブジェクト作りなど）
    /// </summary>
    void preUpdateSlash()
    {

        if (slashEffect_ == null)
        {

            // Each trail object gets its own copy of SlashMaterial, so fading one trail's alpha
            // leaves the asset and other trails unchanged.
            slashEffect_ = new GameObject("slash", typeof(MeshFilter), typeof(MeshRenderer));

            if (SlashMaterial != null)
            {
                var material = new Material(SlashMaterial);
                slashEffect_.GetComponent<MeshRenderer>().materials = new Material[] { material };
            }


        }
            
    }

    /// <summary>
    /// 残像Meshを更新する
    /// </summary>
    public void UpdateSlash()
    {
        updateMeshFlag_=false;
        //残像前設定
        preUpdateSlash();

        Mesh mesh = new Mesh();

        //残像のメッシュを求める
        //下の結果のTopとBottomの残像のポイントを求める
        //曲線滑らかくする
        var result = remakePathSmooth(topPoints_, bottomPoints_);
        //曲線滑らかくしたポイントList!
        List<Vector3> topPointList = result[0];
        List<Vector3> bottomPointList = result[1];

        var verticesNum = topPointList.Count;

        // Smoothing drops the newest sample, so the mesh has no geometry until there are three
        // close samples, or two at least 0.5 apart with SmoothLevel above 1. Until then an empty
        // mesh is assigned, which shows no trail.
        if (verticesNum > 1)
        {
            // Segments share no vertices: segment i owns four (top i, bottom i, top i+1, bottom
            // i+1) and six indices. Three smoothed points give two segments, 8 vertices and 12
            // indices.
            var vertexCount = 4 * (verticesNum - 1);
            var indexCount = 6 * (verticesNum - 1);

            Vector3[] vertices = new Vector3[vertexCount];
            int[] triangle = new int[indexCount];


            var vertexIndex = 0;
            var triangleIndex = 0;
            for (var i = 0; i < verticesNum - 1; i++)
            {
                if (UseLoaclPosition)
                {
                    // Points are kept in world space, so local mode converts them into this
                    // transform's space at build time.
                    vertices[vertexIndex] = transform.InverseTransformPoint(topPointList[i]);
                    vertices[vertexIndex + 1] = transform.InverseTransformPoint(bottomPointList[i]);
                    vertices[vertexIndex + 2] = transform.InverseTransformPoint(topPointList[i + 1]);
                    vertices[vertexIndex + 3] = transform.InverseTransformPoint(bottomPointList[i + 1]);
                }
                else
                {
                    vertices[vertexIndex] = topPointList[i];
                    vertices[vertexIndex + 1] = bottomPointList[i];
                    vertices[vertexIndex + 2] = topPointList[i + 1];
                    vertices[vertexIndex + 3] = bottomPointList[i + 1];
                }
               
                // The quad is split into triangles (v, v+1, v+2) and (v+2, v+1, v+3), which cross
                // their shared edge in opposite directions and so face the same way.
                triangle[triangleIndex] = vertexIndex;
                triangle[triangleIndex + 1] = triangle[triangleIndex + 4] = vertexIndex + 1;
                triangle[triangleIndex + 2] = triangle[triangleIndex + 3] = vertexIndex + 2;
                triangle[triangleIndex + 5] = vertexIndex + 3;

                vertexIndex += 4;
                triangleIndex += 6;
            }


            mesh.vertices = vertices;
            mesh.triangles = triangle;

            //残像が頂点を持てている場合、エフェクトが追加できる
           
            mesh.uv = generateUvs(mesh);
            
            //法線設定をしないとエフェクトが見えない
            mesh.RecalculateNormals();
        }

        // A new Mesh is built on every rebuild, so the one it replaces is destroyed first.
        MeshFilter m = slashEffect_.GetComponent<MeshFilter>();
        if (m != null)
        {
            if(m.mesh != null)
            {
                Destroy(m.mesh);
            }
            m.mesh = mesh; //エフェクトにNewメッシュを適応させる
        }
            

    }
    Vector2[] generateUvs(Mesh mesh)
    {
        // u advances once per pair of vertices and v alternates 1, 0. For 8 vertices, the pairs
        // get u = 0, 0.5, 0.5 and 1 before the reverse below.
        var vertexCount = mesh.vertices.Length;
        Vector2[] uvs = new Vector2[vertexCount];

        var isInsidePoint = true;

        var count = 1;
        var uv1X = 0f;

        for (var i = 0; i < vertexCount; i++)
        {
            uvs[i] = new Vector2(uv1X, System.Convert.ToInt32(isInsidePoint));
            isInsidePoint = !isInsidePoint;
            if (isInsidePoint)
            {
                count++;
                if (count % 2 == 0)
                {
                    uv1X = (count / (float)vertexCount) * 2.0f;

                    if (i >= vertexCount - 2)
                    {
                        uv1X = 1;
                    }
                }
            }
        }

        // Reversing flips both orders. With 8 vertices, the oldest edge gets u = 1 and the newest
        // u = 0, and top vertices get v = 0 while bottom vertices get v = 1.
        return uvs.Reverse().ToArray();
    }

    /// <summary>
    /// 現在表示している残像エフェクトを切り離し、徐々に消していく。
    /// </summary>
    /// <param name="fadeOutTime"></param>
    public void ReleaseCurrentEffectObject(float fadeOutTime=1)
    {
        StartCoroutine(destroyOldEffectObject(fadeOutTime));
    }

    IEnumerator destroyOldEffectObject(float fadeOutTime)
    {
        // The running trail is detached and the points cleared before the first yield. Recording
        // can start a new trail at once while this one fades.
        var oldSlashEffect = slashEffect_;
        if (oldSlashEffect == null)
        {
            yield break;
        }

        // 消去する。
        oldSlashEffect.name = "OldSlash";
        slashEffect_ = null;

        Clear();

        //残像のAlphaをずっと小さくすると残像はだんだん消えていく
        var mat = oldSlashEffect.GetComponent<MeshRenderer>().materials[0];
        var mainAlpha = mat.GetFloat("_AlphaMaskAmoumt");
        var currentMainAlpha = mainAlpha;


        var endTime = Time.time + fadeOutTime;
        while (currentMainAlpha > 0)
        {
            // Reduces to mainAlpha times the fraction of fadeOutTime still remaining. From 0.8
            // over 1 second, alpha is 0.4 after half a second and drops to zero or below once
            // endTime passes, which ends the loop.
            currentMainAlpha = mainAlpha * (1-(1- ((endTime - Time.time) / fadeOutTime)));
            mat.SetFloat("_AlphaMaskAmoumt", currentMainAlpha);
            yield return new WaitForEndOfFrame();   
         }

        // The trail's own material and mesh go with it.
        Destroy(mat);
        if (oldSlashEffect != null)
        {
            Destroy(oldSlashEffect.GetComponent<MeshFilter>().sharedMesh);
            Destroy(oldSlashEffect);
        }
    }

    /// <summary>
    /// 現在のポジションリスト
    /// 古の表示できる残像エフェクトをClearする
    /// 新しい斬撃ためのもの。
    /// </summary>
    public void Clear()
    {
        // Also frees any mesh on this object's own MeshFilter, then empties both point lists,
        // destroys the live trail object and resets the rebuild flag. OnDisable runs it, so a
        // re-enabled spawner does not continue the old trail.
        MeshFilter m = GetComponent<MeshFilter>();
        if (m != null && m.mesh != null)
        {
            Destroy(m.mesh);
        }

        topPoints_.Clear();
        bottomPoints_.Clear();
        if (slashEffect_ != null)
        {
            Destroy(slashEffect_);
        }

        PauseRecoder = false;
        updateMeshFlag_ = false;
        curveIndexCounter_ = 0;
    }

    public void OnDisable()
    {
        Clear();
    }


    /// <summary>
    /// 残像の曲線をもっと円滑させる。
    /// </summary>
    /// <param name="topArrayToCurve"></param>
    /// <param name="bottomArrayToCurve"></param>
    /// <returns></returns>
    List<List<Vector3>> remakePathSmooth(List<Vector3> topArrayToCurve, List<Vector3> bottomArrayToCurve)
    {
        List<Vector3> topListTemp = new List<Vector3>();
        List<Vector3> bottomListTemp = new List<Vector3>();


        // Adds only the first sample of each consecutive pair, so the newest sample never enters
        // the output. A pair whose top points are at least 0.5 apart is replaced by interpolated
        // edges; closer pairs are kept as recorded.
        for (var i = 0; i < topArrayToCurve.Count - 1; i++)
        {
            //なめらかに補間
            if (Vector3.Distance(topArrayToCurve[i], topArrayToCurve[i + 1]) >= 0.5f)
            {
                smooth(topListTemp, bottomListTemp, topArrayToCurve[i], bottomArrayToCurve[i], topArrayToCurve[i + 1], bottomArrayToCurve[i + 1]);
            }
            else
            {
                topListTemp.Add(topArrayToCurve[i]);
                bottomListTemp.Add(bottomArrayToCurve[i]);
            }
        }

        List<List<Vector3>> result = new List<List<Vector3>>();
        result.Add(topListTemp);
        result.Add(bottomListTemp);
        return result;


    }

    void smooth(List<Vector3> tlist, List<Vector3> blist, Vector3 t1, Vector3 b1, Vector3 t2, Vector3 b2)
    {
        // Rotation is interpolated instead of top positions, so the edge turns between the two
        // poses while keeping the first edge's length. startRotation maps vecNormal onto itself
        // and is therefore the identity.
        var vecNormal = t1 - b1;

        // Top1Bottom1　と　Top2Bottom2　のアングル計算
        Quaternion startRotation = Quaternion.FromToRotation(vecNormal, t1 - b1);
        Quaternion endRotation = Quaternion.FromToRotation(vecNormal, t2 - b2);

        if (SmoothLevel < 1)
        {
            SmoothLevel = 1;
        }

        const float C_DIVEVENT = 1.0f;
        float step = C_DIVEVENT / SmoothLevel;

        // Steps run from 0 toward 1 by 1/SmoothLevel, nominally 0, 0.2, 0.4, 0.6 and 0.8 for level
        // 5. They stop short of 1 because that end edge is the start of the following pair.
        for (float i = 0.0f; i < C_DIVEVENT; i += step)
        {
            Quaternion rotation = Quaternion.Lerp(startRotation, endRotation, i);//回転補完
            Vector3 bottomPoint = Vector3.Lerp(b1, b2, i);//ポジション補完
            var topPoint = bottomPoint + rotation * vecNormal;
            tlist.Add(topPoint);

            blist.Add(bottomPoint);
        }
    }

    private int curveIndexCounter_;
}

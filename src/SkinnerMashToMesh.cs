/*
 * Turns each listed skinned mesh into a live emission shape for its own copy of the template
 * particle system. Start hides the template and makes one empty Mesh and one clone per renderer,
 * all aligned by index. It then launches a loop that, once per frame until ForceStop, bakes each
 * renderer's pose into that clone's shape.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// SkinnedMeshの形状を毎フレームパーティクルのShapeに反映する
/// </summary>
public class SkinnerMashToMesh : MonoBehaviour
{
    public ParticleSystem Particle;
    public List<SkinnedMeshRenderer> SkinnedMeshs=new List<SkinnedMeshRenderer>();
    List<Mesh> mesh_=new List<Mesh>();
    List<ParticleSystem> particle_ = new List<ParticleSystem>();
    

    public void Start()
    {
        // With no renderers there is nothing to drive, so the component switches itself off and no
        // loop starts.
        if(SkinnedMeshs.Count<=0)
        {
            enabled = false;
            return;
        }
       
        Particle.gameObject.SetActive(false);
        // SkinnedMeshs must keep this count afterwards, because the loop indexes mesh_ and
        // particle_ with the same i.
        for(var i=0; i < SkinnedMeshs.Count; i++)
        {
            mesh_.Add(new Mesh());
            var clonePar=GameObject.Instantiate(Particle.gameObject,transform);
            particle_.Add(clonePar.GetComponent<ParticleSystem>());
        }

        meshUpdate().Forget();
    }

    bool forceStop = false;
    void OnApplicationQuit()
    {
        ForceStop();
    }
    void OnDestroy()
    {
        ForceStop();
    }
    public void ForceStop()
    {
        forceStop = true;
    }
    async UniTask meshUpdate()
    {
        while(true)
        {
            // Destroy and application quit set forceStop. The loop checks it between frames and
            // between renderers, so it stops touching the clones and meshes.
            if (forceStop) break;

            for (var i=0;i< SkinnedMeshs.Count; i++)
            {
                if (forceStop) break;

                if(SkinnedMeshs[i]!=null)
                {
                    Mesh mesh = new Mesh();
                    SkinnedMeshs[i].BakeMesh(mesh);
                    Vector3[] vertices = mesh.vertices;

                    // A new Mesh is allocated every frame for each slot, and the one it replaces
                    // is destroyed.
                    Destroy(mesh_[i]);
                    mesh_[i]=new Mesh();
                    // Only vertex positions are copied into the shape mesh, not the baked
                    // triangles or other data; the baked mesh is freed right after.
                    mesh_[i].vertices= vertices;
                    var shape= particle_[i].shape;
                    shape.mesh = mesh_[i];
                    if (particle_[i].gameObject.activeInHierarchy == false)
                        particle_[i].gameObject.SetActive(true);
                    if (particle_[i].emission.enabled == false)
                    {
                        var emission = particle_[i].emission;
                        emission.enabled = true;
                    }
                    DestroyImmediate(mesh);
                }
                else
                {
                    // A missing renderer stops its clone's emission; emission resumes once that
                    // slot holds a renderer again.
                    var emission = particle_[i].emission;
                    emission.enabled = false;
                }
            }
           await UniTask.WaitForEndOfFrame();
        }

    }


}

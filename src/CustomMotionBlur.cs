/*
 * Blurs the camera image in a full-screen pass from OnRenderImage. Start builds a private material
 * from MotionBlurShader and passes it the mask texture. Each later frame copies sample count,
 * strength and, when masking is allowed, mask power, position and texture into that material
 * before the blit.
 */
using UnityEngine;


//BlurのUIのマテリアルを設定してください　場所：Quabetro/Story/UI/Blur
public class CustomMotionBlur : MonoBehaviour  {

    [Range(1,16)]
    public int SampleCount = 4; 
    [Range(0.000f, 1.000f)]
    public float Strength = 0.5f;
    public bool AllowUseMask = true; 
    [Range(0,1)]
    public float MaskPower = 1;
    public Vector2 MaskPosition=Vector2.zero;
    public bool DebugShowMaskArea = false; 
    public Color DebugMaskAreaColor = Color.yellow;

    public Shader MotionBlurShader;
    public Texture2D Mask; 
    private Material material_;

    // Creates a private material used to the effect
    void Start()
    {
        material_ = new Material(MotionBlurShader);
        UpdateMaskTexture();
    }

    public void UpdateMaskTexture()
    {
        if (material_!=null && Mask!=null)
        {
            //マスクを設定する
            material_.SetTexture("_Mask", Mask); 
        }
    }

    // Postprocess the image
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // One sample or zero strength gives no blur, so the frame is copied unchanged and the
        // material is not touched.
        if (SampleCount == 1 || Strength == 0)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Builds the material here if none exists yet; without a shader, the frame is passed
        // through instead.
        if (material_ == null)
        {
            if(MotionBlurShader == null)
            {
                Graphics.Blit(source, destination);
                return;
            }
            material_ = new Material(MotionBlurShader);
        }

        UpdateMotionBlur();
        UpdateMask();
        Graphics.Blit(source, destination, material_);
    }

    void OnDestroy()
    {
        // The material was created by this component, so it is destroyed along with it.
        Destroy(material_);
    }

    void UpdateMotionBlur()
    {
        material_.SetFloat("_SampleCount", SampleCount);
        material_.SetFloat("_Strength", Strength);
    }

    void UpdateMask()
    {
        if (AllowUseMask == true)
        {
            material_.SetFloat("_MaskPower", MaskPower);
            material_.SetVector("_MaskPosition", MaskPosition);
            UpdateMaskTexture();
        }
    }

}

/*
 * Blurs the camera image as a post-process. The frame is shrunk, blurred by repeated vertical and
 * horizontal shader passes, then copied to the destination. If there is no usable material, the
 * frame is copied through unblurred. Temporary render textures are swapped after each pass, so one
 * pass's output feeds the next and the used input is released.
 */
using UnityEngine;

/// <summary>
/// 毛玻璃组件
/// </summary>
[ExecuteInEditMode]
public class FostedGlass : MonoBehaviour
{
    public Shader shader;       //模糊Shader
    private Material material;  //模糊所依附的材质

    [Tooltip("降采样次数"), Range(0, 6)]
    public int DownSampleNum = 2;   //降采样次数

    [Tooltip("模糊扩散度"), Range(0.0f, 20f)]
    public float BlurSpreadSize = 2.5f; //模糊扩散度(也就是模糊范围)

    [Tooltip("迭代次数"), Range(0, 8)]
    public int BlurIterations = 2;      //迭代的次数

    #region 属性
    /// <summary>
    /// [属性][只读]确保存在材质
    /// </summary>
    public Material Mat
    {
        // The material is built lazily and stays null while the shader is missing or unsupported,
        // so callers must check the result.
        get
        {
            if (material == null)
            {
                material = GenerateMaterial(shader);  //产生这个材质
            }
            return material;
        }
    }
    #endregion

    #region 材质方法


    /// <summary>
    /// 确保存在材质
    /// </summary>
    /// <param name="shader">材质着色器</param>
    /// <returns></returns>
    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }
        // An unsupported shader yields no material, and OnRenderImage then copies the image
        // through unchanged.
        if (!shader.isSupported)
        {
            return null;
        }
        Material m = new Material(shader);
        m.hideFlags = HideFlags.DontSave;   //材质不保存到场景中
        if (m)
        {
            return m;
        }
        return null;
    }
    #endregion

    #region Unity回调

    /// <summary>
    /// Unity回调：OnRenderImage相当于后处理,图像产生之后
    /// </summary>
    /// <param name="sourceTexture">资源图像</param>
    /// <param name="destTexture">目标图像</param>
    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (material == null)
        {
            material = GenerateMaterial(shader);
        }
        if (material == null)
        {
            Graphics.Blit(sourceTexture, destTexture);
            return;
        }
        // With DownSampleNum 2, widthMod is 1/4, so the default spread of 2.5 becomes 0.625,
        // scaled by the same factor the image shrinks.
        float widthMod = 1.0f / (1 << DownSampleNum);
        material.SetFloat("_DownSampleValue", BlurSpreadSize * widthMod);
        sourceTexture.filterMode = FilterMode.Bilinear;         //设置过滤模式为双线性插值

        // Shifting right divides by 2^DownSampleNum, so 1920x1080 with 2 gives 480x270; every
        // later blur pass runs at this size.
        var rtW = sourceTexture.width >> DownSampleNum;         //根据shift移位量,宽度右移的位量
        var rtH = sourceTexture.height >> DownSampleNum;        //根据shift移位量,高度右移的位量

        // downsample
        RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);   //根据原有图像信息分配一个缓存区
        rt.filterMode = FilterMode.Bilinear;                    //设置过滤模式为双线性插值
        Graphics.Blit(sourceTexture, rt, material, 0);          //用第0个Pass（降采样）将源图像写入缓存区

        // With BlurIterations 0 the loop is skipped, and only the downsampled image from pass 0
        // reaches the destination.
        for (int i = 0; i < BlurIterations; i++)
        {
            float iterationOffs = i;
            // Each iteration widens the offset by its index: with a base of 0.625, iteration 0
            // uses 0.625 and iteration 1 uses 1.625.
            material.SetFloat("_DownSampleValue", BlurSpreadSize * widthMod + iterationOffs);   //在原有基础上加上迭代偏移量

            // vertical blur
            RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);  //根据原有图像信息分配一个缓存区
            Graphics.Blit(rt, rt2, material, 1);                //再次缓存，这次设为1作用于垂直方向的缓存，储存第一次的模糊图像
            RenderTexture.ReleaseTemporary(rt);                 //释放缓存
            rt = rt2;                                           //替换掉原图，为下个迭代做好了准备

            // horizontal blur
            rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);                //再次获取新的缓存
            Graphics.Blit(rt, rt2, material, 2);                                                //同样以上步骤，这次设为水平方向的缓存
            RenderTexture.ReleaseTemporary(rt);                 //释放垂直方向的缓存区
            rt = rt2;                                           //恢复水平方向缓存完成的图像给替换原图
        }

        // Each temporary texture is released exactly once: each pass frees its input, and the
        // final one is freed after this copy.
        Graphics.Blit(rt, destTexture);         //在水平缓存完成后给目标图像
        RenderTexture.ReleaseTemporary(rt);     //释放水平方向缓存
    }

    /// <summary>
    /// The material is not saved with the scene, so it is freed here and made again on the next
    /// render.
    /// </summary>
    void OnDisable()
    {
        if (material)
        {
            DestroyImmediate(material);
        }
    }
    #endregion
}

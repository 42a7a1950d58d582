/*
 * Draws mapRT as a full-view quad after the attached camera renders, like a plain map overlay, but
 * a second texture stage subtracts the alpha texture from it. Awake creates the two-stage material
 * once, and OnPostRender binds both textures before drawing, so Awake must run first.
 */
using System;
using UnityEngine;

[Serializable]
public class mapCameraCampaign : MonoBehaviour
{
    private Material mat;

    public RenderTexture mapRT;

    public Texture2D alpha;

    public void Awake()
    {
        if (!mat)
        {
            mat = new Material(
                "Shader \"\" {" +
                "   Properties {" +
                "\t\t_MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}" +
                "\t\t_RadarMask (\"Mix Mask (A)\", 2D) = \"gray\" {}" +
                "   }" +

                "   SubShader {" +
                "\t\tLighting On " +
                "\t\tCull Front " +
                "\t\tZTest Always " +
                "\t\tZWrite Off " +
                "\t\tFog { Mode Off } " +
                "       Pass {" +
                "\t\t\tSetTexture [_MainTex] { combine texture }" +
                "\t\t\tSetTexture [_RadarMask] { combine previous - texture }" +
                "       }" +
                "   }" +
                "}"
                );
        }

        mat.shader.hideFlags = HideFlags.HideAndDontSave;
        mat.hideFlags = HideFlags.HideAndDontSave;
    }

    public void OnPostRender()
    {
        GL.PushMatrix();
        GL.LoadOrtho();

        mat.SetTexture("_MainTex", mapRT);
        // alpha feeds the _RadarMask stage; SetPass(0) then uses both bindings for the quad.
        mat.SetTexture("_RadarMask", alpha);

        mat.SetPass(0);

        GL.Begin(GL.QUADS);
        GL.TexCoord2(0f, 0f);
        GL.Vertex3(0f, 0f, 0.1f);

        GL.TexCoord2(1f, 0f);
        GL.Vertex3(1f, 0f, 0.1f);

        GL.TexCoord2(1f, 1f);
        GL.Vertex3(1f, 1f, 0.1f);

        GL.TexCoord2(0f, 1f);
        GL.Vertex3(0f, 1f, 0.1f);

        GL.End();

        GL.PopMatrix();
    }
}

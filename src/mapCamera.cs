/*
 * Draws mapRT over the whole view after the attached camera renders. Awake builds a fixed-function
 * material once, and OnPostRender uses it, so Awake must run first or mat is null. The shader
 * copies the texture's colour unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class mapCamera : MonoBehaviour
{
    private Material mat;

    public RenderTexture mapRT;

    public Texture2D alpha;

    public void Awake()
    {
        // The material is built only when none exists, so a repeated Awake reuses it.
        if (!mat)
        {
            mat = new Material(
                "Shader \"\" {" + 
                "   Properties {" + 
                "\t\t_MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}" + 
                "   }" + 

                "   SubShader {" + 
                "\t\tLighting On " + 
                "\t\tCull Front " + 
                "\t\tZTest Always " + 
                "\t\tZWrite Off " + 
                "\t\tFog { Mode Off } " + 
                "       Pass {" + 
                "\t\t\tSetTexture [_MainTex] { combine texture }" + 
                "       }" + 
                "   }" + 
                "}"
                );
        }

        // HideAndDontSave keeps the shader and material made at runtime out of the hierarchy and
        // out of saved scenes.
        mat.shader.hideFlags = HideFlags.HideAndDontSave;
        mat.hideFlags = HideFlags.HideAndDontSave;
    }

    public void OnPostRender()
    {
        GL.PushMatrix();
        // LoadOrtho maps x and y from 0 to 1 across the viewport, so the quad from (0,0) to (1,1)
        // fills the view. PushMatrix and PopMatrix restore the earlier matrices.
        GL.LoadOrtho();

        mat.SetTexture("_MainTex", mapRT);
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

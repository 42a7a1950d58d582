/*
 * Turns fog off just before this camera renders and back on afterwards, so only this camera's view
 * is drawn without fog.
 */
using System;
using UnityEngine;

[Serializable]
public class FogOff : MonoBehaviour
{
	public virtual void OnPreRender()
	{
		RenderSettings.fog = false;
	}

	public virtual void OnPostRender()
	{
		RenderSettings.fog = true;
	}

	public virtual void Main()
	{
	}
}

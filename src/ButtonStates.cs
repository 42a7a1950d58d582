/*
 * Swaps this object's GUI texture between two assigned textures as the mouse enters and leaves it.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonStates : MonoBehaviour
{
	public Texture normal;

	public Texture over;

	public virtual void OnMouseEnter()
	{
		guiTexture.texture = over;
	}

	public virtual void OnMouseExit()
	{
		guiTexture.texture = normal;
	}

	public virtual void Main()
	{
	}
}

/*
 * Sets the GUI text's material colour to the inspector colour once, on Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class TextColor : MonoBehaviour
{
	public Color col;

	public virtual void Awake()
	{
		guiText.material.color = col;
	}

	public virtual void Main()
	{
	}
}

// Stands in for the third-party "SpriteManager" engine scripts (LinkedSpriteManager and its Sprite):
// the manager keeps the sprites its clients register and drops removed ones; no mesh is built.
using System.Collections.Generic;
using UnityEngine;

public class Sprite
{
	public GameObject client;
	public float width, height;
	public Rect pixelRect; // left, bottom, width, height in texture pixels
	public bool billboarded;
}

public class LinkedSpriteManager : MonoBehaviour
{
	public readonly List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite s = new Sprite();
		s.client = client;
		s.width = width;
		s.height = height;
		s.pixelRect = new Rect(left, bottom, pixelWidth, pixelHeight);
		s.billboarded = billboarded;
		sprites.Add(s);
		return s;
	}

	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}
}

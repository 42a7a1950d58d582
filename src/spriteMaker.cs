/*
 * Registers this object as a 6 by 6 sprite, cut from uvLocation, with the LinkedSpriteManager on
 * the _GameLogic object. kill removes that sprite and then destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class spriteMaker : MonoBehaviour
{
	public LinkedSpriteManager SM;

	private Sprite mySprite;

	public Vector4 uvLocation;

	public virtual void Awake()
	{
		SM = (LinkedSpriteManager)GameObject.Find("_GameLogic").GetComponent("LinkedSpriteManager");
		// The four uvLocation components are truncated to integers and passed in x, y, z, w order.
		mySprite = checked(SM.AddSprite(gameObject, 6f, 6f, (int)uvLocation.x, (int)uvLocation.y, (int)uvLocation.z, (int)uvLocation.w, true));
	}

	public virtual void kill()
	{
		// The sprite is removed first so the manager does not keep a sprite whose object is gone.
		SM.RemoveSprite(mySprite);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}

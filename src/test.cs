/*
 * Exercises GamepadController. Start configures it and enables both sticks, and each frame logs
 * Accel and Nitro presses with the frame number and prints both stick values.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class test : MonoBehaviour
{
	public virtual void Start()
	{
		GamepadController.Configure(true);
		GamepadController.enableJoyRight();
		GamepadController.enableJoyLeft();
	}

	public virtual void Update()
	{
		if (GamepadController.StateButton("Accel"))
		{
			print(RuntimeServices.op_Addition("Accelerating - ", Time.frameCount));
		}
		if (GamepadController.StateButton("Nitro"))
		{
			print(RuntimeServices.op_Addition("Pushed Nitro - ", Time.frameCount));
		}
		// This prints every frame whatever the input, joining the left and right stick values with
		// " :: ".
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(GamepadController.joyLeft, " :: "), GamepadController.joyRight));
	}

	public virtual void Main()
	{
	}
}

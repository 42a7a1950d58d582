/*
 * An empty serializable component with no fields or methods.
 */
using System;
using UnityEngine;

[System.Serializable]
public class twitter : MonoBehaviour
{
}

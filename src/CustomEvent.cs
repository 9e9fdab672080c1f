/*
 * Serializable, parameterless UnityEvent subclass that Unity can store on components.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class CustomEvent : UnityEvent
{

}

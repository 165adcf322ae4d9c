/*
 * Empty serializable Unity PropertyAttribute that serves only as a marker and carries no data.
 */
using System;
using UnityEngine;

[Serializable]
public class ActorAttributeAttribute : PropertyAttribute
{
}

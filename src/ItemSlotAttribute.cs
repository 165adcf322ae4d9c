/*
 * Empty serializable Unity PropertyAttribute used only as a marker, with no data.
 */
using UnityEngine;

[System.Serializable]
public class ItemSlotAttribute : PropertyAttribute
{
}

/*
 * Holds a placeable item's display name and two icons; GetName gives its object's name.
 */
using UnityEngine;

public class PlaceableItem : MonoBehaviour
{
    public string DisplayName;
    public Texture2D Icon;
    public Texture2D IconIso;

    public string GetName() => name;
}

using UnityEngine;

public class PlacementManager : MonoBehaviour
{
    public static PlacementManager Instance { get; private set; }

    // The item being placed and the GameObject of its preview; either one marks a placement.
    public PlaceableItem CurrentItem { get; set; }
    public GameObject PreviewInstance { get; set; }

    public bool HasActivePlacement => CurrentItem != null || PreviewInstance != null;

    private void Awake()
    {
        Instance = this;
    }
}

/*
 * Shows the active placement item's icon and name in a UI Toolkit document, plus a hint naming the
 * key bound to start rotation. Awake fills in the document reference if it is unset, and OnEnable
 * looks up three elements by their configured names and then calls Refresh. Refresh reads
 * PlacementManager.Instance and either fills the cached elements or clears them, so it relies on
 * OnEnable having run first.
 */
using UnityEngine;
using UnityEngine.UIElements;

[RequireComponent(typeof(UIDocument))]
public class UIPlacementManager : MonoBehaviour
{
    [Header("Refs")]
    [SerializeField] private UIDocument uiDocument;

    // UXML Name Attributes
    [Header("UXML Names")]
    [SerializeField] private string placeContainerName = "PlaceContainer";
    [SerializeField] private string placeTitleName = "PlaceTitle";
    [SerializeField] private string startRotateName = "StartRotate";

    // Cached Visual Elements
    private VisualElement placeContainer;
    private Label placeTitle;
    private Label startRotate;

    void Awake()
    {
        if (!uiDocument) uiDocument = GetComponent<UIDocument>();
    }

    void OnEnable()
    {
        if (uiDocument == null) return;
        var root = uiDocument.rootVisualElement;
        if (root == null) return;

        placeContainer = root.Q<VisualElement>(placeContainerName);
        placeTitle = root.Q<Label>(placeTitleName);
        startRotate = root.Q<Label>(startRotateName);

        Refresh();
    }

    public void Refresh()
    {
        // Refresh stops early only when both the container and the title are missing, so having
        // just the rotate label is not enough.
        if (placeContainer == null && placeTitle == null) return;

        var pm = PlacementManager.Instance;
        if (pm == null || !pm.HasActivePlacement)
        {
            ClearUI();
            return;
        }

        var item = pm.CurrentItem;
        // When CurrentItem is null, the item component is taken from the preview object instead.
        if (item == null && pm.PreviewInstance != null)
            pm.PreviewInstance.TryGetComponent(out item);
        if (item == null)
        {
            ClearUI();
            return;
        }

        // Determine icon: prefer IconIso if present, else Icon
        var tex = item.IconIso != null ? item.IconIso : item.Icon;

        if (placeContainer != null)
            placeContainer.style.backgroundImage =
                tex != null ? new StyleBackground(tex) : StyleKeyword.None;

        if (placeTitle != null)
            placeTitle.text = !string.IsNullOrEmpty(item.DisplayName) ? item.DisplayName : item.GetName();

        if (startRotate != null)
            startRotate.text = $"Hold {ControlManager.instance.GetBindingInfo("Placement", "StartRotate").bindingDisplay} for rotation control";
    }

    /// <summary>
    /// ClearUI leaves the rotate hint text unchanged, so a hint set by an earlier Refresh stays
    /// visible.
    /// </summary>
    private void ClearUI()
    {
        if (placeContainer != null)
            placeContainer.style.backgroundImage = StyleKeyword.None;
        if (placeTitle != null)
            placeTitle.text = string.Empty;
    }
}

using UnityEngine;
using UnityEngine.UIElements;

public enum Dialog_Type
{
    info,
    warning,
    error,
}

[RequireComponent(typeof(UIDocument))]
public class DialogSystem : MonoBehaviour
{
    public static DialogSystem instance { get; private set; }

    [SerializeField] private string dialogContainerName = "DialogContainer";

    private void Awake()
    {
        instance = this;
    }

    public void SendDialog(string text, Dialog_Type type)
    {
        // Each message gets a Label of its own, so all messages of one Trigger stay visible.
        var line = new Label { text = text };
        line.AddToClassList(type.ToString());
        GetComponent<UIDocument>().rootVisualElement.Q<VisualElement>(dialogContainerName).Add(line);
    }
}

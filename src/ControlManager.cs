/*
 * Keeps the saved key bindings and exposes them through a static instance that Awake sets.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour
{
    [System.Serializable]
    public class BindingInfo
    {
        public string actionMap;
        public string action;
        public string bindingDisplay;   // Display text of the bound key
    }

    public static ControlManager instance { get; private set; }

    [SerializeField] private BindingInfo[] bindings;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Null when no entry matches both names; otherwise the first match in array order.
    /// </summary>
    public BindingInfo GetBindingInfo(string actionMap, string action) =>
        System.Array.Find(bindings, binding => binding.actionMap == actionMap && binding.action == action);
}

using System;
using UnityEngine;
using UnityEngine.Events;

#region PanelLightState
/// <summary>
/// Flags lets several states hold at once, for example Ready | Powered as 0000 0110; each value
/// must stay a single distinct bit.
/// </summary>
[Flags]
public enum PanelLightState : byte
{
    None = 0,
    Offline = 1 << 0,   // 0000 0001
    Ready = 1 << 1,     // 0000 0010
    Powered = 1 << 2,   // 0000 0100
    InUse = 1 << 3,     // 0000 1000
}
#endregion

public class ControlPanel : MonoBehaviour 
{
    [System.Serializable]
    public class LightEntry
    {
        public GameObject       lightObject;
        public MeshRenderer     meshRenderer;
        /// <summary>
        /// A light is lit when any of these bits overlaps the current state, so one light can react
        /// to several states.
        /// </summary>
        public PanelLightState  supportedStates;        //Note: this means on which states this will be applied, not how the current state looks
        public Material         baseMaterial;
        public Material         emissionMaterial;       //Saves the assigned emission material 
    }

    #region variables
    private PanelLightState currentState = PanelLightState.None;

    [SerializeField] private PanelLightState startState = PanelLightState.Ready | PanelLightState.Powered;

    [Header("Light Configuration")]
    [SerializeField] private LightEntry[] lights;
    #endregion

    #region public methods
    #region state manager
    public PanelLightState State
    {
        get => currentState;
        set
        {
            // Skips UpdateLights when nothing changed, which avoids reassigning materials every
            // set.
            if (currentState == value) return;
            currentState = value;
            UpdateLights();
        }
    }

    public void AddFlag(PanelLightState flag)
    {
        // Returns early only when every bit of flag is already set, so adding a combination sets
        // the missing bits.
        if ((currentState & flag) == flag) return;

        State = currentState | flag;
    }
    public void RemoveFlag(PanelLightState flag)
    {
        // Returns only when none of the bits are set; if some are, all given bits are cleared.
        if ((currentState & flag) == 0) return;

        State = currentState & ~flag;
    }

    #endregion
    #endregion

    #region private methods

    #region state manager

    #region lifecycle methods
    private void Awake()
    {
        foreach (var lightEntry in lights)
        {
            // Auto-fill meshRenderer if the prefab is assigned but it's not found
            if (lightEntry.lightObject != null && lightEntry.meshRenderer == null)
            {
                lightEntry.meshRenderer = lightEntry.lightObject.GetComponent<MeshRenderer>();

                if (lightEntry.meshRenderer == null)
                    Debug.LogWarning($"[{name}] Kein MeshRenderer bei: {lightEntry.lightObject.name}");
            }

            if (lightEntry.meshRenderer != null)
            {
                // Reads sharedMaterial before any .material assignment, so the copies start from
                // the asset's material.
                Material currentMat = lightEntry.meshRenderer.sharedMaterial;

                if (currentMat != null)
                {
                    // Both materials are new copies, so changing them never alters the shared
                    // asset; _On is 1 for lit and 0 for unlit where the shader has it.
                    lightEntry.baseMaterial = new Material(currentMat);        // Save the current mat as base
                    lightEntry.emissionMaterial = new Material(currentMat);     // Create a copy of the material which will trigger the state
                    lightEntry.emissionMaterial.name = "Emissioned";
                    lightEntry.emissionMaterial.EnableKeyword("_EMISSION");
                    if (lightEntry.emissionMaterial.HasProperty("_On"))
                        lightEntry.emissionMaterial.SetFloat("_On", 1f);

                    if (lightEntry.baseMaterial.HasProperty("_On"))
                        lightEntry.baseMaterial.SetFloat("_On", 0f);
                }
            }
        }
        // Applies the None state so every light shows its base material before Start sets
        // startState.
        UpdateLights();
    }
    #endregion

    private void Start()
    {
        // Runs after Awake has built the materials; if startState is None the setter returns early
        // and nothing changes.
        State = startState;
    }
    #endregion

    #region visual updates
    private void UpdateLights()
    {
        foreach (var lightEntry in lights)
        {
            // Entries without a renderer were not given materials in Awake, so they are skipped.
            if (lightEntry.lightObject == null || lightEntry.meshRenderer == null)
            {
                continue;
            }

            // Get Light to show because it is set by the flags
            bool shouldBeOn = (lightEntry.supportedStates & currentState) != 0;                 // Checks if the light was defined as supporting this state

            //Apply the matching material
            lightEntry.meshRenderer.material = shouldBeOn                                       // Is the light supposed to be on?
                ? lightEntry.emissionMaterial                                                   // Then apply the emissioned material
                : lightEntry.baseMaterial;                                                      // Else use the base state material

            // Make Mesh visible
            lightEntry.lightObject.SetActive(true);
        }
    }
    #endregion
    #endregion
    [SerializeField] private UnityEvent trigger;

    public void Trigger()
    {
        var dialogSystem = DialogSystem.instance;
        //the state has to be ready and powered to trigger
        if (State != (PanelLightState.Ready | PanelLightState.Powered))
        {
            //if the state isnt powered tell the player
            if (!State.HasFlag(PanelLightState.Powered))
                dialogSystem.SendDialog("Seems to have no power", Dialog_Type.info);
            //if the state is marked as offline
            if (State.HasFlag(PanelLightState.Offline))
                dialogSystem.SendDialog("Seems it is currently disabled", Dialog_Type.warning);
            //if the state it inuse
            if (State.HasFlag(PanelLightState.InUse))
                dialogSystem.SendDialog("Seems it is currently busy", Dialog_Type.error);
            // More than one message can be sent when several blocking states hold together; Ready
            // missing alone sends none.
            return;
        }
        //trigger the state
        trigger.Invoke();
    }

    #region test methods

    [ContextMenu("Test: Set Ready")]
    public void Ready() => State = PanelLightState.Ready;

    [ContextMenu("Test: Set Offline")]
    public void Offline() => State = PanelLightState.Offline;

    [ContextMenu("Test: Set InUse")]
    public void InUse() => State = PanelLightState.InUse | PanelLightState.Powered;

    [ContextMenu("Test: Set Powered")]
    public void Powered() => State = PanelLightState.Powered; // i know this seems odd, but its part of an test

    [ContextMenu("Test: Ready + Powered")]
    public void ReadyAndPowered() => State = PanelLightState.Ready | PanelLightState.Powered;

    #endregion
}

// The host's part that Unity does on loading the scene: builds it from the real classes and sets
// their saved fields before Awake. The tests load the same scene.
using System;
using System.IO;
using System.Linq;
using Unity.Entities;
using Unity.Scenes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UIElements;

public class Scene
{
    public readonly VisualElement Root;
    public readonly UIPlacementManager Hud;
    public readonly PlacementManager Placement;
    public readonly PlaceableItem Chair, Crate;
    public readonly Material LampMaterial = new("Lamp", "_On");
    public readonly ControlPanel.LightEntry[] Lamps;
    public readonly ControlPanel Panel;
    public readonly Animator Animator;
    public readonly AssignSubScene Loader;

    /// <summary>
    /// Objects needing saved fields are built inactive, filled through Engine.SetSaved, then
    /// activated; SetActive(true) awakens their components in the order they were added.
    /// </summary>
    public Scene(UnityAction onTrigger)
    {
        var hudObject = Inactive("HUD");
        var document = hudObject.AddComponent<UIDocument>();
        document.visualTreeAsset = new VisualTreeAsset(Path.Combine(AppContext.BaseDirectory, "Hud.uxml"));
        Hud = hudObject.AddComponent<UIPlacementManager>();
        hudObject.AddComponent<DialogSystem>();
        hudObject.SetActive(true);
        // rootVisualElement builds the tree on its first read and returns that same tree
        // afterwards, so Root is the tree DialogSystem adds its messages to.
        Root = document.rootVisualElement;

        var controls = Inactive("Controls");
        // One binding, Placement/StartRotate shown as R; the tests expect the hint "Hold R for
        // rotation control".
        Engine.SetSaved(controls.AddComponent<ControlManager>(), "bindings",
            new[] { new ControlManager.BindingInfo { actionMap = "Placement", action = "StartRotate", bindingDisplay = "R" } });
        controls.SetActive(true);

        // Created active, so AddComponent awakens at once; Crate lacks DisplayName and IconIso, so
        // the HUD falls back to its object name and Icon.
        Placement = new GameObject("Placement").AddComponent<PlacementManager>();
        Chair = new GameObject("Chair").AddComponent<PlaceableItem>();
        Chair.DisplayName = "Wooden Chair";
        Chair.Icon = new Texture2D { name = "chair_icon" };
        Chair.IconIso = new Texture2D { name = "chair_iso" };
        Crate = new GameObject("Crate").AddComponent<PlaceableItem>();
        Crate.Icon = new Texture2D { name = "crate_icon" };

        // Three lamps, and a broken one that has no MeshRenderer.
        Lamps = new[] { PanelLightState.Ready, PanelLightState.Powered, PanelLightState.InUse, PanelLightState.Ready }
            .Select(state => new ControlPanel.LightEntry { lightObject = new GameObject($"{state} lamp"), supportedStates = state }).ToArray();
        // The fourth lamp would also be named "Ready lamp"; its new name is the one the
        // missing-MeshRenderer warning reports.
        Lamps[3].lightObject.name = "Broken lamp";
        // The three working lamps share one LampMaterial whose _On starts at 0; the tests check it
        // is still 0 after Start.
        foreach (var lamp in Lamps.Take(3)) lamp.lightObject.AddComponent<MeshRenderer>().sharedMaterial = LampMaterial;
        var trigger = new UnityEvent();
        trigger.AddListener(onTrigger);
        var panelObject = Inactive("Control Panel");
        Panel = panelObject.AddComponent<ControlPanel>();
        Engine.SetSaved(Panel, "lights", Lamps);
        Engine.SetSaved(Panel, "trigger", trigger);
        panelObject.SetActive(true);

        var animated = Inactive("Animated");
        Animator = animated.AddComponent<Animator>();
        // Speed is the saved value that ends up in the Animator's SpeedX after a tick, 2.5 in the
        // tests.
        Engine.SetSaved(animated.AddComponent<AnimatorTester>(), "Speed", 2.5f);
        animated.SetActive(true);

        // The default world, as Unity's bootstrap sets it up, and a subscene to load into it.
        World.DefaultGameObjectInjectionWorld = new World();
        // Each Scene replaces the static default world above, so loads made from an earlier Scene
        // are not seen.
        var sceneObject = new GameObject("SubScene");
        var subScene = sceneObject.AddComponent<SubScene>();
        subScene.SceneGUID = new Hash128("4c2a9e1f0b7d4e63a5f8c1d2e3b4a596");
        Loader = sceneObject.AddComponent<AssignSubScene>();
        Loader.subSceneToLoad = subScene;
    }

    /// <summary>
    /// Keeping the new object inactive makes AddComponent defer Awake until SetActive(true).
    /// </summary>
    private static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Sets what the placement holds and redraws the HUD at once; null for both clears it.
    /// </summary>
    public void Place(PlaceableItem item, GameObject preview)
    {
        Placement.CurrentItem = item;
        Placement.PreviewInstance = preview;
        Hud.Refresh();
    }
}

// The start: loads the scene, runs the engine's calls and prints what the player would see.
using System;
using System.Linq;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UIElements;

var scene = new Scene(() => Console.WriteLine("Panel triggered"));
var root = scene.Root;

// After each placement change, prints the HUD icon's texture name, title and rotate-key hint; the
// texture is null once the HUD is cleared.
void Place(string when, PlaceableItem item, GameObject preview)
{
    scene.Place(item, preview);
    Console.WriteLine($"{when}: icon {root.Q<VisualElement>("PlaceContainer").style.backgroundImage.texture?.name}, "
        + $"title \"{root.Q<Label>("PlaceTitle").text}\", \"{root.Q<Label>("StartRotate").text}\"");
}
Place("Placing", scene.Chair, null);
Place("Placing a preview", null, scene.Crate.gameObject);
Place("Placement ended", null, null);

// Before this tick SpeedX has no entry, and the Animator's GetFloat would throw.
Engine.Tick();
Console.WriteLine($"Animator SpeedX: {scene.Animator.GetFloat("SpeedX")}");

var panel = scene.Panel;
void TriggerPanel()
{
    // Take(3) leaves out the broken lamp, which has no MeshRenderer.
    Console.WriteLine($"Panel {panel.State}, lit: " + string.Join(", ", scene.Lamps.Take(3)
        .Where(l => l.meshRenderer.material.GetFloat("_On") == 1).Select(l => l.lightObject.name)));
    panel.Trigger();
}
TriggerPanel();
panel.InUse();
TriggerPanel();
// Each dialog message is a Label with one class, its type.
foreach (Label line in root.Q<VisualElement>("DialogContainer").Children())
    Console.WriteLine($"Dialog ({line.GetClasses().Single()}): {line.text}");

// Records the subscene's GUID with its load flags in the default world.
scene.Loader.LoadSubScene();
foreach (var (guid, flags) in World.DefaultGameObjectInjectionWorld.Unmanaged.LoadedScenes)
    Console.WriteLine($"Loaded scene {guid.Value} ({flags})");

/*
 * NUnit tests that build a fresh example Scene before each test and check the control panel's
 * lamps and trigger, what the HUD shows for a placement, that a tick sets SpeedX and that the
 * subscene loads blocking.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UIElements;

public class ControlPanelTests
{
    private Scene scene;
    private string log;
    private int fired;

    [SetUp]
    public void Load()
    {
        // Console output is captured only while the scene is built, which is when the broken
        // lamp's warning is written into log.
        var stdout = Console.Out;
        var captured = new StringWriter();
        Console.SetOut(captured);
        scene = new Scene(() => fired++);
        Console.SetOut(stdout);
        log = captured.ToString().Trim();
        fired = 0;
        // The tick runs Start, so every test begins with the lamps lit for the starting state.
        Engine.Tick();
    }

    /// <summary>
    /// A lamp counts as lit when its renderer's material is the very emissionMaterial object of its
    /// entry.
    /// </summary>
    private bool[] Lit() => scene.Lamps.Take(3).Select(l => l.meshRenderer.material == l.emissionMaterial).ToArray();

    private Label[] Dialog() => scene.Root.Q<VisualElement>("DialogContainer").Children().Cast<Label>().ToArray();

    [Test]
    public void StartLightsTheLampsOverlappingStartState()
    {
        Assert.AreEqual(new[] { true, true, false }, Lit());
        Assert.AreEqual("Emissioned", scene.Lamps[0].emissionMaterial.name);
        Assert.AreEqual(1f, scene.Lamps[0].emissionMaterial.GetFloat("_On"));
        Assert.AreEqual(0f, scene.Lamps[2].baseMaterial.GetFloat("_On"));
        Assert.AreEqual(0f, scene.LampMaterial.GetFloat("_On"));
        Assert.AreEqual("[Control Panel] Kein MeshRenderer bei: Broken lamp", log);
    }

    [Test]
    public void AddAndRemoveCombinedFlagsRelight()
    {
        // Flags combine: adding Ready|InUse lights all three lamps; removing Ready|Offline|InUse,
        // with Offline not set, leaves Powered alone.
        scene.Panel.AddFlag(PanelLightState.Ready | PanelLightState.InUse);
        Assert.AreEqual(new[] { true, true, true }, Lit());
        scene.Panel.RemoveFlag(PanelLightState.Ready | PanelLightState.Offline | PanelLightState.InUse);
        Assert.AreEqual(PanelLightState.Powered, scene.Panel.State);
        Assert.AreEqual(new[] { false, true, false }, Lit());
    }

    [Test]
    public void TriggerFiresOnlyWhenReadyAndPowered()
    {
        // Of the two triggers around Powered(), exactly one fires, and neither adds a dialog line.
        scene.Panel.Trigger();
        scene.Panel.Powered();
        scene.Panel.Trigger();
        Assert.AreEqual(1, fired);
        Assert.IsEmpty(Dialog());
    }

    [Test]
    public void RefusedTriggerTellsEachReasonInOrder()
    {
        // Set directly, bypassing AddFlag; with Offline and InUse set, the refusal yields three
        // messages, one Label each.
        scene.Panel.State = PanelLightState.Offline | PanelLightState.InUse;
        scene.Panel.Trigger();
        Assert.AreEqual(0, fired);
        Assert.AreEqual(new[] { "Seems to have no power", "Seems it is currently disabled", "Seems it is currently busy" }, Dialog().Select(l => l.text));
        Assert.AreEqual(new[] { "info", "warning", "error" }, Dialog().Select(l => l.GetClasses().Single()));
    }
}

public class UIPlacementManagerTests
{
    private Scene scene;

    [SetUp]
    public void Load() => scene = new Scene(() => { });

    private Texture2D Icon() => scene.Root.Q<VisualElement>("PlaceContainer").style.backgroundImage.texture;

    private string Title() => scene.Root.Q<Label>("PlaceTitle").text;

    [Test]
    public void ShowsDisplayNameIconIsoAndRotateKey()
    {
        // The chair has DisplayName and IconIso, which win over its name and Icon.
        scene.Place(scene.Chair, null);
        Assert.AreEqual(scene.Chair.IconIso, Icon());
        Assert.AreEqual("Wooden Chair", Title());
        Assert.AreEqual("Hold R for rotation control", scene.Root.Q<Label>("StartRotate").text);
    }

    [Test]
    public void FallsBackToGetNameAndIcon()
    {
        // The crate has neither, so title and icon fall back to the object name and Icon.
        scene.Place(scene.Crate, null);
        Assert.AreEqual(scene.Crate.Icon, Icon());
        Assert.AreEqual("Crate", Title());
    }

    [Test]
    public void ReadsTheItemFromThePreview()
    {
        // With only a preview, the item is the PlaceableItem on that object.
        scene.Place(null, scene.Crate.gameObject);
        Assert.AreEqual("Crate", Title());
    }

    [Test]
    public void ClearsIconAndTitleWithNoPlacement()
    {
        scene.Place(scene.Chair, null);
        scene.Place(null, null);
        Assert.IsNull(Icon());
        Assert.AreEqual("", Title());
    }
}

public class AnimatorTesterTests
{
    [Test]
    public void EachTickSetsSpeedX()
    {
        var scene = new Scene(() => { });
        Engine.Tick();
        // Speed, saved as 2.5 in the scene, lands in SpeedX after one tick.
        Assert.AreEqual(2.5f, scene.Animator.GetFloat("SpeedX"));
    }
}

public class AssignSubSceneTests
{
    [Test]
    public void LoadSubSceneLoadsItsSceneBlocking()
    {
        // LoadedScenes is keyed by the subscene's GUID; a missing entry would throw here.
        var scene = new Scene(() => { });
        scene.Loader.LoadSubScene();
        Assert.AreEqual(SceneLoadFlags.BlockOnStreamIn,
            World.DefaultGameObjectInjectionWorld.Unmanaged.LoadedScenes[scene.Loader.subSceneToLoad.SceneGUID]);
    }
}

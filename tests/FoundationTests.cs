/*
 * Tests small parts of the engine one at a time, each from a fresh scene with logging discarded
 * and a new saved-settings file; only the OUYA test builds the full game scene. Two helper
 * behaviours stand in for real ones: Listener records focus changes into the shared calls list,
 * and HoverProbe keeps the last hover state sent to its object. The tests call the code directly
 * and step one frame with Host.Frame when a change needs a frame to take effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pooling, the menu grid, saved settings, augmentation lookups, the OUYA object and focus order.</summary>
[Collection("Engine")]
public class FoundationTests
{
    /// <summary>
    /// Static so each Listener can append to it; it lives across tests, so the focus test clears it
    /// before recording.
    /// </summary>
    static readonly List<string> calls = new List<string>();

    public FoundationTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Host.Log = text => { };
        TestScene.Reset();
    }

    class Listener : MonoBehaviour, IControllableObject
    {
        public void OnAxisChange(string inputName, float value, InputType input) { }
        public void OnAxisDirection(string inputName, Vector2 direction, InputType input) { }
        public void OnButtonPress(string inputName, InputType input) { }
        public void OnButtonUp(string inputName, InputType input) { }
        public void OnButtonDown(string inputName, InputType input) { }
        /// <summary>
        /// Each entry is the object's name with on or off, so the exact order of focus changes can
        /// be compared.
        /// </summary>
        public void OnFocus() { calls.Add(name + " on"); }
        public void OffFocus() { calls.Add(name + " off"); }
    }

    class HoverProbe : MonoBehaviour
    {
        public bool Over;
        /// <summary>
        /// Private, so it is reached only as a named message; Over keeps the latest value sent.
        /// </summary>
        void OnHover(bool over) { Over = over; }
    }

    [Fact]
    public void PrefabCacheLoadsGetsGrowsRetiresAndClears()
    {
        GamePiece prefab = Host.Prefab("Piece").AddComponent<GamePiece>();
        var cache = new PrefabCache<GamePiece>(new GameObject("Library").transform);
        // With a null prefab the cache stays unloaded and GetItem gives null.
        cache.Load(null, 2);
        Assert.False(cache.Loaded);
        Assert.Null(cache.GetItem());

        cache.Load(prefab, 2);
        // Two items were made by Load; the third GetItem grows the cache by one, and IDs run 0, 1,
        // 2 in the order made.
        GamePiece first = cache.GetItem(), second = cache.GetItem(), grown = cache.GetItem();
        Assert.Equal(new[] { 0, 1, 2 }, cache.ToList().Select(i => i.Item.ID));
        Assert.Same(grown, cache.ToList()[2].Item);
        // Pooled items are parented under the transform the cache was given.
        Assert.Equal("Library", first.transform.parent.name);

        second.transform.position = Vector3.zero;
        // Retiring parks the item at 9999 on each axis and makes it the next one handed out.
        cache.Retire(second);
        Assert.Equal(new Vector3(9999, 9999, 9999), second.transform.position);
        Assert.Same(second, cache.GetItem());

        cache.Clear();
        Host.Frame();
        // After Clear and one frame the first item compares false as a destroyed object, and the
        // emptied cache gives null.
        Assert.False(first);
        Assert.Null(cache.GetItem());
    }

    [Fact]
    public void TwelveButtonsInFourColumnsMoveByColumnAndRow()
    {
        var buttons = Enumerable.Range(0, 12).Select(i =>
        {
            var button = new GameObject("Button" + i);
            button.AddComponent<HoverProbe>();
            return button.AddComponent<UIControllableButton>();
        }).ToList();
        // Twelve buttons in four columns make three rows, so the index is column times three plus
        // row.
        UIButtonManager.LoadButtons(buttons, 4);
        Func<int> at = () => UIButtonManager.activeIndex;
        Assert.Equal(0, at());

        // Right adds 3: from 0 to 3.
        UIButtonManager.MoveRight();
        Assert.Equal(3, at());
        // These go to 6 and 9; the third would pass the last column, so the index stays at 9.
        UIButtonManager.MoveRight(); UIButtonManager.MoveRight(); UIButtonManager.MoveRight();
        Assert.Equal(9, at());
        // Next steps one down the column, to 10; Left then subtracts 3, giving 7.
        UIButtonManager.MoveNext();
        UIButtonManager.MoveLeft();
        Assert.Equal(7, at());
        // Left goes to 4 and 1, then stays at 1 in the first column; the two Previous moves go to
        // 0 and stay there.
        UIButtonManager.MoveLeft(); UIButtonManager.MoveLeft(); UIButtonManager.MoveLeft();
        Assert.Equal(1, at());
        UIButtonManager.MovePrevious(); UIButtonManager.MovePrevious();
        Assert.Equal(0, at());
        // Only the final button is still hovered, so each move takes the hover off the button it
        // leaves.
        Assert.Equal(new[] { "Button0" }, buttons.Where(b => b.GetComponent<HoverProbe>().Over).Select(b => b.name));
    }

    [Fact]
    public void SavedVolumesAreClamped()
    {
        // Volumes are held to 0 through 1: 1.5 reads back as 1 and -0.2 as 0.
        SaveState.Options.MusicVolume = 1.5f;
        SaveState.Options.SfxVolume = -0.2f;
        Assert.Equal(1f, SaveState.Options.MusicVolume);
        Assert.Equal(0f, SaveState.Options.SfxVolume);
    }

    [Fact]
    public void AugmentationLookupsGiveOneRecordPerTypeAndTheirNeighbouringTiers()
    {
        // As a new run has it, no record is built yet; a tier lookup may come first.
        foreach (var field in typeof(AugmentationLibrary).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
            field.SetValue(null, field.FieldType == typeof(bool) ? (object)false : null);
        // Every non-public static field of the library was just reset, bools to false and all else
        // to null, so this tier lookup is the first call and must build the records itself.
        Assert.Equal(AugmentationType.Attack_3, AugmentationLibrary.GetNextLevelAugmentation(AugmentationType.Attack_2).Type);

        AugmentationInfo attack2 = AugmentationLibrary.GetAugmentation(AugmentationType.Attack_2);
        // The same record object comes back each time, whether asked for directly or as the next
        // tier of Attack_1.
        Assert.Same(attack2, AugmentationLibrary.GetAugmentation(AugmentationType.Attack_2));
        Assert.Same(attack2, AugmentationLibrary.GetNextLevelAugmentation(AugmentationType.Attack_1));
        // The top tier is its own next tier, while a type with no tiers gives a record of type
        // None.
        Assert.Same(AugmentationLibrary.GetAugmentation(AugmentationType.Health_4), AugmentationLibrary.GetNextLevelAugmentation(AugmentationType.Health_4));
        Assert.Equal(AugmentationType.None, AugmentationLibrary.GetNextLevelAugmentation(AugmentationType.Misc_StealPiece).Type);
        Assert.Equal(AugmentationType.Defense_1, AugmentationLibrary.GetPreviousLevelAugmentation(AugmentationType.Defense_2).Type);
        Assert.Equal(AugmentationType.Defense_3, AugmentationLibrary.GetPreviousLevelAugmentation(AugmentationType.Defense_4).Type);

        // A category's list is in tier order, Health_3 third; the NONE list begins with Attack_1.
        Assert.Equal(AugmentationType.Health_3, AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.HEALTH)[2].Type);
        Assert.Equal(AugmentationType.Attack_1, AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.NONE)[0].Type);
    }

    [Fact]
    public void TheDeveloperIdGoesToTheLiveOuyaObject()
    {
        SceneBuilder.BuildGame();
        // The ID is set on the one InputManager in the scene; one frame later it must have reached
        // the instantiated OuyaGameObject clone.
        Host.Objects.Select(g => g.GetComponent<InputManager>()).Single(m => m).OUYA_DEVELOPER_ID = "developer";
        Host.Frame();
        Assert.Equal("developer", Host.Objects.Single(g => g.name == "OuyaGameObject(Clone)").GetComponent<OuyaGameObject>().DEVELOPER_ID);
    }

    [Fact]
    public void FocusLeavesTheOldListenerBeforeTheNewOneGetsIt()
    {
        var menu = new GameObject("Menu").AddComponent<Listener>();
        var board = new GameObject("Board").AddComponent<Listener>();
        InputManager.SetActiveListener(menu);
        calls.Clear();
        InputManager.SetActiveListener(board);
        // Setting the listener that already has focus adds no calls.
        InputManager.SetActiveListener(board);
        menu.gameObject.AddComponent<HoverProbe>();
        // A HoverProbe is not an IControllableObject, and the expected calls show focus taken off
        // Board and given back, with Board still active.
        InputManager.SetActiveListener<HoverProbe>(menu.gameObject);
        Assert.Equal(new[] { "Menu off", "Board on", "Board off", "Board on" }, calls);
        Assert.Same(board, InputManager.ActiveListener);
    }
}

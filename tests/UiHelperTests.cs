/*
 * Checks the UI and data helpers one at a time, mostly on objects built inside each test with
 * Make. Tests that need the game's configuration or scene objects, such as the fade settings, the
 * HUD bar or the play button, call Boot first. Tweens and animations are checked by advancing the
 * engine clock with Engine.Run and reading alpha, scale or position at chosen moments. The data
 * helpers, including the variables, ranges and drawer rects, are called directly with no engine
 * stepping.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LorvaTor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI and data helpers: fade, tweens, progress bars, FPS text, blinking arrow, mesh bounds, event raiser, variables, ranges, drawer rects.</summary>
public class UiHelperTests : World
{
    /// <summary>
    /// Returns the first active object of that type, or null when there is none.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static T Make<T>(string i_Name, params System.Type[] i_With) where T : Component
    {
        var go = new GameObject(i_Name, i_With);
        // Reuses a component the constructor already made from the type list, such as
        // RectTransform or Image, and adds it otherwise.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void CanvasFade_FadesInToTheConfiguredAlpha_AndHidesAfterFadingOut()
    {
        Boot(); // FadeData: 0.3 s to alpha 0.8
        var fade = Make<CanvasFade>("Fade", typeof(RectTransform), typeof(Image));
        var image = fade.GetComponent<Image>();
        int done = 0;

        fade.Fade(1f, () => done++);
        // Fading in starts from alpha 0.
        Assert.Equal(0f, image.color.a);
        Engine.Run(0.4f);
        // After 0.4 s, which is past the 0.3 s fade, the alpha rests at the configured 0.8 rather
        // than the requested 1, and the callback has run once.
        Assert.Equal(0.8f, image.color.a, 3);
        Assert.True(fade.gameObject.activeSelf);
        Assert.Equal(1, done);

        fade.Fade(0f, () => done++);
        Engine.Run(0.15f);
        // Halfway through the fade out the alpha lies between the two ends; at the end it is 0,
        // the object is hidden and the callback has run a second time.
        Assert.InRange(image.color.a, 0.1f, 0.7f);
        Engine.Run(0.25f);
        Assert.Equal(0f, image.color.a, 3);
        Assert.False(fade.gameObject.activeSelf);
        Assert.Equal(2, done);
    }

    [Fact]
    public void TweenScale_PlayButtonPulse_RestartsOnEnable_AndRunsWhilePaused()
    {
        Boot();
        var menu = Find<MainMenu>();
        var button = Find<ButtonPlay>().transform;
        // With time frozen only unscaled time advances, so any movement shows the pulse runs on
        // unscaled time.
        Time.timeScale = 0f;

        menu.Hide();
        // Hiding, scaling to 2 and showing again proves OnEnable restarts the pulse from 1.
        button.localScale = Vector3.one * 2f;
        menu.Show(); // OnEnable: from ScaleBegin 1 to 1.1 and back, on unscaled time
        Assert.Equal(1f, button.localScale.x, 3);
        Engine.Run(0.6f);
        // 0.6 s in, the pulse peaks at 1.1; another 0.6 s brings it back to 1.
        Assert.Equal(1.1f, button.localScale.x, 2);
        Engine.Run(0.6f);
        Assert.Equal(1f, button.localScale.x, 2);
    }

    [Fact]
    public void TweenFade_StartsFromTheBeginAlpha_AfterTheDelay_ThenCallsBack()
    {
        var image = Make<Image>("Image", typeof(RectTransform));
        var tween = image.gameObject.AddComponent<TweenFade>();
        tween.FadeBegin = new TweenFade.FadeBeginData { IsWork = true, Fade = 1f };
        tween.FadeEnd = 0f;
        tween.Duration = 0.5f;
        tween.Delay = 0.2f;
        bool done = false;

        tween.StartTween(() => done = true);
        // The begin alpha is applied at once, before the delay.
        Assert.Equal(1f, image.color.a);
        Engine.Run(0.2f);
        // Throughout the 0.2 s delay the alpha stays at 1.
        Assert.Equal(1f, image.color.a, 2);
        Engine.Run(0.25f);
        // 0.45 s in, the tween is 0.25 s into its 0.5 s run, which is half way, so alpha is about
        // 0.5.
        Assert.Equal(0.5f, image.color.a, 1);
        Engine.Run(0.3f);
        // At 0.75 s, past the 0.7 s end, alpha is 0 and the callback has run.
        Assert.Equal(0f, image.color.a);
        Assert.True(done);

        // Without an Image it fades a SpriteRenderer.
        var sprite = Make<SpriteRenderer>("Sprite");
        var spriteTween = sprite.gameObject.AddComponent<TweenFade>();
        // A default begin block, with no FadeEnd set; the test expects alpha 0 after 0.2 s.
        spriteTween.FadeBegin = new TweenFade.FadeBeginData();
        spriteTween.Duration = 0.1f;
        spriteTween.StartTween();
        Engine.Run(0.2f);
        Assert.Equal(0f, sprite.color.a);
    }

    [Fact]
    public void TweenMove_MovesAUiRectToThePosition_AndATransformByIt()
    {
        var rect = Make<RectTransform>("Rect");
        var ui = rect.gameObject.AddComponent<TweenMove>();
        ui.TweenMoveBegin = new TweenMove.TweenMoveBeginData { IsWork = true, Position = new Vector3(-100, 0, 0) };
        ui.Position = new Vector3(50, 20, 0);
        ui.Duration = 0.2f;

        var plain = new GameObject("Plain").transform;
        plain.localPosition = new Vector3(1, 2, 3);
        var world = plain.gameObject.AddComponent<TweenMove>();
        world.TweenMoveBegin = new TweenMove.TweenMoveBeginData();
        world.Position = new Vector3(0, 0, 5);
        world.Duration = 0.2f;

        ui.StartTween();
        world.StartTween();
        // The begin position applies at once to the rect only.
        Assert.Equal(-100f, rect.anchoredPosition.x);
        Engine.Run(0.3f);
        // The rect ends at the given position itself.
        Assert.Equal(new Vector2(50, 20), rect.anchoredPosition);
        // The plain transform is moved by the given offset: (1, 2, 3) plus (0, 0, 5) gives (1, 2,
        // 8).
        Assert.Equal(new Vector3(1, 2, 8), plain.localPosition);
    }

    [Fact]
    public void LevelProgress_HudBarFollowsTheRace()
    {
        Boot();
        var progress = Find<LevelProgress>();
        var bar = (ProgressBarUIRect)progress.ProgressBar;
        bar.Progress.offsetMin = new Vector2(0, 2); // a fill inset by 2 at the top and bottom
        bar.Progress.offsetMax = new Vector2(0, -2);
        Host.Click("ButtonPlay");
        Engine.Run(2f);

        // Updating the bar keeps the fill's top and bottom insets.
        Assert.Equal(new Vector2(2, -2), new Vector2(bar.Progress.offsetMin.y, bar.Progress.offsetMax.y));
        // Fraction filled is the fill rect's width over the bar's width.
        float fill = bar.Progress.rect.width / bar.Width;
        // Two seconds after Play, progress lies between 5% and 50% and the fill matches it to two
        // places.
        Assert.InRange(GameManager.ProgressNow(), 0.05f, 0.5f);
        Assert.Equal(GameManager.ProgressNow(), fill, 2);
        Assert.Equal("1", progress.Left.LevelText.text);
        Assert.Equal("2", progress.Right.LevelText.text);
        bar.SetProgress(0f, false);
        // Zero progress shifts the fill's right edge left by the full width and keeps the -2
        // inset.
        Assert.Equal(new Vector2(-bar.Width, -2), bar.Progress.offsetMax);
    }

    [Fact]
    public void ProgressBar_KeepsAnEarlyValueUntilLaidOut_ClampsAndAnimates()
    {
        var bar = Make<RectTransform>("Bar");
        bar.sizeDelta = new Vector2(200, 20);
        var fill = new GameObject("Fill").AddComponent<RectTransform>();
        fill.SetParent(bar, false);
        var progress = bar.gameObject.AddComponent<ProgressBarUIBase>();
        progress.Progress = fill;
        progress.Animation = new ProgressBarUIBase.AnimationData { UseVelocity = true, Velocity = 2f };

        progress.SetProgress(0.25f, false);
        Engine.Step();
        // Set before the first frame, the value still applies once laid out: 0.25 of 200 leaves
        // the fill at -(1 - 0.25) * 200 = -150.
        Assert.Equal(-150f, fill.anchoredPosition.x, 3);

        progress.SetProgress(1.5f, false);
        // Values outside 0 to 1 are clamped: 1.5 gives 0 and -1 gives -200.
        Assert.Equal(0f, fill.anchoredPosition.x);
        progress.SetProgress(-1f, false);
        Assert.Equal(-200f, fill.anchoredPosition.x);

        progress.SetProgress(0.2f, false);
        progress.SetProgress(0.8f, true); // 0.2 to 0.8 at 2 per second: 0.3 s
        Engine.Run(0.15f);
        Assert.InRange(fill.anchoredPosition.x, -120f, -80f); // about halfway
        Engine.Run(0.2f);
        // At the end the fill sits at -(1 - 0.8) * 200 = -40.
        Assert.Equal(-40f, fill.anchoredPosition.x, 3);

        progress.SetProgress(0.2f, true);
        Engine.Step();
        // After this the fill stays at -(1 - 0.5) * 200 = -100, even 0.4 s later, so the earlier
        // animation does not resume.
        progress.SetProgress(0.5f, false); // ends the animation still running
        Engine.Run(0.4f);
        Assert.Equal(-100f, fill.anchoredPosition.x, 3);
    }

    [Fact]
    public void FpsText_ShowsTheFrameRate()
    {
        Boot();
        var fps = Find<FpsText>();
        // Blanked first, so the check proves the text was rewritten.
        fps.Text.text = "";
        Engine.Run(0.6f);
        // The test expects 60 frames per second from the engine's steps within 0.6 s.
        Assert.Equal("60 fps", fps.Text.text);
        Assert.Equal(60, fps.FramesPerSec);
    }

    [Fact]
    public void SpeedArrow03_LightsTheChevronsInTurn()
    {
        Boot();
        var arrow = Find<SpeedArrow03>();
        // Chevron 1's resting y serves as the baseline for all three.
        float normalY = arrow.MeshColors[1].transform.localPosition.y;
        var order = new List<int>();
        for (int frame = 0; frame < 40; frame++)
        {
            // A chevron counts as lit when its material colour equals the blink colour.
            var lit = Enumerable.Range(0, 3).Where(i => arrow.MeshColors[i].Renderer.material.color == arrow.Animation.ColorBlink).ToList();
            Assert.Single(lit);
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == lit[0] ? normalY + 0.01f : normalY, arrow.MeshColors[i].transform.localPosition.y, 4);
            // Records an index only when the lit chevron changes.
            if (order.Count == 0 || order[^1] != lit[0]) order.Add(lit[0]);
            Engine.Step();
        }
        Assert.True(order.Count >= 4);
        // Over 40 frames there are at least four changes, each to the next chevron: 0, 1, 2, 0 and
        // so on.
        for (int i = 1; i < order.Count; i++) Assert.Equal((order[i - 1] + 1) % 3, order[i]);
    }

    [Fact]
    public void MeshBounds_CurveBoundsStretchesForTheCurvedTrack_SetBoundsForEverything()
    {
        Boot();
        // Vertices from (-1, 0, -2) to (1, 0.5, 2) give extents (1, 0.25, 2) around centre (0,
        // 0.25, 0).
        var mesh = new Mesh { vertices = new[] { new Vector3(-1, 0, -2), new Vector3(1, 0.5f, 2) } };
        var filter = Make<MeshFilter>("Track");
        filter.sharedMesh = mesh;
        var curve = filter.gameObject.AddComponent<CurveBounds>();
        Engine.Step(); // Start, curve off: the mesh's own bounds
        Assert.Equal(new Vector3(1, 0.25f, 2), mesh.bounds.extents);

        Find<GameConfiguration>().CurveData.IsWork = true;
        curve.UpdateBounds();
        // With the curve on, only the y extent grows, to 10000; x and z keep the mesh's own.
        Assert.Equal(new Vector3(1, 10000, 2), mesh.bounds.extents);

        filter.gameObject.AddComponent<SetBounds>().SetBoundsFunc();
        Assert.Equal(new Vector3(1000, 1000, 0), mesh.bounds.extents);
        // SetBounds sets extents (1000, 1000, 0) and keeps the mesh's centre.
        Assert.Equal(new Vector3(0, 0.25f, 0), mesh.bounds.center);
    }

    [Fact]
    public void UnityEventRaiser_FiresOnEveryEnable()
    {
        var go = new GameObject("Raiser");
        // Inactive before the component is added, so no enable happens before the listener is
        // attached.
        go.SetActive(false);
        var raiser = go.AddComponent<UnityEventRaiser>();
        int raised = 0;
        raiser.OnEnableEvent = new UnityEvent();
        raiser.OnEnableEvent.AddListener(() => raised++);

        go.SetActive(true);
        go.SetActive(false);
        go.SetActive(true);
        // Two enables raise it twice; disabling raises nothing.
        Assert.Equal(2, raised);
    }

    [Fact]
    public void IntVariable_SetsAndAddsFromValuesAndOtherVariables()
    {
        var a = ScriptableObject.CreateInstance<IntVariable>();
        var b = ScriptableObject.CreateInstance<IntVariable>();
        b.Value = 5;
        // SetValue copies b's current value and returns it.
        Assert.Equal(5, a.SetValue(b));
        b.Value = 7;
        // Changing b later leaves a alone.
        Assert.Equal(5, a.Value);
        Assert.Equal(12, a.AddValue(b));
        // 5 + 7 = 12, then 12 - 3 = 9.
        Assert.Equal(9, a.AddValue(-3));
    }

    [Fact]
    public void RangeValues_IncludeBothBounds_StaticValueIsKeptUntilUpdated()
    {
        var ints = new MKRangeIntValue(1, 3);
        var draws = Enumerable.Range(0, 200).Select(_ => ints.Value).ToList();
        // 200 draws from 1 to 3 hit all three values, so both bounds are inclusive.
        Assert.Equal(new[] { 1, 2, 3 }, draws.Distinct().OrderBy(v => v));

        int kept = ints.StaticValue;
        // StaticValue repeats the same value until it is updated.
        Assert.All(Enumerable.Range(0, 20), _ => Assert.Equal(kept, ints.StaticValue));
        var rolled = Enumerable.Range(0, 30).Select(_ => ints.UpdateStaticValue()).ToList();
        Assert.True(rolled.Distinct().Count() > 1);
        // Each update draws again and stores the result as the new static value.
        Assert.Equal(rolled[^1], ints.StaticValue);

        var floats = new MKRangeValue(2f, 3f);
        Assert.All(Enumerable.Range(0, 100), _ => Assert.InRange(floats.Value, 2f, 3f));
        var copy = floats.Clone();
        copy.Min = 9f;
        // A clone is independent: changing its Min leaves the source alone.
        Assert.Equal(2f, floats.Min);
        Assert.Equal(3f, copy.Max);
        // Equal bounds always give that value.
        Assert.Equal(4f, new MKRangeValue(4f, 4f).Value);
    }

    [Fact]
    public void MKDrawerHelper_SplitsAndIndentsRects()
    {
        var source = new Rect(10, 20, 300, 60);
        // Part 1 of 3 by width: 300 / 3 = 100 wide, at x 10 + 100 = 110.
        Assert.Equal(new Rect(110, 20, 100, 60), MKDrawerHelper.getPartXRect(1, 3, source));
        // Part 2 of 3 by height: 60 / 3 = 20 high, at y 20 + 2 * 20 = 60.
        Assert.Equal(new Rect(10, 60, 300, 20), MKDrawerHelper.getPartYRect(2, 3, source));
        Assert.Equal(new Rect(10, 20, 120, 60), MKDrawerHelper.getLabelRect(source));
        // The label takes the first 120 of the width and the value the remaining 180, from x 130.
        Assert.Equal(new Rect(130, 20, 180, 60), MKDrawerHelper.getValueRect(source));
        // With both flags the rect moves right by 35 and narrows by 35, and moves down by 20; with
        // only the second flag it only moves down by 20.
        Assert.Equal(new Rect(45, 40, 265, 60), MKDrawerHelper.tabRect(source, true, true));
        Assert.Equal(new Rect(10, 40, 300, 60), MKDrawerHelper.tabRect(source, false, true));
    }

    [Fact]
    public void MKMeshRenderer2D_BringsItsMeshRenderer()
    {
        var go = new GameObject("Sprite2D");
        go.AddComponent<MKMeshRenderer2D>();
        // Adding the component is enough for a MeshRenderer to be present on the object.
        Assert.NotNull(go.GetComponent<MeshRenderer>());
    }
}

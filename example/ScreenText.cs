// The screen as text (the `state` command): what a player would see, read from the live scene objects.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using L = LorvaTor;

/// <summary>
/// Builds a multi-line text snapshot of what is on screen by finding live scene objects by type. It
/// starts with a header of time and frame, then the game phase and level, coins and the level bar.
/// Next come each shown menu, panel or open screen with its texts and buttons, a count of track
/// items, the snakes in place order and every leaderboard. Until GameManager, MKGameDataManager and
/// GameConfiguration all exist it stops after the header with "loading...". The small helpers below
/// describe a UI subtree, read immunity, measure the bar, look up a place and format numbers.
/// </summary>
public static class ScreenText
{
    public static string Build()
    {
        var sb = new StringBuilder();
        sb.AppendLine(F("--- state at {0:0.00}s (frame {1}) ---", Time.time, Time.frameCount));

        var race = Object.FindObjectOfType<GameManager>();
        var data = Object.FindObjectOfType<MKGameDataManager>();
        var config = Object.FindObjectOfType<GameConfiguration>();
        if (race == null || data == null || config == null)
        {
            sb.AppendLine("loading...");
            return sb.ToString();
        }

        var title = Object.FindObjectOfType<MainMenu>();
        // An active title menu wins over the game state; otherwise a finished game reads "over", a
        // started one "racing", and anything else falls back to "title".
        string phase = title != null && title.Root.activeInHierarchy ? "title" : data.IsGameOver() ? "over" : data.IsGameStart() ? "racing" : "title";
        // ProgressNow is clamped to 0..1, so this prints 0 to 100.
        sb.AppendLine(F("game: {0} | level {1} | progress {2:0}% | time scale {3}", phase, config.LevelData.Level, GameManager.ProgressNow() * 100, Time.timeScale));

        var coins = Object.FindObjectOfType<MKCoinManager>();
        var bar = Object.FindObjectOfType<LevelProgress>();
        sb.Append("coins: " + (coins != null ? coins.CoinCount.ToString() : "?"));
        if (bar != null)
            sb.Append(F(" | level bar: {0} [{1:0}%] {2}", bar.Left.LevelText.text, BarFill(bar.ProgressBar) * 100, bar.Right.LevelText.text));
        var gift = Object.FindObjectOfType<Gift>();
        if (gift != null)
            sb.Append(F(" | gift: {0}{1}", gift.Text.text, gift.IsGiftReady ? " ready" : ""));
        sb.AppendLine();

        // Only canvases and panels whose root is active in the hierarchy count as shown.
        foreach (var menu in Object.FindObjectsOfType<CanvasBase>().Where(m => m.Root != null && m.Root.activeInHierarchy))
            sb.AppendLine("shown: " + Describe(menu.name, menu.Root.transform));
        foreach (var panel in Object.FindObjectsOfType<EffectPanel>().Where(p => p.Root != null && p.Root.activeInHierarchy))
            sb.AppendLine("shown: " + Describe(panel.name, panel.Root.transform));
        // Menu screens are chosen by their IsOpen flag instead, and are described from their own
        // transform.
        foreach (var screen in Object.FindObjectsOfType<L.MenuScreenBase>().Where(s => s.IsOpen))
            sb.AppendLine("screen: " + Describe(screen.name, screen.transform));
        var ads = Object.FindObjectOfType<AdsMediationManager>();
        if (ads != null && ads.DebugButtons.activeInHierarchy)
            sb.AppendLine("shown: " + Describe(ads.DebugButtons.name, ads.DebugButtons.transform));

        var items = new List<Component>();
        items.AddRange(Object.FindObjectsOfType<EnemyBox>());
        items.AddRange(Object.FindObjectsOfType<BallCollectable>());
        items.AddRange(Object.FindObjectsOfType<Coin>());
        items.AddRange(Object.FindObjectsOfType<SpeedArrow>());
        // The guard keeps Min and Max from running on an empty list, which would throw.
        if (items.Count > 0)
            sb.AppendLine(F("track: {0} bricks, {1} balls, {2} coins, {3} arrows from z {4:0} to {5:0}",
                items.Count(i => i is EnemyBox), items.Count(i => i is BallCollectable), items.Count(i => i is Coin), items.Count(i => i is SpeedArrow),
                items.Min(i => i.transform.position.z), items.Max(i => i.transform.position.z)));

        var places = config.PlaceTableData.PlaceInfos;
        sb.AppendLine("snakes:");
        // Snakes missing from the place table get place 99 and sort last; snakes with equal places
        // list the one farthest along z first.
        foreach (var snake in Object.FindObjectsOfType<Snake>().OrderBy(s => PlaceOf(places, s)).ThenByDescending(s => s.transform.position.z))
        {
            var info = places.FirstOrDefault(p => p.Snake == snake);
            Vector3 pos = snake.transform.position;
            // "*" marks the player; the widths in the format keep the columns lined up.
            sb.AppendLine(F("  {0} {1,-10} balls {2,2}  place {3,-4}  x {4,5:0.0}  z {5,6:0.0}{6}{7}",
                snake.TypeSnake == Snake.SnakeType.Player ? "*" : " ", snake.Name, snake.BallCount, snake.Text.Place.text, pos.x, pos.z,
                Immune(snake) ? "  immune" : "", info != null && info.IsFinished ? "  done" : ""));
        }
        // A snake still in the place table whose object is inactive in the hierarchy is listed as
        // out.
        var out_ = places.Where(p => p.Snake != null && !p.Snake.gameObject.activeInHierarchy).Select(p => p.Snake.Name).ToList();
        if (out_.Count > 0) sb.AppendLine("  out: " + string.Join(", ", out_));

        foreach (var table in Object.FindObjectsOfType<PlaceTable>().Where(t => t.SnakePlaceInfos != null))
        {
            sb.AppendLine("leaderboard:");
            // Rows without place data sort last, using the same 99 as PlaceOf.
            foreach (var row in table.SnakePlaceInfos.Where(r => r != null).OrderBy(r => r.PlaceInfo != null ? r.PlaceInfo.Place : 99))
                sb.AppendLine(F("  {0,2}. {1,-10} {2}{3}", row.Place.text, row.Name.text,
                    row.Prize.Root.activeSelf ? row.Prize.Prize.text : "", row.BackgroundActive.activeSelf ? "  <- you" : ""));
        }
        return sb.ToString();
    }

    /// <summary>"Name: label "text", ... | buttons: A, B (sprite)" for the active texts and buttons under a root.</summary>
    static string Describe(string i_Name, Transform i_Root)
    {
        var parts = new List<string>();
        foreach (var c in i_Root.GetComponentsInChildren<Component>())
        {
            // Texts inside leaderboard rows are skipped here so they are not printed twice.
            if (InRow(c.transform)) continue; // rows are listed as the leaderboard
            // Only Text and TMP_Text give text; runs of whitespace collapse to one space, so
            // "Level\n 5" becomes "Level 5" and each entry stays on one line.
            string text = c is Text t ? t.text : c is TMP_Text tmp ? tmp.text : null;
            if (!string.IsNullOrEmpty(text)) parts.Add(F("{0} \"{1}\"", c.name, Regex.Replace(text, @"\s+", " ").Trim()));
        }
        var buttons = i_Root.GetComponentsInChildren<Button>().Select(b =>
        {
            var image = b.GetComponent<Image>();
            // The sprite name is added only when the button's own object has an Image with a
            // sprite.
            return image != null && image.sprite != null ? F("{0} ({1})", b.name, image.sprite.name) : b.name;
        }).ToList();
        string s = i_Name;
        if (parts.Count > 0) s += ": " + string.Join(", ", parts);
        if (buttons.Count > 0) s += " | buttons: " + string.Join(", ", buttons);
        return s;
    }

    /// <summary>A snake that has not started yet has no immunity data.</summary>
    static bool Immune(Snake i_Snake)
    {
        // A NullReferenceException from the property is read as not immune.
        try { return i_Snake.IsImmunite; }
        catch (System.NullReferenceException) { return false; }
    }

    static bool InRow(Transform t)
    {
        // Walks from t up through each parent to the root, so any ancestor with a SnakePlaceInfo
        // marks it as in a row.
        for (; t != null; t = t.parent) if (t.GetComponent<SnakePlaceInfo>() != null) return true;
        return false;
    }

    static float BarFill(ProgressBarUIBase i_Bar)
    {
        float width = i_Bar.GetComponent<RectTransform>().rect.width;
        // A zero width gives 0 instead of a division by zero; a fill 150 wide in a bar 300 wide
        // gives 0.5.
        return width > 0 ? Mathf.Clamp01(i_Bar.Progress.rect.width / width) : 0f;
    }

    static int PlaceOf(List<PlaceTableData.PlaceInfoData> i_Places, Snake i_Snake)
    {
        var info = i_Places.FirstOrDefault(p => p.Snake == i_Snake);
        return info != null ? info.Place : 99;
    }

    /// <summary>
    /// Invariant culture keeps decimal points as "." whatever the device locale.
    /// </summary>
    static string F(string i_Format, params object[] i_Args) => string.Format(CultureInfo.InvariantCulture, i_Format, i_Args);
}

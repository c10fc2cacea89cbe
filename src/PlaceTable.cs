/*
 * Builds the placement list. On Start and on each place-table update, it clears its children and
 * creates one row per entry, positioned by place. Each row gets the name, the one-based place, the
 * prize if any, and a highlight for the player. It then sizes the content and scroll view to fit,
 * capping the view at its starting height, and scrolls the content so the player's row is in view.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceTable : MonoBehaviour
{
    public RectTransform ScrollView;
    public GameObject ItemInfoPrefab;

    public float IndentBegin;
    public float IndentItemBetween;
    public float IndentEnd;

    private float m_ScrollViewOriginalSize;

    [HideInInspector]
    public List<SnakePlaceInfo> SnakePlaceInfos;

    private void Start()
    {
        // Read once before any resizing, so it stays the maximum height for the scroll view.
        m_ScrollViewOriginalSize = ScrollView.sizeDelta.y;
        updateDraw(GameConfiguration.Instance.PlaceTableData.PlaceInfos);
        PlaceTableData.UpdatedListeners += updatedTable;
    }

    private void OnDestroy()
    {
        PlaceTableData.UpdatedListeners -= updatedTable;
    }

    private void updateDraw(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        transform.RemoveAllChild();
        SnakePlaceInfos = new List<SnakePlaceInfo>();

        // Content height; for example, 10 entries at 50 per row with 20 at the start and 30 at the
        // end gives 550.
        float size = i_PlaceInfos.Count * IndentItemBetween + IndentBegin + IndentEnd;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, size);

        Vector2 playerPosition = new Vector2();
        foreach (var item in i_PlaceInfos)
        {
            GameObject placeInfo = Instantiate(ItemInfoPrefab, transform);
            // Rows are placed by Place rather than by list order, so the visual order follows the
            // places.
            placeInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -item.Place * IndentItemBetween - IndentBegin);
            SnakePlaceInfo script = placeInfo.GetComponent<SnakePlaceInfo>();
            script.Name.text = item.Snake.Name;
            script.Place.text = string.Empty + (item.Place + 1);
            // Only the first Prizes.Count places show a prize; place 0 shows Prizes[0].
            if (item.Place < GameConfiguration.Instance.PlaceData.Prizes.Count)
            {
                script.Prize.Root.SetActive(true);
                script.Prize.Prize.text = string.Format("+{0}", GameConfiguration.Instance.PlaceData.Prizes[item.Place]);
            }
            else
            {
                script.Prize.Root.SetActive(false);
            }
            script.BackgroundActive.SetActive(item.Snake.TypeSnake == Snake.SnakeType.Player);

            if(item.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                playerPosition = placeInfo.GetComponent<RectTransform>().anchoredPosition;
                // Stores the y one row below the player row's anchored position.
                playerPosition.y -= IndentItemBetween;
            }
            script.PlaceInfo = item;

            SnakePlaceInfos.Add(script);
        }

        if (size < m_ScrollViewOriginalSize)
        {
            ScrollView.sizeDelta = new Vector2(ScrollView.sizeDelta.x, size);
        }
        else
        {
            ScrollView.sizeDelta = new Vector2(ScrollView.sizeDelta.x, m_ScrollViewOriginalSize);
        }
        // Turns that position into a scroll offset for the content. For example, with 50 per row,
        // a begin indent of 20 and a 300-high view, a player at place 9 has row y -470 and stored
        // y -520. The offset is then 520 - 20 - 300 = 200.
        playerPosition.y = -playerPosition.y - IndentBegin - ScrollView.sizeDelta.y;
        // A negative offset keeps the list at the top. This includes a table with no player, where
        // the stored position stays zero.
        if (playerPosition.y < 0)
        {
            playerPosition.y = 0;
        }
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, playerPosition.y);
    }

    private void updatedTable(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        updateDraw(i_PlaceInfos);
    }
}

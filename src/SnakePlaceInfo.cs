/*
 * Holds the UI references for one row of the place table. PlaceTable fills the place text, name,
 * prize block and player highlight, and stores the entry the row shows in PlaceInfo.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SnakePlaceInfo : MonoBehaviour
{
    [System.Serializable]
    public class PrizeData
    {
        public GameObject Root;
        public TextMeshProUGUI Prize;
    }

    public TextMeshProUGUI Place;
    public Text Name;
    public PrizeData Prize;
    public GameObject BackgroundActive;
    public Transform CoinCentre;
    [HideInInspector]
    public PlaceTableData.PlaceInfoData PlaceInfo;

    private void Start()
    {
    }
}

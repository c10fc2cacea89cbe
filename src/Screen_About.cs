/*
 * Fills an about screen with one website button and three store buttons, using the About section
 * of GameSettings. SetRefs finds each image and button by child name, and Init then sets the
 * sprites and replaces the click listeners using those references. The store buttons show
 * consecutive entries of the app list, starting from a random one and wrapping around the list.
 */
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Screen_About : MenuScreenBase
{
	public Image WebsiteImage;
	public Button WebsiteButton;
	
	public Image StoreImage;
	public Button StoreButton;
	
	public Image StoreImage2;
	public Button StoreButton2;

	public Image StoreImage3;
	public Button StoreButton3;

	protected override void SetRefs()
	{
		base.SetRefs();
		// The Image and the Button are looked up on the same child, so each named child must carry
		// both components.
		WebsiteImage = transform.FindDeepChild("Website").GetComponent<Image>();
		WebsiteButton = transform.FindDeepChild("Website").GetComponent<Button>();

		StoreImage = transform.FindDeepChild("Store").GetComponent<Image>();
		StoreButton = transform.FindDeepChild("Store").GetComponent<Button>();
		StoreImage2 = transform.FindDeepChild("Store 2").GetComponent<Image>();
		StoreButton2 = transform.FindDeepChild("Store 2").GetComponent<Button>();
		StoreImage3 = transform.FindDeepChild("Store 3").GetComponent<Image>();
		StoreButton3 = transform.FindDeepChild("Store 3").GetComponent<Button>();
	}

	protected override void Init()
	{
		base.Init();
		SetWebsiteButton();
		SetStoreButtons();
	}

	void SetWebsiteButton()
	{
		WebsiteImage.sprite = GameSettings.Instance.About.WebsiteSprite;
		// Existing listeners are removed first, so repeated Init calls leave a single URL handler.
		WebsiteButton.onClick.RemoveAllListeners();
		WebsiteButton.onClick.AddListener(() => Application.OpenURL(GameSettings.Instance.About.WebsiteLink));
	}

	void SetStoreButtons()
	{
		// With an empty list, all three store buttons keep their current sprites and listeners.
		if(GameSettings.Instance.About.PelteNixList.Count>0)
		{
			int id = Random.Range(0, GameSettings.Instance.About.PelteNixList.Count);
			SetStoreButton(StoreImage, StoreButton, id);
			// Indices wrap around the list. With 5 entries and id 4, the buttons show entries 4, 0
			// and 1. With 2 entries and id 1, they show 1, 0 and 1, so an entry repeats whenever
			// fewer than three entries exist.
			SetStoreButton(StoreImage2, StoreButton2, (id + 1) % GameSettings.Instance.About.PelteNixList.Count);
			SetStoreButton(StoreImage3, StoreButton3, (id + 2) % GameSettings.Instance.About.PelteNixList.Count);
		}
	}

	void SetStoreButton(Image i_StoreImage, Button i_StoreButton, int i_ID)
	{
		// For the three calls above, the index is already below the count, so this check passes
		// whenever the list is non-empty.
		if(i_ID < GameSettings.Instance.About.PelteNixList.Count)
		{
			i_StoreImage.sprite = GameSettings.Instance.About.PelteNixList[i_ID].Sprite;
			i_StoreButton.onClick.RemoveAllListeners();
			// The lambda captures the index, not the entry, so the store ids are read from the
			// list again at click time.
			i_StoreButton.onClick.AddListener(() => Utils.OpenUrlStore(GameSettings.Instance.About.PelteNixList[i_ID].AndroidStoreId,
																	  GameSettings.Instance.About.PelteNixList[i_ID].iOSStoreId));
		}
	}
}

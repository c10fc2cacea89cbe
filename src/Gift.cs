/*
 * Adds visuals to GiftBase's state changes. After the base handles waiting or ready, the base's
 * progress fraction and remaining-time text are copied into the image fill and label. The glow is
 * turned off on awake and on reset, and turned on only when the gift becomes ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gift : GiftBase
{
	[NotNull]
	public Text Text;
	[NotNull]
	public Image Progress;

	[NotNull]
	public Image Glow;

	public override void OnCoreLoop_Awake()
	{
		base.OnCoreLoop_Awake();
		Glow.enabled = false;
	}

	protected override void WaitingForGift()
	{
		base.WaitingForGift();
		UpdateReferences();
	}

	protected override void GiftReady()
	{
		base.GiftReady();
		UpdateReferences();

		Glow.enabled = true;
	}

	void UpdateReferences()
	{
		Progress.fillAmount = m_ProgressPercentage;
		Text.text = m_TimeRemainingText;
	}

	public override void ResetGiftTime()
	{
		base.ResetGiftTime();

		Glow.enabled = false;
	}
}

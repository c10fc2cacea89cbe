/*
 * Shows LevelManager's current score and high score each time the screen opens, writing them into
 * text objects that SetRefs finds by child name.
 */
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Screen_Continue1 : MenuScreenBase
{
	public Text ScoreText;
	public Text HighScoreText;

	protected override void SetRefs()
	{
		base.SetRefs();
		ScoreText = transform.FindDeepChild("Score Text").GetComponent<Text>();
		HighScoreText = transform.FindDeepChild("HighScore Text").GetComponent<Text>();
	}

	public override void Open()
	{
		base.Open();
		// Values are read only at open time, so a score change while the screen is open does not
		// appear until the next Open.
		ScoreText.text = LevelManager.Score.ToString();
		HighScoreText.text = LevelManager.HighScore.ToString();
	}

	public void ContinueWithVideo()
	{
		
	}

	public void ContinueWithDiamonds()
	{
		
	}
}

/*
 * On level finish, shows the panel animation with a win message, plays a firework sound and
 * restarts the particle systems.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YouWonPanel : EffectPanel
{
    public Text Text;
    public List<ParticleSystem> ParticleSystems;

    protected override void start()
    {
        base.start();
        GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
    }

    protected override void onDestroy()
    {
        base.onDestroy();
        GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
    }

    private void levelFinishCallback()
    {
        // The displayed level is one below LevelData.Level's value at the moment the event fires.
        Text.text = string.Format("You Won!\n Level {0}", GameConfiguration.Instance.LevelData.Level - 1);

        MKAudioManager.Instance.PlaySound("Firework");
        startAnimation();

        foreach (var item in ParticleSystems)
        {
            // Calling Stop before Play restarts systems still running from an earlier trigger.
            item.Stop();
            item.Play();
        }
    }
}

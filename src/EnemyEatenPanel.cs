/*
 * When the player snake eats another snake, shows the panel animation with the eaten snake's name,
 * plays two sounds and restarts the particle systems. Eats between other snakes are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyEatenPanel : EffectPanel
{
    public Text Text;
    public List<ParticleSystem> ParticleSystems;

    protected override void start()
    {
        base.start();

        Snake.SnakeEatSnakeListeners += snakeEatSnakeCallback;
    }

    protected override void onDestroy()
    {
        base.onDestroy();

        Snake.SnakeEatSnakeListeners -= snakeEatSnakeCallback;
    }

    private void snakeEatSnakeCallback(Snake i_SnakeA, Snake i_SnakeB)
    {
        // Only the first snake being the player triggers the panel; the message names the second
        // snake.
        if(i_SnakeA.TypeSnake == Snake.SnakeType.Player)
        {
            Text.text = string.Format("{0} was Eaten", i_SnakeB.Name);

            MKAudioManager.Instance.PlaySound("PlayerEatSnake");
            MKAudioManager.Instance.PlaySound("Firework");
            startAnimation();

            foreach (var item in ParticleSystems)
            {
                // Calling Stop before Play restarts systems that are still emitting from an
                // earlier trigger.
                item.Stop();
                item.Play();
            }
        }
    }
}

/*
 * Serializable snake tuning data, grouped into movement, immunity, eating, player speed and ball
 * size. The nested classes hold the rules that read it: picking a movement strategy, deciding
 * whether one snake ball may eat another, a speed multiplier that grows with each extra ball, and
 * per-ball scale and cumulative spacing that shrink geometrically down to a floor. CreateMovement
 * and GetBallLength read GameConfiguration.Instance.Snake instead of the instance they are called
 * on.
 */
using System;
using UnityEngine;

[Serializable]
public class SnakeData
{
    public GameObject TrailPrefab;

    public float BallDeltaZPos;
    public float BallMoveEatTime;
    public MovementData Movement;
    public ImmunityData Immunity;
    public EatData Eat;
    public PlayerSnakeVelocityData PlayerSnakeVelocity;
    public BallSizeData BallSize;

    [Serializable]
    public class MovementData
    {
        [Serializable]
        public class DampingData
        {
            public float Damping;
            public float MaxXDelta;
        }
        public MovementBase.MovementType Type;
        public DampingData Damping;

        /// <summary>
        /// Switches on the type read from GameConfiguration.Instance.Snake.Movement. Any value
        /// other than Damping produces a MovementLine.
        /// </summary>
        public MovementBase CreateMovement(Snake i_Snake)
        {
            MovementBase.MovementType movementType = GameConfiguration.Instance.Snake.Movement.Type;
            switch (movementType)
            {
                case MovementBase.MovementType.Damping:
                    return new MovementDamping(i_Snake);
                case MovementBase.MovementType.Line:
                    return new MovementLine(i_Snake);    
                default:
                    return new MovementLine(i_Snake);
            }
        }
    }

    [Serializable]
    public class ImmunityData
    {
        public float Time;
        public float TimeBlink;
    }

    [Serializable]
    public class EatData
    {
        public bool IsWork;

        public bool PlayerEatEnemy;
        public bool EnemyEatEnemy;
        public bool EnemyEatPlayer;

        /// <summary>
        /// Always false when IsWork is off. isPlayerPriority starts as true and changes only when
        /// ball B is the first ball of its snake.
        /// </summary>
        public bool IsCanEat(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB)
        {
            if (IsWork)
            {
                bool isPlayerPriority = true;
                if (i_SnakeBallB.IsFirstBall)
                {
                    // B is a player: with one ball, isPlayerPriority holds only if A's snake has a
                    // smaller z than B's; with more balls it is false.
                    if (i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Player)
                    {
                        if (i_SnakeBallB.Snake.BallCount == 1)
                        {
                            isPlayerPriority = i_SnakeBallA.Snake.transform.position.z < i_SnakeBallB.Snake.transform.position.z;
                        }
                        else
                        {
                            isPlayerPriority = false;
                        }
                    }
                    else if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Player)
                    {
                        // A is a player with one ball: the same z comparison applies. With more
                        // balls, isPlayerPriority stays true.
                        if (i_SnakeBallA.Snake.BallCount == 1)
                        {
                            isPlayerPriority = i_SnakeBallA.Snake.transform.position.z < i_SnakeBallB.Snake.transform.position.z;
                        }      
                    }
                    else if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Enemy && i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Enemy)
                    {
                        // For two enemy snakes, the one with the higher instance id wins, which
                        // gives a fixed tie-break between the pair.
                        isPlayerPriority = i_SnakeBallA.Snake.gameObject.GetInstanceID() > i_SnakeBallB.Snake.gameObject.GetInstanceID();
                    }
                }

                // A player's ball can eat B when PlayerEatEnemy is on. isPlayerPriority is needed
                // only if EnemyEatPlayer is also on.
                if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Player 
                    && PlayerEatEnemy 
                    && (!EnemyEatPlayer || isPlayerPriority))
                {
                    return true;
                }

                if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Enemy 
                    && i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Enemy 
                    && EnemyEatEnemy && isPlayerPriority)
                {
                    return true;
                }

                // The reverse case: isPlayerPriority is needed only when both directions are
                // enabled. If just one direction is on, it wins outright.
                if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Enemy 
                    && i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Player 
                    && EnemyEatPlayer 
                    && (!PlayerEatEnemy || isPlayerPriority))
                {
                    return true;
                }
            }

            return false;
        }
    }

    [Serializable]
    public class PlayerSnakeVelocityData
    {
        public int StartBalls;
        public float multipleVelocityBall;
        public float MaxVelocity;

        /// <summary>
        /// Multiplies by multipleVelocityBall once for each ball above StartBalls, capped at
        /// MaxVelocity. For example, StartBalls 3, multiplier 1.1 and 5 balls give 1.21. Counts up
        /// to StartBalls give 1.
        /// </summary>
        public float GetVelocity(int i_BallCount)
        {
            if (i_BallCount > StartBalls)
            {
                float velocityMultiple = 1;
                for (int i = StartBalls; i < i_BallCount; ++i)
                {
                    velocityMultiple *= multipleVelocityBall;
                }
                return Mathf.Min(velocityMultiple, MaxVelocity);
            }

            return 1;
        }
    }

    [Serializable]
    public class BallSizeData
    {
        public int StartBalls;
        public float BallScale;
        public float MinScale;
        public int MaxBallsLength = 6;

        /// <summary>
        /// Scale is 1 for indices up to StartBalls, then shrinks by BallScale for each index
        /// beyond, never going below MinScale. For example, StartBalls 2 and BallScale 0.9 give
        /// 0.81 at index 4.
        /// </summary>
        public float GetScale(int i_BallIndex)
        {
            float result = 1;
            for (int i = StartBalls; i < i_BallIndex; i++)
            {
                    result *= BallScale;
            }
            
            return Mathf.Max(result, MinScale);
        }

        /// <summary>
        /// Sums the spacing before each of the first i_BallIndex balls. It uses BallDeltaZPos below
        /// StartBalls and shrinks by BallScale after that. For example, delta 1, StartBalls 1,
        /// scale 0.5, MinScale 0 and index 3 give 1 + 0.5 + 0.25 = 1.75.
        /// </summary>
        public float GetBallLength(int i_BallIndex)
        {
            float ballPos = GameConfiguration.Instance.Snake.BallDeltaZPos;
            float length = 0;
            for (int i = 0; i < i_BallIndex; i++)
            {
                if (i >= StartBalls)
                {
                    ballPos *= BallScale;
                    // Clamped like GetScale, so the spacing stops shrinking at MinScale.
                    ballPos = Mathf.Max(ballPos, MinScale * GameConfiguration.Instance.Snake.BallDeltaZPos);
                }
                length += ballPos;
            }

            return length;
        }
    }
}

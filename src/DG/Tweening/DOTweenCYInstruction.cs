/*
 * Custom yield instructions let a coroutine wait on a tween's state: Unity polls keepWaiting every
 * frame and resumes the coroutine once it returns false. Each one holds the tween it was built
 * with and stops waiting as soon as the tween is no longer active, so a killed tween never leaves
 * the coroutine waiting.
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active && !t.IsComplete(); }
            }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get
                {
                    if (!t.active)
                    {
                        return false;
                    }
                    // Waits until the tween has played at least once and its position is back at
                    // zero; position 0.5 with no completed loops gives 0.5 and keeps waiting,
                    // while position 0 gives 0 and releases.
                    return !t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0f;
                }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForKill(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active; }
            }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                // With elapsedLoops 2 this keeps waiting while the completed loop count is 0 or 1.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                get
                {
                    if (!t.active)
                    {
                        return false;
                    }
                    // Position is scaled by completed loops plus one: position 0.4 after one
                    // completed loop gives 0.8, so a target of 1 keeps waiting.
                    return t.position * (t.CompletedLoops() + 1) < position;
                }
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForStart(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active && !t.playedOnce; }
            }
        }
    }
}

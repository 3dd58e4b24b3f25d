/*
 * Small helpers for counting enum names, stopping DOTween tweens only while they still run, and
 * finding animation clips and event timings on an Animator. Failed lookups return 0 or null rather
 * than throwing, and the event timing helper also logs a warning through the global Log.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Counts declared names, not distinct values, so two names that share one value count as
        /// two.
        /// </summary>
        public static int GetEnumSize<EnumType>()
        {
            return Enum.GetNames(typeof(EnumType)).Length;
        }
        public static int GetEnumSize(this Enum enumValue)
        {
            return Enum.GetNames(enumValue.GetType()).Length;
        }
        public static void KillIfPlaying(this Tween tween, bool complete = false)
        {
            // Null, already killed and completed tweens are left alone. complete is passed on to
            // Kill, so true first jumps the tween to its end state.
            if (tween != null && tween.IsActive() && !tween.IsComplete())
            {
                tween.Kill(complete);
            }
        }

        /// <summary>
        /// Searches the controller's clips by exact, case-sensitive name. The result is 0 both for
        /// a missing clip and for a zero-length one.
        /// </summary>
        public static float GetClipLength(this Animator animator, string clipName)
        {
            int clipsQuantity = animator.runtimeAnimatorController.animationClips.Length;
            for (int i = 0; i < clipsQuantity; ++i)
            {
                AnimationClip clip = animator.runtimeAnimatorController.animationClips[i];
                if (clip.name == clipName)
                {
                    return clip.length;
                }
            }

            return 0;
        }

        public static float GetTimeBetweenAnimationEvents(this AnimationClip animationClip, string eventAFuncName, string eventBFuncName)
        {
            
            // A clip with fewer than two events returns 0 with a warning, without searching.
            if (animationClip.events.Length >= 2)
            {
                AnimationEvent eventA = null;
                AnimationEvent eventB = null;
                int eventsQuantity = animationClip.events.Length;

                for (int i = 0; i < eventsQuantity; ++i)
                {
                    AnimationEvent animationEvent = animationClip.events[i];

                    if (animationEvent.functionName == eventAFuncName)
                    {
                        eventA = animationEvent;
                        break;
                    }
                }

                for (int i = 0; i < eventsQuantity; ++i)
                {
                    AnimationEvent animationEvent = animationClip.events[i];

                    if (animationEvent.functionName == eventBFuncName)
                    {
                        eventB = animationEvent;
                        break;
                    }
                }

                if (eventA != null && eventB != null)
                {
                    // Each event is the first one with that function name. The absolute difference
                    // makes argument order irrelevant: events at 0.2 and 0.75 give 0.55 either
                    // way.
                    return Mathf.Abs(eventA.time - eventB.time);
                }
                else
                {
                    if (eventA == null)
                    {
                        Log.Warning("There is no event with " + eventAFuncName + " functionName.");
                    }

                    if (eventB == null)
                    {
                        Log.Warning("There is no event with " + eventBFuncName + " functionName.");
                    }

                    return 0;
                }
            }
            else
            {
                Log.Warning("There are not enough events in " + animationClip.name + " for determining the time interval.");
                return 0;
            }
        }

        public static AnimationClip GetClip(this Animator animator, string clipName)
        {
            int clipsQuantity = animator.runtimeAnimatorController.animationClips.Length;
            for(int i = 0; i < clipsQuantity; ++i)
            {
                AnimationClip clip = animator.runtimeAnimatorController.animationClips[i];
                if (clip.name == clipName)
                {
                    return clip;
                }
            }

            return null;
        }

    }
}

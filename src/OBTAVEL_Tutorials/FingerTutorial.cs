using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Shows gestures with the finger, one action after the other, each as many passes as its
    /// loops. SetLoops repeats the whole list (-1: until Stop). One tutorial moves the finger at a
    /// time: Play takes it from any other.
    /// </summary>
    public class FingerTutorial
    {
        private readonly FingerAction[] actions;
        private int loops = 1;
        private int loop;
        private int index;
        private int pass;
        private Transform finger;
        private Tween current;

        public FingerTutorial(params FingerAction[] actions)
        {
            this.actions = actions;
        }

        public FingerTutorial SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public void Play()
        {
            DOTween.Kill(FingerManager.TweenId);
            finger = FingerManager.Finger;
            loop = 0;
            index = 0;
            pass = 0;
            PlayPass();
        }

        public void Stop()
        {
            current?.Kill();
            if (finger)
            {
                finger.gameObject.SetActive(false);
            }
        }

        private void PlayPass()
        {
            finger.gameObject.SetActive(true);
            current = actions[index].Play(finger, pass).SetId(FingerManager.TweenId).OnComplete(PassDone);
        }

        /// <summary>
        /// Goes on with the action, the next one or the next loop of the list. A finger destroyed
        /// by a scene load ends the tutorial.
        /// </summary>
        private void PassDone()
        {
            if (!finger)
            {
                return;
            }

            pass++;
            if (actions[index].IsDone(pass))
            {
                pass = 0;
                index++;
                if (index == actions.Length)
                {
                    index = 0;
                    loop++;
                    if (loops >= 0 && loop >= loops)
                    {
                        finger.gameObject.SetActive(!actions[actions.Length - 1].HideOnEnd);
                        return;
                    }
                }
            }

            PlayPass();
        }
    }
}

/*
 * Time-based animation driver that reports progress through callbacks. StartAnimation resets all
 * counters, stores the total time and flags, splits the time evenly between an in and an out phase
 * when ping-pong is set, records the start time and launches a coroutine. That coroutine runs the
 * in phase, then the out phase if ping-ponging, then starts over when looping. Each phase adds
 * frame time to its own counter until it reaches its phase length, updating the shared progress
 * fields every frame. One method set takes separate start, completion and update actions; a
 * parallel set takes a single state callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TorviMex.UI.Test
{
    public class BaseAnimation : MonoBehaviour
    {
        private bool loopAnimation;
        private bool pingPongAnimation;

        /// <summary>
        /// Elapsed share of the total time rounded to two decimals; with ping-pong it spans both
        /// phases.
        /// </summary>
        public float progressOfAnimation;
        /// <summary>
        /// Same progress as a whole percent, cast to int then stored as float.
        /// </summary>
        public float progressOfAnimationInPercentage;

        /// <summary>
        /// Time.time at the last progress update; progress is measured from animationStarted to
        /// this.
        /// </summary>
        public float internalCounter;

        private float animateInCounter;
        private float animateOutCounter;

        private float animateInTime;
        private float animateOutTime;

        private float animationStarted;

        /// <summary>
        /// Overwritten by Clear and then by the caller's total time on every start.
        /// </summary>
        private float totalAnimationTime = 0.1f;

        private void CalculateProgress()
        {
            // E.g. started at 10.0, now 10.37, total 1.5: 100 times 0.37 over 1.5 is 24.67,
            // rounded to 25, giving 0.25 and 25.
            progressOfAnimation = Mathf.Round((100 * (internalCounter - animationStarted)) / totalAnimationTime) / 100;
            progressOfAnimationInPercentage = (int)Mathf.Round((100 * (internalCounter - animationStarted)) / totalAnimationTime);
        }

        private void Clear()
        {
            // Zeroing the phase counters lets a new start run its phases again; the caller then
            // sets the total time back.
            totalAnimationTime = 0f;
            progressOfAnimation = 0f;
            progressOfAnimationInPercentage = 0f;

            animateInCounter = 0f;
            animateOutCounter = 0f;

            animateInTime = 0f;
            animateOutTime = 0f;
        }

        #region Animate with actions

        /// <summary>
        /// Each yield waits for a phase coroutine to finish; when looping, StartAnimation resets
        /// state and launches a new coroutine while this one ends.
        /// </summary>
        private IEnumerator Animate(Action onStart = null, Action onCompleted = null, Action onUpdate = null)
        {
            yield return StartCoroutine(AnimateIn(onStart, onCompleted, onUpdate));

            if (pingPongAnimation)
            {
                yield return StartCoroutine(AnimateOut(onStart, onCompleted, onUpdate));
            }

            if (loopAnimation) StartAnimation(totalAnimationTime, true, pingPongAnimation, onStart, onCompleted, onUpdate);
        }

        /// <summary>
        /// onStart and onCompleted wrap each phase, so with ping-pong each fires twice per cycle,
        /// once for in and once for out.
        /// </summary>
        private IEnumerator AnimateIn(Action onStart = null, Action onCompleted = null, Action onUpdate = null)
        {
            if (onStart != null) onStart();
            // The check comes before the increment, so the last frame can push the counter past
            // the phase length; a zero-length phase runs no frames.
            while (animateInCounter < animateInTime)
            {
                animateInCounter += Time.deltaTime;
                internalCounter = Time.time;
                CalculateProgress();
                if (onUpdate != null) onUpdate();
                yield return null;
            }
            if (onCompleted != null) onCompleted();
        }

        private IEnumerator AnimateOut(Action onStart = null, Action onCompleted = null, Action onUpdate = null)
        {
            if (onStart != null) onStart();
            while (animateOutCounter < animateOutTime)
            {
                animateOutCounter += Time.deltaTime;
                internalCounter = Time.time;
                CalculateProgress();
                if (onUpdate != null) onUpdate();
                yield return null;
            }
            if (onCompleted != null) onCompleted();
        }

        /// <summary>
        /// Shorthand overloads pass false for the loop and ping-pong flags they leave out.
        /// </summary>
        public void StartAnimation(
          float totalTime
        , Action onStart = null
        , Action onCompleted = null
        , Action onUpdate = null)
        {
            StartAnimation(totalTime, false, false, onStart, onCompleted, onUpdate);
        }

        public void StartAnimation(
          float totalTime
        , bool loop
        , Action onStart = null
        , Action onCompleted = null
        , Action onUpdate = null)
        {
            StartAnimation(totalTime, loop, false, onStart, onCompleted, onUpdate);
        }

        public void StartAnimation(
          float totalTime
        , bool loop
        , bool pingPong
        , Action onStart = null
        , Action onCompleted = null
        , Action onUpdate = null)
        {
            Clear();

            totalAnimationTime = totalTime;
            loopAnimation = loop;
            pingPongAnimation = pingPong;

            // E.g. total 2s with ping-pong gives 1s in and 1s out; without it the in phase gets
            // all 2s and the out length stays zero from Clear.
            if (pingPongAnimation)
            {
                animateInTime = totalAnimationTime / 2f;
                animateOutTime = totalAnimationTime / 2f;
            }
            else 
            {
                animateInTime = totalAnimationTime;
            }
            
            internalCounter = Time.time;
            // Anchoring the start here makes progress restart from zero on each loop.
            animationStarted = internalCounter;
            StartCoroutine(Animate(onStart, onCompleted, onUpdate));
        }
        #endregion

        #region Animate with action observer

        /// <summary>
        /// Same sequence as the action version, but one callback receives an AnimationState for
        /// each start, frame and completion.
        /// </summary>
        private IEnumerator Animate(ActionWithState onStateChanged = null)
        {
            yield return StartCoroutine(AnimateIn(onStateChanged));

            if (pingPongAnimation)
            {
                yield return StartCoroutine(AnimateOut(onStateChanged));
            }

            if (loopAnimation) StartAnimation(totalAnimationTime, true, pingPongAnimation, onStateChanged);
        }

        private IEnumerator AnimateIn(ActionWithState onStateChanged = null)
        {
            onStateChanged(AnimationState.Started_Animate_In);
            while (animateInCounter < animateInTime)
            {
                animateInCounter += Time.deltaTime;
                internalCounter = Time.time;
                CalculateProgress();
                // States arrive as Started, one Update per frame, then Completed, for the in phase
                // and then the out phase.
                onStateChanged(AnimationState.Update_Animate_In);
                yield return null;
            }
            onStateChanged(AnimationState.Completed_Animate_In);
        }

        private IEnumerator AnimateOut(ActionWithState onStateChanged = null)
        {
            onStateChanged(AnimationState.Started_Animate_Out);
            while (animateOutCounter < animateOutTime)
            {
                animateOutCounter += Time.deltaTime;
                internalCounter = Time.time;
                CalculateProgress();
                onStateChanged(AnimationState.Update_Animate_Out);
                yield return null;
            }
            onStateChanged(AnimationState.Completed_Animate_Out);
        }

        public void StartAnimation(
          float totalTime
        , ActionWithState onStateChanged)
        {
            StartAnimation(totalTime, false, false, onStateChanged);
        }

        public void StartAnimation(
          float totalTime
        , bool loop
        , ActionWithState onStateChanged)
        {
            StartAnimation(totalTime, loop, false, onStateChanged);
        }

        /// <summary>
        /// Mirrors the action-based StartAnimation step for step, ending in the state-callback
        /// coroutine.
        /// </summary>
        public void StartAnimation(
          float totalTime
        , bool loop
        , bool pingPong
        , ActionWithState onStateChanged)
        {
            Clear();

            totalAnimationTime = totalTime;
            loopAnimation = loop;
            pingPongAnimation = pingPong;

            if (pingPongAnimation)
            {
                animateInTime = totalAnimationTime / 2f;
                animateOutTime = totalAnimationTime / 2f;
            }
            else
            {
                animateInTime = totalAnimationTime;
            }

            internalCounter = Time.time;
            animationStarted = internalCounter;
            StartCoroutine(Animate(onStateChanged));
        }

        # endregion
    }
}

/*
 * Plays the intro sequence before a level. ResetElement hides the background, collapses
 * scaleTransforms, restores the clouds, shows the phone and starts its repeating shake. Play swaps
 * the phone for the boss, fades the background in, tints the boss red, spins StartScene3D and
 * scales the elements in. When the boss wobble completes, BossAnimationFinished runs the outro,
 * and the end of its last tween calls PlayLevel on the level set by InitElement. Every tween is
 * recorded in tweens so StopElement can kill all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Levels;
using Levels.Elements;
using DG.Tweening;

namespace UI.City
{
    public class StartScene : MonoBehaviour, IElement
    {
        public Image Phone, 
            Boss,
            Background;
        /// <summary>
        /// Every tween started here is recorded so StopElement can kill the whole sequence,
        /// including the self-restarting phone shake.
        /// </summary>
        private List<Tween> tweens = new List<Tween>();

        public Transform[] scaleTransforms;

        public Transform StartScene3D;

        public Image[] Clouds;

        public float
            InDuration,
            BossDuration,
            OutDuration;
        private float timeCounter;

        private LevelBase level;

        public void Play()
        {
            Will_ToAndroid.PlayGame();

            Phone.enabled = false;
            Boss.enabled = true;

            Boss.transform.localScale = Vector3.one;
            Boss.color = Color.white;

            // Thirty yoyo loops of BossDuration/30 each, so the wobble lasts BossDuration in
            // total; 3 s gives 0.1 s per swing.
            var rotTween = Boss.transform.DORotate(new Vector3(0f, 0f, 2f), BossDuration / 30f);
            rotTween.SetLoops(30, LoopType.Yoyo);
            // The outro starts only when the wobble finishes, so BossDuration sets how long the
            // boss stays on screen.
            rotTween.onComplete = BossAnimationFinished;

            tweens.Add(rotTween);

            tweens.Add(Background.DOFade(1f, InDuration));
            var tween = Boss.DOColor(Color.red, InDuration);
            tweens.Add(tween);

            tween = StartScene3D.DOLocalRotate(new Vector3(0f, 0f, 90f), 0.35f);
            tween.SetEase(Ease.OutBounce);
            tweens.Add(tween);

            for (int i = 0; i < scaleTransforms.Length; i++)
            {
                scaleTransforms[i].localScale = Vector3.zero;
                tween = scaleTransforms[i].DOScale(Vector3.one, InDuration);
                tween.SetEase(Ease.OutBack);
                tweens.Add(tween);
            }
        }

        void BossAnimationFinished()
        {
            Tweener tween = null;

            // The clouds shrink one after another. With OutDuration 1.2 and 4 clouds, each takes
            // 0.3 s with delays 0, 0.3, 0.6 and 0.9, so the last finishes at 1.2 s.
            var cloudTime = OutDuration / Clouds.Length;
            tweens.Add(Background.DOFade(0f, OutDuration));
            for (int i = 0; i < Clouds.Length; i++)
            {
                tween = Clouds[i].transform.DOScale(Vector3.zero, cloudTime);
                tween.SetDelay(i * cloudTime);
                tweens.Add(tween);
            }

            for (int i = 0; i < scaleTransforms.Length; i++)
            {
                tween = scaleTransforms[i].DOScale(Vector3.zero, OutDuration);
                tween.SetEase(Ease.InBack);
                tweens.Add(tween);
            }

            // tween is the last one created: the last scale tween, or the last cloud tween when
            // there are no scaleTransforms. With neither, no callback is attached and PlayLevel is
            // not called.
            if (tween != null)
            {
                tween.onComplete = PlayLevel;
            }
        }

        void PlayLevel()
        {
            level.PlayLevel();
        }

        public void LevelPaused()
        {
            
        }

        public void LevelResumed()
        {
            
        }

        public void StartElement(float time)
        {
            
        }

        public void StopElement()
        {
            // Kills the intro, outro and phone tweens alike, so no pending callback fires
            // afterwards.
            for (int i = 0; i < tweens.Count; i++)
                tweens[i].Kill();

            tweens.Clear();
        }

        public void ResetElement()
        {
            var color = Background.color;
            color.a = 0f;
            Background.color = color;

            for (int i = 0; i < scaleTransforms.Length; i++)
                scaleTransforms[i].localScale = Vector3.zero;

            for (int i = 0; i < Clouds.Length; i++)
                Clouds[i].transform.localScale = Vector3.one;

            Phone.enabled = true;
            Boss.enabled = false;

            StartScene3D.localRotation = Quaternion.identity;
            // The phone shake starts again on every reset and runs until Play or StopElement.
            PlayPhoneTween();
        }

        public void InitElement(LevelBase level)
        {
            this.level = level;
        }

        public void UpdateTime(float time)
        {
            
        }

        public void LevelExited()
        {
            
        }

        void PlayPhoneTween()
        {
            var tween = Phone.transform.DORotate(new Vector3(0f, 0f, 10f), 0.05f);
            tween.SetDelay(2f);
            // After a 2 s delay, it swings 10° back and forth ten times in 0.5 s, then re-arms
            // itself, so the phone shakes about every 2.5 s until the tween is killed.
            tween.SetLoops(10, LoopType.Yoyo);
            tween.onComplete = PlayPhoneTween;
            tweens.Add(tween);
        }
    }
}

/*
 * Lets the player wipe away table dirt with a dragged towel. A click spawns or reuses the towel
 * object and resets progress. Each wipe step accumulates movement, lowers the dirt in steps, saves
 * it to the career's dirt value and plays a scrub sound when the horizontal direction reverses.
 * The FillAmount setter keeps the animators and milestone sounds in step with the dirt level, and
 * UpdateDirt loads that level through the static instance set in Awake.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Runtime.CompilerServices;

namespace GalleNo.FoodTruck {
	public class CleaningCloth : TimeManagers.EventSystem {
		/// <summary>
		/// Set by the latest Awake; the static UpdateDirt reads it, so a cloth must have woken
		/// before UpdateDirt is called.
		/// </summary>
		private static CleaningCloth instance;
		public SpriteRenderer towelRenderer;
		public GameObject towelPrefab;
		public Animator[] anim;
		protected UnityEvent onPrepareEvent = new UnityEvent();
		protected float fillAmount;
		protected float clearValue;
		protected GameObject touchObject;
        private AudioSource cleanSound;
        private Vector3 lastDirection;
        private float lastSpeed;
        private float lastWipeDistance;
        private float lastSoundTime;

        public override void Awake() {
			base.Awake();
			instance = this;
			UpdateDirt();
            cleanSound = gameObject.GetComponent<AudioSource>();
            if(cleanSound == null) {
                cleanSound = gameObject.AddComponent<AudioSource>();
            }
            SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.table_clean_4), cleanSound);
        }

		public override void OnClick() {
			if(BMGameplayManager.pause || BMGameplayManager.endLevel) {
				return;
			}
			if(touchObject == null) {
				touchObject = Instantiate(towelPrefab);
			}
			touchObject.SetActive(false);
			touchObject.transform.position = transform.position;
			clearValue = 0f;
            cleanSound.pitch = 1f;
            SoundsManager.PlaySound(SoundsName.grab_generic);
        }

		public override void OnWipe(Vector3 direction) {
			if(BMGameplayManager.pause || BMGameplayManager.endLevel) {
				OnMouseUp();
				return;
			}
			// Progress follows the larger axis of movement: a direction of (4, 1) over 0.02 s adds
			// 0.04, so about four such frames reach 0.15.
			clearValue += Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y)) * Time.deltaTime * 0.5f;
			if(clearValue >= 0.15f) {
				// The whole accumulated amount comes off the dirt but only 0.15 leaves the
				// accumulator; with 0.16 collected, dirt drops by 0.16 and 0.01 carries over.
				FillAmount -= clearValue;
				BMUserCareer.Dirt = fillAmount;
				clearValue -= 0.15f;
			}
            float speed = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));
            if (speed != 0f)
            {
                lastSpeed = UnityEngine.Mathf.Lerp(lastSpeed, speed, Time.deltaTime * 5f);
            }
            // A scrub sound needs a sign flip in x and 0.1 s past the last sound plus its random
            // delay; volume follows smoothed speed, so lastSpeed 0.2 gives 0.7.
            if (lastDirection.x != 0f && direction.x != 0f && Mathf.Sign(lastDirection.x) != Mathf.Sign(direction.x)
                && lastSoundTime + 0.1f < Time.realtimeSinceStartup)
            {
                cleanSound.Stop();
                cleanSound.volume = Mathf.Clamp01(0.4f + lastSpeed * 1.5f);
                cleanSound.Play();
                lastSoundTime = Time.realtimeSinceStartup + UnityEngine.Random.Range(0f, 0.1f);
                lastWipeDistance = 0f;
            }
            else
            {
                lastWipeDistance += direction.x;
            }
            // Zero components keep the previous value so a still frame does not lose the direction
            // used for reversal checks.
            lastDirection.x = direction.x != 0f ? direction.x : lastDirection.x;
            lastDirection.y = direction.y != 0f ? direction.y : lastDirection.y;
            if (touchObject != null)
            {
                touchObject.SetActive(true);
                touchObject.transform.GetChild(0).position = GetTouchPosition();
            }
            towelRenderer.enabled = false;
			// Fires on every wipe step while the table stays clean, not just once.
			if(fillAmount <= 0f) {
				onPrepareEvent.Invoke();
			}
		}

		public override void OnDrop() {
			if(touchObject != null) {
				// Both towel children return to the parent's origin so the next shown towel starts
				// where the click placed it.
				touchObject.transform.GetChild(0).localPosition = Vector3.zero;
				touchObject.transform.GetChild(1).localPosition = Vector3.zero;
				touchObject.SetActive(false);
            }
            towelRenderer.enabled = true;
        }

		protected float FillAmount {
			get {
				return fillAmount;
			}
			set {
				float prev = fillAmount;
				fillAmount = Mathf.Clamp01(value);
				if(anim != null && anim.Length > 0) {
					foreach(Animator a in anim) {
						if(a == null || !a.gameObject.activeInHierarchy) {
							continue;
						}
						if(fillAmount > 0f) {
							// The Fill clip is frozen and scrubbed to the dirt level as normalized
							// time; Update(0) below applies that pose at once.
							a.speed = 0f;
							a.Play("Fill", 0, fillAmount);
							// Checks the unclamped new value, so crossing several quarter marks in
							// one step plays a single partial sound.
							if(prev > 0.75f && value <= 0.75f || prev > 0.5f && value <= 0.5f || prev > 0.25f && value <= 0.25f) {
								SoundsManager.PlaySound(SoundsName.table_clean_partial);
							}
						}
						else {
							if(prev > 0f && value <= 0f) {
								SoundsManager.PlaySound(SoundsName.table_clean_finished);
							}
							a.speed = 1f;
							// Clean is restarted only from other states, so repeated clean
							// settings do not replay it.
							if(!a.GetCurrentAnimatorStateInfo(0).IsName("Clean") && !a.GetCurrentAnimatorStateInfo(0).IsName("Normal")) {
								a.Play("Clean", 0, 0f);
							}
						}
						a.Update(0f);
					}
				}
			}
		}

		public static void UpdateDirt() {
			instance.FillAmount = BMUserCareer.Dirt;
			// The dirt tutorial starts only when it is allowed, dirt remains and no tutorial is
			// running.
			if(Tutorial.availableDirt && instance.fillAmount > 0f && !Tutorial.IsActive()) {
				Tutorial.StartTutorial(Tutorial.Type.Dirt);
			}
		}

		public UnityEvent GetOnPrepareEvent() {
			return onPrepareEvent;
		}

		public override void RemoveAllListeners() {
			base.RemoveAllListeners();
			onPrepareEvent.RemoveAllListeners();
		}
	}
}

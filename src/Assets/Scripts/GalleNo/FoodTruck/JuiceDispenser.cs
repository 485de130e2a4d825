/*
 * Runs a juice dispenser with several slots. Each slot fills over prepareTime and, once done,
 * counts toward overdone over overdoneTime, all tracked as one float: 0 empty, 0 to 1 filling, 1
 * to just under 2 done, 2 overdone, 3 waiting. A plain tap starts the first empty slot. A drag
 * stops every done slot and picks up the waiting or overdone juice nearest the touch. Using that
 * juice clears its slot. UpdatePrepareVolume sets each filling slot's sound volume by how far it
 * has progressed.
 */
using System.Collections;
using UnityEngine;
using GalleNo.TimeManagers;
using GalleNo.FoodTruck;

namespace GalleNo.FoodTruck
{
	public class JuiceDispenser : MovableContainer
	{
		/// <summary>
		/// When set, every slot starts filling once the gameplay scene is up, and a slot refills as
		/// soon as its juice is used.
		/// </summary>
		public bool autoPrepare = false;
		public float prepareTime;
		/// <summary>
		/// A negative value turns overdoing off, so a finished slot goes straight to waiting. Zero
		/// makes a done juice overdone on the next frame.
		/// </summary>
		public float overdoneTime;
		public float juiceScaleOnDrag = 1f;
		public Juice juiceFill;
		public BMFoodContainer juiceDone;
		public BMFoodContainer juiceOverdone;
		public JuiceDispenserSlot[] slots;
		/// <summary>
		/// Real time of the last drag that stopped a done slot. A slot that completes within 0.5 s
		/// of this is stopped at once instead of playing its finish animation.
		/// </summary>
		public float stopActionTime { get; set; }
		
		/// <summary>
		/// These two flags mark a gesture that stopped a slot or was held, so OnDrop does not treat
		/// it as a tap that starts a new juice.
		/// </summary>
		private bool stopAction = false;
		private bool holdAction = false;

		public override void Awake()
		{
			base.Awake();
			foreach(var slot in slots)
			{
				// Slots read the dispenser's timings and prefabs through this reference in
				// PrepareJuice and Update.
				slot.Init(this);
			}
			if(autoPrepare) StartCoroutine(AutoPrepare());
		}

		IEnumerator AutoPrepare()
		{
			WaitForSeconds delay = new WaitForSeconds(0.2f);
			// Polls every 0.2 s until the gameplay scene is loaded and the loading scene is gone.
			while (!UnityEngine.SceneManagement.SceneManager.GetSceneByName(BMScenesList.Gameplay).isLoaded ||
			       UnityEngine.SceneManagement.SceneManager.GetSceneByName(BMScenesList.Loading).isLoaded)
				yield return delay;

			foreach(var slot in slots) slot.PrepareJuice();
			UpdatePrepareVolume();
		}

		public override void OnDrag()
		{
			if(BMGameplayManager.pause) return;

			// The held juice is chosen again on each drag. A slot stopped in this same pass
			// becomes waiting, so the pass can pick it up right away.
			foodContainer = null;
			stopAction = false;
			float minDist = -1f;
			foreach(var slot in slots)
			{
				if(slot == null) continue;
				if(slot.IsDone())
				{
					slot.Stop();
					stopAction = true;
					stopActionTime = Time.realtimeSinceStartup;
				}
					
				if(slot.IsWaiting() || slot.IsOverdone())
				{
					// The eligible slot nearest the touch wins. A minDist of -1 means no candidate
					// has been found yet.
					float dist = Vector3.Distance(slot.transform.position, EventSystem.GetTouchPosition());
					if(minDist < 0f || dist < minDist)
					{
						minDist = dist;
						foodContainer = slot.foodContainer;
						ownerPosition = slot.transform.position;
					}
				}
			}

			if(foodContainer != null)
			{
				foodContainer.transform.localScale = Vector2.one * foodContainer.GetScale() * juiceScaleOnDrag;
				foodContainer.SetSortingLayer(HOLD_LAYER);
			}
		}

		public override void OnHold(float holdTime)
		{
			if(BMGameplayManager.pause)
			{
				StopEventSystem();
				OnDrop();
				return;
			}

			// After 0.2 s the gesture counts as a hold, and the drop will not start a juice. From
			// 0.1 s on, the held juice follows the touch.
			if(holdTime >= 0.2f) holdAction = true;

			if(foodContainer != null && holdTime >= 0.1f)
				foodContainer.transform.position = EventSystem.GetTouchPosition();
		}

		public override void OnDrop()
		{
			base.OnDrop();

			// A plain tap starts only the first empty slot, in array order.
			if(!stopAction && !holdAction)
			{
				bool updateVolume = false;
				foreach(var slot in slots)
				{
					if(slot != null && slot.IsEmpty())
					{
						updateVolume = true;
						slot.PrepareJuice();
						break;
					}
				}
				if(updateVolume) UpdatePrepareVolume();
			}

			if(foodContainer != null)
			{
				foodContainer.ResetToScaleInUse();
				foodContainer.SetSortingLayer(layer);
			}

			stopAction = false;
			holdAction = false;
		}

		public override void OnUse()
		{
			base.OnUse();
			if(foodContainer != null)
			{
				bool updateVolume = false;
				foreach(var slot in slots)
				{
					// Finds the slot that owned the juice just used, clears it, and refills it
					// only under autoPrepare.
					if(slot != null && slot.foodContainer == foodContainer)
					{
						slot.Clear();
						if(autoPrepare)
						{
							updateVolume = true;
							slot.PrepareJuice();
						}
						break;
					}
				}
				if(updateVolume) UpdatePrepareVolume();

				foodContainer = null;
			}
		}

		/// <summary>
		/// Ranks the filling slots from least to most progressed and gives them volumes 1, 0.65,
		/// 0.3 and then 0 (clamped). Slots that are not filling keep their old volume. Example:
		/// filling slots at 0.2, 0.7 and 0.5 get 1, 0.3 and 0.65.
		/// </summary>
		protected void UpdatePrepareVolume()
		{
			foreach(var slot in slots)
			{
				if(slot != null) slot.isVolumeSet = false;
			}

			// Each pass picks at most one slot, so the loop runs slots.Length passes.
			int count = 0;
			int size = slots.Length;
			int index;
			float volume = 1f;
			while(count < size)
			{
				float prepareState = -1f;
				index = -1;
				for(int i = 0; i < size; i++)
				{
					var slot = slots[i];
					if(slot.IsPrepare() && !slot.isVolumeSet && (prepareState < 0f || slot.GetPrepareState() < prepareState))
					{
						index = i;
						prepareState = slot.GetPrepareState();
					}
				}

				if(prepareState >= 0f && index < 0) break;
				if(index >= 0)
				{
					slots[index].PrepareVolume(volume);
					volume -= 0.35f;
				}
				count++;
			}
		}
	}

	/// <summary>
	/// Holds one slot's juice. Update advances its state on each unpaused frame while the slot has
	/// a container.
	/// </summary>
	public class JuiceDispenserSlot : Container
	{
		public float juiceScale = 1f;

		public Animator anim;
		public bool isVolumeSet {get; set;}
		
		/// <summary>
		/// PrepareJuice starts the filling phase, Update moves the value up to 1 and then to 2,
		/// Stop turns a done value into 3, and Clear resets it to 0.
		/// </summary>
		private float prepareState = 0f;
		private JuiceDispenser dispenser = null;
		private Juice juice = null;
		private AudioSource prepareSound = null;

		/// <summary>
		/// Scale of the first fill or finished container this slot creates. It is captured once,
		/// with zero meaning not yet captured, and is then multiplied by juiceScale for every later
		/// container.
		/// </summary>
		private Vector2 defJuiceScale = new Vector2();
		private Vector2 defMovJuiceScale = new Vector2();

		private UnityEngine.Events.UnityEvent juiceCompletedEvent = new UnityEngine.Events.UnityEvent();

		public void Init(JuiceDispenser dispenser)
		{
			this.dispenser = dispenser;
		}

		public void PrepareJuice()
		{
			if(IsEmpty())
			{
				// CreateContainer resets the state to 0 here because the fill prefab is a Juice.
				CreateContainer(dispenser.juiceFill, false);
				if(anim != null) anim.Play("Active", 0, 0f);

				// The AudioSource is set up once per slot and reused for every later juice.
				if(prepareSound == null)
				{
					prepareSound = gameObject.GetComponent<AudioSource>();
					if(prepareSound == null)
						prepareSound = gameObject.AddComponent<AudioSource>();
					SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.milk_start),
					                              prepareSound);
				}
				PlayPrepareSound();
			}
			else if(IsDone()) Stop();
		}

		public void PrepareVolume(float volume)
		{
			// This is only called for filling slots, and PrepareJuice has already given those
			// slots a sound.
			prepareSound.volume = Mathf.Clamp01(volume);
			isVolumeSet = true;
		}

		public void Stop()
		{
			// Only a done slot can be stopped. It moves to waiting (3), which OnDrag can pick up.
			if(prepareState >= 1f && prepareState < 2f)
			{
				prepareState = 3f;
				if(anim != null) anim.Play("Inactive", 0, 0f);
				StopPrepareSound();
			}
		}

		public void Clear()
		{
			if(foodContainer != null) Destroy(foodContainer.gameObject);
			foodContainer = null;
			juice = null;
			prepareState = 0f;
			if(anim != null) anim.Play("Inactive", 0, 0f);
			StopPrepareSound();
		}

		public void Update()
		{
			// While the game is paused, the slot is paused, or the slot is empty, the sound
			// pauses, the animator freezes and the state does not advance.
			if(BMGameplayManager.pause || pause || foodContainer == null)
			{
				if(prepareSound != null && prepareSound.isPlaying) prepareSound.Pause();
				if(anim != null) anim.speed = 0f;
				return;
			}
			if(anim != null) anim.speed = 1f;

			if(prepareState < 1f)
			{
				// Each frame adds deltaTime / prepareTime. With a prepareTime of 4 at 60 fps that
				// is about 0.0042 per frame, and a zero or negative prepareTime finishes in one
				// frame.
				prepareState += dispenser.prepareTime > 0f ? Time.deltaTime / dispenser.prepareTime : 1f;
				prepareState = Mathf.Clamp(prepareState, 0f, 1f);
				if(juice != null) juice.FillAmount = prepareState;
				PlayPrepareSound();
				// The clamp lands the value exactly on 1, so this branch runs once per juice.
				if(prepareState == 1f)
				{
					// Swaps the fill for the done prefab. The state stays at 1 unless that
					// prefab's exact type is Juice.
					CreateContainer(dispenser.juiceDone, true);
					SoundsManager.PlaySound(SoundsName.milk_overflow);
					juiceCompletedEvent.Invoke();
					// The finish animation plays only if no drag stopped a slot in the last 0.5 s,
					// overdoing is on, and the level is not ending. Otherwise the slot goes
					// straight to waiting.
					if(Time.realtimeSinceStartup > dispenser.stopActionTime + 0.5f && dispenser.overdoneTime >= 0f && !BMGameplayManager.endLevel)
					{
						if(anim != null) anim.Play("Finish", 0, 0f);
					}
					else Stop();
				}
			}
			else if(prepareState < 2f && dispenser.overdoneTime >= 0f)
			{
				// Same per-frame scaling, now over overdoneTime, clamped to the range 1 to 2.
				prepareState += dispenser.overdoneTime > 0f ? Time.deltaTime / dispenser.overdoneTime : 1f;
				prepareState = Mathf.Clamp(prepareState, 1f, 2f);
				// This is reached once, because the branch only runs while the value is below 2.
				// It counts a failed dish and swaps in the overdone prefab.
				if(prepareState >= 2f)
				{
					StatisticsManager.GetStatistics(StatisticsType.FailedDishes).AddValue(1f);
					SoundsManager.PlaySound(SoundsName.milk_failed);
					StopPrepareSound();
					CreateContainer(dispenser.juiceOverdone, true);
					TutorialTrash.StartTutorialJuice();
				}
			}
		}

		private void PlayPrepareSound()
		{
			if(prepareSound != null && !prepareSound.isPlaying)
				prepareSound.Play();
		}

		private void StopPrepareSound()
		{
			if(prepareSound != null && prepareSound.isPlaying)
				prepareSound.Stop();
		}

		public float GetPrepareState()
		{
			return prepareState;
		}

		public bool IsDone()
		{
			return prepareState >= 1f && prepareState < 2f;
		}

		public bool IsPrepare()
		{
			return prepareState < 1f && foodContainer != null;
		}

		public bool IsOverdone()
		{
			return prepareState == 2f;
		}

		public bool IsWaiting()
		{
			return prepareState == 3f;
		}

		public bool IsEmpty()
		{
			return prepareState == 0f || foodContainer == null;
		}

		/// <summary>
		/// Destroys any current container and instantiates the prefab at the slot's position,
		/// sorting layer and rotation. A null prefab leaves the slot empty. Only an exact Juice
		/// type, not a subclass, is stored as the fill and resets the state to 0.
		/// </summary>
		private void CreateContainer(BMFoodContainer container, bool movJuice = false)
		{
			if(foodContainer != null) Destroy(foodContainer.gameObject);
			juice = null;
			foodContainer = null;
			if(container != null)
			{
				foodContainer = Instantiate(container.gameObject, transform.position, Quaternion.identity).GetComponent<BMFoodContainer>();
				foodContainer.SetSortingLayer(layer);
				if(movJuice)
				{
					if(defMovJuiceScale == Vector2.zero)
						defMovJuiceScale = foodContainer.transform.localScale;
					foodContainer.transform.localScale = defMovJuiceScale * juiceScale;
				}
				else
				{
					if(defJuiceScale == Vector2.zero)
						defJuiceScale = foodContainer.transform.localScale;
					foodContainer.transform.localScale = defJuiceScale * juiceScale;
				}
				foodContainer.SetScaleInUse(juiceScale);
				foodContainer.transform.rotation = transform.rotation;
				if(foodContainer.GetType() == typeof(Juice))
				{
					juice = (Juice)foodContainer;
					prepareState = 0f;
				}
			}
		}

		public void SoundBeep()
		{
			SoundsManager.PlaySound(SoundsName.milk_beeper);
		}

		/// <summary>
		/// Listeners run each time this slot's juice finishes filling.
		/// </summary>
		public UnityEngine.Events.UnityEvent GetJuiceCompletedEvent()
		{
			return juiceCompletedEvent;
		}

		/// <summary>
		/// Also drops the completion listeners.
		/// </summary>
		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			juiceCompletedEvent.RemoveAllListeners();
		}
	}
}

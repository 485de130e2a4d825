/*
 * Runs a fryer station that starts on a click, moves prepareState from 0 to 1 over fryingTime
 * seconds, then from 1 to 2 over burningTime seconds until the food burns. Clicking during the 1–2
 * window hands portions to free destination containers. Once the food is burnt, only dragging
 * moves it, and it carries burntFood. Update advances the state and keeps the animator and looping
 * sound running or paused. OnUse puts everything back to idle.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class Fryer : Creator
	{
		public BMFoodContainer burntFood;
		public float fryingTime = 5f;
		public float burningTime = 5f;
		public int portions = 1;
		
		protected float prepareState;
		protected UnityEvent onPrepareEvent = new UnityEvent();
		
		public Animator anim;
		public ParticleSystem smokeDark;
		public ParticleSystem smokeWhite;
		private AudioSource prepareSound;
		
		/// <summary>
		/// The hashes are compared with fullPathHash, so they must keep the "Base Layer." prefix.
		/// </summary>
		private static int finishState = Animator.StringToHash("Base Layer.Finish");
		private static int overDragState = Animator.StringToHash("Base Layer.Overdone draging");
		
		public override void Awake()
		{
			base.Awake();
			// portions is overwritten from the Toaster equipment at startup, so the Inspector
			// value is not used.
			portions = (int)BMUserCareer.equipment[BMEquipmentParam.Toaster].GetPortions();
			HideSmoke();
		}

		public override void OnClick()
		{
			Debug.LogWarning("OnClick");
			if (prepareState == 0f)
			{
				// Starting just above 0 lets Update, which stops at exactly 0, begin frying.
				prepareState = 0.01f;
				if (anim != null)
				{
					// The close clip depends on the Bone upgrade level; levels 0, 1 and 2 each
					// have a clip.
					switch (Mathf.Clamp(BMIngredient.GetUpgrade(BMIngredient.Type.Bone), 0, 4))
					{
						case 0:
							anim.Play("Close", 0, 0f);
							break;
						case 1:
							anim.Play("Close 1", 0, 0f);
							break;
						case 2:
							anim.Play("Close 2", 0, 0f);
							break;
					}
				}
				// The AudioSource is found or added on the first start only, and it copies the
				// settings of the fry-start sound.
				if (prepareSound == null)
				{
					prepareSound = gameObject.GetComponent<AudioSource>();
					if (prepareSound == null)
						prepareSound = gameObject.AddComponent<AudioSource>();
					SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.toaster_fry_start), prepareSound);
				}
				prepareSound.Play();
			}
			else if (prepareState >= 1f && prepareState < 2f)
			{
				// At least one portion is given even when portions is 0 or less. Each free, active
				// destination takes one until the count runs out.
				int portionsLeft = Mathf.Max(portions, 1);
				foreach (GalleNo.TimeManagers.Container con in onClickDestination)
				{
					if (portionsLeft <= 0)
						break;
					if (con != null && con.gameObject.activeSelf && con.foodContainer == null)
					{
						// foodContainer is set before each OnPut so the destination gets the good
						// food.
						foodContainer = food;
						con.OnPut(this);
						portionsLeft--;
						SoundsManager.PlaySound(SoundsName.bone_grab);
					}
				}

				if (prepareSound != null && prepareSound.isPlaying)
					prepareSound.Stop();
				
				HideSmoke();
			}
		}
		
		public override void OnDrag()
		{
			// Only burnt food can be dragged.
			if (BMGameplayManager.pause || prepareState < 2f)
				return;
			
			if (foodObject == null)
			{
				foodObject = GameObject.Instantiate(burntFood.gameObject);
			}
			foodObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			foodObject.SetActive(true);
			foodObject.transform.position = GalleNo.TimeManagers.EventSystem.GetTouchPosition();
			foodContainer = foodObject.GetComponent<BMFoodContainer>();
			
			anim.Play("Overdone draging", 0, 0f);
			
			SoundsManager.PlaySound(SoundsName.bone_grab);
		}

		public override void OnHold(float holdTime)
		{
			// Holding before the food burns cancels the drag right away.
			if (BMGameplayManager.pause || prepareState < 2f)
			{
				StopEventSystem();
				OnDrop();
				return;
			}
			
			base.OnHold(holdTime);
		}
		
		public override void OnUse()
		{
			Debug.LogWarning("OnUse -- " + Time.time);
			base.OnUse();
			prepareState = 0f;
			foodContainer = null;
			if (foodObject != null)
			{
				foodObject.SetActive(false);
			}
			if (anim != null)
			{
				anim.Play("Inactive", 0, 0f);
			}
			
			HideSmoke();
		}

		private void HideSmoke()
		{
			if (smokeDark != null)
			{
				smokeDark.gameObject.SetActive(false);
			}
			if (smokeWhite != null)
			{
				smokeWhite.gameObject.SetActive(false);
			}
		}
		
		public override void OnDrop()
		{
			Debug.LogWarning("OnDrop " + Time.time);
			// If the burnt-drag clip is still playing, the burnt resting clip is put back.
			if (prepareState > 1f)
			{
				if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash == overDragState)
				{
					anim.Play("Overdone", 0, 0f);
				}
			}
			SoundsManager.PlaySound(SoundsName.bone_drop);
			base.OnDrop();
		}
		
		public virtual void Update()
		{
			// When idle, paused or at level end, the sound pauses and the animator freezes.
			if (BMGameplayManager.pause || pause || prepareState == 0f || BMGameplayManager.endLevel)
			{
				if (prepareSound != null && prepareSound.isPlaying)
					prepareSound.Pause();
				
				if (anim != null)
				{
					anim.speed = 0f;
				}
				
				return;
			}
			
			if (anim != null)
			{
				anim.speed = 1f;
			}
			
			// Burning waits while the finished food is being dragged.
			if (prepareState >= 1f && EventSystem.GetDragEventSystem() == this)
				return;
			
			if (prepareState < 1f)	
			{
				// Example: fryingTime 5 at deltaTime 0.02 adds 0.004 per frame. A fryingTime of 0
				// or less finishes in one frame.
				prepareState += fryingTime > 0f ? (Time.deltaTime / fryingTime) : 1f;
				prepareState = Mathf.Clamp(prepareState, 0f, 1f);
				
				if (prepareSound != null && !prepareSound.isPlaying)
					prepareSound.Play();
				
				if (prepareState >= 1f)
				{
					if (anim != null)
					{
						anim.Play("Finish", 0, 0f);
					}
					SoundsManager.PlaySound(SoundsName.toaster_fry_end);
					
					if (smokeWhite != null)
					{
						smokeWhite.gameObject.SetActive(true);
						smokeWhite.Play();
					}
					
					onPrepareEvent.Invoke();
				}
			}
			else if (prepareState < 2f)
			{
				// At Bone upgrade 2 or at level end, the food is served automatically through
				// OnClick. Burning does not advance until the Finish clip is the current state.
				if (Mathf.Clamp(BMIngredient.GetUpgrade(BMIngredient.Type.Bone), 0, 4) == 2 || BMGameplayManager.endLevel)
				{
					if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != finishState)
						return;
					if (ThereIsFreeContainer())
					{
						OnClick();
						return;
					}
				}

				prepareState += burningTime > 0f ? (Time.deltaTime / burningTime) : 1f;
				prepareState = Mathf.Clamp(prepareState, 1f, 2f);
				
				if (prepareSound != null && !prepareSound.isPlaying)
					prepareSound.Play();
				
				if (prepareState >= 2f)
				{
					StatisticsManager.GetStatistics(StatisticsType.FailedDishes).AddValue(1f);
					if (prepareSound != null)
						prepareSound.Stop();
						
					SoundsManager.PlaySound(SoundsName.fry_failed);
					
					if (smokeDark != null)
					{
						smokeDark.gameObject.SetActive(true);
						smokeDark.Play();
					}
					// After burning, foodContainer refers to burntFood, so a drag carries the
					// burnt version.
					foodContainer = burntFood;
					if (anim != null)
					{
						anim.Play("Overdone", 0, 0f);
					}
					TutorialTrash.StartTutorialBurnt();
				}
			}
		}

		private bool ThereIsFreeContainer()
		{
			foreach (GalleNo.TimeManagers.Container con in onClickDestination)
			{
				if (con != null && con.gameObject.activeSelf && con.foodContainer == null)
				{
					return true;
				}
			}
			return false;
		}
		
		public void SoundBeep()
		{
			SoundsManager.PlaySound(SoundsName.oven_beep);
		}
		
		public UnityEvent GetOnPrepareEvent()
		{
			return onPrepareEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onPrepareEvent.RemoveAllListeners();
		}
	}
}

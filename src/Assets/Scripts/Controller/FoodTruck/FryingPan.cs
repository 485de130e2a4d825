/*
 * Turns a plate into a frying pan whose food moves from 0 to 1 over fryingTime, becoming Fried,
 * and then from 1 to 2 over burningTime, becoming Burnt. OnPut accepts food, and if any of it can
 * still be fried it restarts the timer and a looping sound chosen by containerName. Update
 * advances the stages unless the game is paused, the pan is empty or the pan is being dragged.
 * OnDrag and OnHold allow dragging only once frying is done. PrepareDish rewrites the ingredients'
 * state and builds the resulting dish.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class FryingPan : Plate
	{
		public float fryingTime = 5f;
		public float burningTime = 5f;
		
		private float prepareState;
		protected UnityEvent onPrepareEvent = new UnityEvent();
		
		public ParticleSystem smokeDark;
		public ParticleSystem smokeWhite;
		
		private AudioSource prepareSound;
		
		public override void Awake()
		{
			base.Awake();

			HideSmoke();
		}
		
		public override void OnPut(GalleNo.TimeManagers.EventSystem eventSystem)
		{
			// While food is still frying, nothing else can be put in; once it is done, a new put
			// is allowed.
			if (foodContainer != null && prepareState < 1f)
				return;
			
			base.OnPut(eventSystem);
			
			// prepareState is reset only when something can be fried. Otherwise the current value
			// is kept.
			if (IsFryingAvailable())
			{
				prepareState = 0f;

				// The sound is chosen on the first successful fry only, so later changes to
				// containerName do not change it.
				if (prepareSound == null)
				{
					prepareSound = gameObject.GetComponent<AudioSource>();
					if (prepareSound == null)
						prepareSound = gameObject.AddComponent<AudioSource>();

					if (containerName != null && containerName == "CorndogPan")
						SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.roll_fry), prepareSound);
					else if (containerName != null && containerName == "SausagePan")
						SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.sausage_fry), prepareSound);
					else
						SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.prepare_frying_pan), prepareSound);
				}
				prepareSound.Play();
			}
		}
		
		public override void OnUse()
		{
			if (foodContainer != null)
				foodContainer.SetColorIndicator(false);
			
			HideSmoke();
			if (prepareSound != null)
			{
				prepareSound.Stop();
			}
			
			base.OnUse();
		}
		
		public override void OnDrag()
		{
			// Food that is still frying cannot be dragged.
			if (prepareState < 1f)
				return;
			
			base.OnDrag();
			
			if (foodContainer != null)
				foodContainer.SetColorIndicator(false);
		}

		public override void OnHold (float holdTime)
		{
			// Holding before frying ends stops the drag.
			if (prepareState < 1f)
			{
				StopEventSystem();
				return;
			}
			
			base.OnHold(holdTime);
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
		
		public override void Update()
		{
			base.Update();
			
			// base.Update always runs first. An empty pan pauses the sound without resetting
			// progress.
			if (BMGameplayManager.pause || pause || foodContainer == null)
			{
				if (prepareSound != null && prepareSound.isPlaying)
					prepareSound.Pause();
				
				return;
			}
			
			if (EventSystem.GetDragEventSystem() == this)
				return;
			
			if (prepareState < 1f)	
			{
				prepareState += fryingTime > 0f ? (Time.deltaTime / fryingTime) : 1f;
				prepareState = Mathf.Clamp(prepareState, 0f, 1f);
				
				if (prepareSound != null && !prepareSound.isPlaying)
					prepareSound.Play();

				// Clamp returns exactly 1, so this equality holds on the frame frying ends.
				if (prepareState == 1f)
				{
					PrepareDish(BMIngredient.State.Fried);
					// A negative burningTime turns burning off. The food stays Fried with no burn
					// indicator and prepareState stays at 1.
					if (burningTime >= 0f)
						foodContainer.SetColorIndicator(true);
					
					if (smokeWhite != null)
					{
						smokeWhite.gameObject.SetActive(true);
						smokeWhite.Play();
					}
					
					if (containerName != null && containerName == "CorndogPan")
						SoundsManager.PlaySound(SoundsName.roll_fry_complete);
					else
						SoundsManager.PlaySound(SoundsName.frying_over);
					
					onPrepareEvent.Invoke();
				}
			}
			else if (prepareState < 2f && burningTime >= 0f)
			{
				// Example: burningTime 5 takes 5 seconds to go from 1 to 2. A burningTime of
				// exactly 0 burns the food on the next frame.
				prepareState += burningTime > 0f ? (Time.deltaTime / burningTime) : 1f;
				prepareState = Mathf.Clamp(prepareState, 1f, 2f);
				
				foodContainer.SetColorIndicator(true);
				
				if (prepareSound != null && !prepareSound.isPlaying)
					prepareSound.Play();
				
				// After burning, prepareState stays at 2, so neither stage runs again.
				if (prepareState == 2f)
				{
					StatisticsManager.GetStatistics(StatisticsType.FailedDishes).AddValue(1f);
					
					if (smokeDark != null)
					{
						smokeDark.gameObject.SetActive(true);
						smokeDark.Play();
					}
					
					if (prepareSound != null)
					{
						prepareSound.Stop();
					}
					SoundsManager.PlaySound(SoundsName.prepare_frying_pan_burnt);
					
					PrepareDish(BMIngredient.State.Burnt);
					TutorialTrash.StartTutorialBurnt();
				}
			}
		}
		
		/// <summary>
		/// Sets the state on the ingredient objects themselves, copies them into tempIngredients,
		/// and builds a dish from a temporary container. It returns false when the pan is empty.
		/// </summary>
		protected virtual bool PrepareDish(BMIngredient.State state)
		{
			if (foodContainer == null)
				return false;
			
			tempIngredients.Clear();
			if (foodContainer != null)
			{
				foreach (BMIngredient item in foodContainer.GetIngredients())
				{
					item.state = state;
					tempIngredients.Add(item);
				}
			}
			
			return CreateDish(BMFoodContainer.GetTempContainer(tempIngredients));
		}
		
		/// <summary>
		/// Null entries are skipped. Any Burnt or Overdone ingredient blocks frying, and otherwise
		/// frying is allowed when at least one ingredient is not yet Fried. For example, raw+fried
		/// gives true, fried+fried gives false and raw+burnt gives false.
		/// </summary>
		protected virtual bool IsFryingAvailable()
		{
			if (foodContainer == null)
				return false;
			
			bool result = false;
			foreach (BMIngredient item in foodContainer.GetIngredients())
			{
				if (item == null)
					continue;
				
				if (item.state == BMIngredient.State.Burnt || item.state == BMIngredient.State.Overdone)
					return false;
				
				if (item.state != BMIngredient.State.Fried)
					result = true;
			}
			
			return result;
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

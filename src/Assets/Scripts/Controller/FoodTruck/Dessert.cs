/*
 * Drives a dessert station whose progress lives in prepareState: mixing through OnMix raises it
 * from 0 to 1, then Update keeps raising it toward 2 while it is not being dragged, and at 2 the
 * dessert is overdone. OnDrag hands out either a copy of the finished food or a copy of the
 * overdone container. OnDrop puts the station's visuals back, and OnUse resets the progress. The
 * FillAmount property keeps the Fill clip frozen at a position that mirrors the progress.
 * Listeners registered through GetOnPrepareEvent are called once mixing reaches 1.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class Dessert : Creator
	{
		public Animator anim;
		public BMFoodContainer overdone;
		public GameObject dessert;
		public GameObject spoon;

		public GameObject spoonIndicator;
		public Animator spoonIndicatorAnim;
		
		/// <summary>
		/// Created on the first overdone drag and reused after that, so repeated drags do not
		/// create new objects.
		/// </summary>
		private GameObject overdoneObject;
		private float fillAmount;
		/// <summary>
		/// Runs from 0 to 1 while mixing and from 1 to 2 while the finished dessert sits; 2 or more
		/// means overdone.
		/// </summary>
		protected float prepareState;
		/// <summary>
		/// Worked out again on every OnDrag call, and OnHold reads it so that nothing moves before
		/// mixing is done.
		/// </summary>
		private bool canUse;
		
		protected UnityEvent onPrepareEvent = new UnityEvent();
		
		public float FillAmount
		{
			get
			{
				return fillAmount;
			}
			set
			{
				// The animator's speed is set to 0 so it never plays by itself; Play with a
				// normalized time scrubs the Fill clip to a position from 0 to 1.
				fillAmount = Mathf.Clamp01(value);
				if (anim != null)
				{
					anim.speed = 0f;
					anim.Play("Fill", 0, fillAmount);
				}
			}
		}
		
		public override void Awake()
		{
			base.Awake();
			if (anim != null)
			{
				anim.speed = 0f;
			}
			
			dessert.SetActive(true);
			spoon.SetActive(true);
			
			spoonIndicator.SetActive(false);
			
			spoonIndicatorAnim.speed = 0f;
		}
		
		public override void OnClick()
		{
			base.OnClick();

			
			// The stir sounds play only before mixing is complete.
			if (prepareState >= 1f)
				return;

			int sound = Random.Range(0, 3);
			if (sound == 0)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_1);
			}
			else if (sound == 1)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_2);
			}
			else
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_3);
			}
		}
		
		public override void OnDrag()
		{
			if (BMGameplayManager.pause)
				return;
				
			// A drag before mixing reaches 1 does nothing.
			canUse = prepareState >= 1f;
			if (!canUse)
				return;
			
			GameObject heldObject;
			// From 1 up to but not including 2 the good food is held; from 2 on, the overdone
			// container is held.
			if (prepareState < 2f)
			{
				if (foodObject == null)
				{
					foodObject = GameObject.Instantiate(food.gameObject);
				}
				heldObject = foodObject;
			}
			else
			{
				if (overdoneObject == null)
				{
					overdoneObject = GameObject.Instantiate(overdone.gameObject);
				}
				heldObject = overdoneObject;
			}
			heldObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			heldObject.SetActive(true);
			heldObject.transform.position = GalleNo.TimeManagers.EventSystem.GetTouchPosition();
			foodContainer = heldObject.GetComponent<BMFoodContainer>();
			
			// The dessert in the station is hidden while it is held, and OnDrop shows it again.
			dessert.SetActive(false);
		}

		public override void OnHold (float holdTime)
		{
			if (!canUse)
				return;
			
			base.OnHold(holdTime);
			
			// Only the overdone copy is moved here, after the base behaviour has run.
			if (overdoneObject != null)
			{
				overdoneObject.transform.position = GalleNo.TimeManagers.EventSystem.GetTouchPosition();
			}
			
		}
		
		public override void OnDrop()
		{
			base.OnDrop();
			
			if (overdoneObject != null)
			{
				overdoneObject.SetActive(false);
			}
			spoon.SetActive(true);
			if (spoonIndicator != null && spoonIndicator.activeSelf)
				spoonIndicator.SetActive(false);
			
			spoonIndicatorAnim.speed = 0f;
			dessert.SetActive(true);
			
			// Assigning the value to itself runs the setter again, which puts the Fill clip back
			// at the saved position after the visuals are switched back on.
			FillAmount = FillAmount;
		}

		public override void OnUse()
		{
			base.OnUse();
			
			prepareState = 0f;
			dessert.SetActive(true);
			
			FillAmount = 0f;
		}
		
		private float AnimStepValue(int step)
		{
			// The thresholds are steps/7·2, so step 1 ≈ 0.286, step 2 ≈ 0.571 and step 3 ≈ 0.857,
			// all below the 1 at which mixing ends.
			return ((float)step) / 7 * 2;
		}
		
		public override void OnMix(float value)
		{
			if (prepareState >= 1f)
				return;
			
			// Example: value 200 at deltaTime 0.02 gives 200·0.02·0.05 = 0.2 of progress in that
			// frame.
			float mixAmount = Mathf.Abs(value) * Time.deltaTime * 0.05f;
			// A sound plays only on the frame whose increase crosses a threshold, so each
			// threshold is heard once per mix.
			if ((prepareState < AnimStepValue(1) && prepareState + mixAmount >= AnimStepValue(1)) ||
				(prepareState < AnimStepValue(2) && prepareState + mixAmount >= AnimStepValue(2)) ||
				(prepareState < AnimStepValue(3) && prepareState + mixAmount >= AnimStepValue(3)))
			{
				PlaySoundPrepare();
			}
			
			prepareState += mixAmount;	
			// The fill reaches only 0.5 when mixing is done at 1; the other half stands for the
			// overdone stage.
			FillAmount = Mathf.Clamp01(prepareState / 2);
			
			// The indicator speed moves halfway toward mixAmount·500, capped at 2. For example,
			// 0.2 gives 100, which is capped to 2.
			spoonIndicatorAnim.speed = Mathf.Lerp(spoonIndicatorAnim.speed, Mathf.Clamp(mixAmount * 500, 0f, 2f), 0.5f);
			
			spoon.SetActive(false);
			if (spoonIndicator != null)
				spoonIndicator.SetActive(prepareState < 1);
			
			// This runs once, because every later OnMix call returns early when prepareState is
			// already 1 or more.
			if (prepareState >= 1f)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_ready);
				onPrepareEvent.Invoke();
			}
		}

		private void PlaySoundPrepare()
		{
			int sound = Random.Range(0, 4);
			if (sound == 0)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_1);
			}
			else if (sound == 1)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_2);
			}
			else if (sound == 2)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_3);
			}
			else
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_4);
			}
		}

		public virtual void Update()
		{
			// The waiting timer stops while the game or station is paused, while this station is
			// being dragged, before mixing is done, and once the value is past 2.
			if (BMGameplayManager.pause || pause || EventSystem.GetDragEventSystem() == this || prepareState < 1f || prepareState > 2f)
			{
				return;
			}
			
			// At 0.05 per second, going from 1 to 2 takes about 20 seconds.
			prepareState += Time.deltaTime * 0.05f;
			if (prepareState >= 2f)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_failed);
				FillAmount = Mathf.Clamp01(prepareState / 2);
				TutorialTrash.StartTutorialDessert();
			}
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

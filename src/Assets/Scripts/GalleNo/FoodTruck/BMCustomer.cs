/*
 * Runs one customer: it walks in from the start position, waits with an order list and a patience
 * timer, then leaves and is destroyed at the end position. The manager must call Init and the Set*
 * methods before Start, which reads customerContainer and the positions. Each FixedUpdate step
 * moves the customer, drains patience, updates the face and order bar, and sends it away on
 * timeout or when the level time runs out. CompleteOrder and GoAway handle serving. They work out
 * the tip and service bonus and hand the money to the assigned MoneyContainer.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class BMCustomer : MonoBehaviour
    {
        /// <summary>
        /// Sorting-order bases. SetLayer uses five consecutive orders from a base, and moving
        /// customers get 6 orders per place, so customers at different places do not interleave.
        /// </summary>
        public static int ordersLayer = 230;
        public static int waitLayer = -30;
        public static int moveLayer = -60;

        public static Color color_green = new Color(17f / 255f, 209f / 255f, 146f / 255f, 255f / 255f);
        public static Color color_red = new Color(210f / 255f, 21f / 255f, 17f / 255f, 255f / 255f);

        public CustomerPlate customerContainer;
        public float waitingTime;
        public float moveSpeed;
        public float bodyHeight;
        public SpriteRenderer bodySprite;
        public SpriteRenderer headSprite;
        public SpriteRenderer faceSprite;
        public GameObject eyes;
        public GameObject eyesClsed;
        public Sprite[] faces;
        public string[] animationsName;
        public int customerType;
        internal bool bigCustomer = false;

        Animator eyesAnimator;
        Vector2 startPosition;
        Vector2 waitPosition;
        Vector2 endPosition;
        Vector2 moveVector;
        Vector2 tempDest;
        Vector3 tempPosition;

        public bool isMoving;
        bool isWaiting;
        int placeID;
        MoneyContainer moneyContainer;
        float money;
        int orders;
        int doneOrders;
        GameObject orderBackground;
        BMOrderList orderList;
        int currFace;
        int faceTypes;
        float blinkDelay;
        float delayAnim;
        public float startTime;
        BMCustomerManager manager;
        AudioSource clientWalk;
        float waitingAngrySound;

        /// <summary>
        /// Extra patience granted before the visible timer starts. See SetWaitingTime.
        /// </summary>
        float timerDelay = 0f;

        public void Init()
        {
            customerContainer = gameObject.GetComponent<CustomerPlate>();
        }

        void Start()
        {
            orders = customerContainer.GetOrders().Count;

            clientWalk = gameObject.AddComponent<AudioSource>();
            if (Random.value > 0.5f)
            {
                SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.client_walk_1), clientWalk);
            }
            else
            {
                SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.client_walk_2), clientWalk);
            }

            tempPosition = new Vector3();
            tempPosition.x = startPosition.x;
            tempPosition.y = startPosition.y + bodyHeight;
            tempPosition.z = 0f;
            // Starts at the start position raised by bodyHeight, since every target is offset the
            // same way.
            transform.position = tempPosition;
            currFace = 0;
            faceTypes = faces.Length;
            isWaiting = false;
            money = 0;
            delayAnim = 5f;
            GoTo(waitPosition);
            // The collider stays off while walking and is enabled only on arrival at the wait
            // position.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            eyesAnimator = eyes.GetComponent<Animator>();

            waitingAngrySound = Random.Range(0.1f, 0.6f);
        }

        void FixedUpdate()
        {
            // While paused, nothing moves or counts down and the walk sound is stopped.
            if (BMGameplayManager.pause)
            {
                if (clientWalk.isPlaying)
                {
                    clientWalk.Stop();
                }
                return;
            }

            if (isMoving)
            {
                // Each axis steps separately. Because moveVector holds absolute components, the
                // step is never negative, and Lerp picks the direction.
                tempPosition.x = BMApplicationData.Lerp(tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed);
                tempPosition.y = BMApplicationData.Lerp(tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed);
                // Adds a vertical bob that depends on the x distance left. It fades to zero at
                // arrival, since sin(0) is 0.
                transform.position = tempPosition + new Vector3(0, Mathf.Sin((tempPosition.x - tempDest.x) * Time.fixedDeltaTime * 140f) * 0.07f, 0f);

                if (clientWalk != null && !clientWalk.isPlaying)
                {
                    clientWalk.Play();
                }

                // Exact comparison works because Lerp snaps to the destination instead of
                // approaching it.
                if ((tempPosition.x == tempDest.x) && (tempPosition.y == tempDest.y))
                {
                    if (Mathf.Approximately(tempPosition.x, waitPosition.x) && Mathf.Approximately(tempPosition.y, waitPosition.y + bodyHeight))
                    {
                        if (clientWalk != null)
                        {
                            clientWalk.Stop();
                        }
                        isWaiting = true;
                        SetLayer(BMCustomer.waitLayer);
                        gameObject.GetComponent<BoxCollider2D>().enabled = true;
                        orderBackground = BMCustomerManager.GetOrderBackground();
                        // The order bubble is placed relative to the customer, with bodyHeight
                        // subtracted back out so it sits at the same height for every body size.
                        orderBackground.transform.localPosition = gameObject.transform.position + new Vector3(-1.7f, 1.20f - bodyHeight + 0.67f, 0f);
                        orderList = orderBackground.GetComponent<BMOrderList>();
                        orderList.SetLayer(BMCustomer.ordersLayer);
                        orderList.Create(customerContainer.GetOrders());
                    }
                    else if (Mathf.Approximately(tempPosition.x, endPosition.x) && Mathf.Approximately(tempPosition.y, endPosition.y + bodyHeight))
                    {
                        if (clientWalk != null)
                        {
                            clientWalk.Stop();
                        }
                        Destroy(gameObject);
                    }

                    isMoving = false;
                }
            }

            // Patience only drains while standing still, and not while a tutorial is active.
            if (!isMoving && waitingTime > 0f)
            {
                if (!Tutorial.IsActive())
                {
                    waitingTime -= Time.fixedDeltaTime;
                }

                if (orderList != null)
                {
                    // During the initial delay waitingTime exceeds startTime, so the clamp keeps
                    // the bar full and green until the delay has passed.
                    float t = Mathf.Clamp01(waitingTime / startTime);
                    orderList.orderFill.material.SetFloat("_cutoff", t);
                    orderList.orderFill.color = Color.Lerp(color_green, color_red, 1f - t);
                }

                // Setting waitingAngrySound to 0 makes the sound play once, when patience drops
                // below half or runs out.
                if (waitingTime <= 0f || (waitingAngrySound > 0f && waitingTime / startTime < 0.5f))
                {
                    waitingAngrySound = 0f;
                    if (customerType == 1)
                    {
                        manager.PlayCatAngry();
                    }
                    else if (customerType == 2)
                    {
                        manager.PlayDogAngry();
                    }
                    else if (customerType == 3)
                    {
                        manager.PlayBearAngry();
                    }
                }

                if (waitingTime / startTime <= 0.15f && Tutorial.availableCustomerTime)
                {
                    if (!Tutorial.IsActive())
                    {
                        Tutorial.StartTutorial(Tutorial.Type.CustomerTime);
                    }
                }

                if (waitingTime <= 0f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LostCustomers).AddValue(1f);
                    BMGameplayManager.lostCustomers++;
                    GoAway();
                }
                else if (BMGameplayManager.GetTimeProgress() >= 1f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LostCustomers).AddValue(1f);
                    BMGameplayManager.lostCustomers++;
                    GoAway();
                }
            }

            // E.g. with 4 faces and ratio 0.6 this is 4 - round(2.4) = 2. At ratio 0 it is 4,
            // which fails the bounds check, so the last face stays shown. Ratios above 1 during
            // the delay give 0 or -1.
            int face = faceTypes - (int)Mathf.Round((waitingTime / startTime) * faceTypes);
            if (currFace != face && face < faceTypes && face >= 0)
            {
                currFace = face;
                faceSprite.sprite = faces[currFace];

                if (currFace == (faces.Length - 1))
                {
                    BMGameplayManager.isAngry = true;
                }
            }

            // animation
            if (eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationsName[0]))
            {
                delayAnim -= Time.fixedDeltaTime;
                if (delayAnim <= 0f)
                {
                    delayAnim = Random.Range(3f, 10f);
                    int id = Random.Range(1, animationsName.Length);
                    eyesAnimator.Play(animationsName[id]);
                }
            }

            blinkDelay -= Time.fixedDeltaTime;
            if (blinkDelay <= 0f)
            {
                blinkDelay = Random.Range(3f, 8f);
                eyesClsed.GetComponent<Animator>().Play(0);
            }
        }

        /// <summary>
        /// Money is clamped at zero even if a dish price is negative.
        /// </summary>
        public void CompleteOrder(BMFoodContainer food)
        {
            money = Mathf.Max(0f, money + food.GetPrice());
            doneOrders++;
            orderList.Destroy(food);

            StatisticsManager.GetStatistics(StatisticsType.CompletedDishes).AddValue(1f);
            if (doneOrders >= orders)
            {
                // Remaining patience fraction: above 0.25 triggers the happy sound, above 0.75
                // counts as fast service and above 0.85 as perfect service.
                float progress = waitingTime / startTime;
                if (progress > 0.25f)
                {
                    if (customerType == 1)
                    {
                        manager.PlayCatHappy();
                    }
                    else if (customerType == 2)
                    {
                        manager.PlayDogHappy();
                    }
                    else if (customerType == 3)
                    {
                        manager.PlayBearHappy();
                    }
                }
                StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).AddValue(1f);
                if (progress > 0.85f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.PerfectService).AddValue(1f);
                }

                if (progress > 0.75f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.FastService).AddValue(1f);
                }

                GoAway();
            }
            else
            {
                SoundsManager.PlaySound(SoundsName.client_serve_dish);
            }

            // For the final dish this runs after GoAway, so the added time does not affect that
            // customer's tip or bonus.
            AddTime(BMUserCareer.GetFulfillOrderTime());
        }

        /// <summary>
        /// Patience can be refilled but never above startTime, so the initial delay cannot be
        /// regained.
        /// </summary>
        public void AddTime(float time)
        {
            waitingTime += time;
            if (waitingTime > startTime)
            {
                waitingTime = startTime;
            }
        }

        /// <summary>
        /// Targets are raised by bodyHeight. The Y arrival checks in FixedUpdate compare against
        /// the same offset.
        /// </summary>
        public void GoTo(Vector2 dest)
        {
            tempDest = dest;
            tempDest.y = dest.y + bodyHeight;
            moveVector.x = Mathf.Abs(tempDest.x - transform.position.x);
            moveVector.y = Mathf.Abs(tempDest.y - transform.position.y);
            moveVector.Normalize();
            isMoving = true;
            isWaiting = false;

            SetLayer(BMCustomer.moveLayer + (placeID * 6));
        }

        /// <summary>
        /// Clears the order UI, pays out through the money container, then walks to the end
        /// position where FixedUpdate destroys the object.
        /// </summary>
        public void GoAway()
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            orderList.DestroyAll();
            Destroy(orderBackground);
            orderBackground = null;

            if (moneyContainer != null)
            {
                moneyContainer.Clear();
                if (money > 0f)
                {
                    float addMoney = 0f;
                    float progress = waitingTime / startTime;
                    float bound = 0.25f;
                    if (progress > bound)
                    {
                        float tipValue = (BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()].tipValue) * (1f - Mathf.Clamp01(BMUserCareer.Dirt - 0.05f) / 2f);
                        // Tip grows linearly from 0 at 25% patience to full at 100%. E.g. progress
                        // 0.85, money 10, tip amount 0, tipValue 0.2, Dirt 0.05 gives ceil(0.8 ×
                        // 10 × 0.2) = 2. Higher dirt cuts tipValue by up to half.
                        addMoney = (int)Mathf.Ceil((progress - bound) * (1f / (1f - bound)) * ((money + BMUserCareer.GetTipAmount()) * tipValue));
                    }
                    BMGameplayManager.AddTipMoney(addMoney);


                    float perfectServiceTime = timerDelay;
                    float fastServicePercentFullTime = startTime / 2f;
                    float perfectServiceBonus = BMUserCareer.customerPerfectServiceBonus;
                    float fastServiceBonus = BMUserCareer.customerFastServiceBonus;
                    float multiplier = 0f;
                    // This reduces to waitingTime >= startTime, so the bonus applies while still
                    // inside the initial delay or after refills have capped patience.
                    if ((perfectServiceTime) >= startTime - (waitingTime - timerDelay ))
                    {
                        multiplier = perfectServiceBonus;
                    }
                    else
                    {
                        // This reduces to waitingTime >= startTime/2 + timerDelay. E.g. startTime
                        // 20 and delay 2 need at least 12 left.
                        if (fastServicePercentFullTime >= startTime - (waitingTime - timerDelay))
                        {
                            multiplier = fastServiceBonus;
                        }
                    }

                    moneyContainer.SetMoney((money + addMoney) * (1f + multiplier));
                    // Passes money without the bonus multiplier, plus the tip, so the manager can
                    // choose the object shown in the slot.
                    moneyContainer.SetContainer(BMCustomerManager.GetObjectForMoney((int)money, (int)addMoney));
                    money = 0f;
                }
                else
                {
                    // With nothing earned, the money slot is marked free immediately.
                    BMCustomerManager.emptyPlace[moneyContainer.GetId()] = true;
                }

                BMGameplayManager.AddCompleteCustomer();

            }
            GoTo(endPosition);
        }

        void SetLayer(int layer)
        {
            bodySprite.sortingOrder = layer;
            headSprite.sortingOrder = layer + 1;
            eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
            eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;
            faceSprite.sortingOrder = layer + 4;
        }

        public void SetManager(BMCustomerManager manager)
        {
            this.manager = manager;
        }

        public void SetPlaceID(int id)
        {
            placeID = id;
        }

        public void HighlightOrder(BMFoodContainer food)
        {
            orderList.HighlightOrder(food);
        }

        public void SetWaitingTime(float time)
        {
            // The customer starts with time + delay of patience, but ratios use time alone. E.g.
            // time 20 and delay 2 start at 22, so the ratio begins at 1.1.
            timerDelay = BMUserCareer.customerTimerDelay;
            waitingTime = time + timerDelay;
            startTime = time;
        }

        public void SetStartPosition(Vector2 pos)
        {
            startPosition = pos;
        }

        public void SetEndPosition(Vector2 pos)
        {
            endPosition = pos;
        }

        public void SetWaitPosition(Vector2 pos)
        {
            waitPosition = pos;
        }

        public void SetMoneyPlace(MoneyContainer moneyContainer)
        {
            this.moneyContainer = moneyContainer;
        }

        public bool IsWaiting()
        {
            return isWaiting;
        }

        /// <summary>
        /// Used for an immediate teardown: removes the order UI and the object without paying out,
        /// walking away or counting the customer as lost.
        /// </summary>
        public void Destroy()
        {
            if (orderList != null)
            {
                orderList.DestroyAll();
            }
            if (orderBackground != null)
            {
                Destroy(orderBackground);
            }
            orderBackground = null;
            if (clientWalk != null)
            {
                clientWalk.Stop();
            }
            Destroy(gameObject);
        }
    }
}

/*
 * Spawns and tracks the customers for one level. Start loads the customer prefabs, sizes the
 * per-slot arrays from moneyContainers, calls Reset, and then builds one dish-ID group for each
 * planned customer from the level's order list. When a slot is free, FixedUpdate runs the spawn
 * timer and goes through TryCreateCustomer or TryCreateBigCustomer to CreateCustomer or
 * CreateBigCustomer, which instantiate the customer, wire it up and give it its orders.
 * customersCounter is the shared cursor into randOrderList: a normal customer takes one group and
 * a big one takes two, and spawning stops once all groups are used. Static fields let other
 * classes get prefab copies through static methods after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck {
  public class BMCustomerManager : MonoBehaviour {

    /// <summary>
    /// One flag per customer slot, indexed like moneyContainers and waitPosition; true means the
    /// slot may take a new customer. CreateCustomer and CreateBigCustomer set it false and Reset
    /// sets every entry true. Being static, it is shared by every instance.
    /// </summary>
    public static bool[]          emptyPlace;
    /// <summary>
    /// Static copies of the inspector prefabs and canvas, filled in Start, so the static getters
    /// below work without an instance reference; they are null until Start runs.
    /// </summary>
    private static GameObject[]   cashObj;
    private static GameObject     orderBG;      //order background
    private static GameObject     canvas;
    private static GameObject     timerPrefab;

    public MoneyContainer[]       moneyContainers;

    public float                  maxBigCustProb = 0.1f;
    public int                    minLevelBigCust = 11;
    /// <summary>
    /// When true, GiveDiffCustomerId tries to avoid a prefab whose body or head sprite is already
    /// shown by a customer in a slot.
    /// </summary>
    public bool                   differentCustomers = true;

    /// <summary>
    /// Indexed by slot id, so its length must match moneyContainers; Start only logs a mismatch.
    /// Start and end positions are picked at random for each customer.
    /// </summary>
    public Vector2[]              waitPosition;
    public Vector2[]              startPosition;
    public Vector2[]              endPosition;

    public string                 customersPath;
    public BMCustomer[]           customers;
    public string                 bigCustomersPath;
    public BMCustomer[]           bigCustomers;
    /// <summary>
    /// Seconds between customers, taken from the level info; createTime counts up toward it in
    /// FixedUpdate.
    /// </summary>
    private float                 createDelay;
    private const float           bigCustOffsetX = -1f;

    public GameObject[]           moneyPrefab;
    public GameObject             orderBackground;
    public GameObject             gameplayCanvas;
    public GameObject             customerTimerPrefab;

    //                              animals sounds

    public AudioSource[]          catVoiceAngry;
    public AudioSource[]          catVoiceHappy;
    public AudioSource[]          bearVoiceAngry;
    public AudioSource[]          bearVoiceHappy;
    public AudioSource[]          dogVoiceAngry;
    public AudioSource[]          dogVoiceHappy;

    private float                 createTime;
    private GameObject[]          availableOrders;
    private BMFoodContainer[]     availableOrdersFC;
    /// <summary>
    /// The customer in each slot, or null when the slot holds none; parallel to emptyPlace.
    /// </summary>
    private BMCustomer[]          customersList;
    /// <summary>
    /// Planned dish-ID groups, one per customer the level allows, consumed in order through
    /// customersCounter.
    /// </summary>
    private CustomerOrder[]       randOrderList;
    /// <summary>
    /// How many groups of randOrderList have been handed out; a big customer takes two.
    /// </summary>
    private int                   customersCounter;

    /// <summary>
    /// Set by CallNextCustomer to skip the rest of the spawn delay; Start clears it, and
    /// FixedUpdate clears it when it goes on to spawn.
    /// </summary>
    private bool                  forceCallCustomer = false;  



    /// <summary>
    /// Set by PrepareForBigGuy and cleared once a big customer is created, so at most one big
    /// customer appears after each Start.
    /// </summary>
    private bool                  bigGuyInScene;
    /// <summary>
    /// The big customer becomes due once customersCounter reaches this value.
    /// </summary>
    private int                   bigGuyNr;

    /// <summary>
    /// Dish IDs for one customer, later resolved through BMMenuCard.GetDish.
    /// </summary>
    public class CustomerOrder {

      public List<int>            orderList = new List<int>();

      public CustomerOrder()
      {

      }

      public void Clear()
      {
        orderList.Clear();
      }

    };



    private void Start() {
      //Load customers from resources
      customers = Resources.LoadAll<BMCustomer>(customersPath);
      foreach (var cust in customers)
        cust.Init();

      //Loading big customers
      bigCustomers = Resources.LoadAll<BMCustomer>(bigCustomersPath);
      foreach (var cust in bigCustomers)
        cust.Init();


      forceCallCustomer = false;
      //Check correct configuration 
      if (moneyContainers.Length != waitPosition.Length)
        Debug.Log("CustomerManager Error!");

      // Per-slot arrays are sized from moneyContainers, so the slot count equals the money
      // container count. They must exist before Reset, which loops over them.
      emptyPlace = new bool[moneyContainers.Length];
      customersList = new BMCustomer[moneyContainers.Length];

      cashObj = new GameObject[moneyPrefab.Length];
      for (int i = 0; i < cashObj.Length; i++)
        cashObj[i] = moneyPrefab[i];


      // Reset must run before randOrderList is built below, because it sets randOrderList to null.
      Reset();



      int selectedLevel = BMUserCareer.GetCurrentLevelID();


      BMUserCareer.UpdateWaitingTime();
      BMUserCareer.UpdateTipAmount();

      BMLevelInfo linfo = BMUserCareer.levelInfo[selectedLevel];

      // One customer per entry in the level's order list. The count goes to the gameplay manager
      // and is lowered by one below if a big customer will take two entries.
      int customerCount = linfo.orderList.Count;
      BMGameplayManager.SetCustomers(customerCount);

      randOrderList = new CustomerOrder[customerCount];
      for (int i = 0; i < customerCount; i++) {          //przejscie po klientach na danym poziomie

        randOrderList[i] = new CustomerOrder();       // stworz grupe orderow
        int orderID = 0;
        // Each level order has maxDishes slots; IDs above 0 are dishes and the rest count as
        // empty, so {3, 0, 5} becomes the list {3, 5}.
        for (int j = 0; j < BMLevelOrder.maxDishes; j++) {                 // przjscie po orderach i dodanie ich to grupy
          orderID = linfo.orderList[i].order[j];
          if (orderID > 0)
            randOrderList[i].orderList.Add(orderID);
        }
      }



      createDelay = BMUserCareer.levelInfo[selectedLevel].customerDelay;
      // Starting two seconds short of the delay brings the first customer about two seconds into
      // the level.
      createTime = createDelay - 2f;
      orderBG = orderBackground;
      canvas = gameplayCanvas;
      timerPrefab = customerTimerPrefab;

      // Reads randOrderList.Length, so it must run after the groups are built.
      PrepareForBigGuy(selectedLevel);

      // A big customer consumes two order groups but counts as one customer.
      if(bigGuyInScene == true)
      BMGameplayManager.SetCustomers(customerCount - 1);



    }


    private void PrepareForBigGuy(int currLevel)
    {
      int levelNr = currLevel + 1;

      // The chance grows linearly with the level number. For example, level index 29 gives levelNr
      // 30; 30 / 60 = 0.5, and 0.5 × maxBigCustProb 0.1 gives a 5% chance.
      float levelPoints = levelNr / 60f;
      float spawnBigCustChance = levelPoints * maxBigCustProb;

      // && binds tighter than ||, so alwaysBigGuyInScene forces a big customer whatever the level
      // and the roll.
      if (levelNr >= minLevelBigCust && spawnBigCustChance >= Random.value || BMConsoleScreen.alwaysBigGuyInScene)
      {
        bigGuyInScene = true;
        // Integer Random.Range excludes its max, so with 10 groups bigGuyNr falls in 0 to 7.
        bigGuyNr = Random.Range(0, randOrderList.Length - 2);
      }
    }

    public void CallNextCustomer()
    {
      // The next FixedUpdate that finds a free slot spawns at once instead of waiting for
      // createDelay.
      forceCallCustomer = true;
    }

    private void FixedUpdate() {

      // Pause halts spawning and also stops createTime from advancing.
      if (BMGameplayManager.pause) return;

      //If tutorial, we don't want to call other customers, we wait for tutorial to get far more customers

      if (Tutorial.IsActive()) {
        // During a tutorial the timer is bypassed. For Milk and Sausage tutorials a customer is
        // put in slot 2 whenever that slot is free; no other tutorial type or slot spawns anyone.
        var tutorialType = Tutorial.GetTutorial().type;

        if (tutorialType == Tutorial.Type.None) return;

        if (tutorialType == Tutorial.Type.Milk && emptyPlace[2])
          CreateCustomer(2);
        else if (tutorialType == Tutorial.Type.Sausage && emptyPlace[2])
          CreateCustomer(2);


        return;
      }


      // Becomes true only while order groups remain and some slot is both flagged empty and has no
      // customer.
      bool emptyPlaceFlag = false;


      //                                  RESET ON LEVEL START CONDITIONS
      if (createTime + 3f < createDelay) {
        bool resetFlag = true;

        for (int i = 0; i < emptyPlace.Length; i++)  // sprawdza - wszystkie custom puste
          if (customersList[i] != null)
            resetFlag = false;

        if (resetFlag)
          createTime = createDelay - 3f;
      }




      //                                   IF NEXT CUSTOMER CAN BE CREATED   
      if (customersCounter < randOrderList.Length)
        for (int i = 0; i < emptyPlace.Length; i++)
          if (emptyPlace[i] && customersList[i] == null) {
            emptyPlaceFlag = true;
            break;
          }




      // IF YES, TRY TO CREATE NEXT CUSTOMER

      if (emptyPlaceFlag) {
        // The timer only runs while a slot is free, so time spent with a full truck doesn't count
        // toward the delay.
        createTime += Time.fixedDeltaTime;

        if (createTime >= createDelay || forceCallCustomer) {

          // No customer spawns within 5 s of the level's max time. Returning here leaves
          // forceCallCustomer set, so a forced call stays pending.
          if (BMGameplayManager.GetLevelTime() + 5f >= BMGameplayManager.GetLevelMaxTime()) //last customers shouldn't appear at the very end
            return;

          forceCallCustomer = false;

          // The timer restarts from a random 0 to 20% head start, so the next wait is between 80%
          // and 100% of createDelay.
          createTime = Random.Range(0f, createDelay * 0.2f); //random delay for nexyt customr



          // Counts the slots TryCreateCustomer will accept: free, and not directly right of a big
          // customer. It can be 0 when the only free slot is beside a big customer, and then
          // nobody is created on this attempt.
          int maxEmpty = 0;

          for (int i = 0; i < emptyPlace.Length; i++)   // zlicza pusta trasy
            if (emptyPlace[i] && customersList[i] == null)
              if (i == 0 || customersList[i - 1] == null || !customersList[i - 1].bigCustomer) // as TryCreateCustomer counts
                maxEmpty++;


          // While a big customer is due, no normal customer is created; if no two neighbouring
          // slots are free, this attempt creates nobody.
          if(CanCreateBigCustomer())
          {
            TryCreateBigCustomer();
          }
          else 
          TryCreateCustomer(maxEmpty);
        }
      }
    }

    private bool CanCreateBigCustomer()
    {
      // True from the moment customersCounter reaches bigGuyNr until a big customer has been
      // created.
      if (bigGuyInScene == false || 
          customersCounter < bigGuyNr)
        return false;

      return true;
    }

    private void TryCreateBigCustomer()
    {
      // Takes the lowest slot i whose right neighbour i + 1 is also free. Only slot i is marked
      // taken; TryCreateCustomer keeps i + 1 free by skipping any slot right of a big customer.
      for (int i = 0; i < emptyPlace.Length - 1; i++)
        if (emptyPlace[i] && customersList[i] == null)
          if (emptyPlace[i + 1] && customersList[i + 1] == null)
          {
            Debug.Log("Empty place id: " + i);
            CreateBigCustomer(i);
            bigGuyInScene = false;
            break;
          }

    }

    private void TryCreateCustomer(int countEmpty)
    {
        // Picks a random rank among the eligible slots and walks them in order: with eligible
        // slots 0, 2 and 3 and a roll of 1, slot 2 is used. The skip rule below must match the
        // count made in FixedUpdate, or the roll could point past the last eligible slot.
        int customerPosition = UnityEngine.Random.Range(0, countEmpty);

        int k = 0;
        for (int i = 0; i < emptyPlace.Length; i++)
        {
          if (emptyPlace[i] && customersList[i] == null)  //jesli miejsce puste i nie ma klienta
          {
            if (i > 0)
              if (customersList[i - 1] != null) //big customers are not allowed to be next to each other
                if (customersList[i - 1].bigCustomer)
                  continue;

            if (k == customerPosition)
            {
              Debug.Log("Empty place id: " + i);
              CreateCustomer(i);
              break;
            }
            k++;
          }
        }
    }

    private void CreateOrders(int dishesPrice, float dishesPerCustomer) {

      float averagePrice = 0f;
      BMFoodContainer foodContainer = null;
      for (int i = 0; i < availableOrders.Length; i++) {
        averagePrice += availableOrdersFC[i].GetPrice();                              
      }

      averagePrice /= availableOrders.Length;

      float dishPerCust = Mathf.Clamp(dishesPerCustomer, 1f, 3f);

      int customerCount = Mathf.FloorToInt(dishesPrice / (averagePrice * dishPerCust));

      BMGameplayManager.SetCustomers(customerCount);

      Debug.Log("Customers Info: " + customerCount + "  " + dishesPrice + " dishes avg: " + averagePrice + "  DishesPerCustomer: " + dishPerCust);

      if (randOrderList != null)
        for (int i = 0; i < randOrderList.Length; i++) {
          randOrderList[i].orderList.Clear();
          randOrderList[i].orderList = null;
          randOrderList[i].Clear();
          randOrderList[i] = null;
        }
      randOrderList = null;

      randOrderList = new CustomerOrder[customerCount];
      for (int i = 0; i < customerCount; i++) {
        randOrderList[i] = new CustomerOrder();
      }



      bool done = false;
      float orderSum = 0f;



      for (int i = 0; i < customerCount; i++) {
        int randomID = UnityEngine.Random.Range(0, availableOrders.Length);
        orderSum += availableOrdersFC[randomID].GetPrice();
        randOrderList[i].orderList.Add(randomID);
      }


      int counter = 0;
      while (!done) {
        counter++;
        if (counter > 1000)
          done = true;

        if (orderSum < dishesPrice) //create new orders
        {
          int minOrderCount = GetMinCustomerOrders();
          if (minOrderCount >= 3) {   //too many orders, weird situation, remove cheapest order
            float cheapestOrder = 0f;

            int customerId = 0;
            int placeId = 0;
            for (int i = 0; i < customerCount; i++)
              for (int j = 0, count = randOrderList[i].orderList.Count; j < count; j++) {
                foodContainer = availableOrdersFC[randOrderList[i].orderList[j]];
                if ((i == 0 && j == 0) || cheapestOrder > foodContainer.GetPrice()) {
                  cheapestOrder = foodContainer.GetPrice();
                  customerId = i;
                  placeId = j;
                }
              }

            orderSum -= availableOrdersFC[randOrderList[customerId].orderList[placeId]].GetPrice();  //remove cheapest order
            randOrderList[customerId].orderList.RemoveAt(placeId);                                   //remove cheapest order




          } else {
            int addNewOrderId = UnityEngine.Random.Range(0, availableOrders.Length);
            List<int> listId = GetOrderListWithParams(minOrderCount, addNewOrderId);
            if (listId.Count > 0) {
              int randomCustId = UnityEngine.Random.Range(0, listId.Count);
              orderSum += availableOrdersFC[addNewOrderId].GetPrice();
              randOrderList[listId[randomCustId]].orderList.Add(addNewOrderId);
            }
          }
        } else if (orderSum >= dishesPrice + averagePrice) // Remove expensive orders
        {
          int maxOrderCount = GetMaxCustomerOrders();
          if (maxOrderCount <= 1) {
            float expensiveOrder = 0f;

            int customerId = 0;
            int placeId = 0;
            for (int i = 0; i < customerCount; i++) {
              for (int j = 0, count = randOrderList[i].orderList.Count; j < count; j++) {
                foodContainer = availableOrdersFC[randOrderList[i].orderList[j]];
                if ((i == 0 && j == 0) || expensiveOrder < foodContainer.GetPrice()) {
                  expensiveOrder = foodContainer.GetPrice();
                  customerId = i;
                  placeId = j;
                }
              }
            }

            int cheaperDishId = SearchCheaperDish(expensiveOrder);
            if (cheaperDishId >= 0) {
              orderSum -= availableOrdersFC[randOrderList[customerId].orderList[placeId]].GetPrice();
              randOrderList[customerId].orderList.RemoveAt(placeId);
              orderSum += availableOrdersFC[cheaperDishId].GetPrice();
              randOrderList[customerId].orderList.Add(cheaperDishId);
            }


          } else {
            List<int> listId = GetOrderListWithMinOrderSize(maxOrderCount);
            if (listId.Count > 0) {
              int randomCustId = UnityEngine.Random.Range(0, listId.Count);
              int customerId = listId[randomCustId];
              int orderCount = randOrderList[customerId].orderList.Count;
              float expensiveOrder = 0f;
              int exOrderPlaceId = 0;

              for (int i = 0; i < orderCount; i++) {
                foodContainer = availableOrdersFC[randOrderList[customerId].orderList[i]];
                if (i == 0 || expensiveOrder < foodContainer.GetPrice()) {
                  expensiveOrder = foodContainer.GetPrice();
                  exOrderPlaceId = i;
                }
              }

              orderSum -= expensiveOrder;
              randOrderList[customerId].orderList.RemoveAt(exOrderPlaceId);
            }
          }
        } else
          done = true;




      }

      Debug.Log("OrderSum: " + orderSum);

    }

    public BMCustomer[] GetCustomerList()
    {
      // Returns the live slot array itself, so entries are null for empty slots and later changes
      // show through.
      return customersList;
    }


    private int GetMinCustomerOrders() {
      int count = 0;
      for (int i = 0; i < randOrderList.Length; i++) {
        if (i == 0 || randOrderList[i].orderList.Count < count)
          count = randOrderList[i].orderList.Count;
      }

      return count;
    }

    private int GetMaxCustomerOrders() {
      int count = 0;
      for (int i = 0; i < randOrderList.Length; i++) {
        if (i == 0 || randOrderList[i].orderList.Count > count)
          count = randOrderList[i].orderList.Count;
      }

      return count;
    }

    private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID) {
      List<int> result = new List<int>();
      for (int i = 0; i < randOrderList.Length; i++) {
        int count = randOrderList[i].orderList.Count;
        if (count <= maxOrderSize && !FindOrderID(randOrderList[i].orderList, notContainsOrderID))
          result.Add(i);
      }

      return result;
    }

    private List<int> GetOrderListWithMinOrderSize(int minOrderSize) {
      List<int> result = new List<int>();
      for (int i = 0; i < randOrderList.Length; i++) {
        int count = randOrderList[i].orderList.Count;
        if (count >= minOrderSize)
          result.Add(i);
      }

      return result;
    }

    private bool FindOrderID(List<int> list, int orderID) {
      for (int i = 0; i < list.Count; i++)
        if (list[i] == orderID)
          return true;

      return false;
    }

    private int SearchCheaperDish(float price) {
      for (int i = 0; i < availableOrdersFC.Length; i++) {
        if (price > availableOrdersFC[i].GetPrice())
          return i;
      }

      return -1;
    }


    /// CUSTOMER CREATION

    public void CreateCustomer(int id) {

      // Marking the slot first keeps FixedUpdate and TryCreateCustomer from choosing it again. id
      // must be a valid slot; the tutorial path calls this directly with slot 2.
      emptyPlace[id] = false;  // blokuje miejsce



      int start = UnityEngine.Random.Range(0, startPosition.Length);
      int end = UnityEngine.Random.Range(0, endPosition.Length);

      int customerID = 0;

      if (Tutorial.IsActive()) {

        var tutorialType = Tutorial.GetTutorial().type;
      }

      // Chooses a prefab whose look differs from the customers already in slots when
      // differentCustomers is on.
      customerID = GiveDiffCustomerId();

      Vector3 startVec = new Vector3(startPosition[start].x, startPosition[start].y, 0f);
      GameObject customerObj = GameObject.Instantiate(customers[customerID].gameObject, startVec, Quaternion.identity);
      BMCustomer newCust = customerObj.GetComponent<BMCustomer>();    // Create new customer
      // The customer is registered in its slot before setup, so from here on the slot counts as
      // occupied.
      customersList[id] = newCust;                                    // Add to Customer List at Index = id

      newCust.SetManager(this);
      newCust.SetPlaceID(id);

      newCust.SetStartPosition(startPosition[start]);
      newCust.SetEndPosition(endPosition[end]);

      newCust.SetWaitPosition(waitPosition[id]);
      newCust.SetMoneyPlace(moneyContainers[id]);


      //Add order

      int orderCount = randOrderList[customersCounter].orderList.Count;
      // Orders come from the group at customersCounter, which is only advanced at the end, so the
      // group and the customer match. Each dish ID is resolved through the menu card.
      newCust.customerContainer.ClearOrders();                               //clear customer orderList
      for (int i = 0; i < orderCount; i++) {                                 // add orders to customer orderList

        BMFoodContainer foodContainer = BMMenuCard.GetInstance().GetDish(randOrderList[customersCounter].orderList[i]).GetComponent<BMFoodContainer>();  //get dish price to calculate money. 
        newCust.customerContainer.AddOrder(foodContainer);
      }


      // Each dish beyond the first adds GetAdditionalTime: for example, a 20 s base, 5 s extra and
      // 3 dishes give 20 + 2 × 5 = 30 s.
      float waitTime = BMUserCareer.GetWaitingTime();
      if (orderCount > 1)
        waitTime += ((orderCount - 1) * BMUserCareer.GetAdditionalTime());


      newCust.SetWaitingTime(waitTime);
      // Sorting needs the full order list, so it comes after every AddOrder.
      SortOrders(newCust);

      customersCounter += 1;




    }

    //customers cant be the same
    private int GiveDiffCustomerId()
    {
      int id = 0;
      bool freeSpot = false;
      int tries = 0;          // when no loaded customer differs from every one in scene, one may repeat

      while (!freeSpot)
      {
        id = Random.Range(0, customers.Length);

        if (differentCustomers && tries++ < customers.Length * 10)
        {
          Sprite bodySP = customers[id].bodySprite.sprite;
          Sprite headSP = customers[id].headSprite.sprite;

          // An id is accepted only when every occupied slot's customer differs from it in both
          // body and head sprite. A match breaks the scan before the last index, so freeSpot stays
          // false and another id is drawn.
          for (int i = 0; i < customersList.Length; i++)
          {
            if (customersList[i] != null)
            {
              if (customersList[i].bodySprite.sprite != bodySP && customersList[i].headSprite.sprite != headSP)
              {

              }
              else break;
            }

            if (i == customersList.Length - 1)
            {
              freeSpot = true;
            }
          }
        }
        else freeSpot = true;
      }

      return id;
    }

    public void CreateBigCustomer(int id)
    {
      emptyPlace[id] = false;  // blokuje miejsce

      int start = UnityEngine.Random.Range(0, startPosition.Length);
      int end = UnityEngine.Random.Range(0, endPosition.Length);

      int customerID = 0;
      if (Tutorial.IsActive())
      {
        var tutorialType = Tutorial.GetTutorial().type;
      }

      // Big customers are drawn from bigCustomers at random, with no check against the looks
      // already in slots.
      customerID = UnityEngine.Random.Range(0, bigCustomers.Length);           //randomize next customer
      Vector3 startVec = new Vector3(startPosition[start].x, startPosition[start].y, 0f);
      GameObject customerObj = GameObject.Instantiate(bigCustomers[customerID].gameObject, startVec, Quaternion.identity);
      BMCustomer mainCust = customerObj.GetComponent<BMCustomer>();    // Create new customer
      // Marking it big makes TryCreateCustomer skip the slot to its right and makes FixedUpdate
      // leave that slot out of its count.
      mainCust.bigCustomer = true;
      customersList[id] = mainCust;                                    // Add to Customer List at Index = id

      mainCust.SetManager(this);
      mainCust.SetPlaceID(id);

      mainCust.SetStartPosition(startPosition[start]);
      mainCust.SetEndPosition(endPosition[end]);

      // bigCustOffsetX moves the customer one unit left on x of slot id's usual wait position.
      mainCust.SetWaitPosition(waitPosition[id] + new Vector2(bigCustOffsetX, 0f));
      mainCust.SetMoneyPlace(moneyContainers[id]);



      mainCust.customerContainer.ClearOrders();

      int orderCountSum = 0;

      // Takes two consecutive order groups. customersCounter must advance between the calls, or
      // the same group would be added twice.
      orderCountSum += AddOrderToBigCustomer(mainCust);
      customersCounter += 1;

      orderCountSum += AddOrderToBigCustomer(mainCust);
      customersCounter += 1;

      // Waiting time uses the dish count of both groups: groups of 2 and 1 dishes give 3 dishes,
      // so base + 2 × additional.
      float waitTime = BMUserCareer.GetWaitingTime();
      if (orderCountSum > 1)
        waitTime += ((orderCountSum - 1) * BMUserCareer.GetAdditionalTime());

      mainCust.SetWaitingTime(waitTime);
      SortOrders(mainCust);

    }

    //Adds order and sums up a count
    private int AddOrderToBigCustomer(BMCustomer customer)
    {
      // Reads the group at the current customersCounter without advancing it; the caller does
      // that.
      int orderCount = randOrderList[customersCounter].orderList.Count;

      for (int i = 0; i < orderCount; i++)                                  
      {                                                                      
        BMFoodContainer foodContainer = BMMenuCard.GetInstance().GetDish(randOrderList[customersCounter].orderList[i]).GetComponent<BMFoodContainer>();  //get dish price to calculate money. 
        customer.customerContainer.AddOrder(foodContainer);
      }

      return orderCount;
    }

    private void SortOrders(BMCustomer customer) {
      int count = customer.customerContainer.GetOrders().Count;

      bool[] sorted = new bool[count];
      int[] types = new int[count];

      BMFoodContainer[] containers = new BMFoodContainer[count];
      for (int i = 0; i < count; i++) {
        sorted[i] = false;

        // The dishes are copied out first because ClearOrders below empties the customer's list.
        containers[i] = customer.customerContainer.GetOrders()[i];

        List<BMIngredient> ingredients = containers[i].GetIngredients();

        // The first Bowl or Milk ingredient decides the type: Bowl gives 0 and Milk gives 1. A
        // dish with neither keeps the array default 0 and sorts with the Bowl dishes.
        for (int j = 0; j < ingredients.Count; j++) {
          if (ingredients[j].type == BMIngredient.Type.Bowl) {
            types[i] = 0;
            break;
          } else if (ingredients[j].type == BMIngredient.Type.Milk) {
            types[i] = 1;
            break;
          }
        }
      }

      customer.customerContainer.ClearOrders();


      // Selection sort by type: each pass takes the lowest unsorted type, and the strict < keeps
      // the earliest index on ties, so equal types stay in order. For example, types {1, 0, 1, 0}
      // give the order 2nd, 4th, 1st, 3rd.
      for (int i = 0; i < count; i++) {
        int bestValue = 1000;
        int bestPosition = 0;

        for (int j = 0; j < count; j++) {
          if (sorted[j] == false && types[j] < bestValue) {
            bestValue = types[j];
            bestPosition = j;
          }
        }

        sorted[bestPosition] = true;
        customer.customerContainer.AddOrder(containers[bestPosition]);
      }

    }


    public void Reset() {
      createTime = 0f;
      customersCounter = 0;
      BMMenuCard menuCard = BMMenuCard.GetInstance();

      // Refreshes which dishes are available before they are copied below.
      menuCard.UpdateAvailableDishes();

      availableOrders = new GameObject[menuCard.GetAvailableSize()];
      availableOrdersFC = new BMFoodContainer[availableOrders.Length];
      int availableIndex = 0;
      // Copies the available dishes, in menu order, into compact arrays, so availableOrders[k] is
      // the k-th available dish, not menu index k.
      for (int i = 0; i < menuCard.dishes.Length; i++) {
        if (menuCard.IsAvailable(i) == true) {
          availableOrders[availableIndex] = menuCard.dishes[i].gameObject;
          availableOrdersFC[availableIndex] = menuCard.dishes[i];
          availableIndex++;
        }
      }

      // Every slot becomes free, and its money container is cleared and given the slot's index as
      // its id.
      for (int i = 0; i < emptyPlace.Length; i++) {
        emptyPlace[i] = true;

        moneyContainers[i].Clear();
        moneyContainers[i].SetId(i);
      }


      // Any customer still in a slot has Destroy called on it.
      for (int i = 0; i < customersList.Length; i++)
        if (customersList[i] != null)
          customersList[i].Destroy();


      // Drops the order groups. A caller must build a new randOrderList before FixedUpdate reads
      // its Length, as Start does.
      if (randOrderList != null)
        for (int i = 0; i < randOrderList.Length; i++) {
          randOrderList[i].orderList.Clear();
          randOrderList[i].orderList = null;
          randOrderList[i].Clear();
          randOrderList[i] = null;
        }
      randOrderList = null;

    }

    #region VOICE

    private void PlayVoice(AudioSource[] voice) {

      // Makes up to 10 random picks and plays the first source that isn't already playing; if
      // every pick is busy, no sound plays this time.
      for (int i = 0; i < 10; i++) {
        int rnd = UnityEngine.Random.Range(0, voice.Length);
        if (!voice[rnd].isPlaying) {
          voice[rnd].Play();
          break;
        }
      }


    }

    public void PlayDogHappy() {
      PlayVoice(dogVoiceHappy);
    }

    public void PlayDogAngry() {
      PlayVoice(dogVoiceAngry);
    }

    public void PlayCatHappy() {
      PlayVoice(catVoiceHappy);
    }

    public void PlayCatAngry() {
      PlayVoice(catVoiceAngry);
    }

    public void PlayBearHappy() {
      PlayVoice(bearVoiceHappy);
    }

    public void PlayBearAngry() {
      PlayVoice(bearVoiceAngry);
    }


    #endregion




    public static GameObject GetOrderBackground() {

      // Works only after Start has set orderBG; each call returns a new instance.
      return GameObject.Instantiate(orderBG);
    }

    //Returns objects (tip or money) depending on value
    public static GameObject GetObjectForMoney(int money, int tip) {
      // Any positive tip gives the second money prefab; zero or a negative tip gives the first.
      if (tip <= 0)
        return GameObject.Instantiate(cashObj[0]);


      return GameObject.Instantiate(cashObj[1]);

    }

    public static GameObject GetCustomerTimer() {
      // Each call makes a new timer as a child of the gameplay canvas set in Start.
      GameObject customerTimer = GameObject.Instantiate(timerPrefab);
      customerTimer.transform.parent = canvas.transform;

      return customerTimer;
    }



    public void DriveAwayCustomer(int id)
    {
      if (customersList[id] != null)
      {
        // An empty slot is ignored, and any exception thrown by GoAway is caught and dropped here.
        try {
          customersList[id].GoAway();
        }
        catch { }
      }
    }

  }
}

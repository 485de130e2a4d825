using UnityEngine;

#region Namespaces

using GalleNo.TimeManagers;

#endregion

namespace GalleNo.FoodTruck
{
public class TutorialSausage : Tutorial
{
#region Variables

    /// <summary>Главный игровой объект. Включается, если туториал активен</summary>
    public GameObject tutorialToPan;
    public GameObject tutorialToPlate;
    public GameObject tutorialToClient;
    /// <summary>Контейнер с сосисками</summary>
    public Creator sausageFridge;
    /// <summary>Сковородки</summary>
    public FryingPan[] fryingPan;
    /// <summary>Тарелки для готовки</summary>
    public Plate[] plates;

    private BMCustomer customer;

#endregion


#region Methods

    public override void Start()
    {
        base.Start();

        tutorialToPan.SetActive(false);
        tutorialToPlate.SetActive(false);
        tutorialToClient.SetActive(false);
    }
    public override void OnStart()
    {
        EventSystem.SetActiveAll(false); // Выключить игровые объекты
        tutorialToPan.SetActive(true);
        sausageFridge.SetActive(true);

        foreach (FryingPan pan in fryingPan) // Показываем сковородки и подготавливаем события
        {
            pan.SetActive(true);
            pan.RemoveAllListeners();

            pan.GetOnPutEvent().AddListener(PutOnPanAction);
        }
    }
    public override void OnStop()
    {
        EventSystem.SetActiveAll(true); // Включить игровые объекты
        EventSystem.SetPauseAll(false); // Убрать паузу с игровых объектов
        tutorialToPan.SetActive(false);
        tutorialToPlate.SetActive(false);
        tutorialToClient.SetActive(false);

        foreach (FryingPan pan in fryingPan)
        {
            pan.RemoveAllListeners();
        }

        foreach (Plate plate in plates)
        {
            plate.RemoveAllListeners();
        }
    }

    private void PutOnPanAction() // Действие события нажатия на сковородку
    {
        tutorialToPan.SetActive(false); // Выключить отображение подсказочного объекта

        foreach (FryingPan pan in fryingPan) // Настраиваем событие окончания готовки на сковородке
        {
            pan.RemoveAllListeners();

            pan.GetOnPrepareEvent().AddListener(EndPrepareAction);
        }
    }
    private void EndPrepareAction() // Действие события окончания готовки на сковородке
    {
        tutorialToPlate.SetActive(true);
        SoundsManager.PlaySound (SoundsName.tutorial_popup);

        foreach (FryingPan pan in fryingPan) // Ставим сковородки на паузу и убираем события
        {
            pan.RemoveAllListeners();
            pan.SetPause(true);
        }

        foreach (Plate plate in plates) // Показывает тарелку, на которую нужно наложить еду и активируем события
        {
            plate.SetActive(plate.foodContainer != null);
            plate.RemoveAllListeners();

            if (plate.foodContainer != null)
            {
                plate.GetOnPutEvent().AddListener(PutOnPlateAction);
            }
        }
    }
    private void PutOnPlateAction() // Действие события наложения еды на тарелку
    {
        tutorialToPlate.SetActive(false);
        tutorialToClient.SetActive(true);
        SoundsManager.PlaySound (SoundsName.tutorial_popup);

        sausageFridge.SetActive(false);
        foreach (FryingPan pan in fryingPan)
        {
            pan.RemoveAllListeners();
            pan.SetPause(false);
            pan.SetActive(false);
        }

        foreach (Plate plate in plates)
        {
            plate.RemoveAllListeners();
        }

        customer = BMGameplayManager.GetInstance().customerManager.GetCustomerList()[2];
        customer.customerContainer.RemoveAllListeners();
        customer.customerContainer.GetOrderCompletedEvent().AddListener(PutPlateOnCustomerAction);
    }
    private void PutPlateOnCustomerAction()
    {
        tutorialToClient.SetActive(false);
        customer.customerContainer.RemoveAllListeners();
        
        StartTutorial(Type.Gratulations);
    }

#endregion
}
}

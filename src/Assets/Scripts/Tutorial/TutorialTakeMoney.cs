/*
 * Runs the money-collecting tutorial step. On start it shows its hint object, disables all
 * event-system objects and re-enables only the money containers, each wired to one listener.
 * Taking money from any container starts the Bowl tutorial. On stop the hint hides, the
 * containers' listeners are cleared and all objects are reactivated.
 */
using UnityEngine;

#region Namespaces

using GalleNo.TimeManagers;

#endregion

namespace GalleNo.FoodTruck
{
public class TutorialTakeMoney : Tutorial
{
#region Variables

    /// <summary>Главный игровой объект. Включается, если туториал активен</summary>
    public GameObject tutorialTakeMoney;
    /// <summary>Контейнеры с деньгами, для которых будут прописываться события</summary>
    public MoneyContainer[] money;

#endregion


#region Methods

    public override void Start()
    {
        base.Start();

        tutorialTakeMoney.SetActive(false);
    }
    public override void OnStart()
    {
        tutorialTakeMoney.SetActive(true);
        EventSystem.SetActiveAll(false);

        foreach (MoneyContainer moneyContainer in money)
        {
            // Clearing listeners first keeps a repeated start from adding MoneyClickAction twice
            // to the same container.
            moneyContainer.RemoveAllListeners();
            moneyContainer.GetOnTakeMoneyEvent().AddListener(MoneyClickAction);
            moneyContainer.SetActive(true);
        }
    }
    public override void OnStop()
    {
        tutorialTakeMoney.SetActive(false);

        foreach (MoneyContainer moneyContainer in money)
        {
            moneyContainer.RemoveAllListeners();
        }

        EventSystem.SetActiveAll(true);
    }

    private void MoneyClickAction()
    {
        StartTutorial(Type.Bowl);
    }

#endregion
}
}

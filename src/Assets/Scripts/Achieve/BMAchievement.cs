using UnityEngine;

namespace GalleNo.FoodTruck
{
    #region Achievment

    /// <summary>Типы достижений</summary>
    public enum AchievementType
    {
        /// <summary>Сделать блюдо</summary>
        Achi_1,

        /// <summary>Обслужить 20 клиентов</summary>
        Achi_2_1,
        /// <summary>Обслужить 50 клиентов</summary>
        Achi_2_2,
        /// <summary>Обслужить 100 клиентов</summary>
        Achi_2_3,

        /// <summary>Сделать улыбку клиенту</summary>
        Achi_3,

        /// <summary>Собрать 50k монет</summary>
        Achi_4_1,
        /// <summary>Собрать 200k монет</summary>
        Achi_4_2,
        /// <summary>Собрать 500k монет</summary>
        Achi_4_3,

        /// <summary>Испечь 10 булочек</summary>
        Achi_5_1,
        /// <summary>Испечь 20 булочек</summary>
        Achi_5_2,
        /// <summary>Испечь 30 булочек</summary>
        Achi_5_3,

        /// <summary>Сделать 20 бургеров</summary>
        Achi_6,

        /// <summary>Обнаружить 10 НЛО</summary>
        Achi_7_1,
        /// <summary>Обнаружить 20 НЛО</summary>
        Achi_7_2,
        /// <summary>Обнаружить 30 НЛО</summary>
        Achi_7_3,

        /// <summary>Открыть холодильник</summary>
        Achi_8,

        /// <summary>Сварить 10 кружек сидра</summary>
        Achi_9,

        /// <summary>Сделать 20 малиновых пирогов</summary>
        Achi_10,
        /// <summary>Сделать 50 малиновых пирогов</summary>
        Achi_11,
        /// <summary>Сделать 100 малиновых пирогов</summary>
        Achi_12,

        /// <summary>Собрать 5 штук</summary>
        Achi_13,
        /// <summary>Собрать 10 штук</summary>
        Achi_14,
        /// <summary>Собрать 20 штук</summary>
        Achi_15,

        /// <summary>Получить 1 звезду за уровень</summary>
        Achi_16_1,
        /// <summary>Получить 2 звезды за уровень</summary>
        Achi_16_2,
        /// <summary>Получить 3 звезды за уровень</summary>
        Achi_16_3,

        /// <summary>Прокачать фургон на 5 уровней</summary>
        Achi_17_1,
        /// <summary>Прокачать фургон на 10 уровней</summary>
        Achi_17_2,
        /// <summary>Прокачать фургон на 15 уровней</summary>
        Achi_17_3,
    }

    /// <summary>Типы статистики</summary>
    public enum StatisticsType
    {
        /// <summary>Время игры</summary>
        PlayTime,
        /// <summary>Приготовленные блюда</summary>
        CompletedDishes,
        /// <summary>Брошенные блюда</summary>
        FailedDishes,
        /// <summary>Использованные ингредиенты</summary>
        UsedIngredients,
        /// <summary>Обслуженные клиенты</summary>
        ServedCustomers,
        /// <summary>Упущенные клиенты</summary>
        LostCustomers,
        /// <summary>Быстрое обслуживание</summary>
        FastService,
        /// <summary>Идеальное обслуживание</summary>
        PerfectService,
        /// <summary>Уровни на 1 звезду</summary>
        LevelOneStar,
        /// <summary>Уровни на 2 звезды</summary>
        LevelTwoStars,
        /// <summary>Уровни на 3 звезды</summary>
        LevelThreeStars,
        /// <summary>Деталей собрано</summary>
        DonatedGadgets,
    }

    #endregion
    #region Rewards

    /// <summary>Типы наград</summary>
    public enum RewardType
    {
        /// <summary>Деньги</summary>
        Coins,
    }

    #endregion
}

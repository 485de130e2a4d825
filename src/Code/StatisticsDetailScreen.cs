/*
 * Writes one statistic, looked up by id, into this object's Text in Start, either as a whole
 * number or as hours and minutes. A missing statistic leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GalleNo.FoodTruck {
    public class StatisticsDetailScreen: MonoBehaviour {
        public int id;

        public Type type;

        public enum Type {
            IntValue,
            Time
        }

        void Start() {
            Text label = GetComponent<Text>();
            Statistics statistics = StatisticsManager.GetStatistics(id);
            if (statistics == null)
                return;

            // int
            if (type == Type.IntValue) {
                label.text = "" + (int)statistics.GetValue();
            }
            // time
            else if (type == Type.Time) {
                // 3725 seconds gives hour 1 and minute 125 / 60 = 2, so the label shows "1:02".
                // Leftover seconds are dropped and hours are not padded.
                int seconds = (int)statistics.GetValue();
                int hour = seconds / 3600;
                int minute = (seconds % 3600) / 60;
                label.text = hour + ":" + minute.ToString("00");
            }

        }
    }
}

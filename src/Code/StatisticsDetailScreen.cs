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
            Text compo = GetComponent<Text>();
            Statistics s = StatisticsManager.GetStatistics(id);
            if (s == null)
                return;

            // int
            if (type == Type.IntValue) {
                compo.text = "" + (int)s.GetValue();
            }
            // time
            else if (type == Type.Time) {
                int val = (int)s.GetValue();
                int hour = val / 3600;
                int minute = (val % 3600) / 60;
                compo.text = hour + ":" + minute.ToString("00");
            }

        }
    }
}

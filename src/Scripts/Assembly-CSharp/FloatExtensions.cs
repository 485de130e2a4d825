using System;
using System.Globalization;

namespace GalleNo.FoodTruck {
    public static class FloatExtensions {
        // A price or an amount of money as shown: whole coins.
        public static string ToCoins(this float value) {
            return ((long)Math.Round(value, MidpointRounding.AwayFromZero)).ToString(CultureInfo.InvariantCulture);
        }
    }
}

/// <summary>
/// Creator subclass that adds nothing, so it behaves as a plain Creator.
/// </summary>
public class Carrot : GalleNo.FoodTruck.Creator {
}

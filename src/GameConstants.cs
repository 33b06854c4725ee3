public static class GameConstants
{
    // The door DoorOpenBtnPressed opens.
    public static int HouseNo;
}

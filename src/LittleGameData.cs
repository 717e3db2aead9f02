/// <summary>
/// Static ad counters and a start time, shared without any instance.
/// </summary>
public class LittleGameData {
    public static int Game_Car_Ads_Num;
    public static float Game_Start_Time;

    public static int Game_BreakOut_Ads_Num = 0;
}

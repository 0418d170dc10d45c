using System.Linq;

/// <summary>
/// The game state that is read and written across scenes. Vehicle strings hold one char per
/// vehicle, '1' meaning unlocked.
/// </summary>
public static class StaticVariables
{
	public static eGameState mGameState;
	public static eMODE mMode;
	public static eCONTROLS mControlState;

	public static int iCurrentLevel = 1;
	public static int iTotalLevels = 15;
	public static int iUnlockLevels = 1;
	public static int iTotalCoins = 0;
	public static int iSoundStatus = 1;
	public static int sv_icurrentCar = 0;
	public static string str_SceneToLoad;

	public static string strUnlockedVehicles = "1" + new string('0', 44);
	public static string strUnlockedVehiclesRef = new string('1', 45);

	// Coins given by the five coin packs and by the shop's video.
	public static int _ShopCoin1 = 5000;
	public static int _ShopCoin2 = 12000;
	public static int _ShopCoin3 = 30000;
	public static int _ShopCoin4 = 70000;
	public static int _ShopCoin5 = 150000;
	public static int _WatchVideoShop = 500;

	// Price and videos needed per vehicle: the garage's class base times the index, and three
	// videos each.
	public static int[] _BuyCost = Enumerable.Range(0, 45).Select(i => new[] { 3600, 6300, 7200, 8100, 9000 }[i / 10] * i).ToArray();
	public static int[] _VideoCount = Enumerable.Repeat(3, 45).ToArray();

	public static int comingFrom;
	public static bool isShowLevelsPage;
}

/// <summary>
/// Named actions a button can request: sign-in, leaderboards, score and achievement submission,
/// video ads, ten coin packs, sharing, free-cash sources, unlocks and login. With no explicit
/// values, each member's integer is its position.
/// </summary>
public enum eBUTTON_CALL_STATE {
	None,

	SignIn,
	ShowLeaderboard,
	ShowAchievement,

	SubmitScore,
	SubmitAchievement,

	PromoCode,
	RewardVideoAds,

	CoinVideoAds,
	ResumeVideoAds,
	CharacterUnlockVideoAds,
	ShopVideoAds,


	Discount,
	CoinPack1,
	CoinPack2,
	CoinPack3,
	CoinPack4,
	CoinPack5,
	CoinPack6,
	CoinPack7,
	CoinPack8,
	CoinPack9,
	CoinPack10,
	MoreGames,
	FBShare,
	FBLike,
	Share_Normal,
	Rate,
	WhatsAppShare,
	FreeCash_GPlus,
	FreeCash_FB,
	FreeCash_twitter,
	FreeCash_Youtube,
	FreeCash_Insta,

	NoAds,
	UnlockAllLevels,
	UnlockAllUpgrades,
	UnlockAllLevelsAndUpgrades,

	FB_Share_NEWSDK,

	Unlock_SP1,
	Unlock_SP2,
	Unlock_SP3,
	Unlock_SP4,

	FreeCash_GiftBox,

	FBLogin
}

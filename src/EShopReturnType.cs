/// <summary>
/// Where the shop's back button leads: the main menu or the game.
/// </summary>
public enum EShopReturnType
{
	ESRT_MainMenu,
	ESRT_Game
}

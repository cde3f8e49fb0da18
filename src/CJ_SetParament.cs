/// <summary>
/// 成就 list of the player info panel (PlayerInfo.CJScript); nothing fills it yet.
/// </summary>
public class CJ_SetParament : CopyItem.Root_SetParament
{
}

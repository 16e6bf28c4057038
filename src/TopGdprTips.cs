/// <summary>
/// The consent tips bar under the name the game's static calls use; see GdprTipsScript.
/// </summary>
public class TopGdprTips : GdprTipsScript
{
}

/// <summary>
/// 本地化字符串: the "@" keys of the code and of the labels named after them; {0} where the code
/// formats a value in.
/// </summary>
public class StringsTemplate : DataTemplate<StringsTemplate>
{
    public string text;

    /// <summary>
    /// Runs once, on the first Dic or Tem call; each key must be new, since Dictionary.Add throws
    /// on a duplicate.
    /// </summary>
    protected override void Fill()
    {
        // Tem matches the whole key, so Tem("@1001") finds this row, while Tem("@", 1001) joins to
        // "@:1001" and gets null.
        Add("@1001").text = "Perfect!";
        Add("@1002").text = "Tap to drop";
        Add("@1003").text = "Great!";
        Add("@1004").text = "Bounce!";
        Add("@1005").text = "Combo x{0}";
        Add("@1006").text = "Level {0}";
        Add("@1007").text = "{0}m";
        Add("@1008").text = "Bonus Level";
        Add("@1009").text = "Settings";
        // The % is plain text after the slot, so 40 put in {0} reads "40% completed".
        Add("@1010").text = "{0}% completed";
        Add("@1011").text = "Tap to restart";
        Add("@1012").text = "Watch a video to continue";
        Add("@1013").text = "New Record";
        Add("@1014").text = "Best: {0}";
        Add("@1015").text = "Log in {0} days to unlock";
        Add("@1016").text = "New skin unlocked!";
        Add("@1017").text = "Use it";
        Add("@1018").text = "Later";
        Add("@1019").text = "Level {0} complete!";
        Add("@1020").text = "Tap to drop the ball onto the disc";
        Add("@1021").text = "Hit the middle of a disc to bounce higher";
        Add("@1022").text = "Hit the middle again for a combo";
        Add("@1023").text = "Bouncing discs throw you highest";
    }
}

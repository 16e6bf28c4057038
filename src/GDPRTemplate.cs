/// <summary>
/// 隐私同意页文字: the texts of the consent pages, found by the "@" names of their Text objects.
/// </summary>
public class GDPRTemplate : DataTemplate<GDPRTemplate>
{
    /// <summary>
    /// The string placed into the Text object whose name matches this row's key.
    /// </summary>
    public string text;

    protected override void Fill()
    {
        // The page title. The body text and the "Accept" and "Learn more" buttons follow it.
        Add("@2001").text = "We care about your privacy";
        Add("@2002").text = "We and our partners use device identifiers to measure how the game is played and to show ads that suit you. You can change your choice at any time in the settings.";
        Add("@2003").text = "Accept";
        Add("@2004").text = "Learn more";
        Add("@2005").text = "How we use your data";
        Add("@2006").text = "Analytics help us improve the game. Advertising keeps the game free: our partners may use your device identifier to choose the ads you see.";
        Add("@2007").text = "Manage settings";
        Add("@2008").text = "Privacy settings";
        Add("@2009").text = "Analytics";
        Add("@2010").text = "Let us measure how the game is played.";
        Add("@2011").text = "Personalised advertising";
        Add("@2012").text = "Let our partners choose ads that suit you.";
        Add("@2013").text = "Save";
        // The texts from "@2014" to "@2017" make up the confirm step: a warning about what
        // refusing means, then Back and Confirm.
        Add("@2014").text = "Are you sure?";
        Add("@2015").text = "Without your consent you will still see ads, but they will be less relevant to you, and we cannot improve the game from how it is played.";
        Add("@2016").text = "Back";
        Add("@2017").text = "Confirm";
        Add("@2018").text = "Privacy Policy";
    }
}

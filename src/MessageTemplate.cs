/// <summary>
/// 本地推送文字: the reminders set when the app goes to the background.
/// </summary>
public class MessageTemplate : DataTemplate<MessageTemplate>
{
    public string Text;

    protected override void Fill()
    {
        Add("notify:nextday").Text = "Your ball is waiting. Come back and bounce higher!";
        Add("notify:thirdday").Text = "New heights are waiting for you. Can you beat your best?";
        Add("notify:fourthday").Text = "Log in to unlock new ball skins!";
    }
}

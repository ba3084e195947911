using System.Collections.Generic;

/// <summary>
/// The result screen's share button, with the icons of the service it posts to.
/// </summary>
public class NormalTweetButton : Cross.Android.TweetButton
{
	public List<UISprite> socialIconList = new List<UISprite>();
}

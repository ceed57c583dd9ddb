// Stand-in for the game's store/social links plug-in (Manager_PlugIn): the store, blog, Facebook page, Twitter page and QnA addresses are settings (placeholders by default); sharing a screenshot posts nothing.
using UnityEngine;

public class Manager_PlugIn : MonoBehaviour
{
	public static string AppDownloadURL = "https://store.example.invalid/app";
	public static string BlogURL = "https://blog.example.invalid/";
	public static string FacebookURL = "https://facebook.example.invalid/page";
	public static string TwitterURL = "https://twitter.example.invalid/page";
	public static string QnAURL = "https://support.example.invalid/qna";

	static Manager_PlugIn _instance;
	public static Manager_PlugIn instance { get { return ServiceSupport.Get(ref _instance); } }

	void Awake()
	{
		ServiceSupport.Claim(ref _instance, this);
	}

	public static string GetAppDownloadURL() { return AppDownloadURL; }
	public static string GetBlogURL() { return BlogURL; }
	public static string GetFacebookURL() { return FacebookURL; }
	public static string GetTwitterURL() { return TwitterURL; }
	public static string GetURLQnA() { return QnAURL; }

	public void ShareScreenShot(string message) { }
}

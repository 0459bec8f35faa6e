/*
 * Posts to Twitter and Facebook through plugin singletons, logging in first while the matching
 * static authenticated flag is false. Each request saves its payload in fields. After a successful
 * login, the auth callback sets the flag and replays the post with those saved fields. Plugin
 * callbacks are attached in OnEnable and removed in OnDisable. Results reach outside listeners
 * through four static events, each raised only when it has subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnsManager : MonoSingleton<SnsManager> {
	
	/// <summary>
	/// Static and only ever set to true, so after one success later posts skip login for as long as
	/// the class stays loaded.
	/// </summary>
	private static bool IsTwitterAuntifivated = false;
	private static bool IsFacebookAuntifivated = false;

	private Texture2D mTwitterImage;
	private string mTwitterCaption = string.Empty;
	private string mTwitterMessage = string.Empty;


	private string facebook_Link = string.Empty;
	private string facebook_LinkName = string.Empty;
	private string facebook_LinkCaption = string.Empty;
	private string facebook_LinkDesc = string.Empty;
	private string facebook_Image = string.Empty;

	void Start () {
		// Unity runs OnEnable before Start, so the handlers are already attached when Init is
		// called.
		AndroidTwitterManager.Instance.Init ();
		SPFacebook.Instance.Init ();
	}

	void OnEnable () {

		AndroidTwitterManager.Instance.OnTwitterInitedAction += OnTwitterInitedAction;
		AndroidTwitterManager.Instance.OnAuthCompleteAction  += OnAuthCompleteAction;
		AndroidTwitterManager.Instance.OnPostingCompleteAction += OnPostingCompleteAction;

		SPFacebook.OnInitCompleteAction += OnFacebookInit;
		SPFacebook.OnPostingCompleteAction += OnFacebookPost;

	}

	void OnDisable () {

		AndroidTwitterManager.Instance.OnTwitterInitedAction -= OnTwitterInitedAction;
		AndroidTwitterManager.Instance.OnAuthCompleteAction  -= OnAuthCompleteAction;
		AndroidTwitterManager.Instance.OnPostingCompleteAction -= OnPostingCompleteAction;

		SPFacebook.OnInitCompleteAction -= OnFacebookInit;
		SPFacebook.OnPostingCompleteAction -= OnFacebookPost;
	}

	public void TwitterPostScreenshot(string caption, string message, Texture2D tex) {
		mTwitterImage = tex;
		mTwitterCaption = caption;
		mTwitterMessage = message;
		StartCoroutine(PostTWScreenshot());
	}

	/// <summary>
	/// The Twitter auth callback calls this overload to retry with the stored message and image.
	/// </summary>
	public void TwitterPostScreenshot(string message, Texture2D tex) {
		mTwitterImage = tex;
		mTwitterMessage = message;
		StartCoroutine(PostTWScreenshot());
	}

	private IEnumerator PostTWScreenshot()
	{
		// The post waits for the end of the frame; when not authenticated, it only starts
		// authentication, and OnAuthCompleteAction reposts on success.
		yield return new WaitForEndOfFrame();

		if (!IsTwitterAuntifivated)
		{
			AndroidTwitterManager.Instance.AuthenticateUser();
		}
		else
		{
			SPTwitter.Instance.Post(mTwitterMessage, mTwitterImage);
		}
	}

	public void FacebookTextSend ( string link, string linkName, string linkCaption, string linkDescription, string picture ) {

		// Before login, the payload is saved and an auth handler is attached; OnFacebookAuth
		// detaches it and resends with the saved values.
		if (!IsFacebookAuntifivated)
		{
			SPFacebook.OnAuthCompleteAction += OnFacebookAuth;
			SPFacebook.Instance.Login();

			facebook_Link = link;
			facebook_LinkName = linkName;
			facebook_LinkCaption = linkCaption;
			facebook_LinkDesc = linkDescription;
			facebook_Image = picture;
		}
		else
		{
			// The empty strings fill FeedShare parameters this class does not supply.
			SPFacebook.Instance.FeedShare(string.Empty, link, linkName, linkCaption, linkDescription, picture, string.Empty, string.Empty, string.Empty);
		}
	}

	private void OnTwitterInitedAction(TWResult result) {
	}

	private void OnAuthCompleteAction(TWResult result) {

		// The flag is set before reposting, so PostTWScreenshot takes the posting branch instead
		// of authenticating again.
		if ( result.IsSucceeded) {
			IsTwitterAuntifivated = true;
			TwitterPostScreenshot(mTwitterMessage, mTwitterImage);
		} else {
			if ( TwitterPostFail != null ) {
				TwitterPostFail();
			}
		}
	}

	private void OnPostingCompleteAction(TWResult result) {
		if(result.IsSucceeded) {
			if ( TwitterPostFinished != null ) {
				TwitterPostFinished();
			}
		} else {
			if ( TwitterPostFail != null ) {
				TwitterPostFail();
			}
		}
	}

	private void HandleOnTwitterPostResult (SA.Common.Models.Result res) {

		if(res.IsSucceeded) {
			if ( TwitterPostFinished != null ) {
				TwitterPostFinished();
			}
		} else {
			if ( TwitterPostFail != null ) {
				TwitterPostFail();
			}
		}
	}

	/// <summary>
	/// A session already logged in at init marks Facebook as authenticated, so FacebookTextSend can
	/// share directly.
	/// </summary>
	private void OnFacebookInit() {
		if (SPFacebook.Instance.IsLoggedIn)
		{
			IsFacebookAuntifivated = true;
		}
	}
	
	private void OnFacebookAuth(FB_Result res) {
		// The handler removes itself, so a later auth completion does not resend the stored
		// payload.
		SPFacebook.OnAuthCompleteAction -= OnFacebookAuth;

		if (SPFacebook.Instance.IsLoggedIn)
		{
			// Setting the flag before the call makes FacebookTextSend take the FeedShare branch
			// rather than logging in again.
			IsFacebookAuntifivated = true;

			FacebookTextSend(facebook_Link, facebook_LinkName, facebook_LinkCaption, facebook_LinkDesc, facebook_Image);
		}
		else
		{
			if(FacebookPostFail != null) {
				FacebookPostFail();
			}
		}
	}
	
	private void OnFacebookPost(FB_PostResult res) {
		if(res.IsSucceeded) {
			if(FacebookPostFinished != null) {
				FacebookPostFinished();
			}
		} else {
			if(FacebookPostFail != null) {
				FacebookPostFail();
			}
		}
	}

	/// <summary>
	/// Listeners subscribe on the class itself, since these events are static and are not tied to
	/// the singleton instance.
	/// </summary>
	public static event System.Action FacebookPostFinished;
	public static event System.Action FacebookPostFail;
	public static event System.Action TwitterPostFinished;
	public static event System.Action TwitterPostFail;
}

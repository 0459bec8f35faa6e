/*
 * Sets up an ad library from a Unity scene. Start initializes BC21ADLib with a domain, portrait
 * orientation and a 720x1280 canvas, then asks the BecomeAdPlugin singleton to initialize for the
 * same domain. OnEnable and OnDisable attach and detach initAdComplete on the plugin's static
 * InitAdComplete event, so this component hears about completion only while it is enabled. On a
 * successful completion it requests the front and icon ads and shows the main banner. Public
 * methods request single ad kinds, or switch orientation and canvas size on demand.
 */
using UnityEngine;

public class BC21ADLibSample : MonoBehaviour
{
	void Start()
	{
		//Basic Init
		//@Param 1 : Game Domain
		//@Param 2 : Screen Orientation ( Portrait / Landscape )
		//@Param 3 : Canvas Size
		BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2(720, 1280), true, true);
		Singleton<BecomeAdPlugin>.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY);

	}

	void Update()
	{
		// Unity also reports the Android back button as Escape, so the back button requests the
		// end ad too.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BC21ADLib.ReqADEnd();
		}
	}

	void OnEnable()
	{
		BecomeAdPlugin.InitAdComplete += initAdComplete;
	}

	void OnDisable()
	{
		BecomeAdPlugin.InitAdComplete -= initAdComplete;
	}

	private void initAdComplete(bool flag)
	{
		if (flag == true)
		{
			// The front and icon requests also need isInitSuccess, but the banner below depends
			// only on flag and is shown even when these requests are skipped.
			if (Singleton<BecomeAdPlugin>.Instance.isInitSuccess == true)
			{
				//Front ADBall
				BC21ADLib.ReqADFront(ClosedAdFrontDel, true);

				//Mid ADIcon
				BC21ADLib.ReqADIcon(true);
			}

			Singleton<BecomeAdPlugin>.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		}
	}

	/// <summary>
	/// Close callback given to ReqADFront. isTitle is fixed to true, so only the main banner branch
	/// runs.
	/// </summary>
	static void ClosedAdFrontDel()
	{
		bool isTitle = true;

		if (isTitle == true)
		{
			Singleton<BecomeAdPlugin>.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		}
		else
		{
			Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		}
	}

	public void InitDomain(int domain)
	{
		BC21ADLib.domain = (BC21ADLib.Domain)domain;
	}

	/// <summary>
	/// The int is cast to Orientation as given. The resolution choice treats 0 as portrait 720x1280
	/// and every other value as 1280x720.
	/// </summary>
	public void InitOri(int ori)
	{
		BC21ADLib.orientation = (BC21ADLib.Orientation)ori;

		if (ori == 0)
		{
			BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);
		}
		else
		{
			BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);
		}
	}

	public void Front()
	{
		BC21ADLib.ReqADFront(ClosedAdFrontDel, true);
	}

	public void Mid()
	{
		// Makes the same position-animated request as Mid4AniPos.
		BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
	}

	public void Mid4AniPos()
	{
		BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
	}

	public void Mid4AniScale()
	{
		BC21ADLib.ReqADMid(BC21ADLib.AniType.scale);
	}

	public void Icon()
	{
		BC21ADLib.ReqADIcon(true);
	}

	public void IconInGame()
	{
		BC21ADLib.ReqADIngameIcon(new Vector2(-280f, 560f));
	}

	public void EndPort()
	{
		// Orientation and reference resolution are both set before ReqADEnd is called.
		BC21ADLib.orientation = BC21ADLib.Orientation.portrait;
		BC21ADLib.Cs.referenceResolution = new Vector2(720, 1280);

		BC21ADLib.ReqADEnd();
	}

	public void EndLand()
	{
		BC21ADLib.orientation = BC21ADLib.Orientation.landscape;
		BC21ADLib.Cs.referenceResolution = new Vector2(1280, 720);

		BC21ADLib.ReqADEnd();
	}

	public void HideAD()
	{
		BC21ADLib.HideADIcon();
	}
}

using UnityEngine;

public class URLButton : MonoBehaviour
{
	private void Awake()
	{
		this.bundle = Application.bundleIdentifier;
	}

	private void SetCompanyName()
	{
		// The identifier must have at least 15 characters, or Substring throws. For example,
		// "com.blockygames.x" yields "com.blockygames". A prefix that matches no case leaves
		// companyName as it was, which is null on first use.
		string prefix = this.bundle.Substring(0, 15);
		switch (prefix)
		{
		case "com.gamemaveric":
			this.companyName = "Sample+Studio+One";
			break;
		case "com.blockygames":
			this.companyName = "Sample+Studio+Two";
			break;
		case "com.jackpotgame":
			this.companyName = "Sample+Studio+Three";
			break;
		case "com.wildanimals":
			this.companyName = "Sample+Studio+Four";
			break;
		case "com.games3dhere":
			this.companyName = "Sample+Studio+Five";
			break;
		}
	}

	public void FreeGamesBtn()
	{
		this.SetCompanyName();
		if (Debug.isDebugBuild)
		{
			Debug.Log(this.companyName);
		}
		Application.OpenURL("market://search?q=pub:" + this.companyName);
	}

	public void RateUs()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(this.bundle);
		}
		Application.OpenURL("market://details?id=" + this.bundle);
	}

	private string bundle;

	private string companyName;
}

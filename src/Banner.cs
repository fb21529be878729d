/*
 * Shows the GameManager banner texture for bannerID on this object's UITexture, retrying every
 * frame until one exists, and on click opens that banner's ad URL unless it is empty.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Banner")]
public class Banner : MonoBehaviour {
	
	public int bannerID = 1;
	
	private bool textureSet = false;

	// Use this for initialization
	void Start () {
		LoadTexture();
	}
	
	void Update()
	{
		if( textureSet == false )
		{
			LoadTexture();
		}
	}
	
	void LoadTexture()
	{
		if( Singleton<GameManager>.Instance.GetBannerTexture(bannerID) != null )
		{
			UITexture texture = GetComponent<UITexture>();		
			texture.mainTexture = Singleton<GameManager>.Instance.GetBannerTexture(bannerID);
			texture.MakePixelPerfect();
			// Ends the retries in Update.
			textureSet = true;
		}
	}
	
	void OnClick()
	{
		string url = Singleton<GameManager>.Instance.GetAdURL(bannerID);
		
		if( url != string.Empty )
			Application.OpenURL( url );
	}
}

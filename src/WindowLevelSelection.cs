/*
 * Level-selection screen that shows a bottom banner ad while open. It adds up the medals earned
 * over 20 levels and shows them against the maximum of 60, three per level.
 */
using UnityEngine;

public class WindowLevelSelection : MonoBehaviour
{
	#region UNITY_METHODS
	public UILabel medalCount;
	
	private void Start()
	{
		AdMobAndroid.createBanner ("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		
		int medalTotal = 0;
		for(int i = 0; i< 20; i++)
		{
			medalTotal +=  PlayerInfo.levelScore[i];
		}
		medalCount.text = medalTotal.ToString() + "/" + (3 * 20).ToString();
	}
	
	private void OnDestroy()
	{
		AdMobAndroid.destroyBanner ();
	}
	#endregion
}

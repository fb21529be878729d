/*
 * Sets up a level button at start: a lock sprite if levelIndex is beyond
 * PlayerInfo.currentUnlockedLevel, otherwise three visible medals, of which as many as the level's
 * stored score are renamed medalSmall. Clicking an unlocked level loads it through GameManager and
 * destroys parentWindow.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Play Level")]
public class ButtonPlay : MonoBehaviour {
	
	public GameObject parentWindow;
	public int levelIndex;
	public GameObject lockedSprite;
	public UISprite medalSprite01;
	public UISprite medalSprite02;
	public UISprite medalSprite03;
	
	void Start()
	{
		if( PlayerInfo.currentUnlockedLevel < levelIndex )
		{
			lockedSprite.SetActiveRecursively(true);
			medalSprite01.gameObject.SetActiveRecursively(false);
			medalSprite02.gameObject.SetActiveRecursively(false);
			medalSprite03.gameObject.SetActiveRecursively(false);
		}
		else
		{
			lockedSprite.SetActiveRecursively(false);
			medalSprite01.gameObject.SetActiveRecursively(true);
			medalSprite02.gameObject.SetActiveRecursively(true);
			medalSprite03.gameObject.SetActiveRecursively(true);
		}
						
		// levelScore is indexed from zero while levelIndex counts from one, so level 3 reads
		// levelScore[2]; any score other than 1, 2 or 3 renames no medal.
		if( PlayerInfo.levelScore[levelIndex-1] == 3 )
		{
			medalSprite01.spriteName = "medalSmall";
			medalSprite02.spriteName = "medalSmall";
			medalSprite03.spriteName = "medalSmall";
		}
		else if( PlayerInfo.levelScore[levelIndex-1] == 2 )
		{
			medalSprite01.spriteName = "medalSmall";
			medalSprite02.spriteName = "medalSmall";
		}
		else if( PlayerInfo.levelScore[levelIndex-1] == 1 )
		{
			medalSprite01.spriteName = "medalSmall";
		}
	}
	
	void OnClick()
	{
		if( PlayerInfo.currentUnlockedLevel >= levelIndex )
		{
			Singleton<GameManager>.Instance.LoadLevel(levelIndex);
			Destroy( parentWindow );	
		}				
	}
}

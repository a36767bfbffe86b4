/*
 * Handlers for menu buttons. One group loads stage scenes through the scene transition helper; the
 * other only stores weapon IDs in GameSaveManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {

	public void S1Boss()
	{
		// Each scene name must match a scene in the build, or loading it fails.
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Boss_Pete");
	}
	public void S2Boss()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Boss_Smellz");
	}
	public void S3Boss()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Boss_Polly");
	}
	public void S1Escape()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Escape");
	}
	public void S2Escape()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Escape");
	}
	public void S3Escape()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Escape");
	}

	public void S1Gather()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Gather");
	}
	public void S2Gather()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Gather");
	}
	public void S3Gather()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Gather");
	}

	public void S1Endless()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1EndlessMode");
	}
	public void S2Endless()
	{
	}
	public void S3Endless()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3EndlessMode");
	}

	public void S1Level1()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Level1");
	}
	public void S1Level2()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Level2");
	}
	public void S1Level3()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage1_Level3");
	}
	public void S2Level1()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Level1");
	}
	public void S2Level2()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Level2");
	}
	public void S2Level3()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage2_Level3");
	}
	public void S3Level1()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Level1");
	}
	public void S3Level2()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Level2");
	}
	public void S3Level3()
	{
		PriraDor.TCSceneTransitionHelper.Instance.StartLoadingScene("Stage3_Level3");
	}

	/// <summary>
	/// These setters change memory only. The IDs reach disk on the next save, such as the one
	/// GameSaveManager runs when this scene unloads.
	/// </summary>
	public void Basic()
	{
		GameSaveManager.Instance.CurrentPrimaryWeaponID = "Basic Cannon";
	}
	public void Vulcan()
	{
		// Each string must match a case in GunSpriteManager's switch exactly, or no gun is shown
		// for it.
		GameSaveManager.Instance.CurrentPrimaryWeaponID = "Vulcan Repeater";
	}
	public void TriShot()
	{
		GameSaveManager.Instance.CurrentPrimaryWeaponID = "Tri Shot";
	}
	public void Boomerang()
	{
		GameSaveManager.Instance.CurrentPrimaryWeaponID = "Boomerang";
	}

	public void DumbfireRockets()
	{
		GameSaveManager.Instance.CurrentSecondaryWeaponID = "Dumbfire Rockets";
	}
	public void Parrot()
	{
		GameSaveManager.Instance.CurrentSecondaryWeaponID = "Parrot Launcher";
	}
	public void HeavyCannon()
	{
		GameSaveManager.Instance.CurrentSecondaryWeaponID = "Heavy Cannon";
	}
	public void BubbleShield()
	{
		// GunSpriteManager hides every secondary gun for this ID and shows none.
		GameSaveManager.Instance.CurrentSecondaryWeaponID = "Bubble Shield";
	}
	public void SteamLazer()
	{
		GameSaveManager.Instance.CurrentSecondaryWeaponID = "Steam Lazer";
	}

}

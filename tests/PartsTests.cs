/*
 * Checks single components on bare objects built inside each test, with no scene. Each test adds
 * the component, fills the fields it reads, advances the engine through Host, and then reads
 * transforms, stored preferences, reported social calls or console output. Log captures what an
 * action writes to the console, and Box makes a named collider that can be solid or a trigger.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	static string Log(Action action)
	{
		// The previous writer is kept and put back in finally, so a throwing action does not leave
		// later tests writing into this log.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static GameObject Box(string name, Vector3 at, bool trigger = false)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		// A trigger collider reports overlaps instead of solid contacts.
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	[Fact]
	public void CameraMovesOnTheDiagonalAndUpWithArrowKeys()
	{
		GameObject cam = new GameObject("cam");
		cam.transform.position = new Vector3(0, 5, 0);
		cam.AddComponent<CameraMove>();
		// One second of left arrow moves the camera 10 along x and 10 along z, a diagonal; then
		// half a second of up arrow raises it from 5 to 10.
		Host.Press(KeyCode.LeftArrow);
		Host.Run(1);
		Host.Release(KeyCode.LeftArrow);
		Host.Press(KeyCode.UpArrow);
		Host.Run(0.5f);

		Vector3 p = cam.transform.position;
		Assert.Equal(-10, p.x, 3);
		Assert.Equal(10, p.y, 3);
		Assert.Equal(10, p.z, 3);
	}

	[Fact]
	public void CheckPointShowsTheSelectedGun()
	{
		PreferenceManager.setSelectedGun(3);
		GameObject go = new GameObject("checkPoint");
		// Inactive until the guns are wired, so the component's enable-time setup sees them.
		go.SetActive(false);
		CheckPointGuns point = go.AddComponent<CheckPointGuns>();
		GameObject[] guns = new GameObject[5];
		for (int i = 0; i < guns.Length; i++)
		{
			guns[i] = new GameObject("Gun" + (i + 1));
			// Every gun but the third starts shown, so the check proves that the others are turned
			// off and the selected one on.
			guns[i].SetActive(i != 2);
		}
		point.Gun1 = guns[0]; point.Gun2 = guns[1]; point.Gun3 = guns[2]; point.Gun4 = guns[3]; point.Gun5 = guns[4];
		go.SetActive(true);

		for (int i = 0; i < guns.Length; i++)
			Assert.Equal(i == 2, guns[i].activeSelf);
		point.HideCheckPointGun();
		Assert.False(guns[2].activeSelf);
	}

	[Fact]
	public void GunRecoilsBackAndReturns()
	{
		GunAnimScript anim = new GameObject("gunAnim").AddComponent<GunAnimScript>();
		anim.Gun1Parent = new GameObject("Gun1Parent");
		anim.Gun1Call();
		// 0.2 s into the recoil the gun is partway back, short of -0.0377.
		Host.Run(0.2f);
		float z = anim.Gun1Parent.transform.localPosition.z;
		Assert.True(z < -0.01f && z > -0.0377f);

		Host.Run(0.16f);
		// It reaches -0.0377 by 0.36 s and is back at 0 by 0.56 s.
		Assert.Equal(-0.0377f, anim.Gun1Parent.transform.localPosition.z, 4);
		Host.Run(0.2f);
		Assert.Equal(0, anim.Gun1Parent.transform.localPosition.z, 4);
	}

	[Fact]
	public void CrocodilePlaysTheClipOfItsState()
	{
		GameObject croc = new GameObject("croc");
		Animation animation = croc.AddComponent<Animation>();
		foreach (string clip in new[] { "Idle", "Walk", "Die" })
			animation.AddClip(new AnimationClip { name = clip }, clip);
		animation.clip = animation.GetClip("Idle");
		// Walk is played with its clip set to loop.
		croc.AddComponent<CrocodileAnimator>().PlayAnimation(CrocodileAnimator.AnimationState.WALK, true);

		Assert.True(animation.IsPlaying("Walk"));
		Assert.Equal(WrapMode.Loop, animation.GetClip("Walk").wrapMode);
	}

	[Theory]
	[InlineData("P_Explosion", true)]
	[InlineData("A_Explosion", false)]
	public void DummyEnemyLogsLaserDamageOnlyFromTheLaserExplosion(string name, bool damaged)
	{
		Box("dummy", Vector3.zero).AddComponent<DummyEnemy>();
		// The trigger half a unit away overlaps the dummy's box, so one engine step reports the
		// contact.
		Box(name, new Vector3(0.5f, 0, 0), true);
		string log = Log(() => Host.Step());

		Assert.Contains(name, log);
		// Both names are logged, but only P_Explosion logs Damage=100.
		Assert.Equal(damaged, log.Contains("Damage=100"));
	}

	[Fact]
	public void BulletHittingTheGroundLeavesTheEffectWhereItHitAndIsDestroyed()
	{
		GameObject ground = Box("ground", Vector3.zero);
		ground.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		ground.AddComponent<BulletGroundCollision>().particleBoom = new GameObject("Boom");
		Box("bullet", new Vector3(2, 0.5f, 3));
		Host.Step();

		Assert.Null(GameObject.Find("bullet"));
		// The effect is cloned at (2, 0.25, 3), the bullet is destroyed, and nothing throws.
		Assert.True(GameObject.Find("Boom(Clone)").transform.position == new Vector3(2, 0.25f, 3));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CashCoinButtonLogsItsPack()
	{
		GameObject button = new GameObject("cashPack");
		button.AddComponent<CashCoinCallbacks>();

		Assert.Equal("Cash 3", Log(() => button.SendMessage("BuyCashPack3")).Trim());
	}

	[Fact]
	public void EnergyIsConsumedIncrementedAndStamped()
	{
		GameEnergyManager energy = GameEnergyManager.GetInstance();
		long before = DateTime.Now.Ticks;
		energy.ConsumeLevelEquivalentEnergy();
		energy.EnergyIncrement();
		energy.UpdateTimeStamp();
		// The in-memory values are zeroed before Load, so the asserts read what was stored: 100 -
		// 10 consumed + 2 added = 92, stamped within the test's run.
		Energy.GetInstance().CurrentEnergy = 0;
		Energy.GetInstance().LastTimeStampTicks = 0;
		Energy.Load();

		Assert.Equal(100 - 10 + 2, Energy.GetInstance().CurrentEnergy);
		Assert.InRange(Energy.GetInstance().LastTimeStampTicks, before, DateTime.Now.Ticks);
	}

	[Fact]
	public void XpIsSavedAndRaisesOneLevelACallWithTheScoreSubmitted()
	{
		STATCONSTANTS.calculateAndSaveXp(3, 2);
		STATCONSTANTS.updateXpLevel();
		// Scores 3 and 2 give 70 XP, still level 0.
		Assert.Equal(70, PreferenceManager.getPlayerXP());
		Assert.Equal(0, PreferenceManager.getXpLevel());

		STATCONSTANTS.calculateAndSaveXp(93, 0);
		STATCONSTANTS.updateXpLevel();
		// Each updateXpLevel call raises at most one level, even with enough XP for more.
		Assert.Equal(1, PreferenceManager.getXpLevel());
		STATCONSTANTS.updateXpLevel();
		STATCONSTANTS.updateXpLevel();
		STATCONSTANTS.updateXpLevel();
		Assert.Equal(3, PreferenceManager.getXpLevel());
		// Five reports in all, the first with 70 and the last with 1000.
		Assert.Equal(5, Social.Reported.Count);
		Assert.Equal("ReportScore LEADERBOARD_ID_XP_PLACEHOLDER 70", Social.Reported[0]);
		Assert.Equal("ReportScore LEADERBOARD_ID_XP_PLACEHOLDER 1000", Social.Reported[4]);
	}

	[Fact]
	public void PlayServicesReportOnlyWhenSignedInAndShowBothUIs()
	{
		PlayServicesManager.SubmitScore(42, "board");
		PlayServicesManager.UnlockAchievement("first");
		// Signed in from the start; once signed out, neither the score nor the achievement is
		// reported.
		Social.localUser.authenticated = false;
		PlayServicesManager.SubmitScore(43, "board");
		PlayServicesManager.UnlockAchievement("second");
		Assert.Equal(new[] { "ReportScore board 42", "ReportProgress first 100" }, Social.Reported);

		string log = Log(() => { PlayServicesManager.ShowLeaderboard(); PlayServicesManager.ShowAchievement(); });
		Assert.Contains("ShowLeaderboardUI", log);
		Assert.Contains("ShowAchievementsUI", log);
	}
}

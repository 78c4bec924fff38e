// Jobs 32-34: the older battle pieces (A mode), the level layout export and the helper scripts.
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class OlderPiecesTests : GameTest {
	// The objects an A-mode battle holds: cameras, the battle UI, the hero and the monster.
	const string UI = @"""Main Camera"" tag=MainCamera Camera
""UI Root"" scale=0.0027778,0.0027778,0.0027778
  Camera layer=2dUI Camera(orthographicSize=1) UICamera
    UIPanel UIPanel AllUIManager UIController(heroPower=@Camera/UIPanel/HeroPower; enemyPower=@Camera/UIPanel/EnemyPower; heroBlood=@Camera/UIPanel/HeroBlood; enemyBlood=@Camera/UIPanel/EnemyBlood; TotalHeroBlood=1000; CurrentHeroBlood=1000; CurrentEnemyBlood=2000)
      HeroPower UISprite
      EnemyPower UISprite
      HeroBlood UISprite
      EnemyBlood UISprite
      ComboEffect
";
	const string ABattle = UI + @"Battle
  Hero rot=0,90,0 Animation
    GongJiGuang ParticleSystem
    BeiJi ParticleSystem
    Body pos=0,0,10 BoxCollider AHeroControl(targetObj=@Monster)
  Monster pos=12,0,0 rot=0,270,0 Animation
    Body pos=0,0,10 BoxCollider AMonsterControl(targetObj=@MonsterStop)
  MonsterStop pos=8,0,0
";
	const string OldHero = UI + @"Battle
  Hero pos=-14,0,0 Animation AnimationController(monster=@Monster)
  Monster pos=12,0,0 BoxCollider
";

	static UIController Ui { get { return Find("UI Root/Camera/UIPanel").GetComponent<UIController>(); } }
	static string LastHitLabel() {
		Transform fx = Find("UI Root/Camera/UIPanel/ComboEffect").transform;
		return fx.GetChild(fx.childCount - 1).GetComponent<UILabel>().text;
	}
	static void Egg(float worth) {
		GlobalDataManager.battleProp.Add(new Prop { Name = "egg", worth = worth });
		PetController.battleHasEgg = true;
	}
	static void Touch(string a, string b) {
		Find(a).SendMessage("OnTriggerEnter", Find(b).GetComponent<Collider>());
		Find(b).SendMessage("OnTriggerEnter", Find(a).GetComponent<Collider>());
	}

	[Fact]
	public void AModeHeroAttackLowersTheMonsterBloodAndWalksHome() {
		Program.BuildScene(ABattle);
		Host.Frame();
		Egg(30);
		Host.Run(3.2f);
		Assert.Equal(7, Find("Battle/Hero").transform.position.x, 1);
		Assert.Empty(GlobalDataManager.battleProp);
		Host.Run(0.5f);
		Assert.Equal(1970, Ui.CurrentEnemyBlood);
		Assert.Equal("-30", LastHitLabel());
		Host.Run(3);
		Assert.Equal(0, Find("Battle/Hero").transform.position.x, 1);
		Assert.False(AHeroControl.heroIsAttack);
	}

	[Fact]
	public void AModeMonsterHitLowersTheHeroBloodAndTheMonsterWalksHome() {
		Program.BuildScene(ABattle);
		Host.Run(3);
		Assert.Equal(3, Find("Battle/Monster").transform.position.x, 1);
		Touch("Battle/Monster/Body", "Battle/Hero/Body");
		Host.Run(0.5f);
		int lost = 1000 - Ui.CurrentHeroBlood;
		Assert.InRange(lost, 100, 199);
		Assert.Equal("-" + lost, LastHitLabel());
		Host.Run(3);
		Assert.Equal(12, Find("Battle/Monster").transform.position.x, 1);
		Assert.True(Ui.startTimer);
	}
}

using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The tutorial level "Tutorial": the forest with the tutorial logic (coin and experience labels, the
/// backdrop of its win) and a deer close to the player, whose skin is the harvest that ends the
/// tutorial and saves it done.
/// </summary>
public static class TutorialScene
{
	public static void Build()
	{
		LevelScene.Build();
		BHEventAggregator aggregator = new GameObject("EventAggregator").AddComponent<BHEventAggregator>();
		BHTutorialLevelLogic t = new GameObject("TutorialLogic").AddComponent<BHTutorialLevelLogic>();
		t.coin.CoinsAnim = Tween(t.coin.CoinLabel = UI("CoinLabel").AddComponent<Text>());
		t.experience.ExperienceAnim = Tween(t.experience.ExpLabel = UI("ExpLabel").AddComponent<Text>());
		t.back = UI("Back").AddComponent<Image>();
		t.back.color = new Color(1f, 1f, 1f, 0f);

		Useable skin = Object.Instantiate(LevelScene.Deer, new Vector3(0f, 0f, 12f), Quaternion.identity).GetComponentInChildren<Useable>();
		skin.onUse.AddListener(() => aggregator.ResourceHarvested(skin.gameObject));
	}

	static TweenPosition Tween(Component label)
	{
		TweenPosition tween = label.gameObject.AddComponent<TweenPosition>();
		tween.to = new Vector3(0f, 80f, 0f);
		tween.duration = 0.5f;
		tween.enabled = false;
		return tween;
	}
}

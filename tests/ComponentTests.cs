/*
 * Builds single components on bare GameObjects through Host.Build, runs frames with Host.Step and
 * Host.Run, and checks the visible effect of each one: sprite frames, alpha, positions, fog,
 * destroyed objects, cursor state, encoded text and camera rects. Sprites and Make are the shared
 * builders. Make passes the new component to an optional setup callback inside the same build
 * call, so its fields are set in the same callback that creates the object. Each test depends on
 * GameTest's constructor for a reset engine and prefs file, and on its Dispose to fail on any
 * logged exception or error.
 */
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>The small components a scene uses for effects and helpers do what their code says.</summary>
public class ComponentTests : GameTest
{
	/// <summary>
	/// Returns n new sprites on 4x2 textures named s0, s1 and so on. The tests compare them by
	/// reference with Assert.Same, so each call must yield distinct objects; for example,
	/// Sprites(3) gives three separate sprites.
	/// </summary>
	static Sprite[] Sprites(int n)
	{
		return Enumerable.Range(0, n).Select(i => Sprite.Create(new Texture2D(4, 2) { name = "s" + i }, new Rect(0, 0, 4, 2), Vector2.zero)).ToArray();
	}

	/// <summary>
	/// The returned component comes out of the closure, so this relies on Host.Build running the
	/// lambda before it returns.
	/// </summary>
	static T Make<T>(string name, System.Action<T> setup = null) where T : Component
	{
		T c = null;
		Host.Build(() => { c = new GameObject(name).AddComponent<T>(); setup?.Invoke(c); });
		return c;
	}

	[Fact]
	public void SpritesCycleAtTheirIntervalAndWrap()
	{
		Sprite[] frames = Sprites(3);
		Image trick = null, animated = null;
		Host.Build(() =>
		{
			trick = new GameObject("Trick").AddComponent<Image>();
			var t = trick.gameObject.AddComponent<AnimateTrick>();
			t.texture = frames.ToList(); t.timer = 0.5f;
			animated = new GameObject("Animated").AddComponent<Image>();
			var a = animated.gameObject.AddComponent<SpriteAnimator>();
			a.sprite = frames; a.switchOver = 0.5f; a.playToStart = true;
		});
		Host.Step();
		Assert.Same(frames[0], trick.sprite);
		Assert.Same(frames[0], animated.sprite);
		// With a 0.5 s interval, 1.05 s after the first frame covers two switches (frame 0 to 1 to
		// 2). Another 0.5 s then wraps AnimateTrick back to frame 0, because there are only three
		// frames.
		Host.Run(1.05f);
		Assert.Same(frames[2], trick.sprite);
		Assert.Same(frames[2], animated.sprite);
		Host.Run(0.5f);
		Assert.Same(frames[0], trick.sprite);
		// After StorAnimation the SpriteAnimator is expected to show frame 0 through a further
		// second of frames, while the other component is left running.
		animated.GetComponent<SpriteAnimator>().StorAnimation();
		Host.Run(1f);
		Assert.Same(frames[0], animated.sprite);
	}

	[Fact]
	public void AlphaPingPongsAndTweensMoveTheirObjects()
	{
		CanvasGroup group = null;
		BHTweener tweener = null;
		Host.Build(() =>
		{
			group = new GameObject("Fade").AddComponent<CanvasGroup>();
			group.gameObject.AddComponent<Alpha>().canvasGroup = group;
			tweener = new GameObject("Tweener").AddComponent<BHTweener>();
		});
		// The tween goes from the origin to (3,0,0) in 0.1 s, so after 0.5 s it must sit on the
		// end point within Unity's vector tolerance.
		tweener.PlayTween(Vector3.zero, new Vector3(3, 0, 0), 0.1f);
		Host.Run(0.5f);
		// Time.time does not move between the last frame and this line, so the expected PingPong
		// value (time times 100, over 0..1) can be compared exactly.
		Assert.Equal(Mathf.PingPong(Time.time * 100f, 1f), group.alpha);
		AssertNear(new Vector3(3, 0, 0), tweener.transform.localPosition);

		// SwichBackground is given a RectTransform and a TweenPosition on its own object.
		var background = Make<SwichBackground>("Background", b =>
		{
			b.gameObject.AddComponent<RectTransform>();
			b.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
			b.points = new[] { new Vector3(10, 0, 0), new Vector3(-10, 5, 0) };
		});
		Host.Step();
		// ChangePoint is called after one step. The run of 1 s is twice the 0.5 s tween duration,
		// and Assert.Contains uses exact Vector3 equality, so the object must rest exactly on one
		// of the two points.
		background.ChangePoint();
		Host.Run(1f);
		Assert.Contains(background.transform.localPosition, background.points);
	}

	[Fact]
	public void BannerHintsCycleOnlyOnceLocalized()
	{
		Sprite[] pictures = Sprites(2);
		// A factory, so the same banner can be built once before Localizator.Init and once after
		// it.
		System.Func<BannerHints> make = () => Make<BannerHints>("Hints", h =>
		{
			h.gameObject.AddComponent<TweenPosition>().to = new Vector3(0, 100, 0);
			h.hintText = new[] { "done", "buy" };
			h.hintImage = pictures;
			h.text = new GameObject("HintText").AddComponent<Text>();
			h.img = new GameObject("HintImage").AddComponent<Image>();
		});
		BannerHints idle = make();
		Host.Run(1f);
		// While Localizator is not initialized, the hint text stays empty through a second of
		// frames.
		Assert.Equal("", idle.text.text);

		Localizator.Init();
		BannerHints hints = make();
		Host.Run(1.2f);
		// After Init, the keys "done" and "buy" are expected to show as "Done" and "Buy".
		// Whichever one is showing must have its picture at the same index; for example, "Buy"
		// pairs with pictures[1].
		int shown = System.Array.IndexOf(new[] { "Done", "Buy" }, hints.text.text);
		Assert.True(shown >= 0, hints.text.text);
		Assert.Same(pictures[shown], hints.img.sprite);
		// At 1.2 s the banner rests on the TweenPosition's to value (0,100,0). After a further 5.5
		// s it is expected back at the origin.
		AssertNear(new Vector3(0, 100, 0), hints.transform.localPosition);
		Host.Run(5.5f);
		AssertNear(Vector3.zero, hints.transform.localPosition);
	}

	[Fact]
	public void ObjectsAreDestroyedAfterTheirDelay()
	{
		// The mixer has the group path Master/Sound. The test later expects the impact's
		// AudioSource to output to the group named Sound.
		AudioMixer mixer = AudioMixer.Create("Mixer", "Master/Sound");
		AudioClip hit = AudioClip.Create("hit", 4410, 1, 44100, false);
		GameObject cleanup = null, marker = null, sound = null;
		Host.Build(() =>
		{
			// The tagged Player stands 10 units straight ahead along +z, so the lookAt marker must
			// face within 5 degrees of world forward.
			new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, 0, 10);
			cleanup = new GameObject("Cleanup");
			cleanup.AddComponent<Cleanup>().TimeBeforeCleanup = 2f;
			marker = new GameObject("Marker");
			marker.AddComponent<lookAt>();
			sound = new GameObject("Impact");
			sound.AddComponent<AudioSource>();
			var s = sound.AddComponent<AS_SoundOnHit>();
			s.Sounds = new[] { hit };
			s.MG = mixer.FindMatchingGroups("Master")[0];
		});
		// Timeline checked here: at 1 s all three objects exist; by 1.6 s the marker is gone; by
		// 2.1 s Cleanup (TimeBeforeCleanup 2) is gone but the sound object remains; by 5.1 s the
		// sound object is gone too.
		Host.Run(1f);
		// A GameObject converts to false once it has been destroyed, so Assert.True and
		// Assert.False here test whether each object still exists.
		Assert.True(cleanup && marker && sound);
		Assert.True(Vector3.Angle(Vector3.forward, marker.transform.forward) < 5f);
		Assert.Equal(new[] { hit }, sound.GetComponent<AudioSource>().Played);
		Assert.Equal("Sound", sound.GetComponent<AudioSource>().outputAudioMixerGroup.name);
		Host.Run(0.6f);
		Assert.False(marker);
		Host.Run(0.5f);
		Assert.False(cleanup);
		Assert.True(sound);
		Host.Run(3f);
		Assert.False(sound);
	}

	[Fact]
	public void WeatherPicksFogOrBlizzard()
	{
		bool sawNormal = false, sawBlizzard = false;
		// Seeds 0 to 19 are tried until both weather settings have been seen. After each seed the
		// weather object is destroyed, so the next seed's object is the only one in the scene.
		for (int seed = 0; seed < 20 && !(sawNormal && sawBlizzard); seed++)
		{
			Random.InitState(seed);
			BHweather weather = Make<BHweather>("Weather", w =>
			{
				w.normalFogIntensity = 0.01f; w.blizzardFogIntensity = 0.05f;
				w.blizzardPart = new GameObject("Blizzard");
			});
			Host.Step();
			bool blizzard = weather.weatherSetting == BHweather.WeatherSetting.blizzard;
			Assert.Equal(blizzard ? 0.05f : 0.01f, RenderSettings.fogDensity);
			Assert.Equal(blizzard, weather.blizzardPart.activeSelf);
			sawNormal |= !blizzard; sawBlizzard |= blizzard;
			Object.Destroy(weather.gameObject);
		}
		Assert.True(sawNormal && sawBlizzard);
	}

	[Fact]
	public void GridPointsAreKeptOnlyOverGround()
	{
		// The ground (tagged ground) covers x from -10 to 0 and the untagged rock covers x from 0
		// to 10. Both are 1 high and centred at y 0, so their tops are at 0.5. With scale 10 and
		// step 5, the kept points are expected only at x -5 and 0, each at y 0.5, and each kept
		// point becomes one child of objToSpawn.
		BHCreaterPoints grid = Make<BHCreaterPoints>("Grid", g =>
		{
			GameObject ground = new GameObject("Ground") { tag = "ground" };
			ground.transform.position = new Vector3(-5, 0, 0);
			ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 30);
			GameObject rock = new GameObject("Rock");
			rock.transform.position = new Vector3(5, 0, 0);
			rock.AddComponent<BoxCollider>().size = new Vector3(10, 1, 30);
			g.objToSpawn = new GameObject("Points");
			g.scale = 10; g.step = 5; g.y = 10;
		});
		Host.Step();
		Assert.Equal(new[] { -5f, 0f }, grid.points.Select(p => p.position.x).Distinct().OrderBy(x => x));
		Assert.All(grid.points, p => Assert.Equal(0.5f, p.position.y));
		Assert.Equal(grid.points.Count, grid.objToSpawn.transform.childCount);
	}

	[Fact]
	public void LightProbesAreAddedAndRemovedAndTheCursorLocksAndFrees()
	{
		CreateLightProbe probes = Make<CreateLightProbe>("Probes", p =>
			new GameObject("Probe").transform.SetParent(p.transform));
		// With one child under Probes, Create is expected to leave two LightProbeGroup components
		// in the hierarchy, and Delete to remove all of them.
		probes.Create();
		Assert.Equal(2, probes.GetComponentsInChildren<LightProbeGroup>().Length);
		probes.Delete();
		Assert.Empty(probes.GetComponentsInChildren<LightProbeGroup>());

		// MouseLock.MouseLocked is set statically: true must lock and hide the cursor, and false
		// must free and show it.
		MouseLock.MouseLocked = true;
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		MouseLock.MouseLocked = false;
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void DoorTriggerOpensAndClosesOnItsTag()
	{
		int opened = 0, closed = 0;
		GameObject player = null, dog = null;
		Host.Build(() =>
		{
			var door = new GameObject("Door").AddComponent<BHDoorTrigger>();
			door.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			door.collisionTagObj = "Player";
			door.openDoor.AddListener(() => opened++);
			door.closeDoor.AddListener(() => closed++);
			player = new GameObject("Walker") { tag = "Player" };
			player.AddComponent<BoxCollider>();
			player.transform.position = new Vector3(10, 0, 0);
			dog = new GameObject("Dog");
			dog.AddComponent<SphereCollider>();
			dog.transform.position = new Vector3(-10, 0, 0);
		});
		// One step runs first, while both colliders are 10 units away from the door, so both later
		// move in from outside the trigger.
		Host.Step();
		// The tagged player and the untagged dog both enter and then leave. Only the
		// collisionTagObj tag counts, so each event is expected to fire exactly once.
		player.transform.position = Vector3.zero;
		dog.transform.position = Vector3.zero;
		Host.Run(0.1f);
		Assert.Equal((1, 0), (opened, closed));
		player.transform.position = new Vector3(10, 0, 0);
		dog.transform.position = new Vector3(-10, 0, 0);
		Host.Run(0.1f);
		Assert.Equal((1, 1), (opened, closed));
	}

	[Fact]
	public void B64XRoundTripsTextWithAKey()
	{
		// Encrypt must change the text and depend on the key. Decrypt with the same key must
		// return the input, and so must Decode of Encode.
		string secret = B64X.Encrypt("hunt the deer", "key");
		Assert.NotEqual("hunt the deer", secret);
		Assert.NotEqual(secret, B64X.Encrypt("hunt the deer", "other"));
		Assert.Equal("hunt the deer", B64X.Decrypt(secret, "key"));
		Assert.Equal("hunt the deer", B64X.Decode(B64X.Encode("hunt the deer")));
	}

	[Fact]
	public void SmallHelpersFollowTheirTargets()
	{
		GameObject target = null, reward = null;
		Host.Build(() =>
		{
			target = new GameObject("Target");
			target.transform.position = new Vector3(4, 0, 0);
			var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
			// Delete is expected to set the particles' force over lifetime x to the target's x,
			// which is 4.
			particles.gameObject.AddComponent<Delete>().tTarget = target.transform;
			// lookCamera's target lies at +x from the origin, so the Face object must end up
			// facing Vector3.right.
			new GameObject("Face").AddComponent<lookCamera>().camera = target.transform;
			new GameObject("Jumper").AddComponent<jump>().speed = 0.5f;
			var cap = new GameObject("Cap").AddComponent<BearIcons>();
			cap.capMap = cap.gameObject.AddComponent<Image>();
			cap.capMaps = Sprites(3);
			// Level 2 is expected to select capMaps[2] for the Cap image.
			BraviLinetting.SetThisLevel(2);
			var fitted = new GameObject("Fitted").AddComponent<AspectRatioFitter>();
			// The sprite is 4 by 2, so AspectRatioHelper is expected to set the fitter's aspect
			// ratio to 2.
			fitted.gameObject.AddComponent<Image>().sprite = Sprites(1)[0];
			fitted.gameObject.AddComponent<AspectRatioHelper>();
			// The main camera sits at z -10 looking at the origin. With TopLeft at the origin and
			// BottomRight at (1,-1,0), the viewport rect must start at x 0.5 and end at y 0.5, the
			// screen centre.
			var eye = new GameObject("Eye") { tag = "MainCamera" }.AddComponent<Camera>();
			eye.transform.position = new Vector3(0, 0, -10);
			var view = new GameObject("Viewport").AddComponent<Camera>().gameObject.AddComponent<UIViewport>();
			view.topLeft = new GameObject("TopLeft").transform;
			view.bottomRight = new GameObject("BottomRight").transform;
			view.bottomRight.position = new Vector3(1, -1, 0);
			reward = new GameObject("Reward");
			reward.SetActive(false);
			// The listener adds 1 to Money whenever the reward object is enabled. The object
			// starts inactive, so Money stays 0 until SetActive(true).
			reward.AddComponent<RewardUtility>().onEnable.AddListener(() => BraviLinetting.SetMoney(BraviLinetting.Money + 1));
		});
		Host.Step();
		Assert.Equal(4f, Object.FindObjectOfType<ParticleSystem>().forceOverLifetime.x.constant);
		AssertNear(Vector3.right, Find("Face").transform.forward);
		Assert.Same(Find("Cap").GetComponent<BearIcons>().capMaps[2], Find("Cap").GetComponent<Image>().sprite);
		Host.Press(KeyCode.E);
		Host.Step();
		Assert.Equal(1000f, Find("Jumper").transform.position.y);
		Assert.Equal(2f, Find("Fitted").GetComponent<AspectRatioFitter>().aspectRatio);
		Rect rect = Find("Viewport").GetComponent<Camera>().rect;
		Assert.True(rect.x == 0.5f && rect.width > 0f && rect.y + rect.height == 0.5f, rect.ToString());
		Assert.Equal(0, BraviLinetting.Money);
		reward.SetActive(true);
		Assert.Equal(1, BraviLinetting.Money);
	}
}
